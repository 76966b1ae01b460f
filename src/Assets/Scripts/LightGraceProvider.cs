/*
 * Offers random light graces for the player to pick and applies the picks. ProvideLightGrace
 * builds a pick plan of candidates and sends it to the object tagged LightGraceProvider for
 * display. Each ClickLightGraceOption call moves one chosen grace into the player's manager until
 * the plan's pick count is reached. It then hides the panel and continues according to the current
 * room type. The plan lives on the instance, so the provider that made the offer must also receive
 * the clicks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LightGraceProvider
{
    List<TinyLightEnum.LightGraceType> lightGracePool;

    //当前发放的光之祝福界面信息
    LightGracePickPlan lightGracePlan;

    /// <summary>
    /// Fills the pool with every LightGraceType value by parsing each enum name.
    /// </summary>
    private LightGraceProvider()
    {
        lightGracePool = new List<TinyLightEnum.LightGraceType>();
        foreach (var lightGrace in Enum.GetNames(typeof(TinyLightEnum.LightGraceType)))
        {
            lightGracePool.Add(Enum.Parse<TinyLightEnum.LightGraceType>(lightGrace));
        }
    }
    /// <summary>
    /// Candidates are types the player lacks plus owned types at level 1 or 2, so maxed graces are
    /// left out. Draws are with replacement, so an option can repeat, except BKDebuffDelay, which
    /// is dropped from the candidates after it is drawn. If the candidates run out, the whole pool
    /// is added back, maxed types included.
    /// </summary>
    public void ProvideLightGrace(string title,int totalNumber,TinyLightEnum.LightGraceLevel graceLevel,int pickNum)
    {
        lightGracePlan = new LightGracePickPlan(title, pickNum);
        List<TinyLightEnum.LightGraceType> graceTypeCheck = new List<TinyLightEnum.LightGraceType>();
        foreach (var lightGrace in lightGracePool)
        {
            if(PlayerInfoHolder.gamingPlayer.LightGraceMng.IsLightGraceExist(lightGrace))
            {
                if(PlayerInfoHolder.gamingPlayer.LightGraceMng.GetLightGrace(lightGrace).Level != 0 && PlayerInfoHolder.gamingPlayer.LightGraceMng.GetLightGrace(lightGrace).Level != 3)
                {
                    graceTypeCheck.Add(lightGrace);
                }
            }
            else if(!PlayerInfoHolder.gamingPlayer.LightGraceMng.IsLightGraceExist(lightGrace))
            {
                graceTypeCheck.Add(lightGrace);
            }
        }

        for (int i = 0; i < totalNumber; i++)
        {
            if (graceTypeCheck.Count == 0) graceTypeCheck.AddRange(lightGracePool);
            // Integer Random.Range excludes its upper bound, so the result is always a valid
            // index.
            TinyLightEnum.LightGraceType graceType = graceTypeCheck[UnityEngine.Random.Range(0, graceTypeCheck.Count)];
            if (graceType == TinyLightEnum.LightGraceType.BKDebuffDelay) graceTypeCheck.Remove(graceType);
            lightGracePlan.LightGraceList.Add(new LightGrace(graceType, graceLevel));
        }
        GameObject.FindGameObjectWithTag("LightGraceProvider").SendMessage("Display", lightGracePlan);
    }
    public void ClickLightGraceOption(int index)
    {
        // Removing the chosen grace shifts later options down one index before the plan is shown
        // again.
        LightGrace targetGrace = lightGracePlan.LightGraceList[index];
        PlayerInfoHolder.gamingPlayer.LightGraceMng.AddLightGrace(targetGrace);
        lightGracePlan.LightGraceList.Remove(targetGrace);
        lightGracePlan.CurrPickNum += 1;
        // Only the final pick falls through to the room-specific follow-up; earlier picks return
        // after redisplaying.
        if (lightGracePlan.CurrPickNum == lightGracePlan.MaxPickNum)
        {
            GameObject.FindGameObjectWithTag("LightGraceProvider").transform.Find("Panel").gameObject.SetActive(false);
        }
        else
        {
            GameObject.FindGameObjectWithTag("LightGraceProvider").SendMessage("Display", lightGracePlan);
            return;
        }
        switch (PlayerInfoHolder.gamingPlayer.CurrRoom.Type)
        {
            case TinyLightEnum.RoomType.Special:
                switch (SpecialRoomFunction.currentPlan.CurrItem)
                {
                    case TinyLightEnum.ItemInFog.Weapon:
                        MapController.SwapCanvas("BattleRoom", "SpecialRoom");
                        ConfirmAndMessage.CfmMsg.MessageBox(string.Format(PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.SpecialBattleWin), "\n\n"), TinyLightEnum.MessageButtonEvents.BackToMap);
                        break;
                    case TinyLightEnum.ItemInFog.Box:
                        // A box grants at most one extra single-pick, level-two offer, after three
                        // or more tries and a roll at or below GetCurrentProb2. HasExtraLightGrace
                        // makes the pick from that extra offer end in FinishBox.
                        if(SpecialRoomFunction.currentPlan.TryNum >= 3 && UnityEngine.Random.Range(0f,1f) <= SpecialRoomFunction.currentPlan.GetCurrentProb2() 
                            && !SpecialRoomFunction.currentPlan.HasExtraLightGrace)
                        {
                            ProvideLightGrace(PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.BoxExtraGift),1, TinyLightEnum.LightGraceLevel.two, 1);
                            SpecialRoomFunction.currentPlan.HasExtraLightGrace = true;
                        }
                        else
                        {
                            GameObject.Find("SpecialRoom").GetComponent<SpecialRoomFunction>().FinishBox();
                        }
                        break;
                    default:
                        break;
                }   
                break;
            case TinyLightEnum.RoomType.Boss:
                ConfirmAndMessage.CfmMsg.MessageBox(string.Format(PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.ThankYou), "\n\n", "\n\n"), TinyLightEnum.MessageButtonEvents.ExitMap);
                break;
            case TinyLightEnum.RoomType.Spring:
                break;
            case TinyLightEnum.RoomType.NormalBattle:
            case TinyLightEnum.RoomType.AdvancedBattle:            
                MapController.SwapCanvas("BattleRoom", "Map" + PlayerInfoHolder.gamingPlayer.CurrMapLevel);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Creates a fresh provider on every call; nothing here caches an instance.
    /// </summary>
    public static LightGraceProvider GetInstance()
    {
        return new LightGraceProvider();
    }
}
