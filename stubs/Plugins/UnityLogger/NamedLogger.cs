// The UnityLogger stand-in's ILog: writes "[name] message" through UnityEngine.Debug (Log for Info, LogError
// for Err) when the message is at or above its Level.
namespace UnityLogger
{
    internal sealed class NamedLogger : ILog
    {
        private readonly string _name;

        public NamedLogger(string name)
        {
            _name = name;
        }

        public LogLevel Level { get; set; }

        public void Info(object message)
        {
            if (Level <= LogLevel.Info)
            {
                UnityEngine.Debug.Log("[" + _name + "] " + message);
            }
        }

        public void InfoF(string format, params object[] args)
        {
            Info(string.Format(format, args));
        }

        public void Err(object message)
        {
            if (Level <= LogLevel.Error)
            {
                UnityEngine.Debug.LogError("[" + _name + "] " + message);
            }
        }

        public void ErrF(string format, params object[] args)
        {
            Err(string.Format(format, args));
        }
    }
}
