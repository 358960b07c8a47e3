/*
 * Finds, closes and launches local processes by name. Name checks compare Process.ProcessName
 * exactly. StartProcess derives that name from an executable path, starts the executable hidden
 * with semicolon-joined arguments if no such process runs, and otherwise switches to the running
 * one's window.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace AlleBex
{
    public class CommonProcessFunctions
    {
        [DllImport("user32.dll")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        public bool IsProcessExist(string processName)
        {
            Process[] processCollection = Process.GetProcesses();
            bool flag = false;

            // The flag in the loop condition ends the scan at the first match.
            for (int count = 0; count < processCollection.Length && flag == false; count++)
            {
                if (processCollection[count].ProcessName.Equals(processName))
                {
                    flag = true;
                }
            }

            return flag;
        }

        public void CloseProcess(string processName)
        {
            Process[] processCollection = Process.GetProcesses();

            for (int count = 0; count < processCollection.Length; count++)
            {
                if (processCollection[count].ProcessName.Equals(processName))
                {
                    // Each match is only asked to close its main window and is not killed; the
                    // result of that request is not checked.
                    processCollection[count].CloseMainWindow();
                }
            }
        }

        public bool StartProcess(string path, object[] param)
        {
            try
            {
                // Takes the text after the last backslash and drops its final four characters, so
                // C:\a\tool.exe gives tool.
                string fileName = path.Substring(path.LastIndexOf(@"\", StringComparison.Ordinal) + 1, path.Length - path.LastIndexOf(@"\", StringComparison.Ordinal) - 5);

                Process[] mProcess = Process.GetProcessesByName(fileName);
                if (mProcess.Length <= 0) //processflow가 실행중이지 않으면
                {
                    Process startProc = new Process();
                    startProc.StartInfo.FileName = path;
                    startProc.StartInfo.UseShellExecute = false;
                    startProc.StartInfo.CreateNoWindow = true;

                    string parameter = string.Empty;
                    if (param != null && param.Length > 0)
                    {
                        parameter = "";
                        for (int i = 0; i < param.Length; i++)
                        {
                            object obj = param[i];
                            // Each value gets a trailing semicolon, and the last one is trimmed
                            // afterward, so {1, "x"} becomes 1;x.
                            parameter = parameter + obj + ";";
                        }
                        parameter = parameter.TrimEnd(';');
                    }

                    if (!parameter.Equals(string.Empty))
                    {
                        startProc.StartInfo.Arguments = parameter;
                    }
                    return startProc.Start();
                }
                else //processflow가 실행중이면
                {
                    // Only the first matching instance is brought forward, and the method then
                    // returns true without starting anything.
                    IntPtr winHandle = mProcess[0].MainWindowHandle;
                    SwitchToThisWindow(winHandle, true);
                }
            }
            catch (Exception)
            {
                // Any failure is reported as false, for example a path too short for the substring
                // or a failed start.
                return false;
            }
            return true;
        }
    }
}
