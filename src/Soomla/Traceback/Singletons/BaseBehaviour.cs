#pragma warning disable
using UnityEngine;

namespace Soomla.Traceback.Singletons
{
	/// <summary>
	/// Empty virtual Unity message hooks, so a subclass override can call the base method without
	/// checks.
	/// </summary>
	public abstract class BaseBehaviour : MonoBehaviour 
	{
		#region Public Properties
		// Need to add CachedTransfrom property, since the normal Transform property counts on the component being on a gameObject
		public Transform CachedTransform { get { return cachedTransform ?? (cachedTransform = transform); } }
		#endregion
		
		#region Private Member Data
		//														   This is used along with a (null coalescing) operator. This is a way
		//													         of declaring that if cachedTranform is null, use 'transform'
		private Transform cachedTransform; //⟵ The most important creepy, yet important trick in the book!
		#endregion
		
		#region MonoBehaviour Members
		/// <summary>
		/// Empty on purpose; overrides may call base.Awake(), base.Start() and base.OnDestroy()
		/// freely.
		/// </summary>
		protected virtual void Awake() 
		{}
		
		protected virtual void Start() 
		{}
		
		protected virtual void OnDestroy()
		{ }
		#endregion
	}
}
