using System;
using System.IO;
using GamePlayer;
using UnityEngine;

// The tests that start the game through the player: each test has a fresh data folder (a new device),
// and the player is stopped and the folder removed after it.
public abstract class PlayerTest : IDisposable
{
    protected static readonly string[] ToMain = { "wait 2", "click playButton", "wait 3" };

    protected readonly string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected Player player = new Player { Out = _ => { } };

    /// <summary>The game ends and starts again on the same data folder.</summary>
    protected void Restart()
    {
        player.Stop();
        player = new Player { Out = _ => { }, RealMsPerFrame = player.RealMsPerFrame };
        player.Start(dir);
    }

    public virtual void Dispose()
    {
        player.Stop();
        Engine.Reset();
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }
}
