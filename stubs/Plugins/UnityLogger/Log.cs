// Stand-in for the UnityLogger plug-in's static UnityLogger.Log: the unnamed logger, written through
// UnityEngine.Debug.
namespace UnityLogger
{
    public static class Log
    {
        public static void InfoF(string format, params object[] args)
        {
            UnityEngine.Debug.Log(string.Format(format, args));
        }

        public static void Err(object message)
        {
            UnityEngine.Debug.LogError(message);
        }
    }
}
