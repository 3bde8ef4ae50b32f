/*
 * Shows editors for the two addresses where a channel's statistic minimum and maximum are held, as
 * SmartAddressViewModel children. The children are bound to the model's MinValue and MaxValue.
 * They are created when the view model initializes, rebound when the model changes, and recreated
 * when a location request names one of them.
 */
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Locating;
using FenviDor.View;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FenviDor.Hmi.Components.Parts.SamplingChannel
{
    /// <summary>
    /// 曲线图统计信息
    /// </summary>
    public class SamplingChannelStatisticViewModel : ConductorWithModel<object, SamplingChannelStatisticInfo>.Collection.AllActive, ILocator
    {
        private SmartAddressViewModel _minValueAddressView;

        /// <summary>
        /// 最小值
        /// </summary>
        public SmartAddressViewModel MinValueAddressView
        {
            get { return _minValueAddressView; }
            set
            {
                if (value == _minValueAddressView) return;
                _minValueAddressView = value;
                NotifyOfPropertyChange(() => MinValueAddressView);
            }
        }
        private SmartAddressViewModel _maxValueAddressView;

        /// <summary>
        /// 最大值
        /// </summary>
        public SmartAddressViewModel MaxValueAddressView
        {
            get { return _maxValueAddressView; }
            set
            {
                if (value == _maxValueAddressView) return;
                _maxValueAddressView = value;
                NotifyOfPropertyChange(() => MaxValueAddressView);
            }
        }

        private readonly IDependencyResolver _resolver;
        public SamplingChannelStatisticViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Each address view is bound to null if no model has been assigned yet. OnModelChanged
            // fills it in later.
            MinValueAddressView = _resolver.Resolve<SmartAddressViewModel>();
            MinValueAddressView.Model = Model?.MinValue;
            ActivateItem(MinValueAddressView);

            MaxValueAddressView = _resolver.Resolve<SmartAddressViewModel>();
            MaxValueAddressView.Model = Model?.MaxValue;
            ActivateItem(MaxValueAddressView);
        }


        protected override void OnModelChanged(SamplingChannelStatisticInfo oldModel, SamplingChannelStatisticInfo newModel)
        {
            base.OnModelChanged(oldModel, newModel);
            // The null checks cover a model assigned before OnInitialize has created the address
            // views.
            if (MinValueAddressView != null)
            {
                MinValueAddressView.Model = Model?.MinValue;
            }
            if (MaxValueAddressView != null)
            {
                MaxValueAddressView.Model = Model?.MaxValue;
            }
        }


        /// <summary>
        /// The frame is dequeued here because the parent forwards it unconsumed. A matching frame
        /// resolves a new address view, binds it and activates it, and it replaces the existing
        /// property value. The returned task is already complete and does not wait for the child's
        /// locate. Frames that match neither address are consumed and ignored.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == TrendChartLocationTable.MinValueAddress)
            {
                MinValueAddressView = _resolver.Resolve<SmartAddressViewModel>();
                MinValueAddressView.Model = Model?.MinValue;
                ActivateItem(MinValueAddressView);
                MinValueAddressView.Locate(locatingContext, token, errorCallback);
            }
            else if (frame == TrendChartLocationTable.MaxValueAddress)
            {
                MaxValueAddressView = _resolver.Resolve<SmartAddressViewModel>();
                MaxValueAddressView.Model = Model?.MaxValue;
                ActivateItem(MaxValueAddressView);
                MaxValueAddressView.Locate(locatingContext, token, errorCallback);
            }
            return TaskExtensions.FromResult();
        }
    }
}
