using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Game.Core;
using MideRel.Appsflyer;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Wire;

// The build's two scenes ("StartScene" index 0, "Game" index 1) and the prefabs their pools use, as
// Unity's scene and prefab files hold them.
public static class Scenes
{
    // Inspector values the host sets from its options.
    public static bool DebugMode;
    public static string AnalyticsUrl;

    static readonly string[] Sounds = { "Pick", "Drop", "Pop", "Ice", "Bomb", "Collect", "Cash" };
    static readonly string[] Praise = { "Nice!", "Amazing!", "Wonderful!", "Head Start!", "Last Move!", "Match 4!" };
    // A recording for the debug replay key (J): pick from column 0, drop on column 3.
    const string Recording = "{\"Seed\":1,\"Log\":\"\",\"Interactions\":[{\"Type\":0,\"Column\":0,\"Time\":1},{\"Type\":1,\"Column\":3,\"Time\":2}]}";

    public static void Register()
    {
        SceneManager.RegisterScene("StartScene", 0, () => Add<StartScene>("StartScene"));
        SceneManager.RegisterScene("Game", 1, BuildGame);
        foreach (TileType type in Enum.GetValues(typeof(TileType)))
        {
            Resources.RegisterPrefab("Tiles/" + type, () => { var tile = Tile<TileColor>("Tile " + type); tile.Type = type; return tile.gameObject; });
        }
        foreach (EggType type in Enum.GetValues(typeof(EggType)))
        {
            Resources.RegisterPrefab("Eggs/" + type, () =>
            {
                var egg = Tile<Egg>("Egg " + type);
                egg.EggType = type;
                NewObj(egg, "_iceCover").AddComponent<SpriteRenderer>().sprite = new Sprite();
                Set(egg, "_animator", egg.gameObject.AddComponent<Animator>());
                NewObj(egg, "_eggForAnimation");
                Set(egg, "_rotateCurve", AnimationCurve.Linear(0, 0, 1, 360));
                return egg.gameObject;
            });
        }
        foreach (ChestType type in Enum.GetValues(typeof(ChestType)))
        {
            Resources.RegisterPrefab("Chests/" + type, () => { var chest = Tile<Chest>("Chest " + type); chest.ChestType = type; return chest.gameObject; });
        }
        Resources.RegisterPrefab("Boosters/Bomb", () =>
        {
            var bomb = Tile<Bomb>("Bomb");
            Set(bomb, "_size", new Vector2Int(1, 2));
            Set(bomb, "_animator", bomb.gameObject.AddComponent<Animator>());
            return bomb.gameObject;
        });
        Resources.RegisterPrefab("Effects/Effect", () =>
        {
            var effect = Add<ParticleSystem>("Effect");
            effect.emission.SetBurst(0, new ParticleSystem.Burst(0, 10));
            effect.gameObject.AddComponent<AutoKillPooled>().time = 1;
            return effect.gameObject;
        });
        Resources.RegisterPrefab("Sounds/SoundFx", () => { var fx = Add<AudioSource>("SoundFx"); fx.gameObject.AddComponent<SoundFx>(); return fx.gameObject; });
        Popups.Register();
    }

    static T Tile<T>(string name) where T : Tile
    {
        var tile = Add<T>(name);
        Set(tile, "_spriteRenderer", tile.gameObject.AddComponent<SpriteRenderer>()).sprite = new Sprite();
        return tile;
    }

    static ObjectPool Pool(string name, Transform parent, string prefab, int size)
    {
        var pool = Add<ObjectPool>(name, parent);
        pool.prefab = Resources.Load<GameObject>(prefab);
        pool.initialSize = size;
        return pool;
    }

    // One pool for each value of the enum, of prefab "<folder>/<value>" unless one prefab is given.
    static Dictionary<T, ObjectPool> Pools<T>(Transform parent, string folder, int size, string prefab = null) where T : Enum
    {
        return Enum.GetValues(typeof(T)).Cast<T>().ToDictionary(type => type, type => Pool(folder + " " + type, parent, prefab ?? folder + "/" + type, size));
    }

    static Transform Place(Component owner, string field, Transform parent, float y)
    {
        var place = Set(owner, field, Obj(field, parent).transform);
        place.localPosition = new Vector3(0, y, 0);
        return place;
    }

    static ItemIncubator Slot(string name, int id, Transform parent)
    {
        var item = Add<ItemIncubator>(name, parent);
        item.gameObject.AddComponent<Image>();
        item.Id = id;
        item.IsLock = id == 3;
        item.LevelUnlock = 3;
        New<Text>(item, "_payText", Button(item, "_payButton", "OnClickPay").transform);
        Button(item, "_readyButton", "OnClickReady");
        New<Text>(item, "_timeText");
        New<Image>(item, "_eggImage");
        New<Image>(item, "_lockImage");
        NewObj(item, "_itemBg");
        NewObj(item, "_itemBgReady", null, false);
        NewObj(item, "_shadowEgg");
        New<Animator>(item, "_itemAnimator");
        Set(item, "_lock", new Sprite());
        return item;
    }

