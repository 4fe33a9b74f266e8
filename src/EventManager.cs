/*
 * Provides a lazily created, shared event hub that maps each concrete GameEvent type to a
 * multicast delegate. AddListener wraps a typed handler in an untyped one that casts back to T,
 * and keeps the wrapper in delegateLookup so RemoveListener can find the exact delegate to
 * unsubscribe. Raise looks up handlers by the event's runtime type alone, so a listener registered
 * for a base type is not called for a derived event.
 */
using System;
using System.Collections.Generic;

public class GameEvent
{
}

public class EventManager
{
    private static EventManager instance = null;

    public static EventManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EventManager();
            }
            return instance;
        }
    }

    private delegate void EventDelegate(GameEvent e);

    public delegate void EventDelegate<T>(T e) where T : GameEvent;

    private Dictionary<Type, EventDelegate> delegates = new Dictionary<Type, EventDelegate>();
    private Dictionary<Delegate, EventDelegate> delegateLookup = new Dictionary<Delegate, EventDelegate>();

    public void AddListener<T>(EventDelegate<T> del) where T : GameEvent
    {
        // A handler that is already registered is ignored, even under a different T, because the
        // lookup is keyed by the delegate alone.
        if (delegateLookup.ContainsKey(del))
        {
            return;
        }

        EventDelegate internalDelegate = e => del((T) e);
        delegateLookup[del] = internalDelegate;

        EventDelegate currentDel;
        if (delegates.TryGetValue(typeof(T), out currentDel))
        {
            delegates[typeof(T)] = currentDel += internalDelegate;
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
            EventDelegate currentDel;
            if (delegates.TryGetValue(typeof(T), out currentDel))
            {
                currentDel -= internalDelegate;
                // Removing the last handler leaves null, so the type's entry is dropped instead of
                // being stored as null.
                if (currentDel == null)
                {
                    delegates.Remove(typeof(T));
                }
                else
                {
                    delegates[typeof(T)] = currentDel;
                }
            }

            delegateLookup.Remove(del);
        }
    }

    public int DelegateLookupCount
    {
        get
        {
            return delegateLookup.Count;
        }
    }

    public void Raise(GameEvent e)
    {
        EventDelegate del;
        if (delegates.TryGetValue(e.GetType(), out del))
        {
            del.Invoke(e);
        }
    }
}
