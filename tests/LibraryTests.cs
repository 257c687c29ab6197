/*
 * Calls the shared utility code directly on a bare engine rather than through a game launch. Fresh
 * resets and reboots the engine and also gives AnalyticsTests a new world per case; Build runs a
 * factory inside Engine.Build and returns what it made, while Wire's helpers create objects and
 * set fields by name. Timers, coroutines, promises, scene loads and pool returns are checked after
 * the test moves the engine on with Engine.Step or Engine.Advance, so each check sits after a
 * chosen number of frames or seconds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Timer = Assets.Scripts.Utils.Timer;
using Assets._3rd_Party.MideRel.External_Utils.PlayerPrefs;
using Assets._3rd_Party.MideRel.UI;
using Assets.Core.MideRel.Utils;
using Assets.Scripts.Utils;
using Assets.Scripts.Utils.ObjectPool;
using RSG;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Wire;
using Object = UnityEngine.Object;

// The studio's expression values, player-pref fields, timers, promises, threads, scenes and pools called
// as scripts call them, on the engine stand-in.
public class LibraryTests
{
    // A fresh world booted as the player starts one.
    internal static void Fresh()
    {
        Engine.Reset();
        // FilePath is cleared so a prefs file set by an earlier test is not carried into the new
        // world.
        PlayerPrefs.FilePath = null;
        Engine.Boot();
    }

    public static T Build<T>(Func<T> make)
    {
        T made = default;
        // The factory's result is captured in the closure and returned once Engine.Build has run
        // it.
        Engine.Build(() => made = make());
        return made;
    }

    [Fact]
    public void ExpressionValuesComputeFromTheirTerms()
    {
        var x = new Parameter("x") { Value = 3 };
        var sum = new OperationSum(new Number(1), new OperationSum(x, new Number(2)));
        // 1 + (3 + 2) = 6; ToString flattens the nested sum and shows the parameter with its
        // value.
        Assert.Equal(6f, sum.Value);
        Assert.Equal("( 1 + x[3] + 2 )", sum.ToString());
        x.Value = 4;
        // Values are worked out on each read, so changing x to 4 gives 7.
        Assert.Equal(7f, sum.Value);
        // -(4 × 2³) = -(4 × 8) = -32.
        Assert.Equal(-32f, new OperationNegate(new OperationProduct(x, new OperationPower(new Number(2), new Number(3)))).Value);
        // Division runs left to right: 12 / 3 / 2 = 2.
        Assert.Equal(2f, new OperationDivision(new IValue[] { new Number(12), new Number(3), new Number(2) }).Value);
        // The custom function applies max to 4 and 7.
        Assert.Equal(7f, new CustomFunction("max", v => v.Max(), x, new Number(7)).Value);
        // Here the list's value is its first term, x = 4.
        Assert.Equal(4f, new MultiParameterList(x, new Number(9)).Value);
    }

    public struct Cell
    {
        public int X, Y;
    }

    [Fact]
    public void PlayerPrefFieldsSurviveASaveAndFreshFields()
    {
        Fresh();
        var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        PlayerPrefs.FilePath = file;
        // A class field holds a mutable object; changes inside it are stored only by SaveChanges.
        var bag = new ClassPlayerPrefField<Dictionary<string, int>>("Bag", new Dictionary<string, int>());
        bag.Value["gems"] = 3;
        bag.SaveChanges();
        new BooleanPlayerPrefField("Seen").Value = true;
        new StringPlayerPrefField("Name", "none").Value = "Rex";
        new StructPlayerPrefField<Cell>("Cell", default).Value = new Cell { X = 2, Y = 5 };
        var settings = new ScriptableObjectPlayerPrefField<Settings>("Settings", ScriptableObject.CreateInstance<Settings>());
        settings.Value.MaxEnergy = 7;
        settings.SaveChanges();

        // With PlayerPrefs pointed at the same file again, new fields must read back what the
        // fields above stored.
        PlayerPrefs.FilePath = file;
        // A stored value wins over the null default.
        Assert.Equal(3, new ClassPlayerPrefField<Dictionary<string, int>>("Bag", null).Value["gems"]);
        Assert.True(new BooleanPlayerPrefField("Seen") == true);
        // An unknown key reads as false.
        Assert.False(new BooleanPlayerPrefField("Other") == true);
        Assert.Equal("Rex", new StringPlayerPrefField("Name", "none").Value);
        Assert.Equal("none", new StringPlayerPrefField("Nick", "none").Value);
        Assert.Equal(5, new StructPlayerPrefField<Cell>("Cell", default).Value.Y);
        Assert.Equal(7, new ScriptableObjectPlayerPrefField<Settings>("Settings", null).Value.MaxEnergy);
        PlayerPrefs.SetString("Bag", "not json");
        // Text that is not JSON yields an empty dictionary instead of an exception.
        Assert.Empty(new ClassPlayerPrefField<Dictionary<string, int>>("Bag", new Dictionary<string, int>()).Value);
    }

    public class Runner : MonoBehaviour
    {
    }

    [Fact]
    public void TimersTickCooldownsRechargeAndStopwatchesShowTime()
    {
        Fresh();
        var ticks = new List<int>();
        var done = 0;
        // A 3 s timer reports the seconds left, 3 down to 0 in four ticks, and completes once
        // within 3.1 s.
        new Timer(3, ticks.Add, false, () => done++);
        Engine.Advance(3.1f);
        Assert.Equal(new[] { 3, 2, 1, 0 }, ticks);
        Assert.Equal(1, done);

        // Time away counts, in a later run too: a 60 s timer paused for 90 s completes on resume.
        Fresh();
        new Timer(60, null, false, () => done++);
        Engine.Pause(true);
        typeof(Timer).GetField("_timePaused", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
            .SetValue(null, DateTime.Now.AddSeconds(-90));
        Engine.Pause(false);
        // done reaches 2 because the first timer already counted 1.
        Assert.Equal(2, done);

        var cooldown = Build(() =>
        {
            var made = Add<Cooldown>("Cooldown");
            Set(made, "_cooldownTime", 1f);
            return made;
        });
        var ready = 0;
        cooldown.Ready += () => ready++;
        // One frame first, so the cooldown has started before it is used.
        Engine.Step();
        Assert.True(cooldown.TryActivate());
        // A second activation within the 1 s cooldown fails.
        Assert.False(cooldown.TryActivate());
        Engine.Advance(0.5f);
        Assert.False(cooldown.IsReady);
        Engine.Advance(0.6f);
        // At 1.1 s it is ready again and Ready has fired once.
        Assert.True(cooldown.IsReady);
        Assert.Equal(1, ready);

        var text = Add<Text>("Stopwatch");
        var host = Add<Runner>("Host");
        host.StartCoroutine(Utils.TimerTextUtil.RunStopwatch(text, Time.time));
        Engine.Advance(65.5f);
        // 65.5 s since the start reads as 01:05.
        Assert.Equal("01:05", text.text);
        // Days fold into hours: 1 day and 2 hours is 26.
        Assert.Equal("26:03:04", new TimeSpan(1, 2, 3, 4).GetFormattedTime());
        Assert.Equal("01m  30s", 90.AsTimeSpanFromSeconds().GetLetterFormattedTime());
    }

    [Fact]
    public void PromisesThreadsAndScenesSettleAsFramesPass()
    {
        Fresh();
        // Menu's loader loads scene 1, Hud; two frames at 60 per second let it finish.
        SceneManager.RegisterScene("Menu", 0, () => Set(Add<LoadSceneAdditiveIfNotLoaded>("Loader"), "_sceneToLoad", 1));
        SceneManager.RegisterScene("Hud", 1, () => Add<Runner>("Hud"));
        SceneManager.RegisterScene("Shop", 2, () => Add<Runner>("Shop"));
        SceneManager.LoadScene("Menu");
        Engine.Advance(2f / 60);

        var log = new List<string>();
        PromiseUtils.WaitFor(1f).Then(() => log.Add("waited"));
        var target = Obj("Target", null, false);
        target.WaitForGameObjectActive().Then(() => log.Add("active"));
        var promise = new Promise<string>();
        promise.Then(result => log.Add(result + " " + Thread.CurrentThread.ManagedThreadId));
        // The result is delivered back on the main thread, as the thread id check below shows.
        new ThreadedTask<string>(() => "worked").Run(promise);
        var mainThread = Thread.CurrentThread.ManagedThreadId;
        Assert.True(SceneUtil.IsSceneLoaded(1));
        Assert.True(SceneUtil.TryLoadSceneAdditive(2));
        // The additive load has started but finishes only after frames pass.
        Assert.False(SceneUtil.IsSceneLoaded(2));
        Engine.Advance(0.5f);
        // Polls up to 500 times, 2 ms apart, stepping a frame each time, until the worker's result
        // has arrived.
        for (var i = 0; i < 500 && !log.Any(l => l.StartsWith("worked")); i++)
        {
            Thread.Sleep(2);
            Engine.Step();
        }
        Assert.Contains("worked " + mainThread, log);
        Assert.True(SceneUtil.IsSceneLoaded(2));
        // Scene 2 is already loaded, so no new load starts.
        Assert.False(SceneUtil.TryLoadSceneAdditive(2));
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        // The one-second wait has not settled yet.
        Assert.DoesNotContain("waited", log);
        target.SetActive(true);
        Engine.Advance(0.6f);
        // Activating the target settles its promise first; the 1 s wait settles after.
        Assert.Equal(new[] { "active", "waited" }, log.Where(l => !l.StartsWith("worked")));

        // A task that failed, run again, settles with the new run's result.
        var tries = 0;
        // The first run throws, the second returns again.
        var retry = new ThreadedTask<string>(() => ++tries == 1 ? throw new Exception("busy") : "again");
        foreach (var attempt in new[] { new Promise<string>(), new Promise<string>() })
        {
            attempt.Then(log.Add);
            retry.Run(attempt);
            // Each attempt is polled until it leaves Pending.
            for (var i = 0; i < 500 && attempt.CurState == PromiseState.Pending; i++)
            {
                Thread.Sleep(2);
                Engine.Step();
            }
        }
        Assert.Equal("again", log.Last());

        // A load that a single load undoes times out; a later call loads the scene again.
        SceneManager.LoadScene("Menu");
        Engine.Step();
        Assert.True(SceneUtil.TryLoadSceneAdditive(2));
        SceneManager.LoadScene("Menu");
        Engine.Advance(6);
        Assert.True(SceneUtil.TryLoadSceneAdditive(2));
        Engine.Step();
        Assert.True(SceneUtil.IsSceneLoaded(2));
    }

    public class Spark : PoolableMonoBehaviour<Spark>
    {
        /// <summary>
        /// Counts how often the pool reset this object.
        /// </summary>
        public int Resets;

        protected override void ResetObject() => Resets++;
    }

    [Fact]
    public void PoolsHandBackRecycledObjects()
    {
        Fresh();
        var prefab = Add<Spark>("Spark");
        prefab.gameObject.SetActive(false);
        var pool = ObjectPool<Spark>.GetOrCreatePool(prefab, 1, 0, false, null);
        var first = pool.Get();
        // The second Get makes another instance because the first is still out.
        var second = pool.Get();
        Assert.NotSame(first, second);
        first.Recycle();
        Assert.False(first.gameObject.activeSelf);
        // Recycling deactivates the object and resets it once; the next Get hands the same one
        // back.
        Assert.Equal(1, first.Resets);
        Assert.Same(first, pool.Get());
        // Asking again for the same prefab returns the existing pool.
        Assert.Same(pool, ObjectPool<Spark>.GetOrCreatePool(prefab, 1, 0, false, null));

        // Game.Core's pool: an AutoKillPooled instance goes back after its time.
        var corePool = Build(() =>
        {
            var made = Add<Game.Core.ObjectPool>("Pool");
            made.prefab = Obj("Effect");
            made.prefab.AddComponent<Game.Core.AutoKillPooled>().time = 1;
            made.initialSize = 1;
            return made;
        });
        var effect = corePool.GetObject();
        // After its 1 s time the effect is inactive, and the next GetObject reuses it.
        Engine.Advance(1.1f);
        Assert.False(effect.activeSelf);
        Assert.Same(effect, corePool.GetObject());

        // FastPool: a destroyed instance is reused.
        var source = Obj("Coin");
        var coin = source.FastInstantiate();
        coin.FastDestroy(source);
        // The destroyed coin comes back from the next FastInstantiate.
        Assert.Same(coin, source.FastInstantiate());

        // A text particle flies up for its lifetime, then goes back to its pool.
        var system = Build(() =>
        {
            var made = Add<TextParticleSystem>("Texts");
            var particle = Add<TextParticle>("TextParticle");
            New<Text>(particle, "_text");
            particle.gameObject.SetActive(false);
            Set(made, "_textPrefab", particle);
            return made;
        });
        Add<Camera>("Main Camera").gameObject.tag = "MainCamera";
        Engine.Step();
        // Emitted at the origin moving up at 2 units a second, with a 1 s lifetime.
        system.Emit(Vector3.zero, "+5", Vector3.up * 2, 1f);
        Engine.Advance(0.5f);
        var flying = Object.FindObjectsOfType<Text>().Single(t => t.text == "+5");
        // After 0.5 s at 2 units a second it is near 1.
        Assert.InRange(flying.transform.position.y, 0.8f, 1.2f);
        Engine.Advance(0.6f);
        // Past its lifetime it is inactive again.
        Assert.False(flying.gameObject.activeInHierarchy);
    }
}
