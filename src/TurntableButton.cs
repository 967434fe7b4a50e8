/*
 * Runs LeanTween animations for a turntable button: an endless spin of the turntableIn child and a
 * pulsing dot. Playing the spin first cancels any running spin and resets both counters. The dot
 * scales up over 0.05 s and back over 0.1 s, then either pulses again at once or, after every
 * second pulse, waits 2 s.
 */
using UnityEngine;

public class TurntableButton : MonoBehaviour {
    
    public GameObject radDot;
    public GameObject turntable;

    private int radDotN1;
    private int radDotPulseCount;

    public void PlayTurntableBtnAllAnimation() {
        StopTurntableBtnAllAnimation();
        radDotN1 = 0;
        radDotPulseCount = 0;
        PlayBtnTAnimation();
    }

    public void StopTurntableBtnAllAnimation() {
        StopBtnTAnimation();
    }

    public void PlayBtnTAnimation() {
        // Turns the inner part 360 degrees about the back axis every 2 seconds, and setRepeat(-1)
        // repeats this forever.
        LeanTween.rotateAround(turntable.transform.Find("turntableIn").gameObject, Vector3.back, 360, 2).setRepeat(-1);
    }

    public void StopBtnTAnimation() {
        // Cancels tweens on both the turntable and its inner child, then resets the turntable's
        // scale.
        LeanTween.cancel(turntable.gameObject);
        LeanTween.cancel(turntable.transform.Find("turntableIn").gameObject);
        turntable.transform.localScale = Vector3.one;
    }

    public void PlayRadDotAnimation() {

        LeanTween.scale(radDot.gameObject, Vector3.one * 1.2f, 0.05f)
            .setOnComplete(() =>
            {
                LeanTween.scale(radDot.gameObject, Vector3.one, 0.1f)
                .setOnComplete(()=>
                {
                    // The count is checked before it is incremented. Pulses 1 and 2 see counts 0
                    // and 1, so the 2-second pause follows every second pulse.
                    if(radDotPulseCount % 2 == 1) {
                        LeanTween.delayedCall(radDot.gameObject, 2, () => { PlayRadDotAnimation(); });
                    } else {
                        PlayRadDotAnimation();
                    }
                    radDotPulseCount++;
                });
            });
    }

    public void StopRadDotAnimation()
    {
        // The pending delayed call is also cancelled here, because it was registered on the dot's
        // object.
        LeanTween.cancel(radDot.gameObject);
        radDot.transform.localScale = Vector3.one;
        radDot.gameObject.SetActive(false);
    }
}
