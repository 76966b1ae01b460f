/*
 * Drives the lantern light gauge. Start caches the slider, text and animator in static fields.
 * UpdateLightValue moves the level hint lines and fills the slider. It then derives the current
 * light level, writes it back to the player and fires the matching animator trigger.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 負責監視光感量表
/// </summary>
public class LightValueWatcher : MonoBehaviour
{

    // 灰度值滑桿
    public GameObject go_DLPanel;
    // 光感計上的文本
    public GameObject lightValue;
    // 光感play等級提示線
    public GameObject lv2Hint, lv3Hint;
    // 光感播放的動畫
    public GameObject lampAnim;

    // 滑桿
    private static Slider slider;
    // 文本
    private static TextMeshProUGUI lightValueText;
    // 燈籠動畫控制器
    private static Animator lampAnimator;

    // Start is called before the first frame update
    void Start()
    {
        lightValueText = lightValue.GetComponent<TextMeshProUGUI> ();
        slider = go_DLPanel.GetComponent<Slider> ();
        lampAnimator = lampAnim.GetComponent<Animator> ();
    }

    /// <summary>
    /// 更新灰度值
    /// </summary>
    private void UpdateLightValue()
    {
        // 更新提示線位置
        lv2Hint.GetComponent<RectTransform> ().localPosition = new Vector3 (0, PlayerInfoHolder.gamingPlayer.GetCurrReqLV2 () * 90, 0);
        // Thresholds are fractions of a gauge drawn over 90 units, so a threshold of 0.5 puts its
        // line at y = 45.
        lv3Hint.GetComponent<RectTransform> ().localPosition = new Vector3 (0, PlayerInfoHolder.gamingPlayer.GetCurrReqLV3 () * 90, 0);

        // maxValue is set first because the proportion computed below divides by it.
        slider.maxValue = PlayerInfoHolder.gamingPlayer.GetCurrMaxLightValue ();
        slider.value = PlayerInfoHolder.gamingPlayer.CurrLightValue;
        lightValueText.text = PlayerInfoHolder.gamingPlayer.CurrLightValue.ToString ("F1");

        // 目前點亮比例
        float currProportion = PlayerInfoHolder.gamingPlayer.CurrLightValue / slider.maxValue;
        // 根據比例設置發光等級
        if ( currProportion >= PlayerInfoHolder.gamingPlayer.GetCurrReqLV3 ())
        {
            // Levels are tested from the highest down. With max 100, value 70, LV2 at 0.5 and LV3
            // at 0.8, the proportion is 0.7, which lands on level 2.
            PlayerInfoHolder.gamingPlayer.CurrLVLevel = 3;
            lampAnimator.SetTrigger ("Lv3");
        }
        else if (currProportion >= PlayerInfoHolder.gamingPlayer.GetCurrReqLV2 ())
        {
            PlayerInfoHolder.gamingPlayer.CurrLVLevel = 2;
            lampAnimator.SetTrigger ("Lv2");
        }
        else
        {
            PlayerInfoHolder.gamingPlayer.CurrLVLevel = 1;
            lampAnimator.SetTrigger ("Lv1");
        }
    }
}
