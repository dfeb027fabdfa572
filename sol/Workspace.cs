using System.Collections;
using System.IO;
using System.Xml;

namespace sol
{
	/// <summary>
	/// A workspace: projects and the configurations they are built in
	/// </summary>
	public class Workspace
	{
		/// <summary>
		/// A project registered in a workspace
		/// </summary>
		public class ProjectRecord
		{
			private Project		project;

			/// <summary>
			/// The registered project
			/// </summary>
			public Project Project
			{
				get { return project; }
			}

			internal ProjectRecord(Project p)
			{
				project = p;
			}
		}

		private string		name;
		private ArrayList	projects;
		private ArrayList	configs;

		/// <summary>
		/// Workspace name
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Number of configurations
		/// </summary>
		public int NumConfigs
		{
			get { return configs.Count; }
		}

		/// <summary>
		/// Number of projects
		/// </summary>
		public int NumProjects
		{
			get { return projects.Count; }
		}

		private Workspace(XmlElement e, string baseDir)
		{
			name = e.GetAttribute("name");

			projects = new ArrayList();
			foreach (XmlElement p in e.SelectNodes("project"))
				projects.Add(new ProjectRecord(new Project(p, baseDir)));

			configs = new ArrayList();
			foreach (XmlElement c in e.SelectNodes("configuration"))
				configs.Add(new Configuration(c, baseDir));
		}

		/// <summary>
		/// Loads a workspace file
		/// </summary>
		/// <param name="fileName">Workspace file name</param>
		/// <returns>Loaded workspace</returns>
		public static Workspace Load(string fileName)
		{
			XmlDocument	doc = new XmlDocument();
			doc.Load(fileName);

			return new Workspace(doc.DocumentElement, Path.GetDirectoryName(Path.GetFullPath(fileName)));
		}

		/// <summary>
		/// Returns configuration by index
		/// </summary>
		/// <param name="index">Configuration index</param>
		/// <returns>Configuration</returns>
		public Configuration getConfiguration(int index)
		{
			return (Configuration)configs[index];
		}

		/// <summary>
		/// Returns configuration by name
		/// </summary>
		/// <param name="configName">Configuration name</param>
		/// <returns>Configuration, or null when there is none</returns>
		public Configuration getConfiguration(string configName)
		{
			foreach (Configuration c in configs)
				if (c.Name == configName)
					return c;

			return null;
		}

		/// <summary>
		/// Returns project by index
		/// </summary>
		/// <param name="index">Project index</param>
		/// <returns>Project</returns>
		public Project getProject(int index)
		{
			return ((ProjectRecord)projects[index]).Project;
		}

		/// <summary>
		/// Returns project record by project name
		/// </summary>
		/// <param name="projectName">Project name</param>
		/// <returns>Project record, or null when there is none</returns>
		public ProjectRecord getProjectRecord(string projectName)
		{
			foreach (ProjectRecord pr in projects)
				if (pr.Project.Name == projectName)
					return pr;

			return null;
		}
	}
}
