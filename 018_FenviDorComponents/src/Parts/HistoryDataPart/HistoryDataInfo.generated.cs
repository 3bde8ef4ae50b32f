/*
 * Models a history-data display graphic as a CSLA child object that owns five child parts (normal
 * settings, channel display, table drawing, conditional display settings and query settings) plus
 * a Version number. Child_Create fills in defaults. Child_Fetch loads from a HistoryDataInfoDto
 * and upgrades older data: below version 3 it rebuilds the channel list from the project's data
 * sample, and below version 4 it recomputes the search channel address. Save writes the parts back
 * and stamps version 4. When the data source changes, the channel list is either rebuilt from the
 * data sample or restored from a copy recorded by InitPreRawData. The remaining members map
 * position and lock values between DisplaySettings.Position and the WPF shape, and keep the
 * display name and icon current.
 */
namespace FenviDor.Components.Parts.HistoryDataPart
{
   using System;
   using System.Collections.Generic;
   using System.Data;
   using System.Linq;
   using System.Text;
   using System.Xml.Linq;
   using Csla;
   using Csla.Core;
   using Csla.Rules;
   using Csla.Rules.CommonRules;
   using Torvoto.Annotations;
   using Torvoto.Core;
   using Torvoto.Obdetor.Commons;
   using Torvoto.Obdetor.Commons.Windows;
   using FenviDor.GraphicsDesign;
   using FenviDor.Hmi;
   using FenviDor.Hmi.Address;
   using FenviDor.Hmi.Components.Parts;
   using FenviDor.Hmi.Device;
   using FenviDor.Hmi.Device.Configuration;
   using FenviDor.Hmi.Project;
   using FenviDor.Hmi.Services;
   using FenviDor.WeakEventManagers;
   using System = global::System;

   /// <summary>
   /// Implements IWeakEventListener so SavedEventManager can notify it through ReceiveWeakEvent,
   /// which refreshes the display name and icon after a save. The registration itself is made in
   /// UpdateDisplayNameCore.
   /// </summary>
   [Serializable]
   [ResourceKey("历史数据显示")]
   public class HistoryDataInfo : ComponentBase<HistoryDataInfo>, System.Windows.IWeakEventListener, Hmi.Components.Parts.HistoryDataPart.IHistoryDataModel, Hmi.Components.IComponentModel, Hmi.Components.IGraphicModel, Hmi.IHasComment
   {
      #region Static Fields
      // Generated property metadata can be found at the bottom of this page
      #endregion

      #region Properties

      public override GraphicType GraphicType
      {
         get
         {
            // The graphic type is fixed and does not depend on any setting of the instance.
            return GraphicTypes.HistoryData;
         }
      }

      /// <summary>
      /// Gets the Historydatanormalinfo.
      /// </summary>
      public HistoryDataNormalInfo HistoryDataNormalInfo
      {
         get
         {
            // Each child part is stored as a CSLA managed property, and its setter is private.
            // Only Child_Create and Child_Fetch replace the child objects; other code changes
            // values inside them.
            return GetProperty(HistoryDataNormalInfoProperty);
         }
         private set
         {
            SetProperty(HistoryDataNormalInfoProperty, value);
         }
      }
      /// <summary>
      /// Gets the Historydatachanneldisplayinfo.
      /// </summary>
      public HistoryDataChannelDisplayInfo HistoryDataChannelDisplayInfo
      {
         get
         {
            return GetProperty(HistoryDataChannelDisplayInfoProperty);
         }
         private set
         {
            SetProperty(HistoryDataChannelDisplayInfoProperty, value);
         }
      }
      /// <summary>
      /// Gets the TableDrawing initializer.
      /// </summary>
      public TableDrawingInfo TableDrawingInfo
      {
         get
         {
            return GetProperty(TableDrawingInfoProperty);
         }
         private set
         {
            SetProperty(TableDrawingInfoProperty, value);
         }
      }

      /// <summary>
      ///IHistoryDataNormalModel
      /// </summary>
      public Hmi.Components.Parts.HistoryDataPart.IHistoryDataNormalModel NormalModel => HistoryDataNormalInfo;

      ///<summary>IHistoryDataQueryModel</summary>
      public Hmi.Components.Parts.HistoryDataPart.HistoryDataQuery.IHistoryDataQueryModel DataQueryModel => HistoryDataQueryInfo;

      /// <summary>
      /// Explicit interface member that returns the same DisplaySettings object, typed as the
      /// interface the history-data model exposes.
      /// </summary>
      Hmi.Components.Parts.DisplaySettingsWithCondition.IDisplaySettingsWithConditionModel Hmi.Components.Parts.HistoryDataPart.IHistoryDataModel.DisplaySettings => DisplaySettings;

      /// <summary>
      ///DisplaySettings is set private temporarily for historydata
      /// </summary>
      public DisplaySettingsWithConditionModelInfo DisplaySettings
      {
         get
         {
            return GetProperty(DisplaySettingsProperty);
         }
         private set
         {
            SetProperty(DisplaySettingsProperty, value);
         }
      }

