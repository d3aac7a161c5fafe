using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Autodesk.Ace.AceMigrationUtil
{
    /// <summary>Runs the database wrapper program, whose exit code is its answer.</summary>
    public static class DBWrapperProcess
    {
        /// <summary>
        /// The wrapper is the program that the environment variable ACE_DBWRAPPER names, else
        /// DbWrapper.exe beside this assembly.
        /// </summary>
        public static string WrapperPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("ACE_DBWRAPPER");
                return string.IsNullOrEmpty(path) ? Path.Combine(Path.GetDirectoryName(new Uri(typeof(DBWrapperProcess).Assembly.CodeBase).LocalPath), "DbWrapper.exe") : path;
            }
        }

        /// <summary>
        /// The command line's fields are joined by two spaces; each reaches the wrapper as one
        /// argument, spaces and all. True when the wrapper exits with 0.
        /// </summary>
        public static bool ExecDBMerge(string cmdLine)
        {
            string[] fields = cmdLine.Split(new[] { "  " }, StringSplitOptions.None);
            ProcessStartInfo startInfo = new ProcessStartInfo(WrapperPath, string.Join(" ", fields.Select(f => "\"" + f.Replace("\"", "\\\"") + "\"")));
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            using (Process process = Process.Start(startInfo))
            {
                process.WaitForExit();
                return process.ExitCode == 0;
            }
        }
    }
}
