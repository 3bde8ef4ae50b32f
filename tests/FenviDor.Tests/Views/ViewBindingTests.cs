using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using FenviDor.Tests.Programs;
using Xunit;

namespace FenviDor.Tests.Views
{
    /// <summary>
    /// The setting dialogs of the common component kinds, the tag libraries, the batch control settings, the alarm
    /// settings page, the new-window dialog and the project's settings and device pages reach their view models: each
    /// binding path of the view (outside its templates) names a property of the view model that Caliburn pairs with it,
    /// or of that property's type, such as its Model, each attached action (templates included) names a method, and
    /// each named input control is bound, attached to an action, or named like a member.
    /// </summary>
    public class ViewBindingTests
    {
        internal static readonly string[] Views =
        {
            "017_FenviDorHMI/src/Components/Parts/Switch/SwitchSettingView.xaml",
            "027_FenviDorComponents/src/Parts/SwitchPart/SwitchBitFunctionView.xaml",
            "027_FenviDorComponents/src/Graphicses/LampForClosedGraphView.xaml",
            "017_FenviDorHMI/src/Components/Parts/NumericChar/NormalInfo/NumericCharNormalView.xaml",
            "027_FenviDorComponents/src/Graphicses/StaticTextSettingNormalView.xaml",
            "027_FenviDorComponents/src/Graphicses/StaticPictureSettingNormalView.xaml",
            "027_FenviDorComponents/src/Parts/BarPart/BarGenericView.xaml",
            "027_FenviDorComponents/src/Parts/MeterPart/MeterNormalView.xaml",
            "027_FenviDorComponents/src/Parts/TouchSourcePart/TouchSourceGenericView.xaml",
            "027_FenviDorComponents/src/Parts/DataTransmissionPart/DataTransmissionNoticeView.xaml",
            "027_FenviDorComponents/src/Parts/SwitchPart/IndicatorPropertyView.xaml",
            "027_FenviDorComponents/src/Parts/SingleSelectorPart/SingleSelectorSettingView.xaml",
            "027_FenviDorComponents/src/Parts/TrendChartPart/TrendChartNormalView.xaml",
            "027_FenviDorComponents/src/Parts/AlertAndEventPart/AlertAndEventQueryView.xaml",
            "027_FenviDorComponents/src/Parts/Recipt/RecipeFunctionButtonView.xaml",
            "017_FenviDorHMI/src/DeviceTag/VariableTagLibView.xaml",
            "017_FenviDorHMI/src/DeviceTag/DeviceTagLibView.xaml",
            "044_FenviDor/src/FenviDor/GraphicsDesigner/ControlSetting/ControlSettingView.xaml",
            "058_FenviDorHMI/src/AlertAndEventInfoView.xaml",
            "039_FenviDorHMIWindow/src/CreateWindowView.xaml",
            "044_FenviDor/src/FenviDor/GraphicsDesigner/PublicProperty/PublicPropertyView.xaml",
            "058_FenviDorHMI/src/GlobalConfigView.xaml",
            "058_FenviDorHMI/src/AudioConfigView.xaml",
            "058_FenviDorHMI/src/AlertAndEventItemView.xaml",
            "058_FenviDorHMI/src/PLCControlConfigView.xaml",
            "058_FenviDorHMI/src/PLCControlPropertyView.xaml",
            "058_FenviDorHMI/src/PlanTaskConfigView.xaml",
            "058_FenviDorHMI/src/PlanTaskPropertyView.xaml",
            "058_FenviDorHMI/src/PaymentConfigView.xaml",
            "058_FenviDorHMI/src/ExtendedPropertyView.xaml",
            "056_FenviDorHMIHMISetting/src/KeyboardSettingView.xaml",
            "058_FenviDorHMI/src/UserPermissionConfigView.xaml",
            "058_FenviDorHMI/src/DataSampleConfigView.xaml",
            "058_FenviDorHMI/src/DataSampleChannelView.xaml",
            "058_FenviDorHMI/src/TextLibConfigView.xaml",
            "058_FenviDorHMI/src/StringTableConfigView.xaml",
            "058_FenviDorHMI/src/OperationRecordView.xaml",
            "056_FenviDorHMIHMISetting/src/SerialSettingsView.xaml",
            "056_FenviDorHMIHMISetting/src/HMISettingView.xaml",
            "056_FenviDorHMIHMISetting/src/ExchangeComPortView.xaml",
            "056_FenviDorHMIHMISetting/src/ChangePLCNewView.xaml",
            "056_FenviDorHMIHMISetting/src/ChangePLCView.xaml",
            "056_FenviDorHMIHMISetting/src/NetPLCDetailsView.xaml",
            "059_FenviDorHMIWizard/src/Views/RemotePLCSettingsView.Wizard.xaml",
            "059_FenviDorHMIWizard/src/Views/NetPLCSettingsView.Wizard.xaml",
            "059_FenviDorHMIWizard/src/Views/ComSettingView.xaml",
            "027_FenviDorComponents/src/Parts/TimerPart/TimerFunctionView.xaml",
            "027_FenviDorComponents/src/Parts/ControlSettingsPropertyView.xaml",
            "019_FenviDorHMIControls/src/AddressLabelView.xaml",
            "041_FenviDorHMIFormula/src/ReciptFunctionDataItemView.xaml",
            "015_FenviDorPads/src/SearchAndReplace/SearchAndReplaceView.Pads.xaml",
            "030_FenviDor/src/FenviDor/Hmi/SearchAndReplace/SearchAndReplaceView.xaml",
            "030_FenviDor/src/FenviDor/Hmi/SearchAndReplace/Address/AddressSearchViewModel.xaml",
            "030_FenviDor/src/FenviDor/Hmi/SearchAndReplace/AddressBatchReplaceView.xaml",
            "032_AddressBrowser/src/FenviDor/AddressBrowser/AddressBrowserView.xaml",
            "008_FenviDor/src/FenviDor/Build/Views/CloudDownLoad/CloudDownloadView.xaml",
            "008_FenviDor/src/FenviDor/Build/Views/PackageToDiskView.xaml",
            "008_FenviDor/src/FenviDor/Build/DataConverEditView.xaml",
            "008_FenviDor/src/FenviDor/Build/Views/ClearMemoryView.xaml",
            "027_FenviDorComponents/src/Parts/TimerPart/TimerTriggerAndBreakView.xaml",
            "031_FenviDorComponents/src/ComponentsBrowserView.xaml",
            "017_FenviDorHMI/src/Components/Parts/Recipe/DataConfig/RecipeDataSourceSelectorView.xaml",
            "017_FenviDorHMI/src/Configurations/Language/LanguageSelectorView.xaml",
            "017_FenviDorHMI/src/Address/AddressView.xaml",
            "019_FenviDorHMIControls/src/AddressSelectorView.xaml",
            "017_FenviDorHMI/src/Components/Parts/Switch/WindowOperSwitchAction/WindowOperSwitchActionView.xaml",
            "017_FenviDorHMI/src/Components/Parts/Switch/FunctionKeyAction/KeyboardFuncActionView.xaml",
            "017_FenviDorHMI/src/Components/Parts/Switch/FunctionKeyAction/SystemFuncActionView.xaml",
            "017_FenviDorHMI/src/Components/Parts/Switch/BitSwitchAction/BitSwitchActionView.xaml",
            "017_FenviDorHMI/src/Components/Parts/NumericChar/CharSet/NumericCharCharSettingView.xaml",
            "027_FenviDorComponents/src/Parts/BarPart/BarExtensionalView.xaml",
            "027_FenviDorComponents/src/Graphicses/TableSettingNormalView.xaml",
            "027_FenviDorComponents/src/Parts/TableDrawingView.xaml",
            "027_FenviDorComponents/src/Parts/TrendChartPart/TrendChartScaleView.xaml",
            "027_FenviDorComponents/src/Parts/TrendChartPart/TrendChartCursorWindowView.xaml",
            "027_FenviDorComponents/src/Parts/HistoryDataPart/HistoryDataNormalView.xaml",
            "027_FenviDorComponents/src/Parts/TimerPart/TimerListView.xaml",
            "039_FenviDorHMIWindow/src/ActionAndFunctionEditView.xaml",
            "027_FenviDorComponents/src/Parts/DataTransmissionPart/DataTransmissionItemView.xaml",
            "044_FenviDor/src/FenviDor/GraphicsDesigner/MultiCopy/MultiCopyView.xaml",
            "017_FenviDorHMI/src/DeviceTag/DataTypeView.xaml",
            "017_FenviDorHMI/src/DeviceTag/DataTypeDataView.xaml",
            "017_FenviDorHMI/src/FenviDor/Hmi/DeviceTag/devicestructtaglibview.xaml",
            "003_FenviDorMacro/src/MacroView.xaml",
            "027_FenviDorComponents/src/Parts/VideoMediaPart/MediaPlayerCommonView.xaml",
            "027_FenviDorComponents/src/Parts/SwitchPart/SwitchFormulaTransferView.xaml",
            "057_SplashScreen/src/FenviDor/HMI/SplashScreen/SplashScreenConfigView.xaml",
            "027_FenviDorComponents/src/Parts/DiskCurvePart/DiskCurveNormalView.xaml",
            "027_FenviDorComponents/src/Parts/PDFPart/PDFNormalView.xaml",
            "027_FenviDorComponents/src/Parts/XYChartPart/XYChartNormalView.xaml",
            "027_FenviDorComponents/src/Parts/FileBrowserPart/FileBrowserNormalView.xaml",
            "027_FenviDorComponents/src/Parts/GCodeEditorPart/GCodeEditorNormalView.xaml",
            "027_FenviDorComponents/src/Parts/GCodeEditorPart/ExtendedPropertiesView.xaml",
            "027_FenviDorComponents/src/Parts/UserRightsBrowserPart/UserRightNormalPropertyView.xaml",
            "027_FenviDorComponents/src/Parts/PipelinePart/PipelineNormalView.xaml",
            "027_FenviDorComponents/src/Parts/PipelinePart/FlowBlockNormalView.xaml",
            "027_FenviDorComponents/src/Parts/MovePart/MovePartNormalView.xaml",
            "027_FenviDorComponents/src/Parts/HelpToolsPart/CalendarAndTimeNormalView.xaml",
            "027_FenviDorComponents/src/Parts/HelpToolsPart/TimePieceFunctionView.xaml",
            "027_FenviDorComponents/src/Parts/PopupWindowPart/PopupWindowCommonView.xaml",
            "027_FenviDorComponents/src/Parts/SingleSelectorPart/SingleSelectorNormalView.xaml",
            "027_FenviDorComponents/src/Graphicses/LineSettingNormalView.xaml",
            "027_FenviDorComponents/src/Graphicses/PolygonSettingNormalView.xaml",
            "027_FenviDorComponents/src/Graphicses/SectorSettingNormalView.xaml",
            "027_FenviDorComponents/src/Graphicses/PolyLineSettingNormalView.xaml",
            "027_FenviDorComponents/src/Graphicses/RectangleSettingNormalView.xaml",
            "027_FenviDorComponents/src/Graphicses/EllipseNormalView.xaml",
            "027_FenviDorComponents/src/Parts/IOT/MQTT/MqttView.xaml",
            "017_FenviDorHMI/src/mqtt/MqttConnectView.xaml",
            "061_FenviDorUpdateAddIn/src/Update/UpdateInformationView.xaml",
            "019_FenviDorHMIControls/src/SIMENSAddressLabelImportView.xaml",
            "019_FenviDorHMIControls/src/AddressLibImportView.xaml",
            "027_FenviDorComponents/src/Parts/IOT/MQTT/DataView/DataConfigureView.xaml",
            "027_FenviDorComponents/src/Parts/IOT/MQTT/MqttLibrary/MqttLibraryView.xaml",
            "019_FenviDorHMIControls/src/MqttAddressMonitorPointView.xaml",
            "027_FenviDorComponents/src/Parts/SwitchPart/SwitchWordFunctionView.xaml",
            "017_FenviDorHMI/src/Components/Parts/Recipe/DataConfig/RecipeDataSettingsView.xaml",
            "027_FenviDorComponents/src/Parts/PieChartPart/PieChartGraphPropertyView.xaml",
            "008_FenviDor/src/FenviDor/Build/Views/CloudDownLoad/VerifyPasswordView.xaml",
            "017_FenviDorHMI/src/mqtt/MqttMonitorPointView.xaml",
            "027_FenviDorComponents/src/Parts/OperateLogPart/OperateLogNormalView.xaml",
            "027_FenviDorComponents/src/Parts/VideoMediaPart/CameraNormalView.xaml",
            "027_FenviDorComponents/src/Parts/DataBlockPart/DataBlockNormalView.xaml",
            "017_FenviDorHMI/src/FenviDor/Hmi/Components/Common/Condition/WordConditionView.xaml",
            "027_FenviDorComponents/src/Parts/SwitchChangePart/SwitchChangeBitView.xaml",
            "027_FenviDorComponents/src/Parts/SwitchChangePart/SwitchChangeWordView.xaml",
            "027_FenviDorComponents/src/Parts/SwitchPart/SwitchFKeyFunctionView.xaml",
            "027_FenviDorComponents/src/Parts/SwitchPart/SwitchDataTransferFunctionView.xaml",
            "027_FenviDorComponents/src/Parts/MeterPart/MeterScaleAndMarkView.xaml",
            "027_FenviDorComponents/src/Parts/NumericCharPart/NumericCharNumberFormatView.xaml",
            "027_FenviDorComponents/src/Parts/HistoryDataPart/HistoryDataChannelDisplayView.xaml",
            "027_FenviDorComponents/src/Graphicses/SliderSettingNormalView.xaml",
            "027_FenviDorComponents/src/Parts/WindowSelectorPart/WindowSelectorCommonView.xaml",
            "017_FenviDorHMI/src/Address/Editor/addressrawview.xaml",
            "027_FenviDorComponents/src/Graphicses/SectorRingSettingNormalViewModel.xaml",
            "027_FenviDorComponents/src/Graphicses/StaticTextAppearanceView.xaml",
            "027_FenviDorComponents/src/Graphicses/ScaleSettingNormalView.xaml",
            "027_FenviDorComponents/src/Parts/SlidingPart/SlidingScaleView.xaml",
            "017_FenviDorHMI/src/Components/Parts/Switch/DataTransferSwitchAction/DataTransferSwitchActionView.xaml",
            "017_FenviDorHMI/src/Components/Parts/Switch/RecipeTransferSwitchAction/RecipeTransferSwitchActionView.xaml",
            "017_FenviDorHMI/src/Components/Common/LogicControlCondition/LogicControlConditionView.xaml",
            "027_FenviDorComponents/src/Parts/ScalePropertyControl.xaml",
            "027_FenviDorComponents/src/Parts/BarPart/BarScaleAndMarkView.xaml",
            "017_FenviDorHMI/src/Components/Common/NumericLimit/NumericLimitView.xaml",
            "055_FenviDorHMI/src/GraphLibViewNew.xaml",
            "041_FenviDorHMIFormula/src/ReciptFunctionDataSetView.xaml",
            "017_FenviDorHMI/src/Components/Common/Keyboard/KeyboardConfigView.xaml",
            "017_FenviDorHMI/src/Components/Common/LocalizedLanguage/LocalizedTextsView.xaml",
            "019_FenviDorHMIControls/src/AlertAndEventActionControl.xaml#AlertAndEventAction",
            "027_FenviDorComponents/src/Parts/AlertAndEventPart/AlertAndEventNormalView.xaml",
            "058_FenviDorHMI/src/DataSamplePropertyView.xaml",
            "056_FenviDorHMIHMISetting/src/NetServiceDetailsView.xaml",
            "027_FenviDorComponents/src/Parts/XYChartPart/XYChartChannelView.xaml",
            "027_FenviDorComponents/src/Parts/DataBlockPart/DataBlockChannelView.xaml",
            "027_FenviDorComponents/src/Parts/QRCodePart/QRCodeNormalView.xaml",
            "019_FenviDorHMIControls/src/AddressLabelEditView.xaml",
            "017_FenviDorHMI/src/DeviceTag/IotPlatformVariableTagLibView.xaml",
            "003_FenviDorMacro/src/InputHelperPart.xaml",
            "027_FenviDorComponents/src/Parts/VideoMediaPart/PlayControlView.xaml",
            "027_FenviDorComponents/src/Parts/VideoMediaPart/VideoView.xaml",
            "027_FenviDorComponents/src/Parts/TrendChartPart/TrendChartChannelView.xaml",
            "027_FenviDorComponents/src/Parts/DataBlockPart/DataBlockScaleView.xaml",
            "027_FenviDorComponents/src/Parts/DiskCurvePart/DiskCurveScaleView.xaml",
            "027_FenviDorComponents/src/Parts/XYChartPart/XYChartScaleView.xaml",
            "027_FenviDorComponents/src/Parts/HistoryDataPart/HistoryQueryView.xaml",
            "019_FenviDorHMIControls/src/ExtendedPropertyActionControl.xaml#ExtendedPropertyAction",
            "027_FenviDorComponents/src/Graphicses/DynamicGraphWithControlView.xaml",
            "027_FenviDorComponents/src/Parts/OperateLogPart/OperateLogQueryView.xaml",
            "027_FenviDorComponents/src/Parts/CanvasComponentPart/CanvasComponentNormalView.xaml",
            "027_FenviDorComponents/src/Parts/NumericCharPart/NumericCharKeySettingView.xaml",
            "027_FenviDorComponents/src/Parts/NumericCharPart/NumericCharCommonView.xaml",
            "027_FenviDorComponents/src/Parts/SwitchPart/SwitchPropertyView.xaml",
            "027_FenviDorComponents/src/Parts/PieChartPart/PieChartNormalView.xaml",
            "027_FenviDorComponents/src/Parts/SwitchPart/TagPropertyView.xaml",
            "019_FenviDorHMIControls/src/ModeBox.xaml#ModeBoxInfo",
            "019_FenviDorHMIControls/src/CharAddressView.xaml",
            "019_FenviDorHMIControls/src/OPCUAAddressSelectorView.xaml",
            "019_FenviDorHMIControls/src/TitleSettingView.xaml",
            "019_FenviDorHMIControls/src/WatchAddressItemView.xaml",
        };

