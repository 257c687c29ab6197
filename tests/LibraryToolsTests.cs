using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets._3rd_Party.MideRel.External_Utils;
using Assets._3rd_Party.MideRel.Utils.Strategy_Picker;
using Assets._3rd_Party.MideRel.External_Utils.Animation;
using Assets;
using Assets.Plugins.MideRel.Utils.Physics;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Utils;
using Assets.Scripts.Utils.FSM;
using QuadeVo.AtoB;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Utils;
using Xunit;
using static LibraryTests;
using static Wire;
using Object = UnityEngine.Object;

// The studio's A-to-B effects, physics and screen helpers, animation components, framework pieces and
// small utilities called as scripts call them, on the engine stand-in.
public class LibraryToolsTests
{
    [Fact]
    public void AtoBItemsFlyAlongTheirCurveAndReportTheEnd()
    {
        // The plain controller without and with an object pool, then the pooled controller.
        foreach (var (pooled, pool) in new[] { (false, false), (false, true), (true, false) })
        {
            Fresh();
            var camera = Add<Camera>("Main Camera");
            var item = Add<AtoBItem>("Item");
            item.RotationOffset = Obj("Rotation", item.transform).transform;
            item.BodyHolder = Obj("Body", item.RotationOffset).transform;
            item.gameObject.SetActive(false);
            var bodies = new ItemsBodies();
            Set(bodies, "Bodies", new List<ItemsBody> { new ItemsBody { Name = "Coins", Body = Obj("Coin", null, false) } });
            var preset = ScriptableObject.CreateInstance<MotionPresetScriptable>();
            preset.Data = new MotionData { Duration = 1, ScaleStart = 1, StartAngleOffset = 90, StartRandomAngle = 0 };
            var a = Obj("A").transform;
            var b = Obj("B").transform;
            b.position = new Vector3(4, 0, 0);
            var anim = Add<Animator>("Anim");
            AtoBFxController controller = null;
            Engine.Build(() =>
            {
                controller = pooled ? Add<PooledAtoBFxController>("Fx") : Add<AtoBFxController>("Fx");
                if (pool)
                {
                    var objects = Add<Game.Core.ObjectPool>("Pool");
                    objects.prefab = item.gameObject;
                    // Only the pooled variant of the plain controller gets a pool; the pooled
                    // controller is given none here.
                    Set(controller, "_poolItem", objects);
                }
                Set(controller, "_bodies", bodies);
                Set(controller, "_itemBasePrefab", item);
                Set(controller, "_mainCamera", camera);
                // The example's private fields are set by name, which ties the test to those field
                // names: a renamed field breaks the setup, not the assertion.
                var example = controller.AtoB = Add<Example>("Example");
                Set(example, "_type", BodyType.Coins);
                Set(example, "Count", 3);
                Set(example, "_motionPreset", preset);
                Set(example, "_inputPointA", new BesierPointInput { Point = a });
                Set(example, "_inputPointB", new BesierPointInput { Point = b });
                Set(example, "_controller", controller);
                Set(example, "_anim", anim);
                Set(example, "_trigger", "Collected");
            });
            Engine.Advance(0.5f);
            // Counts only active items, because inactive clones (the base prefab, pooled
            // leftovers) also exist in the scene.
            var flying = Object.FindObjectsOfType<AtoBItem>().Where(i => i.gameObject.activeInHierarchy).ToArray();
            Assert.Equal(3, flying.Length);
            // Each flying item must have received exactly one copy of the Coin body under its body
            // holder.
            Assert.All(flying, i => Assert.Equal(1, i.BodyHolder.childCount));
            // Halfway along A (tangent 1 up), B (tangent 1 up): (P0 + 3 P1 + 3 P2 + P3) / 8.
            Assert.All(flying, i => Assert.True(Vector3.Distance(new Vector3(2, 0.75f, 0), i.transform.position) < 0.2f));
            // The preset's StartAngleOffset of 90 with no random angle shows up as a 90-degree z
            // rotation on the rotation holder.
            Assert.All(flying, i => Assert.Equal(90f, i.RotationOffset.localEulerAngles.z, 2));
            // The trigger must stay unset while items are still in flight.
            Assert.False(anim.GetBool("Collected"));
            Engine.Advance(0.6f);
            // The plain controller destroys its items unless it has a pool; pools keep them, inactive, for reuse.
            Assert.All(flying, i => Assert.Equal(pooled || pool, i != null && !i.gameObject.activeSelf));
            Assert.True(anim.GetBool("Collected"));
            // A type with no body spawns nothing and still reports the end.
            var ended = false;
            // The segment and preset are reused here, but because Gems has no body the only
            // observable effect is the completion callback firing.
            controller.StartAtoB(2, "Gems", new BezierSegment(Vector3.zero, Vector3.up, Vector3.right, Vector3.up), preset.Data, onCompleteAllItems: () => ended = true);
            Engine.Advance(0.1f);
            Assert.True(ended);
        }
    }

