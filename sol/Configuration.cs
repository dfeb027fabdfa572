using System.Collections;
using System.IO;
using System.Xml;

namespace sol
{
	/// <summary>
	/// A build configuration of a workspace, and the generator that makes its build information
	/// </summary>
	public class Configuration
	{
		private string		name;
		private string		generator;
		private string		output;
		private string		flags;
		private ArrayList	projects;

		/// <summary>
		/// Configuration name
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Full path of the folder that build information is generated into
		/// </summary>
		public string Output
		{
			get { return output; }
		}

		/// <summary>
		/// Compiler flags
		/// </summary>
		public string Flags
		{
			get { return flags; }
		}

		internal Configuration(XmlElement e, string baseDir)
		{
			name = e.GetAttribute("name");
			generator = e.GetAttribute("generator");
			output = Path.GetFullPath(Path.Combine(baseDir, e.GetAttribute("output")));
			flags = e.GetAttribute("flags");

			projects = new ArrayList();
			foreach (XmlElement p in e.SelectNodes("project"))
				projects.Add(p.GetAttribute("name"));
		}

		/// <summary>
		/// Checks whether the project is configured for this configuration
		/// </summary>
		/// <param name="p">Project</param>
		/// <returns>true when the configuration lists the project</returns>
		public bool isValid(Project p)
		{
			return projects.Contains(p.Name);
		}

		/// <summary>
		/// Generates build information for the whole workspace
		/// </summary>
		/// <param name="ws">Workspace</param>
		public void processWorkspace(Workspace ws)
		{
			getGenerator().processWorkspace(this, ws);
		}

		/// <summary>
		/// Generates build information for one project
		/// </summary>
		/// <param name="p">Project</param>
		public void processProject(Project p)
		{
			getGenerator().processProject(this, p);
		}

		private Plugins.IGenerator getGenerator()
		{
			Plugins.IGenerator	g = Plugins.Manager.generators[generator] as Plugins.IGenerator;

			if (g == null)
				throw new Exception("Generator \"{0}\" of configuration \"{1}\" is not installed", generator, name);

			return g;
		}
	}
}
