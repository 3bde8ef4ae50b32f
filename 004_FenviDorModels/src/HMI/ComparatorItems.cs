/*
 * A fixed lookup list that pairs each ComparatorType with the operator symbol shown for it. Fetch
 * goes through the CSLA data portal to DataPortal_Fetch, which fills six pairs in a fixed order.
 */
namespace FenviDor.Models.HMI
{
    using Csla;
    using FenviDor.Hmi;

    /// <summary>变量集合比较符选项项。</summary>
    public class ComparatorItems : NameValueListBase<ComparatorType, string>
    {
        #region Factory Methods

        /// <summary>加载NameValueListBase。</summary>
        /// <returns><see cref="ComparatorType"/>和对应的<see cref="string"/>集合。</returns>
        public static ComparatorItems Fetch()
        {
            return DataPortal.Fetch<ComparatorItems>();
        }

        private void DataPortal_Fetch()
        {
            // The insertion order decides the display order: <, >, <=, >=, ==, !=. Each key is the
            // enum value and each value is its symbol.
            this.Items.Add(new NameValuePair(ComparatorType.Less, "<"));
            this.Items.Add(new NameValuePair(ComparatorType.Greater, ">"));
            this.Items.Add(new NameValuePair(ComparatorType.LessOrEqual, "<="));
            this.Items.Add(new NameValuePair(ComparatorType.GreaterOrEqual, ">="));
            this.Items.Add(new NameValuePair(ComparatorType.Equal, "=="));
            this.Items.Add(new NameValuePair(ComparatorType.NotEqual, "!="));
        }
        #endregion Factory Methods
    }
}
