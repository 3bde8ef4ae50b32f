/*
 * Static helpers for importing structured variable tags: numeric driver ids, keyword strings, a
 * generic XML loader and a generator for array element names. The helpers keep no state and none
 * calls another, so they can be used in any order.
 */
using FenviDor.HMIWizard;
using FenviDor.Hmi.Models;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Configurations.VariableTag;
using FenviDor.Services.Fs;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using System.IO;

namespace FenviDor.Hmi.DeviceTag.PrivalixTagImport.PrivalixHelp
{
    public class StructVariableTagUtility
    {
        public const int DriverIdOfOmron = 8502;
        public const int DriverIdOfCodesys = 8066;
        public const int DriverIdOfPrivalix = 8071;
        public const int DriverIdOfRockwellAB = 8081;

        public static readonly string KeywordLeftBracket = "(";

        public static readonly string KeywordRightBracket = ")";

        public static readonly string KeywordBit = "BIT";

        public static readonly string KeywordString = "STRING";

        public static readonly string KeywordWString = "WSTRING";

        public static readonly string KeywordDateAndTime = "DATE_AND_TIME";

        public static readonly string KeywordDateTime = "DATETIME";

        /// <summary>
        /// Empty, so any lookup in it finds nothing.
        /// </summary>
        public static readonly string[] NotSupportDataType = new string[0];
        /// <summary>
        /// Any failure, such as a missing file, malformed XML or a root element that does not match
        /// T, returns default(T), which is null for classes. Callers must check the result instead
        /// of catching.
        /// </summary>
        public static T DeserializeFromXml<T>(string filePath)
        {
            try
            {
                using (StreamReader reader = new StreamReader(filePath))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    return (T)serializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                return default(T);
            }
        }
        /// <summary>
        /// Builds one name suffix per element in row-major order, with the last index varying
        /// fastest. One dimension 0..2 gives [0], [1], [2]. Dimensions 0..1 and 0..2 first give 0],
        /// 1], 2] for the last dimension. The first dimension then prefixes each one, giving [0:0],
        /// [0:1], [0:2], [1:0], [1:1], [1:2]. An empty dimension list, or any range whose start
        /// exceeds its end, yields no names.
        /// </summary>
        public static List<string> GetMultiDimensionArrayElementNames(List<ArrayDimInfo> arrayDimInfos)
        {
            List<string> list = new List<string>();
            int count = arrayDimInfos.Count;
            if (count == 1)
            {
                for (int i = arrayDimInfos[0].ArrStart; i <= arrayDimInfos[0].ArrEnd; i++)
                {
                    string item = string.Format("[{0}]", i);
                    list.Add(item);
                }
            }
            else
            {
                for (int j = count - 1; j >= 0; j--)
                {
                    // The previous dimension's suffixes are copied out before the list is cleared,
                    // because this dimension's entries are built from them.
                    string[] array = new string[list.Count];
                    list.CopyTo(array);
                    list.Clear();
                    for (int k = arrayDimInfos[j].ArrStart; k <= arrayDimInfos[j].ArrEnd; k++)
                    {
                        if (j == count - 1)
                        {
                            string entry = string.Format("{0}]", k);
                            list.Add(entry);
                        }
                        else if (j > 0)
                        {
                            string[] previousSuffixes = array;
                            foreach (string text in previousSuffixes)
                            {
                                string entry = string.Format("{0}:{1}", k, text);
                                list.Add(entry);
                            }
                        }
                        else
                        {
                            string[] previousSuffixes = array;
                            foreach (string text in previousSuffixes)
                            {
                                string entry = string.Format("[{0}:{1}", k, text);
                                list.Add(entry);
                            }
                        }
                    }
                }
            }
            return list;
        }

        public static string GetVariableNameByPinyinInitials(string text)
        {
            // Only prefixes the text; a null input yields just the prefix.
            return "py_" + text;
        }
    }
}
