/*
 * Lists, searches and replaces the writable addresses of a normal trend chart, including only
 * those whose feature is switched on in the model. GetAddresses and FindAddressesCore apply the
 * same conditions in the same order. Each search result's location ends in the frame that
 * TrendChartNormalInfoLocationManager tests under that same condition, so replacement resolves a
 * found location back to the same address. TrendChartNormalChecker uses this provider to decide
 * which addresses get validated.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartNormal;
using FenviDor.Hmi.Models.Address;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal
{
    class TrendChartNormalAddressProvider : AddressProvider
    {
        private readonly ITrendChartNormalModel _model;

        public TrendChartNormalAddressProvider([NotNull]ITrendChartNormalModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }
        [NotNull]
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // The pause address is unconditional; every other address depends on a model flag, so
            // with all flags off only this one is yielded or searched.
            yield return _model.PauseAddress;
            if (_model.IsUseCursor)
                yield return _model.CursorVisibility;
            if (_model.IsUseCursor)
                yield return _model.CursorDataArea;
            if (_model.IsUseZoom && _model.IsRegisterControlZoom)//缩放功能
                yield return _model.RegisterControlZoom;
            // A fixed interval exposes no address; only the Variables interval type adds
            // TimeSpanAddress.
            if (_model.IsTimeSpan && _model.TimeSpanType == ValuesType.Variables)//使用可变间隔，由PLC控制间隔。
                yield return _model.TimeSpanAddress;
            if (_model.UseBrowserReg)
                yield return _model.BrowserAddress;
            // The History display type alone uses the history file address, which is wrapped to fit the
            // writable address interface.
            if (_model.DisplayType == TrendChartDisplayType.History)
                yield return new NewAddressToWriteableAddressAdapter(_model.HistoryFileAddress);
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            // These frames (CursorVisibilityAddress, not CursorVisibility) must stay the ones the
            // info location manager tests. A result carrying a frame it does not know would make
            // replacement throw NotRecognizedLocationFrameException.
            var result = new List<AddressSearchResult>();
            result.AddRange(_model.PauseAddress.FindAddress(parentLocation.AppendNew(TrendChartLocationTable.PauseAddress), filter));
            if (_model.IsUseCursor)
                result.AddRange(_model.CursorVisibility.FindAddress(parentLocation.AppendNew(TrendChartLocationTable.CursorVisibilityAddress), filter));
            if (_model.IsUseCursor)
                result.AddRange(_model.CursorDataArea.FindAddress(parentLocation.AppendNew(TrendChartLocationTable.CursorDataAreaAddress), filter));
            if (_model.IsUseZoom && _model.IsRegisterControlZoom)//缩放功能
                result.AddRange(_model.RegisterControlZoom.FindAddress(parentLocation.AppendNew(TrendChartLocationTable.ControlZoomAddress), filter));
            if (_model.IsTimeSpan && _model.TimeSpanType == ValuesType.Variables)//使用可变间隔，由PLC控制间隔。
                result.AddRange(_model.TimeSpanAddress.FindAddress(parentLocation.AppendNew(TrendChartLocationTable.TimeSpanAddress), filter));
            if (_model.UseBrowserReg)
                result.AddRange(_model.BrowserAddress.FindAddress(parentLocation.AppendNew(TrendChartLocationTable.BrowserAddress), filter));
            // A fresh adapter wraps HistoryFileAddress for the search, the same wrapping that
            // GetAddresses and the location manager use.
            if (_model.DisplayType == TrendChartDisplayType.History)
                result.AddRange(new NewAddressToWriteableAddressAdapter(_model.HistoryFileAddress).FindAddress(parentLocation.AppendNew(TrendChartLocationTable.HistoryFileAddress), filter));
            return result;
        }

        protected override IAddress ReplaceAddressCore([NotNull]LocatingContext locatingContext, [NotNull]AddressReplaceOptions options)
        {
            // Resolves the location to its writable address through
            // TrendChartNormalInfoLocationManager and applies the replace options to it. If the
            // feature behind the location has since been switched off, that manager's GetDataCore
            // reports false for it.
            return options.Replace(new TrendChartNormalInfoLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
