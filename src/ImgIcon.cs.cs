/*
 * Chooses the money icon in Start from GameMain's isApprove flag: sprite 1 at native size when it
 * is set, otherwise sprite 0 at 1.5 times its rect, e.g. 40 by 40 becomes 60 by 60.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImgIcon : MonoBehaviour
{
    public Image moneyIcon;
    public Sprite[] moneySps;
    void Start()
    {
        SetMoneyImg();
    }

    private void SetMoneyImg()
    {
        if (GameMain.GetInstance().isApprove)
        {
            moneyIcon.sprite = moneySps[1];
            moneyIcon.SetNativeSize();

        }
        else
        {
            moneyIcon.sprite = moneySps[0];
            moneyIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(moneySps[0].rect.width * 1.5f, moneySps[0].rect.height * 1.5f);
        }
    }
}
