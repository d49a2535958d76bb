/*
 * Holds the solution document, an XML list of project nodes that each name their own ".txt"
 * project file, plus the active project and a modified flag. Load reads the file at
 * Utils.SOLUTION_PATHNAME, or writes a blank one, then restores the active project from
 * Utils.FtpActiveProjectId or falls back to the first project. Create, rename, move, delete and
 * append each edit the list and save it at once. Setting bModified to true also stamps the active
 * project's last write time, and NewProjectName numbers duplicate names.
 */
using System;
using System.Xml;
using System.IO;
using System.Windows.Forms;

using BiConnection;

namespace ShareBookmark
{
	internal class Solution
	{
		XXmlNode _ActiveProject = null;

		bool _bModified = false;

		public bool bModified 
		{
			get { return _bModified; }
			// Only setting it true stamps the active project; Save clears it through this setter
			// without stamping.
			set { _bModified = value; if(_bModified) MarkProjectModified(); }
		}

		public void MarkProjectModified() 
		{
			if(ActiveProject != null)
				ActiveProject.UpdateLastWriteTimeUtc();
		}

		public FileInfo SolutionPath 
		{
			get 
			{
				return new FileInfo(Utils.SOLUTION_PATHNAME);
			}
		}

		TXmlDoc _projects = new TXmlDoc(TNodeType.Solution.ToString(), "Solution");

		public TXmlDoc Doc 
		{
			get { return _projects; }
			set { _projects = value; }
		}

		public XXmlNode TopNode 
		{
			get { return _projects.TopNode; }
		}

		public XmlNodeList ProjectNodes 
		{
			get {
				return TopNode == null ? null : TopNode.ChildNodes;
			}
		}

		public bool IsEmpty
		{
			get 
			{
				return ProjectNodes == null || ProjectNodes.Count == 0;
			} 
		}

		public FileInfo ActiveProjectFileInfo
		{
			get 
			{
				return _ActiveProject != null ? new FileInfo(Utils.FileInfo(_ActiveProject).FullName) : null;
			}
		}

		public XXmlNode ActiveProject
		{
			get 
			{
				return _ActiveProject;
			}
		}

		public void Clear() 
		{
			New();
		}

		public void New()
		{
			_projects = new TXmlDoc(TNodeType.Solution.ToString(), "Solution");
			_ActiveProject = null;
			_bModified = false;
			_sSolutionPathName = "";
		}

		private string _sSolutionPathName = "";

		public bool IsPathChanged 
		{ 
			get 
			{ 
                // True until a load or save records a path, or when Utils.SOLUTION_PATHNAME now
                // names a different file.
                return _sSolutionPathName == null || _sSolutionPathName.Length == 0 
                    || _sSolutionPathName != SolutionPath.FullName;
			}
		}

		public void Load()
		{
			try 
			{
				if(SolutionPath.Exists)
				{
					_sSolutionPathName = SolutionPath.FullName;
					_projects.Load(_sSolutionPathName);

					_bModified = false;
				}
				else 
				{
					New();
					Save();
				}

				// The stored active ID wins; if it is not found, the first project is used, or
				// null when there are none.
				_ActiveProject =  TopNode.Find(Utils.FtpActiveProjectId);

				if(_ActiveProject == null)
					_ActiveProject = TopNode.FirstChild as XXmlNode;
			} 
			catch(Exception e)
			{
				Console.WriteLine(e.Message);
				// Any load failure, including a malformed file, replaces the solution with a blank
				// one and writes it over the file.
				New();
				Save();
			}
		}

		public void Save()
		{
			try 
			{
				// The path is recorded once the file is written, so a folder made later still
				// counts as a change of path and loads the solution.
				string path = SolutionPath.FullName;
				_projects.Save(path);
				_sSolutionPathName = path;
				bModified = false;
			} 
			catch(Exception e)
			{
				// A failed write is only logged; bModified keeps its value, so SaveModified tries
				// again later.
				Console.WriteLine(e.Message);
			}
		}

		public void SaveModified() 
		{
			if(bModified) Save();
		}

		public XXmlNode ActivateProject(XXmlNode node)
		{
			if(node == null) {
				_ActiveProject = null;
			} else {
				// Resolves by ID within this solution, so a node from another document maps to the
				// matching project here or to null.
				_ActiveProject = TopNode.Find(node.NodeID);
			}

			// Stored in Utils.FtpActiveProjectId, which Load reads back; an empty string means no
			// active project.
			if(_ActiveProject != null)
				Utils.FtpActiveProjectId = _ActiveProject.NodeID;
			else 
				Utils.FtpActiveProjectId = "";

			return _ActiveProject;
		}

		public string Now()
		{
			return XXmlNode.Now();
		}

		public XXmlNode AddProject(string sName)
		{
			XXmlNode solution = TopNode;
			if(solution == null) return null;

            // Create node
			string type = TNodeType.Project.ToString();
			XXmlNode node = solution.Add(type, sName);
			
            //NodeID add extension .txt
            string sNodeID = node.NodeID;
			// The file name comes from the NodeID, not the display name, so renaming a project
			// keeps its file; ID "p7" gives "p7.txt".
			string sFileName = sNodeID + ".txt";
			node.PathInfo = sFileName;

			return node;
		}

		public XXmlNode FindProject(XXmlNode nodeA)
		{
			return TopNode != null ? TopNode.Find(nodeA.NodeID) : null;
		}

