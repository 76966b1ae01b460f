/*
 * Forwards a payload notification to RefreshSkillStoneChargeValue on the SkillStoneWatcher-tagged
 * object; the parameterless overload does nothing.
 */
using UnityEngine;

public class ChargeValueObserver : Observer
{
    public ChargeValueObserver()
    {
    }
    public override void Response()
    {

    }
    public override void Response(object o)
    {
        GameObject.FindGameObjectWithTag("SkillStoneWatcher").SendMessage("RefreshSkillStoneChargeValue", o);
    }
}
