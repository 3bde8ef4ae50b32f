/*
 * Builds a fixed list that pairs each of six import/export direction values with a label read from
 * resources. Callers use Fetch: the CSLA data portal creates the object through the private
 * constructor and then calls DataPortal_Fetch, which fills the list in the order the entries
 * appear.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.SwitchPart
{
    [Serializable]
    public class SwitchImportExportTypeCollection : NameValueListBase<SwitchImportExportType, string>
    {
        private SwitchImportExportTypeCollection()
        {
        }

        public static SwitchImportExportTypeCollection Fetch()
        {
            return DataPortal.Fetch<SwitchImportExportTypeCollection>();
        }

        /// <summary>
        /// Nothing calls this directly, because the data portal finds this private method by name
        /// through reflection.
        /// </summary>
        [UsedImplicitly]
        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(SwitchImportExportType.ProjectToHMI, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.ProjectToHMI}")));
            Items.Add(new NameValuePair(SwitchImportExportType.HMIToProject, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.HMIToProject}")));
            Items.Add(new NameValuePair(SwitchImportExportType.FormulaToHMI, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.FormulaToHMI}")));
            Items.Add(new NameValuePair(SwitchImportExportType.HMIToFormula, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.HMIToFormula}")));
            // These two labels come from top-level resource keys, not from the component-prefixed
            // keys used above.
            Items.Add(new NameValuePair(SwitchImportExportType.HMIToRW, StringParser.Parse("${res:ExportFromHmiToRw}")));
            Items.Add(new NameValuePair(SwitchImportExportType.RWToHMI, StringParser.Parse("${res:ImportFromRwToHmi}")));
        }
    }
}
