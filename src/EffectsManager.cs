using UnityEngine;
using System;
using UnityEngine.UI;
/// <summary>
/// Scene-wide effects player; GetInstance returns null until Awake has run.
/// </summary>
public class EffectsManager : MonoBehaviour
{
    private static EffectsManager instance;
    public GameObject imgIcon;
    public GameObject moneyIcon;

    public GameObject addMoneyTextPrf;
    public GameObject addMoneyPrf;

    public GameObject energyPrf;
    public GameObject energyObj;
    public GameObject energyParentObj;
    public GameObject addMoneyParentobj;
    public static EffectsManager GetInstance()
    {
        return instance;
    }
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // Warms the pool with 10 energy objects so the first release burst does not instantiate.
        ObjectPool.instance.Preload(energyObj, 10, energyParentObj.transform);
    }

    public void PlayFlyEggOrCoin(Vector3 v1, bool isCoin = false, Action OnComplete = null)
    {
        GameObject temp = Instantiate(imgIcon, GameMain.GetInstance().gameMenu.transform) as GameObject;
        temp.transform.position = v1;
        // Fade and move both last 1 second, so the icon vanishes as it reaches the money icon.
        Constant.FadeOut(temp, 1).setEaseInOutSine();
        LeanTween.move(temp, moneyIcon.transform.position, 1).setOnComplete(() =>
        {
            if (OnComplete != null)
            {
                OnComplete();
            }
            Destroy(temp);
        }).setEaseInOutSine();
    }

    public void PlayAddCoinTextEffect(int addV, Action onComplete = null)
    {
        GameObject tempObj = Instantiate(addMoneyTextPrf, GameMain.GetInstance().gameMenu.transform) as GameObject;
        tempObj.GetComponentInChildren<Text>().text = "+" + addV;
        tempObj.transform.position = moneyIcon.transform.position;
        // Offsets the text 200 units below and 50 right of the money icon in the parent's local
        // space.
        tempObj.transform.localPosition += Vector3.down * 200 + Vector3.right * 50;
        float fadeTime = 1f;
        Constant.FadeIn(tempObj, fadeTime, () =>
        {
            // Destroyed 1.5 seconds after the 1-second fade ends, so it stays visible for about
            // 2.5 seconds in total.
            Destroy(tempObj, 1.5f);
            if (onComplete != null)
                onComplete();
        });
        tempObj.LeanMoveLocalY(tempObj.transform.localPosition.y + 80, fadeTime);
    }

    public void PlayAddCoinTextEffect(Transform trans, int addV, Action onComplete = null)
    {
        GameObject tempObj = Instantiate(addMoneyPrf, addMoneyParentobj.transform) as GameObject;
        tempObj.GetComponentInChildren<Text>().text = "+" + addV;
        tempObj.transform.position = trans.position;
        tempObj.transform.localPosition += Vector3.down + Vector3.right * (-25);
        float fadeTime = 1f;
        Constant.FadeIn(tempObj, fadeTime, () =>
        {
            Destroy(tempObj, 1.5f);
            if (onComplete != null)
                onComplete();
        });
        tempObj.LeanMoveLocalY(tempObj.transform.localPosition.y + 80, fadeTime);
    }

    public void MoveToAccelerateSlider(Vector3 sca, Vector3 v1, Action OnComplete)
    {
        Debug.Log("---------------MoveToAccelerateSunBtn  ");
        GameObject temp = Instantiate(energyPrf, transform) as GameObject;
        temp.transform.position = v1;
        // Displayed at 2.5 times the given scale, e.g. (1,1,1) becomes (2.5,2.5,2.5).
        temp.transform.localScale = sca * 2.5f;
        LeanTween.move(temp, GameMain.GetInstance().energyTrans.transform.position, 1).setOnComplete(() =>
        {
            if (OnComplete != null)
            {
                OnComplete();
            }
            Destroy(temp);

        }).setEaseInBack();
    }

    public void PlayEnergyReleaseAni(Vector3 sca)
    {
        // Integer Range excludes the max, so 5 to 9 particles; rotation is likewise -5 to 5
        // degrees.
        int num = UnityEngine.Random.Range(5, 10);
        float l = sca.x - 0.3f;
        float r = sca.x + 0.3f;
        for (int i = 0; i < num; i++)
        {
            // sca is a copy, so moving its x within ±0.3 only affects these spawn positions, not
            // the caller's value.
            sca.x = UnityEngine.Random.Range(l, r);
            Quaternion rotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5, 6));
            GameObject temp = ObjectPool.instance.GetObject(energyObj, sca, rotation, energyParentObj.transform);
            // A new Rigidbody is added each time; pooled objects that are reused may already carry
            // one.
            temp.AddComponent<Rigidbody>();
            temp.GetComponent<Rigidbody>().AddForce(temp.transform.up * UnityEngine.Random.Range(100, 200));
        }
    }
}
