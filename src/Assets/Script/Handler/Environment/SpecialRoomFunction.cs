/*
 * Drives the special room screen. SpecialRoomInitialize rolls a new SpecialRoomPlan into the
 * static currentPlan, and Refresh resets the view. ClickFog then reveals the rolled item and turns
 * on its option group. The option handlers spend gold, heal, add experience or start a battle, all
 * reading or advancing that same plan, and they report through message boxes whose button events
 * return to the map, redraw the box or just close. Texts are spawned as children of scriptText, so
 * Refresh clears them before each visit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SpecialRoomFunction : MonoBehaviour
{
    #region MonoBehaviour
    public GameObject fog;
    public GameObject scriptText;

    public GameObject weaponOption;
    public GameObject boxOption;
    public GameObject miniSpringOption;

    public GameObject fogLeft;
    public GameObject fogRight;

    public GameObject option1Text;

    public GameObject item;
    public Sprite[] itemSprites;

    /// <summary>
    /// Static and shared by every handler here. It must be set by SpecialRoomInitialize before
    /// ClickFog or the box handlers run, because they dereference it.
    /// </summary>
    public static SpecialRoomPlan currentPlan;

    #endregion
    /// <summary>
    /// Rolls the plan before redrawing, so the following Refresh and any later ClickFog see the new
    /// item.
    /// </summary>
    private void SpecialRoomInitialize()
    {
        currentPlan = SpecialRoomPlan.GetNewInstance();
        Refresh();
    }
    /// <summary>
    /// Puts the fog halves back at x = -90 and x = 90 (y = 10) at full opacity, hides every option
    /// group and makes the fog clickable again. It then clears the spawned texts and writes the
    /// localized title at y = 140; the "\n\n" argument fills a line-break placeholder in that
    /// string.
    /// </summary>
    public void Refresh()
    {
        //Reset render
        this.fogLeft.GetComponent<RectTransform>().localPosition = new Vector3(-90, 10, 0);
        this.fogLeft.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        this.fogRight.GetComponent<RectTransform>().localPosition = new Vector3(90, 10, 0);
        this.fogRight.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        // Option groups start hidden; ClickFog enables at most one of them, for the rolled item.
        weaponOption.SetActive(false);
        boxOption.SetActive(false);
        miniSpringOption.SetActive(false);
        fog.GetComponent<Button>().interactable = true;
        //Destroy
        for (int i = 0; i < scriptText.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed during the
            // loop and every old text child is visited.
            GameObject.Destroy(scriptText.transform.GetChild(i).gameObject);
        }
        //Title
        ButtonPanelController.AppearOnlyText(scriptText.transform, 0, 140, string.Format(
        PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.SpecialRoomTitle), "\n\n"), 20);
    }

    /// <summary>
    /// Reveals the plan's item: shows the item image, plays the fog animation and disables the fog
    /// button so a second click cannot spawn the texts twice. Each case writes a name line at y =
    /// -70 and a description at y = -100. It then sets the sprite by index (0 box, 1 spring, 2
    /// weapon) and shows the matching option group.
    /// </summary>
    public void ClickFog()
    {
        item.SetActive(true);
        fog.GetComponent<Animation>().Play();
        fog.GetComponent<Button>().interactable = false;
        switch (currentPlan.CurrItem)
        {
            default:break;
            case TinyLightEnum.ItemInFog.Box:
                ButtonPanelController.AppearOnlyText(scriptText.transform, 0, -70, PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.BoxName), 23);
                ButtonPanelController.AppearOnlyText(scriptText.transform, 0, -100, PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.BoxDescription), 15);
                // Fills option1Text with the current price and chance before the box group becomes
                // visible.
                RefreshSpecialBox();
                item.GetComponent<Image>().sprite = itemSprites[0];
                boxOption.SetActive(true);
                break;
            case TinyLightEnum.ItemInFog.MiniSpring:
                ButtonPanelController.AppearOnlyText(scriptText.transform, 0, -70, PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.MiniSpringName), 23);
                ButtonPanelController.AppearOnlyText(scriptText.transform, 0, -100, PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.MiniSpringDescription), 15);
                item.GetComponent<Image>().sprite = itemSprites[1];
                miniSpringOption.SetActive(true);
                break;
            case TinyLightEnum.ItemInFog.Weapon:
                ButtonPanelController.AppearOnlyText(scriptText.transform, 0, -70, PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.WeaponName), 23);
                ButtonPanelController.AppearOnlyText(scriptText.transform, 0, -100, PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.WeaponDescription), 15);
                // The first weapon option's label is set from the rolled battle type; a type not
                // listed below leaves the label unchanged.
                TextMeshProUGUI text = weaponOption.transform.Find("Option1/Option1Text").gameObject.GetComponent<TextMeshProUGUI>();
                switch (currentPlan.SelectedBattleType)
                {
                    case TinyLightEnum.SpecialBattleType.LVChargeUP:
                        text.text = PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.SpecialBattleDes1);
                        break;
                    case TinyLightEnum.SpecialBattleType.CRandCDUP:
                        text.text = PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.SpecialBattleDes2);
                        break;
                    case TinyLightEnum.SpecialBattleType.ShadowCutUP:
                        text.text = PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.SpecialBattleDes3);
                        break;
                }
                item.GetComponent<Image>().sprite = itemSprites[2];
                weaponOption.SetActive(true);
                break;
            // This case writes only texts: the item image keeps its previous sprite and no option
            // group is shown.
            case TinyLightEnum.ItemInFog.Scene:
                ButtonPanelController.AppearOnlyText(scriptText.transform, 0, -70, "温暖光团", 30);
                ButtonPanelController.AppearOnlyText(scriptText.transform, 0, -100, "它在手中微微颤抖着，散发出阵阵温暖...", 15);
                break;
        }
    }

    public void StartSpecialBattle()
    {
        Debug.Log("Enter special battle");
        // Hands the rolled room type to BattleRoomInitialize on the object named BattleRoom, then
        // swaps the visible canvas from SpecialRoom to BattleRoom.
        GameObject.Find("BattleRoom").SendMessage("BattleRoomInitialize", currentPlan.SelectedRoomType);
        MapController.SwapCanvas("SpecialRoom", "BattleRoom");
    }
    
    public void MiniSpringFree()
    {
        // The free use heals 5% of max HP rounded up; for example, 130 max HP gives 6.5, which
        // heals 7.
        int healingValue = Mathf.CeilToInt(PlayerInfoHolder.gamingPlayer.GetMaxHp() * 0.05f);
        PlayerInfoHolder.gamingPlayer.Heal(healingValue);
        //Exp
        PlayerInfoHolder.gamingPlayer.AddExp(10);
        ConfirmAndMessage.CfmMsg.MessageBox(string.Format(
            PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.SpringFree), "\n\n"),
            TinyLightEnum.MessageButtonEvents.BackToMap);
    }
    /// <summary>
    /// The paid use needs at least 43 gold. It charges 43, heals 10% of max HP rounded up (130 max
    /// HP heals 13) and adds 10 experience. Otherwise only a message is shown and the room stays
    /// open.
    /// </summary>
    public void MiniSpringCharge()
    {
        int cost = 43;
        if (PlayerInfoHolder.gamingPlayer.InGameGold >= cost)
        {
            PlayerInfoHolder.gamingPlayer.CostInGameGold(cost);
            int healingValue = Mathf.CeilToInt(PlayerInfoHolder.gamingPlayer.GetMaxHp() * 0.1f);
            PlayerInfoHolder.gamingPlayer.Heal(healingValue);
            //Exp
            PlayerInfoHolder.gamingPlayer.AddExp(10);
            ConfirmAndMessage.CfmMsg.MessageBox(string.Format(
                PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.SpringCost), cost, "\n\n"),
                TinyLightEnum.MessageButtonEvents.BackToMap);
        }
        else
        {
            ConfirmAndMessage.CfmMsg.MessageBox(PlayerInfoHolder.localization.GetContentString(
                TinyLightEnum.ContentLocalKey.SpringNotEnough), TinyLightEnum.MessageButtonEvents.Default);
        }
    }

    /// <summary>
    /// Buys one try at the box, with price and chance taken from the plan's ladder at TryNum. The
    /// first try costs 25 with chance 0.2. Each miss raises TryNum, so the second try costs 30 with
    /// 0.4, and so on up to the fifth at 45 with 1.0.
    /// </summary>
    public void Box()
    {
        int cost = currentPlan.GetCurrentCost();
        if(PlayerInfoHolder.gamingPlayer.InGameGold < cost)
        {
            ConfirmAndMessage.CfmMsg.MessageBox(PlayerInfoHolder.localization.GetContentString(
                TinyLightEnum.ContentLocalKey.BoxNotEnough), TinyLightEnum.MessageButtonEvents.Default);
            return;
        }
        PlayerInfoHolder.gamingPlayer.CostInGameGold(cost);
        // Random.Range with float bounds includes both ends, so a chance of 1 always passes. A
        // success grants one light grace and leaves TryNum as it was, so the next try keeps the
        // same price.
        if (UnityEngine.Random.Range(0f,1f) <= currentPlan.GetCurrentProb1())
        {
            BattleRoomFunction.lightGraceProvider.ProvideLightGrace(PlayerInfoHolder.localization.GetContentString(
                TinyLightEnum.ContentLocalKey.BoxNormalGift), 1, TinyLightEnum.LightGraceLevel.one, 1);
        }
        else
        {
            // Only a miss advances the ladder; the message's RefreshBox event follows.
            currentPlan.TryNum += 1;
            ConfirmAndMessage.CfmMsg.MessageBox(PlayerInfoHolder.localization.GetContentString(
                TinyLightEnum.ContentLocalKey.BoxNoResponse), TinyLightEnum.MessageButtonEvents.RefreshBox);
        }
    }
    /// <summary>
    /// Rebuilds the option label from the plan, with F0 rounding percentages to whole numbers. At
    /// TryNum 3 it shows cost 40 and chance 80, and from TryNum 3 on it appends the second chance
    /// as a percentage, here 8.
    /// </summary>
    public void RefreshSpecialBox()
    {
        int newCost = currentPlan.GetCurrentCost();
        float newProb1 = currentPlan.GetCurrentProb1() * 100f;
        string str = string.Format(PlayerInfoHolder.localization.GetContentString(
            TinyLightEnum.ContentLocalKey.BoxRefresh_1), newCost, newProb1.ToString("F0"));
        if (currentPlan.TryNum >= 3)
        {
            float newProb2 = currentPlan.GetCurrentProb2() * 100f;
            str += string.Format(PlayerInfoHolder.localization.GetContentString(
                TinyLightEnum.ContentLocalKey.BoxRefresh_2), newProb2.ToString("F0"));
        }
        option1Text.GetComponent<TextMeshProUGUI>().text = str;
    }
    /// <summary>
    /// Both this and GiveUp end the room through a dialog; the actual exit is done by the button
    /// event passed along.
    /// </summary>
    public void FinishBox()
    {
        ConfirmAndMessage.CfmMsg.MessageBox(string.Format(PlayerInfoHolder.localization.GetContentString(
            TinyLightEnum.ContentLocalKey.BoxFinish), "\n\n"), TinyLightEnum.MessageButtonEvents.BackToMap);
    }
    public void GiveUp()
    {
        ConfirmAndMessage.CfmMsg.ConfirmBox(PlayerInfoHolder.localization.GetContentString(
            TinyLightEnum.ContentLocalKey.BoxQuit), TinyLightEnum.ConfirmButtonEvents.QuitSpecialRoom);
    }
}
