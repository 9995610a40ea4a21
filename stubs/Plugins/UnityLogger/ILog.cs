// Stand-in for the UnityLogger plug-in's UnityLogger.ILog: a named logger (see LogManager).
namespace UnityLogger
{
    public interface ILog
    {
        LogLevel Level { get; set; }

        void Info(object message);

        void InfoF(string format, params object[] args);

        void Err(object message);

        void ErrF(string format, params object[] args);
    }
}
