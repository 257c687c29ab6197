using System;
using UnityEngine;

namespace Soomla.Traceback
{
	/// <summary>
	/// This class has helper methods that are used throughout the Traceback infrastructure.
	/// </summary>
	public static class TracebackUtils {
		private static bool isDebugBuild;
        private static bool isDebugBuildSet = false;
        
		public static void LogDebug(string tag, string message)
		{
			
			// Debug.isDebugBuild is read once and cached. If reading it throws, as can happen off
			// the main thread, debug logging stays on.
			if (!isDebugBuildSet) {
				try {
					isDebugBuild = Debug.isDebugBuild;
				}
				catch (System.Exception e) {
					// In case this is executed from a thread...
					isDebugBuild = true;
					Debug.Log(string.Format("{0} {1}", tag, e.Message));
				}
				
				isDebugBuildSet = true;
			}
			
		   if (isDebugBuild) {
				Debug.Log(string.Format("{0} {1}", tag, message));
			}
		}

		/// <summary>
		/// Errors and warnings are always logged, unlike LogDebug.
		/// </summary>
		public static void LogError(string tag, string message)
		{
			Debug.LogError(string.Format("{0} {1}", tag, message));
		}

        public static void LogWarning(string tag, string message)
		{
			Debug.LogWarning(string.Format("{0} {1}", tag, message));
		}

		public static string GetClassName(object target)
		{
			return target.GetType().Name;
		}

	}
}
