/*
 * Slides the monster info panel in and out on a button click and fills its text with the current
 * monster's stats when opening. Two coroutines move the panel by equal steps on fixed updates;
 * finished blocks clicks while one runs, and isHiding picks the direction.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static TinyLightEnum;
public class MonsterInfoPanel : MonoBehaviour
{
    public float start;
    public float end;
    public float time;
    public GameObject msTitle;
    public GameObject msLeft;
    public GameObject msRight;
    public GameObject maTitle;
    public GameObject maText;
    public Sprite sprOpen;
    public Sprite sprClose;
    private RectTransform rtc;
    private bool isHiding;
    private bool finished;
    private Image buttonImg;
    private void Start()
    {
        rtc = gameObject.GetComponent<RectTransform>();
        // The panel starts hidden, so the first click opens it.
        isHiding = true;
        finished = true;
        buttonImg = gameObject.transform.Find("button").gameObject.GetComponent<Image>();
    }

    public void ClickMonsterInfoPanelButton()
    {
        if (isHiding && finished)
        {
            StartCoroutine(PanelOpen(start, end));
            // Text is refreshed only on opening, so it does not follow stat changes while open.
            UpdateInfoText();
        }
        else if (!isHiding && finished)
        {
            StartCoroutine(PanelClose(start, end));
        }
    }

    private void UpdateInfoText()
    {
        msTitle.GetComponent<TextMeshProUGUI>().text = PlayerInfoHolder.localization.GetUIString(UILocalKey.MInfoPanel_MSTitle);

        // The three line breaks are passed as format arguments so the localized labels line up
        // with the four values.
        msLeft.GetComponent<TextMeshProUGUI>().text = string.Format(PlayerInfoHolder.localization.GetUIString(UILocalKey.MInfoPanel_MSLeft), "\n", "\n", "\n");
        // Defense is shown by inverting rate = 300 / (300 + def): a rate of 0.75 gives 300 / 0.75
        // - 300 = 100.0.
        msRight.GetComponent<TextMeshProUGUI>().text = string.Format("{0}\n{1}\n{2}\n{3}",
            BattleRoomFunction.monsterHolder.GetFinalAtk(),
            BattleRoomFunction.monsterHolder.GetFinalMaxHp(),
            (300f / BattleRoomFunction.monsterHolder.GetFinalPdefRate() - 300f).ToString("F1"),
            (300f / BattleRoomFunction.monsterHolder.GetFinalMdefRate() - 300f).ToString("F1"));

        maTitle.GetComponent<TextMeshProUGUI>().text = PlayerInfoHolder.localization.GetUIString(UILocalKey.MInfoPanel_MATitle);
        maText.GetComponent<TextMeshProUGUI>().text = BattleRoomFunction.monsterHolder.CurrentMonster.GetMonsterSkillDetail();
    }



    private System.Collections.IEnumerator PanelClose(float start, float end)
    {
        finished = false;
        // Equals (end - start) / steps, with time * 50 steps one fixed update apart, about time
        // seconds at Unity's default 0.02 s step; e.g. start 0, end 300, time 0.5 give 25 steps of
        // 12.
        float delta = (-1 * start - -1 * end) / (time * 50);
        for (int i = 0; i < time * 50; i++)
        {
            // Moves relative to the current spot, so the panel must rest where the last opening
            // left it for closing to return it to start.
            rtc.localPosition = new Vector3(rtc.localPosition.x - delta, rtc.localPosition.y, 0);
            yield return new WaitForFixedUpdate();
        }
        buttonImg.sprite = sprClose;
        finished = true;
        isHiding = true;
    }
    private System.Collections.IEnumerator PanelOpen(float start, float end)
    {

        finished = false;
        float delta = (-1 * start - -1 * end) / (time * 50);
        for (int i = 0; i < time * 50; i++)
        {
            rtc.localPosition = new Vector3(rtc.localPosition.x + delta, rtc.localPosition.y, 0);
            yield return new WaitForFixedUpdate();
        }
        buttonImg.sprite = sprOpen;
        finished = true;
        isHiding = false;
    }
}
