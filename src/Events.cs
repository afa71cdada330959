/*
 * Type-keyed event bus reached through a lazily created singleton. AddListener wraps each typed
 * callback in an untyped one and records the pair, so RemoveListener can later take the same
 * wrapper back out of the per-type multicast chain. Raise looks up the chain by the event's exact
 * runtime type and invokes every wrapper in it. Each wrapper casts the event back to the type its
 * listener expects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Events
{
    private delegate void EventDelegate(GameEvent e);
    public delegate void EventDelegate<T>(T e) where T : GameEvent;

    /// <summary>
    /// One combined multicast wrapper per exact event type; an entry exists only while at least one
    /// listener is registered for that type.
    /// </summary>
    private Dictionary<Type, EventDelegate> delegates = new Dictionary<Type, EventDelegate>();
    /// <summary>
    /// Keyed by the caller's delegate, so a duplicate AddListener is ignored and RemoveListener
    /// finds the exact wrapper instance to subtract.
    /// </summary>
    private Dictionary<System.Delegate, EventDelegate> delegateLookup = new Dictionary<System.Delegate, EventDelegate>();

    private static Events instanceInternal = null;

    public static Events Instance
    {
        get
        {
            if (instanceInternal == null)
            {
                instanceInternal = new Events();
            }
            return instanceInternal;
        }
    }

    public void AddListener<T>(EventDelegate<T> del) where T : GameEvent
    {
        // Early-out if we've already registered this delegate
        if (delegateLookup.ContainsKey(del))
            return;

        // Create a new non-generic delegate which calls our generic one.
        // This is the delegate we actually invoke.
        EventDelegate internalDelegate = (e) => del((T)e);
        delegateLookup[del] = internalDelegate;

        EventDelegate tempDel;
        if (delegates.TryGetValue(typeof(T), out tempDel))
        {
            // Delegates are immutable, so += yields a new combined delegate that must be stored
            // back into the dictionary.
            delegates[typeof(T)] = tempDel += internalDelegate;
        }
        else
        {
            delegates[typeof(T)] = internalDelegate;
        }
    }

    public void RemoveListener<T>(EventDelegate<T> del) where T : GameEvent
    {
        EventDelegate internalDelegate;
        if (delegateLookup.TryGetValue(del, out internalDelegate))
        {
            EventDelegate tempDel;
            if (delegates.TryGetValue(typeof(T), out tempDel))
            {
                tempDel -= internalDelegate;
                // Removing the last wrapper leaves null; the entry is dropped so Raise never finds
                // a null chain.
                if (tempDel == null)
                {
                    delegates.Remove(typeof(T));
                }
                else
                {
                    delegates[typeof(T)] = tempDel;
                }
            }

            delegateLookup.Remove(del);
        }
    }

    public void Raise(GameEvent e)
    {
        EventDelegate del;
        // Exact-type match: a listener added for a base event type is not called for a derived
        // event, and an event with no listeners does nothing.
        if (delegates.TryGetValue(e.GetType(), out del))
        {
            del.Invoke(e);
        }
    }
}