    /// <summary>
    /// An empty subclass that lets the test add the follow component by a type of its own.
    /// </summary>
    public class Follower : CanvasFollowWorldObject
    {
    }

    [Fact]
    public void PhysicsAndScreenHelpersFindCollidersAndFreeSpots()
    {
        Fresh();
        var camera = Add<Camera>("Main Camera");
        camera.tag = "MainCamera";
        camera.orthographic = true;
        camera.orthographicSize = 5;
        var crate = Add<BoxCollider>("Crate");
        crate.transform.position = new Vector3(0, 0, 5);
        // The box is 2 units wide, so it spans x from -1 to 1 and z from 4 to 6.
        crate.size = Vector3.one * 2;

        var free = CollisionUtil.FindCollisionFreePositionNearSpecifiedPosition(crate.transform.position, 0.5f, -1, 10, 0.5f,
            CollisionUtil.CollisionCheckDirection.Right).Value;
        // Searching to the right from the crate's centre, the first free spot lies just past the
        // crate's right face at x = 1, hence the 1.5 to 2 range; z is expected to stay at the
        // start value.
        Assert.InRange(free.x, 1.5f, 2f);
        Assert.Equal(5f, free.z);
        // An area of size one around the crate's centre lies wholly inside the 2-unit box, so no
        // free position exists and null is expected.
        Assert.Null(CollisionUtil.FindCollisionFreeRandomPosition(crate.transform.position, Vector2.one, 0.5f));
        // A sphere of radius 1.5 at z = 3 reaches z = 4.5, past the crate's near face at z = 4.
        Assert.Same(crate, PhysicsCastingUtil.SphereCast(new Vector3(0, 0, 3), 1.5f).Single());
        Assert.Same(crate, PhysicsCastingUtil.ConeCast(Vector3.zero, Quaternion.identity, 10, 30).Single());
        // Turned 180 degrees, the cone looks along negative z, away from the crate.
        Assert.Empty(PhysicsCastingUtil.ConeCast(Vector3.zero, Quaternion.Euler(0, 180, 0), 10, 30));
        // The crate's centre is 55 degrees off the cone's axis, outside a 45-degree cone.
        Assert.Empty(PhysicsCastingUtil.ConeCast(Vector3.zero, Quaternion.Euler(0, 55, 0), 10, 45));
        var box = Add<PhysicsCastData>("Reach");
        Set(box, "_type", PhysicsCastType.Box);
        Set(box, "_boxSize", new Vector2(1, 2));
        Set(box, "_castDistanceFromOrigin", 3f);
        Assert.Same(crate, PhysicsCastingUtil.Cast(Vector3.zero, Quaternion.identity, box).Single());
        // Turned 90 degrees the box reaches along positive x, where nothing stands.
        Assert.Empty(PhysicsCastingUtil.Cast(Vector3.zero, Quaternion.Euler(0, 90, 0), box));

        var middle = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Input.SetMousePosition(middle);
        // The orthographic camera at the origin looks along positive z, so a ray through the
        // screen centre meets the crate.
        Assert.Same(crate.gameObject, MouseHelper.GetMouseRaycastHitGameObject(camera, -1, false));
        // The hit point is on the crate's near face, z = 5 - 1 = 4.
        Assert.Equal(4f, MouseHelper.GetRaycastPoint(middle, -1, camera).z, 3);
        Assert.True(UiUtil.IsScreenPointOnScreen(middle));
        // A negative x coordinate lies left of the screen, so the point counts as off screen.
        Assert.False(UiUtil.IsScreenPointOnScreen(new Vector3(-5, 10, 0)));

        var follower = Add<Follower>("Label");
        // After the target moves, one step is enough for the follower to match its x and y.
        follower.Follow(crate.transform);
        crate.transform.position = new Vector3(1, 2, 5);
        Engine.Step();
        Assert.Equal(1f, follower.transform.position.x, 3);
        Assert.Equal(2f, follower.transform.position.y, 3);
    }

