// Stand-in for the UnityLogger plug-in's UnityLogger.LogManager: one logger per name.
using System.Collections.Generic;

namespace UnityLogger
{
    public static class LogManager
    {
        private static readonly Dictionary<string, ILog> _loggers = new Dictionary<string, ILog>();

        public static ILog GetLogger(string name)
        {
            ILog logger;
            if (!_loggers.TryGetValue(name, out logger))
            {
                logger = new NamedLogger(name);
                _loggers.Add(name, logger);
            }

            return logger;
        }
    }
}
