/*
 * Installs or uninstalls a Windows service by running sc and net commands through cmd.exe,
 * choosing the service name, executable and product folder from the first argument. Main hides the
 * console and calls InitServiceName to set the shared static fields. ExecuteServiceFuc then acts
 * on the second argument: "install" creates and starts the service and records its install folder,
 * while any other value stops it, deletes it and removes that recorded folder. Install writes
 * InstallFolder.txt and uninstall reads it back, so both runs must resolve the same roaming folder
 * and product name. Each step logs to logPub.txt, and failures are logged rather than thrown.
 */
using System;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;
namespace ServiceInstallation
{
    class Program
    {
        //隐藏启动的窗口
        //0 SW_HIDE 1 SW_SHOWNORMAL 1 SW_NORMAL 2 SW_SHOWMINIMIZED 3 SW_SHOWMAXIMIZED 3 SW_MAXIMIZE
        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// The console handle is passed to ShowWindow with SW_HIDE, so the window is hidden right
        /// after the process starts.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern IntPtr GetConsoleWindow();

        const int SW_HIDE = 0;//隐藏窗口
        const int SW_SHOW = 5;//激活窗口并以当前大小和位置显示。

        /// <summary>
        /// Default name only; InitServiceName overwrites it, together with serviceFileName and
        /// ProductName, before any other step reads them.
        /// </summary>
        static string serviceName = "FSPatchUpdate";//服务名称
        /// <summary>
        /// Holds a full path to an executable in this program's own base directory once
        /// InitServiceName has run.
        /// </summary>
        static string serviceFileName = string.Empty;
        /// <summary>
        /// Base for the log and ServiceInfo folders; the product subfolder is ProductName plus "2",
        /// e.g. "FStudio" gives "FStudio2".
        /// </summary>
        static string roamingPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Torvoto");
        static string ProductName = "FStudio";

        /// <summary>
        /// 启动参数，交由安装程序调用使用
        /// 1、serviceName
        /// 2、[install/其他为uninstall]
        /// </summary>
        static void Main(string[] args)
        {
            // 获取当前控制台窗口的句柄
            var handle = GetConsoleWindow();
            // 隐藏掉
            ShowWindow(handle, SW_HIDE);

            // Both arguments are required. With fewer, the default names are still initialized so
            // the error can be logged, but no service action runs.
            if (args != null && args.Count() > 1)
            {
                // Must run first, because WriteLog and every later step read the static fields it
                // sets.
                InitServiceName(args[0]);
                WriteLog("ServiceInstallation==> args[0]===>" + args[0]);
                WriteRoamingPath();
                WriteLog("ServiceInstallation==> args[1]===>" + args[1]);                

                // Only the exact string "install" installs; any other value, including a
                // misspelling, takes the uninstall path.
                ExecuteServiceFuc(args[1]);
            }
            else
            {
                InitServiceName(serviceName);
                WriteRoamingPath();
                WriteLog("ServiceInstallation==> InitServiceName Parameter Error!");
            }
        }
        /// <summary>
        /// 安装、启动、停止、删除
        /// 需要以管理员身份运行程序
        /// </summary>
        /// <param name="state"></param>
        static void ExecuteServiceFuc(string state)
        {
            if (state == "install")
            {
                InstallMyService();
                // Gives sc create a second to register the service before net start is issued.
                System.Threading.Thread.Sleep(1000);
                //3、启动服务
                StartCmd();
                //4、保存安装路径
                WriteInstallFolderPath();
            }
            else
            {
                //1、停止服务
                StopCmd();
                // sc stop returns without waiting for the service to stop, so this pause gives it
                // time to stop before sc delete.
                System.Threading.Thread.Sleep(1000);
                //2、删除服务
                UnInstallMyService();
                //3、删除文件夹
                UnInstallDeleteDir();
            }
        }

