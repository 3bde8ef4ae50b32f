/*
 * Builds a CSLA name-value list pairing each ParityType with localized display text; Fetch goes
 * through the data portal, which creates the private instance and runs DataPortal_Fetch.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using ICSharpCode.Core;

namespace FenviDor.HMIWizard {
    /// <summary>奇偶校验集合</summary>
    [Serializable]
    public class ParityTypeCollection : NameValueListBase<ParityType, string> {
        #region Constructors
        private ParityTypeCollection() {}

        public static ParityTypeCollection Fetch() {
            return DataPortal.Fetch<ParityTypeCollection>();
        }
        #endregion

        #region DataPortal Calls
        [UsedImplicitly]
        private void DataPortal_Fetch() {
            // Labels are resolved from resource keys by StringParser at fetch time, and the list
            // keeps this order: None, Even, Odd.
            Items.Add(new NameValuePair(ParityType.None, StringParser.Parse("${res:FenviDor.HMIWizard.None}")));
            Items.Add(new NameValuePair(ParityType.Even, StringParser.Parse("${res:FenviDor.HMIWizard.Even}")));
            Items.Add(new NameValuePair(ParityType.Odd,  StringParser.Parse("${res:FenviDor.HMIWizard.Odd}" )));
        }
        #endregion
    }
}
