#pragma warning disable
using UnityEngine;

namespace Soomla.Traceback.Singletons
{
	/// <summary>
	/// A Scene singleton.
	/// </summary>
	public abstract class SceneSingleton<T> : UnitySingleton<T> where T : SceneSingleton<T>
	{
	}
}