      /// <summary>
      /// Gets the position.
      /// </summary>
      public override IEditableGraphicsPosition Position
      {
         get
         {
            // Position is read through DisplaySettings, so it can only be used after
            // DisplaySettings has been assigned. Child_Create and Child_Fetch both assign
            // DisplaySettings before any code that reads Position.
            return this.DisplaySettings.Position;
         }
      }
      /// <summary>
      /// Gets the Historydataqueryinfo.
      /// </summary>
      public HistoryDataQueryInfo HistoryDataQueryInfo
      {
         get
         {
            return GetProperty(HistoryDataQueryInfoProperty);
         }
         private set
         {
            SetProperty(HistoryDataQueryInfoProperty, value);
         }
      }

      /// <summary>
      /// Gets the Version.
      /// </summary>
      public int Version
      {
         get
         {
            // Version is the data layout level of this object. Child_Create sets it to 4,
            // Child_Fetch copies it from the DTO unchanged, and Save always writes 4. Child_Fetch
            // and OnReferenced compare it against 2, 3 and 4 to choose which upgrade steps to run.
            return GetProperty(VersionProperty);
         }
         private set
         {
            SetProperty(VersionProperty, value);
         }
      }

      #endregion

      #region Factory Methods

      /// <summary>
      /// Factory method. Creates a new <see cref="HistoryDataInfo" /> object, based on given parameters.
      /// </summary>
      /// <param name="componentId"> The ComponentId parameter of the HistoryDataInfo to create.</param>
      /// <returns>A reference to the created <see cref="HistoryDataInfo"/> object.</returns>
      public static HistoryDataInfo CreateAsChild(int componentId)
      {
         // Creation goes through the CSLA data portal, so the object is created as a child and its
         // child-create method runs. Callers should not construct it with new and set properties
         // themselves.
         return DataPortal.CreateChild<HistoryDataInfo>(componentId);
      }

      #endregion

      #region Constructor

      /// <summary>
      /// Create a <see cref ="HistoryDataInfo"/> object instance.
      /// Generally it is recommended to use factory methods instead of newing an object instance directly.
      /// </summary>
      /// <rule>
      /// \if ENGLISH
      ///  - Creating a new instance of object as a child is supported; for root (non-child) use factory methods
      /// <seealso cref="HistoryDataInfo.CreateAsChild(int)"/>.
      /// \else
      ///  - 支持创建一个新的对象实例作为一个子对象，对于非子对象使用工厂方法
      /// <seealso cref="HistoryDataInfo.CreateAsChild(int)"/>.
      /// \endif 
      /// </rule>
      public HistoryDataInfo()
      {
      }
      #endregion
      
      #region Data Access

      /// <summary>
      /// DataPortal_Create()
      /// </summary>
      /// <rule>
      /// \if ENGLISH
      ///  - Create a child object with default values set by property declarations
      /// \else
      ///  - 创建子对象并设置默认值
      /// \endif 
      /// </rule>
      protected override void Child_Create()
      {
         // BypassPropertyChecks lets the defaults be assigned through the private setters without
         // running property rule checks for each assignment.
         using (BypassPropertyChecks)
         {
            this.HistoryDataNormalInfo = HistoryDataNormalInfo.CreateAsChild();
            this.HistoryDataChannelDisplayInfo = HistoryDataChannelDisplayInfo.CreateAsChild();
            this.TableDrawingInfo = TableDrawingInfo.CreateAsChild();
            // These colour strings replace the table's own defaults with a grey title background
            // and a darker grey split line.
            this.TableDrawingInfo.TitleBackgroundColor = "#C0C0C0";
            this.TableDrawingInfo.SplitlineColor = "#808080";
            // DisplaySettings has to exist before the scroll-bar block below, because Position is
            // read through it.
            DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
            this.HistoryDataQueryInfo = HistoryDataQueryInfo.CreateAsChild();
            // When the default settings turn the scroll bar on, the minimum size is set to the
            // scroll-bar width in both directions. For example, a ScrollBarWidth of 17 gives
            // MinWidth 17 and MinHeight 17.
            if (HistoryDataNormalInfo.IsUseScrollBar)
            {
               Position.MinWidth = this.HistoryDataNormalInfo.ScrollBarWidth;
               Position.MinHeight = this.HistoryDataNormalInfo.ScrollBarWidth;
            }
            // The keyword flag is also set to true again in OnReferenced, so it is true both for
            // newly created objects and for objects loaded from a DTO.
            HistoryDataQueryInfo.IsKeywordEffective = true;
            // Setting version 4 here matches the value Save writes, so a new object never runs the
            // upgrade paths in Child_Fetch or OnReferenced.
            Version = 4;
         }
         // The base create runs only after all child parts and defaults are in place.
         base.Child_Create();
      }
      /// <summary>
      /// Reacts only to property changes that bubble up from HistoryDataNormalInfo. Three
      /// properties are handled: DataSourceId, ScrollBarWidth and IsUseScrollBar. Changes from any
      /// other child are passed to the base class and otherwise ignored.
      /// </summary>
      protected override void OnChildChanged(ChildChangedEventArgs e)
      {
         base.OnChildChanged(e);
         // Child notifications that carry no property-change arguments are ignored, because every
         // branch below matches on the property name.
         if (e.ChildObject == null || e.PropertyChangedArgs == null) return;
         if (e.ChildObject == HistoryDataNormalInfo)
         {
            if (e.PropertyChangedArgs.PropertyName == HistoryDataNormalInfo.DataSourceIdProperty.Name)
            {
               // The display name includes the data sample's description, so both the name and the
               // icon key are refreshed whenever the data source changes.
               UpdateDisplayName();
               this.UpdateIconKey();
               // If the new source is the Guid recorded by InitPreRawData, the recorded channel
               // setup is brought back: the list is cleared and a clone of each recorded channel
               // is added. Any other source rebuilds the list from that data sample with default
               // values.
               if (_preDataSourceGuid == this.HistoryDataNormalInfo.DataSourceId)
               {
                  this.HistoryDataChannelDisplayInfo.SimpleHistoryDataChannels.Clear();
                  // When no recorded channel info was given, the channel list is left empty after
                  // the Clear above.
                  if (_preHistoryDataChannelDisplayInfo != null)
                  {
                     foreach (var d in _preHistoryDataChannelDisplayInfo.SimpleHistoryDataChannels)
                     {
                        this.HistoryDataChannelDisplayInfo.SimpleHistoryDataChannels.Add(d.Clone());
                     }
                  }
               }
               else
               {
                  RefreshHistoryDataDisplayInfo();
               }
            }
            // A width change affects the minimum size only while the scroll bar is in use.
            // Otherwise the minimum stays at whatever it was before.
            if (e.PropertyChangedArgs.PropertyName == HistoryDataNormalInfo.ScrollBarWidthProperty.Name)
            {
               if (HistoryDataNormalInfo.IsUseScrollBar)
               {
                  Position.MinWidth = this.HistoryDataNormalInfo.ScrollBarWidth;
                  Position.MinHeight = this.HistoryDataNormalInfo.ScrollBarWidth;
               }
            }
            // Turning the scroll bar on sets the minimum size to the scroll-bar width. Turning it
            // off drops the minimum to 1 in each direction.
            if (e.PropertyChangedArgs.PropertyName == HistoryDataNormalInfo.IsUseScrollBarProperty.Name)
            {
               if (HistoryDataNormalInfo.IsUseScrollBar)
               {
                  Position.MinWidth = this.HistoryDataNormalInfo.ScrollBarWidth;
                  Position.MinHeight = this.HistoryDataNormalInfo.ScrollBarWidth;
               }
               else
               {
                  Position.MinWidth = 1;
                  Position.MinHeight = 1;
               }
            }
         }
      }

