/*
 * Holds the lookup lists for a system function-key action, with a model of type
 * SystemFuncActionInfo. The constructor fetches each list once when the view model is built, and
 * stores it in a public property that callers can read or replace.
 */
using Csla;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Models;
using FenviDor.View;
using FenviDor.Components;

namespace FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction
{
    public class SystemFuncActionViewModel : ConductorWithModel<object, SystemFuncActionInfo>
    {

        #region Constructor

        /// <summary>
        /// Each Fetch runs on every construction, so each new view model gets its own freshly
        /// fetched lists.
        /// </summary>
        public SystemFuncActionViewModel()
        {
            this.SwitchFKeySystemTypeCollection = SwitchFKeySystemTypeCollection.Fetch();
            // The fully qualified name points to the type, not to the property with the same name.
            SwitchImportExportTypeCollection = FenviDor.Components.Parts.SwitchPart.SwitchImportExportTypeCollection.Fetch();
            this.SwitchExtendedMemoryTypeCollection = SwitchExtendedMemoryTypeCollection.Fetch();
            this.SwitchSpecifiedFileTypeCollection = SwitchSpecifiedFileTypeCollection.Fetch();
            Groups = AlertAndEventGroups.Fetch();
        }

        #endregion

        #region Properties



        public SwitchFKeySystemTypeCollection SwitchFKeySystemTypeCollection { get; set; }
        public FenviDor.Components.Parts.SwitchPart.SwitchImportExportTypeCollection SwitchImportExportTypeCollection { get; set; }
        public SwitchExtendedMemoryTypeCollection SwitchExtendedMemoryTypeCollection { get; set; }
        public SwitchSpecifiedFileTypeCollection SwitchSpecifiedFileTypeCollection { get; set; }



        /// <summary>
        /// Alert and event groups, filled by the constructor.
        /// </summary>
        public AlertAndEventGroups Groups
        {
            get;
            set;
        }

        #endregion

    }
}
