/*
 * Turns the CSV-export settings held in a GuiExportData object into a Db2Csv build record, in one
 * of two equivalent ways. BuildCsvConfigFromContext reads every setting through the small accessor
 * helpers below and resolves addresses with TQXmrQZSqM, including the store from GetTempStore.
 * BuildCsvConfigFromGuiData reads the data directly and resolves addresses with
 * BuildVarForNewAddress and a caller-supplied handle indexer. Both methods pack the save target,
 * the save method and the progress and password switches into _flag, then fill the address and
 * text fields. Both return null when export is switched off.
 */
using System;
using Torvoto;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Common.GuiExport;
using FenviDor.Hmi.Models.Components.Large.ScreenCapture;
using FenviDor.Hmi.Operations;
using FenviDor.Hmi.Operations.ScreenCapture;
using FenviDor.Build.Common.Structs;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using AppService;



namespace Db2CsvExportSettings
{
    /// <summary>
    /// Stateless mapper; its only shared setup is the static constructor, which runs
    /// InitializeModule once before any member is first used.
    /// </summary>
    internal static class GuiExportMapper
    {
        /// <summary>
        /// Extension on Object, so any value can call it, but exportData must be a GuiExportData
        /// and context a BuildContext whose Services is a StudioServiceContainer, or the casts
        /// throw InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Db2Csv BuildCsvConfigFromContext(this Object exportData, Object context) {
            // Stays null when export is disabled, and the caller receives that null.
            Db2Csv csv = null;
            // The five services are resolved before the UseExport check, so a context of the wrong
            // type throws even when export is off.
            ServiceKind.Condition2 valueContext = (ServiceKind.Condition2)GetValueContext(GetServices(context));
            Rules2.IModelHolder tagService = (Rules2.IModelHolder)GetTagService(GetServices(context));
            IReadonlyAddressLabelService addressLabelService = (IReadonlyAddressLabelService)GetAddressLabelService(GetServices(context));
            DeviceTagContracts.DeviceSettings valueStore = (DeviceTagContracts.DeviceSettings)GetValueStore(GetServices(context));
            kcgt134uLF2iu1nIswP.ControlSource scriptStore = (kcgt134uLF2iu1nIswP.ControlSource)GetScriptStore(GetServices(context));

            // Disabled export returns null rather than an empty Db2Csv.
            if (!IsExportEnabled(exportData))
            {
                return csv;
            }

            csv = new Db2Csv();

            // The save-target code is written only for the Default location. For Custom, this
            // switch is skipped and _target is filled from PositionAddress further down.
            if (GetLocationType(exportData) == CSVExportLocationType.Default)
            {
                switch (GetSaveTargetType(exportData))
                {
                    // Current writes no bits, so the save-target field keeps whatever value the
                    // newly constructed Db2Csv holds.
                    case CSVSaveTargetType.Current:
                        break;
                    case CSVSaveTargetType.CurrentPage:
                        // The arguments 0 and 4 select the save-target field. CurrentPage,
                        // CurrentProject and Selected store the codes 1, 2 and 3.
                        BitHelper.SetBits(ref csv._flag, 0, 4, 1);
                        break;
                    case CSVSaveTargetType.CurrentProject:
                        BitHelper.SetBits(ref csv._flag, 0, 4, 2);
                        break;
                    case CSVSaveTargetType.Selected:
                        BitHelper.SetBits(ref csv._flag, 0, 4, 3);
                        break;
                    default:
                        // Any enum value outside the four handled cases aborts the whole build.
                        // The message carries the value's name.
                        throw new InvalidOperationException((String)ConcatStrings("未知的SaveTarget类型:", GetSaveTargetType(exportData).ToString()));
                }
            }

            // The save-method field is selected by 8 and 3. SaveImmediately stores 0 and
            // SaveAfterComplete stores 1, and unknown values throw.
            switch (GetSaveMethod(exportData))
            {
                case HistoryDataSaveMethod.SaveImmediately:
                    BitHelper.SetBits(ref csv._flag, 8, 3, 0);
                    break;
                case HistoryDataSaveMethod.SaveAfterComplete:
                    BitHelper.SetBits(ref csv._flag, 8, 3, 1);
                    break;
                default:
                    throw new InvalidOperationException((String)ConcatStrings("未知的SaveMethod类型:", GetSaveMethod(exportData).ToString()));
            }

