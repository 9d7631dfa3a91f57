// Stand-in for the SDK's remote log stream (AlsaVo.Kinesis): each record is written to the engine's log instead of being sent.
using UnityEngine;

namespace AlsaVo
{
    public static class Kinesis
    {
        public enum LogType
        {
            info,
            error,
        }

        public class LogBase
        {
            public int code;
            public string title;
            public string message;
            public LogType type;

            public LogBase(int code, string title, string message, LogType type)
            {
                this.code = code;
                this.title = title;
                this.message = message;
                this.type = type;
            }
        }

        public static void PutLog(LogBase log)
        {
            Debug.Log($"Kinesis {log.type} {log.code} {log.title}: {log.message}");
        }
    }
}
