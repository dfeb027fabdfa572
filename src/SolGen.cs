using System;
using System.IO;
using System.Reflection;

namespace solGen
{
	public class solGen
	{
		private enum Action
		{
			Nothing = 0,
			ShowHelp = 1,
			Dump = 2,
			Validate = 3
		}
		
		private const string	s_version = "0.1.6";
		private TextWriter 		output;
		private Options			options;
		private sol.Plugins.Manager	manager;

		/// <summary>
		/// Constructor
		/// </summary>
		public solGen()
		{
			// create standard output
			output = Console.Out;
			string	pluginsPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Plugins");
			manager = new sol.Plugins.Manager(pluginsPath);
		}

		/// <summary>
		/// Processes command line arguments
		/// </summary>
		/// <param name="args">Command line arguments array</param>
		/// <returns>value, returned by called command instance</returns>
		private int process(string[] args)
		{
			// parse the command line
			try
			{
				options = new Options(this);
				return (int)options.process(args, new Options.Command(defaultCommand));
			}
			catch (Options.InvalidCommandLine e)
			{
				output.WriteLine("Invalid options for command \"{0}\"", e.Command.Switch);
				output.WriteLine("Command usage: {0}", e.Command.Description);
				return 1;
			}
			catch (Options.ParseException e)
			{
				output.WriteLine("Parsing error:\n{0}", e.Message);
				return 2;
			}
			catch (sol.Exception e)
			{
				output.WriteLine("SolMgr error:\n{0}", e.Message);
#if DEBUG
				output.WriteLine(e.StackTrace);
#endif
				return 3;
			}
			catch (Exception e)
			{
				output.WriteLine("System error:\n{0}", e.Message);
#if DEBUG
				output.WriteLine(e.StackTrace);
#endif
				return 4;
			}
		}

		//! Command implementations
		public object defaultCommand()
		{
			output.WriteLine("No commands specified. Try --help for usage options");
			
			return 0;
		}

		[Options.Command("--help", Description="--help - Shows this help screen")]
		public object showHelp()
		{
			output.WriteLine("Sol Generator utility. Version {0}", s_version);
			output.WriteLine("This tool is a part of Sol Manager", s_version);
			output.WriteLine("Copyright (c) 2005, John Sample\n");
			string[]	descs = options.getDescriptions();
			for (int i = 0; i < descs.Length; i++)
				Console.WriteLine("  {0}", descs[i]);
			output.WriteLine("\nSol Manager comes with ABSOLUTELY NO WARRANTY;\n" +
				"This is free software, and you are welcome to redistribute it\n" +
				"under certain conditions. See \"COPYING\" for more details.");
			return 0;
		}

		[Options.Command("--listconfigs", ShortForm="-lc", 
			Description="--listconfigs WORKSPACE - Lists all configs defined in WORKSPACE (short: -lc)")]
		public object listConfigs(string workspaceFName)
		{
			sol.Workspace	ws;
			ws = sol.Workspace.Load(workspaceFName);
			if (ws != null)
			{
				int	num = ws.NumConfigs;
				for (int i = 0; i < num; i++)
					output.WriteLine("{0}: {1}", i, ws.getConfiguration(i).Name);

				ws = null;
				GC.Collect();
			}
			
			return 0;
		}

		[Options.Command("--listprojects", ShortForm="-lp", 
			Description="--listprojects WORKSPACE - Lists names of all projects registered in WORKSPACE (short: -lp)")]
		public object listProjects(string workspaceFName)
		{
			sol.Workspace	ws;
			ws = sol.Workspace.Load(workspaceFName);
			if (ws != null)
			{
				int	num = ws.NumProjects;
				for (int i = 0; i < num; i++)
					output.WriteLine("{0}", ws.getProject(i).Name);

				ws = null;
				GC.Collect();
			}
			
			return 0;
		}
		
