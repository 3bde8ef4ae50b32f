/*
 * Builds, loads and saves WatchAddressItemInfo. CreateAsChild gives a default Uint16 item on a new
 * word address. FetchAsChild upgrades the DTO in place through version steps up to 4, then copies
 * it into the properties. Save writes the properties back, stamps version 4, recalculates the
 * address word count against the address width, and saves the address a second time.
 * CalDtoSearchRegWordCount sets the width field that RefresheWordCount divides by. Until it runs
 * on an instance, width stays 1 and the division leaves counts unchanged.
 */
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.WatchAddressTable;

using FenviDor.Hmi.Address;
using FenviDor.Services.Fs;
using FenviDor.WatchAddress;
using System;
using System.Reflection;
using HmiDataType = FenviDor.Hmi.DataType;

namespace FenviDor.Models.HMI
{
    public partial class WatchAddressItemInfo
    {
        #region 构造函数
        /// <summary>
        /// Divisor for word-count scaling: 1 for bit and byte addresses, 2 for word, 4 for
        /// double-word, as set by CalDtoSearchRegWordCount.
        /// </summary>
        private int width = 1;

        /// <summary>
        /// Private, so instances come from the DataPortal calls in CreateAsChild and FetchAsChild.
        /// </summary>
        private WatchAddressItemInfo()
        {
        }
        #endregion

        #region 创建
        public static WatchAddressItemInfo CreateAsChild()
        {
            // The data portal runs Child_Create below.
            return DataPortal.CreateChild<WatchAddressItemInfo>();
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks keeps CSLA from running authorization and validation rules on
            // each default. The new address is a word address with its data type selector hidden.
            // The item starts as Uint16 with 4 integer digits and WordCount 1.
            using (BypassPropertyChecks)
            {
                this.AddressInfo = AddressInfo.CreateAsChild(AddressInfoDto.GetWordAddress());
                NewDataType = WatchAddressDataType.Uint16;
                IntegerValue = 4;
                AddressInfo.DataTypeIsVisible = false;
                WordCount = 1;
            }
            // The base Child_Create is called only after all defaults are in place.
            base.Child_Create();
        }
        #endregion

