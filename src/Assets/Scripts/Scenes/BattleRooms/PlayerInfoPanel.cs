/*
 * Slides the player info panel sideways from a button and fills it with the current player's
 * stats. Start caches the panel's RectTransform and the child "button" image, and marks the panel
 * hidden and idle. A click opens the panel only when it is hidden and no slide is running, and
 * closes it only when it is shown and idle. The `finished` flag makes clicks during a slide do
 * nothing. Stats are refreshed at the moment the panel opens, not while it stays open.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoPanel : MonoBehaviour
{
    /// <summary>
    /// Together with end, this sets only the travel distance (end − start). The panel moves
    /// relative to where it already is and is never snapped to either value.
    /// </summary>
    public float start;
    public float end;
    /// <summary>
    /// Slide duration in seconds, turned into time * 50 fixed-update steps.
    /// </summary>
    public float time;

    public GameObject infoTextLeft;
    public GameObject infoTextRight;
    public GameObject expText1;
    public GameObject expText2;
    public GameObject expBar;

    public Sprite sprOpen;
    public Sprite sprClose;

    private RectTransform rtc;


    /// <summary>
    /// Opening and closing flip this at the end of the slide, not at the start.
    /// </summary>
    private bool isHiding;
    /// <summary>
    /// False while a slide coroutine runs. It blocks new clicks so two slides cannot stack and
    /// drift the panel.
    /// </summary>
    private bool finished;

    private Image buttonImg;


    void Start()
    {
        rtc = this.gameObject.GetComponent<RectTransform>();
        isHiding = true;
        finished = true;
        // Expects a direct child named "button" with an Image.
        buttonImg = this.gameObject.transform.Find("button").gameObject.GetComponent<Image>();
    }

    public void ClickPlayerInfoPanelButton()
    {
        if (isHiding && finished)
        {
            StartCoroutine(PanelOpen(start,end));
            UpdateInfoText();
            // enter
            buttonImg.sprite = sprOpen;
        }
        else if (!isHiding && finished)
        {
            StartCoroutine(PanelClose(start, end));
        }
    }

    private void UpdateInfoText()
    {
        TextMeshProUGUI textLeft = infoTextLeft.GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI textRight = infoTextRight.GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI expTextLeft = expText1.GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI expTextRight = expText2.GetComponent<TextMeshProUGUI>();
        Slider expBarSlider = expBar.GetComponent<Slider>();

        // The localized template gets five newline strings as arguments. This lets one template
        // lay out the six label lines that match the six values on the right.
        textLeft.text = string.Format(PlayerInfoHolder.localization.GetUIString(TinyLightEnum.UILocalKey.PInfoPanel_Left), "\n", "\n", "\n", "\n", "\n");     
        // Defence is shown as 300 / rate − 300, so a rate of 0.75 shows 100.0. Crit rate 0.05
        // shows 5.00%.
        textRight.text = $"{PlayerInfoHolder.gamingPlayer.GetFinalAtk()}\n" +
            $"{PlayerInfoHolder.gamingPlayer.GetMaxHp()}\n" +
            $"{(300 / PlayerInfoHolder.gamingPlayer.GetFinalPdefRate() - 300).ToString("F1")}\n" +
            $"{(300 / PlayerInfoHolder.gamingPlayer.GetFinalMdefRate() - 300).ToString("F1")}\n" +
            $"{(PlayerInfoHolder.gamingPlayer.GetFinalCriRate() * 100).ToString("F2")}%\n" +
            $"{(PlayerInfoHolder.gamingPlayer.GetFinalCriDmg() * 100).ToString("F2")}%";

        expTextLeft.text = string.Format(PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.LightGrace_Lv),PlayerInfoHolder.gamingPlayer.InGameLevel);
        expTextRight.text = $"{PlayerInfoHolder.gamingPlayer.CurrentExp} / {PlayerInfoHolder.gamingPlayer.NextLevelExp}";
        // maxValue is set before value so the new value is not clamped to the previous maximum.
        expBarSlider.maxValue = PlayerInfoHolder.gamingPlayer.NextLevelExp;
        expBarSlider.value = PlayerInfoHolder.gamingPlayer.CurrentExp;
    }

    private IEnumerator PanelClose(float start,float end)
    {
        finished = false;
        // (−start) − (−end) equals end − start. With start −300, end 0 and time 0.5, that is 25
        // steps of 12, moving the panel 300 units back.
        float delta = (start*-1 - end*-1) / (time * 50);
        for (int i = 0; i < time*50; i++)
        {
            rtc.localPosition = new Vector3(rtc.localPosition.x-delta, rtc.localPosition.y);
            yield return new WaitForFixedUpdate();
        }
        buttonImg.sprite = sprOpen;
        finished = true;
        isHiding = true;
    }

    private IEnumerator PanelOpen(float start, float end)
    {
        finished = false;
        float delta = (start * -1 - end * -1) / (time * 50);
        for (int i = 0; i < time * 50; i++)
        {
            // Opening adds delta each step and closing subtracts it, so one open followed by one
            // close returns the panel to its starting x.
            rtc.localPosition = new Vector3(rtc.localPosition.x+delta, rtc.localPosition.y);
            yield return new WaitForFixedUpdate();
        }
        // The sprite becomes sprClose only once the slide ends. The click handler already switched
        // it to sprOpen when the slide began.
        buttonImg.sprite = sprClose;
        finished = true;
        isHiding = false;
    }
}
