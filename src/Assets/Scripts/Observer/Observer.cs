/*
 * Base for the battle and map observers, which are notified either with or without a payload.
 */
using UnityEngine;

public abstract class Observer
{
    public abstract void Response();
    public abstract void Response(object o);
}
