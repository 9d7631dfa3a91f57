// Stand-in for the Facebook SDK and its example menu: there is never an app link; menu buttons are pressed through ConsoleBase.Press.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
    }

    internal class NoAppLinkResult : IAppLinkResult
    {
        public string Error { get { return null; } }
        public string RawResult { get { return "no app link"; } }
        public string Url { get { return null; } }
    }

    public static class Constants
    {
        /// <summary>
        /// Always true here, whatever the platform; the SDK's Constants.IsMobile reports whether
        /// the game runs on a mobile platform.
        /// </summary>
        public static bool IsMobile { get { return true; } }
    }

    public static class FB
    {
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            callback(new NoAppLinkResult());
        }

        public static class Mobile
        {
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback)
            {
                callback(new NoAppLinkResult());
            }
        }
    }
}

namespace Facebook.Unity.Example
{
    public abstract class ConsoleBase : MonoBehaviour
    {
        private static HashSet<string> pressed = new HashSet<string>();
        private static HashSet<string> pressing = new HashSet<string>();

        // Presses a menu button: the next GetGui call's Button(label) returns true once.
        public static void Press(string label)
        {
            pressed.Add(label);
        }

        protected bool Button(string label)
        {
            // Nothing is drawn here. It is true only for a label passed to Press before this
            // frame's DrawGui, and only on its first call, whereas the SDK's example menu returns
            // the click of a button drawn on screen.
            return pressing.Remove(label);
        }

        protected void DrawGui()
        {
            pressing = pressed;
            pressed = new HashSet<string>();
            GetGui();
        }

        protected abstract void GetGui();
    }

    public abstract class MenuBase : ConsoleBase
    {
        // The menu is drawn once per frame.
        protected virtual void Update()
        {
            DrawGui();
        }

        protected void HandleResult(IResult result)
        {
            if (result == null) Debug.Log("Facebook: Null Response");
            else if (!string.IsNullOrEmpty(result.Error)) Debug.Log("Facebook: Error Response: " + result.Error);
            else Debug.Log("Facebook: Success Response: " + result.RawResult);
        }
    }
}
