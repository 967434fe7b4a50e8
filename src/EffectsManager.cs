/*
 * Plays UI feedback animations: icons flying to the money counter or to the energy target, rising
 * "+N" labels, and bursts of pooled energy objects pushed upward by physics. Other code reaches
 * the component through GetInstance, which returns the instance stored in Awake, so a call made
 * before Awake gets null. In each tween completion callback, the caller's action runs first and
 * the spawned object is destroyed afterwards.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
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
        // Ten energyObj copies are preloaded under energyParentObj before PlayEnergyReleaseAni
        // draws from the pool.
        ObjectPool.instance.Preload(energyObj, 10, energyParentObj.transform);
    }

    public void PlayFlyEggOrCoin(Vector3 startPosition, bool isCoin = false, Action OnComplete = null)
    {
        GameObject flyIcon = Instantiate(imgIcon, GameMain.GetInstance().gameMenu.transform);
        flyIcon.transform.position = startPosition;
        Constant.FadeOut(flyIcon, 1).setEaseInOutSine();
        // Fading and moving both last 1 second, so the icon reaches moneyIcon as the fade ends,
        // and OnComplete runs before the icon is destroyed.
        LeanTween.move(flyIcon, moneyIcon.transform.position, 1).setOnComplete(() =>
        {
            if (OnComplete != null)
            {
                OnComplete();
            }
            Destroy(flyIcon);
        }).setEaseInOutSine();
    }

    public void PlayAddCoinTextEffect(int addV, Action onComplete = null)
    {
        GameObject coinText = Instantiate(addMoneyTextPrf, GameMain.GetInstance().gameMenu.transform);
        coinText.GetComponentInChildren<Text>().text = "+" + addV;
        coinText.transform.position = moneyIcon.transform.position;
        // The label starts at the money icon and is shifted 200 local units down and 50 right. It
        // then rises 80 units while Constant.FadeIn runs for 1 second, and it is destroyed 1.5
        // seconds after that finishes, about 2.5 seconds in all.
        coinText.transform.localPosition += Vector3.down * 200 + Vector3.right * 50;
        float fadeTime = 1f;
        Constant.FadeIn(coinText, fadeTime, () =>
        {
            Destroy(coinText, 1.5f);
            if (onComplete != null)
                onComplete();
        });
        coinText.LeanMoveLocalY(coinText.transform.localPosition.y + 80, fadeTime);
    }

    public void PlayAddCoinTextEffect(Transform trans, int addV, Action onComplete = null)
    {
        GameObject coinText = Instantiate(addMoneyPrf, addMoneyParentobj.transform);
        coinText.GetComponentInChildren<Text>().text = "+" + addV;
        coinText.transform.position = trans.position;
        // Uses the same timing as the other overload, but the label is parented to
        // addMoneyParentobj, placed at trans and nudged 1 unit down and 25 left. For addV 30 the
        // label reads "+30".
        coinText.transform.localPosition += Vector3.down + Vector3.right * (-25);
        float fadeTime = 1f;
        Constant.FadeIn(coinText, fadeTime, () =>
        {
            Destroy(coinText, 1.5f);
            if (onComplete != null)
                onComplete();
        });
        coinText.LeanMoveLocalY(coinText.transform.localPosition.y + 80, fadeTime);
    }

    public void MoveToAccelerateSlider(Vector3 scale, Vector3 startPosition, Action OnComplete)
    {
        Debug.Log("---------------MoveToAccelerateSunBtn  ");
        GameObject energy = Instantiate(energyPrf, transform);
        energy.transform.position = startPosition;
        // A scale of (1,1,1) becomes (2.5,2.5,2.5), and the object then flies for 1 second to
        // GameMain's energyTrans with an ease-in-back curve.
        energy.transform.localScale = scale * 2.5f;
        LeanTween.move(energy, GameMain.GetInstance().energyTrans.transform.position, 1).setOnComplete(() =>
        {
            if (OnComplete != null)
            {
                OnComplete();
            }
            Destroy(energy);

        }).setEaseInBack();
    }

    public void PlayEnergyReleaseAni(Vector3 position)
    {
        // Integer Random.Range excludes its upper bound, so a burst has 5 to 9 objects. Each is
        // tilted -5 to 5 degrees and pushed along its up axis with a force of 100 to 199.
        int count = UnityEngine.Random.Range(5, 10);
        float minX = position.x - 0.3f;
        float maxX = position.x + 0.3f;
        for (int i = 0; i < count; i++)
        {
            // position is a copy, so moving its x within ±0.3 only affects these spawn positions,
            // not the caller's value.
            position.x = UnityEngine.Random.Range(minX, maxX);
            Quaternion rotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5, 6));
            GameObject energy = ObjectPool.instance.GetObject(energyObj, position, rotation, energyParentObj.transform);
            energy.AddComponent<Rigidbody>();
            energy.GetComponent<Rigidbody>().AddForce(energy.transform.up * UnityEngine.Random.Range(100, 200));
        }
    }
}
