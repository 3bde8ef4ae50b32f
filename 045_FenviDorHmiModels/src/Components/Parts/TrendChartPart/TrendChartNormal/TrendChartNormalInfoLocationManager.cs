/*
 * Resolves a location path inside a normal trend chart to one of its addresses, for the address
 * provider's replace step. One identity frame is taken from the context and compared with the
 * TrendChartLocationTable frames. Each branch applies the same feature condition as
 * TrendChartNormalAddressProvider and returns false when that feature is off. It passes the
 * address to the callback when no frames remain, and otherwise delegates the rest to an
 * AddressLocationManager over that address.
 */
using System;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartNormal;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal
{
    public class TrendChartNormalInfoLocationManager : Locating.LocationManager
    {
        private readonly ITrendChartNormalModel _model;

        public TrendChartNormalInfoLocationManager([NotNull]ITrendChartNormalModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        protected override bool GetDataCore([NotNull]LocatingContext locatingContext, Action<object> getData = null)
        {
            // Exactly one frame is consumed here; whatever follows belongs to the address itself.
            // A frame that matches no branch throws NotRecognizedLocationFrameException, including
            // the CursorVisibility and CursorDataArea frames used by the cursor window manager.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == TrendChartLocationTable.PauseAddress)
            {
                // No frames left means the location names the address itself. The callback, if
                // given, receives it, and true reports success even without a callback.
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(_model.PauseAddress);
                    return true;
                }
                // Remaining frames point inside the address, so resolution continues in
                // AddressLocationManager and its result is returned unchanged.
                return new AddressLocationManager(_model.PauseAddress).TryGetData(locatingContext, getData);
            }
            if (frame == TrendChartLocationTable.CursorVisibilityAddress)
            {
                // Example: with IsUseCursor false, a location ending in CursorVisibilityAddress
                // returns false without calling the callback. This matches the provider, which
                // then yields no cursor addresses.
                if (_model.IsUseCursor)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                            getData(_model.CursorVisibility);
                        return true;
                    }
                    return new AddressLocationManager(_model.CursorVisibility).TryGetData(locatingContext, getData);
                }
                return false;
            }
            if (frame == TrendChartLocationTable.CursorDataAreaAddress)
            {
                if (_model.IsUseCursor)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                            getData(_model.CursorDataArea);
                        return true;
                    }
                    return new AddressLocationManager(_model.CursorDataArea).TryGetData(locatingContext, getData);
                }
                return false;
            }
            if (frame == TrendChartLocationTable.ControlZoomAddress)//缩放功能
            {
                if (_model.IsUseZoom && _model.IsRegisterControlZoom)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                            getData(_model.RegisterControlZoom);
                        return true;
                    }
                    return new AddressLocationManager(_model.RegisterControlZoom).TryGetData(locatingContext, getData);
                }
                return false;
            }
            if (frame == TrendChartLocationTable.TimeSpanAddress)//使用可变间隔，由PLC控制间隔。
            {
                // Must match the provider's condition exactly: a Variables interval with
                // IsTimeSpan off still returns false.
                if (_model.IsTimeSpan && _model.TimeSpanType == ValuesType.Variables)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                            getData(_model.TimeSpanAddress);
                        return true;
                    }
                    return new AddressLocationManager(_model.TimeSpanAddress).TryGetData(locatingContext, getData);
                }
                return false;
            }
            if (frame == TrendChartLocationTable.BrowserAddress)
            {
                if (_model.UseBrowserReg)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                            getData(_model.BrowserAddress);
                        return true;
                    }
                    return new AddressLocationManager(_model.BrowserAddress).TryGetData(locatingContext, getData);
                }
                return false;
            }
            // Like the other branches, when the display type is not History this returns false.
            if (frame == TrendChartLocationTable.HistoryFileAddress)
            {
                if (_model.DisplayType == TrendChartDisplayType.History)
                {
                    // A new adapter is created on each call, so the callback gets a fresh wrapper
                    // around HistoryFileAddress rather than a stored instance.
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                            getData(new NewAddressToWriteableAddressAdapter(_model.HistoryFileAddress));
                        return true;
                    }
                    return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.HistoryFileAddress)).TryGetData(locatingContext, getData);
                }
                return false;
            }

            // Reached only for frames that none of the seven branches test.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
