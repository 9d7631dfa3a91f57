// Stand-in for Firebase Messaging: the two event-args types User.cs names (it reads none of their members).
using System;

namespace Firebase.Messaging
{
    public class TokenReceivedEventArgs : EventArgs
    {
    }

    public class MessageReceivedEventArgs : EventArgs
    {
    }
}