      /// <summary>
      /// Refresh the historyData channel config when dataSource has ben changed
      /// </summary>
      private void RefreshHistoryDataDisplayInfo()
      {
         // The list is cleared first. If there is no current project, or the data sample cannot be
         // found, the channel list stays empty.
         this.HistoryDataChannelDisplayInfo.SimpleHistoryDataChannels.Clear();
         // The null-conditional operator yields null when no project is open, which the check
         // below then treats like a data sample that does not exist.
         var dataSampleObj = HmiServices.ProjectService.CurrentProject?.Services.DataSampleService.GetDataSampleInfoByDataSampleId(
            this.HistoryDataNormalInfo.DataSourceId);
         if (dataSampleObj != null)
         {
            IEnumerable<SimpleHistoryDataChannelInfoDto> simpleHistoryDataChannelInfoDtos = null;
            var dataSampleInfo = dataSampleObj.ChannelConfigInfo.ChannelInfos;
            var dataSampleInfoNoneSerials = dataSampleObj.NonSerialInfo.ChannelInfos;
            // The serial flag decides the channel source. The serial case uses ChannelConfigInfo
            // and takes each address as it is; the non-serial case uses NonSerialInfo and takes
            // the address's Abbreviation.
            if (dataSampleObj.PropertyInfo.UseSerialAddress)
            {
               // ChannelId is the 1-based position in the source list, so the third channel gets
               // ChannelId 3. Each auxiliary address is given a fresh word address, the display
               // type is Normal, and the limit colours are Blue and Red.
               simpleHistoryDataChannelInfoDtos = dataSampleInfo.Select((t, i) => new SimpleHistoryDataChannelInfoDto
               {
                  AvgAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                  ChannelAddress = t.Address,
                  ChannelId = i + 1,
                  DataType = t.ChannelType.ToDto(),
                  MaxAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                  MinAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                  ZoomGainAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                  ZoomOffsetAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                  MinValueAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                  MaxValueAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                  DisplayDataType = NumericCharPart.NumericCharDataTypeDto.Normal,
                  LowerLimitColor = "Blue",
                  UpperLimitColor = "Red"

               }).ToList();
            }
            else
            {
               simpleHistoryDataChannelInfoDtos =
                  dataSampleInfoNoneSerials.Select((t, i) =>
                     new SimpleHistoryDataChannelInfoDto
                     {
                        AvgAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                        ChannelAddress = t.Address.Abbreviation,
                        ChannelId = i + 1,
                        DataType = t.ChannelType.ToDto(),
                        MaxAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                        MinAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                        ZoomGainAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                        ZoomOffsetAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                        DisplayDataType = NumericCharPart.NumericCharDataTypeDto.Normal,
                        LowerLimitColor = "Blue",
                        UpperLimitColor = "Red",
                        MinValueAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                        MaxValueAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress()
                     }).ToList();
            }
            // Each DTO becomes a child channel through FetchAsChild, in the same order as the
            // source list, so the ChannelId values stay in sequence.
            foreach (var historyDataSimpleChannel in simpleHistoryDataChannelInfoDtos)
            {
               this.HistoryDataChannelDisplayInfo.
                  SimpleHistoryDataChannels.Add(SimpleHistoryDataChannelInfo.FetchAsChild(historyDataSimpleChannel));
            }
         }
      }

