/*
 * Keeps a single scene-persistent registry that maps string event names to multicast handlers and
 * runs them on request. The first read of Instance builds a GameObject with this component and
 * registers it through InstanceInit. After OnDisable has run, Instance returns null, so callers
 * must handle null. Handlers are added or removed per name, and RemoveEvent drops a name entirely.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObserverManager : MonoBehaviour
{
    public delegate void EventHandler(string eventName, Component eventPoster = null);

    static ObserverManager instance;
    static bool isHasBeenDestroy;
    public static ObserverManager Instance
    {
        get
        {
            // OnDisable sets this static flag and nothing here clears it, so no replacement
            // manager is ever created.
            if (isHasBeenDestroy) return null;

            if (instance == null)
            {
                GameObject newManager = new GameObject("ObserverManager", typeof(ObserverManager));
                ObserverManager component = newManager.GetComponent<ObserverManager>();
                // InstanceInit assigns the static instance, so later reads return it directly.
                component.InstanceInit();
                return component;
            }
            return instance;
        }
    }

    public void InstanceInit()
    {
        // A later copy destroys its own GameObject, leaving the first registered manager in place.
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private Dictionary<string, EventHandler> eventHandlerDic = new Dictionary<string, EventHandler>();
    public void AddListener(string eventName, EventHandler handlingEvent)
    {
        if (!eventHandlerDic.ContainsKey(eventName))
        {
            // Seeding each name with the empty handler keeps the stored delegate non-null even
            // after every added handler is removed, so EventPost can invoke it without a null
            // check.
            eventHandlerDic.Add(eventName, DefaultEventHandler);

            eventHandlerDic[eventName] += handlingEvent;
        }
        else
        {
            eventHandlerDic[eventName] += handlingEvent;
        }
    }

    private void DefaultEventHandler(string eventName, Component eventPoster = null)
    {

    }

    public void RemoveListener(string eventName, EventHandler handlingEvent)
    {
        if (!eventHandlerDic.ContainsKey(eventName)) return;

        // The name's entry is kept even when its last added handler is removed; RemoveEvent
        // deletes it.
        if (handlingEvent != null)
            eventHandlerDic[eventName] -= handlingEvent;
    }

    public void EventPost(string eventName, Component eventPoster = null)
    {
        if (!eventHandlerDic.ContainsKey(eventName)) return;

        // Handlers run in the order they were added, after the empty default; an exception in one
        // stops the rest.
        eventHandlerDic[eventName](eventName, eventPoster);
    }

    public void RemoveEvent(string eventName)
    {
        if (!eventHandlerDic.ContainsKey(eventName)) return;

        // A later AddListener for this name starts again from the empty default.
        eventHandlerDic.Remove(eventName);
    }

    private void OnDisable()
    {
        eventHandlerDic.Clear();
        isHasBeenDestroy = true;
    }

    /// <summary>
    /// 인스펙터에서 이벤트 포스트.
    /// </summary>
    /// <param name="eventName"></param>
    public void EventPostFromInspector(string eventName)
    {
        EventPost(eventName, null);
    }
}
