/*
 * Resolves a location path inside one history-data channel's axis settings to the object at that
 * position. It uses five address frames: min, max, average, zoom gain and zoom offset. The first
 * frame picks the address. If it is the last frame and that address is in use, the address itself
 * is returned; otherwise the remaining frames are resolved inside that address.
 */
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Locating;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart
{
  /// <summary>
  /// 单条数据坐标轴显示设置的地址定位管理器
  /// </summary>
  internal class SimpleHistoryDataChannelModelLocationManager:FenviDor.Hmi.Models.Locating.LocationManager
  {
    private readonly FenviDor.Hmi.Components.Parts.HistoryDataPart.ISimpleHistoryDataChannelModel _model;
    public SimpleHistoryDataChannelModelLocationManager(FenviDor.Hmi.Components.Parts.HistoryDataPart.ISimpleHistoryDataChannelModel model)
    {
      if (model == null)
      {
        throw new ArgumentNullException("model");
      }
      _model = model;
    }

    /// <summary>
    /// Returns true when the path resolves; the found object goes to getData if one is supplied.
    /// </summary>
    protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
    {
      if (locatingContext == null)
      {
        throw new ArgumentNullException("locatingContext");
      }
      // Consumes exactly one frame; any frames left stay in locatingContext for the nested address
      // manager.
      var frame = locatingContext.Dequeue<IdentityLocationFrame>();
      if (frame == HistoryDataLocationTable.MinAddress)
      {
        // Example: the path [MinAddress] with UseStatistics true passes MinAddress to getData and
        // returns true. The path [MinAddress, x] hands x to AddressLocationManager for MinAddress.
        if (!locatingContext.HasFrame && _model.UseStatistics)
        {
          if (getData != null)
          {
            getData.Invoke(_model.MinAddress);
          }
          return true;
        }
        return new AddressLocationManager(_model.MinAddress).TryGetData<object>(locatingContext, getData);
      }
      if (frame == HistoryDataLocationTable.MaxAddress)
      {
        if (!locatingContext.HasFrame && _model.UseStatistics)
        {
          if (getData != null)
          {
            getData.Invoke(_model.MaxAddress);
          }
          return true;
        }
        return new AddressLocationManager(_model.MaxAddress).TryGetData<object>(locatingContext, getData);
      }
      if (frame == HistoryDataLocationTable.AvgAddress)
      {
        if (!locatingContext.HasFrame && _model.UseStatistics)
        {
          if (getData != null)
          {
            getData.Invoke(_model.AvgAddress);
          }
          return true;
        }
        return new AddressLocationManager(_model.AvgAddress).TryGetData<object>(locatingContext, getData);
      }
      if (frame == HistoryDataLocationTable.ZoomGainAddress)
      {
        // The zoom addresses count as in use only when calculation is on and their value type is
        // Variable, matching the provider's GetAddresses.
        if (!locatingContext.HasFrame && _model.UseCalculate &&_model.ZoomGainValueType==FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharValueType.Variable)
        {
          if (getData != null)
          {
            getData.Invoke(_model.ZoomGainAddress);
          }
          return true;
        }
        return new AddressLocationManager(_model.ZoomGainAddress).TryGetData<object>(locatingContext, getData);
      }
      if (frame == HistoryDataLocationTable.ZoomOffsetAddress)
      {
        if (!locatingContext.HasFrame && _model.UseCalculate &&_model.ZoomOffsetValueType==FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharValueType.Variable)
        {
          if (getData != null)
          {
            getData.Invoke(_model.ZoomOffsetAddress);
          }
          return true;
        }
        return new AddressLocationManager(_model.ZoomOffsetAddress).TryGetData<object>(locatingContext, getData);
      }
      // Any frame other than the five address frames throws NotRecognizedLocationFrameException.
      throw new NotRecognizedLocationFrameException(frame);
    }
  }
}
