/*
 * Holds the minimum and maximum addresses of a sampling channel's statistics as a CSLA child
 * object. It can be built fresh from a device service and data type, or loaded from and saved to
 * SamplingChannelStatisticDto. Both addresses are child properties that are registered as
 * NewAddress references. SamplingChannelStatisticLocationManager resolves a MinValueAddress or
 * MaxValueAddress frame either to that address or, if more frames remain, through
 * AddressLocationManager.
 */
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Reference;
using System;
using System.Collections.Generic;
using FenviDor.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Services;
using Reversible;

namespace FenviDor.Hmi.Models.Components.Parts.SamplingChannel {
  [System.Serializable]
  public class SamplingChannelStatisticData : ReversableBusinessBase<SamplingChannelStatisticData>, ISamplingChannelStatistic {
    #region Constructors

    public SamplingChannelStatisticData() { }

    /// <summary>
    /// Both limits are created by AddressData.CreateWord with identical arguments, so they start
    /// out configured the same way.
    /// </summary>
    public SamplingChannelStatisticData(
      [NotNull] IDeviceService deviceService,
      DataType dataType) {
      if (deviceService == null)
        throw new ArgumentNullException(nameof(deviceService));

      // BypassPropertyChecks lets the constructor assign the children without running property
      // rules.
      using (BypassPropertyChecks) {
        this.MinValue = AddressData.CreateWord(deviceService, dataType, true);
        this.MaxValue = AddressData.CreateWord(deviceService, dataType, true);
      }
    }

    /// <summary>
    /// Restores both limits from their saved DTOs.
    /// </summary>
    public SamplingChannelStatisticData(
      [NotNull] SamplingChannelStatisticDto dto) {
      if (dto == null)
        throw new ArgumentNullException(nameof(dto));

      using (BypassPropertyChecks) {
        this.MinValue = new AddressData(dto.MinValue);
        this.MaxValue = new AddressData(dto.MaxValue);
      }
    }

    #endregion

    #region Properties

    public static readonly PropertyInfo<AddressData> MinValueProperty =
      RegisterProperty<AddressData>(c => c.MinValue, RelationshipTypes.Child);


    public AddressData MinValue {
      get => GetProperty(MinValueProperty);
      set => SetProperty(MinValueProperty, value);
    }

    public static readonly PropertyInfo<AddressData> MaxValueProperty =
      RegisterProperty<AddressData>(c => c.MaxValue, RelationshipTypes.Child);

    public AddressData MaxValue {
      get => GetProperty(MaxValueProperty);
      set => SetProperty(MaxValueProperty, value);
    }
    #endregion

    #region ISamplingChannelStatistic

    INewAddress ISamplingChannelStatistic.MinValue => this.MinValue;

    INewAddress ISamplingChannelStatistic.MaxValue => this.MaxValue;

    #endregion Config
    /// <summary>
    /// Requires both addresses to be set, as they are after either non-default constructor.
    /// </summary>
    [NotNull]
    public SamplingChannelStatisticDto SaveTo() {
      return new SamplingChannelStatisticDto {
        MinValue = this.MinValue.SaveTo(),
        MaxValue = this.MaxValue.SaveTo(),
      };
    }

    /// <summary>
    /// Registering both limits lets reference tracking find and update them.
    /// </summary>
    protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations) {
      base.InitializeReferenceRelations(referenceRelations);

      referenceRelations.Add(new ReferenceRelationInfo(MinValueProperty, ReferenceTypes.NewAddress));
      referenceRelations.Add(new ReferenceRelationInfo(MaxValueProperty, ReferenceTypes.NewAddress));
    }
  }

  /// <summary>
  /// Resolves the statistic's part of a location path. After it, only a MinValueAddress or
  /// MaxValueAddress frame is accepted.
  /// </summary>
  public class SamplingChannelStatisticLocationManager : LocationManager {
    private readonly ISamplingChannelStatistic _model;

    public SamplingChannelStatisticLocationManager(ISamplingChannelStatistic model) {
      this._model = model ?? throw new ArgumentNullException(nameof(model));
    }

    protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null) {
      if (locatingContext == null)
        throw new ArgumentNullException(nameof(locatingContext));

      // A path that ends at the statistic itself succeeds without calling getData.
      if (!locatingContext.HasFrame) {
        return true;
      }

      // Any identity frame other than the two limit frames throws
      // NotRecognizedLocationFrameException.
      var frame = locatingContext.Dequeue<IdentityLocationFrame>();

      if (frame == TrendChartLocationTable.MinValueAddress) {
        if (!locatingContext.HasFrame) {
          // At the end of the path, getData receives the INewAddress itself and not an adapter
          // around it.
          getData?.Invoke(this._model.MinValue);

          return true;
        }

        // The remaining frames address parts of the limit, so they are handed to
        // AddressLocationManager through a writable adapter. Its result becomes this method's
        // result.
        var writeableAddress = new NewAddressToWriteableAddressAdapter(this._model.MinValue);
        var locationManager = new AddressLocationManager(writeableAddress);

        return locationManager.TryGetData(locatingContext, getData);
      }

      else if (frame == TrendChartLocationTable.MaxValueAddress) {
        // This branch handles MaxValue the same way the branch above handles MinValue.
        if (!locatingContext.HasFrame) {
          getData?.Invoke(this._model.MaxValue);

          return true;
        }

        var writeableAddress = new NewAddressToWriteableAddressAdapter(this._model.MaxValue);
        var locationManager = new AddressLocationManager(writeableAddress);

        return locationManager.TryGetData(locatingContext, getData);
      }

      else
        throw new NotRecognizedLocationFrameException(frame);
    }
  }
}
