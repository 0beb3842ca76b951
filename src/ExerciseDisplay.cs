/*
 * Animates an exercise picture on the child "UI_Exercise_Display" and a "good" status pop on the
 * child "UI_Exercise_Status", looking up both children by name each time they are used. Setting
 * MaterialSet shows Frame1 at once and stores the set, and Update then swaps Frame1 and Frame2
 * about once a second. Setting Good swaps the status texture, and OnEnable also sets the status
 * alpha to zero, so the status stays invisible until ShowGood restarts the FadeStatus coroutine.
 * FadeStatus fades in, holds and fades out while scaling the status up over the whole span.
 */
using System.Collections;
using UnityEngine;
public class ExerciseDisplay : MonoBehaviour {
    public float FadeInGoodTime;
    public float FadeOutGoodTime;
    public float HoldGoodTime;

    private MaterialSet m_MaterialSet;

    public MaterialSet MaterialSet {
        set {
            Transform exerciseDisplay = this.transform.FindChild("UI_Exercise_Display");
            exerciseDisplay.GetComponent<Renderer>().material = value.Frame1;
            m_MaterialSet = value;
        }
    }

    public Texture Good {
        set {
            Transform exerciseStatus = this.transform.FindChild("UI_Exercise_Status");
            // The new texture starts at alpha 0, so it stays hidden until ShowGood fades it in.
            exerciseStatus.GetComponent<Renderer>().material.mainTexture = value;
            Color color = exerciseStatus.GetComponent<Renderer>().material.color;
            color.a = 0f;
            exerciseStatus.GetComponent<Renderer>().material.color = color;
        }
    }

    public void Show(bool visible) {
        this.gameObject.SetActive(visible);
    }

    public void ShowGood() {
        // Unity cannot start a coroutine on an inactive object. Stopping by name first restarts
        // the pop rather than running two fades at once.
        if (this.gameObject.activeSelf) {
            StopCoroutine("FadeStatus");
            StartCoroutine("FadeStatus");
        }
    }

    private void OnEnable() {
        Transform exerciseStatus = this.transform.FindChild("UI_Exercise_Status");
        Color color = exerciseStatus.GetComponent<Renderer>().material.color;
        color.a = 0f;
        exerciseStatus.GetComponent<Renderer>().material.color = color;
    }

    /// <summary>
    /// Seconds into the current two-frame cycle.
    /// </summary>
    float exerciseFrameTime;
    private void Update() {
        if (m_MaterialSet == null) {
            return;
        }
        Transform exerciseDisplay = transform.FindChild("UI_Exercise_Display");
        // Trace: from 0 to 1 s Frame1 shows, from 1 to 2 s Frame2 shows. On the first frame at 2 s
        // or later the timer resets and Frame2 stays for that frame. Frame1 returns on the next
        // frame.
        if (exerciseFrameTime < 1f) {
            exerciseDisplay.GetComponent<Renderer>().material = m_MaterialSet.Frame1;
        }
        else if (exerciseFrameTime < 2f) {
            exerciseDisplay.GetComponent<Renderer>().material = m_MaterialSet.Frame2;
        }
        else {
            exerciseFrameTime = 0f;
        }
        exerciseFrameTime += Time.deltaTime;
    }

    IEnumerator FadeStatus() {
        Transform status = this.transform.FindChild("UI_Exercise_Status");
        Color statusFrameColor = status.GetComponent<Renderer>().material.color;
        // Resumes from the current alpha: at alpha 0.5 with FadeInGoodTime 0.4, the counter starts
        // at 0.2, so t starts at 0.5 and the status does not flash back to invisible.
        float currentFadeValue = FadeInGoodTime * statusFrameColor.a;
        float currentScaleValue = 0f;
        float totalScaleTime = FadeInGoodTime + HoldGoodTime + FadeOutGoodTime;
        // Scale always restarts from zero, even when the alpha resumes part way.
        status.localScale = Vector3.zero;
        while (true) {
            float t = currentFadeValue / FadeInGoodTime;
            if (t > 1f)
                break;

            // Ease-out on a timer that runs across all three phases: with a 2 s total, at 1 s st
            // is 0.5 and the scale is 1 − 0.25 = 0.75.
            float st = 1f - currentScaleValue / totalScaleTime;
            status.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, 1f - (st * st));
            statusFrameColor.a = t;
            status.GetComponent<Renderer>().material.color = statusFrameColor;
            currentFadeValue += Time.deltaTime;
            currentScaleValue += Time.deltaTime;
            yield return null;
        }
        // The loop exits only once t passes 1, so the alpha is set to exactly 1 here.
        statusFrameColor.a = 1;
        status.GetComponent<Renderer>().material.color = statusFrameColor;

        // The fade counter is reused as the hold timer, while the scale timer keeps running.
        currentFadeValue = 0;
        while (currentFadeValue < HoldGoodTime) {
            float st = 1f - currentScaleValue / totalScaleTime;
            status.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, 1f - (st * st));
            currentFadeValue += Time.deltaTime;
            currentScaleValue += Time.deltaTime;
            yield return null;
        }

        currentFadeValue = 0f;
        while (true) {
            float t = currentFadeValue / FadeOutGoodTime;
            if (t > 1f)
                break;

            float st = 1f - currentScaleValue / totalScaleTime;
            status.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, 1f - (st * st));
            // Alpha goes from 1 down to 0 as t goes from 0 to 1.
            statusFrameColor.a = 1f - t;
            status.GetComponent<Renderer>().material.color = statusFrameColor;
            currentScaleValue += Time.deltaTime;
            currentFadeValue += Time.deltaTime;
            yield return null;
        }
        // Ends fully transparent, ready for the next ShowGood.
        statusFrameColor.a = 0;
        status.GetComponent<Renderer>().material.color = statusFrameColor;
    }
}
