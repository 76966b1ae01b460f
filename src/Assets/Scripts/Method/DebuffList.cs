/*
 * Groups all debuffs of one debuff type. It handles adding, collecting into a caller's list,
 * removal by tag, and counting and summing values. A per-round purge drops debuffs whose end round
 * has been reached.
 */
using System.Collections.Generic;
using UnityEngine;
using static TinyLightEnum;

public class DebuffList
{
    private NewDebuffType type;
    private List<Debuff> debuffItems;

    public NewDebuffType Type
    {
        get { return type; }
    }

    public DebuffList(NewDebuffType havingDebuffType)
    {
        this.type = havingDebuffType;
        this.debuffItems = new List<Debuff>();
    }

    public void RoundRefresh()
    {//刷新
        // Expired debuffs are gathered first and removed after the loop, because a List cannot be
        // changed while foreach walks it.
        List<Debuff> expiredDebuff = new List<Debuff>();
        if (debuffItems.Count != 0)
        {
            //review debuff's duration
            foreach (Debuff debuff in debuffItems)
            {
                // A debuff made in round 4 with duration 1 has end round 6 and is removed by the
                // refresh in round 6 or later.
                if (BattleRoomFunction.roundCounter.GetRoundNum() >= debuff.DebuffEndRoundNum)
                {
                    expiredDebuff.Add(debuff);
                }
            }

            //delete expired debuff
            if (expiredDebuff.Count != 0)
            {
                foreach (Debuff debuff in expiredDebuff)
                {
                    debuffItems.Remove(debuff);
                }
            }
        }

        
    }

    public void AddDebuff(Debuff newDebuff)
    {
        debuffItems.Add(newDebuff);
    }

    public void AddAllDebuffByTag(BuffDebuffTag bdTag, ref List<Debuff> refList)
    {
        foreach (Debuff debuff in debuffItems)
        {
            if (debuff.Tag == bdTag)
                refList.Add(debuff);
        }
    }

    public void AddAllDebuff(ref List<Debuff> refList)
    {
        foreach (Debuff debuff in debuffItems)
        {
            refList.Add(debuff);
        }
    }

    /// <summary>
    /// Removes every debuff carrying the tag and returns whether at least one was removed; an
    /// untagged debuff keeps the enum's default tag, so removing that tag value also removes those.
    /// </summary>
    public bool TryRemoveDebuffByTag(BuffDebuffTag bdTag)
    {
        List<Debuff> removedList = new List<Debuff>();
        foreach (Debuff debuff in debuffItems)
        {
            if (debuff.Tag == bdTag)
                removedList.Add(debuff);
        }

        if (removedList.Count != 0)
        {
            foreach (Debuff debuff in removedList)
            {
                debuffItems.Remove(debuff);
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
        return debuffItems.Count;
    }

    /// <summary>
    /// Returns 0 for an empty list; values are added as they are, so negative values lower the
    /// total.
    /// </summary>
    public float GetSum()
    {
        float sum = 0;
        foreach (Debuff debuff in debuffItems)
        {
            sum += debuff.Value;
        }
        return sum;
    }

    /// <summary>
    /// The debuff type's name must match a ContentLocalKey name; the localized name is followed by
    /// the DebuffList_Down text.
    /// </summary>
    public string PrintDescription()
    {
        ContentLocalKey key;
        if (System.Enum.TryParse<ContentLocalKey>(Type.ToString(), out key))
            return (PlayerInfoHolder.localization.GetContentString(key) + PlayerInfoHolder.localization.GetContentString(ContentLocalKey.DebuffList_Down));
        else
            return "DebuffDescriptionNotFound";
    }
}
