// Stand-in for the maker's SDK (CDLAB): the GIS part's logger, writing through the SDK's common log.
using System;

namespace CDLAB.WinCan.SDK.GIS.Logging
{
    public interface ILogger
    {
        void Info(string message);
        void Error(string message);
        void Exception(Exception exception, string message);
    }

    public class Logger : ILogger
    {
        private readonly Core.Logs.ILogger _log;

        private Logger(Core.Logs.ILogger log) { _log = log; }

        public static ILogger Get<T>() => new Logger(Core.Logs.Logger.Get<T>(Core.Logs.VXComponent.GIS));

        public void Info(string message) => _log.Info(message);

        public void Error(string message) => _log.Error(message);

        public void Exception(Exception exception, string message) => _log.Exception(exception, message);
    }
}
