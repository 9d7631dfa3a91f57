/*
 * Checks sign-in against a local GameServer whose address, from server.Start(0), goes into the
 * environment variable named by Request.ServerSetting for the test's life. StartGame stands for
 * one launch of the game: it resets the engine, points persistentDataPath at a temp folder unique
 * to this test instance, replaces the user data and adds Init. It then steps frames until a user
 * id arrives. Dispose resets the engine, clears the variable, stops the server and deletes the
 * folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using AlsaVo;
using AlsaVo.Server;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class SdkTests : IDisposable
{
    readonly GameServer server = new GameServer();
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "sdk-tests-" + Guid.NewGuid().ToString("N"));

    public SdkTests()
    {
        Environment.SetEnvironmentVariable(Request.ServerSetting, server.Start(0));
    }

    public void Dispose()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable(Request.ServerSetting, null);
        server.Stop();
        Directory.Delete(dataPath, true);
    }

    static void FrameUntil(Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            // The ten-second limit makes a silent server fail the test instead of hanging it.
            Assert.True(clock.Elapsed < TimeSpan.FromSeconds(10), "no answer from the server");
            Engine.Frame();
            Thread.Sleep(1);
        }
    }

    // A start of the game on this device: a fresh engine over the same data folder, and Init signing in.
    void StartGame()
    {
        Engine.Reset();
        Application.persistentDataPath = dataPath;
        User.data = new User.JsonAuth();
        new GameObject("Init").AddComponent<Init>();
        // -1 means not yet signed in, so this waits for the server's answer to set an id.
        FrameUntil(() => User.data.duo_user_id != -1);
    }

    [Fact]
    public void SignInJoinsFirstThenLogsInWithTheKeptIdAndToken()
    {
        StartGame();
        int id = User.duoUserId;
        string token = User.duoToken;
        Assert.NotEqual(-1, id);
        Assert.False(string.IsNullOrEmpty(token));

        StartGame();
        Assert.Equal(id, User.duoUserId);
        Assert.Equal(token, User.duoToken);
        Assert.Equal(id, User.data.duo_user_id);
        // The repeated "/game/user/check" calls are filtered out, so only one join on the first
        // start and one login on the second pass.
        Assert.Equal(new[] { "/game/user/join", "/game/user/login" }, server.Requests.Where(path => path != "/game/user/check"));
    }
}
