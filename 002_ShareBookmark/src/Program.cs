/*
 * Starts the Windows Forms application. It copies the product name and version from this
 * assembly's metadata into LoginInfo, then runs the main form with one Manager.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using BiConnection;

namespace ShareBookmark
{
    static class Program
    {
        /// <summary>
        /// The one Manager handed to FormMain for the life of the application.
        /// </summary>
        static Manager _manager = new Manager();

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Any failure reading the metadata, such as a missing AssemblyProductAttribute that
            // makes attributes[0] throw, is swallowed, and start-up continues with LoginInfo
            // unchanged.
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                var name = assembly.GetName();
                var version = name.Version;

                // Get product name info from assembly attributes
                var attributes = assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), false);
                var product = attributes[0] as System.Reflection.AssemblyProductAttribute;
                BiConnection.LoginInfo._app_name = product.Product;
                BiConnection.LoginInfo._version = version.ToString();
            }
            catch (Exception)
            {
            }

            // These settings have to be made before Application.Run creates the first form.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain(_manager));
        }
    } //[end] Program
}
