/*
 * Acts as an event bus keyed by int ids. Listeners register an EventData that pairs a GameObject
 * with a callback. EventPost then calls, in registration order, each callback whose GameObject is
 * active in the hierarchy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EventManager : MonoBehaviour
{
    private Dictionary<int, List<EventData>> eventDic = new Dictionary<int, List<EventData>>();

    private static EventManager instance;
    public static EventManager Instance
    {
        get
        {
            if (instance == null)
            {
                // If Awake has not set the instance yet, it is found by the GameObject name; with
                // no such object, GetComponent is called on null and throws.
                instance = GameObject.Find("EventManager").GetComponent<EventManager>();
            }

            return instance;
        }
    }

    private void Awake()
    {
        if (instance != null)
        {
            DestroyImmediate(this);
            return;
        }

        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public void AddListener(int eventId, EventData eventData)
    {
        if (eventDic.ContainsKey(eventId))
        {
            // EventData does not override Equals, so only the same instance counts as a duplicate;
            // RemoveListner likewise needs the very instance that was added.
            if (eventDic[eventId].Contains(eventData)) return;
            eventDic[eventId].Add(eventData);
        }
        else
        {
            eventDic.Add(eventId, new List<EventData>());
            eventDic[eventId].Add(eventData);
        }
    }

    public void RemoveListner(int eventId, EventData eventData)
    {
        if (!eventDic.ContainsKey(eventId)) return;
        if (!eventDic[eventId].Contains(eventData)) return;

        eventDic[eventId].Remove(eventData);
    }

    public void EventPost(int eventId, Component poster)
    {
        if (!eventDic.ContainsKey(eventId)) return;
        if (eventDic[eventId].Count < 1) return;

        // Count is re-read on every pass, so a listener added during a post is also called in that
        // post.
        for (int i = 0; i < eventDic[eventId].Count; i++)
        {
            EventData eventData = eventDic[eventId][i];
            // Listeners whose object is inactive or destroyed stay registered but are skipped;
            // Unity's null check is true for destroyed objects.
            if (eventData.eventListner != null && eventData.eventListner.activeInHierarchy)
            {
                eventData.unityAction(poster);
            }
        }

    }

    public void EventPost(int eventId)
    {
        // Listeners receive null as the poster.
        EventPost(eventId, null);
    }
}

public class EventData
{
    public GameObject eventListner;
    public UnityAction<Component> unityAction;

    public EventData(GameObject listener, UnityAction<Component> action)
    {
        eventListner = listener;
        unityAction = action;
    }
}
