/*
 * Empty generic base that only narrows UnitySingleton to self-referencing subclasses.
 */
#pragma warning disable
using UnityEngine;

namespace Soomla.Traceback.Singletons
{ 
	public abstract class CodeGeneratedSingleton<T> : UnitySingleton<T> where T : CodeGeneratedSingleton<T>
	{
	}
}
