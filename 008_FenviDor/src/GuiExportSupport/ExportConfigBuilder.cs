/*
 * Turns GUI export settings into an ExportConfig, or returns null when export is disabled.
 * ToExportConfig casts data to GuiExportData and owner to ServiceHost, then takes the item
 * collection, formula repository, address labels and data format from the host's Services. It
 * packs the save target, save method, progress and password options into fields of t4wF5teONk
 * through BitHelper.SetBits. It then builds each address-driven value with
 * BindingFactory.arll2yPlD2, passing those same four services.
 */
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Models.Components.Common.GuiExport;
using System;

namespace GuiExportSupport
{
    static class ExportConfigBuilder
    {

        /// <summary>
        /// Both casts are unchecked, so a data or owner object of another type throws
        /// InvalidCastException before UseExport is read.
        /// </summary>
        public static namUcI4OeGyxpmq1aOR.ExportConfig ToExportConfig(this object data, object owner)
        {
            namUcI4OeGyxpmq1aOR.ExportConfig config = null;
            s9g641kOjde4m1CNda.BuildServices services = ((iHXbPQ1UWtUfeYq465.ServiceHost)owner).Services;
            CollectionContracts.IItemCollection items = services.YunUSBT4L6;
            aq6FxM9mSHrXiItt3NO.IFormulaRepository formulas = services.Aw6UFXn5rc;
            IReadonlyAddressLabelService labels = services.d9fUihVc9o;
            KJ6QP4CDp0Ha0VN6ffx.DataFormat format = services.rGZqbnLGYi;
            GuiExportData export = (GuiExportData)data;
            if (export.UseExport)
            {
                config = new namUcI4OeGyxpmq1aOR.ExportConfig();
                // The save target is encoded only for local exports. For remote exports, these
                // SetBits calls never run.
                if (export.LocationType == CSVExportLocationType.Local)
                {
                    switch (export.SaveTargetType)
                    {
                        // USB writes nothing here, unlike SDCard (1), Ftp (2) and Email (3), which
                        // each write their code with arguments 0 and 4. USB therefore keeps
                        // whatever value the new config starts with.
                        case CSVSaveTargetType.USB:
                            break;
                        case CSVSaveTargetType.SDCard:
                            Torvoto.BitHelper.SetBits(ref config.t4wF5teONk, 0, 4, 1);
                            break;
                        case CSVSaveTargetType.Ftp:
                            Torvoto.BitHelper.SetBits(ref config.t4wF5teONk, 0, 4, 2);
                            break;
                        case CSVSaveTargetType.Email:
                            Torvoto.BitHelper.SetBits(ref config.t4wF5teONk, 0, 4, 3);
                            break;
                        default:
                            throw new InvalidOperationException("未知的SaveTarget类型:" + export.SaveTargetType.ToString());
                    };
                }
                // Auto writes 0 and Trigger writes 1 with arguments 8 and 3. Any other value
                // throws InvalidOperationException, so no config is returned.
                switch (export.SaveMethod)
                {
                    case HistoryDataSaveMethod.Auto:
                        Torvoto.BitHelper.SetBits(ref config.t4wF5teONk, 8, 3, 0);
                        break;
                    case HistoryDataSaveMethod.Trigger:
                        Torvoto.BitHelper.SetBits(ref config.t4wF5teONk, 8, 3, 1);
                        break;
                    default:
                        throw new InvalidOperationException("未知的SaveMethod类型:" + export.SaveMethod.ToString());
                };
                if (export.UseProgress)
                {
                    // The progress address is bound only when UseProgress is set. Otherwise
                    // VNTen9a9GD keeps its initial value.
                    Torvoto.BitHelper.SetBits(ref config.t4wF5teONk, 12, 1, 1);
                    config.VNTen9a9GD = jvQCxygrPhubURLJuJZ.BindingFactory.arll2yPlD2(export.ProgressAddress, items, formulas, labels, format);
                };
                if (export.UsePassword)
                {
                    Torvoto.BitHelper.SetBits(ref config.t4wF5teONk, 13, 1, 1);
                    Torvoto.BitHelper.SetBits(ref config.t4wF5teONk, 14, 1, 1);
                    // The count includes the NUL terminator appended below. For example, "abc"
                    // gives 4 and the stored string "abc\0".
                    config.FsseU8HuSZ = System.Convert.ToUInt32(export.Password.Length + 1);
                    config.GK8eqh6f4T = export.Password + "\0";
                }
                else
                {
                    config.FsseU8HuSZ = 0u;
                    config.GK8eqh6f4T = string.Empty;
                };
                // The trigger address is bound for every enabled export, whatever the save method.
                config.pIJFKGJbOd = jvQCxygrPhubURLJuJZ.BindingFactory.arll2yPlD2(export.TriggerAddress, items, formulas, labels, format);
                if (export.LocationType == CSVExportLocationType.Remote)
                {
                    // Only remote exports bind PositionAddress. Local exports clear TeDFz1kVGE
                    // explicitly.
                    config.TeDFz1kVGE = jvQCxygrPhubURLJuJZ.BindingFactory.arll2yPlD2(export.PositionAddress, items, formulas, labels, format);
                }
                else
                {
                    config.TeDFz1kVGE = null;
                };
                if (export.UseRegSubDir)
                {
                    config.VqJebxgV36 = jvQCxygrPhubURLJuJZ.BindingFactory.arll2yPlD2(export.SubDirAddress, items, formulas, labels, format);
                }
                else
                {
                    // A fixed subdirectory is trimmed before it is resolved. SubDir must therefore
                    // be non-null whenever UseRegSubDir is false.
                    config.VqJebxgV36 = nkJowqPpgGAcnegrSa.SubDirectoryResolver.h9LMI5cn9L(export.SubDir.Trim(), false, false);
                };
                if (export.UseCustomFileName)
                {
                    config.hSme4tDuRP = jvQCxygrPhubURLJuJZ.BindingFactory.arll2yPlD2(export.CustomFileNameAddress, items, formulas, labels, format);
                }
                else
                {
                    // Without a custom file name address, hSme4tDuRP is null.
                    config.hSme4tDuRP = null;
                };
            };
            return config;
        }
    }
}