      /// <summary>
      /// Creates a new  <see cref="HistoryDataInfo" /> object, based on given parameters.
      /// </summary>
      /// <param name="historyDataInfoDto">The HistoryDataInfoDto parameter of the HistoryDataInfo to fetch.</param>
      /// <returns>A reference to the created <see cref="HistoryDataInfo" /> object.</returns>
      public static HistoryDataInfo FetchAsChild(HistoryDataInfoDto historyDataInfoDto)
      {
         // Loading goes through the data portal, which marks the result as a child and calls
         // Child_Fetch with the DTO.
         return DataPortal.FetchChild<HistoryDataInfo>(historyDataInfoDto);
      }
      /// <summary>
      /// Loads a <see cref="HistoryDataInfo"/> object from the database, based on given parameters.
      /// </summary>
      /// <param name="historyDataInfoDto">The HistoryDataInfoDto parameter of the HistoryDataInfo to fetch.</param>
      [UsedImplicitly, System.Reflection.Obfuscation]
      void Child_Fetch(HistoryDataInfoDto historyDataInfoDto)
      {
         // if this property not in the dto, then udpate old file one.
         if (historyDataInfoDto == null) throw new ArgumentNullException(nameof(historyDataInfoDto));
         // DTOs older than version 3 have their channel display info replaced with a list built
         // from the data sample. This changes the caller's DTO, and it happens before the children
         // are loaded from it. Unlike RefreshHistoryDataDisplayInfo, this path sets no min or max
         // value addresses and no limit colours.
         if (historyDataInfoDto.Version < 3)
         {
            historyDataInfoDto.HistoryDataChannelDisplayInfo = new HistoryDataChannelDisplayInfoDto
            {
               SimpleHistoryDataChannels = new List<SimpleHistoryDataChannelInfoDto>()
            };
            var channelConfigInfos = historyDataInfoDto.HistoryDataChannelDisplayInfo.SimpleHistoryDataChannels;
            // The data source id is read from the DTO, because the child objects have not been
            // loaded yet at this point.
            var dataSampleObj =
                    HmiServices.ProjectService.CurrentProject?.Services.DataSampleService.GetDataSampleInfoByDataSampleId(historyDataInfoDto.HistoryDataNormalInfo.DataSourceId);
            // With no open project or no matching data sample, the DTO keeps the empty list
            // created above, and the object loads with no channels.
            if (dataSampleObj != null)
            {
               var dataSampleInfo = dataSampleObj.ChannelConfigInfo.ChannelInfos;
               var dataSampleInfoNoneSerials = dataSampleObj.NonSerialInfo.ChannelInfos;
               if (dataSampleObj.PropertyInfo.UseSerialAddress)
               {
                  channelConfigInfos.AddRange(dataSampleInfo.Select((t, i) => new SimpleHistoryDataChannelInfoDto
                  {
                     AvgAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                     ChannelAddress = t.Address,
                     ChannelId = i + 1,
                     DataType = t.ChannelType.ToDto(),
                     MaxAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                     MinAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                     ZoomGainAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                     ZoomOffsetAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                     DisplayDataType = NumericCharPart.NumericCharDataTypeDto.Normal,

                  }));
               }
               else
               {
                  channelConfigInfos.AddRange(dataSampleInfoNoneSerials.Select((t, i) => new SimpleHistoryDataChannelInfoDto
                  {
                     AvgAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                     ChannelAddress = t.Address.Abbreviation,
                     ChannelId = i + 1,
                     DataType = t.ChannelType.ToDto(),
                     MaxAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                     MinAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                     ZoomGainAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                     ZoomOffsetAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                     DisplayDataType = NumericCharPart.NumericCharDataTypeDto.Normal

                  }));
               }
            }
         }
            // Each child is replaced only when the DTO carries that part. A part missing from the
            // DTO leaves the matching property unassigned.
            using (BypassPropertyChecks)
         {
            if (historyDataInfoDto.HistoryDataNormalInfo != null)
            {
               this.HistoryDataNormalInfo = HistoryDataNormalInfo.FetchAsChild(historyDataInfoDto.HistoryDataNormalInfo);
            }
            if (historyDataInfoDto.HistoryDataChannelDisplayInfo != null)
            {
               this.HistoryDataChannelDisplayInfo = HistoryDataChannelDisplayInfo.FetchAsChild(historyDataInfoDto.HistoryDataChannelDisplayInfo);
            }
            if (historyDataInfoDto.TableDrawingInfo != null)
            {
               this.TableDrawingInfo = TableDrawingInfo.FetchAsChild(historyDataInfoDto.TableDrawingInfo);
            }
            if (historyDataInfoDto.DisplaySettings != null)
            {
               DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(historyDataInfoDto.DisplaySettings, false);
            }
            if (historyDataInfoDto.HistoryDataQueryInfo != null)
            {
               this.HistoryDataQueryInfo = HistoryDataQueryInfo.FetchAsChild(historyDataInfoDto.HistoryDataQueryInfo);
            }
            // Version is copied from the DTO as it is, so an older number is kept until Save
            // stamps 4.
            Version = historyDataInfoDto.Version;
            // The address correction reads HistoryDataNormalInfo and HistoryDataQueryInfo. It
            // therefore has to run after both have been loaded, and it runs only for DTOs below
            // version 4.
            if (historyDataInfoDto.Version < 4)
            {
               //只有旧版本需要校正
               UpdateHistoryDataQueryChannelAddress();
            }
        }
         // The base fetch runs after this object's own children and upgrades are done.
         base.Child_Fetch(historyDataInfoDto);
      }

