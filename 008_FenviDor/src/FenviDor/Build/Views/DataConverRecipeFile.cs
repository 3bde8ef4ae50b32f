// The recipe files of the data-convert dialog (DataConverEditViewModel): its export writes one per row, its import
// reads them back. Apart from the dialog, which holds its WPF view, so that the file format needs no view.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using FenviDor.Hmi;
using FenviDor.HMI.Formula;

namespace FenviDor.Build.Views
{
    internal static class DataConverRecipeFile
    {
        /// <summary>Writes one recipe row as the device reads it: each field in its type, texts in UTF-16 padded with
        /// zeros to twice their configured length (the import reads them so), then the group name.</summary>
        internal static void WriteRecipeFile(string path, DataRow row, List<RecipeDataTypeInfo> dataTypes, bool isDisplayGroup)
        {
            using (var stream = new FileStream(path, FileMode.Create))
            using (var writer = new BinaryWriter(stream, Encoding.Default))
            {
                for (var typeIndex = 0; typeIndex < dataTypes.Count; typeIndex++)
                {
                    RecipeDataTypeInfo dataType = dataTypes[typeIndex];
                    // Column 0 holds the row number, so data columns start at 1. When
                    // the table shows a group, column 1 holds the group name and data
                    // starts at column 2.
                    int columnIndex = typeIndex + 1;
                    if (isDisplayGroup)
                    {
                        columnIndex++;
                    }

                    string value = row[columnIndex].ToString();
                    DataType type = dataType.DataType;
                    // Integer-backed types carry decimals as a scaled whole number:
                    // with 2 decimal places, "12.5" becomes "1250" and "12.500" also
                    // becomes "1250", because trailing zeros are trimmed and the
                    // fraction is padded back to the configured width. String, Double,
                    // Float and Char skip this and are parsed as written.
                    if (type != DataType.String && type != DataType.Double && type != DataType.Float && type != DataType.Char)
                    {
                        int decimalPlace = dataType.DecimalPlace;
                        // A value without a "." is left as is, so "12" with 2 decimal
                        // places is written as 12, not 1200.
                        if (value.Contains("."))
                        {
                            string[] parts = value.Split('.');
                            string fraction = parts[1];
                            while (fraction.EndsWith("0"))
                            {
                                fraction = fraction.Substring(0, fraction.Length - 1);
                            }

                            // A fraction longer than the decimal places is kept whole,
                            // so "1.234" with 2 places becomes 1234 and the scale of
                            // that value no longer matches the others.
                            if (fraction.Length < decimalPlace)
                            {
                                fraction = fraction.PadRight(decimalPlace, '0');
                            }

                            value = parts[0] + fraction;
                            value = value.Replace(".", "");
                        }
                    }

                    switch (dataType.DataType)
                    {
                        case DataType.UInt16:
                        case DataType.Bit:
                        case DataType.Hex16:
                        case DataType.Binary16:
                        case DataType.Octal16:
                            writer.Write(Convert.ToUInt16(value));
                            break;
                        case DataType.Int16:
                        case DataType.Char:
                            writer.Write(Convert.ToInt16(value));
                            break;
                        case DataType.UInt32:
                            writer.Write(Convert.ToUInt32(value));
                            break;
                        case DataType.Int32:
                            writer.Write(Convert.ToInt32(value));
                            break;
                        // BCD values are read as hexadecimal so that each decimal
                        // digit lands in its own nibble: "1234" is written as 0x1234.
                        case DataType.BCD16:
                            writer.Write(Convert.ToUInt16(value, 16));
                            break;
                        case DataType.BCD32:
                            writer.Write(Convert.ToUInt32(value, 16));
                            break;
                        case DataType.Float:
                            writer.Write(Convert.ToSingle(value));
                            break;
                        case DataType.Double:
                            writer.Write(Convert.ToDouble(value));
                            break;
                        case DataType.Int64:
                            writer.Write(Convert.ToInt64(value));
                            break;
                        case DataType.UInt64:
                            writer.Write(Convert.ToUInt64(value));
                            break;
                        case DataType.String:
                            byte[] bytes = Encoding.Unicode.GetBytes(value);
                            writer.Write(bytes);
                            // The padded field is twice the configured string length
                            // in bytes. Text is encoded as UTF-16, as the import reads
                            // it, so a string whose bytes already fill or pass that
                            // size gets no padding, and longer text is written in
                            // full.
                            int byteLength = dataType.StringLength * 2;
                            for (var padding = 0; padding < byteLength - bytes.Length; padding++)
                            {
                                // Writing a char through a BinaryWriter set to
                                // Encoding.Default emits one byte per '\0' here, so
                                // the loop pads exactly byteLength minus the text's
                                // byte count.
                                writer.Write('\0');
                            }

                            break;
                    }
                }

                // The group name goes after all typed values, in UTF-16, with no length
                // prefix or padding.
                if (isDisplayGroup)
                {
                    writer.Write(Encoding.Unicode.GetBytes(row[1].ToString()));
                }
            }
        }

