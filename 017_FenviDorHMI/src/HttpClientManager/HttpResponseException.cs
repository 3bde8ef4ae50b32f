/*
 * Exception carrying a numeric code and a message; the base message joins them, so code 500 with
 * "Timeout" reads "Timeout，异常码是：500".
 */
using System;

namespace FenviDor.Hmi.HttpClientManager
{
    [Serializable]
    public class HttpResponseException:Exception
    {
        public int Code { get; set; }

        /// <summary>
        /// Hides Exception.Message, so through this type it returns the bare message without the
        /// code.
        /// </summary>
        public string Message { get; set; }

        public HttpResponseException(int code, string message)
            : base(string.Format("{0}，异常码是：{1}", message, code))
        {
            this.Code = code;
            this.Message = message;
        }

        #region 构造函数

        protected HttpResponseException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
