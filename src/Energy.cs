/*
 * Picks a random sprite once. On each enable, it tweens to a random Z angle and schedules a return
 * to ObjectPool.
 */
using UnityEngine;
using UnityEngine.UI;
public class Energy : MonoBehaviour
{
    public Image image;
    public Sprite[] spriteArr;
    
    void Start()
    {
        image.sprite = spriteArr[UnityEngine.Random.Range(0, spriteArr.Length)];
    }
    private void OnEnable()
    {
        LeanTween.rotate(gameObject, new Vector3(0, 0, UnityEngine.Random.Range(-90, 90)), 1f);
        // Restarting the 2-second timer stops repeated enables from stacking returns.
        if (IsInvoking("HideObj"))
        {
            CancelInvoke("HideObj");
        }
        Invoke("HideObj", 2f);
    }

    private void HideObj()
    {
        ObjectPool.instance.PutObject(gameObject, 0.5f);
       Destroy(gameObject.GetComponent<Rigidbody>());
    }
}
