using System;
using System.Collections.Generic;
using System.Linq;
using Game.Core;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using static Wire;

// The popup prefabs under Resources "Popups/<name>": each root is named after its popup type and
// holds the buttons, texts and images its fields name. A button no field names is named after the
// method it calls.
public static class Popups
{
    public static void Register()
    {
        Reg<PPPopup>(Legal);
        Reg<SettingsPopup>(Legal);
        Reg<OutOfEnergyPopup>(popup =>
        {
            New<Button>(popup, "_rvButton");
            Button(popup, "_payButton", "OnClickPayForEnergy");
            New<Button>(popup, "_getMoreButton");
            var ui = New<EnergyUi>(popup, "_ui");
            New<Image>(ui, "_energyFill");
            New<Text>(ui, "_energyText");
            New<Text>(ui, "_timerText");
            New<Text>(popup, "_coinsText");
            New<Text>(popup, "_energyText");
            Call("OnClickExit", popup);
        });
        Reg<ChestPopup>(popup =>
        {
            New<Text>(popup, "_coinText");
            New<Button>(popup, "_rvButton");
            New<Image>(popup, "_item");
            Set(popup, "_chests", Sprites<ChestType>());
            Call("Collect", popup);
        });
        Reg<CompletePopup>(popup =>
        {
            Button(popup, "_tutorialButton", "OnClickExit");
            Button(popup, "_continueButton", "OnClickContinue");
            New<Text>(popup, "_depthText");
            New<Text>(popup, "_energyText");
            Set(popup, "_continueEnableAt", 1);
            New<Image>(popup, "_newRecordContinueImage");
            New<Image>(popup, "_youveReachedImage");
            New<Image>(popup, "_newRecordImage");
            New<ParticleSystem>(popup, "_confettie");
            New<Text>(popup, "_priceToContinue");
            Call("OnClickExit", popup);
        });
        Reg<FailedPopup>(popup =>
        {
            New<Button>(popup, "_rewardButton");
            New<Button>(popup, "_buyRemoveButton");
            New<Button>(popup, "_exitButton");
            New<Text>(popup, "_goldText");
        });
        Reg<SlotPopup>(popup =>
        {
            Button(popup, "_hatchButton", "OnClickHatch");
            Button(popup, "_dropButton", "OnClickDrop");
            Button(popup, "_speedUpButton", "OnClickSpeedUp");
            New<Text>(popup, "_coinsToSpeedUp");
            New<Image>(popup, "_previewItem");
            Set(popup, "_itemsSprites", Sprites<EggType>());
        });
        Reg<OpenEggPopup>(popup =>
        {
            List(popup, "_stars", 5, (name, i) => Obj(name, popup.transform, false).AddComponent<Image>());
            var preview = New<Image>(popup, "_previewImage");
            New<Text>(popup, "_textRarity");
            New<Text>(popup, "_nameText");
            Button(popup, "_collectButton", "OnClickStick");
            New<Animator>(popup, "_effectAnimator");
            NewObj(popup, "_particalesShine");
            New<Text>(popup, "_duplicate");
            New<Text>(popup, "_textRarityDuplicate");
            NewObj(popup, "_textNewDino");
            var explosion = New<EggExplosionAnimation>(popup, "eggExplosionAnimation");
            List(explosion, "_parts", 4, (name, i) => Add<Rigidbody2D>(name, explosion.transform));
            Set(explosion, "_center", Obj("_center", explosion.transform).transform);
            New<Animator>(explosion, "_animator");
            Set(explosion, "_previewImage", preview);
            Set(popup, "_eggsExplose", Enumerable.Range(1, 5).ToDictionary(rarity => rarity, rarity => Obj("_eggsExplose" + rarity, popup.transform, false)));
        });
        Reg<LevelUpPopup>(popup =>
        {
            New<Text>(popup, "_levelText");
            New<Text>(popup, "_extraMovesText");
            New<Text>(popup, "_coinsText");
            NewObj(popup, "_coinsImage");
            NewObj(popup, "_headStart");
            Call("OnClickClose", popup);
        });
        Reg<StorePopup>(popup =>
        {
            var packages = new[] { CodelessIAPStoreListener.Buy_pack4, CodelessIAPStoreListener.Buy_pack5, CodelessIAPStoreListener.Buy_pack6 };
            List(popup, "_iapButtons", packages.Length, (name, i) => StoreButton(name, packages[i], popup));
            Call("OnClickExit", popup);
        });
        Reg<DebugModePopup>(popup =>
        {
            foreach (var method in new[] { "OnClickReset", "OnClickFillEnergy", "Add100Coins", "Add1Energy", "Reduce1000Coins", "Reduce1Energy", "ReportBug", "AddEgg", "ClearCache", "CancelNotifications", "Close" })
            {
                Call(method, popup);
            }
            Call("OnClickAddMoves", popup, null, "5");
        }, "DebugPopup");
    }

    static void Reg<T>(Action<T> build, string name = null) where T : Popup
    {
        Resources.RegisterPrefab("Popups/" + (name ?? typeof(T).Name), () =>
        {
            var popup = Add<T>(typeof(T).Name);
            build(popup);
            return popup.gameObject;
        });
    }

    // Privacy and settings popups: terms, policy and a close button.
    static void Legal(Popup popup)
    {
        Call("OnClickTerms", popup);
        Call("OnClickPolicy", popup);
        Call("Close", popup);
    }

    static Dictionary<T, Sprite> Sprites<T>() where T : Enum
    {
        return Enum.GetValues(typeof(T)).Cast<T>().ToDictionary(type => type, type => new Sprite { name = type.ToString() });
    }

    // A store button: its price text, the codeless IAP button buying its package, and the popup's
    // OnClickBuy(button) locking the buttons while the store answers.
    static Button StoreButton(string name, string package, StorePopup popup)
    {
        var button = Add<Button>(name, popup.transform);
        var iap = button.gameObject.AddComponent<IapButton>();
        New<Text>(iap, "_price");
        Set(iap, "_package", package);
        var store = button.gameObject.AddComponent<IAPButton>();
        store.productId = package;
        Listen(store, "onPurchaseComplete", popup, "OnPurchaseSuccsess");
        Listen(store, "onPurchaseFailed", popup, "OnPurchaseFail");
        return Click(button, popup, "OnClickBuy", null, button);
    }
}
