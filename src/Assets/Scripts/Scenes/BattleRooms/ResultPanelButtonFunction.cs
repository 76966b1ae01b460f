/*
 * Handles the buttons on the battle result panels. The win button hides its panel and offers a
 * light-grace pick whose count, level and message depend on the current room type. The lose button
 * hides its panel and asks the PlayerInfoHolder object to enter the start scene in CaveOut mode.
 * Both look up panels with GameObject.Find, which only finds active objects, so the panel must
 * still be active when its button is clicked.
 */
using System;
using TMPro;
using UnityEngine;

public class ResultPanelButtonFunction : MonoBehaviour
{

    public void ButtonClick_WinPanel()
    {
        GameObject.Find("ResultPanelWin").SetActive(false);
        switch (PlayerInfoHolder.gamingPlayer.CurrRoom.Type)
        {
            case TinyLightEnum.RoomType.NormalBattle:
                // In the message, the first number matches the last argument and the second
                // matches the grace level. Normal battles give 1 and level one, advanced give 2
                // and level one, and the boss gives 1 and level two.
                BattleRoomFunction.lightGraceProvider.ProvideLightGrace
                    (string.Format(PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.LightGracePick),1,1),
                    3, TinyLightEnum.LightGraceLevel.one, 1);
                break;
            case TinyLightEnum.RoomType.AdvancedBattle:
                BattleRoomFunction.lightGraceProvider.ProvideLightGrace
                    (string.Format(PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.LightGracePick),2,1),
                    3, TinyLightEnum.LightGraceLevel.one, 2);
                break;
            case TinyLightEnum.RoomType.Boss:
                BattleRoomFunction.lightGraceProvider.ProvideLightGrace
                    (string.Format(PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.LightGracePick), 1, 2),
                    3, TinyLightEnum.LightGraceLevel.two, 1);
                break;
            // Special rooms follow the type chosen in the current plan and offer 1 option instead
            // of 3. Any chosen type other than the two battle types offers nothing.
            case TinyLightEnum.RoomType.Special:
                // Is NormalBattle ?
                if (SpecialRoomFunction.currentPlan.SelectedRoomType == TinyLightEnum.RoomType.NormalBattle)
                    BattleRoomFunction.lightGraceProvider.ProvideLightGrace
                        (PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.LightGracePick_Special1),
                        1, TinyLightEnum.LightGraceLevel.one, 1);
                // Is AdvancedBattle ?
                else if(SpecialRoomFunction.currentPlan.SelectedRoomType == TinyLightEnum.RoomType.AdvancedBattle)
                    BattleRoomFunction.lightGraceProvider.ProvideLightGrace
                        (PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.LightGracePick_Special2),
                        1, TinyLightEnum.LightGraceLevel.one, 1);
                break;
            default:
                break;
        }
    }

    public void ButtonClick_LosePanel()
    {
        GameObject.Find("ResultPanelLose").SetActive(false);
        // SendMessage calls EnterStartScene on any script attached to that object. With the
        // default options, Unity logs an error if no script there has that method.
        GameObject.Find("PlayerInfoHolder").SendMessage("EnterStartScene",TinyLightEnum.StartSceneLoadMode.CaveOut);
    }
}