        #region 获取
        public static WatchAddressItemInfo FetchAsChild(WatchAddressItemInfoDto watchAddressItemInfoDto)
        {
            // The data portal routes the DTO to Child_Fetch.
            return DataPortal.FetchChild<WatchAddressItemInfo>(watchAddressItemInfoDto);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(WatchAddressItemInfoDto watchAddressItemInfoDto)
        {
            if (watchAddressItemInfoDto == null)
            {
                throw new ArgumentNullException("watchAddressItemInfoDto");
            }

            // The version steps edit the DTO before anything is copied, so the properties receive
            // upgraded values. A version-0 DTO passes every step whose other conditions hold. This
            // first step hides the address data type selector.
            if (watchAddressItemInfoDto.Version < 1 && watchAddressItemInfoDto.AddressInfo != null)
            {
                watchAddressItemInfoDto.AddressInfo.DataTypeIsVisible = false;
            }

            // Before version 2 only the legacy DataType was stored, so it is mapped onto
            // NewDataType and WordCount is reset to 1.
            if (watchAddressItemInfoDto.Version < 2)
            {
                InitNewDataType(watchAddressItemInfoDto);
            }
            // For String items from before version 3, the DTO address data type is set to String.
            if (watchAddressItemInfoDto.Version < 3 && watchAddressItemInfoDto.NewDataType == WatchAddressDataTypeDto.String && watchAddressItemInfoDto.AddressInfo != null)
            {
                watchAddressItemInfoDto.AddressInfo.DataType = DataTypeDto.String;
            }

            using (BypassPropertyChecks)
            {
                Name = watchAddressItemInfoDto.Name;
                // Without an address DTO the address property is left unassigned.
                if (watchAddressItemInfoDto.AddressInfo != null)
                {
                    this.AddressInfo = AddressInfo.FetchAsChild(watchAddressItemInfoDto.AddressInfo);
                }

                IntegerValue = watchAddressItemInfoDto.IntegerValue;
                DecimalValue = watchAddressItemInfoDto.DecimalValue;

                IsShowPlus = watchAddressItemInfoDto.IsShowPlus;
                IsShowBeforeZero = watchAddressItemInfoDto.IsShowBeforeZero;

                NewDataType = watchAddressItemInfoDto.NewDataType.FromDto();
                IsUnicode = watchAddressItemInfoDto.IsUnicode;
                WordCount = watchAddressItemInfoDto.WordCount;

                // Pre-version-4 data with an address gets its word count recomputed from the
                // address width; this also sets width for later recalculations on this instance.
                if (watchAddressItemInfoDto.Version < 4 && watchAddressItemInfoDto.AddressInfo != null)
                {
                    CalDtoSearchRegWordCount(watchAddressItemInfoDto);
                }
            }

            // 执行后处理
            OnFetched();
        }

        #region 初始化新数据类型
        /// <summary>
        /// 格式化上一版本的数据类型到最新的
        /// </summary>
        /// <param name="watchAddressItemInfoDto"></param>
        private static void InitNewDataType(WatchAddressItemInfoDto watchAddressItemInfoDto)
        {
            // Maps each legacy NumericCharDataTypeDto value to the WatchAddressDataTypeDto of the
            // same name. A value with no case leaves NewDataType as it was in the DTO.
            switch (watchAddressItemInfoDto.DataType)
            {
                case NumericCharDataTypeDto.Hex16:
                    {
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.Hex16;
                        break;
                    }
                case NumericCharDataTypeDto.Uint32:
                    {
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.Uint32;
                        break;
                    }
                case NumericCharDataTypeDto.Int16:
                    {
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.Int16;
                        break;
                    }
                case NumericCharDataTypeDto.Int32:
                    {
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.Int32;
                        break;
                    }
                case NumericCharDataTypeDto.BCD16:
                    {
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.BCD16;
                        break;
                    }
                case NumericCharDataTypeDto.BCD32:
                    {
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.BCD32;
                        break;
                    }
                case NumericCharDataTypeDto.Binary32:
                    {
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.Binary32;
                        break;
                    }
                case NumericCharDataTypeDto.Binary16:
                    {
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.Binary16;
                        break;
                    }
                case NumericCharDataTypeDto.Hex32:
                    {
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.Hex32;
                        break;
                    }
                case NumericCharDataTypeDto.Uint16:
                    {
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.Uint16;
                        break;
                    }
                case NumericCharDataTypeDto.Float:
                    {
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.Float;
                        break;
                    }
                case NumericCharDataTypeDto.Double:
                    {
                        watchAddressItemInfoDto.NewDataType = WatchAddressDataTypeDto.Double;
                        break;
                    }
            }
            // Reset for every migrated item, whatever its old type.
            watchAddressItemInfoDto.WordCount = 1;
        }
        #endregion

        #endregion

        #region 保存
        public void Save(WatchAddressItemInfoDto watchAddressItemInfoDto)
        {
            // A null DTO throws. A missing address DTO is created, so the caller may pass a new or
            // a reused DTO.
            if (watchAddressItemInfoDto == null)
            {
                throw new ArgumentNullException("watchAddressItemInfoDto");
            }

            watchAddressItemInfoDto.Name = Name;
            if (watchAddressItemInfoDto.AddressInfo == null)
            {
                watchAddressItemInfoDto.AddressInfo = new AddressInfoDto();
            }
            // Saved first so the DTO address exists and carries the current address width before
            // CalDtoSearchRegWordCount reads it.
            AddressInfo.Save(watchAddressItemInfoDto.AddressInfo);

            watchAddressItemInfoDto.IntegerValue = IntegerValue;
            watchAddressItemInfoDto.DecimalValue = DecimalValue;

            watchAddressItemInfoDto.IsShowPlus = IsShowPlus;
            watchAddressItemInfoDto.IsShowBeforeZero = IsShowBeforeZero;

            watchAddressItemInfoDto.NewDataType = NewDataType.ToDto();
            watchAddressItemInfoDto.IsUnicode = IsUnicode;
            watchAddressItemInfoDto.WordCount = WordCount;

            // Version 4 marks data whose word count already includes the width scaling, so
            // Child_Fetch skips that recalculation when loading it.
            watchAddressItemInfoDto.Version = 4;
            // The recalculation changes the live AddressInfo's data type and word count, so the
            // address is saved again to put the scaled count into the DTO. Example: a Double on a
            // word-width address is saved with 4 / 2 = 2 words.
            CalDtoSearchRegWordCount(watchAddressItemInfoDto);
            AddressInfo.Save(watchAddressItemInfoDto.AddressInfo);
        }

        #endregion
        #region ILocationDescriptor 成员

        public string Location
        {
            // Localized title from resources, the same for every item.
            get { return StringParser.Parse("${res:HMI_WatchTable_ItemTitle}"); }
        }
        #endregion

        #region IWatchAddressItemModel

        IWritableAddress IWatchAddressItemModel.AddressInfo
        {
            // Explicit implementation exposing the address as IWritableAddress to callers using
            // the interface.
            get { return this.AddressInfo; }
        }
        #endregion


        #region 计算显示搜索地址段位
        /// <summary>
        /// 计算显示搜索地址段位
        /// </summary>
        /// <param name="watchAddressItemInfoDto"></param>
        private void CalDtoSearchRegWordCount(WatchAddressItemInfoDto watchAddressItemInfoDto)
        {
            // Width is read from the DTO address, converted with ToNewAddress, not from the live
            // AddressInfo. Callers ensure the DTO address is not null: Child_Fetch checks it and
            // Save creates it. Any width value without a case leaves width unchanged.
            switch (watchAddressItemInfoDto.AddressInfo.ToNewAddress().Raw.AddressWidth.Value)
            {
                case AddressWidthTypeDto.Bit:
                    width = 1;
                    break;
                case AddressWidthTypeDto.Byte:
                    width = 1;
                    break;
                case AddressWidthTypeDto.Word:
                    width = 2;
                    break;
                case AddressWidthTypeDto.DWord:
                    width = 4;
                    break;
            }
            // Same type mapping as RefresheWordCount. String has no case, so a String item keeps
            // its current address word count and only the division below applies.
            switch (NewDataType)
            {
                case WatchAddressDataType.Hex16:
                    {
                        AddressInfo.DataType = HmiDataType.Byte;
                        AddressInfo.SetWordCount(1);
                        break;
                    }
                case WatchAddressDataType.Uint32:
                    {
                        AddressInfo.DataType = HmiDataType.DWord;
                        AddressInfo.SetWordCount(2);
                        break;
                    }
                case WatchAddressDataType.Int16:
                    {
                        AddressInfo.DataType = HmiDataType.Int16;
                        AddressInfo.SetWordCount(1);
                        break;
                    }
                case WatchAddressDataType.Int32:
                    {
                        AddressInfo.DataType = HmiDataType.Int32;
                        AddressInfo.SetWordCount(2);
                        break;
                    }
                case WatchAddressDataType.BCD16:
                    {
                        AddressInfo.DataType = HmiDataType.BCD16;
                        AddressInfo.SetWordCount(1);
                        break;
                    }
                case WatchAddressDataType.BCD32:
                    {
                        AddressInfo.DataType = HmiDataType.BCD32;
                        AddressInfo.SetWordCount(2);
                        break;
                    }
                case WatchAddressDataType.Binary32:
                    {
                        AddressInfo.DataType = HmiDataType.Bit;
                        AddressInfo.SetWordCount(2);
                        break;
                    }
                case WatchAddressDataType.Binary16:
                    {
                        AddressInfo.DataType = HmiDataType.Binary16;
                        AddressInfo.SetWordCount(1);
                        break;
                    }
                case WatchAddressDataType.Float:
                    {
                        AddressInfo.DataType = HmiDataType.Int;
                        AddressInfo.SetWordCount(2);
                        break;
                    }
                case WatchAddressDataType.Double:
                    {
                        AddressInfo.DataType = HmiDataType.Real;
                        AddressInfo.SetWordCount(4);
                        break;
                    }
                case WatchAddressDataType.Hex32:
                    {
                        AddressInfo.DataType = HmiDataType.ASCII;
                        AddressInfo.SetWordCount(2);
                        break;
                    }
                case WatchAddressDataType.Uint16:
                    {
                        AddressInfo.DataType = HmiDataType.Word;
                        AddressInfo.SetWordCount(1);
                        break;
                    }
            }
            // Ceiling division by width. Uint32 (2 words) on a double-word address: 2 % 4 is 2, so
            // 0 + 1 = 1 word. BCD16 on a word address: 1 % 2 is 1, so 0 + 1 = 1.
            int wordCount = AddressInfo.WordCount % width == 0 ? AddressInfo.WordCount / width : AddressInfo.WordCount / width + 1;
            AddressInfo.SetWordCount(wordCount);
        }

        #endregion
    }
}
