/*
 * Declares a storage contract with register, login and logout calls, plus uploads and downloads by
 * file name, by XXmlNode, or as a whole TXmlDoc solution.
 */
using BiConnection;

namespace ShareBookmark
{
    public interface IStorage
    {
        void Register();
        void Login();
        void Logout();

        void Upload(string filename);
        void Upload(XXmlNode node);

        void Download(XXmlNode node);// download a node
        void Download(string filename);
        TXmlDoc DownloadDoc(string filename);
       
        TXmlDoc DownloadSolution();
        void UploadSolution(TXmlDoc doc);
    }
}
