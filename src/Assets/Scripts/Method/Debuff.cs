/*
 * Holds one debuff's value, its length in rounds, its end round and an optional tag. Unlike Buff,
 * its values are read-only after construction, except that the end round can be moved.
 */
using UnityEngine;
using static TinyLightEnum;

public class Debuff
{
    private float value;
    private int duration;
    private int debuffEndRoundNum;
    private BuffDebuffTag tag;

    public float Value
    {
        get { return this.value; }
    }
    public int Duration
    {
        get { return this.duration; }
    }
    public int DebuffEndRoundNum
    {
        get { return this.debuffEndRoundNum; }
    }
    public BuffDebuffTag Tag
    {
        get { return this.tag; }
    }

    public Debuff(float debuffValue, int debuffDuration)
    {
        this.value = debuffValue;
        this.duration = debuffDuration;
        // With duration 1 and creation in round 4, the end round is 1 + 4 + 1 = 6.
        this.debuffEndRoundNum = this.duration + BattleRoomFunction.roundCounter.GetRoundNum() + 1;
    }

    public Debuff(float debuffValue, int debuffDuration,BuffDebuffTag debuffTag)
    {
        this.value = debuffValue;
        this.duration = debuffDuration;
        this.debuffEndRoundNum = this.duration + BattleRoomFunction.roundCounter.GetRoundNum() + 1;
        this.tag = debuffTag;
    }

    public void RefreshDuration()
    {
        this.debuffEndRoundNum = this.duration + BattleRoomFunction.roundCounter.GetRoundNum() + 1;
    }

    public void Extend(int extendedRoundNumber)
    {
        this.debuffEndRoundNum += extendedRoundNumber;
    }

    public void Shorten(int shortenedRoundNumber)
    {
        // Shorten can move the end round to or below the current round, and then the next refresh
        // of its list drops the debuff.
        this.debuffEndRoundNum -= shortenedRoundNumber;
    }
}
