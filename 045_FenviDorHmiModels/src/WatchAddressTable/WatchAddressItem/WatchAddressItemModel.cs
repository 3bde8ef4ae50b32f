/*
 * Model for one row of the watch address table: a name, an address and display format options.
 * Load upgrades older stored DTOs in place by version, then copies fields and, for versions below
 * 4, recalculates the address data type and word count. Save writes version 4, so a saved item
 * skips every upgrade step when loaded again. Load and Save both rely on CalDtoSearchRegWordCount.
 * It reads the address width from the DTO's address, then sets the model address's data type and
 * word count, so the DTO address has to be filled before it runs.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Models.HMI;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.WatchAddress;

namespace FenviDor.Hmi.Models.WatchAddressTable.WatchAddressItem
{
    /// <summary>
    /// 监视地址表项ViewModel
    /// </summary>
    [Serializable]
    public class WatchAddressItemModel : ModelBaseModel, IWatchAddressItemModel
    {
        #region Public Properties

        /// <summary>
        /// 监视地址表项名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 监视类型
        /// </summary>
        public AddressModel AddressInfo { get; set; }

        /// <summary>
        /// 数据类型。
        /// </summary>
        public NumericCharDataType DataType { get; set; }

        /// <summary>
        /// 整数部分
        /// </summary>
        public byte IntegerValue { get; set; }

        /// <summary>
        /// 小数部分
        /// </summary>
        public byte DecimalValue { get; set; }

        /// <summary>
        /// 是否显示正数符号
        /// </summary>
        public bool IsShowPlus { get; set; }

        /// <summary>
        /// 是否显示前导零
        /// </summary>
        public bool IsShowBeforeZero { get; set; }

        /// <summary>
        /// 数据类型。
        /// </summary>
        public WatchAddressDataType NewDataType { get; set; }

        /// <summary>
        /// 是否显示Unicode码变量（十六进制）
        /// </summary>
        public bool IsUnicode { get; set; }

        /// <summary>
        /// 数据长度
        /// </summary>
        public int WordCount { get; set; }

        /// <summary>
        /// Interface view of the same AddressModel, typed as IWritableAddress.
        /// </summary>
        IWritableAddress IWatchAddressItemModel.AddressInfo
        {
            get { return AddressInfo; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// 从指定的<see cref="WatchAddressItemInfoDto"/>生成<see cref="WatchAddressItemModel"/>。
        /// </summary>
        /// <param name="watchAddressItemInfoDto">指定的<see cref="WatchAddressItemInfoDto"/>。</param>
        /// <returns>当前对象。</returns>
        [NotNull]
        public static WatchAddressItemModel Load(WatchAddressItemInfoDto watchAddressItemInfoDto)
        {
            if (watchAddressItemInfoDto == null)
            {
                throw new ArgumentNullException("watchAddressItemInfoDto");
            }
            // Loading fills a fresh model, but the upgrade steps in LoadCore also change the DTO
            // that was passed in.
            WatchAddressItemModel model = new WatchAddressItemModel();
            model.LoadCore(watchAddressItemInfoDto);
            return model;
        }

        private void LoadCore(WatchAddressItemInfoDto watchAddressItemInfoDto)
        {
            // Version 0 data gets its address data type marked as not visible. This step reads
            // AddressInfo before the null check further down.
            if (watchAddressItemInfoDto.Version < 1)
            {
                watchAddressItemInfoDto.AddressInfo.DataTypeIsVisible = false;
            }
            //旧版本数据类型转换为新类型数据
            if (watchAddressItemInfoDto.Version < 2)
            {
                // Old data types are mapped one to one onto the new enum by name. A DataType not
                // listed here leaves NewDataType as it was stored.
                switch (watchAddressItemInfoDto.DataType)                         //旧版本数据类型
                {
                    case NumericCharDataTypeDto.SignedInteger: //带符号整数      对应新    WatchAddressDataTypeDto.SignedInteger
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.SignedInteger;
                        break;
                    case NumericCharDataTypeDto.Float:   //浮点读         对应新    WatchAddressDataTypeDto.Float
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.Float;
                        break;
                    case NumericCharDataTypeDto.DoublePrecisionFloat:   //双精度浮点数   对应新  WatchAddressDataTypeDto.DoublePrecisionFloat
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.DoublePrecisionFloat;
                        break;
                    case NumericCharDataTypeDto.UnSignedInteger: //无符号整数      对应新   WatchAddressDataTypeDto.UnSignedInteger 
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.UnSignedInteger;
                        break;
                    case NumericCharDataTypeDto.Bcd:     //BCD              对应新   WatchAddressDataTypeDto.Bcd
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.Bcd;
                        break;
                    case NumericCharDataTypeDto.BcdPosOnly:    //BCD正整数        对应新  WatchAddressDataTypeDto.BcdPosOnly
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.BcdPosOnly;
                        break;
                    case NumericCharDataTypeDto.BcdNegOnly:    //BCD负整数        对应新 WatchAddressDataTypeDto.BcdNegOnly 
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.BcdNegOnly;
                        break;
                    case NumericCharDataTypeDto.Bcd4Digital:   //BCD四位数        对应新 WatchAddressDataTypeDto.Bcd4Digital
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.Bcd4Digital;
                        break;
                    case NumericCharDataTypeDto.BcdDouble:  //双字BCD         对应新 WatchAddressDataTypeDto.BcdDouble
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.BcdDouble;
                        break;
                    case NumericCharDataTypeDto.BcdDoublePosOnly: //双字BCD正数      对应新  WatchAddressDataTypeDto.BcdDoublePosOnly
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.BcdDoublePosOnly;
                        break;
                    case NumericCharDataTypeDto.BcdDoubleNegOnly: //双字BCD负数      对应新  WatchAddressDataTypeDto.BcdDoubleNegOnly
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.BcdDoubleNegOnly;
                        break;
                    case NumericCharDataTypeDto.BcdDouble4Digital: //双字BCD四位数    对应新  WatchAddressDataTypeDto.BcdDouble4Digital
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.BcdDouble4Digital;
                        break;
                }

                // Every item upgraded from below version 2 starts at one word, whatever its old
                // type.
                watchAddressItemInfoDto.WordCount = 1;
            }

            if (watchAddressItemInfoDto.Version < 3)
            {
                // Only the Object type changes the address data type here. Other types leave it
                // for the version 4 recalculation.
                if (watchAddressItemInfoDto.NewDataType == WatchAddressDataTypeDto.Object)
                {
                    watchAddressItemInfoDto.AddressInfo.DataType = DataTypeDto.ObjectAddress;
                }
            }

            Name = watchAddressItemInfoDto.Name;
            // A missing address leaves AddressInfo null. The recalculation below is guarded by the
            // same check, because it writes to AddressInfo.
            if (watchAddressItemInfoDto.AddressInfo != null)
            {
                AddressInfo = AddressModel.Load(watchAddressItemInfoDto.AddressInfo);
            }
            IntegerValue = watchAddressItemInfoDto.IntegerValue;
            DecimalValue = watchAddressItemInfoDto.DecimalValue;
            IsShowPlus = watchAddressItemInfoDto.IsShowPlus;
            IsShowBeforeZero = watchAddressItemInfoDto.IsShowBeforeZero;
            // Reads the possibly upgraded DTO value, so the mappings above take effect here.
            NewDataType = watchAddressItemInfoDto.NewDataType.FromDto();
            IsUnicode = watchAddressItemInfoDto.IsUnicode;

            WordCount = watchAddressItemInfoDto.WordCount;

            // Runs after NewDataType and AddressInfo are set on the model, because the
            // recalculation switches on NewDataType and writes to AddressInfo.
            if (watchAddressItemInfoDto.Version < 4)
            {
                if (watchAddressItemInfoDto.AddressInfo != null)
                {
                    CalDtoSearchRegWordCount(watchAddressItemInfoDto);
                }
            }
        }

        /// <summary>
        /// 从当前对象创建一个<see cref="WatchAddressItemInfoDto"/>。
        /// </summary>
        /// <returns>生成的<see cref="WatchAddressItemInfoDto"/>。</returns>
        [NotNull]
        public WatchAddressItemInfoDto Save()
        {
            WatchAddressItemInfoDto dto = new WatchAddressItemInfoDto
            {
                Name = Name,
                IntegerValue = IntegerValue,
                DecimalValue = DecimalValue,
                IsShowPlus = IsShowPlus,
                IsShowBeforeZero = IsShowBeforeZero,
                NewDataType = NewDataType.ToDto(),
                IsUnicode = IsUnicode,
                WordCount = WordCount,
                Version = 4
            };
            if (dto.AddressInfo == null)
            {
                dto.AddressInfo = new AddressInfoDto();
            }

            // This must run before the final AddressInfo.Save, so that the data type and word count
            // it sets are the ones written out. It reads the address width from the DTO address
            // filled by the first save.
            // A model loaded without AddressInfo keeps the empty DTO address.
            if (AddressInfo != null)
            {
                // Besides filling the DTO, this path changes this model's AddressInfo data type
                // and word count.
                AddressInfo.Save(dto.AddressInfo);
                CalDtoSearchRegWordCount(dto);
                AddressInfo.Save(dto.AddressInfo);
            }
            return dto;
        }

        /// <summary>
        /// Sets AddressInfo's data type and word count from NewDataType, then turns the word count
        /// into a number of registers for the address width. The width comes from the DTO address,
        /// while the data type and word count are written to the model address.
        /// </summary>
        private void CalDtoSearchRegWordCount(WatchAddressItemInfoDto watchAddressItemInfoDto)
        {
            AddressDto addressDto = watchAddressItemInfoDto.AddressInfo.ToNewAddress();
            //根据地址位宽
            int perRegwordCount = 1;
            // C8B and C16B hold one word per register, C32B holds two and C64B holds four. Any
            // other width keeps the default of 1.
            switch (addressDto.Raw.AddressWidth.Value)
            {
                case AddressWidthTypeDto.C8B:
                    perRegwordCount = 1;
                    break;
                case AddressWidthTypeDto.C16B:
                    perRegwordCount = 1;
                    break;
                case AddressWidthTypeDto.C32B:
                    perRegwordCount = 2;
                    break;
                case AddressWidthTypeDto.C64B:
                    perRegwordCount = 4;
                    break;
            }

            // Each listed type fixes both the data type and the word count, for example Float
            // gives 2 words. Object and unlisted types keep whatever word count AddressInfo
            // already has.
            switch (NewDataType)
            {
                case WatchAddressDataType.SignedInteger:
                    AddressInfo.DataType = DataType.SignShortInt;
                    AddressInfo.SetWordCount(1);
                    break;
                case WatchAddressDataType.UnSignedInteger:
                    AddressInfo.DataType = DataType.SignInt;
                    AddressInfo.SetWordCount(2);
                    break;
                case WatchAddressDataType.Bin:
                    AddressInfo.DataType = DataType.UnSignShortInt;
                    AddressInfo.SetWordCount(1);
                    break;
                case WatchAddressDataType.Binary:
                    AddressInfo.DataType = DataType.UnSignInt;
                    AddressInfo.SetWordCount(2);
                    break;
                case WatchAddressDataType.Float:
                    AddressInfo.DataType = DataType.Float;
                    AddressInfo.SetWordCount(2);
                    break;
                case WatchAddressDataType.Bcd:
                    AddressInfo.DataType = DataType.Bcd;
                    AddressInfo.SetWordCount(1);
                    break;
                case WatchAddressDataType.BcdPosOnly:
                    AddressInfo.DataType = DataType.BcdPosOnly;
                    AddressInfo.SetWordCount(1);
                    break;
                case WatchAddressDataType.BcdNegOnly:
                    AddressInfo.DataType = DataType.BcdNegOnly;
                    AddressInfo.SetWordCount(1);
                    break;
                case WatchAddressDataType.BcdDouble:
                    AddressInfo.DataType = DataType.BcdDouble;
                    AddressInfo.SetWordCount(2);
                    break;
                case WatchAddressDataType.BcdDoublePosOnly:
                    AddressInfo.DataType = DataType.BcdDoublePosOnly;
                    AddressInfo.SetWordCount(2);
                    break;
                case WatchAddressDataType.BcdDoubleNegOnly:
                    AddressInfo.DataType = DataType.BcdDoubleNegOnly;
                    AddressInfo.SetWordCount(2);
                    break;
                case WatchAddressDataType.Object:
                    break;
                default:
                    break;
            }

            // Ceiling division of words by words per register. For example, Float (2 words) at
            // C32B gives 2/2 = 1, SignedInteger (1 word) at C32B gives 0 + 1 = 1, and 2 words at
            // C16B stay 2.
            int fenzi = AddressInfo.WordCount % perRegwordCount == 0 ? AddressInfo.WordCount / perRegwordCount : AddressInfo.WordCount / perRegwordCount + 1;
            AddressInfo.SetWordCount(fenzi);
        }



        #endregion
    }
}
