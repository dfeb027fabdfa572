/*
 * Runs the command-line entry point end to end against a small workspace file. Each test writes
 * the XML into its own temporary folder, calls Main with the console redirected, and checks the
 * exit code, the printed text and the files the Make generator writes. Workspace resolves output
 * folders and source files against the workspace file's folder, so everything lands under dir. The
 * expected exit codes are 1 for usage errors, 3 for library errors and 4 for a missing file.
 */
using System;
using System.IO;
using Xunit;

namespace solGen.Tests
{
	/// <summary>
	/// Runs the program as it is joined, with the Make plug-in in Plugins/. Tests of one class
	/// run one at a time, which the captured console needs.
	/// </summary>
	public class SolGenTests: IDisposable
	{
		/// <summary>
		/// Release lists only hello, so generating every configuration fails on tool. Debug lists
		/// both projects, so its Makefile runs hello.mk and tool.mk.
		/// </summary>
		private const string	workspace =
			"<workspace name='hello'>" +
			"<project name='hello'><file>hello/main.c</file><file>hello/greet.c</file></project>" +
			"<project name='tool'><file>tool/tool.c</file></project>" +
			"<configuration name='Debug' generator='make' output='build/Debug' flags='-g -O0'>" +
			"<project name='hello'/><project name='tool'/></configuration>" +
			"<configuration name='Release' generator='make' output='build/Release' flags='-O2'>" +
			"<project name='hello'/></configuration>" +
			"</workspace>";

		/// <summary>
		/// xUnit builds a new instance for each test, so the new Guid keeps each test's files
		/// apart.
		/// </summary>
		private string	dir = Path.Combine(Path.GetTempPath(), "solGenTests", Guid.NewGuid().ToString());

		public void Dispose()
		{
			// Tests that never call write, such as help and version, leave no folder to delete.
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
		}

		private string write(string xml)
		{
			Directory.CreateDirectory(dir);
			// The workspace file's folder becomes the base directory, so relative paths like
			// build/Debug resolve under dir.
			string	fileName = Path.Combine(dir, "hello.sol");
			File.WriteAllText(fileName, xml);
			return fileName;
		}

		private static (int, string) run(params string[] args)
		{
			TextWriter		saved = Console.Out;
			StringWriter	captured = new StringWriter();
			Console.SetOut(captured);
			try
			{
				// The tuple's items are evaluated left to right, so the captured text is read only
				// after Main has finished writing.
				return (solGen.Main(args), captured.ToString());
			}
			finally
			{
				// Restoring in finally keeps a throwing Main from leaving later tests writing into
				// this StringWriter.
				Console.SetOut(saved);
			}
		}

		[Fact]
		public void helpListsEveryCommand()
		{
			var (code, text) = run("--help");
			Assert.Equal(0, code);
			Assert.Contains("Version 0.1.6", text);
			foreach (string s in new string[] { "--help", "--version", "--listconfigs", "--listprojects", "--gen" })
				Assert.Contains("  " + s + " ", text);
		}

		[Fact]
		public void versionPrintsVersion()
		{
			Assert.Equal((0, "Sol Generator utility. Version 0.1.6\n"), run("--version"));
		}

		[Fact]
		public void noCommandUnknownSwitchAndEmptyArgumentGiveHint()
		{
			string	hint = "No commands specified. Try --help for usage options\n";
			Assert.Equal((0, hint), run());
			Assert.Equal((0, hint), run("--bogus"));
			Assert.Equal((0, hint), run(""));
		}

		[Fact]
		public void optionsListsCommandSwitches()
		{
			string[]	switches = new Options(new solGen()).getCommandSwitches();
			// Ordinal sorting makes the comparison independent of the order the switches come back
			// in.
			Array.Sort(switches, StringComparer.Ordinal);
			Assert.Equal(new string[] { "--gen", "--help", "--listconfigs", "--listprojects", "--version" }, switches);
		}

