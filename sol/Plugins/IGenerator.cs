namespace sol.Plugins
{
	/// <summary>
	/// Interface of generator plug-ins, which write build information for a configuration
	/// </summary>
	public interface IGenerator
	{
		/// <summary>
		/// Generator name, as configurations name it
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Generates build information for the whole workspace
		/// </summary>
		/// <param name="c">Configuration</param>
		/// <param name="ws">Workspace</param>
		void processWorkspace(Configuration c, Workspace ws);

		/// <summary>
		/// Generates build information for one project
		/// </summary>
		/// <param name="c">Configuration</param>
		/// <param name="p">Project</param>
		void processProject(Configuration c, Project p);
	}
}
