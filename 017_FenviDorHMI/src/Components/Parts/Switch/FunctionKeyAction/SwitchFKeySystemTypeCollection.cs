/*
 * Fixed list of system functions a function-key switch can trigger, each paired with a display
 * name resolved from a resource key through StringParser. Unlike the extended memory list, its
 * contents depend on neither the open project nor the HMI model: every fetch yields the same eight
 * entries in the same order. The private constructor leaves Fetch as the only way to build it, and
 * Fetch has the CSLA data portal call DataPortal_Fetch to fill it. The list order is the order in
 * which entries are added, so touch calibration comes first and specified file last.
 */
using System;
using Csla;
using ICSharpCode.Core;
namespace FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction
{
    /// <summary>
    /// Switch系统类型
    /// </summary>
    [Serializable]
    public class SwitchFKeySystemTypeCollection : NameValueListBase<SwitchPart.SwitchFKeySystemType, string>
    {
        #region Constructor

        private SwitchFKeySystemTypeCollection()
        {
            /* require use of factory method */
        }
        #endregion

        #region Factory Methods

        public static SwitchFKeySystemTypeCollection Fetch()
        {
            return DataPortal.Fetch<SwitchFKeySystemTypeCollection>();
        }

        #endregion

        #region Data Access Portal

        private void DataPortal_Fetch()
        {
            
            // Each key is a SwitchFKeySystemType value, and its localized text is resolved once
            // when the list is fetched.
            Items.Add(new NameValuePair(SwitchPart.SwitchFKeySystemType.TouchCalibrationIsEnabled, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.TouchCalibration}")));
            Items.Add(new NameValuePair(SwitchPart.SwitchFKeySystemType.ImportExportIsEnabled, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.ImportExport}")));
                
            Items.Add(new NameValuePair(SwitchPart.SwitchFKeySystemType.ExtendedMemoryIsEnabled, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.ExtendedMemory}")));
            Items.Add(new NameValuePair(SwitchPart.SwitchFKeySystemType.ClearEventsIsEnabled, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.ClearEvents}")));
            // These three entries take their text from short top-level resource keys rather than
            // the SwitchFKeyFunctionView keys the other entries use.
            Items.Add(new NameValuePair(SwitchPart.SwitchFKeySystemType.ClearAllFormulaIsEnabled,StringParser.Parse("${res:ClearAllFormula}") ));
            Items.Add(new NameValuePair(SwitchPart.SwitchFKeySystemType.ClearRwIsEnabled, StringParser.Parse("${res:ClearRw}")));
            Items.Add(new NameValuePair(SwitchPart.SwitchFKeySystemType.ClearAllHistoryDataIsEnabled, StringParser.Parse("${res:ClearAllHistoryData}")));
            Items.Add(new NameValuePair(SwitchPart.SwitchFKeySystemType.SpecifiedFileIsEnabled, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.SpecifiedFile}")));
        }
        #endregion 
    }
}
