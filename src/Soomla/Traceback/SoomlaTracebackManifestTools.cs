/*
 * Declares an empty class with no members, fields or behavior.
 */
using UnityEngine;
using Soomla.Traceback;

namespace Soomla.Traceback {
	public class SoomlaTracebackManifestTools {
	}
}