        /// <summary>
        /// 初始化服务名称、服务文件路径和产品名称
        /// </summary>
        static void InitServiceName(string name)
        {
            var exePath = AppDomain.CurrentDomain.BaseDirectory;
            // The comparison is exact and case-sensitive, e.g. "fspatchupdated" falls through to
            // the default branch.
            if (name.Equals("FSPatchUpdateD"))
            {
                serviceName = "FSPatchUpdateD";
                serviceFileName = Path.Combine(exePath, "FSPatchUpdateD.exe");

                ProductName = "FStudio-Development";
            }
            else if (name.Equals("FSPatchUpdateR"))
            {
                serviceName = "FSPatchUpdateR";
                serviceFileName = Path.Combine(exePath, "FSPatchUpdateR.exe");

                ProductName = "FStudio-Release";
            }
            else
            {
                serviceName = "FSPatchUpdate";
                serviceFileName = Path.Combine(exePath, "FSPatchUpdate.exe");

                ProductName = "FStudio";
            }
            WriteLog("ServiceInstallation==> serviceName:" + serviceName);
            WriteLog("ServiceInstallation==> serviceFileName:" + serviceFileName);
            WriteLog("ServiceInstallation==> ProductName:" + ProductName);
            WriteLog("ServiceInstallation==> exePath:" + exePath);
            WriteLog("ServiceInstallation==> roamingPath:" + roamingPath);
        }

        /// <summary>
        /// 安装服务
        /// </summary>
        public static void InstallMyService()
        {
            try
            {
                // sc requires a space after each "=" (binPath= , type= , start= ). The binPath is
                // quoted so an install path containing spaces stays one argument.
                ExecuteCommand($"sc create {serviceName} binPath= \"{serviceFileName}\" type= own start= auto displayname= \"{serviceName}\"");
            }
            catch (Exception e)
            {
                WriteLog("ServiceInstallation==> InstallMyService Exception===>" + e.ToString());
            }
        }

        public static void StartCmd()
        {
            try
            {
                ExecuteCommand($"net start {serviceName}");
            }
            catch (Exception e)
            {
                WriteLog("ServiceInstallation==> StartCmd Exception===>" + e.ToString());
            }
        }

        /// <summary>
        /// 卸载服务
        /// </summary>
        public static void UnInstallMyService()
        {
            try
            {
                ExecuteCommand($"sc delete {serviceName}");
            }
            catch (Exception e)
            {
                WriteLog("ServiceInstallation==> UnInstallMyService Exception===>" + e.ToString());
            }
        }

        public static void UnInstallDeleteDir()
        {
            try
            {
                var applicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // Reads the folder recorded by WriteInstallFolderPath at install time. If the file
                // is missing, ReadAllText throws, the catch logs it, and nothing is deleted.
                var allText = File.ReadAllText(Path.Combine(Path.Combine(roamingPath, $"{ProductName}2", "ServiceInfo"), "InstallFolder.txt"));
                if (Directory.Exists(allText))
                {
                    // Deletion goes ahead only when some immediate subfolder holds the service
                    // executable's file name, e.g. folder X with X\bin\FSPatchUpdate.exe.
                    if (!IsInstallFolder(allText))
                    {
                        WriteLog("ServiceInstallation==> UnInstallDeleteDir Skipped, not an install folder===>" + allText);
                        return;
                    }
                    // The true flag removes all contents recursively. The check that follows logs
                    // success only if the folder is really gone.
                    Directory.Delete(allText, true);
                    if (!Directory.Exists(allText))
                    {
                        WriteLog("ServiceInstallation==> Delete Finished！" + allText);
                    }
                }
            }
            catch (Exception e)
            {
                WriteLog("ServiceInstallation==> UnInstallDeleteDir===>" + e.ToString());
            }
        }

        /// <summary>
        /// 判断目录是否为服务的安装目录（其子目录中包含服务程序）
        /// </summary>
        private static bool IsInstallFolder(string folder)
        {
            var fileName = Path.GetFileName(serviceFileName);
            // Looks exactly one level down, which mirrors the two-parent walk in
            // WriteInstallFolderPath that produced the folder.
            return Directory.GetDirectories(folder).Any(d => File.Exists(Path.Combine(d, fileName)));
        }

        public static void StopCmd()
        {
            try
            {
                ExecuteCommand($"sc stop {serviceName}");
            }
            catch (Exception e)
            {
                WriteLog("ServiceInstallation==> StopCmd Exception===>" + e.ToString());
            }
        }

