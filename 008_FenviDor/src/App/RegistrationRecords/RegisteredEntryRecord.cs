/*
 * Entry record over ProxyBase<EntryItem> whose parameterless constructor hands the new instance to
 * YHXjKY14osVsldXEmEIh before returning it to the caller.
 */
using System.Runtime.CompilerServices;

namespace App.RegistrationRecords
{
    /// <summary>
    /// 表示已登记的条目。
    /// </summary>
    internal partial class RegisteredEntryRecord : ProxyBase<EntryItem>
    {
        #region 构造方法 Constructor Method

        /// <summary>
        /// 初始化这个类的新实例。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegisteredEntryRecord()
        {
            YHXjKY14osVsldXEmEIh(this);
        }
        #endregion
    }
}
