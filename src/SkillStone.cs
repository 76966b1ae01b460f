/*
 * Common contract for every skill stone, letting the manager charge, use, cool down and describe
 * knight and mage stones through one type, with EnumTag holding whichever style's enum value
 * identifies the stone.
 */
using System.Collections.Generic;

public abstract class SkillStone
{
    // Public Attributes
    public abstract object EnumTag { get; }
    public abstract int SkillStoneLevel { get; }
    public abstract int MaxChargeLevel { get; }
    public abstract List<float> ChargeReqList { get; }
    public abstract int DefCoolDown { get; }
    public abstract float CurrChargeValue { get; set; }
    public abstract int CurrChargeLevel { get; set; }
    public abstract int CurrCoolDown { get; set; }

    // Methods
    public abstract void SkillStoneFunction();
    public abstract string GetName();
    public abstract string PrintDescription();
}
