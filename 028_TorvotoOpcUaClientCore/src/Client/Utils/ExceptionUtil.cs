using Newtonsoft.Json;

namespace Torvoto.Opc.Ua.Client.Utils
{
    public static class ExceptionUtil
    {
        /// <summary>
        /// 错误信息：JSON 对象 {"Code": 错误码, "Message": 说明}，与正常结果一样打印到标准输出
        /// </summary>
        public static string GetExceptionInfo(string code, string message)
        {
            return JsonConvert.SerializeObject(new { Code = code, Message = message });
        }
    }
}
