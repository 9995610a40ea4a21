// Stand-in for the UnityLogger plug-in's UnityLogger.LogLevel: the least severe message a logger writes.
// The default (Info) writes everything.
namespace UnityLogger
{
    public enum LogLevel
    {
        Info,
        Error,
        Off
    }
}
