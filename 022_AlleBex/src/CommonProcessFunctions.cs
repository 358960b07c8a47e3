/*
 * Finds, closes and launches local processes by name, using System.Diagnostics.Process.
 * StartProcess turns an executable path into a process name. If that process is already running,
 * it brings it to the front through the user32 SwitchToThisWindow import. Otherwise it starts a
 * new windowless process with the parameters joined by semicolons. The class keeps no state, so
 * its methods can be called in any order.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace AlleBex
{
    public class CommonProcessFunctions
    {

        [DllImport("user32.dll")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        public bool IsProcessExist(string processName)
        {
            Boolean result = false;
            bool flag = true;
            while (flag)
            {
                Process[] processList = Process.GetProcesses();
                for (int i = 0; i < processList.Length; i++)
                {
                    Process p = processList[i];
                    // Equals is an ordinal, case-sensitive comparison, and ProcessName carries no
                    // ".exe" extension, so the caller must pass the bare name in the exact case.
                    if (p.ProcessName.Equals(processName))
                    {
                        result = true;
                        break;
                    }

                }
                // The outer loop body always runs once; this break ends it whether or not a match
                // was found.
                break;
            }
            return result;
        }

        public void CloseProcess(string processName)
        {
            bool flag = true;
            while (flag)
            {
                Process[] processList = Process.GetProcesses();
                for (int i = 0; i < processList.Length; i++)
                {
                    Process p = processList[i];
                    if (p.ProcessName.Equals(processName))
                    {
                        // Only the first matching process is asked to close, and CloseMainWindow
                        // just sends a close request to its main window, so the process may keep
                        // running.
                        p.CloseMainWindow();
                        break;
                    }
                }
                break;
            }
        }

        public bool StartProcess(string path, object [] param)
        {
            try
            {
                // Takes the text after the last backslash and drops the last four characters; for
                // "C:\app\tool.exe" the backslash is at index 6, so start is 7 and length is
                // 15-6-5=4, giving "tool".
                string name = path.Substring(path.LastIndexOf(@"\", StringComparison.Ordinal) + 1, path.Length - path.LastIndexOf(@"\", StringComparison.Ordinal) - 5);
                Process[] processStatusList = Process.GetProcessesByName(name);
                IntPtr handle;
                System.Diagnostics.Process currentProcess;
                // A running instance is reused: its first match's window is switched to and true
                // is returned without starting anything.
                if (processStatusList.Length > 0)
                {
                    handle = processStatusList[0].MainWindowHandle;
                    SwitchToThisWindow(handle, true);
                    return true;
                }
                else
                {
                    currentProcess = new Process();
                }
                currentProcess.StartInfo.FileName = path;
                // UseShellExecute must be false for CreateNoWindow to take effect.
                currentProcess.StartInfo.UseShellExecute = false;
                currentProcess.StartInfo.CreateNoWindow = true;
                string arg = string.Empty;
                if (param != null)
                {
                    if (param.Length > 0)
                    {
                        for (int i = 0; i < param.Length; i++)
                        {
                            Object o = param[i];
                            arg += o + ";";
                        }
                    }
                }
                // For param {"a", 5} the loop builds "a;5;" and this trims it to "a;5"; a null or
                // empty array leaves Arguments unset.
                arg = arg.TrimEnd(';');
                if (arg != "" && arg !=null)
                {
                    currentProcess.StartInfo.Arguments = arg;
                }
                if (currentProcess.Start())
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception)
            {
                // Any failure, including a path too short for the Substring call, is reported as
                // false rather than thrown.
                return false;

            }
        }
    }
}
