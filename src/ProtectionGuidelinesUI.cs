/*
 * Consent dialog. OK stores isProtocolOK as 1, hides this object and refreshes the UI. Exit closes
 * the dialog through GameCtrl and refreshes without storing anything. The other two buttons open
 * the user agreement and privacy policy screens.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProtectionGuidelinesUI : MonoBehaviour
{
    public Button okBtn, exitBtn, userAgreementBtn, privacyPolicyBtn;

    void Start()
    {
        okBtn.onClick.AddListener(() =>
        {
            PlayerPrefs.SetInt("isProtocolOK", 1);
            // OK hides the dialog directly, whereas exit closes it through GameCtrl.
            transform.gameObject.SetActive(false);
            GameMain.GetInstance().RefreshAllUI();
        });

        exitBtn.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().CloseProtectionGuidelinesUI();
            GameMain.GetInstance().RefreshAllUI();
        });

        userAgreementBtn.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().OpenUserAgreementUI();
        });

        privacyPolicyBtn.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().OpenPrivacyPolicyUI();
        });
    }
}
