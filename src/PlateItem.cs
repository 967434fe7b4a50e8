/*
 * Holds Inspector references for one plate entry: its name image, icon and count text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlateItem : MonoBehaviour {
    // 牌照名称
    public Image imgName;

    // 牌照icon
    public Image imgIcon;

    // 牌照数量
    public Text textNum;
}
