/*
 * Turns an ExportCSVModel into a Db2Csv record, or returns null when CSV export is switched off.
 * The extension method packs the model's choices into bit fields of _flag with BitHelper.SetBits.
 * It resolves each register address through RegisterCompiler.BuildAddressValue, passing along the
 * same five PLC objects. An unknown SaveTarget or SaveMethod throws InvalidOperationException, so
 * no partly built record is returned.
 */
namespace CsvExport
{
    using AddressCompiler;
    using Torvoto;
    using FenviDor.Build;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Components.Parts;
    using FenviDor.Hmi.Models.Components.Parts.ExportCSV;
    using System;

    internal static class CsvExportBuilder2
    {
        /// <summary>
        /// The five PLC objects are not read here; they are only forwarded to every
        /// BuildAddressValue call. Callers must handle a null result when IsExportCSV is false.
        /// </summary>
        public static Db2Csv BuildCsvExportConfig(
            this ExportCSVModel exportCSVModel, 
            object relayPlc, 
            object bitPlc, 
            object dwordPlc,
            object floatPlc, 
            object stringPlc)
        {
            Db2Csv db2_csv = null;

            if (exportCSVModel.IsExportCSV)
            {
                db2_csv = new Db2Csv();

                // Bits 0-3 of _flag hold the storage target only for external export; HMI leaves
                // them at 0, and an unknown value fails the build.
                if (exportCSVModel.CSVExportLocationType == CSVExportLocationType.ExportLocation)
                {
                    switch (exportCSVModel.SaveTarget)
                    {
                        case CSVSaveTargetType.HMI:
                            break;
                        case CSVSaveTargetType.SD:
                            // The 4-bit target codes are USB1 = 1, SD = 2 and Server = 3, so
                            // choosing SD writes 2 into bits 0-3.
                            BitHelper.SetBits(ref db2_csv._flag, 0, 4, 2);
                            break;
                        case CSVSaveTargetType.Server:
                            BitHelper.SetBits(ref db2_csv._flag, 0, 4, 3);
                            break;
                        case CSVSaveTargetType.USB1:
                            BitHelper.SetBits(ref db2_csv._flag, 0, 4, 1);
                            break;
                        default:
                            throw new InvalidOperationException("未知的SaveTarget类型:" + exportCSVModel.SaveTarget.ToString());
                    }
                }

                // Bits 8-10 hold the save mode: 0 keeps a single file, 1 writes a new file (every
                // day).
                switch (exportCSVModel.SaveMethod)
                {
                    case HistoryDataSaveMethod.SingleFile:
                        BitHelper.SetBits(ref db2_csv._flag, 8, 3, 0);
                        break;
                    case HistoryDataSaveMethod.EveryDay:
                        BitHelper.SetBits(ref db2_csv._flag, 8, 3, 1);
                        break;
                    default:
                        throw new InvalidOperationException("未知的SaveMethod类型:" + exportCSVModel.SaveMethod.ToString());
                }

                if (exportCSVModel.IsUseProgressReg)
                {
                    // Bit 12 marks that a progress register is used. _percent is assigned only
                    // here; otherwise it keeps whatever Db2Csv sets by default.
                    BitHelper.SetBits(ref db2_csv._flag, 12, 1, 1);
                    db2_csv._percent = RegisterCompiler.BuildAddressValue(exportCSVModel.ExportProgressAddress, relayPlc, bitPlc, dwordPlc, floatPlc, stringPlc);
                }

                if (exportCSVModel.UsePassword)
                {
                    // A password sets both bit 13 and bit 14.
                    BitHelper.SetBits(ref db2_csv._flag, 13, 1, 1);
                    BitHelper.SetBits(ref db2_csv._flag, 14, 1, 1);
                    // The length counts the trailing NUL appended on the next line; for example,
                    // "abc" gives _pswdLen 4 and _pswdStr "abc\0". Password must be non-null
                    // whenever UsePassword is true.
                    db2_csv._pswdLen = Convert.ToUInt32(exportCSVModel.Password.Length + 1);
                    db2_csv._pswdStr = exportCSVModel.Password + "\0";
                }
                else
                {
                    db2_csv._pswdLen = 0;
                    db2_csv._pswdStr = string.Empty;
                }

                // The trigger register is resolved for every export, whatever the location type.
                db2_csv._trig = RegisterCompiler.BuildAddressValue(exportCSVModel.TriggerRegisterAddress, relayPlc, bitPlc, dwordPlc, floatPlc, stringPlc);

                // Only RegisterLocation reads the destination from a register; with
                // ExportLocation, _target stays null and the target bits above apply instead.
                db2_csv._target = exportCSVModel.CSVExportLocationType == CSVExportLocationType.RegisterLocation ? RegisterCompiler.BuildAddressValue(exportCSVModel.RegisterLocationAddress, relayPlc, bitPlc, dwordPlc, floatPlc, stringPlc) : null;

                // Without a sub-directory register, the fixed SubDirectory text is trimmed and
                // converted with StringToVar, so SubDirectory must then be non-null.
                db2_csv._subDir = exportCSVModel.IsUseSubAddressDirectory ? RegisterCompiler.BuildAddressValue(exportCSVModel.SubDirectoryAddress, relayPlc, bitPlc, dwordPlc, floatPlc, stringPlc) : Torvoto.Encoding.Conversion.VarFactory.StringToVar(exportCSVModel.SubDirectory.Trim(), false, false);

                // A register-based file name applies only to the new-file mode; single-file mode
                // always leaves _csvName null.
                db2_csv._csvName = (exportCSVModel.SaveMethod == HistoryDataSaveMethod.EveryDay && exportCSVModel.IsCustomFileName) ? RegisterCompiler.BuildAddressValue(exportCSVModel.CustomFileNameAddress, relayPlc, bitPlc, dwordPlc, floatPlc, stringPlc) : null;
            }

            return db2_csv;
        }
    }
}
