/*
 * Logs an AGL4 error code with its message text and the calling function's name; if AGL4 cannot
 * supply the message, nothing is logged.
 */
using Accon.AGLink;
using ICSharpCode.Core;

namespace FenviDor.Hmi.DeviceTag.SiemensTagImport
{
    public class ErrorHelper
    {
        public static void ShowError(int errorCode, string functionName)
        {
            string errorMsg;
            if (AGL4.GetErrorMsg(errorCode, out errorMsg) != 0)
                return;
            LoggingService.Error((object)string.Format("解析错误 {0} ({1}) in {2}", (object)errorCode, (object)errorMsg, (object)functionName));
        }
    }
}
