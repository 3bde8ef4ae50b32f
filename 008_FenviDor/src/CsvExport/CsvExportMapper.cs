/*
 * Builds a Db2Csv export descriptor from an ExportCSVModel that is passed in as object.
 * CreateCsvOptions reads the model through the small extension getters below, and each of them
 * casts to ExportCSVModel. It packs the save target, save method, progress and password options
 * into _flag with BitHelper.SetBits and fills the variable fields. Register addresses become Var
 * values through ResolveVariable, which hands the same five context objects to
 * RegisterAddressBuilder.lYUmE9O2fx, while a literal subdirectory goes through
 * ValueConverter2.ToVarFromText. No state is kept between calls, and each call returns a new
 * Db2Csv or null.
 */
using System;
using System.Linq;
using VarConversion;
using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.ExportCSV;
using VariableFactories;

namespace CsvExport
{
    internal static class CsvExportMapper
    {
        /// <summary>
        /// Returns null when export is switched off, so callers must handle null. It throws
        /// InvalidOperationException for a SaveTarget or SaveMethod outside the listed cases, and
        /// the message carries that value. The five context arguments are only forwarded to
        /// ResolveVariable. An obj that is not an ExportCSVModel fails with InvalidCastException at
        /// the first getter.
        /// </summary>
        public static Db2Csv CreateCsvOptions(this object obj, object hmiGlobal, object localization, object localizationResourceMapping, object macroManager, object driverRetriever)
        {
            Db2Csv db2Csv = null;

            if (!obj.GetIsExportCsv())
            {
                return null;
            }

            db2Csv = new Db2Csv();

            // The save target is encoded only for ExportToSaveTarget; for other location types
            // this method leaves that part of _flag unwritten.
            if (obj.GetCsvExportLocationType() == CSVExportLocationType.ExportToSaveTarget)
            {
                switch (obj.GetSaveTarget())
                {
                    case CSVSaveTargetType.CloudServer:
                        BitHelper.SetBits(ref db2Csv._flag, 0, 4, 1);
                        break;
                    case CSVSaveTargetType.SMBServer:
                        BitHelper.SetBits(ref db2Csv._flag, 0, 4, 2);
                        break;
                    case CSVSaveTargetType.BuiltinFTPServer:
                        BitHelper.SetBits(ref db2Csv._flag, 0, 4, 3);
                        break;
                    // Local writes nothing, so the field that the other cases set with arguments 0
                    // and 4 keeps whatever value the new Db2Csv already has.
                    case CSVSaveTargetType.Local:
                        break;
                    default:
                        throw new InvalidOperationException((string)ConcatStrings("未知的SaveTarget类型:", obj.GetSaveTarget().ToString()));
                }
            }

            switch (obj.GetSaveMethod())
            {
                case HistoryDataSaveMethod.OverrideSave:
                    // OverrideSave still writes 0 explicitly, so the field set with arguments 8
                    // and 3 is written for both known methods.
                    BitHelper.SetBits(ref db2Csv._flag, 8, 3, 0);
                    break;
                case HistoryDataSaveMethod.CreateNewFile:
                    BitHelper.SetBits(ref db2Csv._flag, 8, 3, 1);
                    break;
                default:
                    throw new InvalidOperationException((string)ConcatStrings("未知的SaveMethod类型:", obj.GetSaveMethod().ToString()));
            }

            if (obj.GetIsUseProgressReg())
            {
                // _percent is assigned only when the progress register is enabled; otherwise this
                // method never sets it.
                BitHelper.SetBits(ref db2Csv._flag, 12, 1, 1);
                db2Csv._percent = (Var)obj.GetExportProgressAddress().ResolveVariable(hmiGlobal, localization, localizationResourceMapping, macroManager, driverRetriever);
            }

            if (obj.GetUsePassword())
            {
                // Password use sets two single-bit fields together, with arguments 13 and 14.
                BitHelper.SetBits(ref db2Csv._flag, 13, 1, 1);
                BitHelper.SetBits(ref db2Csv._flag, 14, 1, 1);
                // The length counts the terminator that is appended next: password "abc" gives
                // _pswdLen 4 and _pswdStr "abc\0". A null password throws NullReferenceException
                // in GetStringLength.
                db2Csv._pswdLen = ToUInt32Value(obj.GetPassword().GetStringLength() + 1);
                db2Csv._pswdStr = (string)ConcatStrings(obj.GetPassword(), "\0");
            }
            else
            {
                // Without a password, both fields are written empty, so they never hold leftover
                // values.
                db2Csv._pswdLen = 0;
                db2Csv._pswdStr = string.Empty;
            }

            db2Csv._trig = (Var)obj.GetTriggerRegisterAddress().ResolveVariable(hmiGlobal, localization, localizationResourceMapping, macroManager, driverRetriever);

            // _target is resolved only for ExportToFolder; for any other location type it is null.
            db2Csv._target = (Var)(obj.GetCsvExportLocationType() == CSVExportLocationType.ExportToFolder
                             ? obj.GetRegisterLocationAddress().ResolveVariable(hmiGlobal, localization, localizationResourceMapping, macroManager, driverRetriever)
                             : null);

            // The subdirectory comes either from a register address or from the literal
            // SubDirectory text, which is trimmed and then converted with both flags false. A null
            // SubDirectory throws in TrimString.
            db2Csv._subDir = (Var)(obj.GetIsUseSubAddressDirectory() ? obj.GetSubDirectoryAddress().ResolveVariable(hmiGlobal, localization, localizationResourceMapping, macroManager, driverRetriever) : obj.GetSubDirectory().TrimString().ResolveDirectory(false, false));

            // A custom file name register is used only when each run creates a new file and the
            // custom name option is on; in every other case _csvName is null.
            db2Csv._csvName = (Var)(obj.GetSaveMethod() == HistoryDataSaveMethod.CreateNewFile && obj.GetIsCustomFileName()
                              ? obj.GetCustomFileNameAddress().ResolveVariable(hmiGlobal, localization, localizationResourceMapping, macroManager, driverRetriever)
                              : null);

            return db2Csv;
        }

