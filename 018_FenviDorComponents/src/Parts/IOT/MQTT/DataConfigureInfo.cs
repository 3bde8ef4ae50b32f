/*
 * Holds one data-collection configuration of the MQTT module as a CSLA property object and copies
 * it to and from a DataConfigureDto. It owns four child parts: a normal-settings child, a list of
 * combination-type rows, a publish child and a subscribe child. Each child is built, loaded or
 * written through that child type's own CreateAsChild, FetchAsChild and Save. CreateAsChild gives
 * a blank item with one combination row. FetchAsChild copies a DTO in, first filling any missing
 * sub-DTO on that DTO, and Save writes the state back into a DTO the caller supplies.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using FenviDor.IotMqtt;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.Model;

namespace FenviDor.Components.Parts.IOT.MQTT
{
    /// <summary>
    /// 数据采集POCO类
    /// </summary>
    public class DataConfigureInfo : XmlModelBase<DataConfigureInfo>
    {
        #region Property

        /// <summary>
        /// Registered properties keep their values in the base class's field manager. GetProperty
        /// reads them, and SetProperty writes them and raises the change notifications.
        /// </summary>
        public static readonly PropertyInfo<int> IdProperty = RegisterProperty<int>(c => c.Id);
        public int Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        /// <summary>
        /// IsSelected is not set by Child_Create, Child_Fetch or Save, so it keeps its default
        /// false and is never written to a DTO.
        /// </summary>
        public static readonly PropertyInfo<Boolean> IsSelectedProperty = RegisterProperty<bool>(c => c.IsSelected);
        public bool IsSelected
        {
            get { return GetProperty(IsSelectedProperty); }
            set { SetProperty(IsSelectedProperty, value); }
        }
        public static readonly PropertyInfo<Guid> ConfigIdProperty = RegisterProperty<Guid>(c => c.ConfigId);
        public Guid ConfigId
        {
            get { return GetProperty(ConfigIdProperty); }
            set { SetProperty(ConfigIdProperty, value); }
        }

        public static readonly PropertyInfo<int> ConnIdProperty = RegisterProperty<int>(c => c.ConnId);
        public int ConnId
        {
            get { return GetProperty(ConnIdProperty); }
            set { SetProperty(ConnIdProperty, value); }
        }

        public static readonly PropertyInfo<DataConfigureNormalInfo> DataConfigureNormalInfoProperty =
            RegisterProperty<DataConfigureNormalInfo>(c => c.DataConfigureNormalInfo);
        public DataConfigureNormalInfo DataConfigureNormalInfo
        {
            get { return GetProperty(DataConfigureNormalInfoProperty); }
            set { SetProperty(DataConfigureNormalInfoProperty, value); }
        }

        /// <summary>
        /// This property is registered as a child relationship, as ConfigPublishInfoData is.
        /// DataConfigureNormalInfo and ConfigSubscribeData are registered without that marker.
        /// </summary>
        public static readonly PropertyInfo<ObservableCollection<CombinationTypeInfo>> CombinationTypeDatasProperty =
            RegisterProperty<ObservableCollection<CombinationTypeInfo>>(c => c.CombinationTypeDatas,
                RelationshipTypes.Child);
        public ObservableCollection<CombinationTypeInfo> CombinationTypeDatas
        {
            get { return GetProperty(CombinationTypeDatasProperty); }
            set { SetProperty(CombinationTypeDatasProperty, value); }
        }

        public static readonly PropertyInfo<ConfigPublishInfo> ConfigPublishInfoDataProperty =
            RegisterProperty<ConfigPublishInfo>(c => c.ConfigPublishInfoData, RelationshipTypes.Child);
        public ConfigPublishInfo ConfigPublishInfoData
        {
            get { return GetProperty(ConfigPublishInfoDataProperty); }
            set { SetProperty(ConfigPublishInfoDataProperty, value); }
        }

        public static readonly PropertyInfo<ConfigSubscribeInfo> ConfigSubscribeDataProperty =
            RegisterProperty<ConfigSubscribeInfo>(c => c.ConfigSubscribeData);
        public ConfigSubscribeInfo ConfigSubscribeData
        {
            get { return GetProperty(ConfigSubscribeDataProperty); }
            set { SetProperty(ConfigSubscribeDataProperty, value); }
        }

        /// <summary>
        /// VariablesCount is set to 0 on create and is copied unchanged from the DTO on fetch and
        /// back to it on save.
        /// </summary>
        public static readonly PropertyInfo<int> VariablesCountProperty =RegisterProperty<int>(c => c.VariablesCount);
        public int VariablesCount
        {
            get { return GetProperty(VariablesCountProperty); }
            set { SetProperty(VariablesCountProperty, value); }
        }
        #endregion

        #region Business Methods
        
        /// <summary>
        /// Both overrides only call the base, so property changes behave exactly as in the base
        /// class.
        /// </summary>
        protected override void OnPropertyChanging(string propertyName)
        {
            base.OnPropertyChanging(propertyName);
        }
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }
        
        #endregion
        
        #region Factory Methods

        /// <summary>
        /// DataPortal.CreateChild runs the private Child_Create below on a new instance. The portal
        /// finds that method by its name, so renaming it breaks creation.
        /// </summary>
        public static DataConfigureInfo CreateAsChild()
        {
            return DataPortal.CreateChild<DataConfigureInfo>(); //新增任务用CreateChild，要与Child_Create对应，Obfuscation对应加上去
        }
        [UsedImplicitly, Obfuscation]
        private void Child_Create()
        {
            // BypassPropertyChecks lets the defaults be assigned without running rule or
            // authorization checks on each property.
            using (BypassPropertyChecks)
            {
                //复合型数据
                Id = 0;
                ConnId = 0;
                ConfigId = Guid.Empty;
                DataConfigureNormalInfo = DataConfigureNormalInfo.CreateAsChild(); //初始化数据采集常规配置
                CombinationTypeInfo combineType = CombinationTypeInfo.CreateAsChild();
                // A new item starts with one default combination row, not an empty list.
                CombinationTypeDatas = new ObservableCollection<CombinationTypeInfo>();
                CombinationTypeDatas.Add(combineType);//初始化一条数据
                ConfigPublishInfoData = ConfigPublishInfo.CreateAsChild(); //初始化数据采集发布配置
                ConfigSubscribeData = ConfigSubscribeInfo.CreateAsChild(); //初始化数据采集订阅配置
                VariablesCount = 0;
            }
            // The base Child_Create runs after all defaults are assigned, so it sees the finished
            // state.
            base.Child_Create();
        }

        public static DataConfigureInfo FetchAsChild(DataConfigureDto dataConfigureDto, int index)
        {
            // The DTO and index are packed into an object array. FetchChild matches them by type
            // and order to Child_Fetch(DataConfigureDto, int).
            return DataPortal.FetchChild<DataConfigureInfo>(new object[] { dataConfigureDto, index });
        }

        [UsedImplicitly, Obfuscation]
        private void Child_Fetch(DataConfigureDto dataConfigureDto, int index)
        {
            // A null DTO is rejected before any property changes.
            if (dataConfigureDto == null)
                throw new ArgumentNullException("dataConfigureDto");
            using (BypassPropertyChecks)
            {
                //复合型数据
                Id = dataConfigureDto.Id;
                ConnId = dataConfigureDto.ConnId;
                ConfigId = dataConfigureDto.ConfigId;
                // The index is only passed on to the normal-settings child; this class keeps no
                // copy of it.
                DataConfigureNormalInfo = DataConfigureNormalInfo.FetchAsChild(dataConfigureDto.DataConfigureNormalDto, index);
                // Missing sub-DTOs are filled in on the incoming DTO itself, so the caller's DTO
                // changes. An empty or missing list gives an empty CombinationTypeDatas, not the
                // single default row that Child_Create adds.
                if (dataConfigureDto.CombinationTypeDtos == null)
                    dataConfigureDto.CombinationTypeDtos = new System.Collections.Generic.List<CombinationTypeDto>(0);
                CombinationTypeDatas = new ObservableCollection<CombinationTypeInfo>();
                foreach (var item in dataConfigureDto.CombinationTypeDtos)
                {
                    CombinationTypeInfo combinationType = CombinationTypeInfo.FetchAsChild(item);
                    CombinationTypeDatas.Add(combinationType);
                }
                // The publish and subscribe children are always built, from an empty DTO when the
                // source has none, so both properties are non-null after a fetch.
                if (dataConfigureDto.ConfigPublishDataDto == null)
                    dataConfigureDto.ConfigPublishDataDto = new ConfigPublishDto();
                ConfigPublishInfoData = ConfigPublishInfo.FetchAsChild(dataConfigureDto.ConfigPublishDataDto);

                if (dataConfigureDto.ConfigSubscribeDto == null)
                    dataConfigureDto.ConfigSubscribeDto = new ConfigSubscribeDto();
                ConfigSubscribeData = ConfigSubscribeInfo.FetchAsChild(dataConfigureDto.ConfigSubscribeDto);

                VariablesCount = dataConfigureDto.VariablesCount;
            }
        }

        #endregion

        #region Load/Save

        /// <summary>
        /// Save writes this item into the caller's DTO in the same order Child_Fetch reads it. The
        /// DTO's DataConfigureNormalDto, ConfigPublishDataDto and ConfigSubscribeDto are passed
        /// straight to the children's Save, so the caller must supply them.
        /// </summary>
        public void Save(DataConfigureDto dataConfigureNormalDto)
        {
            dataConfigureNormalDto.Id = Id;
            dataConfigureNormalDto.ConfigId = ConfigId; //数据采集连接(每个采集动作所需配置)
            dataConfigureNormalDto.ConnId = ConnId; //配置连接(每个采集动作建立的连接)

            //数据采集主表
            if (DataConfigureNormalInfo == null)
                DataConfigureNormalInfo = DataConfigureNormalInfo.CreateAsChild();
            DataConfigureNormalInfo.Save(dataConfigureNormalDto.DataConfigureNormalDto);
            // Rows are appended to any list already on the DTO. For example, two combination rows
            // saved into a DTO whose list already holds one entry leave three CombinationTypeDto
            // items.
            if (dataConfigureNormalDto.CombinationTypeDtos == null) dataConfigureNormalDto.CombinationTypeDtos =                               new System.Collections.Generic.List<CombinationTypeDto>();
            if (CombinationTypeDatas.Count > 0)
            {
                foreach (CombinationTypeInfo info in CombinationTypeDatas)
                {
                    // Each row gets a new DTO of its own, which that row's Save fills.
                    CombinationTypeDto combinationTypeDto = new CombinationTypeDto();
                    info.Save(combinationTypeDto);
                    dataConfigureNormalDto.CombinationTypeDtos.Add(combinationTypeDto);
                }
            }
            //数据采集发布主表
            if (ConfigPublishInfoData == null)
                ConfigPublishInfoData =ConfigPublishInfo.CreateAsChild();
            ConfigPublishInfoData.Save(dataConfigureNormalDto.ConfigPublishDataDto);

            if (ConfigSubscribeData == null)
                ConfigSubscribeData = ConfigSubscribeInfo.CreateAsChild();

            ConfigSubscribeData.Save(dataConfigureNormalDto.ConfigSubscribeDto);

            dataConfigureNormalDto.VariablesCount = VariablesCount;
        }

        #endregion
    }
}