		[Fact]
		public void listConfigsByShortForm()
		{
			Assert.Equal((0, "0: Debug\n1: Release\n"), run("-lc", write(workspace)));
		}

		[Fact]
		public void listProjects()
		{
			Assert.Equal((0, "hello\ntool\n"), run("--listprojects", write(workspace)));
		}

		[Fact]
		public void missingParameterShowsUsage()
		{
			var (code, text) = run("--listconfigs");
			Assert.Equal(1, code);
			Assert.Contains("Command usage: --listconfigs WORKSPACE", text);
		}

		[Fact]
		public void missingWorkspaceFileIsSystemError()
		{
			Assert.Equal(4, run("--listprojects", Path.Combine(dir, "none.sol")).Item1);
		}

		[Fact]
		public void genWritesMakefiles()
		{
			var (code, text) = run("--gen", "Debug", write(workspace));
			Assert.Equal(0, code);
			// The workspace is processed first, then each project in file order.
			Assert.Equal("Generating build information for \"Debug\"\n - Workspace\n - hello\n - tool\n", text);

			string	output = Path.Combine(dir, "build", "Debug");
			Assert.Equal(".PHONY: all\nall:\n\t$(MAKE) -f hello.mk\n\t$(MAKE) -f tool.mk\n",
				File.ReadAllText(Path.Combine(output, "Makefile")));
			// Source paths appear as full paths because Project combines each file with the base
			// directory. The flags come from the Debug configuration.
			Assert.Equal(string.Format("hello: {0} {1}\n\t$(CC) -g -O0 -o $@ $^\n",
				Path.Combine(dir, "hello", "main.c"), Path.Combine(dir, "hello", "greet.c")),
				File.ReadAllText(Path.Combine(output, "hello.mk")));
			Assert.True(File.Exists(Path.Combine(output, "tool.mk")));
		}

		[Fact]
		public void genByIndexForNamedProjectOnly()
		{
			// The 1 selects Release by index, and the trailing project name limits output to
			// hello.mk, with no workspace Makefile.
			Assert.Equal(0, run("-g", "1", write(workspace), "hello").Item1);
			Assert.Equal(new string[] { Path.Combine(dir, "build", "Release", "hello.mk") },
				Directory.GetFiles(Path.Combine(dir, "build", "Release")));
			Assert.False(Directory.Exists(Path.Combine(dir, "build", "Debug")));
		}

		[Fact]
		public void genAllNeedsEveryProjectValidForEveryConfiguration()
		{
			string	fileName = write(workspace);
			var (code, text) = run("--gen", "all", fileName);
			Assert.Equal(3, code);
			Assert.Contains("Project \"tool\" is not valid for configuration \"Release\"", text);
			// No build folder means no file is written when validation fails.
			Assert.False(Directory.Exists(Path.Combine(dir, "build")));

			// The ALL keyword is matched case-insensitively. With only hello named, both
			// configurations are valid.
			Assert.Equal(0, run("--gen", "ALL", fileName, "hello").Item1);
			Assert.True(File.Exists(Path.Combine(dir, "build", "Debug", "hello.mk")));
			Assert.True(File.Exists(Path.Combine(dir, "build", "Release", "hello.mk")));
		}

		[Fact]
		public void genErrorsAreSolErrors()
		{
			string	fileName = write(workspace);
			Assert.Contains("configuration does not exist", run("--gen", "Nope", fileName).Item2);
			Assert.Equal(3, run("--gen", "5", fileName).Item1);
			Assert.Contains("does not contain project nosuch", run("--gen", "Debug", fileName, "nosuch").Item2);

			// Only the make plug-in is installed, so looking up nmake fails with a library error.
			var (code, text) = run("--gen", "Debug", write(workspace.Replace("'make'", "'nmake'")));
			Assert.Equal(3, code);
			Assert.Contains("Generator \"nmake\" of configuration \"Debug\" is not installed", text);
		}
	}
}
