/*
 * Counts Anima1Complete calls and triggers GameMain.ChangeAnim after a random number of them.
 */
using UnityEngine;

public class AnimatorEvent : MonoBehaviour
{
    int index;
    int targetIndex;
    private void Start()
    {
        InitIndex();
    }
    public void InitIndex()
    {
        // The integer Range excludes 6, so this gives 4 or 5.
        targetIndex = Random.Range(4, 6);
    }
    public void Anima1Complete()
    {
        index++;
        if (index == targetIndex)
        {
            GameMain.GetInstance().ChangeAnim();
            index = 0;
        }
    }
}
