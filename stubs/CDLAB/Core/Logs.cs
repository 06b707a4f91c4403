// Stand-in for the maker's SDK (CDLAB): logging; every entry is appended to a log file under the documents root.
using System;
using System.IO;

namespace CDLAB.Core.Logs
{
    public enum VXComponent
    {
        CONFIGURATION, ExportDwgFeature, GIS, MAP, MAPVX, Map, MapWinCanVX, PLUGIN, PeldeVex, UI,
        ValvaRiaMap, ValvaRiaStart, WinCanMap, WinCanMapVX
    }

    public interface ILogger
    {
        void Debug(string message, params object[] args);
        void Info(string message, params object[] args);
        void Warning(string message, params object[] args);
        void Error(string message, params object[] args);
        void Exception(Exception exception, string message, params object[] args);
    }

    public class Logger : ILogger
    {
        private static readonly object fileLock = new object();
        private readonly string name;
        private readonly VXComponent component;

        private Logger(string name, VXComponent component)
        {
            this.name = name;
            this.component = component;
        }

        public static string LogFilePath => Path.Combine(VXRootPathsProvider.DocumentsRootPath, "Logs", "PeldeVex.log");

        public static Logger Get<T>(VXComponent component = VXComponent.WinCanMap) => new Logger(typeof(T).Name, component);

        public static Logger Get(string name, VXComponent component = VXComponent.WinCanMap) => new Logger(name, component);

        public void Debug(string message, params object[] args) => Write("DEBUG", message, args);

        public void Info(string message, params object[] args) => Write("INFO", message, args);

        public void Warning(string message, params object[] args) => Write("WARN", message, args);

        public void Error(string message, params object[] args) => Write("ERROR", message, args);

        public void Exception(Exception exception, string message, params object[] args) => Write("ERROR", message + Environment.NewLine + exception, args);

        internal static void Append(string line)
        {
            try
            {
                lock (fileLock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));
                    File.AppendAllText(LogFilePath, line + Environment.NewLine);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        private void Write(string level, string message, object[] args)
        {
            var text = args == null || args.Length == 0 ? message : string.Format(message, args);
            Append($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} [{component}] {name}: {text}");
        }
    }
}

namespace CDLAB.Core
{
    public static class clsCore
    {
        public enum enmClassTypes
        {
            HttpProxy, VX
        }
    }

    public static class clsLogging
    {
        public enum enmMsgTypes
        {
            Dbg_Info, Debug, Stndrd
        }

        public static int GetPrivateLogSetting(string className, string setting) => 0;

        public static void WriteForcedMsg(enmMsgTypes type, string className, string method, string message)
        {
            Logs.Logger.Append($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {type} {className}.{method}: {message}");
        }

        public static void WriteForcedMsg(enmMsgTypes type, clsCore.enmClassTypes classType, string className, string method, string message)
        {
            WriteForcedMsg(type, className, method, $"[{classType}] {message}");
        }

        public static void WriteException(clsCore.enmClassTypes classType, string className, string method, string message, Exception exception)
        {
            WriteForcedMsg(enmMsgTypes.Stndrd, classType, className, method, message + Environment.NewLine + exception);
        }
    }
}
