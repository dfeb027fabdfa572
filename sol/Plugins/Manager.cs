using System;
using System.Collections;
using System.IO;
using System.Reflection;

namespace sol.Plugins
{
	/// <summary>
	/// Loads generator plug-ins and registers them by name
	/// </summary>
	public class Manager
	{
		// generators by name; configurations look their generator up here
		internal static Hashtable	generators = new Hashtable();

		/// <summary>
		/// Loads every plug-in assembly of a folder
		/// </summary>
		/// <param name="pluginsPath">Plug-ins folder</param>
		public Manager(string pluginsPath)
		{
			if (!Directory.Exists(pluginsPath))
				return;

			foreach (string fileName in Directory.GetFiles(pluginsPath, "*.dll"))
			{
				foreach (Type type in Assembly.LoadFrom(fileName).GetExportedTypes())
				{
					if (!type.IsAbstract && typeof(IGenerator).IsAssignableFrom(type))
					{
						IGenerator	g = (IGenerator)Activator.CreateInstance(type);
						generators[g.Name] = g;
					}
				}
			}
		}
	}
}
