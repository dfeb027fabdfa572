using System;
using System.Collections;
using System.Reflection;

namespace solGen
{
	/// <summary>
	/// This class provides functionality similar to .getopt in *nix
	/// </summary>
	public class Options
	{
		/// <summary>
		/// Command-handling function delegate
		/// </summary>
		public delegate object Command();

		/// <summary>
		/// Exception class that indicates there's something wrong with passed command line
		/// </summary>
		public class ParseException: Exception
		{
			public ParseException(string s): base(s) {}
		}

		/// <summary>
		/// Exception class that indicates that passed command line parameters are invalid for specified command
		/// </summary>
		public class InvalidCommandLine: ParseException
		{
			public readonly CommandAttribute	Command;

			public InvalidCommandLine(CommandAttribute cmd): base(string.Format("Invalid parameters for command {0}", cmd.Switch))
			{
				Command = cmd;
			}
		}

		/// <summary>
		/// This attribute is used to mark commands
		/// </summary>
		[AttributeUsage(AttributeTargets.Method)]
		public class CommandAttribute: Attribute
		{
			private string cmdswitch;
			private string description;
			private string shortform;

			/// <summary>
			/// Command switch text
			/// </summary>
			public string Switch
			{
				get { return cmdswitch; }
			}

			/// <summary>
			/// Command textual description
			/// </summary>
			public string Description
			{
				// Returning "" instead of null keeps help output and switch comparisons free of
				// null checks.
				get { return description == null ? "": description; }
				set { description = value; }
			}

			/// <summary>
			/// Command short form switch text
			/// </summary>
			public string ShortForm
			{
				get { return shortform == null ? "": shortform; }
				set { shortform = value; }
			}

			public CommandAttribute(string cmdLineSwitch)
			{
				cmdswitch = cmdLineSwitch;
			}
		}
		
		private object commandProcessor;

		/// <summary>
		/// Options processor constructor
		/// </summary>
		/// <param name="o">Command processor object</param>
		public Options(object o)
		{
			// Commands are discovered by reflection over this object's public methods. It must not
			// be null.
			commandProcessor = o;
		}

		/// <summary>
		/// Returns description of all commands
		/// </summary>
		/// <returns>Array of commands descriptions</returns>
		public CommandAttribute[] getCommands()
		{
			// we're using std ArrayList and not strongly-typed, because type is not supported on .NET Compact
			ArrayList		cmds;
			
			cmds = new ArrayList();
			Type 				type = commandProcessor.GetType();
			MethodInfo[]		methods = type.GetMethods();
			object[]			attrs;
			CommandAttribute	cmd;
			
			foreach (MethodInfo mi in methods)
			{
				// Only the first CommandAttribute on each method is used. Commands come back in
				// whatever order GetMethods returns them.
				attrs = mi.GetCustomAttributes(typeof(CommandAttribute), true);
				if (attrs != null && attrs.Length > 0)
				{
					cmd = attrs[0] as CommandAttribute;
					if (cmd != null)
						cmds.Add(cmd);
				}
			}
			
			// An empty array comes back when no methods are marked, never null, so the null checks
			// in the callers never take their branch.
			return (CommandAttribute[])cmds.ToArray(typeof(CommandAttribute));
		}

		/// <summary>
		/// Returns array of command switches
		/// </summary>
		/// <returns>Array of strings</returns>
		public string[] getCommandSwitches()
		{
			CommandAttribute[]	cmds = getCommands();
			
			if (cmds == null)
				return null;
			
			string[]	s = new string[cmds.Length];
			
			int i = 0;
			foreach (CommandAttribute cmd in cmds)
				s[i++] = cmd.Switch;
				
			return s;
		}

		/// <summary>
		/// Returns array of command descriptions
		/// </summary>
		/// <returns>Array of string</returns>
		public string[] getDescriptions()
		{
			CommandAttribute[]	cmds = getCommands();

			if (cmds == null)
				return null;

			string[]	s = new string[cmds.Length];

			int i = 0;
			foreach (CommandAttribute cmd in cmds)
				s[i++] = cmd.Description;

			return s;
		}

		/// <summary>
		/// Processes command line arguments
		/// </summary>
		/// <param name="args">Command line arguments</param>
		/// <param name="defaultCommand">Command invoked when no command matches</param>
		/// <returns>value, returned by command function</returns>
		public object process(string[] args, Command defaultCommand)
		{
			// With no arguments, the default command runs, or null is returned if there is none.
			// The caller casts this to int, so a null default command there would fail.
			if (args == null || args.Length == 0)
				return defaultCommand == null ? null: defaultCommand();
			
			Type 				type = commandProcessor.GetType();
			MethodInfo[]		methods = type.GetMethods();
			object[]			attrs;
			CommandAttribute	cmd;
				
			foreach (MethodInfo mi in methods)
			{
				attrs = mi.GetCustomAttributes(typeof(CommandAttribute), true);
				if (attrs != null && attrs.Length > 0)
				{
					cmd = attrs[0] as CommandAttribute;
					// Matching is exact and case-sensitive. An unset ShortForm reads as "" and
					// matches nothing.
					if (cmd != null && (cmd.Switch == args[0] || (cmd.ShortForm != "" && cmd.ShortForm == args[0])))
					{
						ParameterInfo[]		formals = mi.GetParameters();
						int 				argn = 1;
						ArrayList			actuals = new ArrayList();

						// validate command parameters and make a match
						for (int i = 0; argn < args.Length && i < formals.Length; i++)
						{
							ParameterInfo			formal = formals[i];

							if (formal.ParameterType == typeof(string))
							{
								actuals.Add(args[argn++]);
							}
							else if (formal.ParameterType == typeof(string[]))
							{
								string[]		tail = new string[args.Length - argn];
								for (int j = 0; j < tail.Length; j++)
									tail[j] = args[j+argn];

								actuals.Add(tail);
							}
							else
								throw new ParseException("Invalid command parameters. Only string parameters supported");
						}

						// check if there are enough parameters
						// in any other case, the method will be invoked and it will fail
						if (actuals.Count < formals.Length)
							throw new InvalidCommandLine(cmd);

						object[]		objs = (object[])actuals.ToArray(typeof(object));

						try
						{
							return (mi.Invoke(commandProcessor, objs));
						}
						catch (TargetInvocationException e)
						{
							// Unwrapping the exception lets callers catch the command's own
							// exception type, such as sol.Exception, rather than the reflection
							// wrapper.
							throw e.InnerException;
						}
					}
				}
			}
			
			// An unknown switch is treated the same as no command at all; it is not reported as a
			// parse error.
			if (defaultCommand != null)
				return defaultCommand();

			return null;
		}
	}
}