        [Fact]
        public void EachBindingNamesAMemberAndEachInputControlReachesTheViewModel()
        {
            var types = LibraryTypes();
            var faults = new List<string>();
            foreach (var view in Views)
            {
                // A control bound to a model of its own names that model's type after '#'.
                var file = view.Split('#');
                var xaml = File.ReadAllText(Path.Combine(MonoProcess.RepoRoot, file[0]));
                var viewClass = Regex.Match(xaml, "x:Class=\"([\\w.]+)\\.(\\w+)\"");
                var name = file.Length > 1 ? file[1] : Regex.Replace(viewClass.Groups[2].Value, "View$", "") + "ViewModel";
                // A view named with a suffix after View (GraphLibViewNew) pairs with the view model of that suffix.
                if (!types.Any(t => t.Name == name))
                    name = Regex.Replace(viewClass.Groups[2].Value, "View(\\w+)$", "ViewModel$1");
                var candidates = types.Where(t => t.Name == name).ToList();
                // A part with no view model is its own data context (ElementName=Root).
                var viewModel = candidates.FirstOrDefault(t => t.Namespace == viewClass.Groups[1].Value) ?? candidates.SingleOrDefault()
                    ?? types.Single(t => t.Namespace == viewClass.Groups[1].Value && t.Name == viewClass.Groups[2].Value);
                var members = MemberNames(viewModel);
                // Actions bubble to the view model from templates too, so they are read before templates are set aside.
                var actions = Regex.Matches(xaml, "\\[Action\\s+(\\w+)|ActionMessage\\s+MethodName=\"(\\w+)\"");
                // Paths inside templates and styles bind to an item or a templated parent, not to the view model.
                xaml = Regex.Replace(xaml, "<(\\w+:)?(DataTemplate|HierarchicalDataTemplate|Style|ControlTemplate)\\b.*?</(\\w+:)?\\2>", "", RegexOptions.Singleline);
                xaml = Regex.Replace(xaml, "<[\\w:]+\\.(ItemTemplate|CellTemplate|Columns|Resources|ItemContainerStyle)>.*?</[\\w:]+\\.\\1>", "", RegexOptions.Singleline);
                foreach (Match binding in Regex.Matches(xaml, "(\\w+)=\"\\{Binding\\s+(?:Path=)?([\\w.\\[\\]]+)([^}]*)\\}"))
                {
                    if (Regex.IsMatch(binding.Groups[3].Value, "^=|ElementName|RelativeSource|Source="))
                        continue;
                    PropertyInfo property;
                    if (!Resolves(viewModel, binding.Groups[2].Value, out property))
                        faults.Add(view + ": " + binding.Groups[2].Value);
                    // WPF refuses a two-way binding (the default of these properties) to a property with no public setter.
                    var element = Regex.Match(xaml.Substring(xaml.LastIndexOf('<', binding.Index)), "^<(?:\\w+:)?(\\w+)").Groups[1].Value;
                    var twoWay = Regex.IsMatch(binding.Groups[1].Value, "^(IsChecked|SelectedItem|SelectedValue|SelectedIndex|Value|SelectedColor|SelectedDate)$")
                        || binding.Groups[1].Value == "Text" && (element == "TextBox" || element == "ComboBox");
                    if (twoWay && property != null && property.GetSetMethod() == null && !Regex.IsMatch(binding.Groups[3].Value, "Mode=One"))
                        faults.Add(view + ": " + binding.Groups[2].Value + " is bound two-way but has no public setter");
                }
                foreach (Match action in actions)
                {
                    var method = action.Groups[1].Success ? action.Groups[1].Value : action.Groups[2].Value;
                    if (!members.Contains(method))
                        faults.Add(view + ": action " + method + " names no method");
                }
                // A named input control reaches the view model through a binding, an action, or Caliburn's name
                // convention, or is filled by an event handler of the view's code-behind.
                var codeBehind = File.Exists(Path.Combine(MonoProcess.RepoRoot, file[0] + ".cs")) ? File.ReadAllText(Path.Combine(MonoProcess.RepoRoot, file[0] + ".cs")) : "";
                foreach (Match control in Regex.Matches(xaml, "<(?:\\w+:)?(TextBox|CheckBox|RadioButton|ComboBox|DataGrid|TreeView|ListBox|IntegerUpDown|DecimalUpDown|DoubleUpDown)\\b[^>]*?x:Name=\"(\\w+)\"[^>]*>"))
                {
                    var controlName = control.Groups[2].Value;
                    if (!Regex.IsMatch(control.Value, "\\{Binding|Message\\.Attach") && !members.Contains(controlName)
                        && !Regex.Matches(control.Value, " [A-Z]\\w+=\"(\\w+)\"").Cast<Match>().Any(m => codeBehind.Contains(" " + m.Groups[1].Value + "(")))
                        faults.Add(view + ": " + controlName + " reaches nothing");
                }
            }
            Assert.True(faults.Count == 0, string.Join("\n", faults));
        }

