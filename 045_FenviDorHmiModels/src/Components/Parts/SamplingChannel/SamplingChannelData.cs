/*
 * Holds a trend chart sampling channel as a CSLA business object that is loaded from and saved to
 * SamplingChannelDto. When a DataSampleChannelCollectionChangedMessage names its SampleId, it
 * reconciles Configures against the data sample's current channels. This adds disabled entries for
 * new channels, removes entries whose channel is gone, and resizes the limit addresses of the
 * remaining entries. SamplingChannelLocationManager resolves location paths, such as the data
 * source id, the hidden address and indexed channel settings, against any ISamplingChannel.
 */
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Reference;
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Services;

namespace FenviDor.Hmi.Models.Components.Parts.SamplingChannel {
  [System.Serializable]
  public class SamplingChannelData : ReversableBusinessBase<SamplingChannelData>, ISamplingChannel, IHandle<DataSampleChannelCollectionChangedMessage> {
    #region Constructors

    public SamplingChannelData() { }

    /// <summary>
    /// Loads a channel from a DTO. The [NotNull] annotation is backed by an explicit null check.
    /// </summary>
    public SamplingChannelData([NotNull] SamplingChannelDto dto) {
      if (dto == null) {
        throw new ArgumentNullException(nameof(dto));
      }

      // BypassPropertyChecks lets loading assign values without running CSLA property rules and
      // authorization.
      using (this.BypassPropertyChecks) {
        this.SampleId = dto.SampleId;
        this.DisplayLanguage = dto.DisplayLanguage;

        // For an unbound channel, UseHiddenReg, ChannelHiddenAddress and Configures are left
        // unassigned. DisplayLanguage is still loaded here, but SaveTo writes it only for bound
        // channels.
        if (dto.SampleId.HasValue && dto.SampleId != Guid.Empty) {
          this.UseHiddenReg = dto.UseHiddenReg;
          if (dto.UseHiddenReg) {
            this.ChannelHiddenAddress = new AddressData(dto.ChannelHiddenAddress);
          }

          this.Configures = new SamplingChannelConfigureDataList(dto.Configures);
        }

        this.UseLabel = dto.UseLabel;
      }
    }

    #endregion

    #region Properties

    public static readonly PropertyInfo<Guid?> SampleIdProperty =
      RegisterProperty<Guid?>(c => c.SampleId);


    public Guid? SampleId {
      get => GetProperty(SampleIdProperty);
      set => SetProperty(SampleIdProperty, value);
    }

    public static readonly PropertyInfo<bool> UseHiddenRegProperty =
      RegisterProperty<bool>(c => c.UseHiddenReg);

    public bool UseHiddenReg {
      get => GetProperty(UseHiddenRegProperty);
      set => SetProperty(UseHiddenRegProperty, value);
    }

    /// <summary>
    /// A child property, which is also registered as a NewAddress reference in
    /// InitializeReferenceRelations.
    /// </summary>
    public static readonly PropertyInfo<AddressData> ChannelHiddenAddressProperty =
      RegisterProperty<AddressData>(c => c.ChannelHiddenAddress, RelationshipTypes.Child);

    public AddressData ChannelHiddenAddress {
      get => GetProperty(ChannelHiddenAddressProperty);
      set => SetProperty(ChannelHiddenAddressProperty, value);
    }

    public static readonly PropertyInfo<SamplingChannelConfigureDataList> ConfiguresProperty =
      RegisterProperty<SamplingChannelConfigureDataList>(c => c.Configures, RelationshipTypes.Child);

    public SamplingChannelConfigureDataList Configures {
      get => GetProperty(ConfiguresProperty);
      set => SetProperty(ConfiguresProperty, value);
    }

    #endregion

    #region Config

    /// <summary>
    /// The explicit interface members expose the concrete children through ISamplingChannel, which
    /// the address provider and the location manager use.
    /// </summary>
    INewAddress ISamplingChannel.ChannelHiddenAddress => this.ChannelHiddenAddress;

    IEnumerable<ISamplingChannelConfigure> ISamplingChannel.Configures => this.Configures;


    public static readonly PropertyInfo<int> DisplayLanguageProperty =
       RegisterProperty<int>(c => c.DisplayLanguage);


    public int DisplayLanguage {
      get => GetProperty(DisplayLanguageProperty);
      set => SetProperty(DisplayLanguageProperty, value);
    }

    public static readonly PropertyInfo<bool> UseLabelProperty =
            RegisterProperty<bool>(c => c.UseLabel);