        /// <summary>Reads one exported recipe file into a new row of its table: each field of the recipe by its type,
        /// texts in UTF-16 of twice their configured length, then the recipe name.</summary>
        internal static void ReadRecipeFile(string childItem, DataTable table, List<RecipeDataTypeInfo> recipeDataTypes)
        {
            string tabNames = table.TableName;
            using (FileStream fs = new FileStream(childItem, FileMode.Open, FileAccess.Read))
            {
                using (BinaryReader reader = new BinaryReader(fs, Encoding.Unicode))
                {
                    // 是否含配方名称列（0：否）
                    int notTableCell = 0;
                    // 配方文件夹
                    DataRow dataRow = table.NewRow();
                    // Only config entries whose recipe index, less one, equals
                    // this folder name are used. If none match, the folder's
                    // data files add no rows.
                    var formulaTypes = recipeDataTypes.Where(A => (Convert.ToInt32(A.Index) - 1).ToString() == tabNames).ToList();
                    if (formulaTypes.Count > 0)
                    {
                        for (int rowIndex = 0; rowIndex < formulaTypes.Count; rowIndex++)
                        {
                            // This is set again for every field, so the value
                            // left by the last field decides whether the name is
                            // read after the loop.
                            notTableCell = formulaTypes[rowIndex].IsSetRecipeName ? 1 : 0;
                            int decimalLength = formulaTypes[rowIndex].DecimalPlace;
                            object readValue = new object();
                            DataType readType = formulaTypes[rowIndex].DataType;

                            // 读配方值
                            switch (readType)
                            {
                                case DataType.UInt16:
                                case DataType.Hex16:
                                case DataType.Binary16:
                                case DataType.Octal16:
                                case DataType.Word:
                                    // At end of stream the field reads as 0, so a data
                                    // file shorter than the config still yields a full
                                    // row.
                                    readValue = reader.PeekChar() == -1 ? (object)0 : reader.ReadUInt16();
                                    break;
                                case DataType.Int16:
                                case DataType.Bit:
                                    readValue = reader.PeekChar() == -1 ? (object)0 : reader.ReadInt16();
                                    break;
                                case DataType.UInt32:
                                    readValue = reader.PeekChar() == -1 ? (object)0 : reader.ReadUInt32();
                                    break;
                                case DataType.Int32:
                                    readValue = reader.PeekChar() == -1 ? (object)0 : reader.ReadInt32();
                                    break;
                                case DataType.Int64:
                                    readValue = reader.PeekChar() == -1 ? (object)0 : reader.ReadInt64();
                                    break;
                                case DataType.UInt64:
                                    readValue = reader.PeekChar() == -1 ? (object)0 : reader.ReadUInt64();
                                    break;
                                // BCD转换
                                case DataType.BCD16:
                                    if (reader.PeekChar() == -1)
                                    {
                                        readValue = 0;
                                    }
                                    else
                                    {
                                        byte[] packByteFor16 = reader.ReadBytes(2);
                                        // The low byte holds the low two digits, with the
                                        // high nibble being tens. For example, bytes 0x34,
                                        // 0x12 decode to 1234.
                                        readValue = (packByteFor16[1] >> 4) * 1000 + (packByteFor16[1] & 15) * 100 +
                                                    (packByteFor16[0] >> 4) * 10 + (packByteFor16[0] & 15);
                                    }
                                    break;
                                case DataType.BCD32:
                                    if (reader.PeekChar() == -1)
                                    {
                                        readValue = 0;
                                    }
                                    else
                                    {
                                        byte[] packByteFor32 = reader.ReadBytes(4);
                                        // This uses the same nibble layout across four
                                        // bytes, with byte 3 most significant. For example,
                                        // 0x78, 0x56, 0x34, 0x12 decode to 12345678. The
                                        // result is kept as text, which the scaling step
                                        // below handles the same way.
                                        int longValue = (packByteFor32[3] >> 4) * 10000000 + (packByteFor32[3] & 15) * 1000000 +
                                                        (packByteFor32[2] >> 4) * 100000 + (packByteFor32[2] & 15) * 10000 +
                                                        (packByteFor32[1] >> 4) * 1000 + (packByteFor32[1] & 15) * 100 +
                                                        (packByteFor32[0] >> 4) * 10 + (packByteFor32[0] & 15);
                                        readValue = longValue.ToString();
                                    }
                                    break;
                                // 小数转换
                                case DataType.Float:
                                    // Parsing the float's own text keeps the digits as
                                    // displayed. For example, 0.1f becomes 0.1 rather
                                    // than the widened 0.100000001490116.
                                    readValue = reader.PeekChar() == -1
                                        ? (object)0
                                        : double.Parse(reader.ReadSingle().ToString(), NumberStyles.Float);
                                    break;
                                case DataType.Double:
                                    readValue = reader.PeekChar() == -1
                                        ? (object)0
                                        : double.Parse(reader.ReadDouble().ToString(), NumberStyles.Float);
                                    break;
                                // 字符串读取
                                case DataType.String:
                                    if (reader.PeekChar() == -1)
                                    {
                                        readValue = "";
                                    }
                                    else
                                    {
                                        // StringLength counts UTF-16 characters, which take
                                        // two bytes each. Trailing NUL padding is stripped.
                                        byte[] packByte = reader.ReadBytes(formulaTypes[rowIndex].StringLength * 2);
                                        readValue = Encoding.Unicode.GetString(packByte).TrimEnd('\0');
                                    }
                                    break;
                            }

                            // 小数还原
                            bool isNumber = readType <= DataType.BCD32 ||
                                            (readType >= DataType.Hex16 && readType <= DataType.UInt64);
                            // Integer fields are stored unscaled, and
                            // DecimalPlace says how many trailing digits are
                            // fraction digits. For example, 12345 with 2 places
                            // becomes "123.45". Values that already contain a
                            // '.' are left unchanged.
                            if (isNumber && decimalLength != 0)
                            {
                                string stringValue = readValue.ToString();
                                bool isNegative = stringValue.Contains("-");
                                int indexValue = isNegative
                                    ? stringValue.Length - 1 - decimalLength
                                    : stringValue.Length - decimalLength;
                                if (!stringValue.Contains("."))
                                {
                                    // The point goes in front of the last decimalLength
                                    // digits, and the sign is not counted as a digit.
                                    // For example, -12345 with 2 places gives indexValue
                                    // 3, the point is inserted at 4, and the result is
                                    // "-123.45".
                                    if (indexValue > 0)
                                    {
                                        readValue = stringValue.Insert(isNegative ? indexValue + 1 : indexValue, ".");
                                    }
                                    else if (indexValue == 0)
                                    {
                                        // The digits fill the fraction exactly, so a leading
                                        // zero is added. For example, 45 with 2 places
                                        // becomes "0.45", and -45 becomes "-0.45".
                                        readValue = isNegative
                                            ? "-0." + stringValue.Split('-')[1]
                                            : "0." + stringValue;
                                    }
                                    else
                                    {
                                        // There are fewer digits than places, so the value
                                        // is divided and then zero-padded. For example, -5
                                        // with 2 places gives indexValue -1, -5/100 is
                                        // -0.05, and the text is "-0.05".
                                        decimal padDecimal = decimal.Parse(stringValue) / (decimal)Math.Pow(10d, decimalLength);
                                        readValue = padDecimal.ToString("0." + new string('0', Math.Max(0, decimalLength)));
                                    }
                                }
                            }

                            // 赋值
                            if (notTableCell == 0)
                            {
                                // Column 0 is the serial number. When the
                                // recipe-name column exists it takes column 1, so
                                // field values shift one column to the right.
                                dataRow[rowIndex + 1] = readValue.ToString();
                            }
                            else
                            {
                                dataRow[rowIndex + 2] = readValue.ToString();
                            }
                        }

                        // 配方名称
                        if (notTableCell != 0)
                        {
                            // Whatever bytes remain after all the configured
                            // fields are the recipe name, stored as UTF-16.
                            long currentPosition = reader.BaseStream.Position;
                            long jumpValue = reader.BaseStream.Length - currentPosition;
                            byte[] readByte = reader.ReadBytes((int)jumpValue);
                            string stringForValue = Encoding.Unicode.GetString(readByte).TrimEnd('\0');
                            dataRow[1] = stringForValue;
                        }
                        table.Rows.Add(dataRow);
                    }
                }
            }
        }
    }
}
