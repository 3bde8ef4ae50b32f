/*
 * Edits the normal trend chart settings held in a TrendChartNormalInfo model and supplies option
 * lists for waiting times, directions, display types and the constant or variable time span
 * labels. A child SmartAddressViewModel holds the history-file address, is activated as this
 * conductor's item, and is reloaded whenever the display type switches to History. OnInitialize
 * subscribes to model changes, and those handlers are removed only when the screen closes. A
 * direction change clamps MaxSamples to the screen extent. Locate sends the history-file frame to
 * the child and every other frame to the view that GetView creates lazily.
 */
using System.Linq.Expressions;

namespace FenviDor.Components.Parts.TrendChartPart
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Threading;
    using System.Threading.Tasks;
    using Caliburn.Micro;
    using Csla;
    using DataSource;
    using Torvoto.Controls;
    using Torvoto.Core;
    using Torvoto.Obdetor.Commons.Collections;
    using FenviDor.Asynchronous;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
    using FenviDor.Hmi.Services;
    using FenviDor.Locating;
    using FenviDor.Models.HMI;
    using FenviDor.Services.Fs;
    using FenviDor.View;
    using Hmi.Components.Parts.TrendChartPart;
    using Hmi.Locating;


    public sealed class TrendChartNormalViewModel : ConductorWithModel<object, TrendChartNormalInfo>, ILocator
    {
        private ObservableDictionary<ValuesType, string> _timeSpanTypes;
        
        public ObservableDictionary<ValuesType, string> TimeSpanTypes
        {
            get
            {return _timeSpanTypes;
            }
            set
            {
                // The check compares references, so assigning the same dictionary instance again
                // raises no notification.
                if (ReferenceEquals(value, _timeSpanTypes))
                {
                    return;
                }
                _timeSpanTypes = value;
                this.NotifyOfPropertyChange(()=> TimeSpanTypes);
            }
        }

        public TrendChartDirectionCollection DirectionCollection { get; set; }

        public ObservableCollection<int> WatingTimes { get; set; }

        public TrendChartDisplayTypeCollection DisplayTypeCollection { get; set; }

        private SmartAddressViewModel _historyFileAddress;
        public SmartAddressViewModel HistoryFileAddress
        {
          get { return _historyFileAddress; }
          set
          {
            if (Equals(value, _historyFileAddress))
            {
              return;
            }
            _historyFileAddress = value;
            this.NotifyOfPropertyChange(() => HistoryFileAddress);
          }
        }

        public TrendChartNormalViewModel(TrendChartNormalInfo info)
        {
            // These are the fixed waiting-time choices, with no unit implied here.
            this.WatingTimes = new ObservableCollection<int>
            {
                5,
                10,
                15,
                30,
                60
            };

            this.DirectionCollection = TrendChartDirectionCollection.Fetch();
            this.DisplayName = "${res:FenviDor.Components.Parts.TrendChartPart.TrendChartNormalView.Name}".Parse();
            this.Model = info;
            // ScreenMaxWidth reads Model.Direction, so it can only be notified after Model has
            // been assigned.
            this.NotifyOfPropertyChange(() => this.ScreenMaxWidth);

            this.TimeSpanTypes = new ObservableDictionary<ValuesType, string>
            {
                {ValuesType.Constant, "${res:FenviDor.Components.Graphicses.ScaleSettingView.Constant}".Parse()},
                {ValuesType.Variables, "${res:FenviDor.Components.Graphicses.ScaleSettingView.Variables}".Parse()}
            };

            this.DisplayTypeCollection = TrendChartDisplayTypeCollection.Fetch();

            FsServiceContainer services = HmiServices.ProjectService.CurrentProject.Services;
            // The address view model is resolved in every display mode, so OnInitialize's
            // subscription and Locate never see it as null.
            HistoryFileAddress = Torvoto.Infrastructure.IoC.Resolve<SmartAddressViewModel>();
            // The history-file address is loaded only in History mode; in other modes the selector
            // keeps an unloaded model.
            if (info.DisplayType == TrendChartDisplayType.History)
            {
                HistoryFileAddress.Model = Torvoto.Infrastructure.IoC.Resolve<NewAddressInfo>().Load(info.HistoryFileAddress,
                  services.DeviceService, services.AddressLabelService, DataTypeCase.NoDataTypes, true, true);
                HistoryFileAddress.Model.IsDataTypeEditable = false;
            }

            // This makes the address selector the active child of this conductor.
            ActivateItem(HistoryFileAddress);
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The clamp runs after the notification, so it uses the extent for the new direction.
            // For example, a horizontal chart with a window width of 1024 gives 1023, so
            // MaxSamples of 2000 becomes 1023 while 500 stays unchanged.
            if (e.PropertyName == TrendChartNormalInfo.DirectionProperty.Name)
            {
              this.NotifyOfPropertyChange(()=> ScreenMaxWidth);
                this.Model.MaxSamples = this.Model.MaxSamples > this.ScreenMaxWidth ? this.ScreenMaxWidth : this.Model.MaxSamples;
            }

            if (e.PropertyName == TrendChartNormalInfo.DisplayTypeProperty.Name)
            {
                FsServiceContainer s = HmiServices.ProjectService.CurrentProject.Services;
                // Switching away from History leaves the previously loaded address model in place.
                if (this.Model.DisplayType == TrendChartDisplayType.History)
                {
                  // Reloads the address on each switch into History mode, with data types off and
                  // the data type locked.
                  HistoryFileAddress.Model = Torvoto.Infrastructure.IoC.Resolve<NewAddressInfo>().Load(Model.HistoryFileAddress,
                    s.DeviceService, s.AddressLabelService, DataTypeCase.NoDataTypes, true, true);
                    HistoryFileAddress.Model.IsDataTypeEditable = false;
                }
            }
        }

        /// <summary>
        /// DelimitScreen and ScrollBar each set their flag only when neither flag is set. Once one
        /// of them is true, these methods cannot turn on the other.
        /// </summary>
        public void DelimitScreen()
        {
            if (!this.Model.IsDelimitScreen && !this.Model.IsScrollBar)
            {
                this.Model.IsDelimitScreen = true;
            }
        }

        public void ScrollBar()
        {
            if (!this.Model.IsDelimitScreen && !this.Model.IsScrollBar)
            {
                this.Model.IsScrollBar = true;
            }
        }

        /// <summary>
        /// 趋势图屏幕最大位置
        /// </summary>
        public int ScreenMaxWidth
        {
            get
            {
              // Vertical directions measure against the HMI window height and all other directions
              // against its width, minus 1 in both cases. For example, UpToDown with a height of
              // 600 gives 599.
              return this.Model.Direction.Equals(TrendChartDirectionType.UpToDown)
                       || this.Model.Direction.Equals(TrendChartDirectionType.DownToUp)
                         ? AppService.Invoke<int>("HMI.GetHMIWindowHeight") - 1
                         : AppService.Invoke<int>("HMI.GetHMIWindowWidth") - 1;
            }
        }


        public override object GetView(object context = null)
        {
            // The view is created once and the same instance is returned afterwards. Locate relies
            // on this field, so GetView must have run before Locate is called.
            if (_view == null)
                _view = new TrendChartNormalView();
            return _view;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            Model.PropertyChanged += Model_PropertyChanged;
            // Description changes are re-raised as a HistoryFileAddress change so that bindings on
            // that property refresh.
            HistoryFileAddress.DescriptionChanged += HistoryFileAddress_DescriptionChanged;
        }

        private void HistoryFileAddress_DescriptionChanged(object sender, EventArgs e)
        {
            NotifyOfPropertyChange(()=>HistoryFileAddress);
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);

            // A plain deactivation keeps the model subscription, and only closing detaches it.
            if (close)
            {
                Model.PropertyChanged -= Model_PropertyChanged;
            }
        }

        public string HelpContextKey => "TrendChart";


        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
          // Peek leaves the frame in the queue. The as cast yields null for frames of any other
          // type, and those fall through to the view.
          var frame = locatingContext.Peek() as IdentityLocationFrame;
          if (frame == TrendChartLocationTable.HistoryFileAddress)
          {
            // If the context holds no frame, the method completes at once without dequeuing
            // anything.
            if (!locatingContext.HasFrame) return FenviDor.TaskExtensions.FromResult();
            // The matched frame is consumed here, so the child resolves only the frames that
            // remain.
            locatingContext.Dequeue<IdentityLocationFrame>();

            return HistoryFileAddress.Locate(locatingContext, token, errorCallback);
          }
          // Other frames are not dequeued here; the view resolves them against its element map.
          return _view.Locate(locatingContext, token, errorCallback);
        }

        private TrendChartNormalView _view;
    }
}
