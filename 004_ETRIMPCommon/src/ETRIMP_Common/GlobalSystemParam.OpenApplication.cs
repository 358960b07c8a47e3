using System;
using System.Diagnostics;
using System.IO;

namespace ETRIMP_Common
{
    public partial class GlobalSystemParam
    {
        /// <summary>
        /// Starts a program of the suite (or a tool) that stands beside this one, with the start string the
        /// programs check; the name may omit ".exe". The callback, when given, runs after that program has ended. Called by the
        /// integration platform's menu (OpenApplication), declared nowhere in the first commit.
        /// </summary>
        public static void OpenApplication(string appName, Action act)
        {
            string path = Path.IsPathRooted(appName) ? appName : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, appName);
            if (!File.Exists(path) && !path.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) && File.Exists(path + ".exe"))
            {
                path += ".exe";
            }
            // the suite's programs check their start string (SetGlobalParams, then CheckGlobleParamWpf): the platform
            // hands over its global parameters, the mark first (InitGlobalParams), as one argument
            InitGlobalParams();
            Process process = Process.Start(path, "\"" + string.Join(";", GlobalParams) + "\"");
            if (act != null && process != null)
            {
                process.EnableRaisingEvents = true;
                process.Exited += (sender, e) => act();
            }
        }
    }
}
