using System.IO;
using System.Xml;

namespace sol
{
	/// <summary>
	/// A project of a workspace: a name and its source files
	/// </summary>
	public class Project
	{
		private string		name;
		private string[]	files;

		/// <summary>
		/// Project name
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Full paths of the project's files
		/// </summary>
		public string[] Files
		{
			get { return files; }
		}

		internal Project(XmlElement e, string baseDir)
		{
			name = e.GetAttribute("name");

			XmlNodeList	nodes = e.SelectNodes("file");
			files = new string[nodes.Count];
			for (int i = 0; i < nodes.Count; i++)
				files[i] = Path.GetFullPath(Path.Combine(baseDir, nodes[i].InnerText.Trim()));
		}
	}
}