        static void WriteRoamingPath()
        {
            var systemDirectory = Environment.SystemDirectory;
            WriteLog("ServiceInstallation==> systemDirectory===>" + systemDirectory);
            var parent = Environment.GetEnvironmentVariable("SystemRoot");
            WriteLog("ServiceInstallation==> parent===>" + parent);
            // The file lies in the Windows folder, %SystemRoot% (C:\Windows\PathRoaming.txt); Mono
            // on Linux has no system directory to take the parent of.
            var txt = Path.Combine(parent, "PathRoaming.txt");
            // An existing file is left untouched; otherwise it is created once, holding the
            // roaming application-data path followed by CRLF.
            if (!File.Exists(txt))
            {
                var applicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                try
                {
                    // Writing under %SystemRoot% usually needs administrator rights. A failure is
                    // logged and does not stop the install or uninstall.
                    File.WriteAllText(txt, applicationData + "\r\n", Console.OutputEncoding);
                }
                catch (Exception e)
                {
                    WriteLog("ServiceInstallation==> WriteRoamingPath Exception===>" + e.Message);
                }
            }
        }

        static void WriteInstallFolderPath()
        {
            try
            {
                // Walks two levels up from the executable. For X\bin\FSPatchUpdate.exe the first
                // GetParent gives X\bin and the second gives X, which uninstall later deletes.
                var fullName = Directory.GetParent(Directory.GetParent(serviceFileName).FullName).FullName;
                WriteLog("ServiceInstallation==> WriteInstallFolderPath===>" + fullName);

                var applicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                var serviceInfoPath = Path.Combine(roamingPath, $"{ProductName}2", "ServiceInfo");
                // CreateDirectory also creates missing parents. This is what makes the product
                // folder exist so that WriteLog can append there.
                if (!Directory.Exists(serviceInfoPath))
                {
                    Directory.CreateDirectory(serviceInfoPath);
                }
                // Overwrites any earlier record, so only the latest install folder is remembered.
                File.WriteAllText(Path.Combine(serviceInfoPath, "InstallFolder.txt"), fullName);
            }
            catch (Exception e)
            {
                WriteLog("ServiceInstallation==> WriteInstallFolderPath===>" + e.Message);
            }
        }
        public static void ExecuteCommand(string command)
        {
            using (Process proc = new Process())
            {
                try
                {
                    // cmd /C runs the one command line and then exits, so WaitForExit returns once
                    // sc or net has finished.
                    proc.StartInfo.FileName = "cmd.exe";
                    proc.StartInfo.Verb = "runas";
                    proc.StartInfo.Arguments = "/C " + command;
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.RedirectStandardOutput = true; //输出
                    proc.StartInfo.RedirectStandardError = true; //错误
                    proc.Start();
                    // Standard output is read to the end, then standard error, and only then does
                    // WaitForExit run; the text is logged after the process ends.
                    string output = proc.StandardOutput.ReadToEnd();//输出
                    string error = proc.StandardError.ReadToEnd();
                    proc.WaitForExit();
                    WriteLog("ServiceInstallation==> ExecuteCommand Output===>" + output);
                    // Output is always logged. Non-empty stderr decides whether an error entry or
                    // a finish entry follows.
                    if (!string.IsNullOrEmpty(error))
                    {
                        WriteLog("ServiceInstallation==> ExecuteCommand Error===>" + error);
                    }
                    else
                    {
                        WriteLog("ServiceInstallation==> ExecuteCommand Finish===>" + command);
                    }
                }
                catch (Exception exception)
                {
                    WriteLog("ServiceInstallation==> ExecuteCommand Exception===>" + exception.Message);
                }
            }
        }

        /// <summary>
        /// 写入文件
        /// </summary>
        /// <param name="msg"></param>
        private static void WriteLog(string msg)
        {
            try
            {
                // AppendAllText creates the log file but not its folder. Until the product folder
                // exists, appends throw and the message goes to the console instead.
                string path = Path.Combine(roamingPath, $"{ProductName}2");
                string str = $"{DateTime.Now} :日志信息:{msg}" + "\r\n";
                File.AppendAllText(Path.Combine(path, "logPub.txt"), str);
            }
            catch (Exception e)
            {
                Console.WriteLine("ServiceInstallation==> WriteLog Exception===>" + e.ToString());
            }
        }
    }
}
