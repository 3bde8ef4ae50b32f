/*
 * Conductor whose items all stay active, editing a ZoomInfo's gain and offset through two
 * VariableViewModel children. OnInitialize resolves each child, points it at the model's
 * VariableInfo, sets the step to 1 and activates it. It then sets the constant limits on those
 * shared objects. Locate reads one identity frame and hands the rest of the context to the
 * matching child. Model must be assigned before initialization.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FenviDor.View;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Locating;
namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Zoom
{
    public class ZoomViewModel : ConductorWithModel<object,ZoomInfo>.Collection.AllActive, ILocator
    {
        #region private

        /// <summary>
        /// Both fields stay null until OnInitialize runs, so Locate depends on initialization
        /// having happened.
        /// </summary>
        private VariableViewModel _zoomGainView;
        private VariableViewModel _zoomOffsetView;
        private readonly IDependencyResolver _resolver;

        #endregion

        #region public
        public VariableViewModel ZoomGainView
        {
            get => _zoomGainView;
            private set
            {
                // Comparison is by reference; assigning the same instance raises no notification.
                if (value == _zoomGainView)
                {
                    return;
                }
                _zoomGainView = value;
                NotifyOfPropertyChange(() => ZoomGainView);
            }
        }

        public VariableViewModel ZoomOffsetView
        {
            get => _zoomOffsetView;
            private set
            {
                if (value == _zoomOffsetView)
                {
                    return;
                }
                _zoomOffsetView = value;
                NotifyOfPropertyChange(() => ZoomOffsetView);
            }
        }

        #endregion

        #region public methods

        public ZoomViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }
        #endregion

        protected override void OnInitialize()
        {
            base.OnInitialize();
            ZoomGainView = _resolver.Resolve<VariableViewModel>();
            // The child receives the model's own VariableInfo, so limits set later by
            // InitNumericLimitDataType apply to the object the child edits.
            ZoomGainView.Model = Model.GainValue;
            ZoomGainView.Increment = 1;
            // ActivateItem adds the child to the conductor's Items and activates it alongside the
            // other child.
            ActivateItem(ZoomGainView);
            ZoomOffsetView = _resolver.Resolve<VariableViewModel>();
            ZoomOffsetView.Model = Model.OffsetValue;
            ZoomOffsetView.Increment = 1;
            ActivateItem(ZoomOffsetView);
            Model.InitNumericLimitDataType();
        }

        public void ZoomTip()
        {
        }

        #region ILocator members

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Dequeue removes this frame, so the chosen child sees only the frames that follow it.
            var identityFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (identityFrame == NumericCharNumericSetLocationTable.GainValue)
            {
                return ZoomGainView.Locate(locatingContext, token, errorCallback);
            }
            if (identityFrame == NumericCharNumericSetLocationTable.OffsetValue)
            {
                return ZoomOffsetView.Locate(locatingContext, token, errorCallback);
            }
            // An unmatched frame completes quietly, without calling errorCallback.
            return TaskExtensions.FromResult();
        }

        #endregion
    }
}
