/*
 * Popup whose two button handlers open the terms-of-service and privacy-policy pages in the system
 * browser.
 */
using Game.Core;
using UnityEngine;

public class PPPopup : Popup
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
