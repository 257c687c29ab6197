/*
 * Settings popup whose two handlers open the terms-of-service and privacy-policy pages through
 * Application.OpenURL.
 */
using Game.Core;
using UnityEngine;
using UnityEngine.UI;

public class SettingsPopup : Popup
{
    public void OnClickTerms()
    {
        Application.OpenURL("https://publisher.example/terms-of-service/");
    }

    public void OnClickPolicy()
    {
        Application.OpenURL("https://publisher.example/privacy-policy/");
    }
}
