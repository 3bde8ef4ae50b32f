/*
 * Edits one sampling channel's settings by conducting child view models. Two VariableViewModels
 * for the minimum and maximum bounds are created when the view model initializes. Dot-mark,
 * dynamic-line and statistics views are created only while their model flags are on, and are
 * closed and cleared when a flag goes off. Model swaps, flag changes and child VariableType
 * changes all pass through the Update and Refesh methods. These fill missing sub-settings with
 * defaults and push ChannelDataType into the bound variables, constants and statistic addresses.
 * Locate hands a location request to the child chosen by the front frame.
 */
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Common.DotMark;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Common.DotMarkSetting;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Locating;
using FenviDor.View;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace FenviDor.Hmi.Components.Parts.SamplingChannel
{
    /// <summary>
    /// Because this is an AllActive conductor, every child passed to ActivateItem stays active
    /// alongside the others.
    /// </summary>
    public class SamplingChannelSettingViewModel : ConductorWithModel<object, SamplingChannelSettingInfo>.Collection.AllActive, ILocator
    {
        private readonly IDependencyResolver _resolver;

        private VariableViewModel _minVariableView;

        [NotNull]
        public VariableViewModel MinVariableView
        {
            get { return _minVariableView; }
            private set
            {
                if (value == _minVariableView) return;
                _minVariableView = value;
                NotifyOfPropertyChange(() => MinVariableView);
            }
        }

        private VariableViewModel _maxVariableView;

        [NotNull]
        public VariableViewModel MaxVariableView
        {
            get { return _maxVariableView; }
            private set
            {
                if (value == _maxVariableView) return;
                _maxVariableView = value;
                NotifyOfPropertyChange(() => MaxVariableView);
            }
        }

        private SamplingChannelStatisticViewModel _statisticDataView;

        public SamplingChannelStatisticViewModel StatisticDataView
        {
            get { return _statisticDataView; }
            private set
            {
                if (value == _statisticDataView) return;
                _statisticDataView = value;
                NotifyOfPropertyChange(() => StatisticDataView);
            }
        }

        private DotMarkSettingViewModel _dotMarkView;

        public DotMarkSettingViewModel DotMarkView
        {
            get { return _dotMarkView; }
            private set
            {
                if (value == _dotMarkView) return;
                _dotMarkView = value;
                NotifyOfPropertyChange(() => DotMarkView);
            }
        }

        private DynamicLineProjectionViewModel _dynamicLineMarkView;
        public DynamicLineProjectionViewModel DynamicLineMarkView
        {
            get { return _dynamicLineMarkView; }
            private set
            {
                if (value == _dynamicLineMarkView) return;
                _dynamicLineMarkView = value;
                NotifyOfPropertyChange(() => DynamicLineMarkView);
            }
        }
        private int _channelId;
        public int ChannelId
        {
            get { return _channelId; }
            set
            {
                if (_channelId == value) return;
                _channelId = value;
                NotifyOfPropertyChange(() => ChannelId);
            }
        }
        /// <summary>
        /// Setting this property directly only stores the type. Nothing already bound is changed
        /// until an update or SetChannelDataType with isNotify runs.
        /// </summary>
        public DataType ChannelDataType { get; set; }

        /// <summary>
        /// When isNotify is false, the new type is only stored and reaches the model on the next
        /// update. When it is true, the minimum and maximum variables, the constants and the
        /// statistic addresses are retyped at once.
        /// </summary>
        public void SetChannelDataType(DataType type, bool isNotify = false)
        {
            ChannelDataType = type;
            if (isNotify)
            {
                RefeshMinMaxValueDataType();
                RefeshStaticValueDataType();
            }
        }

        #region 初始化 

        public SamplingChannelSettingViewModel(IDependencyResolver resolver)
        {
            // The resolver supplies every child view model and default setting object, so it must
            // not be null.
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Each bound's view is bound to the model's MinValue or MaxValue, or to null if no
            // model is set yet. It is then activated as a child.
            MinVariableView = _resolver.Resolve<VariableViewModel>();
            MinVariableView.Model = Model?.MinValue;
            ActivateItem(MinVariableView);

            MaxVariableView = _resolver.Resolve<VariableViewModel>();
            MaxVariableView.Model = Model?.MaxValue;
            ActivateItem(MaxVariableView);
            // The constants are retyped here as well, because a model set before initialization
            // found no bound views to update.
            RefreshDataType();
        }

        #endregion

        #region 变更视图

        /// <summary>
        /// Only the three flag properties are acted on. Every other model property change is
        /// ignored here.
        /// </summary>
        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SamplingChannelSettingInfo.IsDotMark))
            {
                UpdateDotMarkViewModel();
            }
            else if (e.PropertyName == nameof(SamplingChannelSettingInfo.IsLineMark))
            {
                UpdateLineMarkViewModel();
            }
            else if (e.PropertyName == nameof(SamplingChannelSettingInfo.UseStatistics))
            {
                UpdateStatisticsViewModel();
            }
        }

        /// <summary>
        /// On a model swap, views that already exist are rebound to the new model's sub-settings
        /// rather than recreated. Views whose flag is off in the new model are closed.
        /// </summary>
        protected override void OnModelChanged(SamplingChannelSettingInfo oldModel, SamplingChannelSettingInfo newModel)
        {
            base.OnModelChanged(oldModel, newModel);

            UpdateDotMarkViewModel();
            UpdateLineMarkViewModel();
            UpdateStatisticsViewModel();
            UpdateMinMaxVariableModel();
        }

        /// <summary>
        /// When a child bound switches between constant and variable, the channel's data type is
        /// applied again. This way a newly chosen variable gets that type.
        /// </summary>
        protected override void ModelOnChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            base.ModelOnChildChanged(sender, e);
            if (e.PropertyChangedArgs.PropertyName == nameof(VariableInfo.VariableType))
            {
                RefeshMinMaxValueDataType();
            }
        }

        /// <summary>
        /// There are three cases. If the flag is on and no view exists, one is resolved and
        /// activated. If the flag is on and a view exists, it is rebound. If there is no model or
        /// the flag is off, the view is closed and dropped.
        /// </summary>
        private void UpdateDotMarkViewModel()
        {
            if (Model != null && Model.IsDotMark)
            {
                if (DotMarkView == null)
                {
                    DotMarkView = _resolver.Resolve<DotMarkSettingViewModel>();
                    if (Model.DotMarkSetting == null)
                    {
                        // A missing dot-mark setting is filled with a default of size 10, solid
                        // round, blue. The default is written onto the model itself, so it is kept
                        // with the channel's settings.
                        Model.DotMarkSetting = _resolver.Resolve<DotMarkSettingInfo>().Load(new DotMarkSettingData(new FenviDor.Components.Common.DotMarkSetting.DotMarkSettingDto() { Size = 10, PointType = GraphicsDesigner.Presentation.Shapes.PointTypeDto.SolidRound, Color = "Blue" }));
                    }
                    DotMarkView.Model = Model.DotMarkSetting;
                    ActivateItem(DotMarkView);
                }
                else
                {
                    if (Model.DotMarkSetting == null)
                    {
                        Model.DotMarkSetting = _resolver.Resolve<DotMarkSettingInfo>().Load(new DotMarkSettingData(new FenviDor.Components.Common.DotMarkSetting.DotMarkSettingDto() { Size = 10, PointType = GraphicsDesigner.Presentation.Shapes.PointTypeDto.SolidRound, Color = "Blue" }));
                    }
                    DotMarkView.Model = Model.DotMarkSetting;

                }
            }
            else
            {
                // Passing true closes the child rather than only deactivating it, and the
                // reference is then cleared. A later flag-on therefore resolves a fresh view.
                this.DeactivateItem(DotMarkView, true);
                DotMarkView = null;
            }
        }

        /// <summary>
        /// Follows the same create, rebind or close pattern as the dot mark.
        /// </summary>
        private void UpdateLineMarkViewModel()
        {
            if (Model != null && Model.IsLineMark)
            {
                if (DynamicLineMarkView == null)
                {
                    DynamicLineMarkView = _resolver.Resolve<DynamicLineProjectionViewModel>();
                    if (Model.DynamicLineSetting == null)
                    {
                        // The default line is solid, width 1, blue, with dynamic line colour off.
                        // Loading it uses the device and address-label services taken from the
                        // model.
                        Model.DynamicLineSetting = _resolver.Resolve<DynamicLineProjectionInfo>().Load(new DynamicLineProjectionData(new FenviDor.Components.Parts.SamplingChannel.DynamicLineProjectionDto() { UseDynamicLineColor = false,LineMarkSetting=new FenviDor.Components.Common.LineMarkSetting.LineMarkSettingDto() { DashStyleType=GraphicsDesigner.Presentation.Media.DashStyleTypeDto.Solid,Width=1,Color="Blue"} }), Model.DeviceService, Model.AddressLabelService);
                    }
                    DynamicLineMarkView.Model = Model.DynamicLineSetting;
                    ActivateItem(DynamicLineMarkView);
                }
                else
                {
                    if (Model.DynamicLineSetting == null)
                    {
                        Model.DynamicLineSetting = _resolver.Resolve<DynamicLineProjectionInfo>().Load(new DynamicLineProjectionData(new FenviDor.Components.Parts.SamplingChannel.DynamicLineProjectionDto() { UseDynamicLineColor = false ,LineMarkSetting=new FenviDor.Components.Common.LineMarkSetting.LineMarkSettingDto() { DashStyleType=GraphicsDesigner.Presentation.Media.DashStyleTypeDto.Solid,Width=1,Color="Blue"}}), Model.DeviceService, Model.AddressLabelService);
                    }
                    DynamicLineMarkView.Model = Model.DynamicLineSetting;
                   
                }
            }
            else
            {
                DeactivateItem(DynamicLineMarkView, true);
                DynamicLineMarkView = null;
            }
        }

        /// <summary>
        /// Follows the same create, rebind or close pattern, but the default statistic setting is
        /// built from the current ChannelDataType.
        /// </summary>
        private void UpdateStatisticsViewModel()
        {
            if (Model != null && Model.UseStatistics)
            {
                if (StatisticDataView == null)
                {
                    StatisticDataView = _resolver.Resolve<SamplingChannelStatisticViewModel>();
                    if (Model.StatisticSetting == null)
                    {
                        Model.StatisticSetting = _resolver.Resolve<SamplingChannelStatisticInfo>().Load(new SamplingChannelStatisticData(Model.DeviceService, ChannelDataType), Model.DeviceService, Model.AddressLabelService);
                    }
                    StatisticDataView.Model = Model.StatisticSetting;
                    ActivateItem(StatisticDataView);
                }
                else
                {
                    if (Model.StatisticSetting == null)
                    {
                        Model.StatisticSetting = _resolver.Resolve<SamplingChannelStatisticInfo>().Load(new SamplingChannelStatisticData(Model.DeviceService, ChannelDataType), Model.DeviceService, Model.AddressLabelService);
                    }
                    StatisticDataView.Model = Model.StatisticSetting;

                }

                // This runs in both branches, so a reused statistic setting is also brought to the
                // current channel type.
                RefeshStaticValueDataType();
            }
            else
            {
                DeactivateItem(StatisticDataView, true);
                StatisticDataView = null;
            }
        }

        /// <summary>
        /// The null checks cover a model set before OnInitialize has created the bound views.
        /// </summary>
        private void UpdateMinMaxVariableModel()
        {
            if (MinVariableView != null)
            {
                MinVariableView.Model = Model?.MinValue;
            }
            if (MaxVariableView != null)
            {
                MaxVariableView.Model = Model?.MaxValue;
            }

            RefeshMinMaxValueDataType();
        }


        /// <summary>
        /// Only a bound whose type is Variable has its referenced variable retyped. Constant values
        /// are retyped afterwards by RefreshDataType.
        /// </summary>
        private void RefeshMinMaxValueDataType()
        {
            if (Model == null)
                return;

            if (Model.MaxValue?.Variable != null && Model.MaxValue.VariableType == VariableType.Variable)
            {
                Model.MaxValue.Variable.DataType = ChannelDataType;
            }

            if (Model.MinValue?.Variable != null && Model.MinValue.VariableType == VariableType.Variable)
            {
                Model.MinValue.Variable.DataType = ChannelDataType;
            }
            //刷新常量类型值
            RefreshDataType();
        }


        /// <summary>
        /// Nothing is done unless both bounds exist. Both constants are read before either DataType
        /// is set. Each is then unboxed again for the new type. For example, after a switch to a
        /// different numeric type, the stored constant is converted through DataTypeHelper rather
        /// than left in its old boxed form.
        /// </summary>
        void RefreshDataType()
        {
            if (Model?.MinValue != null && Model?.MaxValue != null)
            {
                var minvalue = Model.MinValue.Constant;
                var maxvalue = Model.MaxValue.Constant;
                Model.MaxValue.DataType = ChannelDataType;
                Model.MinValue.DataType = ChannelDataType;
                Model.MaxValue.Constant = DataTypeHelper.UnBoxingValueByDataType(ChannelDataType, maxvalue);
                Model.MinValue.Constant = DataTypeHelper.UnBoxingValueByDataType(ChannelDataType, minvalue);
            }
        }

        /// <summary>
        /// This expects StatisticSetting to exist whenever UseStatistics is on.
        /// UpdateStatisticsViewModel creates it before calling here.
        /// </summary>
        private void RefeshStaticValueDataType()
        {
            if (Model != null && Model.UseStatistics)
            {
                Model.StatisticSetting.MaxValue.DataType = ChannelDataType;
                Model.StatisticSetting.MinValue.DataType = ChannelDataType;
            }
        }

        #endregion

        #region 清理
        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
        }
        #endregion


        /// <summary>
        /// The front frame is only peeked. The minimum and maximum branches dequeue it before
        /// handing on. The statistic and dynamic-line branches leave it in place for that child to
        /// consume. ChannelMinMax ends the search here with a completed task, and any other frame
        /// throws.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            var frame = locatingContext.Peek<IdentityLocationFrame>();

            if (frame == TrendChartLocationTable.ChannelMinmum)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                return MinVariableView.Locate(locatingContext, token, errorCallback);
            }
            else if (frame == TrendChartLocationTable.ChannelMaxmum)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                return MaxVariableView.Locate(locatingContext, token, errorCallback);
            }
            else if (frame == TrendChartLocationTable.MinValueAddress || frame == TrendChartLocationTable.MaxValueAddress)
            {
                return StatisticDataView.Locate(locatingContext, token, errorCallback);
            }
            else if (frame == TrendChartLocationTable.DynamicLineColorAddress)
            {
                return DynamicLineMarkView.Locate(locatingContext, token, errorCallback);
            }
            else if (frame == TrendChartLocationTable.ChannelMinMax)
            {
                return TaskExtensions.FromResult();
            }
            else
            {
                throw new NotRecognizedLocationFrameException(frame);
            }
        }
    }
}