		[Options.Command("--gen", ShortForm="-g", 
			Description="--gen CONFIG WORKSPACE [Project1 Project2] - Generates output for configuration CONFIG of WORKSPACE (short: -g)")]
		public object gen(string what, string[] parms)
		{
			if (parms.Length == 0)
				throw new Options.ParseException("Not enough parameters");

			sol.Workspace		ws = sol.Workspace.Load(parms[0]);
			bool				bAllConfigs = false;
			bool				bHasWorkspaceProject = false;
			int					index = -1;
			sol.Configuration	conf = null;
			sol.Project[]		projects = null;

			// extract project list
			if (parms.Length > 1)
			{
				projects = new sol.Project[parms.Length - 1];
				for (int i = 0; i < parms.Length - 1; i++)
				{
					sol.Workspace.ProjectRecord	pr = ws.getProjectRecord(parms[i+1]);

					if (pr == null)
						throw new sol.Exception("Workspace {0} does not contain project {1}", ws.Name, parms[i+1]);

					projects[i] = pr.Project;
				}
			}
			else
			{
				projects = new sol.Project[ws.NumProjects];
				for (int i = 0; i < ws.NumProjects; i++)
					projects[i] = ws.getProject(i);

				bHasWorkspaceProject = true;
			}

			if (what.ToLower() == "all")
				bAllConfigs = true;
			else
			{
				try
				{
					index = Int32.Parse(what);
					conf = ws.getConfiguration(index);
				}
				catch (System.ArgumentException)		{}
				catch (System.FormatException)			{}
				catch (System.IndexOutOfRangeException)	{}
			}
			
			if (!bAllConfigs && index == -1)
				conf = ws.getConfiguration(what);

			if (!bAllConfigs && conf == null)
				throw new sol.Exception("Specified configuration does not exist in workspace \"{0}\"", ws.Name);

			if (bAllConfigs)
			{
				int		numconfigs = ws.NumConfigs;
				int		numprojects = ws.NumProjects;

				// ensure that specified projects are configured for each configuration
				for (int i = 0; i < numconfigs; i++)
				{
					sol.Configuration	c = ws.getConfiguration(i);
					
					foreach (sol.Project p in projects)
					{
						if (!c.isValid(p))
							throw new sol.Exception("Project \"{0}\" is not valid for configuration \"{1}\"", p.Name, c.Name);
					}
				}
				
				// generate output for each configuration
				for (int i = 0; i < numconfigs; i++)
				{
					sol.Configuration	c = ws.getConfiguration(i);
						
					output.WriteLine("Generating build information for \"{0}\"", c.Name);
					
					if (bHasWorkspaceProject)
					{
						output.WriteLine(" - Workspace");
						c.processWorkspace(ws);
					}
					
					foreach (sol.Project p in projects)
					{
						output.WriteLine(" - {0}", p.Name);
						c.processProject(p);
					}
				}
			}
			else
			{
				int		numprojects = ws.NumProjects;

				// ensure that specified project are configured for this configuration
				foreach (sol.Project p in projects)
				{
					if (!conf.isValid(p))
						throw new sol.Exception("Project \"{0}\" is not valid for configuration \"{1}\"", p.Name, conf.Name);
				}

				// generate output
				output.WriteLine("Generating build information for \"{0}\"", conf.Name);
				if (bHasWorkspaceProject)
				{
					output.WriteLine(" - Workspace");
					conf.processWorkspace(ws);
				}

				foreach (sol.Project p in projects)
				{
					output.WriteLine(" - {0}", p.Name);
					conf.processProject(p);
				}
			}
			
			return 0;
		}
		
		[Options.Command("--version", 
			Description="--version - displays version number")]
		public object version()
		{
			output.WriteLine("Sol Generator utility. Version {0}", s_version);
			return 0;
		}

		/// <summary>
		/// Main program's entry point
		/// </summary>
		/// <param name="args"></param>
		/// <returns>Application exit code</returns>
		public static int Main(string[] args)
		{
			// okay - it's time to create the application and process the command line
			solGen	generator = new solGen();

			int		retval = generator.process(args);
			
			return retval;
		}
	}
}
