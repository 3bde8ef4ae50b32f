/*
 * Conversions shared by the alarm-and-event spreadsheet import. They turn NPOI cells and strings
 * into data types, bounded integers, enums and comparators, and look up device and register ids in
 * the current project by name. The cell converters report bad input by throwing, so a row parser
 * that calls them inside a try block rejects the whole row. The lookups follow the Try pattern and
 * return false, leaving Guid.Empty or 0, when nothing matches.
 */
using Csla;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using NPOI.SS.UserModel;
using System;
using System.Globalization;
using System.Linq;

namespace FenviDor.HMI.ImportExportNew
{
    /// <summary>
    /// 报警和事件导入助手
    /// </summary>
    public static class AlarmAndEventImportHelper
    {
        /// <summary>
        /// V1版本
        /// </summary>
        public const string VersionV1 = "V1";

        /// <summary>
        /// 数据类型
        /// </summary>
        public static string[] DataTypeArray
        {
            // A new array is built on every read. Each entry's position is cast straight to
            // DataType, so the order must follow the enum's underlying values: "32-bit Signed" at
            // index 3 becomes (DataType)3.
            get {
                return new[]
                {
                    "16-bit Unsigned", "16-bit Signed", "32-bit Unsigned", "32-bit Signed",
                    "16-bit BCD", "32-bit BCD", "Single precison floating point number",
                    "Double precison floating point number", "String", "Hex16", "Hex32", "Binary16", "Binary32",
                    "UInt64", "Int64", "Bool"
                };
            }
        }

        /// <summary>
        /// CellToDataType
        /// </summary>
        /// <param name="cell">NPOI ICell对象</param>
        public static DataType CellToDataType(ICell cell)
        {
            // A null cell, or text that matches no entry exactly (letter case included), throws; a
            // blank data-type column therefore rejects the row.
            if (cell == null) throw new InvalidCastException("转换失败");
            if (DataTypeArray.Contains(cell.ToString()))
            {
                return (DataType)DataTypeArray.IndexOf(p => p == cell.ToString());
            }
            throw new InvalidCastException("转换失败");
        }

        /// <summary>
        /// 字符串转声明数据类型
        /// </summary>
        /// <param name="strInput">输入的字符串</param>
        /// <returns>字符串对应的声明数据类型</returns>
        public static DataType StringToDataType(this string strInput)
        {
            // Unknown or null text maps to UInt16 instead of throwing, unlike CellToDataType.
            if (!DataTypeArray.Contains(strInput))
                return DataType.UInt16;
            else
                return (DataType)DataTypeArray.IndexOf(p => p == strInput);
        }

        /// <summary>
        /// CellToInt
        /// </summary>
        /// <param name="min">允许输入的最小值</param>
        /// <param name="max">允许输入的最大值</param>
        /// <param name="cell">NPOI ICell对象</param>
        public static int? CellToInt(int min, int max, ICell cell)
        {
            // Bounds are inclusive: with 1 and 64, "64" gives 64, while "0", "65", "1.5" or a null
            // cell throw; every return gives a value, never null.
            if (cell == null)
                throw new InvalidCastException("转换失败");
            int temp;
            if (int.TryParse(cell.ToString(), out temp))
                if (temp >= min && temp <= max)
                    return temp;
            throw new InvalidCastException("转换失败");
        }

        /// <summary>
        /// Cell text, with a number cell written in the invariant culture as the converter writes
        /// condition constants; a null cell gives "".
        /// </summary>
        public static string CellToString(ICell cell)
        {
            if (cell == null)
                return "";
            // Other cell kinds, such as string, boolean or formula cells, keep NPOI's own text.
            return cell.CellType == CellType.Numeric ? cell.NumericCellValue.ToString(CultureInfo.InvariantCulture) : cell.ToString();
        }

        /// <summary>
        /// CellToEnum
        /// </summary>
        /// <param name="cell">NPOI ICell对象</param>
        public static T CellToEnum<T>(ICell cell)
        {
            // Enum.Parse is case-sensitive and accepts member names or numeric text, even numbers
            // no member has; an unknown name throws ArgumentException, and a null cell throws
            // before parsing.
            return (T)Enum.Parse(typeof(T), cell.ToString());
        }

        /// <summary>
        /// 字符串转枚举类型
        /// </summary>
        /// <typeparam name="T">枚举类型，调用时指定</typeparam>
        /// <param name="strInput">输入的字符串</param>
        /// <returns>字符串对应的枚举</returns>
        public static T StringToEnum<T>(this string strInput)
        {
            return (T)Enum.Parse(typeof(T), strInput);
        }

