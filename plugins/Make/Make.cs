using System.IO;
using sol;
using sol.Plugins;

namespace Make
{
	/// <summary>
	/// Generator plug-in that writes Makefiles
	/// </summary>
	public class Generator: IGenerator
	{
		/// <summary>
		/// Generator name
		/// </summary>
		public string Name
		{
			get { return "make"; }
		}

		/// <summary>
		/// Writes OUTPUT/Makefile, whose "all" target builds every project of the workspace
		/// </summary>
		/// <param name="c">Configuration</param>
		/// <param name="ws">Workspace</param>
		public void processWorkspace(Configuration c, Workspace ws)
		{
			Directory.CreateDirectory(c.Output);
			using (StreamWriter w = new StreamWriter(Path.Combine(c.Output, "Makefile")))
			{
				w.WriteLine(".PHONY: all");
				w.WriteLine("all:");
				for (int i = 0; i < ws.NumProjects; i++)
					w.WriteLine("\t$(MAKE) -f {0}.mk", ws.getProject(i).Name);
			}
		}

		/// <summary>
		/// Writes OUTPUT/NAME.mk, which builds the project from its files
		/// </summary>
		/// <param name="c">Configuration</param>
		/// <param name="p">Project</param>
		public void processProject(Configuration c, Project p)
		{
			Directory.CreateDirectory(c.Output);
			using (StreamWriter w = new StreamWriter(Path.Combine(c.Output, p.Name + ".mk")))
			{
				w.WriteLine("{0}: {1}", p.Name, string.Join(" ", p.Files));
				w.WriteLine("\t$(CC) {0} -o $@ $^", c.Flags);
			}
		}
	}
}
