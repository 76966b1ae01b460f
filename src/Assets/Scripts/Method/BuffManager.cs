/*
 * Keeps one BuffList per NewBuffType and one DebuffList per NewDebuffType. Adds, sums, tag
 * removals and collection calls go to the list for the requested type. After each change it
 * notifies the on-screen watcher if this manager belongs to the current monster or player.
 * RoundRefresh purges expired entries from every list and then notifies in the same way. Callers
 * read a type's total through GetBuffSum or GetDebuffSum rather than through individual entries.
 */
using System.Collections.Generic;
using UnityEngine;
using static TinyLightEnum;

/// <summary>
/// To manage buffs and debuffs for characters
/// </summary>
public class BuffManager
{
    private List<BuffList> buffLists;
    private List<DebuffList> debuffLists;

    public List<BuffList> BuffLists
    {
        get { return buffLists; }
    }

    public List<DebuffList> DebuffLists
    {
        get { return debuffLists; }
    }

    /// <summary>
    /// Lists are built from the enum names, so every declared type has a list from the start and a
    /// lookup by type never has to create one.
    /// </summary>
    public BuffManager()
    {
        buffLists = new List<BuffList>();
        debuffLists = new List<DebuffList>();

        string[] buffTypeStringList = System.Enum.GetNames(typeof(NewBuffType));
        string[] debuffTypeStringList = System.Enum.GetNames(typeof(NewDebuffType));

        foreach(string tmp in buffTypeStringList)
        {
            buffLists.Add(new BuffList(System.Enum.Parse<NewBuffType>(tmp)));
        }

        foreach (string tmp in debuffTypeStringList)
        {
            debuffLists.Add(new DebuffList(System.Enum.Parse<NewDebuffType>(tmp)));
        }
    }

    /// <summary>
    /// 分別處裡個別buff list的刷新，將時間到期的buff刪除
    /// </summary>
    public void RoundRefresh()
    {//刷新
        foreach (BuffList buffList in buffLists)
            buffList.RoundRefresh();
        foreach (DebuffList debuffList in debuffLists)
            debuffList.RoundRefresh();

        // The watcher is told only after all lists are purged, so it sees the new round's state in
        // one update.
        UpdateBuffAndDebuff();
    }

    public void AddBuff(NewBuffType buffType, float value, int buffDuration)
    {
        // Every list with the matching type gets its own new Buff, and each Buff reads the round
        // counter when it is built.
        foreach (BuffList buffList in buffLists)
        {
            if(buffList.Type == buffType)
            {
                buffList.AddBuff(new Buff(value, buffDuration));
            }
        }

        UpdateBuffAndDebuff();
    }

    public void AddBuff(NewBuffType buffType, float value, int buffDuration,BuffDebuffTag bdTag)
    {
        foreach (BuffList buffList in buffLists)
        {
            if (buffList.Type == buffType)
            {
                buffList.AddBuff(new Buff(value, buffDuration,bdTag));
            }
        }

        UpdateBuffAndDebuff();
    }

    public void AddDebuff(NewDebuffType debuffType,float value,int debuffDuration)
    {
        foreach (DebuffList debuffList in debuffLists)
        {
            if (debuffList.Type == debuffType)
            {
                debuffList.AddDebuff(new Debuff(value, debuffDuration));
            }
        }

        UpdateBuffAndDebuff();
    }

    public void AddDebuff(NewDebuffType debuffType, float value, int debuffDuration, BuffDebuffTag bdTag)
    {
        foreach (DebuffList debuffList in debuffLists)
        {
            if (debuffList.Type == debuffType)
            {
                debuffList.AddDebuff(new Debuff(value, debuffDuration,bdTag));
            }
        }

        UpdateBuffAndDebuff();
    }

    /// <summary>
    /// Returns the first matching list's sum, or 0 when no list has the type.
    /// </summary>
    public float GetBuffSum(NewBuffType buffType)
    {
        foreach (BuffList buffList in buffLists)
        {
            if (buffList.Type == buffType)
            {
                return buffList.GetSum();
            }
        }
        return 0;
    }

    public float GetDebuffSum(NewDebuffType debuffType)
    {
        foreach (DebuffList debuffList in debuffLists)
        {
            if (debuffList.Type == debuffType)
            {
                return debuffList.GetSum();
            }
        }
        return 0;
    }

    /// <summary>
    /// Every buff list is checked, not just the first hit, and the watcher is notified even when
    /// nothing was removed.
    /// </summary>
    public bool TryRemoveAllBuffByTag(BuffDebuffTag tag)
    {
        bool deleted = false;

        foreach (BuffList buffList in buffLists)
        {
            if (buffList.TryRemoveBuffByTag(tag))
            {
                deleted = true;
            }
        }

        UpdateBuffAndDebuff();
        return deleted;
    }

    public bool TryRemoveAllDebuffByTag(BuffDebuffTag tag)
    {
        bool deleted = false;
        foreach (DebuffList debuffList in debuffLists)
        {
            if (debuffList.TryRemoveDebuffByTag(tag))
            {
                deleted = true;
            }
        }

        UpdateBuffAndDebuff();
        return deleted;
    }

    public List<Buff> GetAllBuffByTag(BuffDebuffTag bdTag)
    {
        // A new list is returned on each call, but the Buff objects in it are the same objects the
        // lists hold, so changing or extending them changes the stored buffs.
        List<Buff> tmpList = new List<Buff>();
        foreach (BuffList buffList in buffLists)
        {
            buffList.AddAllBuffByTag(bdTag, ref tmpList);
        }
        return tmpList;
    }

    public List<Buff> GetAllBuff()
    {
        List<Buff> tmpList = new List<Buff>();
        foreach (BuffList buffList in buffLists)
        {
            buffList.AddAllBuff(ref tmpList);
        }
        return tmpList;
    }

    public List<Debuff> GetAllDebuffByTag(BuffDebuffTag bdTag)
    {
        List<Debuff> tmpList = new List<Debuff>();
        foreach (DebuffList debuffList in debuffLists)
        {
            debuffList.AddAllDebuffByTag(bdTag,ref tmpList);
        }
        return tmpList;
    }

    public List<Debuff> GetAllDebuff()
    {
        List<Debuff> tmpList = new List<Debuff>();
        foreach (DebuffList debuffList in debuffLists)
        {
            debuffList.AddAllDebuff(ref tmpList);
        }
        return tmpList;
    }

    //是否有任何增益
    public bool HasAnyBuff()
    {
        // Stops at the first non-empty list; debuffs are not counted.
        foreach (BuffList buffList in buffLists)
        {
            if (buffList.GetCount() != 0)
                return true;
        }
        return false;
    }

    public void UpdateBuffAndDebuff()
    {
        // Compares by reference with the current monster's and player's managers; a manager
        // belonging to neither sends nothing, and the monster check comes first.
        if(BattleRoomFunction.monsterHolder != null && this == BattleRoomFunction.monsterHolder.BuffMng)
        {
            // SendMessage works by method name on the object tagged BuffDebuffWatcher, so that
            // object needs a component with a method of exactly this name.
            GameObject.FindGameObjectWithTag("BuffDebuffWatcher").SendMessage("UpdateMonsterBuffAndDebuff");
        }
        else if(PlayerInfoHolder.gamingPlayer != null && this == PlayerInfoHolder.gamingPlayer.BuffMng)
        {
            GameObject.FindGameObjectWithTag("BuffDebuffWatcher").SendMessage("UpdatePlayerBuffAndDebuff");
        }
    }
}
