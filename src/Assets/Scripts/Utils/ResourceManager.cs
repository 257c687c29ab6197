/*
 * Loads every TConcrete prefab from one Resources folder in the constructor. It indexes them by
 * each prefab's Type key, then looks them up or instantiates them by that key.
 */
using System.Collections.Generic;
using Assets.Scripts.Interfaces;
using MideRel.Utils.DalbeNia;
using UnityEngine;

namespace Assets.Scripts.Utils
{
	public class ResourceManager<TType, TConcrete> where TConcrete : MonoBehaviour, IResource<TType>
	{
		private readonly Dictionary<TType, TConcrete> _prefabs;

		public ResourceManager(string resourceDirectory)
		{
			var prefabs = Resources.LoadAll<TConcrete>(resourceDirectory);
			// If the folder is empty or missing, the dictionary is left empty, so every later
			// lookup returns null.
			if(prefabs == null || prefabs.Length == 0)
			{
				Debug.LogErrorFormat("ResourceManager: No concrete prefabs of type '{0}' found in directory '{1}'.", typeof(TConcrete), resourceDirectory);
				_prefabs = new Dictionary<TType, TConcrete>();
				return;
			}

			_prefabs = new Dictionary<TType, TConcrete>(prefabs.Length);
			foreach (var prefab in prefabs)
			{
				// When two prefabs share a Type, the first one loaded is kept and each later one
				// is logged and skipped.
				if (_prefabs.ContainsKey(prefab.Type))
				{
					Debug.LogError($"{GetType()} already has key of type {prefab.Type} (Existing: {_prefabs[prefab.Type].name} New: {prefab.name}");
					continue;
				}
				
				_prefabs.Add(prefab.Type, prefab);
			}
		}

		public TConcrete Instantiate(TType type)
		{
			return Instantiate(type, Vector3.zero);
		}

		public TConcrete Instantiate(TType type, Vector3 position)
		{
			// For value-type keys this check is never true. For reference keys it comes before
			// GetPrefab because Dictionary.TryGetValue throws on a null key.
			if(type == null)
			{
				return null;
			}

			var prefab = GetPrefab(type);
			// Uses Unity's bool conversion, which is false for a missing prefab.
			if(!prefab)
			{
				return null;
			}

			// Instances are created with no parent and identity rotation.
			return Object.Instantiate(prefab, position, Quaternion.identity);
		}

		public TConcrete GetPrefab(TType type)
		{
			TConcrete prefab;
			return _prefabs.TryGetValue(type, out prefab) ? prefab : null;
		}
	}
}
