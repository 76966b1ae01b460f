/*
 * Holds one buff's value, its length in rounds, the round at which it ends and an optional tag;
 * the end round is taken from the battle round counter when the buff is built or refreshed.
 */
using UnityEngine;
using static TinyLightEnum;

public class Buff
{
    private float value;
    private int duration;
    private int buffEndRoundNum;
    private BuffDebuffTag tag;

    public float Value
    {
        get { return value; }
        set { this.value = value; }
    }
    public int Duration
    {
        get { return duration; }
        // Setting Duration leaves the end round unchanged until RefreshDuration is called.
        set { this.duration = value; }
    }
    public int BuffEndRoundNum
    {
        get { return this.buffEndRoundNum; }
        set { this.buffEndRoundNum = value; }
    }

    public BuffDebuffTag Tag
    {
        get { return this.tag; }
    }

    public Buff(float buffValue,int buffDuration)
    {
        this.value = buffValue;
        this.duration = buffDuration;
        // The end round is duration plus current round plus one, so a 2-round buff made in round 3
        // ends at round 6.
        this.buffEndRoundNum = this.duration + BattleRoomFunction.roundCounter.GetRoundNum() + 1;
    }

    public Buff(float buffValue, int buffDuration,BuffDebuffTag buffTag)
    {
        this.value = buffValue;
        this.duration = buffDuration;
        this.buffEndRoundNum = this.duration + BattleRoomFunction.roundCounter.GetRoundNum() + 1;
        this.tag = buffTag;
    }

    public void RefreshDuration()
    {
        this.buffEndRoundNum = this.duration + BattleRoomFunction.roundCounter.GetRoundNum() + 1;
    }

    public void Extend(int extendedRoundNumber)
    {
        this.buffEndRoundNum += extendedRoundNumber;
    }
}
