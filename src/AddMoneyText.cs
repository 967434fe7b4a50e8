/*
 * Chooses the currency icon once at start, based on GameMain's isApprove flag.
 */
using UnityEngine;
using UnityEngine.UI;
public class AddMoneyText : MonoBehaviour
{
    public Image moneyIcon;
    public Sprite[] moneySps;
    void Start()
    {
        SetMoneyImg();
    }
    void SetMoneyImg()
    {
        if (GameMain.GetInstance().isApprove)
        {
            moneyIcon.sprite = moneySps[1];
            moneyIcon.SetNativeSize();
        }
        else
        {
            moneyIcon.sprite = moneySps[0];
            // The first sprite is drawn at 1.5 times its rect size, so 40x40 becomes 60x60.
            moneyIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(moneySps[0].rect.width * 1.5f, moneySps[0].rect.height * 1.5f);
        }
    }
}
