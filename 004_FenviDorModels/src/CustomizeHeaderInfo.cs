/*
 * Holds the CSV header customization settings as a CSLA child object: a flag that turns the custom
 * header on, an ordered collection of column format entries, and a version number. New objects
 * come from CreateAsChild, which seeds a DATE and a TIME column. Stored settings come in through
 * FetchAsChild, which copies a CustomizeHeaderInfoDto entry by entry and falls back to the same
 * two columns when none were stored. Save writes the current state back into a DTO supplied by the
 * caller and stamps it as version 1. Child_Fetch checks that version to decide whether the stored
 * flag is kept. A CSVHeaderMessage only raises a change notification for the column collection.
 */
namespace FenviDor.Models
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;
    using Csla;
    using Torvoto.Services;
    using FenviDor.Components;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Models;
    using FenviDor.Model;
    using FenviDor.Hmi.Services;

    /// <summary>
    /// CSV標頭資訊。
    /// </summary>
    [Serializable]
    public class CustomizeHeaderInfo : XmlModelBase<CustomizeHeaderInfo>
        , IHandle<CSVHeaderMessage>
    {
        /// <summary>
        /// 使用自定義的標題
        /// </summary>
        public static readonly PropertyInfo<bool> UseCustomizeHeaderProperty =
            RegisterProperty<bool>(c => c.UseCsvCustomizeHeader);

        /// <summary>
        /// 使用自定義的標題
        /// </summary>
        public bool UseCsvCustomizeHeader
        {
            get { return GetProperty(UseCustomizeHeaderProperty); }
            set { SetProperty(UseCustomizeHeaderProperty, value); }
        }

        /// <summary>
        /// 自定義的標題內容格式訊息
        /// </summary>
        public static readonly PropertyInfo<ObservableCollection<CSVHeaderFormatInfo>> CSVConnectionInfoProperty =
           RegisterProperty<ObservableCollection<CSVHeaderFormatInfo>>(c => c.CSVHeaderFormatInfos, RelationshipTypes.Child);

        /// <summary>
        /// Registered with RelationshipTypes.Child, so CSLA treats the collection as a child object
        /// of this model rather than as a plain value.
        /// </summary>
        public ObservableCollection<CSVHeaderFormatInfo> CSVHeaderFormatInfos
        {
            get { return GetProperty(CSVConnectionInfoProperty); }
            set { SetProperty(CSVConnectionInfoProperty, value); }
        }

        /// <summary>
        /// 資訊版本
        /// </summary>
        public static readonly PropertyInfo<int> VersionProperty =
           RegisterProperty<int>(c => c.Version);

        public int Version
        {
            get { return GetProperty(VersionProperty); }
            set { SetProperty(VersionProperty, value); }
        }

        /// <summary>
        /// Called when (a structural) change has occurred on a child object.
        /// </summary>
        /// <param name="e">The <see cref="Csla.Core.ChildChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnChildChanged(Csla.Core.ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
        }

        /// <summary>
        /// Raises the <see cref="E:System.ComponentModel.INotifyPropertyChanged.PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Raises the <see cref="E:System.ComponentModel.INotifyPropertyChanging.PropertyChanging" /> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected override void OnPropertyChanging(string propertyName)
        {
            base.OnPropertyChanging(propertyName);
        }

        #region 工廠方法

        /// <summary>
        /// 創建為不被追蹤的自訂標題資訊。
        /// </summary>
        /// <returns>
        /// The <see cref="CustomizeHeaderInfo"/>.
        /// </returns>
        public static CustomizeHeaderInfo CreateAsChild()
        {
            // The data portal runs Child_Create locally and returns the new object flagged as a
            // child.
            return DataPortal.CreateChild<CustomizeHeaderInfo>();
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the defaults be assigned without running authorization and
            // business rules for each assignment.
            using (BypassPropertyChecks)
            {
                UseCsvCustomizeHeader = true;
                CSVHeaderFormatInfos = new ObservableCollection<CSVHeaderFormatInfo>();

                // Both seeded entries match the fallback entries in Child_Fetch field for field:
                // Guid.Empty ids, channel ids -100 and -99, DATE before TIME, and zero integer and
                // decimal places.
                CSVHeaderFormatInfo item = new CSVHeaderFormatInfo();
                item.Id = Guid.Empty;
                item.ChannelId = -100;
                item.ColumnName = "DATE";
                item.DataType = "yyyy/mm/dd";
                item.IntergerPlace = 0;
                item.DecimalPlace = 0;
                item.IsLeadZero = false;
                CSVHeaderFormatInfos.Add(item);

                item = new CSVHeaderFormatInfo();
                item.Id = Guid.Empty;
                item.ChannelId = -99;
                item.ColumnName = "TIME";
                item.DataType = "hh:mm:ss";
                item.IntergerPlace = 0;
                item.DecimalPlace = 0;
                item.IsLeadZero = false;
                CSVHeaderFormatInfos.Add(item);

                // Version is set to 1 here, but Save stamps the DTO with 1 on its own, independent
                // of this property.
                Version = 1;
            }

            // The base step runs only after the defaults are in place, so it sees the seeded
            // values.
            base.Child_Create();
        }

        /// <summary>
        /// 讀取 <see cref="CustomizeHeaderInfo"/> 物件。
        /// </summary>
        /// <param name="formulaDataInfoDto">
        /// 讀取的物件。
        /// </param>
        /// <returns>
        /// The <see cref="CustomizeHeaderInfo"/>.
        /// </returns>
        public static CustomizeHeaderInfo FetchAsChild(CustomizeHeaderInfoDto formulaDataInfoDto)
        {
            // The DTO may be null; Child_Fetch then behaves as if an empty DTO with the flag off
            // had been stored.
            return DataPortal.FetchChild<CustomizeHeaderInfo>(formulaDataInfoDto);
        }

        /// <summary>
        /// Child_Fetch
        /// </summary>
        /// <param name="customizeHeaderInfoDto">customizeHeaderInfoDto</param>
        [Obfuscation]
        private void Child_Fetch(CustomizeHeaderInfoDto customizeHeaderInfoDto)
        {
            using (BypassPropertyChecks)
            {
                // A null DTO becomes an empty one with the flag off, so later steps need no null
                // checks on it. It ends up with the DATE and TIME defaults, and because its
                // Version is 0 the flag stays off.
                if (customizeHeaderInfoDto == null)
                {
                    customizeHeaderInfoDto = new CustomizeHeaderInfoDto();
                    customizeHeaderInfoDto.UseCsvCustomizeHeader = false;
                    customizeHeaderInfoDto.CSVHeaderFormatInfos = new List<CSVHeaderFormatInfoDto>();
                }

                UseCsvCustomizeHeader = customizeHeaderInfoDto.UseCsvCustomizeHeader;
                // A null list is replaced on the passed DTO itself, so the caller's object is
                // changed. Nothing is copied, and the default seeding below takes over.
                if (customizeHeaderInfoDto.CSVHeaderFormatInfos == null)
                {
                    customizeHeaderInfoDto.CSVHeaderFormatInfos = new List<CSVHeaderFormatInfoDto>();
                }
                else
                {
                    foreach (CSVHeaderFormatInfoDto dto in customizeHeaderInfoDto.CSVHeaderFormatInfos)
                    {
                        CSVHeaderFormatInfo csvheaderFormatInfo = new CSVHeaderFormatInfo();
                        csvheaderFormatInfo.Id = dto.Id;
                        csvheaderFormatInfo.ChannelId = dto.ChannelId;
                        csvheaderFormatInfo.ColumnName = dto.ColumnName;
                        csvheaderFormatInfo.DataType = dto.DataType;
                        csvheaderFormatInfo.IntergerPlace = dto.IntergerPlace;
                        csvheaderFormatInfo.DecimalPlace = dto.DecimalPlace;
                        csvheaderFormatInfo.IsLeadZero = dto.IsLeadZero;

                        // The collection is created on the first copied entry, so an empty stored
                        // list leaves it null and lets the check below seed the defaults.
                        if (CSVHeaderFormatInfos == null)
                        {
                            CSVHeaderFormatInfos = new ObservableCollection<CSVHeaderFormatInfo>();
                        }

                        CSVHeaderFormatInfos.Add(csvheaderFormatInfo);
                    }
                }

                // Covers both a null collection and one with no entries. Stored entries are kept
                // as they are, even if they do not start with DATE and TIME.
                if (CSVHeaderFormatInfos == null || CSVHeaderFormatInfos.Count < 1)
                {
                    CSVHeaderFormatInfos = new ObservableCollection<CSVHeaderFormatInfo>();

                    //// 第一筆固定為日期
                    CSVHeaderFormatInfo dateCsvheaderFormatInfo = new CSVHeaderFormatInfo();
                    dateCsvheaderFormatInfo.Id = Guid.Empty;
                    dateCsvheaderFormatInfo.ChannelId = -100;
                    dateCsvheaderFormatInfo.ColumnName = "DATE";
                    dateCsvheaderFormatInfo.DataType = "yyyy/mm/dd";
                    dateCsvheaderFormatInfo.IntergerPlace = 0;
                    dateCsvheaderFormatInfo.DecimalPlace = 0;
                    dateCsvheaderFormatInfo.IsLeadZero = false;
                    CSVHeaderFormatInfos.Add(dateCsvheaderFormatInfo);

                    //// 第二筆固定為時間
                    CSVHeaderFormatInfo timeCsvheaderFormatInfo = new CSVHeaderFormatInfo();
                    timeCsvheaderFormatInfo.Id = Guid.Empty;
                    timeCsvheaderFormatInfo.ChannelId = -99;
                    timeCsvheaderFormatInfo.ColumnName = "TIME";
                    timeCsvheaderFormatInfo.DataType = "hh:mm:ss";
                    timeCsvheaderFormatInfo.IntergerPlace = 0;
                    timeCsvheaderFormatInfo.DecimalPlace = 0;
                    timeCsvheaderFormatInfo.IsLeadZero = false;
                    CSVHeaderFormatInfos.Add(timeCsvheaderFormatInfo);
                }

                // Any DTO stamped below version 1 has its flag forced off, whatever it stored. For
                // example, Version 0 with UseCsvCustomizeHeader true and three stored columns
                // gives those three columns with the flag false. The same DTO with Version 1 keeps
                // the flag true.
                if (customizeHeaderInfoDto.Version < 1)
                {
                    UseCsvCustomizeHeader = false;
                }
            }
        }

        /// <summary>
        /// 儲存到CustomizeHeaderInfoDto
        /// </summary>
        /// <param name="customizeHeaderInfoDto">customizeHeaderInfoDto</param>
        public void Save(CustomizeHeaderInfoDto customizeHeaderInfoDto)
        {
            // Fills the caller's DTO in place rather than creating one. The DTO's previous column
            // list is discarded and rebuilt in the current collection order.
            customizeHeaderInfoDto.UseCsvCustomizeHeader = UseCsvCustomizeHeader;
            customizeHeaderInfoDto.CSVHeaderFormatInfos = new List<CSVHeaderFormatInfoDto>();
            foreach (CSVHeaderFormatInfo csv in CSVHeaderFormatInfos)
            {
                CSVHeaderFormatInfoDto csvDto = new CSVHeaderFormatInfoDto();
                csvDto.Id = csv.Id;
                csvDto.ChannelId = csv.ChannelId;
                // Column names are trimmed on the way out, so " TEMP " is stored as "TEMP". Every
                // entry needs a non-null ColumnName and the collection must be non-null, or this
                // loop throws.
                csvDto.ColumnName = csv.ColumnName.Trim();
                csvDto.DataType = csv.DataType;
                csvDto.IntergerPlace = csv.IntergerPlace;
                csvDto.DecimalPlace = csv.DecimalPlace;
                csvDto.IsLeadZero = csv.IsLeadZero;
                customizeHeaderInfoDto.CSVHeaderFormatInfos.Add(csvDto);
            }
           
            // The DTO is always stamped 1 here, whatever the Version property holds, so reloading
            // it through Child_Fetch keeps the saved flag.
            customizeHeaderInfoDto.Version = 1;
        }
        #endregion

        public void Handle(CSVHeaderMessage message)
        {
            // The message contents are not read. Raising PropertyChanged for the registered
            // collection property makes anything bound to CSVHeaderFormatInfos read it again.
            OnPropertyChanged(CSVConnectionInfoProperty);
        }
    }
}
