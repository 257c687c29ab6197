using System.Collections.Generic;
using Assets.Scripts.Interfaces;
using UnityEngine;

namespace Assets._3rd_Party.MideRel.External_Utils
{
	/// <summary>
	/// A resource manager for specific types of scriptable objects.
	/// </summary>
	public class ScriptableObjectResourceManager<TType, TConcrete> where TConcrete : ScriptableObject, IResource<TType>
	{
		/// <summary>
		/// Initializes a new instance of the<see cref="ScriptableObjectResourceManager{TType, TConcrete}"/> class.
		/// Loads all concrete implementations of the type in the given directory
		/// </summary>
		/// <param name="resourceDirectory">The directory to load from</param>
		public ScriptableObjectResourceManager(string resourceDirectory)
		{
			var resources = Resources.LoadAll<TConcrete>(resourceDirectory);

			// When nothing loads, _prefabs stays null and GetData returns null for every key.
			if (resources == null ||
			    resources.Length == 0)
			{
				Debug.LogErrorFormat("ResourceManager: No concrete prefabs of type '{0}' found in directory '{1}'.", typeof(TConcrete), resourceDirectory);
				return;
			}

			_prefabs = new Dictionary<TType, TConcrete>(resources.Length);

			foreach (var resource in resources)
			{
				// The first asset loaded for a key wins; later duplicates are logged and skipped.
				if (_prefabs.ContainsKey(resource.Type))
				{
					Debug.LogError(GetType() + " already has key of type " + resource.Type);
					continue;
				}

				_prefabs.Add(resource.Type, resource);
			}
		}

		/// <summary>
		/// Gets the data of the specific type, or null if no such data exists
		/// </summary>
		public TConcrete GetData(TType type)
		{
			TConcrete val;
			// A null return means either that nothing was loaded or that no asset has this key.
			return _prefabs == null || !_prefabs.TryGetValue(type, out val) ? null : val;
		}

		private readonly Dictionary<TType, TConcrete> _prefabs;
	}
}
