/*
 * Holds a formula's data columns as child rows, built from DTO lists and written back to them.
 * FetchAsChild runs Child_Fetch through the data portal, which upgrades rows from older saves
 * before wrapping each one as a FormulaDataInfo. Rows with neither integer nor decimal places get
 * default limits from GetMaxMinValue, ConvertDataType and SetDecimalBit, and rows older than
 * version 1 get unique names. Save writes each row to a new DTO stamped as version 1, so the name
 * upgrade does not run again on the next load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using FenviDor.Components.Common;
using FenviDor.Hmi.Address;
using FenviDor.Model;
using FenviDor.Models.HMI;
using Csla;

namespace FenviDor.HMI.Formula
{
    [Serializable]
    public class FormulaDataInfoCollection : XmlModelList<FormulaDataInfoCollection, FormulaDataInfo>
    {
        /// <summary>
        /// Private, so instances come only from CreateAsChild or FetchAsChild through the data
        /// portal.
        /// </summary>
        private FormulaDataInfoCollection() { }

        public static FormulaDataInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<FormulaDataInfoCollection>();
        }

        public static FormulaDataInfoCollection FetchAsChild(IEnumerable<FormulaDataInfoDto> formulaDataInfoDtoList)
        {
            return DataPortal.FetchChild<FormulaDataInfoCollection>(formulaDataInfoDtoList);
        }

        [Obfuscation]
        private void Child_Fetch(IEnumerable<FormulaDataInfoDto> formulaDataInfoDtoList)
        {
            // A null list throws rather than producing an empty collection; an empty list yields
            // an empty collection.
            if (formulaDataInfoDtoList == null)
            {
                throw new ArgumentNullException("formulaDataInfoDtoList");
            }
            // Counter for the suffix given to renamed columns. It rises only when a rename
            // happens, so suffixes run 1, 2, 3 across the whole list.
            int vNumber = 1;
            foreach (FormulaDataInfoDto item in formulaDataInfoDtoList)
            {

                if (item.IntergerPlace == 0 && item.DecimalPlace == 0)//旧版本升级，整数部分和小数部分都显示为0
                {
                    //新的数据组里的整数部分和小数部分进行初始化
                    item.IntergerPlace = 4;
                    item.DecimalPlace = 0;
                    object minValue;
                    object maxValue;
                    // For Int16 this gives a minimum of -9999 and a maximum of 9999; for UInt16
                    // the minimum is 0; for String or Bool both limits are 0.
                    GetMaxMinValue(out minValue, out maxValue, item.DataType);

                    // Converts each raw limit to the column's own type: 9999 becomes a UInt16 for
                    // UInt16 or a Single for Single, and for String or Bool both limits become int
                    // 0.
                    maxValue = VariableInit(maxValue, minValue, item.DataType, maxValue, item.DecimalPlace);
                    minValue = VariableInit(maxValue, minValue, item.DataType, minValue, item.DecimalPlace);


                    item.MinLimit = new VariableDto
                    {
                        Constant = minValue,
                        VariableType = VariableTypeDto.Constant,
                        Variable = new AddressDto() 
                        { 
                            AddressType = AddressTypeDto.Word, 
                            DataType = item.DataType
                        },
                        IsConstant = true
                    };
                    item.MaxLimit = new VariableDto
                    {
                        Constant = 9999,
                        VariableType = VariableTypeDto.Constant,
                        Variable = new AddressDto() 
                        { 
                            AddressType = AddressTypeDto.Word,
                            DataType = item.DataType
                        },
                        IsConstant = true
                    };
                    // DecimalPlace is 0 here, so both input strings are the plain decimal text of
                    // the limits, for example "-9999" and "9999" for Int16.
                    item.InputMinValue = InputValueChanged(item.MinLimit.Constant, item.DecimalPlace, item.DataType);
                    item.InputMaxValue = InputValueChanged(item.MaxLimit.Constant, item.DecimalPlace, item.DataType);
                }
                #region 旧版本升级需要添加data的默认值
                // Rows saved before version 1 may lack a name or share one. An empty name, or one
                // already used by an earlier row in this list, gets a suffix: a second "Speed"
                // becomes "Speed[Column1]" and a later empty name becomes "[Column2]". The first
                // row with a name keeps it, and a suffixed name is not checked again.
                if (item.Version < 1)
                {
                    if (string.IsNullOrEmpty(item.Name) || this.Any(p => p.Name == item.Name))
                    {
                        item.Name = item.Name + "[Column" + vNumber + "]";
                        vNumber++;
                    }
                }
                #endregion

                // Each DTO becomes a child FormulaDataInfo, in input order.
                this.Add(FormulaDataInfo.FetchAsChild(item));
            }
        }



        /// <summary>
        /// 设置带小数位的属性列表
        /// </summary>
        /// <param name="constant">带小数</param>
        /// <param name="DecimalPlace">小数位,一般00为没有小数位,0,1,2,3,4为相对应的小数位</param>
        /// <returns>字符串</returns>
        private string InputValueChanged(object constant, int DecimalPlace, DataTypeDto dataType)
        {
            object valueTemp = constant;
            return SetDecimalBit(valueTemp, DecimalPlace, dataType);
        }

        /// <summary>
        /// 小数验证
        /// </summary>
        private string SetDecimalBit(object limitValue, int DecimalPlace, DataTypeDto dataType)
        {
            // The decimal text of the raw value is the starting point for every branch. With no
            // decimal places it is returned as is, so 1234 gives "1234".
            string valueTemp = Convert.ToDecimal(limitValue).ToString();

            if (DecimalPlace <= 0)
            {
                return valueTemp;
            }
            // Floating types already hold the real value, so they are only formatted to
            // DecimalPlace digits; 3.5 with 2 places gives "3.50".
            if (dataType == DataTypeDto.Single || dataType == DataTypeDto.Double)
            {
                return Convert.ToDecimal(limitValue).ToString("F" + DecimalPlace.ToString());
            }
            //为bcd码做处理时先验证符号,负值如果没有判断,value长度就变为5.
            //将负号判断放在解析对象的内部进来是为了统一接口,方便使用,同时一般转换value不带符号
            if (valueTemp.Contains("-"))
            {
                // Other types hold the value scaled by 10 to the power DecimalPlace, so the point
                // goes DecimalPlace digits from the right; -1234 with 2 places gives "-12.34".
                valueTemp = valueTemp.Replace("-", "");
                // A value with no more digits than DecimalPlace is left-padded so that one integer
                // digit remains.
                if (valueTemp.Length <= DecimalPlace)
                {
                    valueTemp = valueTemp.PadLeft(DecimalPlace + 1, '0');
                }
                valueTemp = "-" + valueTemp.Insert(valueTemp.Length - DecimalPlace, ".");
            }
            else
            {
                // For example, 5 with 2 places is padded to "005" and then becomes "0.05".
                if (valueTemp.Length <= DecimalPlace)
                {
                    valueTemp = valueTemp.PadLeft(DecimalPlace + 1, '0');
                }
                valueTemp = valueTemp.Insert(valueTemp.Length - DecimalPlace, ".");
            }

            return valueTemp;
        }

        private static void GetMaxMinValue(out object min, out object max, DataTypeDto dataType)
        {
            // The maximum defaults to 9999 and changes only for String and Bool; the minimum
            // depends on whether the type is signed.
            max = 9999;
            switch (dataType)
            {
                case DataTypeDto.UInt16:
                case DataTypeDto.UInt32:
                case DataTypeDto.BCD16:
                case DataTypeDto.BCD32:
                case DataTypeDto.UInt64:
                    min = 0;
                    break;
                case DataTypeDto.Int16:
                case DataTypeDto.Int32:
                case DataTypeDto.Single:
                case DataTypeDto.Double:
                case DataTypeDto.Int64:
                    min = -9999;
                    break;
                // String and Bool have no numeric range, so both limits are 0.
                case DataTypeDto.String:
                case DataTypeDto.Bool:
                    max = 0;
                    min = 0;
                    break;
                // Any other type, such as Bit, falls back to the range 0 to 9999.
                default:
                    min = 0;
                    max = 9999;
                    break;
            }
        }

        /// <summary>
        /// 变量初始化
        /// </summary>
        private object VariableInit(object max, object min, DataTypeDto dataType, object constant, int decimalValue)
        {
            // Returns the constant converted to the data type's CLR type by ConvertDataType.
            return ConvertDataType(constant, dataType);
        }

        /// <summary>
        /// Boxes the value as the CLR type that matches dataType. Convert throws OverflowException
        /// when the value does not fit, for example -9999 into UInt16; GetMaxMinValue avoids that
        /// by giving unsigned types a minimum of 0.
        /// </summary>
        private static object ConvertDataType(object value, DataTypeDto dataType)
        {
            object result;
            switch (dataType)
            {
                case DataTypeDto.UInt16:
                    result = Convert.ToUInt16(value);
                    break;
                case DataTypeDto.Int16:
                    result = Convert.ToInt16(value);
                    break;
                case DataTypeDto.UInt32:
                    result = Convert.ToUInt32(value);
                    break;
                case DataTypeDto.Int32:
                    result = Convert.ToInt32(value);
                    break;
                case DataTypeDto.BCD16:
                    result = Convert.ToUInt16(value);
                    break;
                case DataTypeDto.BCD32:
                    result = Convert.ToUInt32(value);
                    break;
                case DataTypeDto.Single:
                    result = Convert.ToSingle(value);
                    break;
                case DataTypeDto.Double:
                    result = Convert.ToDouble(value);
                    break;
                // String always becomes int 0, whatever the input.
                case DataTypeDto.String:
                    result = 0;
                    break;
                case DataTypeDto.UInt64:
                    result = Convert.ToUInt64(value);
                    break;
                case DataTypeDto.Int64:
                    result = Convert.ToInt64(value);
                    break;
                // These bit and signed BCD types are stored as UInt32.
                case DataTypeDto.Bit:
                case DataTypeDto.BitSign:
                case DataTypeDto.BCDSign:
                case DataTypeDto.ThirtyTwoBCDSign:
                    result = Convert.ToUInt32(value);
                    break;
                case DataTypeDto.Bool:
                    result = 0;
                    break;
                // Unlisted types pass the value through unchanged.
                default:
                    result = value;
                    break;
            }
            return result;
        }


        /// <summary>
        /// 保存数据组集合
        /// </summary>
        /// <param name="formulaDataInfoDtoList"></param>
        public void Save(ICollection<FormulaDataInfoDto> formulaDataInfoDtoList)
        {
            // Rows are appended to the caller's collection without clearing it first, so a
            // collection passed in with entries keeps them.
            if (formulaDataInfoDtoList == null)
            {
                throw new ArgumentNullException("formulaDataInfoDtoList");
            }
            foreach (FormulaDataInfo item in this)
            {
                FormulaDataInfoDto model = new FormulaDataInfoDto();
                // Stamping version 1 keeps Child_Fetch from renaming these rows again when they
                // are loaded back.
                model.Version = 1;//Version1的时候，保存列的名称
                item.Save(model);
                formulaDataInfoDtoList.Add(model);
            }
        }

        protected override void Child_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // When any row's Name changes, every row currently failing validation has its Name
            // rule re-run, so its result is evaluated against the new names.
            if (e.PropertyName == "Name")
            {
                foreach (FormulaDataInfo item in this)
                {
                    if (!item.IsSelfValid)
                    {
                        item.CheckRule(FormulaDataInfo.NameProperty);
                    }
                }
            }
            base.Child_PropertyChanged(sender, e);
        }
    }
}