      /// <summary>
      /// 将过滤通道的地址值从通道的最大值大小修改为实际值的大小
      /// </summary>
      private void UpdateHistoryDataQueryChannelAddress()
      {
         //不可串行则需要矫正
         var currentDataSample = GetSelectedDataSampleInfo();
         // Only data samples that do not use serial addresses are corrected. Serial sources, or a
         // source that cannot be found, leave the search channel address unchanged.
         if (currentDataSample != null && !currentDataSample.PropertyInfo.UseSerialAddress)
         {
            var channelInfo = currentDataSample.NonSerialInfo.ChannelInfos.ToList();
            // A missing search channel address is first given a fresh word address, so the bit
            // counts below always have an object to write to.
            if (this.HistoryDataQueryInfo.SearchChannelAddress == null)
            {
               this.HistoryDataQueryInfo.SearchChannelAddress = FenviDor.Models.HMI.AddressInfo.FetchAsChild(FenviDor.Models.HMI.AddressInfoDto.GetWordAddress());
            }

            // The scale is 2 when NeedShiftWordLength returns true for the search channel address,
            // and 1 otherwise. It sets the block size used in the bit count below.
            int scale = NeedShiftWordLength(this.HistoryDataQueryInfo.SearchChannelAddress) ? 2 : 1;
            // CombinedBitsCount is set to the number of non-serial channels.
            this.HistoryDataQueryInfo.SearchChannelAddress.CombinedBitsCount = channelInfo.Count;
            // When UseByteReference is set, BitCount is the channel count plus the sub-address,
            // rounded up to a whole 16 * scale bit block and then multiplied by scale; otherwise it
            // is the plain channel count. Example: 20 channels, SubAddress 3, scale 1 gives (20 +
            // 15 + 3) / 16 * 1 = 2; with scale 2 the same input gives (20 + 31 + 3) / 32 * 2 = 2.
            this.HistoryDataQueryInfo.SearchChannelAddress.BitCount = this.HistoryDataQueryInfo.SearchChannelAddress.UseByteReference ? (int)((channelInfo.Count + (16 * scale) - 1 + this.HistoryDataQueryInfo.SearchChannelAddress.SubAddress) / (16 * scale) * scale) : channelInfo.Count;
         }
      }

      /// <summary>
      /// Save the current property values to historyDataInfoDto.
      /// </summary>
      public HistoryDataInfoDto Save(HistoryDataInfoDto historyDataInfoDto)
      {
         // A null DTO throws, so callers must always pass a DTO to fill.
         if (historyDataInfoDto == null) throw new ArgumentNullException(nameof(historyDataInfoDto));
         // Each child is written only when it exists. A DTO part that is missing is created first,
         // and existing DTO parts are filled in place rather than replaced.
         if (this.HistoryDataNormalInfo != null)
         {
            if(historyDataInfoDto.HistoryDataNormalInfo == null) historyDataInfoDto.HistoryDataNormalInfo = new HistoryDataNormalInfoDto();
            this.HistoryDataNormalInfo.Save(historyDataInfoDto.HistoryDataNormalInfo);
         }
         if (this.HistoryDataChannelDisplayInfo != null)
         {
            if(historyDataInfoDto.HistoryDataChannelDisplayInfo == null) historyDataInfoDto.HistoryDataChannelDisplayInfo = new HistoryDataChannelDisplayInfoDto();
            this.HistoryDataChannelDisplayInfo.Save(historyDataInfoDto.HistoryDataChannelDisplayInfo);
         }
         if (this.TableDrawingInfo != null)
         {
            if(historyDataInfoDto.TableDrawingInfo == null) historyDataInfoDto.TableDrawingInfo = new TableDrawingInfoDto();
            this.TableDrawingInfo.Save(historyDataInfoDto.TableDrawingInfo);
         }
         if (this.DisplaySettings != null)
         {
            if(historyDataInfoDto.DisplaySettings == null) historyDataInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
            this.DisplaySettings.Save(historyDataInfoDto.DisplaySettings);
         }
         if (this.HistoryDataQueryInfo != null)
         {
            if(historyDataInfoDto.HistoryDataQueryInfo == null) historyDataInfoDto.HistoryDataQueryInfo = new HistoryDataQueryInfoDto();
            this.HistoryDataQueryInfo.Save(historyDataInfoDto.HistoryDataQueryInfo);
         }
         // The version is always written as 4, so loading this DTO again skips the upgrade steps
         // in Child_Fetch and OnReferenced.
         historyDataInfoDto.Version = 4;
         base.Save(historyDataInfoDto);
         // The same DTO instance that was passed in is returned after it has been filled.
         return historyDataInfoDto;
      }

      /// <summary>
      /// get the channel length
      /// </summary>
      /// <returns></returns>
      public int GetChannelLength()
      {
         // Gives the word count of the selected data sample's starting address. When no data
         // sample is found, it falls back to 1.
         return GetSelectedDataSampleInfo()?.PropertyInfo.StartingAddress.WordCount ?? 1;
      }