    [Fact]
    public void AnimationComponentsMoveTheirObjectsAsFramesPass()
    {
        Fresh();
        Rotator rotator = null;
        RotatorController rotators = null;
        TilterController tilters = null;
        CameraShake shake = null;
        GameObject flash = null, bounce = null, pulse = null;
        ParticleSystem sparks = null;
        ComboTextAnimation combo = null;
        Engine.Build(() =>
        {
            rotator = Add<Rotator>("Rotator");
            Set(rotator, "_rotationSpeed", new Vector3(0, 0, 90));
            rotators = Add<RotatorController>("Rotators");
            Set(rotators, "_rotatorArray", new[] { rotator });
            Set(rotators, "_rotate", true);
            var tilter = Add<Tilter>("Tilter");
            Set(tilter, "_maxZAxis", 10f);
            tilters = Add<TilterController>("Tilters");
            Set(tilters, "_tilterArray", new[] { tilter });
            shake = Add<CameraShake>("Shake");
            flash = Obj("Flash");
            Set(flash.AddComponent<DisableObject>(), "_time", 0.5f);
            sparks = Add<ParticleSystem>("Sparks");
            sparks.gameObject.AddComponent<ParticleSystemAutoplay>();
            bounce = Obj("Bounce");
            var bouncer = bounce.AddComponent<BounceAnimationController>();
            Set(bouncer, "_animationCurve", AnimationCurve.Linear(0, 0, 1, 1));
            Set(bouncer, "_animationDuration", 1f);
            Set(bouncer, "_bounceAmplitude", 2f);
            pulse = Obj("Pulse");
            pulse.AddComponent<PulseAnimationController>();
            combo = Add<TextMeshPro>("Combo").gameObject.AddComponent<ComboTextAnimation>();
        });
        // The autoplay component must have started the system by the time the build finishes.
        Assert.True(sparks.isPlaying);
        Engine.Advance(0.5f);
        var angle = rotator.transform.localEulerAngles.z;
        Assert.InRange(angle, 22f, 68f);
        Assert.False(flash.activeSelf);
        Assert.Equal(1f, bounce.transform.localPosition.y, 1);
        Assert.Equal(0.5f, pulse.transform.localScale.x, 1);
        rotators.SetRotators(false);
        // A full tilt of 1 against a maximum of 10 degrees is expected to end at 10 degrees on z.
        tilters.Tilt(1);
        // A combo of 3 is expected to be shown as the text "3x".
        combo.Set(3);
        Engine.Advance(0.5f);
        Assert.Equal(angle, rotator.transform.localEulerAngles.z);
        Assert.Equal(10f, Object.FindObjectOfType<Tilter>().transform.localEulerAngles.z, 3);
        Assert.Equal("3x", combo.GetComponent<TextMeshPro>().text);

        shake.Shake(0.3f, 0.1f);
        Engine.Step();
        // One step after the call, the shake must be running and the object rotated away from
        // identity.
        Assert.True(shake.IsShaking);
        Assert.NotEqual(Quaternion.identity, shake.transform.localRotation);
        Engine.Advance(0.1f);
        Assert.False(shake.IsShaking);
        // Once the shake ends, the rotation must be back at exactly identity, not left at its last
        // offset.
        Assert.Equal(Quaternion.identity, shake.transform.localRotation);

        var trails = sparks.trails;
        trails.enabled = true;
        trails.lifetime = 0.01f;
        sparks.StartTrail();
        // Starting a trail is expected to emit exactly one particle.
        Assert.Equal(1, sparks.particleCount);
        sparks.FadeTrail(0.005f);
        Engine.Advance(0.1f);
        Assert.Equal(0, sparks.particleCount);
        Assert.Equal(0.01f, sparks.trails.lifetime.constant);
    }

    public class Unit : MonoBehaviour, IResource<string>
    {
        public string Kind;
        public string Type => Kind;
    }

    public class Kind : ScriptableObject, IResource<int>
    {
        public int Id;
        public int Type => Id;
    }

    /// <summary>
    /// Every state records its callbacks in a shared log so the test can check the order in which
    /// the machine calls them.
    /// </summary>
    public class Step : State<Unit, string>
    {
        public List<string> Log;
        public string Name;

        public override void Enter() => Log.Add("enter " + Name);

        public override void Exit() => Log.Add("exit " + Name);

        public override void Update() => Log.Add("update " + Name);
    }

    public class Strategy : IBaseStrategy<string>
    {
        public string HandledType { get; set; }
    }

    public class Picker : BaseStrategyPicker<string, Strategy>
    {
        public Picker(params Strategy[] strategies) => Array.ForEach(strategies, AddStrategy);

        public Strategy Get(string key) => GetStrategyByKey(key);
    }

