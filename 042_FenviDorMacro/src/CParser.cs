/*
 * Splits the comma-separated parameter string of an input-hint example into its parts.
 */
using System;
using Torvoto.Annotations;

namespace FenviDor.Macro
{
    public static class CParser
    {
        #region 输入提示函数过滤部分

        /// <summary>
        /// 输入提示控件的例子字段中的参数列表
        /// </summary>
        /// <param name="parameters">逗号分隔的参数字符串</param>
        /// <returns>参数列表</returns>
        public static string[] GetParameters(string parameters)
        {
            // Empty input gives an empty array instead of the single empty element Split would
            // return; parts are not trimmed, so "a, b" yields "a" and " b".
            if (parameters.IsNullOrEmpty())
                return new string[0];

            return parameters.Split(',');
        }

        #endregion //输入提示函数过滤部分
    }
}
