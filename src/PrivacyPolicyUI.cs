/*
 * Fills infoText from the Data/privacyPolicy text asset, replacing each {gamename} token, and
 * binds the close button on every enable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PrivacyPolicyUI : MonoBehaviour
{
    public Button closeBtns;
    public RectTransform content;
    public Text infoText;


    private void OnEnable()
    {
        closeBtns.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().ClosePrivacyPolicyUI();
        });
        infoText.text = Resources.Load<TextAsset>("Data/privacyPolicy").text
            .Replace("{gamename}", "一起来领蛋");
    }

    void OnDisable()
    {
        // Clearing the listeners on disable stops the enable-time listener from stacking each time
        // the dialog reopens.
        closeBtns.onClick.RemoveAllListeners();
    }
}
