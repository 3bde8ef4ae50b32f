using System;
using Torvoto;
using Torvoto.Annotations;

namespace FenviDor.Hmi.TextLibrary
{
    /// <summary>
    /// string table id约束
    /// </summary>
    public static class TextLibraryIdConstraint
    {
        /// <summary>
        /// 检查id是否有效
        /// </summary>
        /// <param name="id">标识id</param>
        /// <returns>true有效，false无效</returns>
        public static bool IsIdValid(Guid id)
        {
            // An id is valid when IsEmpty reports false for it. Whether an item with this id
            // exists is not checked here.
            return !id.IsEmpty();
        }

        /// <summary>
        /// 检验id如果无效抛出异常
        /// </summary>
        /// <param name="id">标识id</param>
        /// <exception cref="InvalidOperationException">id无效抛出异常</exception>
        public static void VerifyId(Guid id)
        {
            if (!IsIdValid(id))
            {
                // This is the form for an id already held as state. CheckIdArgument is the form
                // for caller arguments and throws ArgumentException instead.
                throw new InvalidOperationException("the id for the textItem can not be empty.");
            }
        }

        /// <summary>
        /// id如果无效抛出参数异常
        /// </summary>
        /// <param name="id">标识id</param>
        /// <param name="paramName">参数名称</param>
        /// <exception cref="ArgumentException">id无效抛出参数异常</exception>
        public static void CheckIdArgument(Guid id, [InvokerParameterName] string paramName)
        {
            if (!IsIdValid(id))
            {
                throw new ArgumentException("the id for the textItem can not be empty.", paramName);
            }
        }

        /// <summary>
        /// 检查statusId是否有效
        /// </summary>
        /// <param name="statusId">状态id</param>
        /// <returns>true有效，false无效</returns>
        public static bool IsStatusIdValid(int statusId)
        {
            // Zero counts as a valid status id. Only negative values, from int.MinValue to -1,
            // fail.
            return statusId >= 0;
        }

        /// <summary>
        /// 检验statusId如果无效抛出异常
        /// </summary>
        /// <param name="statusId">状态id</param>
        /// <exception cref="InvalidOperationException">statusId无效抛出异常</exception>
        public static void VerifyStatusId(int statusId)
        {
            if (!IsStatusIdValid(statusId))
            {
                // This message and the one below both describe the same rule: statusId must not be
                // negative.
                throw new InvalidOperationException("the statusId for the textItem can not less than zero.");
            }
        }

        /// <summary>
        /// statusId如果无效抛出参数异常
        /// </summary>
        /// <param name="statusId">状态id</param>
        /// <param name="paramName">参数名称</param>
        /// <exception cref="ArgumentException">id无效抛出参数异常</exception>
        public static void CheckStatusIdArgument(this int statusId, [InvokerParameterName] string paramName)
        {
            if (!IsStatusIdValid(statusId))
            {
                throw new ArgumentException("the statusId for the textItem can not less than zero.", paramName);
            }
        }
    }
}
