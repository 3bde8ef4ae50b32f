/*
 * Supplies the two TriggerConditionType values with fixed display names as a read-only name/value
 * list, loaded through the CSLA data portal by Fetch.
 */
using Csla;
using FenviDor.Hmi;
using ICSharpCode.Core;
using Csla.Core;
using Csla.Rules;
using FenviDor.Model;

namespace FenviDor.Models.HMI
{
    public class TriggerConditionItems : NameValueListBase<TriggerConditionType, string>
    {
        public static TriggerConditionItems Fetch()
        {
            return DataPortal.Fetch<TriggerConditionItems>();
        }

        /// <summary>
        /// These display names are literal strings rather than resource lookups.
        /// </summary>
        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(TriggerConditionType.BitCondition, "位"));
            Items.Add(new NameValuePair(TriggerConditionType.ByteCondition, "字"));
        }
    }
}
