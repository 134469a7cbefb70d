using System;
using System.Collections.Generic;
using System.Reflection;
using TORLAFEN.API.Layers;

namespace TORLAFEN.API
{
	/// <summary>The execution layers added from plug-in assemblies, by their settings.</summary>
	public partial class TORLAFENClient
	{
		readonly List<object> m_layerConfigurations = new List<object>();

		public IEnumerable<object> LayerConfigurations
		{
			get { return m_layerConfigurations.ToArray(); }
		}

		/// <summary>Takes in the settings of each execution layer the assembly holds.</summary>
		public void AddLayer(Assembly assembly)
		{
			foreach (Type type in assembly.GetExportedTypes())
				if (!type.IsAbstract && typeof(IExecutionLayerConfig).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
					m_layerConfigurations.Add(Activator.CreateInstance(type));
		}
	}
}
