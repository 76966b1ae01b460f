/*
 * Forwards a payload notification to RefreshSkillStoneChargeLevel on the SkillStoneWatcher-tagged
 * object; the parameterless overload does nothing.
 */
using UnityEngine;

public class ChargeLevelObserver : Observer
{
    public ChargeLevelObserver()
    {
    }
    public override void Response()
    {

    }
    public override void Response(object o)
    {
        GameObject.FindGameObjectWithTag("SkillStoneWatcher").SendMessage("RefreshSkillStoneChargeLevel", o);
    }
}