            // The progress switch and the _percent address go together. When progress is off,
            // _percent is left unassigned here.
            if (IsProgressUsed(exportData))
            {
                BitHelper.SetBits(ref csv._flag, 12, 1, 1);
                csv._percent = VariableFactories.RegisterAddressBuilder.TQXmrQZSqM(GetProgressAddress(exportData), valueContext, tagService, addressLabelService, valueStore, scriptStore, false);
            }

            // The calls for 13 and 14 each store 1, so both switches are set together. Without a
            // password neither is written, and _pswdLen and _pswdStr are cleared instead.
            if (IsPasswordUsed(exportData))
            {
                BitHelper.SetBits(ref csv._flag, 13, 1, 1);
                BitHelper.SetBits(ref csv._flag, 14, 1, 1);
                // The length counts the appended "\0" terminator. For the password "abc", _pswdLen
                // is 4 and _pswdStr is "abc\0". Password must be non-null here.
                csv._pswdLen = ToUInt32(GetStringLength(GetPassword(exportData)) + 1);
                csv._pswdStr = (String)ConcatStrings(GetPassword(exportData), "\0");
            }
            else
            {
                // A zero length paired with an empty string marks "no password".
                csv._pswdLen = 0;
                csv._pswdStr = String.Empty;
            }

            // The trigger address is always resolved, whatever the other switches are.
            csv._trig = VariableFactories.RegisterAddressBuilder.TQXmrQZSqM(GetTriggerAddress(exportData), valueContext, tagService, addressLabelService, valueStore, scriptStore, false);
            // _target is built only for the Custom location and is null otherwise, which mirrors
            // the save-target switch above.
            csv._target = GetLocationType(exportData) == CSVExportLocationType.Custom ? VariableFactories.RegisterAddressBuilder.TQXmrQZSqM(GetPositionAddress(exportData), valueContext, tagService, addressLabelService, valueStore, scriptStore, false) : null;
            // The subdirectory comes either from a register address or from the literal SubDir
            // text, trimmed of surrounding whitespace. For example, " logs " becomes "logs".
            // SubDir must be non-null when the literal is used.
            csv._subDir = (Var)(IsRegSubDirUsed(exportData) ? VariableFactories.RegisterAddressBuilder.TQXmrQZSqM(GetSubDirAddress(exportData), valueContext, tagService, addressLabelService, valueStore, scriptStore, false) : CreateVar(TrimString(GetSubDir(exportData)), false, false));
            // Without a custom file name, _csvName stays null.
            csv._csvName = IsCustomFileNameUsed(exportData) ? VariableFactories.RegisterAddressBuilder.TQXmrQZSqM(GetCustomFileNameAddress(exportData), valueContext, tagService, addressLabelService, valueStore, scriptStore, false) : null;

            return csv;
        }

        /// <summary>
        /// Produces the same Db2Csv layout as BuildCsvConfigFromContext, but resolves addresses
        /// through BuildVarForNewAddress with handleIndexer. It does not fetch the GetTempStore
        /// service.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Db2Csv BuildCsvConfigFromGuiData(this Object exportData, Object context, Func<ItemSources.AddressHandle, Int32> handleIndexer) {Db2Csv csv = null;

            // Like the other method, it casts context and fetches the services before checking
            // UseExport, so a bad context throws even when export is disabled.
            Rules2.IModelHolder tagService = ((BuildContexts.BuildContext)context).Services.GetHmiProjectBuilder();


            IReadonlyAddressLabelService addressLabelService = ((BuildContexts.BuildContext)context).Services.GetAddressLabelService();
            DeviceTagContracts.DeviceSettings valueStore = ((BuildContexts.BuildContext)context).Services.PPgnCCAGGI();


            kcgt134uLF2iu1nIswP.ControlSource scriptStore = ((BuildContexts.BuildContext)context).Services.GetTagLibraryUpdater();

