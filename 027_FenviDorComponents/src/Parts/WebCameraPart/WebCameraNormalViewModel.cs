/*
 * Edits the normal settings of a web camera component. The constructor sets the tab name and hides
 * the OEM message when the product is an OEM build. It also gives four of the model's addresses,
 * where present, the device-id list from AddressHelper.NeedIgnoredDevice as devices to ignore.
 * CreateView keeps the created view in _view so Locate can pass the locating request on to it,
 * which means CreateView must run before Locate.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using Caliburn.Micro;
using FenviDor.Asynchronous;
using FenviDor.Components.Parts.VideoMediaPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.Hmi.Models.Components.Parts.WebCameraPart;
using FenviDor.Components;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi;


namespace FenviDor.Components.Parts.WebCameraPart {
    public class WebCameraNormalViewModel : ScreenBase<WebCameraNormalInfo>, ILocator {
        #region
        private WebCameraNormalView _view;
        #endregion
        private Visibility isOemMsgVisibility;
        public Visibility IsOemMsgVisibility {
            get { return isOemMsgVisibility; }
            set {
                isOemMsgVisibility = value;
                NotifyOfPropertyChange(() => IsOemMsgVisibility);
            }
        }
        protected override object CreateView(){
            _view = new WebCameraNormalView();
            return _view;
        }
        public WebCameraNormalViewModel(WebCameraNormalInfo webCamera) {
            IsOemMsgVisibility = Visibility.Visible;
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartNormalView.Name}");
            Model = webCamera;
            // The message is visible by default; only an OEM product collapses it.
            if (ProductInformation.IsOem) {
                IsOemMsgVisibility = Visibility.Collapsed;
            }
            // The same list instance is assigned to every non-null address below;
            // DynamicRtspAddress and ScreenshotFunctionAddress do not receive it here.
            List<Guid> ListGuid = AddressHelper.NeedIgnoredDevice();
            if (Model.RegisterAddress != null) {
                Model.RegisterAddress.IgnoredDeviceIdLists = ListGuid;
            }
            if (Model.StateAddress != null) {
                Model.StateAddress.IgnoredDeviceIdLists = ListGuid;
            }
            if (Model.RegisterSetLocationAddress != null) {
                Model.RegisterSetLocationAddress.IgnoredDeviceIdLists = ListGuid;
            }
            if (Model.ControlAddress != null) {
                Model.ControlAddress.IgnoredDeviceIdLists = ListGuid;
            }

        }
        public override System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback) {
            locatingContext.Peek();
            return _view.Locate(locatingContext, token, errorCallback);
        }
    }
}
