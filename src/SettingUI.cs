/*
 * Wires the settings panel buttons once in Start. Close hides the panel; the agreement, privacy
 * and cancellation buttons open their panels through GameCtrl; about and sign-out call local
 * methods that only write a log line. Start also shows the game version and, when GameMain reports
 * isApprove, switches the panel to the review layout.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingUI : MonoBehaviour
{
    public GameObject contactWay;
    public Button closeBtns;
    public Button userAgreementBtn;
    public Button privacyPolicyBtn;
    public Button accountCancellationBtn;
    public Button aboutBtn;
    public Button signoutBtn;
    public Text versionText;
    // Start is called before the first frame update
    void Start()
    {
        closeBtns.onClick.AddListener(() =>
        {
            transform.gameObject.SetActive(false);
        });

        userAgreementBtn.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().OpenUserAgreementUI();
        });

        privacyPolicyBtn.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().OpenPrivacyPolicyUI();
        });

        accountCancellationBtn.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().OpenAccountCancellationUI();
        });

        aboutBtn.onClick.AddListener(() =>
        {
            AboutGame();
        });

        signoutBtn.onClick.AddListener(() =>
        {
            Signout();
        });
        versionText.text = GameMain.GetInstance().Version;
        // isApprove is read only once in Start, so a later change does not alter the panel.
        if (GameMain.GetInstance().isApprove)
        {
            InitApproveUI();
        }
    }


    //审核需要用到的
    public void InitApproveUI()
    {
        // The review layout shows the contact info and hides the account-cancellation and sign-out
        // buttons.
        contactWay.gameObject.SetActive(true);
        accountCancellationBtn.gameObject.SetActive(false);
        signoutBtn.gameObject.SetActive(false);
    }


    void AboutGame()
    {
        Debug.Log("-----------AboutGames");
    }

    void Signout()
    {
        Debug.Log("-----------Signout");
    }

}
