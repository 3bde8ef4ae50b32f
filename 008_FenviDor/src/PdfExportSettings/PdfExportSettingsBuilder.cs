/*
 * Compiles a PDF-export model into a Db2Csv record by packing the save target, save method,
 * progress and password options into the _flag bit fields and compiling register addresses into
 * its other fields. Unsupported target or method values throw rather than yield a half-filled
 * record.
 */
using System;
using System.IO;
using AddressCompiler;
using Torvoto;
using Torvoto.Encoding.Conversion;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.ExportPDF;
using Caliburn.Micro;

namespace PdfExportSettings
{
    static class PdfExportSettingsBuilder
    {
        /// <summary>
        /// Returns null when PDF export is disabled, so callers must treat null as "no export"
        /// rather than expect an empty record.
        /// </summary>
        public static Db2Csv BuildPdfExportSettings(this object modelObject, object OperOffsTab, object var, object Data2Str, object DateTime2Str, object Id2Str)
        {
            ExportPDFModel model = (ExportPDFModel)modelObject;
            Db2Csv db2Csv = null;

            if (!model.IsExportPDF)
                return db2Csv;

            db2Csv = new Db2Csv();

            // Target bits 0-3 are set only for a constant location; HMI leaves them 0, and for a
            // register location they stay 0 with _target carrying the address instead.
            if (model.PDFExportLocationType == CSVExportLocationType.ExportLocation)
            {
                // HMI breaks without writing, so it relies on bits 0-3 keeping their starting
                // value.
                switch (model.SaveTargetPDF)
                {
                    case CSVSaveTargetType.HMI:
                        break;
                    case CSVSaveTargetType.USB1:
                        // For example, USB1 with every-day saving, no progress register and no
                        // password leaves 1 in bits 0-3 and 1 in bits 4-5, so the low byte reads
                        // 0x11 if _flag starts at zero.
                        Torvoto.BitHelper.SetBits(ref db2Csv._flag, 0, 4, 1);
                        break;
                    case CSVSaveTargetType.SD:
                        Torvoto.BitHelper.SetBits(ref db2Csv._flag, 0, 4, 2);
                        break;
                    case CSVSaveTargetType.Server:
                        Torvoto.BitHelper.SetBits(ref db2Csv._flag, 0, 4, 3);
                        break;
                    default:
                        throw new InvalidOperationException("未知的SaveTarget类型:" + model.SaveTargetPDF.ToString());
                }
            }

            // Bits 4-5 get the value 1 for every record, whatever the model's options.
            Torvoto.BitHelper.SetBits(ref db2Csv._flag, 4, 2, 1);

            // Method occupies bits 8-10: 0 for every day, 1 for a single file; any other method
            // throws instead of producing a partial record.
            switch (model.SaveMethodPDF)
            {
                case HistoryDataSaveMethod.EveryDay:
                    {
                        Torvoto.BitHelper.SetBits(ref db2Csv._flag, 8, 3, 0);
                        break;
                    }

                case HistoryDataSaveMethod.SingleFile:
                    {
                        Torvoto.BitHelper.SetBits(ref db2Csv._flag, 8, 3, 1);
                        break;
                    }

                default:
                    throw new InvalidOperationException("未知的SaveMethod类型:" + model.SaveMethodPDF.ToString());
            }

            if (model.IsUseProgressRegPDF)
            {
                // Bit 12 flags that _percent holds a compiled progress register, and the two are
                // only set together.
                Torvoto.BitHelper.SetBits(ref db2Csv._flag, 12, 1, 1);

                db2Csv._percent = RegisterCompiler.BuildAddressValue(model.ExportProgressAddressPDF, OperOffsTab, var, Data2Str, DateTime2Str, Id2Str);
            }

            if (model.UsePasswordPDF)
            {
                // Enabling a password sets both bit 13 and bit 14.
                Torvoto.BitHelper.SetBits(ref db2Csv._flag, 13, 1, 1);
                Torvoto.BitHelper.SetBits(ref db2Csv._flag, 14, 1, 1);
            }

            // The length counts the terminating NUL appended on the next line. For example, "abc"
            // gives _pswdLen 4 and _pswdStr "abc\0", while no password gives 0 and an empty
            // string.
            db2Csv._pswdLen = (model.UsePasswordPDF ? Convert.ToUInt32(model.PasswordPDF.Length + 1) : 0U);
            db2Csv._pswdStr = (model.UsePasswordPDF ? model.PasswordPDF + "\0" : String.Empty);

            // The trigger register is compiled for every enabled export, unlike the optional
            // fields below.
            db2Csv._trig = RegisterCompiler.BuildAddressValue(model.TriggerRegisterAddressPDF, OperOffsTab, var, Data2Str, DateTime2Str, Id2Str);

            db2Csv._target = model.PDFExportLocationType == CSVExportLocationType.RegisterLocation ? RegisterCompiler.BuildAddressValue(model.RegisterLocationAddressPDF, OperOffsTab, var, Data2Str, DateTime2Str, Id2Str) : null;

            // The subdirectory is either a compiled register address or the literal text trimmed
            // of surrounding whitespace, so " logs " is stored as "logs".
            db2Csv._subDir = model.IsUseSubAddressDirectoryPDF ? RegisterCompiler.BuildAddressValue(model.SubDirectoryAddressPDF, OperOffsTab, var, Data2Str, DateTime2Str, Id2Str) : VarFactory.StringToVar(model.SubDirectoryPDF.Trim(), false, false);

            // A custom file-name register is compiled only for single-file saving; otherwise the field
            // is null even if a custom name is set.
            db2Csv._csvName = model.SaveMethodPDF == HistoryDataSaveMethod.SingleFile && model.IsCustomFileNamePDF ? RegisterCompiler.BuildAddressValue(model.CustomFileNameAddressPDF, OperOffsTab, var, Data2Str, DateTime2Str, Id2Str) : null;

            return db2Csv;
        }
    }
}
