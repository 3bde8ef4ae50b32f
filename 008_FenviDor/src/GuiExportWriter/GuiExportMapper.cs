/*
 * Turns a GUI export model into an ExportConfig for the export writer. BuildExportConfig, an
 * extension on object, pulls four services out of a build context. It then reads the model's
 * settings through small accessor helpers, packs its choices into the c8XS0CAFSs field with
 * BitHelper.SetBits, and resolves each configured address through AddressResolver with the same
 * four services. It returns null when export is off, and throws InvalidOperationException for a
 * save target or save method value it has no case for.
 */
using System;
using System.Runtime.CompilerServices;

namespace GuiExportWriter
{
    internal static class GuiExportMapper
    {
        /// <summary>
        /// Expects data to be a GuiExportData and context an Options.BuildContext whose Services is
        /// a BuildServices. The four services are read before the UseExport check, so these casts
        /// must succeed even when export is disabled. Each GetServices call reads Services again
        /// instead of reusing the first result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public static ExportConfig BuildExportConfig(this object data, object context)
        {
            ExportConfig result = null;
            DataType2 contextValue = (DataType2)GetContextValue(GetServices(context));
            ModelWrapper progressSource = (ModelWrapper)GetProgressSource(GetServices(context));
            FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService labelService = (FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService)GetLabelService(GetServices(context));
            AddressType2 triggerSource = (AddressType2)GetTriggerSource(GetServices(context));

            // A disabled export yields null rather than an empty config, so callers must handle a
            // null result.
            if (!IsExportEnabled(data))
                return result;

            result = new ExportConfig();

            // Save target codes are written only for a Local location; for any other location type
            // the SaveTargetType setting is ignored.
            if (GetLocationType(data) == FenviDor.Hmi.Components.Parts.CSVExportLocationType.Local)
            {
                FenviDor.Hmi.Components.Parts.CSVSaveTargetType saveTarget = GetSaveTargetType(data);

                switch (saveTarget)
                {
                    // File makes no SetBits call and leaves c8XS0CAFSs untouched here. PLC, USB
                    // and Ftp write codes 1, 2 and 3, each with the same arguments 0 and 4.
                    case FenviDor.Hmi.Components.Parts.CSVSaveTargetType.File:
                        break;

                    case FenviDor.Hmi.Components.Parts.CSVSaveTargetType.PLC:
                        Torvoto.BitHelper.SetBits(ref result.c8XS0CAFSs, 0, 4, 1);
                        break;

                    case FenviDor.Hmi.Components.Parts.CSVSaveTargetType.USB:
                        Torvoto.BitHelper.SetBits(ref result.c8XS0CAFSs, 0, 4, 2);
                        break;

                    case FenviDor.Hmi.Components.Parts.CSVSaveTargetType.Ftp:
                        Torvoto.BitHelper.SetBits(ref result.c8XS0CAFSs, 0, 4, 3);
                        break;

                    // An enum value outside the four handled ones, such as one cast from an
                    // integer, stops the build with a message that ends in the value's name.
                    default:
                        {
                            string text = "未知的SaveTarget类型:";

                            throw new InvalidOperationException((string)ConcatStrings(text, saveTarget.ToString()));
                        }
                }
            }

            // Unlike the save target, the save method is encoded for every location type, as codes
            // 0 or 1 with arguments 8 and 3.
            FenviDor.Hmi.Components.Parts.HistoryDataSaveMethod saveMethod = GetSaveMethod(data);

            switch (saveMethod)
            {
                case FenviDor.Hmi.Components.Parts.HistoryDataSaveMethod.FixedCapacity:
                    Torvoto.BitHelper.SetBits(ref result.c8XS0CAFSs, 8, 3, 0);
                    break;

                case FenviDor.Hmi.Components.Parts.HistoryDataSaveMethod.AutomaticSegmentCoverage:
                    Torvoto.BitHelper.SetBits(ref result.c8XS0CAFSs, 8, 3, 1);
                    break;

                default:
                    throw new InvalidOperationException((string)ConcatStrings("未知的SaveMethod类型:", saveMethod.ToString()));
            }

            // The progress flag and the progress address go together; when progress is off,
            // dbCyw0WwOf is not assigned here.
            if (IsProgressUsed(data))
            {
                Torvoto.BitHelper.SetBits(ref result.c8XS0CAFSs, 12, 1, 1);

                result.dbCyw0WwOf = ResolveAddress(GetProgressAddress(data), contextValue, progressSource, labelService, triggerSource);
            }

            // Both SetBits calls, with arguments 13 and 14, are made only when a password is used;
            // otherwise neither is made.
            if (IsPasswordUsed(data))
            {
                Torvoto.BitHelper.SetBits(ref result.c8XS0CAFSs, 13, 1, 1);
                Torvoto.BitHelper.SetBits(ref result.c8XS0CAFSs, 14, 1, 1);

                // The stored length counts the NUL appended on the next line: a password "abc"
                // gives Dqcy2hbhe8 = 4 and pAKykmNhkM = "abc\0". A null password makes GetLength
                // throw NullReferenceException.
                result.Dqcy2hbhe8 = ToUInt32(GetLength(GetPassword(data)) + 1);
                result.pAKykmNhkM = (string)ConcatStrings(GetPassword(data), "\0");
            }
            else
            {
                // Without a password both fields are set explicitly, to 0 and an empty string,
                // with no trailing NUL.
                result.Dqcy2hbhe8 = 0u;
                result.pAKykmNhkM = string.Empty;
            }

            // The trigger address is resolved unconditionally, so every enabled export carries
            // one.
            result.aNqS3P0uoR = ResolveAddress(GetTriggerAddress(data), contextValue, progressSource, labelService, triggerSource);

            // A position address is kept only for the PLC location; Local and any other location
            // type get null.
            result.BDVSzCkVGi = GetLocationType(data) == FenviDor.Hmi.Components.Parts.CSVExportLocationType.PLC
                ? ResolveAddress(GetPositionAddress(data), contextValue, progressSource, labelService, triggerSource)
                : null;
            // The subdirectory comes either from a resolved address or from the literal SubDir
            // text, trimmed and passed to ValueBoxer with both flags false. A null SubDir throws
            // in TrimString.
            result.g4myiCew8O = IsRegSubDirUsed(data)
                ? ResolveAddress(GetSubDirAddress(data), contextValue, progressSource, labelService, triggerSource)
                : BoxValue(TrimString(GetSubDir(data)), false, false);
            // A custom file name is taken only as an address; without one, EJEydQdtBO is null.
            result.EJEydQdtBO = IsCustomFileNameUsed(data) ? ResolveAddress(GetCustomFileNameAddress(data), contextValue, progressSource, labelService, triggerSource) : null;

            return result;
        }