      /// <summary>
      /// Finds the data sample through an AppService call keyed by a string name and the current
      /// DataSourceId. Every caller checks the result for null before using it.
      /// </summary>
      private FenviDor.HMI.DataSampleInfo GetSelectedDataSampleInfo()
      {
         return AppService.Invoke<FenviDor.HMI.DataSampleInfo>(
                     "FenviDor.HMI.GetDataSampleInfoById",
                     this.HistoryDataNormalInfo.DataSourceId);
      }

      /// <summary>
      /// property event.
      /// </summary>
      protected override void OnReferenced(IHmiProject projectContext)
      {
         // The handler added here is removed again in OnUnReferenced. The calls must stay paired,
         // or a referenced object would keep reacting after it is unreferenced.
         this.HistoryDataNormalInfo.PropertyChanged += HistoryDataNormalInfo_PropertyChanged;
         // Objects below version 2 get their search register length recalculated once they are
         // referenced.
         if (Version < 2)
         {
            UpdateSearchRegisterLength();
         }
         // The keyword flag is set to true on every reference, whatever values were loaded.
         HistoryDataQueryInfo.IsKeywordEffective = true;
         base.OnReferenced(projectContext);
      }

      private void UpdateSearchRegisterLength()
      {
         // Without a data sample there is nothing to size against, so no change is made.
         var currentDataSample = GetSelectedDataSampleInfo();
         if (currentDataSample == null)
         {
            return;
         }
         int lenth = GetChannelLength();
         // The scale here comes from the search register address, whereas
         // UpdateHistoryDataQueryChannelAddress takes it from the search channel address.
         int scale = NeedShiftWordLength(this.HistoryDataQueryInfo.SearchRegisterAddress) ? 2 : 1;
         // Only the Keyword and RisingEdge search types are resized. Other search types keep their
         // addresses.
         if (this.HistoryDataQueryInfo.SearchType == Hmi.Components.Parts.HistoryDataPart.SearchType.Keyword || this.HistoryDataQueryInfo.SearchType == Hmi.Components.Parts.HistoryDataPart.SearchType.RisingEdge)
         {
            if (this.HistoryDataQueryInfo.SearchChannelAddress == null)
            {
               // A missing search channel address is created from a bit address here, while the
               // fetch upgrade uses a word address.
               this.HistoryDataQueryInfo.SearchChannelAddress = FenviDor.Models.HMI.AddressInfo.CreateAsChild(FenviDor.Models.HMI.AddressInfoDto.GetBitAddress());
            }
            // The channel count comes from ChannelConfigInfo, whichever way the serial flag is
            // set.
            this.HistoryDataQueryInfo.SearchChannelAddress.CombinedBitsCount = currentDataSample.ChannelConfigInfo.ChannelInfos.Count;
            // This uses the same rounding as the search channel bit count above. For example, 40
            // channels, SubAddress 0 and scale 2 give (40 + 31 + 0) / 32 * 2 = 4; with scale 1
            // they give (40 + 15) / 16 = 3.
            this.HistoryDataQueryInfo.SearchChannelAddress.BitCount = this.HistoryDataQueryInfo.SearchChannelAddress.UseByteReference ? (int)((currentDataSample.ChannelConfigInfo.ChannelInfos.Count + (16 * scale) - 1 + this.HistoryDataQueryInfo.SearchChannelAddress.SubAddress) / (16 * scale) * scale) : currentDataSample.ChannelConfigInfo.ChannelInfos.Count;
            // The search register's word count is set to the channel length, so the search length
            // is at least as long as the channel.
            this.HistoryDataQueryInfo.SearchRegisterAddress.SetWordCount(lenth);
            //匹配通道时，默认搜索长度不能小于通道长度
            if (lenth > this.HistoryDataQueryInfo.SearchRegisterAddress.WordCount)
            {
               this.HistoryDataQueryInfo.SearchRegisterAddress.SetWordCount(lenth);
            }
         }
      }

      /// <summary>
      /// Returns false only when the data type is one of the four listed and either RegInfo is null
      /// or the address width is Byte or Word. Every other case returns true, which means a scale
      /// of 2. For example, a DWord with Byte width gives false, so the scale is 1.
      /// </summary>
      public bool NeedShiftWordLength(FenviDor.Models.HMI.AddressInfo addressInfo)
      {
         if (addressInfo.DataType == DataType.FixedBitReference || addressInfo.DataType == DataType.WordBitField || addressInfo.DataType == DataType.DWord || addressInfo.DataType == DataType.ComplexFloat)
         {

            if (addressInfo.RegInfo == null)
            {
               return false;
            }
            if (addressInfo.RegInfo.AddressWidth == AddressWidthType.Byte || addressInfo.RegInfo.AddressWidth == AddressWidthType.Word)
            {
               return false;
            }
            return true;
         }
         return true;
      }
      /// <summary>
      /// A DataSourceId change resizes the search register. OnChildChanged reacts to the same
      /// change separately by rebuilding the channels.
      /// </summary>
      private void HistoryDataNormalInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
      {
         if (e.PropertyName == nameof(HistoryDataNormalInfo.DataSourceId))
         {
            UpdateSearchRegisterLength();
         }
      }

      /// <summary>
      /// property event.
      /// </summary>
      protected override void OnUnReferenced()
      {
         // Removes the handler added in OnReferenced before the base class is unreferenced.
         this.HistoryDataNormalInfo.PropertyChanged -= HistoryDataNormalInfo_PropertyChanged;
         base.OnUnReferenced();
      }