        /// <summary>
        /// ValidWordConditionLogic
        /// </summary>
        /// <param name="logic">字符串对象</param>
        public static ComparatorType ValidWordConditionLogic(string logic)
        {
            // "=<" is accepted as another spelling of "<=" before the lookup.
            if (logic.Equals("=<")) logic = "<=";
            if (!ComparatorItems.Fetch().ContainsValue(logic))
                throw new InvalidCastException("转换失败");
            // The comparator table is searched by its text, and the key of the match is returned;
            // text not in the table throws.
            return ComparatorItems.Fetch().Key(logic);
        }

        /// <summary>
        /// 通过设备名称，获取设备Id
        /// </summary>
        /// <param name="name">设备名称</param>
        /// <returns>设备Id</returns>        
        public static bool TryGetDeviceId(string name, out Guid id)
        {
            id = Guid.Empty;
            // The first device whose name equals the text exactly is used.
            var device = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceCoreInfos().ToList().FirstOrDefault(p => p.Name == name);
            if (device != null)
            {
                id = device.Id;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 通过设备的名称，获取设备的ID
        /// </summary>
        /// <param name="name">设备的名称</param>
        /// <returns>设备的ID</returns>        
        public static bool TryGetDeviceIdByDeviceAlias(string name, out Guid id)
        {
            id = Guid.Empty;
            // Only the part of the device name before the first ':' is compared, so a device named
            // "A:B" matches "A", and a name without ':' must match in full.
            var device = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceCoreInfos().ToList().FirstOrDefault(p => (p.Name.Split(':').Length > 0 && p.Name.Split(':')[0] == name));
            if (device != null)
            {
                id = device.Id;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the register of this name on the device (a recipe device's recipe registers, else the
        /// device's registers) and gives its id combined with its address width, as addresses store it.
        /// </summary>
        public static bool TryGetRegisterId(Guid deviceId, string name, AddressType addressType, out uint id, out bool isUseWordResgisterAsBit)
        {
            id = 0;
            isUseWordResgisterAsBit = false;
            var device = HmiServices.ProjectService.CurrentProject.Services.DeviceService.Devices.TryGetValue(deviceId);
            // Recipe devices are searched through their recipe registers, other devices through a
            // configuration that exposes registers; an unknown device or a configuration of
            // neither kind leaves registers null and gives false.
            var registers = device?.DeviceType == DeviceType.Recipe
                ? (device.GetConfiguration() as IRecipeConfiguration)?.Registers.Cast<IRegister>()
                : (device?.GetConfiguration() as IHasRegisters)?.Registers;
            var register = registers?.FirstOrDefault(p => p.Name == name);
            if (register == null)
                return false;
            // The stored id is the register id combined with its address width, not the bare
            // register id.
            id = AddressHelper.CombineRegisterId(register.RegisterId, register.AddressWidth);
            isUseWordResgisterAsBit = IsUseWordResgisterAsBit(register, addressType);
            return true;
        }

        /// <summary>
        /// 寄存器是否作为位使用
        /// </summary>
        /// <param name="register">寄存器实体</param>
        /// <param name="addressType">地址类型</param>        
        public static bool IsUseWordResgisterAsBit(IRegister register, AddressType addressType)
        {
            AddressWidthType addrWidth = register.AddressWidth;
            switch (addressType)
            {
                case AddressType.Bit:
                    // A bit address on a word or double-word register takes a bit out of the word,
                    // so this gives true; a bit register gives false.
                    return addrWidth == AddressWidthType.DWord || addrWidth == AddressWidthType.Word;
                case AddressType.Word:
                    // A word address on a bit register throws; every other pairing gives false.
                    if (addrWidth == AddressWidthType.Bit)
                        throw new InvalidCastException("转换失败");
                    break;
            }
            return false;
        }

        /// <summary>
        /// 设置AddressInfo的主副地址
        /// </summary>
        /// <param name="addressStr">设备中的地址，包括地，形如2.0</param>
        /// <param name="address">AddressInfo</param>
        public static void SetMainSubAddress(string addressStr, AddressInfo address)
        {
            // "2.0" sets main 2 and sub 0, while "5" sets only main 5 and leaves the sub address
            // unchanged. Parts after the second, as in "1.2.3", are ignored, and empty or
            // non-numeric parts make Convert.ToUInt32 throw.
            var addressArr = addressStr.Split('.');
            if (addressArr.Length > 1)
            {
                address.MainAddress = Convert.ToUInt32(addressArr[0]);
                address.SubAddress = Convert.ToUInt32(addressArr[1]);
            }
            else if (addressArr.Length == 1)
            {
                address.MainAddress = Convert.ToUInt32(addressArr[0]);
            }
            else
            {
                throw new InvalidCastException("转换失败");
            }
        }
    }
}
