/*
 * Counts down whole seconds for every live Timer. Instances are kept in a static list that a
 * HelperGameObject per-frame hook updates. Each instance builds up delta time and subtracts whole
 * seconds from RemainingTime. It reports the new value through its tick callback and calls its
 * completion callback at zero or below. It is then removed from the list. On resume from
 * application pause, the wall-clock time spent paused is applied to all timers in one step.
 */
using System;
using System.Collections.Generic;
using MideRel.Utils.DalbeNia;
using UnityEngine;

namespace Assets.Scripts.Utils
{
	public class Timer : IDisposable
	{
		private static readonly List<Timer> Timers = new List<Timer>();
		private static DateTime _timePaused = DateTime.Now;

		/// <summary>
		/// A replaceable source of delta time, used only for timers that follow timescale.
		/// </summary>
		public static Func<float> GetDeltaTime = () => Time.deltaTime;

		private readonly bool _ignoreTimescale;
		private readonly Action<int> _onTickCallback;
		private readonly Action _onCompletedCallback;

		private float _lastTickTime;
		
		public bool Finished => RemainingTime <= 0;
		public int RemainingTime { get; private set; }
		
		static Timer()
		{
			HelperGameObject.OnUpdateFrame += UpdateTimersEveryFrame;
			HelperGameObject.ApplicationPause += OnApplicationPause;
		}

		private static void OnApplicationPause(bool didPause)
		{
			if (didPause)
			{
				_timePaused = DateTime.Now;
			}
			else
			{
				var pausedDuration = DateTime.Now - _timePaused;

				// Iterates backward so Dispose can remove the current entry without shifting
				// entries not yet visited. For example, a 10 s timer paused for 4.5 s drops to 6
				// with 0.5 s carried over and gets one tick.
				for (var i = Timers.Count - 1; i >= 0; i--)
				{
					var timer = Timers[i];
					timer.Update((float) pausedDuration.TotalSeconds);
				
					if (timer.Finished)
					{
						timer.Dispose();
					}
				}
			}
		}

		private static void UpdateTimersEveryFrame()
		{
			for (var i = Timers.Count - 1; i >= 0; i--)
			{
				var timer = Timers[i];
				var delta = timer._ignoreTimescale ? Time.unscaledDeltaTime : GetDeltaTime();
				timer.Update(delta);
				
				if (timer.Finished)
				{
					timer.Dispose();
				}
			}
		}

		public Timer(int remainingTime, Action<int> onTickCallback, bool ignoreTimescale = false, Action onCompleteCallback = null)
		{
			// A non-positive time calls the completion callback at once and never joins the list.
			if (remainingTime <= 0)
			{
				Debug.LogWarning("Tried to start timer with non-positive time.");
				onCompleteCallback.SafeInvoke();
				return;
			}

			RemainingTime = remainingTime;
			_onTickCallback = onTickCallback;
			_ignoreTimescale = ignoreTimescale;

			_onCompletedCallback = onCompleteCallback;

			// The starting value is reported right away, before the first frame passes.
			_onTickCallback.SafeInvoke(remainingTime);

			Timers.Add(this);
		}

		private void Update(float deltaTime)
		{
			// While timescale is 0, timers that follow it do not advance, and that also holds for
			// the pause catch-up.
			if (!_ignoreTimescale && Time.timeScale == 0f)
			{
				return;
			}

			_lastTickTime += deltaTime;

			if (ShouldTick())
			{
				_onTickCallback.SafeInvoke(RemainingTime);
			}

			if (Finished)
			{
				_onCompletedCallback.SafeInvoke();
			}
		}

		private bool ShouldTick()
		{
			// Acts as an if: below one second of built-up time there is no tick.
			while (_lastTickTime < 1f)
			{
				return false;
			}
			
			// Subtracts every whole second at once. A 2.5 s frame lowers RemainingTime by 2, keeps
			// 0.5, and produces a single tick callback.
			while (_lastTickTime >= 1f)
			{
				_lastTickTime--;
				RemainingTime--;
			}

			return true;
		}

		public void Dispose()
		{
			Timers.Remove(this);
		}
	}
}
