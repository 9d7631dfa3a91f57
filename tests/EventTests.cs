/*
 * Checks how EventManager delivers posted event ids. Listen registers one callback per name and id
 * on a listener GameObject, and each callback appends its name to a list, so the assertions
 * compare names heard and their order. Each test resets the engine and adds a fresh manager. The
 * first test checks active state; the second checks that one post reaches listeners registered
 * under differently named constants.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class EventTests
{
    /// <summary>
    /// The returned list starts empty and fills only when later posts run the callbacks, one entry
    /// per delivery; the poster argument is ignored.
    /// </summary>
    static List<string> Listen(EventManager manager, GameObject listener, params (string name, int id)[] names)
    {
        var heard = new List<string>();
        foreach (var (name, id) in names)
        {
            // Each pair gets its own EventData bound to the same listener, whose active state
            // decides delivery in the first test.
            manager.AddListener(id, new EventData(listener, poster => heard.Add(name)));
        }
        return heard;
    }

    [Fact]
    public void PostReachesActiveListenersAndSkipsInactiveOnes()
    {
        Engine.Reset();
        var manager = new GameObject("EventManager").AddComponent<EventManager>();
        var active = new GameObject("active");
        var inactive = new GameObject("inactive");
        var heardActive = Listen(manager, active, ("coin", ConstValue.EventCoinChanged));
        var heardInactive = Listen(manager, inactive, ("coin", ConstValue.EventCoinChanged));
        inactive.SetActive(false);

        // Posts through the static Instance, which the test expects to be the component just
        // added.
        EventManager.Instance.EventPost(ConstValue.EventCoinChanged);

        // Exactly one delivery, and none to the inactive object, even though both registered for
        // the same id.
        Assert.Single(heardActive);
        Assert.Empty(heardInactive);
    }

    [Fact]
    public void OneMomentMeetsItsListenersUnderEveryName()
    {
        Engine.Reset();
        var manager = new GameObject("EventManager").AddComponent<EventManager>();
        var listener = new GameObject("listener");
        var start = Listen(manager, listener,
            ("EVENT_TYPE", EVENT_TYPE.StartGame), ("EventName", EventName.GAME_START),
            ("EventType", EventType.Event_Tank_StartGame), ("IngameStart", GameEvent.IngameStart),
            ("INIT_INGAME", GameEvent.INIT_INGAME), ("EventCode", ConstValue.EventCode.StartGame),
            ("ConstValue", ConstValue.EventInGameStart));
        var kill = Listen(manager, listener,
            ("Killed", EVENT_TYPE.Killed), ("ENEMY_DESTROY", EventName.ENEMY_DESTROY));
        var end = Listen(manager, listener,
            ("EndGame", EVENT_TYPE.EndGame), ("SuddenGameOver", EVENT_TYPE.SuddenGameOver));

        manager.EventPost(EventNumber.GameStart);
        // All seven start names must fire from the single GameStart post; the kill and end lists
        // prove nothing else was reached.
        Assert.Equal(7, start.Count);
        Assert.Empty(kill);
        Assert.Empty(end);

        manager.EventPost(GameEvent.STAGE_PROGRESS_UP);
        manager.EventPost(EventType.Event_OnZombieDie);
        // Each of the two posts reaches both kill listeners, in their registration order, so four
        // entries.
        Assert.Equal(new[] { "Killed", "ENEMY_DESTROY", "Killed", "ENEMY_DESTROY" }, kill);

        // A tank death ends the run for the score once; only a quit is a sudden game over.
        manager.EventPost(EventName.GAME_END_DAMAGED_BY_TRIGGER);
        manager.EventPost(EventName.GAME_END);
        // Of two end posts, only EndGame is heard, once; SuddenGameOver is never heard.
        Assert.Equal(new[] { "EndGame" }, end);
    }
}