		public string RootName(string sName)
		{
			string sRet = sName;
			// "Work(2)" gives "Work", "Work.txt" gives "Work", and "Work" stays as is; a "(" is
			// checked before any dot.
			int n = sRet.IndexOf("(");
			if(n != - 1) 
			{
				// "name(123)"
				sRet = sRet.Substring(0, n);
			}
			else 
			{
				n = sRet.IndexOf("."); // for name like "xxx.????"
				if(n != -1) 
					sRet = sRet.Substring(0, n);
			}
			return sRet;
		}

		public int FindNumber(string sSearchName)
		{
			int nMax = 0;

			if(TopNode == null) return nMax;

			// Counts the projects whose root name matches rather than reading their numbers: with
			// "Work" and "Work(2)" present, "Work" gives 2.
			foreach(XXmlNode nChild in ProjectNodes)
			{
				string sName = nChild.NodeName;
				if(sName.Length == 0) continue;

				string sRootName = RootName(sName);
				bool bNameEqual = (sRootName == sSearchName);
				if(!bNameEqual) continue;

				nMax ++;
			}

			return nMax;
		}

		public string NewProjectName(string sValue)
		{
			int n = FindNumber(sValue);
			// With a count of 2, "Work" becomes "Work(3)"; with no match the name is returned
			// unchanged.
			if(n > 0) 
				sValue = sValue + "(" + (++n) + ")";
			return sValue;
		}

        /// <summary>
        /// Create new XML file and add project in solution with file pathname
        /// </summary>
		public XXmlNode CreateNewProject(string sName)
		{
			sName = NewProjectName(sName);

			XXmlNode node = AddProject(sName);

			// Empty Document
			TXmlDoc doc = new TXmlDoc(TNodeType.Folder.ToString(), "Root");
			// The project file starts as an empty root folder and is written before the solution
			// list is saved.
			doc.Save(Utils.FileInfo(node).FullName);

			Save();
			return node;
		}

		public XXmlNode RenameProject(string sNewName, XXmlNode nodeA)
		{
			// The renamed project is itself counted, so renaming "Work" to "Work" yields
			// "Work(2)".
			sNewName = NewProjectName(sNewName);

			XXmlNode node = FindProject(nodeA);

			if(node != null) 
			{
				node.SetAttribute("name", sNewName);
				node.SetAttribute("LastWriteTimeUtc", Now());
			}

			Save();

			return node;
		}

		public void DeleteProject(XXmlNode nodeA)
		{
			XXmlNode node = FindProject(nodeA);

			// Cleared first so ActiveProject does not keep the removed node.
			if(node == _ActiveProject) 
				_ActiveProject = null;

			if(node != null) 
			{
				node.RemoveNode();
				Save();
			}
			File.Delete(Utils.FileInfo(node).FullName);
		}

        /// <summary>
        /// Move the project_file under the other project
        /// </summary>
		public bool MoveProject(XXmlNode nodeFrom, XXmlNode nodeTo)
		{
			XXmlNode projA = FindProject(nodeFrom);
			XXmlNode projB = FindProject(nodeTo);

			if(projA == null || projB == null) 
				return false;

			if(projA.NodeID == projB.NodeID) 
				return false;

			XXmlNode solution = TopNode;

			if(solution == null) 
				return false;

			// RemoveNode returns the detached node, which is put back directly after projB.
			XXmlNode projFrom = projA.RemoveNode();

			solution.InsertAfter(projFrom, projB);
			
			Save();
			return true;
		}

        /// <summary>
        /// Append project_file under the other project
        /// </summary>
		public void AppendProject(XXmlNode projectSrc, XXmlNode projectRef)
		{
			XXmlNode projA = FindProject(projectSrc);
			XXmlNode projB = FindProject(projectRef);

			if(projA == null || projB == null) return;

			XXmlNode solution = TopNode;

			if(solution == null) return;

			TXmlDoc docA = new TXmlDoc();
			TXmlDoc docB = new TXmlDoc();

			FileInfo fiA = Utils.FileInfo(projA);
			if(fiA != null && fiA.Exists)
				docA.Load(fiA.FullName);

			FileInfo fiB = Utils.FileInfo(projB);
			if(fiB != null && fiB.Exists)
				docB.Load(fiB.FullName);

			// A copy of project A's whole tree goes under B's top node; A's file and entry stay,
			// and B is renamed, e.g. A "Home" and B "Work" give "Work_Home".
			XXmlNode nodeCopy = docB.CreateCopy(docA.TopNode);

			docB.TopNode.AppendChild(nodeCopy);

			string sName = projB.NodeName + "_" + projA.NodeName;
			projB.NodeName = sName;

			docB.Save(fiB.FullName);

			Save();
		}

        /// <summary>
        /// scans nodeDst to find node with nodeSrc.NodeID modified more recently than nodeSrc.
        /// </summary>
		public XXmlNode FindModified(XXmlNode nodeSrc, XXmlNode nodeDst)
		{
			XXmlNode n = nodeDst.Find(nodeSrc.NodeID);
			if(n != null) 
			{
				DateTime dt = nodeSrc.LastWriteTimeUtc;
				DateTime dtn = n.LastWriteTimeUtc;
				// Only a strictly later time counts; equal times return null, as does an ID not
				// found in nodeDst.
				if(dtn > dt) 
					return n;
			}
			return null;
		}
	}
}