        /// <summary>Whether each segment of the path names a property; <paramref name="property"/> is the last one, when known.</summary>
        internal static bool Resolves(Type type, string path, out PropertyInfo property)
        {
            property = null;
            foreach (var segment in path.Split('.'))
            {
                if (type == null || type.FullName == "System.Object" || type.IsInterface || type.IsGenericParameter)
                {
                    property = null;
                    return true;
                }
                var name = segment.Split('[')[0];
                property = Properties(type).FirstOrDefault(p => p.Name == name);
                if (property == null)
                    return false;
                try
                {
                    type = property.PropertyType;
                }
                catch (FileNotFoundException)
                {
                    // A WPF type, whose members this test does not follow.
                    type = null;
                }
                if (segment.Contains("[") && type != null)
                {
                    property = type.GetProperties().FirstOrDefault(p => p.GetIndexParameters().Length == 1);
                    type = property == null ? null : property.PropertyType;
                }
            }
            return true;
        }

        static HashSet<string> MemberNames(Type type)
        {
            var names = new HashSet<string>(Properties(type).Select(p => p.Name));
            for (; type != null; type = BaseType(type))
                names.UnionWith(type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Select(m => m.Name));
            return names;
        }

        /// <summary>
        /// The public properties, the most derived class's first, one class at a time: asked for the whole hierarchy at
        /// once, the metadata reader resolves WPF types; a part's own class stops at its WPF base.
        /// </summary>
        static IEnumerable<PropertyInfo> Properties(Type type)
        {
            for (; type != null; type = BaseType(type))
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    yield return property;
        }

        static Type BaseType(Type type)
        {
            try
            {
                return type.BaseType;
            }
            catch (FileNotFoundException)
            {
                return null;
            }
        }

        // The library's types read from its metadata: its view models derive from WPF types, which Mono can't load.
        internal static Type[] LibraryTypes()
        {
            var paths = Directory.GetFiles(MonoProcess.TestBin, "*.dll")
                .Concat(Directory.GetFiles(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), "*.dll"));
            var context = new MetadataLoadContext(new PathAssemblyResolver(paths), "mscorlib");
            try
            {
                return context.LoadFromAssemblyPath(Path.Combine(MonoProcess.TestBin, "FenviDor.dll")).GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
