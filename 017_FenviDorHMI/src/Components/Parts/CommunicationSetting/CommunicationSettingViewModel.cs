/*
 * Screen conductor for the communication settings that shows the condition-control editor only
 * while the model's flag is false. OnInitialize resolves a single ConditionControlViewModel and
 * reuses it for the life of the screen. ChkIsSameDisplaySetting keeps the editor in step with the
 * flag: it binds the editor to whatever child the model now holds, or deactivates it. Locate
 * consumes one identity frame and hands the remaining frames to the condition editor.
 */
using Torvoto.Infrastructure;
using FenviDor.Hmi.Components.Common.ConditionControl;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Services.Fs;
using FenviDor.View;
using System;
using System.Threading.Tasks;
using System.Threading;

using FenviDor.Asynchronous;

using static FenviDor.TaskExtensions;

using FenviDor.Hmi.Models.Components.Parts.CommunicationSettingNew;

namespace FenviDor.Hmi.Components.Parts.CommunicationSetting
{
    /// <summary>
    /// CommunicationSettingViewModel 数据转化类
    /// </summary>
    public sealed class CommunicationSettingViewModel : ConductorWithModel<object, CommunicationSettingInfo>, ILocator
    {
        private readonly IDependencyResolver _resolver;

        #region Data

        /// <summary>
        /// Recomputed from the model on each read; no change notification is raised for it here.
        /// </summary>
        public string ValidationErrorMessages => ModelHelper.GetValidationErrorMessages(Model);
        private ConditionControlViewModel _conditionCtrol;
        public ConditionControlViewModel ConditionCtrol
        {
            get
            {
                return _conditionCtrol;
            }
            set
            {
                if (value == _conditionCtrol) return;
                _conditionCtrol = value;
                NotifyOfPropertyChange(() => ConditionCtrol);
            }
        }

        #endregion

        #region ctor
        public CommunicationSettingViewModel(IDependencyResolver resolver)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Graphicses.TableSettingView.CommunicationSettings}");
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Resolved even when the flag is true, so later toggles and Locate always have an
            // editor to work with.
            ConditionCtrol = _resolver.Resolve<ConditionControlViewModel>();
            if (!Model.IsSameDisplaySetting)
            {
                // The editor is bound to the model's current child instead of a copy, so edits
                // change the model directly.
                ConditionCtrol.Model = Model.ConditionControl;
                ActivateItem(ConditionCtrol);
            }
        }

        #region Command

        /// <summary>
        /// Reads the flag after it has changed, so Model.ConditionControl is already the child that
        /// the model restored or built, or null.
        /// </summary>
        public void ChkIsSameDisplaySetting()
        {
            if (!Model.IsSameDisplaySetting)
            {
                ConditionCtrol.Model = Model.ConditionControl;
                ActivateItem(ConditionCtrol);
            }
            else
            {
                // Passing null deactivates the editor; the editor object stays in ConditionCtrol
                // for reuse.
                ActivateItem(null);
            }
        }

        #endregion

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            if (!locatingContext.HasFrame)
                throw new NotExpectedLocationFrameException($"Display setting with condition should have frames.");

            // Dequeue removes this frame, so the condition editor receives only the frames that
            // follow it.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (frame == CommunicationSettingLocationTable.ConditionControl)
                return ConditionCtrol.Locate(locatingContext, token, errorCallback);

            // Every frame other than the condition-control frame is rejected.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
