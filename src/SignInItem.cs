/*
 * Displays one sign-in day cell. Init sets the title, an x-prefixed count, and a background, tick
 * and text colour chosen from Status. The two lookup methods map each of the three statuses to a
 * sprite or colour assigned in the inspector. Any other value throws, such as an enum cast from an
 * out-of-range int.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SignInItem : MonoBehaviour
{
    public Text textTitle;
    public Text textNum;
    public Image signInBg;
    public Image imgTick;

    public Sprite spBgSignedIn;
    public Sprite spBgWatingSignIn;
    public Sprite spBgCantSignIn;

    public Color colorTextSignedIn;
    public Color colorTextWatingSignIn;
    public Color colorTextCantSignIn;

    public void Init(string title, int num, Status status)
    {
        textTitle.text = title;
        // A num of 12 is shown as x12.
        textNum.text = $"x{num}";
        signInBg.sprite = GetBackground(status);
        // Only SignedIn shows the tick. The other two statuses differ only in background and text
        // colour.
        imgTick.gameObject.SetActive(status == Status.SignedIn);
        var textColor = GetTextColor(status);
        textTitle.color = textColor;
        textNum.color = textColor;
    }

    private Sprite GetBackground(Status status)
    {
        switch (status)
        {
            case Status.SignedIn:
                return spBgSignedIn;
            case Status.WatingSignIn:
                return spBgWatingSignIn;
            case Status.CantSignIn:
                return spBgCantSignIn;
            default:
                throw new Exception("Unsupported sign in status.");
        }
    }

    private Color GetTextColor(Status status)
    {
        switch (status)
        {
            case Status.SignedIn:
                return colorTextSignedIn;
            case Status.WatingSignIn:
                return colorTextWatingSignIn;
            case Status.CantSignIn:
                return colorTextCantSignIn;
            default:
                throw new Exception("Unsupported sign in status.");
        }
    }


    public enum Status
    {
        SignedIn,
        WatingSignIn,
        CantSignIn,
    }
}
