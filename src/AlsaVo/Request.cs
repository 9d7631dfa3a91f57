using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;

namespace AlsaVo
{
  /// <summary>
  /// Posts forms to the game's server. Each post runs on a background task; its Response is handed
  /// to the callback in Update, on the game's frame loop.
  /// </summary>
  public class Request : Singleton<Request>
  {
    /// <summary>
    /// Environment variable: when set (e.g. "http://127.0.0.1:5000"), it replaces the scheme and
    /// host of every request URL; the path stays.
    /// </summary>
    public const string ServerSetting = "ALSAVO_SERVER";

    static readonly HttpClient client = new HttpClient();
    readonly ConcurrentQueue<Action> answered = new ConcurrentQueue<Action>();
    int waiting;

    /// <summary>
    /// True while a post has not yet been answered (an answer is handed to its callback in the
    /// next Update). The game's frames run on simulated time, so whoever drives them can wait
    /// for the server while this holds.
    /// </summary>
    public static bool Busy { get { return Exists && Instance.waiting > Instance.answered.Count; } }

    public void Post(string url, Dictionary<string, string> form, UnityAction<Response> callback)
    {
      string target = Target(url);
      var content = new FormUrlEncodedContent(form);
      waiting++;
      Task.Run(async () =>
      {
        string error = null;
        string text = null;
        try
        {
          using (HttpResponseMessage answer = await client.PostAsync(target, content))
          {
            text = await answer.Content.ReadAsStringAsync();
            if (!answer.IsSuccessStatusCode)
            {
              error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
            }
          }
        }
        catch (Exception e)
        {
          error = e.Message;
        }
        answered.Enqueue(() =>
        {
          if (error != null)
          {
            Debug.LogError("Request " + target + ": " + error);
          }
          callback(new Response(error, text));
        });
      });
    }

    static string Target(string url)
    {
      string server = Environment.GetEnvironmentVariable(ServerSetting);
      if (string.IsNullOrEmpty(server))
      {
        return url;
      }
      return server.TrimEnd('/') + new Uri(url).PathAndQuery;
    }

    void Update()
    {
      while (answered.TryDequeue(out Action deliver))
      {
        waiting--;
        deliver();
      }
    }
  }
}