            // A direct cast; a non-GuiExportData argument throws InvalidCastException.
            GuiExportData data = (GuiExportData)exportData;

            // When UseExport is false, every step below is skipped and the method returns null.
            if (data.UseExport)
            {
                csv = new Db2Csv();

                if (data.LocationType == CSVExportLocationType.Default)
                {
                    switch (data.SaveTargetType)
                    {
                        case CSVSaveTargetType.Current:
                            break;
                        case CSVSaveTargetType.CurrentPage:
                            BitHelper.SetBits(ref csv._flag, 0, 4, 1);
                            break;
                        case CSVSaveTargetType.CurrentProject:
                            BitHelper.SetBits(ref csv._flag, 0, 4, 2);
                            break;
                        case CSVSaveTargetType.Selected:
                            BitHelper.SetBits(ref csv._flag, 0, 4, 3);
                            break;
                        default:
                            throw new InvalidOperationException("未知的SaveTarget类型:" + data.SaveTargetType.ToString());
                    }
                }

                switch (data.SaveMethod)
                {
                    case HistoryDataSaveMethod.SaveImmediately:
                        BitHelper.SetBits(ref csv._flag, 8, 3, 0);
                        break;
                    case HistoryDataSaveMethod.SaveAfterComplete:
                        BitHelper.SetBits(ref csv._flag, 8, 3, 1);
                        break;
                    default:
                        throw new InvalidOperationException("未知的SaveMethod类型:" + data.SaveMethod.ToString());
                }

                // This mirrors the progress handling in BuildCsvConfigFromContext, with the
                // address resolved through handleIndexer.
                if (data.UseProgress == true)
                {
                    BitHelper.SetBits(ref csv._flag, 12, 1, 1);
                    csv._percent = VariableFactories.RegisterAddressBuilder.BuildVarForNewAddress(data.ProgressAddress, handleIndexer, tagService, addressLabelService, valueStore, scriptStore);
                }

                // Password packing is identical to the other method: both switches are set and the
                // terminator is counted in the length, so "ab" gives 3.
                if (data.UsePassword == true)
                {
                    BitHelper.SetBits(ref csv._flag, 13, 1, 1);
                    BitHelper.SetBits(ref csv._flag, 14, 1, 1);
                    // Convert.ToUInt32 of a non-negative Int32 cannot fail, because Length + 1 is
                    // at least 1.
                    csv._pswdLen = Convert.ToUInt32(data.Password.Length + 1);
                    csv._pswdStr = data.Password + "\0";
                }
                else
                {
                    csv._pswdLen = 0;
                    csv._pswdStr = string.Empty;
                }

                // The order of these four assignments does not affect the result, since each one
                // reads only data and the shared services.
                csv._trig = VariableFactories.RegisterAddressBuilder.BuildVarForNewAddress(data.TriggerAddress, handleIndexer, tagService, addressLabelService, valueStore, scriptStore);
                csv._target = data.LocationType == CSVExportLocationType.Custom ? VariableFactories.RegisterAddressBuilder.BuildVarForNewAddress(data.PositionAddress, handleIndexer, tagService, addressLabelService, valueStore, scriptStore) : null;
                // The literal branch uses the same ToVarFromText call with (false, false) that
                // CreateVar wraps for the other method.
                csv._subDir = data.UseRegSubDir ? VariableFactories.RegisterAddressBuilder.BuildVarForNewAddress(data.SubDirAddress, handleIndexer, tagService, addressLabelService, valueStore, scriptStore) : VarConversion.ValueConverter2.ToVarFromText(data.SubDir.Trim(), false, false);
                csv._csvName = data.UseCustomFileName ? VariableFactories.RegisterAddressBuilder.BuildVarForNewAddress(data.CustomFileNameAddress, handleIndexer, tagService, addressLabelService, valueStore, scriptStore) : null;
            }

