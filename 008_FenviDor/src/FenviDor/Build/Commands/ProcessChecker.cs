/*
 * Reports whether any process with a given name is running. When one is found, it first shows the
 * supplied message through the application's message service and then returns true. When none is
 * found, it shows nothing and returns false.
 */
using System.Diagnostics;
using System.Windows;
using FenviDor.Services;

namespace FenviDor.Build.Commands
{
    /// <summary>
    /// 检查相关进程是否存在
    /// </summary>
    public class ProcessChecker
    {
        /// <summary>
        /// 确定指定名称的进程是否存在
        /// </summary>
        /// <param name="processName">需要判断的进程名</param>
        /// <param name="exsitMessage">展示存在时的进程友好提示</param>
        /// <returns></returns>
        public static bool IsProcessExsits(string processName, string exsitMessage)
        {
            // Returns an empty array rather than null when no process matches.
            var process = Process.GetProcessesByName(processName);
            if (process.Length == 0) return false;
            Fs.MessageService.ShowMessage(exsitMessage, null);
            return true;
        }
    }
}