      #endregion

      #region IWeakEventListener Members
      /// <summary>
      /// 用于接收weakEvent
      /// </summary>
      /// <param name="managerType"></param>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      /// <returns></returns>
      public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
      {
         // Only notifications from SavedEventManager are handled, and those return true. Any other
         // manager type returns false, marking the event as not handled.
         if (managerType == typeof(SavedEventManager))
         {
            this.UpdateDisplayName();
            this.UpdateIconKey();
            return true;
         }
         return false;
      }
      #endregion

      #region IGraphicModel Members
      /// <summary>
      /// Gets the graphic's view type
      /// </summary>
      public override Type ViewType
      {
         get
         {
            // The designer creates this shape type as the view for the graphic.
            return typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.HistoryData);
         }
      }
      #endregion

      #region IHistoryDataModel Members

      /// <summary>
      /// Explicit interface members return the concrete child objects typed as their interfaces.
      /// </summary>
      ITableDrawingModel Hmi.Components.Parts.HistoryDataPart.IHistoryDataModel.TableDrawingInfo => this.TableDrawingInfo;

      Hmi.Components.Parts.HistoryDataPart.IHistoryDataChannelDisplayModel Hmi.Components.Parts.HistoryDataPart.IHistoryDataModel.HistoryDataChannelDisplayInfo => this.HistoryDataChannelDisplayInfo;