        /// <summary>
        /// Each accessor below casts its object argument to one concrete type and returns a single
        /// member. None of them checks for null, and a wrong argument type throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            return ((Options.BuildContext)context).Services;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetContextValue(object services)
        {
            return ((BuildServices)services).Vf62tl3mVZ;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetProgressSource(object services)
        {
            return ((BuildServices)services).kMe2rQavWU;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLabelService(object services)
        {
            return ((BuildServices)services).kYj2sWSZXH;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTriggerSource(object services) { return ((BuildServices)services).XRE20Y47gP; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsExportEnabled(object data) { return ((FenviDor.Hmi.Models.Components.Common.GuiExport.GuiExportData)data).UseExport; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.CSVExportLocationType GetLocationType(object data) { return ((FenviDor.Hmi.Models.Components.Common.GuiExport.GuiExportData)data).LocationType; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.CSVSaveTargetType GetSaveTargetType(object data) { return ((FenviDor.Hmi.Models.Components.Common.GuiExport.GuiExportData)data).SaveTargetType; }

        /// <summary>
        /// Both arguments must be strings or null, and string.Concat treats a null argument as
        /// empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second) { return string.Concat((string)first, (string)second); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.HistoryDataSaveMethod GetSaveMethod(object data) { return ((FenviDor.Hmi.Models.Components.Common.GuiExport.GuiExportData)data).SaveMethod; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsProgressUsed(object data) { return ((FenviDor.Hmi.Models.Components.Common.GuiExport.GuiExportData)data).UseProgress; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetProgressAddress(object data) { return ((FenviDor.Hmi.Models.Components.Common.GuiExport.GuiExportData)data).ProgressAddress; }

        /// <summary>
        /// All five values are passed on unchanged, so every address in the config is resolved
        /// against the same four services.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveAddress(object address, object contextValue, object progressSource, object labelService, object triggerSource) { return AddressResolver.i3r6ywbQGo(address, contextValue, progressSource, labelService, triggerSource); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsPasswordUsed(object data) { return ((FenviDor.Hmi.Models.Components.Common.GuiExport.GuiExportData)data).UsePassword; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPassword(object data) { return ((FenviDor.Hmi.Models.Components.Common.GuiExport.GuiExportData)data).Password; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetLength(object text) { return ((string)text).Length; }

        /// <summary>
        /// Convert.ToUInt32 throws OverflowException for a negative int, so the caller's length
        /// plus one must stay non-negative.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ToUInt32(int value) { return System.Convert.ToUInt32(value); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTriggerAddress(object data) { return ((FenviDor.Hmi.Models.Components.Common.GuiExport.GuiExportData)data).TriggerAddress; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPositionAddress(object data) { return ((FenviDor.Hmi.Models.Components.Common.GuiExport.GuiExportData)data).PositionAddress; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsRegSubDirUsed(object data) { return ((FenviDor.Hmi.Models.Components.Common.GuiExport.GuiExportData)data).UseRegSubDir; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSubDir(object data) { return ((FenviDor.Hmi.Models.Components.Common.GuiExport.GuiExportData)data).SubDir; }

        /// <summary>
        /// Leading and trailing whitespace is removed before boxing, so a SubDir of only spaces
        /// becomes an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TrimString(object text) { return ((string)text).Trim(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BoxValue(object value, bool first, bool second) { return ValueBoxer.em9GPULZej(value, first, second); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSubDirAddress(object data) { return ((FenviDor.Hmi.Models.Components.Common.GuiExport.GuiExportData)data).SubDirAddress; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsCustomFileNameUsed(object data) { return ((FenviDor.Hmi.Models.Components.Common.GuiExport.GuiExportData)data).UseCustomFileName; }

        /// <summary>
        /// Read only when UseCustomFileName is true; otherwise this address is never resolved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCustomFileNameAddress(object data)
        {
            return ((FenviDor.Hmi.Models.Components.Common.GuiExport.GuiExportData)data).CustomFileNameAddress;
        }
    }
}
