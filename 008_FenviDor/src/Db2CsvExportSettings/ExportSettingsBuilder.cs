/*
 * Turns GUI export settings into a Db2Csv record for a CSV export. The record holds a flag word
 * with bits for the storage target, save method, progress and password, plus compiled address
 * variables for the trigger, progress, destination, sub-directory and file name. Both extension
 * methods build the same record and differ only in how an address becomes a variable. One resolves
 * addresses through the register table service; the other calls
 * RegisterCompiler.CreateVarForNewAddress with a caller-supplied delegate that maps an address to
 * a PLC id. Both cast their arguments to GuiExportData and IBuildContext, so any other type throws
 * InvalidCastException, and both return null when export is off.
 */
using System;
using Torvoto;
using Torvoto.Encoding.Conversion;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Models.Components.Common.GuiExport;
using AddressCompiler;
using AddressInfos;
using BuildContexts;
using DeviceHosting;
using DeviceTagAccess;
using RegisterTables;
using VariableTags;

namespace Db2CsvExportSettings
{
    /// <summary>
    /// convert db to csv strct
    /// </summary>
    internal static class ExportSettingsBuilder
    {
        /// <summary>
        /// 获取csv输出配置信息结构体，地址通过寄存器表解析
        /// </summary>
        /// <param name="data">导出设置数据</param>
        /// <param name="context">编译上下文</param>
        /// <returns>csv输出配置信息，未使用导出功能时为null</returns>
        public static Db2Csv BuildCsvExport(this object data, object context)
        {
            // Each SetBits call below writes its own range of _flag (bits 0-3, 8-10, 12, 13 and
            // 14), so no setting overwrites another and the calls can run in any order.
            var exportData = (GuiExportData)data;
            var services = ((IBuildContext)context).Services;
            Db2Csv csvInfoStruct = null;
            // All five services are fetched before the UseExport check, and each is handed
            // unchanged to every BuildAddressValue call below.
            IRegisterTable registerTable = services.RegisterTableService();
            IDeviceModelService deviceModelService = services.HmiProjectService();
            IReadonlyAddressLabelService addressLabelService = services.AddressLabelService();
            IDeviceTagService deviceTagService = services.DeviceTagLibraryService();
            IVariableTagService variableTagService = services.SessionCache();
            // With UseExport off, nothing is compiled and the method returns null, so callers must
            // check for null before using the record.
            if (exportData.UseExport)      //使用了导出到csv功能
            {
                csvInfoStruct = new Db2Csv();
                // Storage target bits are written only for export on the panel itself; for
                // RegisterLocation, bits 0-3 keep the new record's value and the destination comes
                // from _target instead.
                if (exportData.LocationType == CSVExportLocationType.ExportLocation)  //导出地点是触摸屏本机
                {
                    var targetType = exportData.SaveTargetType;
                    switch (targetType)
                    {
                        // HMI (the default, the panel itself) and SD are value 0 in bits 0-3, so
                        // nothing needs setting. USB1, USB2 and CompactFlash are 1, 2 and 3.
                        case CSVSaveTargetType.HMI:
                        case CSVSaveTargetType.SD: break;
                        case CSVSaveTargetType.USB1: BitHelper.SetBits(ref csvInfoStruct._flag, 0, 4, 1); break;
                        case CSVSaveTargetType.USB2: BitHelper.SetBits(ref csvInfoStruct._flag, 0, 4, 2); break;
                        case CSVSaveTargetType.MemoryCardFile: BitHelper.SetBits(ref csvInfoStruct._flag, 0, 4, 3); break;
                        // An unrecognised target throws before any address is compiled, so the
                        // build stops and never returns a half-filled record.
                        default: throw new InvalidOperationException($"未知的SaveTarget类型:{exportData.SaveTargetType.ToString()}");
                    }
                }
                // Unlike the storage target, the save method is encoded for every location type.
                var saveMethod = exportData.SaveMethod;
                switch (saveMethod)
                {
                    case HistoryDataSaveMethod.Overwrite:
                    case HistoryDataSaveMethod.Auto:
                        // Bits 8-10 hold the save method: 0 overwrites the file (a database operation's
                        // Auto), 1 appends to it (EveryDay, the recipe query's default).
                        // Writing 0 explicitly keeps the choice visible even though a fresh record
                        // already has 0 there.
                        BitHelper.SetBits(ref csvInfoStruct._flag, 8, 3, 0); break;
                    case HistoryDataSaveMethod.Additional:
                    case HistoryDataSaveMethod.EveryDay:
                        BitHelper.SetBits(ref csvInfoStruct._flag, 8, 3, 1); break;
                    default: throw new InvalidOperationException($"未知的SaveMethod类型:{exportData.SaveMethod.ToString()}");
                }
                // _percent is compiled only when bit 12 is set, so the two always agree; otherwise
                // _percent keeps the value the new record gives it.
                if (exportData.UseProgress)
                {
                    BitHelper.SetBits(ref csvInfoStruct._flag, 12, 1, 1);//是否使用导出进度
                    csvInfoStruct._percent = RegisterCompiler.BuildAddressValue(exportData.ProgressAddress, registerTable, deviceModelService, addressLabelService, deviceTagService, variableTagService, false);
                }
                if (exportData.UsePassword)   //使用密码
                {
                    // Bits 13 and 14 are set together, so a password always comes with the
                    // encrypted compressed format, and the else branch leaves both clear.
                    BitHelper.SetBits(ref csvInfoStruct._flag, 13, 1, 1);//使用密码
                    BitHelper.SetBits(ref csvInfoStruct._flag, 14, 1, 1);//使用加密压缩格式
                    // Example: the password "abc" gives _pswdLen 4 and _pswdStr "abc\0". A null
                    // Password throws NullReferenceException here.
                    csvInfoStruct._pswdLen = Convert.ToUInt32(exportData.Password.Length + 1); //要加上末尾的\0
                    csvInfoStruct._pswdStr = exportData.Password + "\0";
                }
                else
                {
                    // Without a password the record holds a zero length and an empty string rather
                    // than null.
                    csvInfoStruct._pswdLen = 0;
                    csvInfoStruct._pswdStr = string.Empty;
                }
                // The trigger address is compiled on every path, with no flag guarding it, so an
                // export always needs a trigger.
                csvInfoStruct._trig = RegisterCompiler.BuildAddressValue(exportData.TriggerAddress, registerTable, deviceModelService, addressLabelService, deviceTagService, variableTagService, false);  //标签地址
                // Only RegisterLocation export has a destination address. Any other location leaves _target
                // null.
                csvInfoStruct._target = exportData.LocationType == CSVExportLocationType.RegisterLocation ? RegisterCompiler.BuildAddressValue(exportData.PositionAddress, registerTable, deviceModelService, addressLabelService, deviceTagService, variableTagService, false) : null;  //存储地址
                // The sub-directory is either a register address or fixed text. A literal such as
                // "  logs " is trimmed to "logs" before conversion, and a null SubDir throws on
                // Trim.
                csvInfoStruct._subDir = exportData.UseRegSubDir ? RegisterCompiler.BuildAddressValue(exportData.SubDirAddress, registerTable, deviceModelService, addressLabelService, deviceTagService, variableTagService, false) : VarFactory.StringToVar(exportData.SubDir.Trim(), false, false);
                // _csvName stays null unless a custom file name address is enabled.
                csvInfoStruct._csvName = exportData.UseCustomFileName ? RegisterCompiler.BuildAddressValue(exportData.CustomFileNameAddress, registerTable, deviceModelService, addressLabelService, deviceTagService, variableTagService, false) : null;
            }
            // The result is either null or a record whose flag bits match the address fields
            // filled above.
            return csvInfoStruct;
        }

