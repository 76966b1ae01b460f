/*
 * Forwards a payload notification to RefreshSkillStoneCD on the SkillStoneWatcher-tagged object;
 * the parameterless overload does nothing.
 */
using UnityEngine;

public class SkillCDObserver : Observer
{
    public SkillCDObserver()
    {
    }
    public override void Response()
    {

    }

    public override void Response(object o)
    {
        GameObject.FindGameObjectWithTag("SkillStoneWatcher").SendMessage("RefreshSkillStoneCD", o);
    }
}
