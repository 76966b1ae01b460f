/*
 * Groups all buffs of one buff type. Callers can add buffs, collect them into a shared list,
 * remove them by tag, and count or sum their values. When RoundRefresh runs, it drops buffs whose
 * end round has been reached. The sum of the values is what BuffManager reports for this type.
 */
using System.Collections.Generic;
using UnityEngine;
using static TinyLightEnum;

/// <summary>
/// To define buff's data
/// </summary>
public class BuffList
{
    private NewBuffType type;
    private List<Buff> buffItems;

    public NewBuffType Type
    {
        get { return type; }
    }

    public BuffList(NewBuffType havingBuffType)
    {
        this.type = havingBuffType;
        this.buffItems = new List<Buff>();
    }

    public void RoundRefresh()
    {//刷新
        // Expired items are gathered first and removed after the loop, because removing from a
        // List during foreach throws.
        List<Buff> expiredBuff = new List<Buff>();
        if (buffItems.Count != 0)
        {
            
            //review buff's duration
            foreach (Buff buff in buffItems)
            {
                // A buff ends once the current round reaches its end round; with end round 6 it is
                // removed by the refresh in round 6.
                if(BattleRoomFunction.roundCounter.GetRoundNum() >= buff.BuffEndRoundNum)
                {
                    expiredBuff.Add(buff);
                }
            }

            //delete expired buff
            if (expiredBuff.Count != 0)
            {
                foreach (Buff buff in expiredBuff)
                {
                    buffItems.Remove(buff);
                }
            }
        }
        
    }

    public void AddBuff(Buff newBuff)
    {
        buffItems.Add(newBuff);
    }

    /// <summary>
    /// Appends to the caller's list instead of returning a new one, so BuffManager can gather from
    /// every list into one result.
    /// </summary>
    public void AddAllBuffByTag(BuffDebuffTag bdTag,ref List<Buff> refList)
    {
        foreach (Buff buff in buffItems)
        {
            if (buff.Tag == bdTag)
                refList.Add(buff);
        }
    }

    public void AddAllBuff(ref List<Buff> refList)
    {
        foreach (Buff buff in buffItems)
        {
            refList.Add(buff);
        }
    }

    public bool TryRemoveBuffByTag(BuffDebuffTag bdTag)
    {
        List<Buff> removedList = new List<Buff>();
        foreach (Buff buff in buffItems)
        {
            if (buff.Tag == bdTag)
                removedList.Add(buff);
        }
        if(removedList.Count != 0)
        {
            foreach(Buff buff in removedList)
            {
                buffItems.Remove(buff);
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    public int GetCount()
    {
        return buffItems.Count;
    }

    public float GetSum()
    {
        float sum = 0;
        foreach(Buff buff in buffItems)
        {
            sum += buff.Value;
        }
        return sum;
    }

    /// <summary>
    /// Uses the buff type's enum name as a localization key, so a ContentLocalKey with the same
    /// name must exist; otherwise a fixed fallback text is returned.
    /// </summary>
    public string PrintDescription()
    {
        ContentLocalKey key;
        if (System.Enum.TryParse<ContentLocalKey>(Type.ToString(), out key))
            return (PlayerInfoHolder.localization.GetContentString(key) + PlayerInfoHolder.localization.GetContentString(ContentLocalKey.BuffList_Up));
        else
            return "BuffDescriptionNotFound";
        
    }
}
