/*
 * Holds observers and calls Response on each, in the order they were added, with or without an
 * argument.
 */
using System.Collections.Generic;

public class Subject
{
    private List<Observer> observerList;

    public Subject()
    {
        this.observerList = new List<Observer>();
    }

    public void AddObserver(Observer obs)
    {
        this.observerList.Add(obs);
    }

    public void RemoveObserver(Observer obs)
    {
        this.observerList.Remove(obs);
    }

    public void NotifyAllObservers()
    {
        // An observer added twice is called twice, and adding or removing observers from inside
        // Response makes the List throw mid-loop.
        foreach (Observer obs in this.observerList)
        {
            obs.Response();
        }
    }

    public void NotifyAllObservers(object o)
    {
        foreach (Observer obs in this.observerList)
        {
            obs.Response(o);
        }
    }
}
