using System.Diagnostics.CodeAnalysis;
using FenviDor.Hmi;

namespace FenviDor.Models.HMI {
    #region Using
    
    using Csla;

    using ICSharpCode.Core;

    #endregion

    #region TriggerModeItems

    /// <summary>
    /// Trigger mode items.
    /// </summary>
    public class TriggerModeItems : NameValueListBase<TriggerModeType, string>
    {
        #region Factory Methods

        /// <summary>
        /// Gets a list of properties and related values.
        /// </summary>
        public static TriggerModeItems Fetch()
        {
            // The list is built by the data portal, which calls DataPortal_Fetch below.
            return DataPortal.Fetch<TriggerModeItems>();
        }
        #endregion

        #region Server-Side Code

        /// <summary>
        /// Fills the list with the trigger modes.
        /// </summary>
        private void DataPortal_Fetch()
        {
            IsReadOnly = false;
            // Each mode pairs with the arrow text shown to the user; the order added is the order
            // listed.
            Add(new NameValuePair(TriggerModeType.TwoWay, "ON<->OFF"));
            Add(new NameValuePair(TriggerModeType.OnToOff, "ON->OFF"));
            Add(new NameValuePair(TriggerModeType.OffToOn, "OFF->ON"));
            IsReadOnly = true;
        }

        #endregion
    }

    #endregion
}
