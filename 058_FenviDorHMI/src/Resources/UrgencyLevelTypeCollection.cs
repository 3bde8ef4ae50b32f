/*
 * Supplies the alarm urgency levels as a CSLA name/value list. Fetch goes through the data portal,
 * which runs the private DataPortal_Fetch to add the high, normal and low levels, each with its
 * localized name.
 */
namespace FenviDor.HMI.Resources
{
    using Csla;
    using ICSharpCode.Core;
    using FenviDor.Hmi;

    /// <summary>
    /// 报警紧急级别
    /// </summary>
    public class UrgencyLevelTypeCollection : NameValueListBase<UrgencyLevelType, string>
    {
        #region Construct

        /// <summary>
        /// 构造方法
        /// </summary>
        private UrgencyLevelTypeCollection() { }

        /// <summary>
        /// 获取集合
        /// </summary>
        /// <returns></returns>
        public static UrgencyLevelTypeCollection Fetch()
        {
            return DataPortal.Fetch<UrgencyLevelTypeCollection>();
        }
        #endregion

        #region Override

        /// <summary>
        /// 获取集合
        /// </summary>

        private void DataPortal_Fetch()
        {
            // Levels are added from highest to lowest, which is the order a bound list shows them.
            Items.Add(new NameValuePair(UrgencyLevelType.HIGH_LEVEL, StringParser.Parse("${res:FenviDor.HMI.UrgencyLevelTypeCollection_High}")));
            Items.Add(new NameValuePair(UrgencyLevelType.NORMAL_LEVEL, StringParser.Parse("${res:FenviDor.HMI.UrgencyLevelTypeCollection_Normal}")));
            Items.Add(new NameValuePair(UrgencyLevelType.LOW_LEVEL, StringParser.Parse("${res:FenviDor.HMI.UrgencyLevelTypeCollection_Low}")));
        }
        #endregion
    }
}
