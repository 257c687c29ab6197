using UnityEngine;

namespace Soomla.Traceback.Singletons
{
	/// <summary>
	/// One instance of T at a time: the first to wake registers itself, a later one destroys its
	/// own object. GetSynchronousCodeGeneratedInstance makes the instance when there is none.
	/// </summary>
	public abstract class UnitySingleton<T> : BaseBehaviour where T : UnitySingleton<T>
	{
		private static T instance;

		/// <summary>
		/// True keeps the instance's object across scene loads.
		/// </summary>
		protected virtual bool DontDestroySingleton {
			get { return false; }
		}

		public static T GetSynchronousCodeGeneratedInstance() {
			if (instance == null) {
				new GameObject(typeof(T).Name).AddComponent<T>().Register();
			}
			return instance;
		}

		/// <summary>
		/// Called once, right after this object became the single instance.
		/// </summary>
		protected virtual void InitAfterRegisteringAsSingleInstance() {
		}

		protected override void Awake() {
			base.Awake();
			Register();
		}

		protected override void OnDestroy() {
			if (instance == this) {
				instance = null;
			}
			base.OnDestroy();
		}

		// Awake may already have run inside AddComponent, so registering twice does nothing.
		private void Register() {
			if (instance == this) {
				return;
			}
			if (instance != null) {
				Destroy(gameObject);
				return;
			}
			instance = (T)this;
			if (DontDestroySingleton) {
				DontDestroyOnLoad(gameObject);
			}
			InitAfterRegisteringAsSingleInstance();
		}
	}
}