        /// <summary>
        /// 获取csv输出配置信息结构体
        /// </summary>
        /// <param name="data">导出设置数据</param>
        /// <param name="context">编译上下文</param>
        /// <param name="funcGetPLCName">获得PLC id的委托</param>
        /// <returns>csv输出配置信息，未使用导出功能时为null</returns>
        public static Db2Csv BuildCsvExportWithResolver(this object data, object context, Func<IAddressInfo, int> funcGetPLCName)
        {
            // This method repeats BuildCsvExport step for step but fetches no register table. Each
            // address goes through CreateVarForNewAddress with funcGetPLCName, so a change to the
            // flag layout must be made in both methods.
            var exportData = (GuiExportData)data;
            var services = ((IBuildContext)context).Services;
            Db2Csv csvInfoStruct = null;
            IDeviceModelService deviceModelService = services.HmiProjectService();
            IReadonlyAddressLabelService addressLabelService = services.AddressLabelService();
            IDeviceTagService deviceTagService = services.DeviceTagLibraryService();
            IVariableTagService variableTagService = services.SessionCache();
            // As above, the services are only read once UseExport is true, and otherwise the
            // method returns null.
            if (exportData.UseExport)      //使用了导出到csv功能
            {
                csvInfoStruct = new Db2Csv();
                // The storage target bits follow the same encoding as in BuildCsvExport: HMI and
                // SD leave bits 0-3 untouched, while USB1, USB2 and MemoryCardFile write 1, 2 and
                // 3.
                if (exportData.LocationType == CSVExportLocationType.ExportLocation)  //导出地点是触摸屏本机
                {
                    var targetType = exportData.SaveTargetType;
                    switch (targetType)
                    {
                        case CSVSaveTargetType.HMI:
                        case CSVSaveTargetType.SD: break;
                        case CSVSaveTargetType.USB1: BitHelper.SetBits(ref csvInfoStruct._flag, 0, 4, 1); break;
                        case CSVSaveTargetType.USB2: BitHelper.SetBits(ref csvInfoStruct._flag, 0, 4, 2); break;
                        case CSVSaveTargetType.MemoryCardFile: BitHelper.SetBits(ref csvInfoStruct._flag, 0, 4, 3); break;
                        default: throw new InvalidOperationException($"未知的SaveTarget类型:{exportData.SaveTargetType.ToString()}");
                    }
                }
                var saveMethod = exportData.SaveMethod;
                // Overwrite and Auto write 0 into bits 8-10, and Additional and EveryDay write 1,
                // the same mapping as the first method.
                switch (saveMethod)
                {
                    case HistoryDataSaveMethod.Overwrite:
                    case HistoryDataSaveMethod.Auto:
                        BitHelper.SetBits(ref csvInfoStruct._flag, 8, 3, 0); break;
                    case HistoryDataSaveMethod.Additional:
                    case HistoryDataSaveMethod.EveryDay:
                        BitHelper.SetBits(ref csvInfoStruct._flag, 8, 3, 1); break;
                    default: throw new InvalidOperationException($"未知的SaveMethod类型:{exportData.SaveMethod.ToString()}");
                }
                if (exportData.UseProgress)
                {
                    BitHelper.SetBits(ref csvInfoStruct._flag, 12, 1, 1);//是否使用导出进度
                    // funcGetPLCName is passed through so that the progress address is tied to the
                    // PLC id the delegate returns for it.
                    csvInfoStruct._percent = RegisterCompiler.CreateVarForNewAddress(exportData.ProgressAddress, funcGetPLCName, deviceModelService, addressLabelService, deviceTagService, variableTagService);
                }
                if (exportData.UsePassword)   //使用密码
                {
                    // The password bits and the trailing "\0" length rule match BuildCsvExport
                    // exactly.
                    BitHelper.SetBits(ref csvInfoStruct._flag, 13, 1, 1);//使用密码
                    BitHelper.SetBits(ref csvInfoStruct._flag, 14, 1, 1);//使用加密压缩格式
                    csvInfoStruct._pswdLen = Convert.ToUInt32(exportData.Password.Length + 1); //要加上末尾的\0
                    csvInfoStruct._pswdStr = exportData.Password + "\0";
                }
                else
                {
                    csvInfoStruct._pswdLen = 0;
                    csvInfoStruct._pswdStr = string.Empty;
                }
                // The trigger is again compiled on every path.
                csvInfoStruct._trig = RegisterCompiler.CreateVarForNewAddress(exportData.TriggerAddress, funcGetPLCName, deviceModelService, addressLabelService, deviceTagService, variableTagService);  //标签地址
                // The destination is compiled only for RegisterLocation; any other location stores
                // null.
                csvInfoStruct._target = exportData.LocationType == CSVExportLocationType.RegisterLocation ? RegisterCompiler.CreateVarForNewAddress(exportData.PositionAddress, funcGetPLCName, deviceModelService, addressLabelService, deviceTagService, variableTagService) : null;  //存储地址
                // The literal sub-directory path does not use the delegate, since fixed text has
                // no address to resolve.
                csvInfoStruct._subDir = exportData.UseRegSubDir ? RegisterCompiler.CreateVarForNewAddress(exportData.SubDirAddress, funcGetPLCName, deviceModelService, addressLabelService, deviceTagService, variableTagService) : VarFactory.StringToVar(exportData.SubDir.Trim(), false, false);
                // As in the first method, _csvName is null unless UseCustomFileName is set.
                csvInfoStruct._csvName = exportData.UseCustomFileName ? RegisterCompiler.CreateVarForNewAddress(exportData.CustomFileNameAddress, funcGetPLCName, deviceModelService, addressLabelService, deviceTagService, variableTagService) : null;
            }
            return csvInfoStruct;
        }
    }
}
