/*
 * Wires the buttons of an account-cancellation panel. Both close buttons only deactivate the
 * panel. The cancellation button asks MySentManager to remove the account when the player is
 * logged in.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccountCancellationUI : MonoBehaviour
{
    public Button closeBtn;
    public Button closeBigBtn;
    public Button accountCancellationBtn;

    void Start()
    {
        closeBtn.onClick.AddListener(() =>
        {
            transform.gameObject.SetActive(false);
        });
        closeBigBtn.onClick.AddListener(() =>
        {
            transform.gameObject.SetActive(false);
        });
        accountCancellationBtn.onClick.AddListener(() =>
        {
            AccountCancellation();
        });
    }
    void AccountCancellation()
    {
        Debug.Log("-------------------AccountCancellation");
        if (MySentManager.GetInstance().IsLogin())
        {
            MySentManager.GetInstance().RemoveAccount(null, null);
        }
        else
        {
            // Guests get a toast saying they cannot cancel an account, and nothing is removed.
            GameCtrl.GetInstance().OpenToastUI("游客，不能注销账号", "");
        }
        
    }
}