    [Fact]
    public void FrameworkPiecesRunStatesResourcesAndManagers()
    {
        Fresh();
        var log = new List<string>();
        // The state machine is built with the Agent unit as its owner and the test's string keys
        // as state names.
        var machine = new StateMachine<Unit, string>(Add<Unit>("Agent"));
        machine.SetGlobalState(new Step { Log = log, Name = "global" });
        machine.RegisterState("walk", new Step { Log = log, Name = "walk" });
        machine.RegisterState("run", new Step { Log = log, Name = "run" });
        machine.ChangeState("walk");
        machine.Update();
        machine.ChangeState("run");
        // The global state is entered before the first state and updated before it, and a change
        // exits the old state before entering the new one; the global state is never exited.
        Assert.Equal(new[] { "enter global", "enter walk", "update global", "update walk", "exit walk", "enter run" }, log);
        // A second state under an existing key must throw rather than replace the first.
        Assert.Throws<Exception>(() => machine.RegisterState("run", new Step()));

        Resources.RegisterPrefab("Units/Knight", () => { var unit = Add<Unit>("Knight"); unit.Kind = "knight"; return unit.gameObject; });
        var units = new ResourceManager<string, Unit>("Units");
        var knight = units.Instantiate("knight", Vector3.one);
        // The instance is expected to be a clone of the registered prefab, named with the engine's
        // Clone suffix.
        Assert.Equal("Knight(Clone)", knight.name);
        // A key with no matching resource yields null rather than throwing.
        Assert.Null(units.Instantiate("archer"));
        var root = Resources.RootPath;
        try
        {
            // A fresh folder named by a new GUID, so the file written below cannot clash with
            // anything already there.
            Resources.RootPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(Resources.RootPath, "Kinds"));
            File.WriteAllText(Path.Combine(Resources.RootPath, "Kinds", "Kind.json"), "{\"Id\": 4}");
            // The manager is expected to read the Id 4 from the JSON in the Kinds folder and find
            // it by that key.
            Assert.Equal(4, new ScriptableObjectResourceManager<int, Kind>("Kinds").GetData(4).Id);
        }
        finally
        {
            // Restoring the root even on failure keeps other tests loading from the original
            // folder.
            Resources.RootPath = root;
        }
        Assert.Equal("b", new Picker(new Strategy { HandledType = "a" }, new Strategy { HandledType = "b" }).Get("b").HandledType);
        Assert.Throws<Exception>(() => new Picker(new Strategy { HandledType = "a" }, new Strategy { HandledType = "a" }));

        UpdateManager updates = null;
        Engine.Build(() =>
        {
            updates = Add<UpdateManager>("Updates");
            Add<ScreenTimeoutManager>("Screen");
            Add<Game.Core.SetFps>("Fps").fps = 30;
            Add<CannibalEventSystem>("Old");
        });
        Add<CannibalEventSystem>("Cannibal");
        var frames = 0;
        updates.OnPreUpdate += () => frames++;
        Engine.Advance(1);
        Assert.Equal(60, frames);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal("Cannibal", Object.FindObjectsOfType<EventSystem>().Single().name);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Engine.Advance(60);
        // Sixty idle seconds is enough for the timeout manager to hand sleep back to the system
        // setting.
        Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
        Input.SetMouseButton(0, true);
        Engine.Step();
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        // One that wakes past the window hands the screen back at once; a touch keeps it awake again.
        Object.Destroy(Object.FindObjectOfType<ScreenTimeoutManager>().gameObject);
        Engine.Step();
        Add<ScreenTimeoutManager>("Late");
        Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
        Engine.Step();
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

