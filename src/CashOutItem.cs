/*
 * A Unity MonoBehaviour whose Start and Update methods are both empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashOutItem : MonoBehaviour
{
    
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
