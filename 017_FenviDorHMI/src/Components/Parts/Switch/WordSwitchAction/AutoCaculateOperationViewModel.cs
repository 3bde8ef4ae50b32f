/*
 * View-model conductor for the automatic-calculation action. On initialization it resolves a
 * ManualCalculateOperationViewModel, binds it to the model's ManualCaculate child and activates it
 * as the current item. FuncType is pushed to that child whenever it changes and once more at
 * initialization, so a value set before activation still reaches it. Locate consumes one identity
 * frame and forwards only the manual-calculation frame to the child.
 */
using Torvoto.Infrastructure;
using FenviDor.Hmi.Locating;
using FenviDor.View;
using System;
using System.Threading;
using System.Threading.Tasks;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Locating;
using FenviDor.Services;
using FenviDor.Asynchronous;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    public class AutoCaculateOperationViewModel : ConductorWithModel<object, AutoCaculateOperationInfo>, ILocator
    {
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Null until OnInitialize runs; the FuncType setter checks for that, but Locate expects
        /// initialization to have happened already.
        /// </summary>
        private ManualCalculateOperationViewModel _manualCalculateOperationView;

        public ManualCalculateOperationViewModel ManualCalculateOperationView
        {
            get => _manualCalculateOperationView;
            set
            {
                if (Equals(value, _manualCalculateOperationView))
                {
                    return;
                }

                _manualCalculateOperationView = value;
                NotifyOfPropertyChange(() => ManualCalculateOperationView);
            }
        }

        public LagOrExcecutionTimeCollection LagOrExcecutionTimeCollection { get; set; }

        #region word switch action type

        private SwitchWordFuncType _funcType;

        public SwitchWordFuncType FuncType
        {
            get { return _funcType; }
            set
            {
                if (value == _funcType) return;
                _funcType = value;
                NotifyOfPropertyChange(() => FuncType);

                // Before OnInitialize the child does not exist; OnInitialize copies the current
                // value instead.
                if (ManualCalculateOperationView!=null)
                {
                    ManualCalculateOperationView.FuncType = FuncType;
                }
            }
        }

        #endregion

        public AutoCaculateOperationViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            // The time list, 15 entries for 0.1 s to 1.5 s, is fetched before the view is bound:
            // the property raises no change notice.
            LagOrExcecutionTimeCollection = LagOrExcecutionTimeCollection.Fetch();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            ManualCalculateOperationView = _resolver.Resolve<ManualCalculateOperationViewModel>();
            // Model must already be set, because the child is bound to Model.ManualCaculate here.
            ManualCalculateOperationView.Model = Model.ManualCaculate;
            ManualCalculateOperationView.FuncType = FuncType;
            ActivateItem(ManualCalculateOperationView);
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // An empty context is an error here, not a stopping point: this conductor always needs
            // one more frame to choose its child.
            if (!locatingContext.HasFrame)
            {
                throw new NotExpectedLocationFrameException("word switch action usages should have frames.");
            }

            // The frame is removed before forwarding, so the child sees only the frames that
            // follow it.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == Models.Components.Parts.SwitchNew.WordSwitchActions.WordSwitchActionLocationTable.ManualCaculate)
            {
                return ManualCalculateOperationView.Locate(locatingContext, token, errorCallback);
            }
            else
            {
                throw new NotRecognizedLocationFrameException(frame);
            }
        }
    }
}