        var hider = Add<HideFlagUtil>("Hidden");
        var child = Obj("Child", hider.transform);
        // With these arguments the child gets the flag while the holder itself keeps None.
        hider.SetHideFlags(HideFlags.HideInHierarchy, true, false);
        Assert.Equal(HideFlags.HideInHierarchy, child.hideFlags);
        Assert.Equal(HideFlags.None, hider.gameObject.hideFlags);
        Assert.NotNull(LoadBackgroundUtil.LoadArmoryBackground());
        Assert.NotNull(LoadBackgroundUtil.LoadMonstryBackground());
        Assert.NotNull(LoadBackgroundUtil.LoadArmySelectionBackground());
        Assert.NotNull(LoadBackgroundUtil.LoadMonsterSelectionBackground());
    }

    public class Wheel
    {
        public int Size;
    }

    public class Vehicle
    {
        public Wheel Front;
    }

    public class Truck : Vehicle
    {
    }

    [Fact]
    public void SmallUtilitiesComputeWhatTheySay()
    {
        Fresh();
        Assert.Equal("Machine Gun", StringUtil.InsertCharacterBeforeCaps("MachineGun", " "));
        // 22 and 23 take nd and rd, while 112 ends in 12 and so takes th like the teens.
        Assert.Equal(new[] { "1st", "22nd", "23rd", "112th" }, new[] { 1, 22, 23, 112 }.Select(StringUtil.AddOrdinalToNumber));
        // Right-to-left text comes back reversed; Latin text on the next line is returned
        // unchanged.
        Assert.Equal("םולש", RTLHelper.ReverseIfRTL("שלום"));
        Assert.Equal("abc", RTLHelper.ReverseIfRTL("abc"));
        Assert.False(string.IsNullOrEmpty(UniqueNameGenerator.GenerateBotName()));
        Assert.False(string.IsNullOrEmpty(UniqueNameGenerator.GeneratePlayerName()));
        var names = new EnumDictionary<BodyType, string>();
        // The dictionary is indexed by the enum's int value, so Coins is read back at index 0.
        names[(int)BodyType.Coins] = "coins";
        Assert.Equal("coins", names[0]);
        var made = 0;
        var lazy = new JellyLazy<string>(() => (++made).ToString());
        // The factory runs once on first access; the second read returns the cached value, so made
        // stays at 1.
        Assert.Equal("1", lazy.Value);
        Assert.Equal("1", lazy.Value);
        Assert.Equal(1, made);
        var empty = new JellyLazy<string>();
        // Without a factory the value is null on each read.
        Assert.Null(empty.Value);
        Assert.Null(empty.Value);
        // 86400 seconds is one day after the Unix epoch.
        Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc), DateTimeUtil.FromUnixTimestamp(86400));
        DateTimeUtil.SetUnixDateTime(new DateTime(2000, 1, 1));
        // Setting the clock makes the current time start from the given date; the 5-second window
        // allows for time passing during the test.
        Assert.InRange(DateTimeUtil.UnixDateTimeNow, new DateTime(2000, 1, 1), new DateTime(2000, 1, 1, 0, 0, 5));
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, IdUtil.GetClientId());
        Assert.False(DeviceUtil.IsPhoneX);
        // The two diagonals of the square from (0,0) to (2,2) cross at its centre (1,1).
        Assert.Equal(new Vector2(1, 1), GeometryUtils.GetLineIntersectionPoint(Vector2.zero, new Vector2(2, 2), new Vector2(0, 2), new Vector2(2, 0)));
        // Both lines have slope 1 and never meet, so null is expected.
        Assert.Null(GeometryUtils.GetLineIntersectionPoint(Vector2.zero, Vector2.one, Vector2.up, new Vector2(1, 2)));
        // Angles are expected to run from forward (positive z) towards positive x, so negative x
        // is -90 degrees.
        Assert.Equal((short)-90, new Vector3(-1, 0, 0).AsShortAngle());
        Assert.Equal((short)45, new Vector2(1, 1).AsShortAngle());
        Assert.True(Vector3.Distance(Vector3.right, ((short)90).AngleAsDirection()) < 0.001f);
        // The zero vector must come back as zero rather than some default direction.
        Assert.Equal(Vector3.zero, Vector3.zero.AsShortAngle().AngleAsDirection());
        Assert.Equal(new Vector3(1, 0, 2), new Vector2(1, 2).ToVector3());
        Assert.True(typeof(float).IsNumericType());
        Assert.False(typeof(string).IsNumericType());
        Assert.Contains(typeof(Vector3).GetAllFields(), f => f.Name == "x");
        Assert.Contains(typeof(Truck).GetAllFields(), f => f.Name == "Size");
        Assert.DoesNotContain(typeof(Truck).GetAllFields(null, false), f => f.Name == "Size");
        var called = 0;
        Action both = () => throw new Exception("first");
        both += () => called++;
        // The first handler throws, yet the second must still run exactly once.
        both.SafeInvoke(true);
        Assert.Equal(1, called);
        // 8 is 1 away from 9 at index 2 and 3 away from 5.
        Assert.Equal(2, GameUtils.GetClosestIndexToValue(new List<float> { 0, 5, 9 }, 8));
        var list = new List<int> { 1, 2, 3 };
        // The value 1 moves to the end, giving 2, 3, 1; removing 2 then leaves 3, 1.
        GameUtils.MoveItemToLast(list, 1);
        GameUtils.RemoveFromList(list, new List<int> { 2 });
        Assert.Equal(new[] { 3, 1 }, list);
        // There must be one hash for each parameter name in the enum.
        Assert.Equal(Enum.GetValues(typeof(AnimatorConsts.AnimatorParameterName)).Length, AnimatorConsts.AnimatorParameterHashes.Count);
    }
}
