/*
 * Shows a floating number on a UI prefab, then removes the prefab. Each public Play method first
 * caches the components on `number` and on this object, then starts a coroutine that reads those
 * cached fields, so the coroutines must only run through a Play method. The damage coroutines grow
 * and shrink the number, hold it, then fade it while lifting the whole prefab. The crit version
 * does the same to a child named "Icon". The plain coroutine fades in while rising, holds, then
 * fades out. Loop counts are written as 50 times a duration, so one second equals 50 fixed-update
 * steps only with a 0.02 s fixed timestep.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NumberAnimation : MonoBehaviour
{
    /// <summary>
    /// The child that holds the TextMeshProUGUI and RectTransform the coroutines scale and fade.
    /// </summary>
    public GameObject number;

    /// <summary>
    /// Peak scale factor of the pulse. The pulse adds and removes the same amount, so it returns to
    /// its starting scale.
    /// </summary>
    public float maxScale;
    /// <summary>
    /// Total time of the grow and shrink pulse. Each half takes 50 * scaleSecond * 0.5 steps.
    /// </summary>
    public float scaleSecond;
    public float staySecond;
    public float disappearSecond;
    /// <summary>
    /// Total upward distance the prefab moves during the damage fade-out.
    /// </summary>
    public float verticalMovement;

    private TextMeshProUGUI tmp;
    private RectTransform numberRtf;
    /// <summary>
    /// RectTransform of the whole prefab. Moving it lifts the number and the icon together.
    /// </summary>
    private RectTransform prefabRtf;

    public void PlayCritDmgAnim()
    {
        tmp = number.GetComponent<TextMeshProUGUI>();
        numberRtf = number.GetComponent<RectTransform>();
        prefabRtf = this.gameObject.GetComponent<RectTransform>();

        StartCoroutine(CritDmgAnim());

    }

    public void PlayNormalDmgAnim()
    {
        tmp = number.GetComponent<TextMeshProUGUI>();
        numberRtf = number.GetComponent<RectTransform>();
        prefabRtf = this.gameObject.GetComponent<RectTransform>();

        StartCoroutine(NormalDmgAnim());

    }

    /// <summary>
    /// Does not cache numberRtf, which NormalAnim never reads.
    /// </summary>
    public void PlayNormalAnim()
    {
        tmp = number.GetComponent<TextMeshProUGUI>();
        prefabRtf = this.gameObject.GetComponent<RectTransform>();

        StartCoroutine(NormalAnim());

    }

    /// <summary>
    /// Example with maxScale 1.5 and scaleSecond 0.4: 50 * 0.4 * 0.5 = 10 steps and scaleDelta =
    /// 0.5 / 10 = 0.05, so scale goes 1 → 1.5 → 1. A fractional count such as 6.25 runs 7 steps,
    /// the same in both loops, so the scale still comes back.
    /// </summary>
    IEnumerator NormalDmgAnim()
    {
        // Var for scale
        float scaleDelta = (maxScale - 1) / (50 * scaleSecond * 0.5f);

        // Scale up
        for (int i = 0; i < 50 * scaleSecond * 0.5f; i++)
        {
            numberRtf.localScale = new Vector3(numberRtf.localScale.x + scaleDelta, numberRtf.localScale.y + scaleDelta, 1);
            yield return new WaitForFixedUpdate();
        }

        // Scale down
        for (int i = 0; i < 50 * scaleSecond * 0.5f; i++)
        {
            numberRtf.localScale = new Vector3(numberRtf.localScale.x - scaleDelta, numberRtf.localScale.y - scaleDelta, 1);
            yield return new WaitForFixedUpdate();
        }

        // Wait some time
        yield return new WaitForSeconds(staySecond);

        // Disappear
        // Var for scale
        float transparentDelta = 1 / (50 * disappearSecond);
        // With disappearSecond 1 there are 50 steps, each removing 0.02 alpha, so full opacity
        // reaches zero as the prefab climbs verticalMovement in total.
        float verticalDelta = verticalMovement / (50 * disappearSecond);

        // Disappear
        for (int i = 0; i < 50 * disappearSecond; i++)
        {
            // Reduct transparency
            tmp.color = new Color(tmp.color.r, tmp.color.g, tmp.color.b, tmp.color.a - transparentDelta);
            // Lift and release
            prefabRtf.localPosition = new Vector3(prefabRtf.localPosition.x, prefabRtf.localPosition.y + verticalDelta);

            yield return new WaitForFixedUpdate();
        }

        // Destory
        Destroy(this.gameObject);
    }

    /// <summary>
    /// "Icon" must exist as a direct child, or Find returns null and the coroutine fails before any
    /// animation runs.
    /// </summary>
    IEnumerator CritDmgAnim()
    {
        // Get icon obj and rtf
        GameObject icon = this.gameObject.transform.Find("Icon").gameObject;
        RectTransform iconRtf = icon.GetComponent<RectTransform>();
        Image img = icon.GetComponent<Image>();

        // Var for scale
        float scaleDelta = (maxScale - 1) / (50 * scaleSecond * 0.5f);

        // Scale up
        for (int i = 0; i < 50 * scaleSecond * 0.5f; i++)
        {
            // Icon and number share one scaleDelta, so they pulse in step.
            iconRtf.localScale = new Vector3(iconRtf.localScale.x + scaleDelta, iconRtf.localScale.y + scaleDelta, 1);
            numberRtf.localScale = new Vector3(numberRtf.localScale.x + scaleDelta, numberRtf.localScale.y + scaleDelta, 1);
            yield return new WaitForFixedUpdate();
        }

        // Scale down
        for (int i = 0; i < 50 * scaleSecond * 0.5f; i++)
        {
            iconRtf.localScale = new Vector3(iconRtf.localScale.x - scaleDelta, iconRtf.localScale.y - scaleDelta, 1);
            numberRtf.localScale = new Vector3(numberRtf.localScale.x - scaleDelta, numberRtf.localScale.y - scaleDelta, 1);
            yield return new WaitForFixedUpdate();
        }

        // Wait some time
        yield return new WaitForSeconds(staySecond);


        // Disappear 消失
        // Var for scale
        float transparentDelta = 1 / (50 * disappearSecond);
        float verticalDelta = verticalMovement / (50 * disappearSecond);

        // Disappear
        for (int i = 0; i < 50 * disappearSecond; i++)
        {
            // Reduct transparency
            img.color = new Color(img.color.r, img.color.g, img.color.b, img.color.a - transparentDelta);
            // Icon and text lose alpha at the same rate, so both vanish together.
            tmp.color = new Color(tmp.color.r, tmp.color.g, tmp.color.b, tmp.color.a - transparentDelta);
            // Lift and release
            prefabRtf.localPosition = new Vector3(prefabRtf.localPosition.x, prefabRtf.localPosition.y + verticalDelta);

            yield return new WaitForFixedUpdate();
        }

        // Destory
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Ignores maxScale, scaleSecond and staySecond. Only disappearSecond is read, for the fade-out
    /// step count.
    /// </summary>
    IEnumerator NormalAnim()
    {
        // 动画时间2s
        float transparentDelta = 1 / 30f;
        // Over the 30 fade-in steps, alpha rises from 0 to 1 and the prefab rises 20 units.
        float verticalDelta = 20 / 30f;

        // Alpha is forced to 0 first, so the fade-in starts invisible whatever colour the caller
        // set.
        tmp.color = new Color(tmp.color.r, tmp.color.g, tmp.color.b, 0);
        // 出现,淡入,显示0.6s
        for (int i = 0; i < 50 * 0.6f; i++)
        {
            tmp.color = new Color(tmp.color.r, tmp.color.g, tmp.color.b, tmp.color.a + transparentDelta);
            prefabRtf.localPosition = new Vector3(prefabRtf.localPosition.x, prefabRtf.localPosition.y + verticalDelta);

            yield return new WaitForFixedUpdate();
        }

        // Fixed one-second hold at full opacity.
        yield return new WaitForSeconds(1);

        // 消失
        // Disappear
        for (int i = 0; i < 50 * disappearSecond; i++)
        {
            // Reduct transparency
            tmp.color = new Color(tmp.color.r, tmp.color.g, tmp.color.b, tmp.color.a - transparentDelta);
            // Lift and release
            prefabRtf.localPosition = new Vector3(prefabRtf.localPosition.x, prefabRtf.localPosition.y + verticalDelta);

            // The fade-out reuses the 1/30 rate, so alpha reaches zero after 30 steps.
            // disappearSecond 0.6 matches that; a longer value keeps lifting after the text is
            // already transparent.
            yield return new WaitForFixedUpdate();
        }
        // Destroys the prefab instance together with its children.
        Destroy(this.gameObject);
    }
}