    public bool UseLabel {
      get => GetProperty(UseLabelProperty);
      set => SetProperty(UseLabelProperty, value);
    }

    #endregion Config
    /// <summary>
    /// ChannelHiddenAddress is saved only when UseHiddenReg is set, matching how the loading
    /// constructor reads it.
    /// </summary>
    [NotNull]
    public SamplingChannelDto SaveTo() {
      var result = new SamplingChannelDto
      {
        SampleId = this.SampleId,
        UseLabel = this.UseLabel,
      };

      // Mirrors the loading constructor: an unbound channel saves only SampleId and
      // UseLabel, dropping DisplayLanguage and configures.
      if (this.SampleId.HasValue && this.SampleId != Guid.Empty) {
        result.UseHiddenReg = this.UseHiddenReg;
        result.DisplayLanguage = this.DisplayLanguage;

        if (this.UseHiddenReg) {
          result.ChannelHiddenAddress = this.ChannelHiddenAddress.SaveTo();
        }

        result.Configures = this.Configures.SaveTo();
      }

      return result;
    }

    #region IHandle<DataSampleChannelCollectionChangedMessage>
    /// <summary>
    /// An unbound channel ignores every message. A bound channel refreshes only for messages about
    /// its own data sample.
    /// </summary>
    public void Handle(DataSampleChannelCollectionChangedMessage message) {
      if (this.SampleId.HasValue) {
        if (message.DataSampleId == this.SampleId.Value) {
          this.Refresh();
        }
      }
    }

    private void Refresh() {
      // If there is no current project or no matching sample, the method returns and the
      // configures stay unchanged.
      var sample = HmiServices.ProjectService.CurrentProject?.Services.DataSampleService.GetDataSampleInfoByDataSampleId(this.SampleId.Value);
      if (sample == null) {
        return;
      }

      // Serial samples are matched by the ChannelId each channel reports. Non-serial samples are
      // matched by 1-based position.
      if (sample.PropertyInfo.UseSerialAddress) {
        this.UpdateSerialChannelSettings(sample);
      } else {
        this.UpdateNonSerialChannelSettings(sample);
      }
    }

    /// <summary>
    /// Example: the sample has channel ids {1, 2, 5} and the configures are {1, 3}. Entry 1 is
    /// updated, entries 2 and 5 are appended disabled, and entry 3 is removed, leaving {1, 2, 5}.
    /// List order matters because locations address configures by index.
    /// </summary>
    private void UpdateSerialChannelSettings(IDataSampleModel sample) {
      foreach (var item in sample.ChannelConfigInfo.ChannelInfos) {
        if (this.Configures.Any(t => t.Id == item.ChannelId)) {
          var cfg = this.Configures.First(t => t.Id == item.ChannelId);
          var datatype = item.ChannelType;

          this.UpdateChannelOccupiedWord(cfg, datatype);
        } else {
          this.Configures.Add(new SamplingChannelConfigureData(new SamplingChannelConfigureDto {
            Id = item.ChannelId,
            IsUse = false,
          }));
        }
      }

      // The ids are copied with ToList before removal, so the query is not enumerated while
      // Configures is being modified.
      foreach (var cfgid in (from t in this.Configures where sample.ChannelConfigInfo.ChannelInfos.All(p => p.ChannelId != t.Id) select t.Id).ToList()) {
        this.Configures.Remove(this.Configures.First(t => t.Id == cfgid));
      }
    }

    /// <summary>
    /// Example: with three channels and configures {1, 4}, entry 1 takes channelInfos[0]'s type,
    /// entries 2 and 3 are added disabled, and entry 4 is removed because 4 &gt; 3.
    /// </summary>
    private void UpdateNonSerialChannelSettings(IDataSampleModel sample) {
      var channelInfos = sample.NonSerialInfo.ChannelInfos.ToList();
      for (var index = 1; index <= channelInfos.Count; index++) {
        if (this.Configures.Any(t => t.Id == index)) {
          var cfg = this.Configures.First(t => t.Id == index);
          // Converts the 1-based Id to the 0-based list position.
          var datatype = channelInfos[index - 1].ChannelType;

          this.UpdateChannelOccupiedWord(cfg, datatype);
        } else {
          this.Configures.Add(new SamplingChannelConfigureData(new SamplingChannelConfigureDto {
            Id = index,
            IsUse = false,
          }));
        }
      }

      foreach (var cfgid in (from t in this.Configures where t.Id > channelInfos.Count select t.Id).ToList()) {
        this.Configures.Remove(this.Configures.First(t => t.Id == cfgid));
      }
    }