    static CollectionItem Item(string name, Sticker sticker, Transform parent)
    {
        var item = Add<CollectionItem>(name, parent);
        item.Id = sticker.Id;
        item.sticker = sticker;
        New<Image>(item, "_image");
        New<Image>(item, "_whiteImage");
        New<ParticleSystem>(item, "_dinoReveal");
        Set(item, "_scaleReveal", Vector3.one * 1.2f);
        return item;
    }

    // Roots in the order of the scene's hierarchy, which is also the order of their Awake calls:
    // analytics before the attribution it reports, GameInit (first-launch energy) before Config.
    static void BuildGame()
    {
        var camera = Add<Camera>("Main Camera");
        camera.orthographic = true;
        camera.orthographicSize = 5;
        camera.gameObject.tag = "MainCamera";
        Add<EventSystem>("EventSystem");

        var sender = Add<AnalyticsEventSender>("AnalyticsEventSender");
        Set(sender, "_gameId", "1");
        sender.Url = AnalyticsUrl;
        Add<AppsflyerExecuter>("AppsflyerExecuter").Mock = true;
        Add<SoomlaManager>("SoomlaManager").AppKey = "soomla-app-key";

        var configuration = Add<GameConfiguration>("GameConfiguration");
        Set(configuration, "_debugMode", DebugMode);
        NewObj(configuration, "_SRLogger", null, false);
        var recorder = configuration.gameObject.AddComponent<UserInputRecorder>();
        recorder.timeScale = 1;
        Set(recorder, "_jsonRecorded", Recording);
        var debugCanvas = Set(configuration, "_debugCanvas", Obj("_debugCanvas"));

        var settings = Resources.Load<Settings>("Settings");
        var init = Add<GameInit>("GameInit");
        Set(init, "_settings", settings);

        var config = Add<Config>("Config");
        config.energySystem = config.gameObject.AddComponent<EnergySystem>();
        config.coinsSystem = config.gameObject.AddComponent<CoinsSystem>();
        config.levelSystem = config.gameObject.AddComponent<LevelSystem>();
        config.gameSettings = settings;
        config.economy = ScriptableObject.CreateInstance<EconomySettings>();

        var sound = Add<SoundManager>("SoundManager");
        Set(sound, "_sounds", Sounds.Select(name => AudioClip.Create(name, 22050, 1, 44100, false)).ToList());
        Set(sound, "_soundFxPool", Pool("_soundFxPool", sound.transform, "Sounds/SoundFx", 4));
        var music = Add<AudioSource>("BackgroundMusic");
        music.clip = AudioClip.Create("Music", 44100 * 90, 1, 44100, false);
        music.loop = true;
        music.gameObject.AddComponent<BackgroundMusic>();

        Add<TutorialManager>("TutorialManager");

        // The UI: lobby (energy, level, collection, settings), coins in both modes, the game's texts.
        var ui = Add<GameUi>("GameUi");
        var lobby = NewObj(ui, "_lobbyMode");
        var gridGame = NewObj(ui, "_gridGame", null, false);
        New<TextMeshPro>(ui, "_meterText", gridGame.transform);
        New<TextMeshPro>(ui, "_movesText", gridGame.transform);
        New<TextMeshPro>(ui, "_bestDepthText", gridGame.transform);
        New<ScollBackground>(ui, "_scollBackground");
        New<Image>(ui, "_topBg");
        var play = NewObj(ui, "_playButton").AddComponent<Button>();

        var energy = Add<EnergyUi>("EnergyUi", lobby.transform);
        New<Image>(energy, "_energyFill");
        New<Text>(energy, "_energyText");
        New<Text>(energy, "_timerText");
        Click(Add<Button>("BuyEnergy", energy.transform), energy, "OnBuyButtonPressed");

        var levelBar = Add<LevelBar>("LevelBar", lobby.transform);
        New<Text>(levelBar, "_levelText");
        New<Text>(levelBar, "_progressText");
        New<Image>(levelBar, "_fillImage");
        New<ParticleSystem>(levelBar, "_particle");
        NewObj(config.levelSystem, "_levelUpStar", levelBar.transform, false).AddComponent<Animator>();

        var stickers = Resources.LoadAll<Sticker>("Stickers").OrderBy(sticker => sticker.Id).ToList();
        var collection = Add<CollectionUi>("CollectionUi", lobby.transform);
        New<Text>(collection, "_collectionText");
        var collectionController = New<CollectionController>(collection, "_collection");
        Set(collectionController, "_randomTimeFade", new Vector2Int(2, 5));
        List(collectionController, "_items", stickers.Count, (name, i) => Item(name, stickers[i], collectionController.transform));

        var coins = Add<BuyCoinsBar>("BuyCoinsBar", ui.transform);
        New<ParticleSystem>(coins, "_particle");
        New<Text>(coins, "_numCoinsText");
        New<Animator>(coins, "_coinAnimator");
        Click(Add<Button>("BuyCoins", coins.transform), coins, "OnBuyButtonPressed");

        // The incubator dock: low in the lobby, at the top in a game, lower again when opened.
        var incubator = Add<IncubatorController>("IncubatorController");
        incubator.transform.position = new Vector3(0, -4, 0);
        New<Animator>(incubator, "_animator");
        Place(incubator, "_bottomPosition", ui.transform, -4);
        Place(incubator, "_topPosition", ui.transform, 4.2f);
        Place(incubator, "_dockPosition", ui.transform, 2.5f);
        Set(incubator, "_stickers", stickers);
        Set(incubator, "_tutorialStickers", stickers.Where((sticker, i) => i % 2 == 0).ToList());
        New<Image>(incubator, "_tutorialImage").enabled = false;
        Button(incubator, "_arrowButton", "OnClickOpenClose");
        Set(incubator, "_collections", collection);
        NewObj(incubator, "_dockBg", null, false);
        List(incubator, "_items", 4, (name, i) => Slot(name, i, incubator.transform));

        // Last, so popups opened over it come last in the hierarchy.
        var scene = Add<GameScene>("GameScene");
        NewObj(scene, "_darkBackground", null, false).AddComponent<Image>();
        Set(scene, "_cam", camera);
        Set(scene, "_defaultTile", new Sprite());
        New<TextMeshPro>(scene, "_depthText", gridGame.transform);
        New<TextMeshPro>(scene, "_comboText", gridGame.transform);
        var texts = New<TextController>(scene, "_textController");
        List(texts, "_texts", Praise.Length, (name, i) =>
        {
            var text = Add<TextMeshPro>(name, texts.transform);
            text.text = Praise[i];
            text.gameObject.SetActive(false);
            return text.gameObject;
        });

        var claw = New<ClawHolder>(scene, "_claw");
        claw.transform.localPosition = new Vector3(0, 4, 0);
        var light = New<SpriteRenderer>(claw, "_light", scene.transform);
        light.sprite = new Sprite();
        Set(claw, "_lightOrder", light.gameObject.AddComponent<SortingOrder>());
        foreach (var part in new[] { "_clawOrder", "_leftHandOrder", "_rightHandOrder" })
        {
            New<SortingOrder>(claw, part).gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite();
        }

        // The board: tiles, top line and ground are placed in the grid's own space.
        var grid = Place(scene, "_gridParent", scene.transform, 0);
        var top = Place(scene, "_topBoard", grid, 0);
        top.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite();
        top.localScale = new Vector3(GameUtils.GetDefaultWidthScreen(), 0.2f, 1);
        var ground = Place(scene, "_groundOpacity", grid, 0);
        ground.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite();
        ground.gameObject.SetActive(false);
        Set(scene, "_tilesColors", Pools<TileType>(grid, "Tiles", 16));
        Set(scene, "_tilesEggs", Pools<EggType>(grid, "Eggs", 1));
        Set(scene, "_tilesChests", Pools<ChestType>(grid, "Chests", 1));
        Set(scene, "_tilesBoosters", Pools<BoosterType>(grid, "Boosters", 1));

        var effect = New<GameEffect>(scene, "_gameEffect");
        Set(effect, "_colorEffects", Pools<TileType>(effect.transform, "Effects", 2, "Effects/Effect"));
        Set(effect, "_boostersEffects", Pools<BoosterType>(effect.transform, "Effects", 1, "Effects/Effect"));
        Set(effect, "_eggEffects", Pools<EggType>(effect.transform, "Effects", 1, "Effects/Effect"));
        Set(effect, "_chestEffects", Pools<ChestType>(effect.transform, "Effects", 1, "Effects/Effect"));
        Set(effect, "_coinsRightEffect", Pool("_coinsRightEffect", effect.transform, "Effects/Effect", 1));
        Set(effect, "_coinsLeftEffect", Pool("_coinsLeftEffect", effect.transform, "Effects/Effect", 1));
        New<ParticleSystem>(effect, "_topLineEffect");

        // References across roots, as the Inspector links them.
        Set(init, "_baseScene", scene);
        Set(config.levelSystem, "_baseScene", scene);
        Set(energy, "_baseScene", scene);
        Set(coins, "_gameScene", scene);
        Set(ui, "_incubator", incubator);
        incubator.baseScene = scene;
        Set(scene, "_incubatorController", incubator);
        Set(scene, "_gameUi", ui);
        Click(play, scene, "OnClickPlay");
        Call("OnClickOpenSettings", scene, lobby.transform);
        Call("OnClickOpenDebugMode", scene, debugCanvas.transform);
        Call("OnClickReport", recorder, debugCanvas.transform);
    }
}
