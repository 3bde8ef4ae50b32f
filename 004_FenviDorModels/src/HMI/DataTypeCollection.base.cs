/*
 * Builds a read-only list that pairs each operation data type with its localized display name, for
 * the data type choices a case offers. Callers use one of the two Fetch methods. The CSLA data
 * portal creates the list through the private constructor and runs DataPortal_Fetch with the
 * chosen case, which adds pairs in the order they will appear. Each pair's name comes from
 * GetDataTypeName, which reads a resource string. Some cases instead copy pairs from the
 * numeric-set and data-list collections and remove repeated keys.
 */
using System;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using Csla;
using ICSharpCode.Core;
using FenviDor.Hmi.Components.Parts.NumericChar.NumericSet;
using FenviDor.HMI.Controls.DataSource;
using OperationDataType = FenviDor.Hmi.DataType;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// OperationDataTypeList (read only list).
    /// </summary>
    [Serializable]
    public class DataTypeCollection : NameValueListBase<OperationDataType, string>
    {
        #region Factory Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="DataTypeCollection"/> collection.
        /// </summary>
        private DataTypeCollection()
        {
            /* Use factory methods and do not use direct creation. */
        }

        /// <summary>
        /// Factory method. Loads the full <see cref="DataTypeCollection"/> collection.
        /// </summary>
        public static DataTypeCollection Fetch()
        {
            // With no argument the list holds the Full case, which is ten types: every named type
            // except HexStr, Word, UWord, Byte, SByte and Bool. The data portal matches the
            // DataTypeCase argument to the DataPortal_Fetch overload below.
            return DataPortal.Fetch<DataTypeCollection>(DataTypeCase.Full);
        }

        /// <summary>
        /// Factory method. Loads a <see cref="DataTypeCollection"/> collection, based on given parameters.
        /// </summary>
        public static DataTypeCollection Fetch(DataTypeCase dtCase)
        {
            // The case is passed on unchanged as the fetch criteria, so the list's contents and
            // order depend only on which branch of DataPortal_Fetch that case reaches.
            return DataPortal.Fetch< DataTypeCollection>(dtCase);
        }

        /// <summary>
        /// Returns the display name for a data type by letting StringParser.Parse expand a resource
        /// tag into the current resource text. Most tags end in a number, from DataType0 for Bit up
        /// to DataType14 for Int64, so the number follows the order of the cases and not the enum
        /// value. Bool uses a named tag instead.
        /// </summary>
        public static String GetDataTypeName(OperationDataType dType)
        {
            // Only the sixteen types handled here have a name. Any other value of the enum gets an
            // empty string, and GetNameValuePair would store that empty name without complaint.
            switch (dType)
            {
                case OperationDataType.Bit:
                    return StringParser.Parse(@"${res:FenviDor.Models.HMI.DataTypeItem_DataType0}");
                case OperationDataType.DWord:
                    return StringParser.Parse(@"${res:FenviDor.Models.HMI.DataTypeItem_DataType1}");
                case OperationDataType.UDWord:
                    return StringParser.Parse(@"${res:FenviDor.Models.HMI.DataTypeItem_DataType2}");
                case OperationDataType.DDWord:
                    return StringParser.Parse(@"${res:FenviDor.Models.HMI.DataTypeItem_DataType3}");
                case OperationDataType.UDDWord:
                    return StringParser.Parse(@"${res:FenviDor.Models.HMI.DataTypeItem_DataType4}");
                case OperationDataType.Real:
                    return StringParser.Parse(@"${res:FenviDor.Models.HMI.DataTypeItem_DataType5}");
                case OperationDataType.LReal:
                    return StringParser.Parse(@"${res:FenviDor.Models.HMI.DataTypeItem_DataType6}");
                case OperationDataType.String:
                    return StringParser.Parse(@"${res:FenviDor.Models.HMI.DataTypeItem_DataType7}");
                case OperationDataType.HexStr:
                    return StringParser.Parse(@"${res:FenviDor.Models.HMI.DataTypeItem_DataType8}");
                case OperationDataType.Word:
                    return StringParser.Parse(@"${res:FenviDor.Models.HMI.DataTypeItem_DataType9}");
                case OperationDataType.UWord:
                    return StringParser.Parse(@"${res:FenviDor.Models.HMI.DataTypeItem_DataType10}");
                case OperationDataType.Byte:
                    return StringParser.Parse(@"${res:FenviDor.Models.HMI.DataTypeItem_DataType11}");
                case OperationDataType.SByte:
                    return StringParser.Parse(@"${res:FenviDor.Models.HMI.DataTypeItem_DataType12}");
                case OperationDataType.DateTime:
                    return StringParser.Parse(@"${res:FenviDor.Models.HMI.DataTypeItem_DataType13}");
                case OperationDataType.Int64:
                    return StringParser.Parse(@"${res:FenviDor.Models.HMI.DataTypeItem_DataType14}");
                case OperationDataType.Bool:
                    return StringParser.Parse(@"${res:FenviDor.Models.HMI.DataTypeItem_DataType_Bool}");
                // UShort, UInt16 and other types not listed here land in this branch. This is why
                // the UShortTable case below takes its name from the numeric collection and does
                // not call GetNameValuePair.
                default:
                    return "";
            }
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Fills the <see cref="DataTypeCollection"/> collection with the data types of the given case.
        /// </summary>
        /// <param name="dtCase">The data type case.</param>
        private void DataPortal_Fetch(DataTypeCase dtCase)
        {
            // The NameValueListBase items are not read-only here because DataPortal_Fetch runs
            // inside the CSLA data portal.
            switch (dtCase)
            {
                // Items are added in display order, and that order is not the order of the enum.
                // In every fixed case, DateTime and Int64 come after the string types.
                case DataTypeCase.Full:
                    Items.Add(GetNameValuePair(OperationDataType.Bit));
                    Items.Add(GetNameValuePair(OperationDataType.DWord));
                    Items.Add(GetNameValuePair(OperationDataType.UDWord));
                    Items.Add(GetNameValuePair(OperationDataType.DDWord));
                    Items.Add(GetNameValuePair(OperationDataType.UDDWord));
                    Items.Add(GetNameValuePair(OperationDataType.Real));
                    Items.Add(GetNameValuePair(OperationDataType.LReal));
                    Items.Add(GetNameValuePair(OperationDataType.String));
                    Items.Add(GetNameValuePair(OperationDataType.DateTime));
                    Items.Add(GetNameValuePair(OperationDataType.Int64));
                    break;
                // This case puts DateTime before UDDWord and Real. The list keeps the order in
                // which items are added, so a bound selector shows DateTime third here.
                case DataTypeCase.Case1:
                    Items.Add(GetNameValuePair(OperationDataType.Bit));
                    Items.Add(GetNameValuePair(OperationDataType.UDWord));
                    Items.Add(GetNameValuePair(OperationDataType.DateTime));
                    Items.Add(GetNameValuePair(OperationDataType.UDDWord));
                    Items.Add(GetNameValuePair(OperationDataType.Real));
                    break;
                case DataTypeCase.Case2:
                    Items.Add(GetNameValuePair(OperationDataType.Bit));
                    Items.Add(GetNameValuePair(OperationDataType.UDWord));
                    Items.Add(GetNameValuePair(OperationDataType.DateTime));
                    break;
                case DataTypeCase.Case3:
                    Items.Add(GetNameValuePair(OperationDataType.DWord));
                    Items.Add(GetNameValuePair(OperationDataType.DDWord));
                    Items.Add(GetNameValuePair(OperationDataType.Int64));
                    break;
                case DataTypeCase.Case4:
                    Items.Add(GetNameValuePair(OperationDataType.Bit));
                    Items.Add(GetNameValuePair(OperationDataType.DWord));
                    Items.Add(GetNameValuePair(OperationDataType.UDWord));
                    Items.Add(GetNameValuePair(OperationDataType.DDWord));
                    Items.Add(GetNameValuePair(OperationDataType.UDDWord));
                    Items.Add(GetNameValuePair(OperationDataType.Real));
                    Items.Add(GetNameValuePair(OperationDataType.LReal));
                    Items.Add(GetNameValuePair(OperationDataType.String));
                    Items.Add(GetNameValuePair(OperationDataType.HexStr));
                    Items.Add(GetNameValuePair(OperationDataType.DateTime));
                    Items.Add(GetNameValuePair(OperationDataType.Int64));
                    break;
                case DataTypeCase.Case5:
                    Items.Add(GetNameValuePair(OperationDataType.Bit));
                    Items.Add(GetNameValuePair(OperationDataType.DWord));
                    Items.Add(GetNameValuePair(OperationDataType.UDWord));
                    Items.Add(GetNameValuePair(OperationDataType.DDWord));
                    Items.Add(GetNameValuePair(OperationDataType.UDDWord));
                    Items.Add(GetNameValuePair(OperationDataType.Real));
                    Items.Add(GetNameValuePair(OperationDataType.DateTime));
                    Items.Add(GetNameValuePair(OperationDataType.Int64));
                    break;
                case DataTypeCase.Case6:
                    Items.Add(GetNameValuePair(OperationDataType.Bit));
                    Items.Add(GetNameValuePair(OperationDataType.DWord));
                    Items.Add(GetNameValuePair(OperationDataType.UDWord));
                    Items.Add(GetNameValuePair(OperationDataType.DDWord));
                    Items.Add(GetNameValuePair(OperationDataType.UDDWord));
                    Items.Add(GetNameValuePair(OperationDataType.Real));
                    Items.Add(GetNameValuePair(OperationDataType.LReal));
                    Items.Add(GetNameValuePair(OperationDataType.String));
                    Items.Add(GetNameValuePair(OperationDataType.HexStr));
                    Items.Add(GetNameValuePair(OperationDataType.Word));
                    Items.Add(GetNameValuePair(OperationDataType.UWord));
                    Items.Add(GetNameValuePair(OperationDataType.DateTime));
                    Items.Add(GetNameValuePair(OperationDataType.Int64));
                    break;
                case DataTypeCase.Case7:
                    Items.Add(GetNameValuePair(OperationDataType.Bit));
                    Items.Add(GetNameValuePair(OperationDataType.DWord));
                    Items.Add(GetNameValuePair(OperationDataType.UDWord));
                    Items.Add(GetNameValuePair(OperationDataType.DDWord));
                    Items.Add(GetNameValuePair(OperationDataType.UDDWord));
                    Items.Add(GetNameValuePair(OperationDataType.Real));
                    Items.Add(GetNameValuePair(OperationDataType.LReal));
                    Items.Add(GetNameValuePair(OperationDataType.String));
                    Items.Add(GetNameValuePair(OperationDataType.HexStr));
                    Items.Add(GetNameValuePair(OperationDataType.Word));
                    Items.Add(GetNameValuePair(OperationDataType.UWord));
                    Items.Add(GetNameValuePair(OperationDataType.Byte));
                    Items.Add(GetNameValuePair(OperationDataType.SByte));
                    Items.Add(GetNameValuePair(OperationDataType.DateTime));
                    Items.Add(GetNameValuePair(OperationDataType.Int64));
                    break;
                case DataTypeCase.Case8:
                    Items.Add(GetNameValuePair(OperationDataType.Bit));
                    Items.Add(GetNameValuePair(OperationDataType.DWord));
                    Items.Add(GetNameValuePair(OperationDataType.UDWord));
                    Items.Add(GetNameValuePair(OperationDataType.DDWord));
                    Items.Add(GetNameValuePair(OperationDataType.UDDWord));
                    Items.Add(GetNameValuePair(OperationDataType.Real));
                    Items.Add(GetNameValuePair(OperationDataType.LReal));
                    break;
                case DataTypeCase.Case9:
                    Items.Add(GetNameValuePair(OperationDataType.Bit));
                    Items.Add(GetNameValuePair(OperationDataType.DWord));
                    Items.Add(GetNameValuePair(OperationDataType.UDWord));
                    Items.Add(GetNameValuePair(OperationDataType.DDWord));
                    Items.Add(GetNameValuePair(OperationDataType.UDDWord));
                    Items.Add(GetNameValuePair(OperationDataType.Real));
                    Items.Add(GetNameValuePair(OperationDataType.LReal));
                    Items.Add(GetNameValuePair(OperationDataType.String));
                    break;
                // The cases the designer loads its addresses with (StandardDataType and those after
                // it) offer the types the build takes, as the project's own lists give them: String
                // for LocalString, 017's numeric display list for the numeric cases, and 019's list
                // (036's is the same) joined to it for every other case. Each ends with Word, the
                // type the designer gives its new word addresses, so the box keeps it chosen.
                // NoDataTypes, as its name says, offers none (027's trend chart locks that address's type).
                case DataTypeCase.NoDataTypes:
                    // The list stays empty. Unlike the default branch, no Word pair is added here,
                    // so a selector bound to this list has nothing to offer.
                    break;
                default:
                    // LocalString ends up with exactly two pairs, String and then Word. It never
                    // fetches the numeric or data-list collections.
                    if (dtCase == DataTypeCase.LocalString)
                    {
                        Items.Add(GetNameValuePair(OperationDataType.String));
                    }
                    else
                    {
                        // The numeric list is fetched before the test because it is used in both
                        // branches. The UShortTable step also needs it, to borrow the UInt16 name.
                        var numeric = NumericCharDataTypeCollection.Fetch();
                        // Numeric, GeneralNumeric, NumericLimit and 任意数值类型 get only the
                        // numeric-set pairs. Every other case that reaches this branch gets the
                        // data-list pairs first and the numeric pairs after them. For example, if
                        // both lists held a Real pair, the data-list entry would be the one kept.
                        var pairs = dtCase == DataTypeCase.Numeric || dtCase == DataTypeCase.GeneralNumeric || dtCase == DataTypeCase.NumericLimit || dtCase == DataTypeCase.任意数值类型
                            ? numeric : DataTypeDataListCollection.Fetch().Concat(numeric);
                        foreach (var pair in pairs)
                        {
                            // The first pair with a given key wins and later pairs with the same
                            // key are skipped. This stops the concatenated lists from showing a
                            // type twice. The check uses the keys already added, so it also drops
                            // repeats within a single source list.
                            if (!ContainsKey(pair.Key)) Items.Add(pair);
                        }
                        // The address map's table gives its addresses UShort, the 16-bit unsigned type.
                        if (dtCase == DataTypeCase.UShortTable)
                            Items.Add(new NameValuePair(OperationDataType.UShort, numeric.First(p => p.Key == OperationDataType.UInt16).Value));
                    }
                    // Every case that reaches the default branch ends with Word, whether it is
                    // LocalString, a numeric case or a data-list case. The name comes from
                    // GetDataTypeName, not from any fetched list.
                    Items.Add(GetNameValuePair(OperationDataType.Word));
                    break;
            }
        }
        #endregion
        /// <summary>
        /// Pairs a type with its localized name from GetDataTypeName, so both the fixed cases and
        /// the closing Word entry use the same resource text. A type without a resource case gets
        /// an empty name.
        /// </summary>
        private static NameValuePair GetNameValuePair(OperationDataType dType)
        {
            return new NameValuePair(dType, GetDataTypeName(dType));
        }
    }
}
