/*
 * Writes the collected export model through a separate console program. The handler is serialized
 * to JSON in the public temp folder, and ExportDwgConsoleWrapper is started with the target format
 * and that file's path. The process runs hidden and its standard output is logged line by line.
 * Write returns without waiting for the process to finish.
 */
using System.IO;
using Newtonsoft.Json;
using CDLAB.Core.LOGIC;
using CDLAB.Core.Logs;
using System.Diagnostics;

namespace PeldeVex.Features.ExportDWG
{
    public class ExportHandler: ExportDwgModels.ExportHandler
    {
        /// <summary>
        /// Each write reuses this one file name, so a later export overwrites the JSON of an
        /// earlier one.
        /// </summary>
        private const string exportDwgJsonFileName = "exportdwg.json";
        private static Logger logger = Logger.Get<ExportHandler>(VXComponent.ExportDwgFeature);

        public ExportHandler(string filename) : base(filename)
        {
        }
        public void WriteDxf()
        {
            Write("dxf");
        }
        public void WriteDwg()
        {
            Write("dwg");
        }
        private void Write(string fileType)
        {
            // The folder is created first so that WriteAllText does not fail when it is missing;
            // the call does nothing if the folder already exists.
            Directory.CreateDirectory(VxPathsProvider.GetPublicTempFolderPath());
            string exportDwgJsonFullFilename = Path.Combine(VxPathsProvider.GetPublicTempFolderPath(), exportDwgJsonFileName);
            File.WriteAllText(exportDwgJsonFullFilename, JsonConvert.SerializeObject(this));

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.Arguments = fileType + " " + exportDwgJsonFullFilename;
            startInfo.FileName = "ExportDwgConsoleWrapper";
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.RedirectStandardOutput = true;
            logger.Info("Executing export to " + fileType);
            var process = Process.Start(startInfo);
            process.OutputDataReceived += (_, e) => { logger.Debug("ExportDxf: " + e.Data);  };
            process.BeginOutputReadLine();
        }

    }

}