            // This is null unless UseExport was true.
            return csv;
        }

        /// <summary>
        /// Runs InitializeModule before the first use of any member, so the startup call has
        /// finished before either build method executes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static GuiExportMapper() {
            InitializeModule();
        }

        /// <summary>
        /// Both build methods depend on Services being a StudioServiceContainer, because every
        /// service accessor below casts to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetServices(Object context) {
            return ((BuildContexts.BuildContext)context).Services;
        }

        /// <summary>
        /// Supplies the store that only BuildCsvConfigFromContext passes to TQXmrQZSqM.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetValueContext(Object services) {
            return ((DeviceHosting.StudioServiceContainer)services).GetTempStore();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetTagService(Object services) {
            return ((DeviceHosting.StudioServiceContainer)services).GetHmiProjectBuilder();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetAddressLabelService(Object services) {
            return ((DeviceHosting.StudioServiceContainer)services).GetAddressLabelService();
        }

        /// <summary>
        /// This is the same call that BuildCsvConfigFromGuiData makes inline for its valueStore.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetValueStore(Object services) {
            return ((DeviceHosting.StudioServiceContainer)services).PPgnCCAGGI();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetScriptStore(Object services) {
            return ((DeviceHosting.StudioServiceContainer)services).GetTagLibraryUpdater();
        }

        /// <summary>
        /// Every exportData accessor casts to GuiExportData and throws InvalidCastException for any
        /// other type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Boolean IsExportEnabled(Object exportData) {
            return ((GuiExportData)exportData).UseExport;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static CSVExportLocationType GetLocationType(Object exportData) {
            return ((GuiExportData)exportData).LocationType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static CSVSaveTargetType GetSaveTargetType(Object exportData) {
            return ((GuiExportData)exportData).SaveTargetType;
        }

        /// <summary>
        /// Both arguments must be strings or null. A null operand adds nothing, because string
        /// concatenation treats it as empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object ConcatStrings(Object first, Object second) {
            return ((String)first) + ((String)second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static HistoryDataSaveMethod GetSaveMethod(Object exportData) {
            return ((GuiExportData)exportData).SaveMethod;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Boolean IsProgressUsed(Object exportData) {
            return ((GuiExportData)exportData).UseProgress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetProgressAddress(Object exportData) {
            return ((GuiExportData)exportData).ProgressAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Boolean IsPasswordUsed(Object exportData) {
            return ((GuiExportData)exportData).UsePassword;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetPassword(Object exportData) {
            return ((GuiExportData)exportData).Password;
        }

        /// <summary>
        /// Throws NullReferenceException for a null text, so the password must be set whenever
        /// UsePassword is true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 GetStringLength(Object text) {
            return ((String)text).Length;
        }

        /// <summary>
        /// Convert.ToUInt32 throws OverflowException for negative input. The only caller passes a
        /// length plus one, so this never happens there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static UInt32 ToUInt32(Int32 value) {
            return Convert.ToUInt32(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetTriggerAddress(Object exportData) {
            return ((GuiExportData)exportData).TriggerAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetPositionAddress(Object exportData) {
            return ((GuiExportData)exportData).PositionAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Boolean IsRegSubDirUsed(Object exportData) {
            return ((GuiExportData)exportData).UseRegSubDir;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetSubDir(Object exportData) {
            return ((GuiExportData)exportData).SubDir;
        }

        /// <summary>
        /// Trim removes leading and trailing whitespace only; inner spaces stay.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object TrimString(Object text) {
            return ((String)text).Trim();
        }

        /// <summary>
        /// The two flags are passed unchanged to ToVarFromText, and the mapper always calls this
        /// with false, false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object CreateVar(Object text, Boolean first, Boolean second) {
            return VarConversion.ValueConverter2.ToVarFromText(text, first, second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetSubDirAddress(Object exportData) {
            return ((GuiExportData)exportData).SubDirAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Boolean IsCustomFileNameUsed(Object exportData) {
            return ((GuiExportData)exportData).UseCustomFileName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetCustomFileNameAddress(Object exportData) {
            return ((GuiExportData)exportData).CustomFileNameAddress;
        }

        /// <summary>
        /// Called only from the static constructor, so it runs once per application domain.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeModule() {
            Bootstrap.StartupInitializer.kLjw4iIsCLsZtxc4lksN0j();
        }}}