        internal static bool GetIsExportCsv(this object obj)
        {
            return ((ExportCSVModel)obj).IsExportCSV;
        }

        internal static CSVExportLocationType GetCsvExportLocationType(this object obj)
        {
            return ((ExportCSVModel)obj).CSVExportLocationType;
        }

        internal static CSVSaveTargetType GetSaveTarget(this object obj)
        {
            return ((ExportCSVModel)obj).SaveTarget;
        }

        /// <summary>
        /// string.Concat treats a null argument as empty, so a null second part still yields the
        /// first string. A non-string argument throws InvalidCastException.
        /// </summary>
        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        internal static HistoryDataSaveMethod GetSaveMethod(this object obj)
        {
            return ((ExportCSVModel)obj).SaveMethod;
        }

        internal static bool GetIsUseProgressReg(this object obj)
        {
            return ((ExportCSVModel)obj).IsUseProgressReg;
        }

        internal static object GetExportProgressAddress(this object obj)
        {
            return ((ExportCSVModel)obj).ExportProgressAddress;
        }

        /// <summary>
        /// Every register address in CreateCsvOptions resolves through here with the same five
        /// context objects, and the caller casts the result to Var.
        /// </summary>
        internal static object ResolveVariable(this object obj, object hmiGlobal, object localization, object localizationResourceMapping, object macroManager, object driverRetriever)
        {
            return RegisterAddressBuilder.lYUmE9O2fx(obj, hmiGlobal, localization, localizationResourceMapping, macroManager, driverRetriever);
        }

        internal static bool GetUsePassword(this object obj)
        {
            return ((ExportCSVModel)obj).UsePassword;
        }

        internal static object GetPassword(this object obj)
        {
            return ((ExportCSVModel)obj).Password;
        }

        internal static int GetStringLength(this object s)
        {
            return ((string)s).Length;
        }

        /// <summary>
        /// Convert.ToUInt32 throws OverflowException for negative input; here the input is always a
        /// string length plus one.
        /// </summary>
        internal static uint ToUInt32Value(int value)
        {
            return Convert.ToUInt32(value);
        }

        internal static object GetTriggerRegisterAddress(this object obj)
        {
            return ((ExportCSVModel)obj).TriggerRegisterAddress;
        }

        internal static object GetRegisterLocationAddress(this object obj)
        {
            return ((ExportCSVModel)obj).RegisterLocationAddress;
        }

        internal static bool GetIsUseSubAddressDirectory(this object obj)
        {
            return ((ExportCSVModel)obj).IsUseSubAddressDirectory;
        }

        internal static object GetSubDirectory(this object obj)
        {
            return ((ExportCSVModel)obj).SubDirectory;
        }

        internal static object TrimString(this object obj)
        {
            // Trim removes leading and trailing whitespace, so "  logs " becomes "logs" before
            // conversion.
            return ((string)obj).Trim();
        }

        internal static object ResolveDirectory(this object obj, bool param1, bool param2)
        {
            // Both flags are passed straight through to ToVarFromText; CreateCsvOptions always
            // passes false for both.
            return ValueConverter2.ToVarFromText(obj, param1, param2);
        }

        internal static object GetSubDirectoryAddress(this object obj)
        {
            return ((ExportCSVModel)obj).SubDirectoryAddress;
        }

        internal static bool GetIsCustomFileName(this object obj)
        {
            return ((ExportCSVModel)obj).IsCustomFileName;
        }

        internal static object GetCustomFileNameAddress(this object obj)
        {
            return ((ExportCSVModel)obj).CustomFileNameAddress;
        }
    }
}
