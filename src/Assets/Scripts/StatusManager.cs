/*
 * Keeps the status list of one combatant, the player or the monster, with at most one status per
 * type through AddStatus. It runs each status's add and remove behaviour around list changes.
 * RoundRefresh drops statuses whose end round equals the current round. Every change ends in
 * UpdateStatus, which signals the scene's status watcher for whichever side this manager belongs
 * to.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 監測回合實際時間，以維護Status狀態清單本體
/// </summary>
public class StatusManager
{
    private List<Status> statusList;  //狀態串列，記錄所有的狀態類物件
    public StatusManager()
    {
        statusList = new List<Status>();
    }

    /// <summary>
    /// 手動新增狀態類物件至該物件之Status清單中
    /// </summary>
    /// <param name="newStatus">用以新增至清單之狀態類物件</param>
    public void AddStatus(Status newStatus)
    {
        // A second status of an existing type is ignored: the old one keeps its timer, and the new
        // one's add behaviour never runs. The status joins the list before OnAddBehaviour, so
        // lookups made there find it.
        if (!IsStatusExisting(newStatus.StatusType))
        {
            statusList.Add(newStatus);
            newStatus.OnAddBehaviour();
            UpdateStatus();
        }
    }
    /// <summary>
    /// 檢查狀態剩餘時間，並依照該狀態本身之機制進行相關減少或變化。
    /// </summary>
    public void RoundRefresh()
    {
        // Expired statuses are gathered first and removed in a second pass, because removing from
        // a List during foreach throws. OnRemoveBehaviour may also add statuses such as
        // BreakDownResistance, which goes on the monster's list while only the temporary list is
        // being walked.
        List<Status> tempStatusList = new List<Status>();
        foreach(Status s in statusList)
        {
            // Matches only the exact end round; untimed statuses carry -1.
            if (s.StatusEndRoundNum == BattleRoomFunction.roundCounter.GetRoundNum())
            {
                tempStatusList.Add(s);
            }
        }

        foreach (Status s in tempStatusList)
        {
            s.OnRemoveBehaviour();
            statusList.Remove(s);
        }

        UpdateStatus();
    }

    /// <summary>
    /// 判斷清單中是否含有特定型態之狀態
    /// </summary>
    /// <param name="statusType"></param>
    /// <returns></returns>
    public bool IsStatusExisting(TinyLightEnum.StatusType statusType)
    {
        foreach(Status s in statusList)
        {
            if (s.StatusType == statusType) return true;
        }
        return false;
    }
    /// <summary>
    /// 取用清單中首個符合指定類型的物件實例
    /// </summary>
    /// <param name="statusType"></param>
    /// <returns></returns>
    public Status GetStatus(TinyLightEnum.StatusType statusType)
    {
        foreach (Status s in statusList)
        {
            if (s.StatusType == statusType) return s;
        }
        return null;
    }

    /// <summary>
    /// 依現有清單檢查並嘗試移除指定Status，有成功找到並移除時回傳true
    /// </summary>
    /// <param name="statusType"></param>
    /// <returns></returns>
    public bool TryRemoveStatusByTag(TinyLightEnum.StatusType statusType)
    {
        // Uses two passes for the same reason as RoundRefresh. Every match is removed, and the
        // display refresh and the true result happen only when at least one was found.
        List<Status> tempList = new List<Status>();
        foreach(Status s in statusList)
        {
            if (s.StatusType == statusType)
            {
                tempList.Add(s);
            }
        }
        if(tempList.Count != 0)
        {
            foreach(Status s in tempList)
            {
                s.OnRemoveBehaviour();
                statusList.Remove(s);
            }
            UpdateStatus();
            return true;

        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 特定狀態在成功觸發時，對即將生成之傷害數值進行變化處理。
    /// </summary>
    /// <param name="inputDmg">需要處理的實際傷害數值</param>
    public void ProcessDMG(ref Damage inputDmg)
    {
        // Only damage from a monster source is changed, and the check reads the monster's manager
        // whichever instance this is. With the feather on a StrangeBird, a roll of 0.33 or less
        // cuts the value by 40% (100 becomes 60), and ref carries the change back to the caller.
        if(inputDmg.DmgSource == TinyLightEnum.DamageSource.Monster)
        {
            StatusManager monsterStatus = BattleRoomFunction.monsterHolder.StatusMng;
            //BEGIN - 處理SB(秘密之羽)
            if (BattleRoomFunction.monsterHolder.CurrentMonster.GetType().ToString() == "StrangeBird")
            {
                if (monsterStatus.IsStatusExisting(TinyLightEnum.StatusType.SB_SecretFeather))
                {
                    if (Random.Range(0f, 1f) <= 0.33f)
                    {
                        inputDmg.DmgValue *= (1-0.4f);
                        UnityEngine.Debug.Log("SB_SecretFeather triggered.");
                    }
                }
            }
            //END - 處理SB(秘密之羽)
        }
    }

    /// <summary>
    /// 如字面意義
    /// </summary>
    /// <returns></returns>
    public int GetStatusCount()
    {
        return statusList.Count;
    }
    /// <summary>
    /// 如字面意義
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Status GetStatusAt(int index)
    {
        // Index order is insertion order; an index outside 0 to count minus 1 throws, as List
        // indexing does.
        return statusList[index];
    }

    /// <summary>
    /// 觸發所有狀態追蹤者更改狀態顯示
    /// </summary>
    public void UpdateStatus()
    {
        // Identity decides the side: the monster's manager is tested first, then the player's, and
        // a manager that matches neither sends nothing. The message goes to the object tagged
        // StatusWatcher.
        if(BattleRoomFunction.monsterHolder != null &&
            this == BattleRoomFunction.monsterHolder.StatusMng)
        {
            GameObject.FindGameObjectWithTag("StatusWatcher").SendMessage("UpdateMonsterStatus");
        }
        else if(PlayerInfoHolder.gamingPlayer != null &&
            this == PlayerInfoHolder.gamingPlayer.StatusMng)
        {
            GameObject.FindGameObjectWithTag("StatusWatcher").SendMessage("UpdatePlayerStatus");
        }
    }
}