      protected override XElement GetViewXamlNode()
      {
         // Builds an element named after the view type's name in the Torvoto XAML namespace. It
         // declares that namespace under the fsSharps prefix and the standard WPF presentation
         // namespace as the default.
         return new XElement(XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + this.ViewType.Name,
             new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.com/xaml/presentation"),
             new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
      }

      #endregion
      #region Matching UI
      protected override void UpdateIconKeyCore()
      {
         string key;
         // The icon key is a fixed string and does not depend on the data source.
         key = "Icon.FenviDor.HistroyData";
         base.IconKey = key;
      }
      #endregion

      #region Mapping model properties and UI controls properties

      /// <summary>
      /// 重写UIPropertyRelation
      /// </summary>
      /// <param name="relations"></param>
      protected override void AddUiPropertiesRelation(System.Collections.ObjectModel.Collection<UIPropertyRelation> relations)
      {
         // Maps width, height, X, Y and the lock flag to WPF width, height, Canvas.Left,
         // Canvas.Top and the design-time IsLocked property. The base relations are added after
         // these five.
         relations.Add(new UIPropertyRelation(
            GraphicsPosition.WidthProperty,
            System.Windows.FrameworkElement.WidthProperty));
         relations.Add(new UIPropertyRelation(
            GraphicsPosition.HeightProperty,
            System.Windows.FrameworkElement.HeightProperty));

         relations.Add(new UIPropertyRelation(
            GraphicsPosition.XProperty,
            System.Windows.Controls.Canvas.LeftProperty, true));

         relations.Add(new UIPropertyRelation(
            GraphicsPosition.YProperty,
            System.Windows.Controls.Canvas.TopProperty, true));

         relations.Add(new UIPropertyRelation(
            GraphicsPosition.IsLockedProperty,
            GraphicsDesigner.Presentation.Shapes.DesignTimeProperties.IsLockedProperty, true));
         base.AddUiPropertiesRelation(relations);
      }

      protected override XName GetXamlAttributeName(UIPropertyRelation relation)
      {
         // The IsLocked attribute is qualified with the Torvoto XAML namespace. All other
         // attributes use the name the base class returns.
         if (relation.UIProperty == FenviDor.GraphicsDesigner.Presentation.Shapes.DesignTimeProperties.IsLockedProperty)
         {
            return XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
         }
         return base.GetXamlAttributeName(relation);
      }

      /// <summary>
      /// 绑定对象的属性到UI上时会用到
      /// </summary>
      /// <param name="relation"></param>
      /// <param name="value"></param>
      public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
      {
         // Position values are parsed from value.ToString(). A null value throws, and text that is
         // not a number makes double.Parse or bool.Parse throw. Matching is done on the model
         // property for the four position values and on the UI property for the lock flag.
         if (relation.ModelProperty == GraphicsPosition.WidthProperty)
         {
            this.DisplaySettings.Position.Width = double.Parse(value.ToString());
         }
         else if (relation.ModelProperty == GraphicsPosition.HeightProperty)
         {
            this.DisplaySettings.Position.Height = double.Parse(value.ToString());
         }
         else if (relation.ModelProperty == GraphicsPosition.XProperty)
         {
            this.DisplaySettings.Position.X = double.Parse(value.ToString());
         }
         else if (relation.ModelProperty == GraphicsPosition.YProperty)
         {
            this.DisplaySettings.Position.Y = double.Parse(value.ToString());
         }
         else if (relation.UIProperty == FenviDor.GraphicsDesigner.Presentation.Shapes.DesignTimeProperties.IsLockedProperty)
         {
            this.DisplaySettings.Position.IsLocked = bool.Parse(value.ToString());
         }
         else
         {
            base.SetUIPropertyValue(relation, value);
         }
      }

      /// <summary>
      /// 绑定属性从UI到对象的时候调用此方法
      /// </summary>
      /// <param name="relation"></param>
      public override object GetUIPropertyValue(UIPropertyRelation relation)
      {
         // Reads the same five values back from DisplaySettings.Position. Any other relation goes
         // to the base class.
         if (relation.ModelProperty == GraphicsPosition.WidthProperty)
         {
            return this.DisplaySettings.Position.Width;
         }
         if (relation.ModelProperty == GraphicsPosition.HeightProperty)
         {
            return this.DisplaySettings.Position.Height;
         }
         if (relation.ModelProperty == GraphicsPosition.XProperty)
         {
            return this.DisplaySettings.Position.X;
         }
         if (relation.ModelProperty == GraphicsPosition.YProperty)
         {
            return this.DisplaySettings.Position.Y;
         }
         if (relation.UIProperty == FenviDor.GraphicsDesigner.Presentation.Shapes.DesignTimeProperties.IsLockedProperty)
         {
            return this.DisplaySettings.Position.IsLocked;
         }
         return base.GetUIPropertyValue(relation);
      }

      /// <summary>
      /// 子类重写此方法来更新组件的显示名称
      /// </summary>
      protected override void UpdateDisplayNameCore()
      {
         // The listener is removed and then added again, so calling this method repeatedly
         // re-registers it instead of stacking more registrations.
         SavedEventManager.RemoveListener(AppService.Invoke<FenviDor.HMI.HMIConfigInfo>("GetCurrentHMIConfigInfo"), this);
         SavedEventManager.AddListener(AppService.Invoke<FenviDor.HMI.HMIConfigInfo>("GetCurrentHMIConfigInfo"), this);
         StringBuilder displayNameBuilder = new StringBuilder();
         // The name is the component name with its id, followed by ": " and the data sample's
         // description in square brackets. For example, a description of "Line A" gives "<name
         // with id>: [Line A]".
         displayNameBuilder.Append(base.ComponentNameWithId);
         if (this.HistoryDataNormalInfo != null)
         {
            displayNameBuilder.Append(": ");
            displayNameBuilder.AppendFormat(
                "[{0}]",
                AppService.Invoke<FenviDor.HMI.DataSampleInfo>("FenviDor.HMI.GetDataSampleInfoById", this.HistoryDataNormalInfo.DataSourceId).NullSafely(d => d.PropertyInfo.Description));
         }
         this.DisplayName = displayNameBuilder.ToString();
      }

      #endregion
      #region 递归导出数据显示特殊处理
      /// <summary>
      /// Holds the data source Guid recorded by InitPreRawData. OnChildChanged compares the new
      /// DataSourceId with it to decide whether to restore the recorded channels.
      /// </summary>
      private Guid _preDataSourceGuid;
      /// <summary>
      /// 记录_preHistoryDataChannelDisplayInfo以便导出数据显示时，使用原来的数据显示配置
      /// </summary>
      private HistoryDataChannelDisplayInfo _preHistoryDataChannelDisplayInfo;
      /// <summary>
      /// 预先已固定数据源Guid，变更相应的数据显示配置头信息
      /// </summary>
      /// <param name="preHistoryDataChannelDisplayInfo"></param>
      /// <param name="preDataSourceId"></param>
      public void InitPreRawData(HistoryDataChannelDisplayInfo preHistoryDataChannelDisplayInfo, Guid preDataSourceId)
      {
         // Only stores the reference and the Guid. The recorded channels are cloned into the live
         // list at the next DataSourceId change that matches this Guid.
         _preHistoryDataChannelDisplayInfo = preHistoryDataChannelDisplayInfo;
         _preDataSourceGuid = preDataSourceId;
      }
      #endregion

      #region Property Metadata

      /// <summary>
      /// Maintains metadata about child <see cref="HistoryDataNormalInfo"/> property.
      /// </summary>
      public static readonly PropertyInfo<HistoryDataNormalInfo> HistoryDataNormalInfoProperty = RegisterProperty<HistoryDataNormalInfo>(c => c.HistoryDataNormalInfo, RelationshipTypes.Child);

      /// <summary>
      /// Maintains metadata about child <see cref="HistoryDataChannelDisplayInfo"/> property.
      /// </summary>
      public static readonly PropertyInfo<HistoryDataChannelDisplayInfo> HistoryDataChannelDisplayInfoProperty = RegisterProperty<HistoryDataChannelDisplayInfo>(c => c.HistoryDataChannelDisplayInfo, RelationshipTypes.Child);

      /// <summary>
      /// Maintains metadata about child <see cref="TableDrawingInfo"/> property.
      /// </summary>
      public static readonly PropertyInfo<TableDrawingInfo> TableDrawingInfoProperty = RegisterProperty<TableDrawingInfo>(c => c.TableDrawingInfo, RelationshipTypes.Child);

      /// <summary>
      /// Maintains metadata about child <see cref="DisplaySettings"/> property.
      /// </summary>
      public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty = RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

      /// <summary>
      /// Maintains metadata about child <see cref="HistoryDataQueryInfo"/> property.
      /// </summary>
      public static readonly PropertyInfo<HistoryDataQueryInfo> HistoryDataQueryInfoProperty = RegisterProperty<HistoryDataQueryInfo>(c => c.HistoryDataQueryInfo, RelationshipTypes.Child);

      /// <summary>
      /// Maintains metadata about <see cref="Version"/> property.
      /// </summary>
      public static readonly PropertyInfo<int> VersionProperty = RegisterProperty<int>(c => c.Version);

      #endregion
   }
}
