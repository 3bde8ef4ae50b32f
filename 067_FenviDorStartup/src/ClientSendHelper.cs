/*
 * Writes a status message to a file under the current user's application-data folder, replacing
 * whatever the file held before; any failure is logged and swallowed rather than thrown.
 */
using System;
using System.IO;
using System.ServiceProcess;
using FenviDor;
using ICSharpCode.Core;

namespace FenviDor.Startup
{
    public class ClientSendHelper
    {
  

        public static void WriteFSUpdateState(string message)
        {
            try
            {
                string dictroy;
                string strPath;
                string ApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // The folder is not created here, so if it is missing the write throws, the
                // exception is caught and the message is lost.
                dictroy = Path.Combine(ApplicationData, FsConstants.CompanyName + "\\" + FsConstants.ProductName + "2");
                strPath = Path.Combine(dictroy, "FSUpdateInfo.txt");
                System.IO.File.WriteAllText(strPath, message);
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so callers get no sign that the write failed.
                LoggingService.Error("SendMessage Exception===>" + ex.Message);
            }
        }

     
    }
}
