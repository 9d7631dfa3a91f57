// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): the signed-in player's interface.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}
