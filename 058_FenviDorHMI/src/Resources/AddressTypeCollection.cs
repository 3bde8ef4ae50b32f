/*
 * Supplies display lists and text for address-related enums. AddressTypeCollection is a CSLA
 * name/value list created through DataPortal.Fetch, which calls the private DataPortal_Fetch to
 * fill it with the Bit and Word entries and their localized names. CommonExtensions turns
 * comparator, address type and trigger mode values into short display strings. Any value it does
 * not list yields an empty string.
 */
namespace FenviDor.HMI.Resources
{
    using Csla;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Address;
    using ICSharpCode.Core;

    /// <summary>
    /// 地址类型集合
    /// </summary>
    public class AddressTypeCollection : NameValueListBase<AddressType, string>
    {
        #region Construct

        /// <summary>
        /// 构造方法
        /// </summary>
        private AddressTypeCollection() { }

        /// <summary>
        /// 获取集合
        /// </summary>
        /// <returns></returns>
        public static AddressTypeCollection Fetch()
        {
            // The private constructor forces creation through this call, and the data portal then
            // runs DataPortal_Fetch to fill the items.
            return DataPortal.Fetch<AddressTypeCollection>();
        }
        #endregion

        #region Override

        /// <summary>
        /// 获取集合
        /// </summary>
        private void DataPortal_Fetch()
        {
            // Items appear in a bound list in the order they are added here: Bit first, then Word.
            Items.Add(new NameValuePair(AddressType.Bit, StringParser.Parse("${res:FenviDor.HMI.AddressTypeCollection_Bit}")));
            Items.Add(new NameValuePair(AddressType.Word, StringParser.Parse("${res:FenviDor.HMI.AddressTypeCollection_Word}")));
        }
        #endregion
    }

    public static class CommonExtensions
    {
        public static string ToStringEx(this ComparatorType type)
        {
            switch (type)
            {
                // Comparators map to mathematical symbols; for example, GreaterOrEqual shows as ≥
                // and NotEqual as ≠.
                case ComparatorType.Equal:
                    return "=";
                case ComparatorType.Greater:
                    return ">";
                case ComparatorType.GreaterOrEqual:
                    return "≥";
                case ComparatorType.Less:
                    return "<";
                case ComparatorType.LessOrEqual:
                    return "≤";
                case ComparatorType.NotEqual:
                    return "≠";
                default:
                    return string.Empty;
            }
        }

        public static string ToStringEx(this AddressType type)
        {
            if (type == AddressType.Bit)
            {
                // Uses the same resource keys as AddressTypeCollection, so a single value and the
                // list show identical text.
                return StringParser.Parse("${res:FenviDor.HMI.AddressTypeCollection_Bit}");
            }
            else if (type == AddressType.Word)
            {
                return StringParser.Parse("${res:FenviDor.HMI.AddressTypeCollection_Word}");
            }

            return string.Empty;
        }

        public static string ToStringEx(this TriggerModeType type)
        {
            switch (type)
            {
                case TriggerModeType.OffToOn:
                    // Trigger modes display as the switching direction; TwoWay shows both
                    // directions.
                    return "OFF -> ON";
                case TriggerModeType.OnToOff:
                    return "ON -> OFF";
                case TriggerModeType.TwoWay:
                    return "ON <-> OFF";
                default:
                    return string.Empty;
            }
        }
    }
}