    /// <summary>
    /// Bit channels are switched off. For used channels, each limit address that is bound to a
    /// register gets OccupiedWord set to datatype.GetWordCount(), so it spans the same number of
    /// words as the channel's type. Unused channels are left as they are.
    /// </summary>
    private void UpdateChannelOccupiedWord(SamplingChannelConfigureData cfg, DataType datatype) {
      if (datatype == DataType.Bit) {
        cfg.IsUse = false;

        return;
      }

      if (cfg.IsUse) {
        // Only variable-typed limits are adjusted. A missing Variable or Raw, or a null
        // RegisterId, skips that limit.
        if (cfg.ChannelSetting.MinValue.VariableType == VariableType.Variable) {
          var data = cfg.ChannelSetting.MinValue.Variable;

          if (data?.Raw?.RegisterId != null) {
            data.OccupiedWord = datatype.GetWordCount();
          }
        }

        if (cfg.ChannelSetting.MaxValue.VariableType == VariableType.Variable) {
          var data = cfg.ChannelSetting.MaxValue.Variable;

          if (data?.Raw?.RegisterId != null) {
            data.OccupiedWord = datatype.GetWordCount();
          }
        }

        // The statistic min and max addresses are resized only while statistics are enabled.
        if (cfg.ChannelSetting.UseStatistics) {
          var data = cfg.ChannelSetting.StatisticSetting.MinValue;
          if (data.Raw?.RegisterId != null) {
            data.OccupiedWord = datatype.GetWordCount();
          }

          data = cfg.ChannelSetting.StatisticSetting.MaxValue;
          if (data.Raw?.RegisterId != null) {
            data.OccupiedWord = datatype.GetWordCount();
          }
        }
      }
    }
    #endregion
    /// <summary>
    /// Registering the hidden address lets reference tracking follow it like any other NewAddress.
    /// </summary>
    protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations) {
      base.InitializeReferenceRelations(referenceRelations);

      referenceRelations.Add(new ReferenceRelationInfo(ChannelHiddenAddressProperty, ReferenceTypes.NewAddress));
    }
  }

  /// <summary>
  /// Resolves one step of a location path against a channel. It dequeues one identity frame and
  /// either answers from that frame or delegates the remaining frames.
  /// </summary>
  public class SamplingChannelLocationManager : LocationManager {
    private readonly ISamplingChannel _model;

    public SamplingChannelLocationManager(ISamplingChannel model) {
      this._model = model ?? throw new ArgumentNullException(nameof(model));
    }

    protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null) {
      if (locatingContext == null)
        throw new ArgumentNullException(nameof(locatingContext));

      // The next frame must be an identity frame. Any frame not matched below throws
      // NotRecognizedLocationFrameException.
      var frame = locatingContext.Dequeue<IdentityLocationFrame>();

      if (frame == TrendChartLocationTable.DataSourceIdProperty) {
        getData?.Invoke(this._model.SampleId);

        return true;
      }

      else if (frame == TrendChartLocationTable.ChannelHiddenAddress) {
        // The hidden address is reachable only while UseHiddenReg is set; otherwise the lookup
        // fails with false. At the end of the path, getData receives the wrapped address; further
        // frames go to AddressLocationManager.
        if (this._model.UseHiddenReg) {
          if (!locatingContext.HasFrame) {
            getData?.Invoke(new NewAddressToWriteableAddressAdapter(this._model.ChannelHiddenAddress));

            return true;
          }

          var writeableAddress = new NewAddressToWriteableAddressAdapter(this._model.ChannelHiddenAddress);
          var locationManager = new AddressLocationManager(writeableAddress);

          return locationManager.TryGetData(locatingContext, getData);
        }
        return false;
      }

      else if (frame == TrendChartLocationTable.ChannelSettingsInfo) {
        var configureList = this._model.Configures.ToList();

        // A path ending at ChannelSettingsInfo succeeds without calling getData. Otherwise the
        // index frame selects a configure by list position, matching the IndexOf ordering used in
        // FindAddressesCore.
        if (configureList.Any()) {
          if (locatingContext.HasFrame) {
            var index = locatingContext.Dequeue<IndexLocationFrame>().Index;
            return new SamplingChannelConfigureLocationManager(configureList[index]).TryGetData(locatingContext, getData);
          }
          return true;
        }
        return true;
      }

      else
        throw new NotRecognizedLocationFrameException(frame);
    }
  }
}
