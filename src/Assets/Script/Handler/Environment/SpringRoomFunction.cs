/*
 * Runs the spring room's three paid options on map level 1. Option 1 trades 75 gold for a 30%
 * heal, option 2 trades 100 gold for a light grace, and option 3 can be bought three times at
 * rising prices for experience. SpringRoomInitialize writes the title texts, and SpringRoomRefresh
 * re-enables the options and resets the static option-3 counter. SpringRoomOptionDes reads that
 * counter through GetCurrOption3ClickNum to describe the next purchase. On other levels costs stay
 * 0 and no reward is given, but the option is still used up.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SpringRoomFunction : MonoBehaviour
{
    public GameObject option1;
    public GameObject option2;
    public GameObject option3;
    public GameObject description;
    public GameObject scriptTexts;

    /// <summary>
    /// Static, so it is shared by all instances and keeps its value between visits until
    /// SpringRoomRefresh sets it back to 0.
    /// </summary>
    private static int option3ClickNum;


    /// <summary>
    /// Destroy takes effect at the end of the frame, so indexing by i reaches every old child. The
    /// method then writes two title lines at y = 200 and y = 175.
    /// </summary>
    public void SpringRoomInitialize()
    {
        //Destroy
        for (int i = 0; i < scriptTexts.transform.childCount; i++)
        {
            GameObject.Destroy(scriptTexts.transform.GetChild(i).gameObject);
        }
        //Title
        ButtonPanelController.AppearOnlyText(scriptTexts.transform, 0, 200,
            PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.SpringRoomTitle1),
            20);
        ButtonPanelController.AppearOnlyText(scriptTexts.transform, 0, 175,
            PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.SpringRoomTitle2),
            15);
    }
    /// <summary>
    /// The description starts hidden; SpringRoomOptionDes shows it while an option is hovered.
    /// </summary>
    public void SpringRoomRefresh()
    {
        option3ClickNum = 0;
        option1.SetActive(true);
        option2.SetActive(true);
        option3.SetActive(true);
        description.SetActive(false);
    }

    public void ClickOption1()
    {
        // Outside Level1 the cost stays 0, so this option costs nothing there.
        int cost = 0;
        switch (PlayerInfoHolder.gamingPlayer.CurrMapLevel)
        {
            case TinyLightEnum.MapLevel.Level1:
                cost = 75;
                break;
        }
        if(PlayerInfoHolder.gamingPlayer.InGameGold < cost)
        {
            ConfirmAndMessage.CfmMsg.MessageBox(PlayerInfoHolder.localization.GetContentString(
                TinyLightEnum.ContentLocalKey.SpringRoomNotEnough), TinyLightEnum.MessageButtonEvents.Default);
            return;
        }
        int healingValue = 0;
        switch (PlayerInfoHolder.gamingPlayer.CurrMapLevel)
        {
            case TinyLightEnum.MapLevel.Level1:
                PlayerInfoHolder.gamingPlayer.CostInGameGold(cost);
                // Heals 30% of max HP rounded up; for example, 130 max HP heals 39.
                healingValue = Mathf.CeilToInt(PlayerInfoHolder.gamingPlayer.GetMaxHp() * 0.30f);
                PlayerInfoHolder.gamingPlayer.Heal(healingValue);
                break;
            case TinyLightEnum.MapLevel.Level2:
                break;
            case TinyLightEnum.MapLevel.Level3:
                break;
        }
        ConfirmAndMessage.CfmMsg.MessageBox(PlayerInfoHolder.localization.GetContentString(
            TinyLightEnum.ContentLocalKey.SpringRoomPowerGone), TinyLightEnum.MessageButtonEvents.Default);
        // Once it has been paid for, the option is hidden for the rest of the visit.
        option1.SetActive(false);
    }
    public void ClickOption2()
    {
        int cost = 0;
        switch (PlayerInfoHolder.gamingPlayer.CurrMapLevel)
        {
            case TinyLightEnum.MapLevel.Level1:
                cost = 100;
                break;
        }
        if (PlayerInfoHolder.gamingPlayer.InGameGold < cost)
        {
            ConfirmAndMessage.CfmMsg.MessageBox(PlayerInfoHolder.localization.GetContentString(
                TinyLightEnum.ContentLocalKey.SpringRoomNotEnough), TinyLightEnum.MessageButtonEvents.Default);
            return;
        }
        switch (PlayerInfoHolder.gamingPlayer.CurrMapLevel)
        {
            case TinyLightEnum.MapLevel.Level1:
                PlayerInfoHolder.gamingPlayer.CostInGameGold(cost);
                // The light grace label is the localized pick text formatted with 1 and 1.
                BattleRoomFunction.lightGraceProvider.ProvideLightGrace(string.Format(
                        PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.LightGracePick),
                        1, 1),
                    5, TinyLightEnum.LightGraceLevel.one, 1);
                break;
        }
        ConfirmAndMessage.CfmMsg.MessageBox(PlayerInfoHolder.localization.GetContentString(
            TinyLightEnum.ContentLocalKey.SpringRoomPowerGone), TinyLightEnum.MessageButtonEvents.Default);
        option2.SetActive(false);
    }
    /// <summary>
    /// Price and experience rise with option3ClickNum: 30 gold for 10 experience, then 60 for 20,
    /// then 90 for 30. Buying all three costs 180 gold and gives 60 experience.
    /// </summary>
    public void ClickOption3()
    {
        int cost = 0;
        switch (PlayerInfoHolder.gamingPlayer.CurrMapLevel)
        {
            case TinyLightEnum.MapLevel.Level1:
                switch (option3ClickNum)
                {
                    case 0:
                        cost = 30;
                        break;
                    case 1:
                        cost = 60;
                        break;
                    case 2:
                        cost = 90;
                        break;
                }
                break;
        }
        if (PlayerInfoHolder.gamingPlayer.InGameGold < cost)
        {
            ConfirmAndMessage.CfmMsg.MessageBox(PlayerInfoHolder.localization.GetContentString(
                TinyLightEnum.ContentLocalKey.SpringRoomNotEnough), TinyLightEnum.MessageButtonEvents.Default);
            return;
        }
        switch (PlayerInfoHolder.gamingPlayer.CurrMapLevel)
        {
            case TinyLightEnum.MapLevel.Level1:
                switch (option3ClickNum)
                {
                    case 0:
                        PlayerInfoHolder.gamingPlayer.CostInGameGold(cost);
                        PlayerInfoHolder.gamingPlayer.AddExp(10);
                        break;
                    case 1:
                        PlayerInfoHolder.gamingPlayer.CostInGameGold(cost);
                        PlayerInfoHolder.gamingPlayer.AddExp(20);
                        break;
                    case 2:
                        PlayerInfoHolder.gamingPlayer.CostInGameGold(cost);
                        PlayerInfoHolder.gamingPlayer.AddExp(30);
                        break;
                }
                break;
        }
        // The counter advances after every paid click, moving on the next price and hover text. At
        // 3 the option is hidden, which keeps later clicks within the 0 to 2 cases above until
        // SpringRoomRefresh.
        option3ClickNum++;
        if (option3ClickNum == 3)
        {
            ConfirmAndMessage.CfmMsg.MessageBox(PlayerInfoHolder.localization.GetContentString(
                TinyLightEnum.ContentLocalKey.SpringRoomPowerGone), TinyLightEnum.MessageButtonEvents.Default);
            option3.SetActive(false);
        }
    }
    /// <summary>
    /// Reuses the box room's quit text, but its confirm event quits the spring room.
    /// </summary>
    public void GiveUp()
    {
        ConfirmAndMessage.CfmMsg.ConfirmBox(PlayerInfoHolder.localization.GetContentString(
            TinyLightEnum.ContentLocalKey.BoxQuit), TinyLightEnum.ConfirmButtonEvents.QuitSpringRoom);
    }

    /// <summary>
    /// Lets SpringRoomOptionDes choose the option-3 hover text for the next purchase.
    /// </summary>
    public static int GetCurrOption3ClickNum()
    {
        return option3ClickNum;
    }
}
