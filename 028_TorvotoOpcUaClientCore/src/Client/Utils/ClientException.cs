using System;

namespace Torvoto.Opc.Ua.Client.Utils
{
    /// <summary>
    /// 客户端的已知错误，Message 已是 ExceptionUtil.GetExceptionInfo 的格式
    /// </summary>
    public class ClientException : Exception
    {
        public ClientException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
