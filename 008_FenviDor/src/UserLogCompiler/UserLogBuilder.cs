using System;

namespace UserLogCompiler
{
    using FenviDor.Build.Common;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Models;

    /// <summary>
    /// 生成用户等级 日志数据扩展。
    /// </summary>
    internal static class UserLogBuilder
    {
        /// <summary>
        /// 生成用户等级 日志数据扩展。
        /// </summary>
        /// <param name="model">用户等级模型。</param>
        /// <param name="buildContext">生成上下文。</param>
        /// <returns>用户等级 日志数据。</returns>
        public static UserGrdLog BuildUserLog(this object model, object buildContext)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            // Bit 0 is always set, and the level goes into bits 8 and up. For example, level 3
            // gives 1 | 0x300 = 0x301. A level above 0xFFFFFF would lose its high bits to the
            // shift.
            var log = new UserGrdLog { _flag = 1u };
            log._flag |= (uint)(GetLevel(model) << 8);
            // The password is compared with the resolved text of the no-password resource, not
            // with the resource key itself. When they match, Password is left untouched.
            if (IsNotEqual(GetPassword(model), ParseString(GetStringParser(), "${res:HMI.NoPassword}")))
            {
                // A null password is written as an empty string, so Password is never set to null
                // here.
                SetPassword(log, IsNullOrEmpty(GetPassword(model)) ? string.Empty : GetPassword(model));
            }

            return log;
        }

        /// <summary>
        /// 获取用户等级
        /// </summary>
        /// <param name="model">用户等级模型</param>
        /// <returns>用户等级</returns>
        internal static int GetLevel(object model)
        {
            return ((UserLevelModel)model).Level;
        }

        /// <summary>
        /// 获取密码
        /// </summary>
        /// <param name="model">用户等级模型</param>
        /// <returns>密码</returns>
        internal static object GetPassword(object model)
        {
            return ((UserLevelModel)model).Password;
        }

        /// <summary>
        /// 获取String解析对象
        /// </summary>
        /// <returns>String解析对象</returns>
        internal static object GetStringParser()
        {
            return FenviDor.Fs.StringParser;
        }

        /// <summary>
        /// 获取解析后的字符串
        /// </summary>
        /// <param name="parser">String解析对象</param>
        /// <param name="value">字符串</param>
        /// <returns>解析后的字符串</returns>
        internal static object ParseString(object parser, object value)
        {
            return ((Torvoto.Services.IStringParser)parser).Parse((string)value);
        }

        /// <summary>
        /// 判断字符串是否不相等
        /// </summary>
        /// <param name="a">字符串A</param>
        /// <param name="b">字符串B</param>
        /// <returns>布尔值</returns>
        internal static bool IsNotEqual(object a, object b)
        {
            // Two null strings compare as equal, so a null password is treated like the
            // no-password text only if the parser also returns null.
            return (string)a != (string)b;
        }

        /// <summary>
        /// 判断字符串是否为空
        /// </summary>
        /// <param name="value">字符串</param>
        /// <returns>布尔值</returns>
        internal static bool IsNullOrEmpty(object value)
        {
            return string.IsNullOrEmpty((string)value);
        }

        /// <summary>
        /// 设置日志密码
        /// </summary>
        /// <param name="log">日志对象</param>
        /// <param name="password">密码</param>
        internal static void SetPassword(object log, object password)
        {
            ((UserGrdLog)log).Password = (string)password;
        }
    }
}
