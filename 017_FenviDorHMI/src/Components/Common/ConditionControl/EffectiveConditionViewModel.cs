/*
 * Editor for an EffectiveConditionInfo that keeps three child editors active together, one each
 * for user-level, user-permission and logic-control conditions. OnInitialize builds all three and
 * binds a child to its part of the model only when the matching flag is on. The UseUserLevel,
 * UseUserPermission and UseLogic actions create a default condition part on demand when called
 * with its flag on, then rebind the child. Locate reads the top location frame to pick a child,
 * rebuilds and activates it, and forwards the rest of the path. Model must be set before any of
 * these run.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Components.Common.Condition;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Locating;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Common.ConditionControl
{
    public class EffectiveConditionViewModel : ConductorWithModel<object, EffectiveConditionInfo>.Collection.AllActive, ILocator
    {
        #region Property

        private readonly IDependencyResolver _resolver;

        private Components.Common.UserLevelSelector.UserLevelSelectorViewModel _userLevelSelector;
        private Components.Common.UserPermissionSelector.UserPermissionSelectorViewModel _userPermissionSelector;
        private Components.Common.LogicControlCondition.LogicControlConditionViewModel _logicControlCondition;

        public Components.Common.UserLevelSelector.UserLevelSelectorViewModel UserLevelSelector
        {
            get { return _userLevelSelector; }
            set
            {
                if (Equals(value, _userLevelSelector)) return;
                _userLevelSelector = value;
                NotifyOfPropertyChange(() => UserLevelSelector);
            }
        }

        public Components.Common.UserPermissionSelector.UserPermissionSelectorViewModel UserPermissionSelector
        {
            get { return _userPermissionSelector; }
            set
            {
                if (Equals(value, _userPermissionSelector)) return;
                _userPermissionSelector = value;
                NotifyOfPropertyChange(() => UserPermissionSelector);
            }
        }

        public Components.Common.LogicControlCondition.LogicControlConditionViewModel LogicControlCondition
        {
            get { return _logicControlCondition; }
            set
            {
                if (Equals(value, _logicControlCondition)) return;
                _logicControlCondition = value;
                NotifyOfPropertyChange(() => LogicControlCondition);
            }
        }

        #endregion

        #region Constructor

        public EffectiveConditionViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }
        #endregion

        #region Override

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Each selector is resolved and activated even when its flag is off, so all three stay
            // in the AllActive conductor; a disabled selector is simply left without a model here.
            UserLevelSelector = _resolver.Resolve<Components.Common.UserLevelSelector.UserLevelSelectorViewModel>();
            if (Model.IsUserLevel)
            {
                UserLevelSelector.Model = Model.UserLevelCondition;
            }
            ActivateItem(UserLevelSelector);

            UserPermissionSelector = _resolver.Resolve<Components.Common.UserPermissionSelector.UserPermissionSelectorViewModel>();
            if (Model.IsUserPermission)
            {
                UserPermissionSelector.Model = Model.UserPermissionCondition;
            }

            ActivateItem(UserPermissionSelector);

            LogicControlCondition = _resolver.Resolve<Components.Common.LogicControlCondition.LogicControlConditionViewModel>();
            if (Model.IsLogicControl)
            {
                LogicControlCondition.Model = Model.LogicControlCondition;
            }

            ActivateItem(LogicControlCondition);

            // Asks the model to run its logic-control condition check at startup, so validation
            // state is visible when the editor opens.
            Model?.CheckLogicControlConditionRule();
        }

        #endregion

        #region Action

        /// <summary>
        /// When IsUserLevel is on, makes sure a user-level condition with a MinLevel exists. A
        /// missing condition is loaded with MinLevel -1, an existing one without a value gets -1,
        /// and a set value is kept. With the flag off nothing changes, so the selector keeps its
        /// earlier model.
        /// </summary>
        public void UseUserLevel()
        {
            if (Model.IsUserLevel)
            {
                if (Model.UserLevelCondition == null)
                {
                    Model.UserLevelCondition =
                        _resolver.Resolve<Components.Common.UserLevelSelector.UserLevelConditionInfo>().Load((new UserLevelConditionData(new UserLevelConditionDto() { MinLevel = -1 })));
                }
                else if (!Model.UserLevelCondition.MinLevel.HasValue)
                {
                    Model.UserLevelCondition.MinLevel = -1;
                }

                UserLevelSelector.Model = Model.UserLevelCondition;
            }

        }
        /// <summary>
        /// Same pattern as UseUserLevel for permissions: a missing condition or a missing
        /// PermissionId becomes -1, and an existing id is kept.
        /// </summary>
        public void UseUserPermission()
        {
            if (Model.IsUserPermission)
            {
                if (Model.UserPermissionCondition == null)
                {
                    Model.UserPermissionCondition =
                        _resolver.Resolve<Components.Common.UserPermissionSelector.UserPermissionConditionInfo>().Load((new UserPermissionConditionData(new UserPermissionConditionDto() { PermissionId = -1 })));
                }
                else if (!Model.UserPermissionCondition.PermissionId.HasValue)
                {
                    Model.UserPermissionCondition.PermissionId = -1;
                }

                UserPermissionSelector.Model = Model.UserPermissionCondition;
            }
        }
        /// <summary>
        /// Unlike the other two actions, this rebinds the selector even when IsLogicControl is off.
        /// A new logic condition starts with an empty item list and uses the model's device and
        /// address-label services.
        /// </summary>
        public void UseLogic()
        {
            if (Model.IsLogicControl && Model.LogicControlCondition == null)
                Model.LogicControlCondition = _resolver.Resolve<Components.Common.LogicControlCondition.LogicControlConditionInfo>().Load(new LogicControlConditionData(new LogicControlConditionDto() { LogicConditionItems = new List<LogicConditionItemDto>() }),
                    Model.DeviceService, Model.AddressLabelService);

            LogicControlCondition.Model = Model.LogicControlCondition;
        }
        #endregion

        #region ILocator Members

        /// <summary>
        /// A condition editor is always reached through at least one frame, so an empty context
        /// throws NotExpectedLocationFrameException.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            if (!locatingContext.HasFrame)
            {
                throw new NotExpectedLocationFrameException(@"Condition control with condition should have frames.");
            }

            // The top frame is compared with the ConditionControlLocationTable entries. Each match
            // builds a new selector, binds it to whatever part the model holds, activates it and
            // delegates the remaining frames.
            var peek = locatingContext.Peek<IdentityLocationFrame>();

            if (peek == ConditionControlLocationTable.UserLevelCondition)
            {
                UserLevelSelector = _resolver.Resolve<Components.Common.UserLevelSelector.UserLevelSelectorViewModel>();
                UserLevelSelector.Model = Model.UserLevelCondition;
                ActivateItem(UserLevelSelector);
                return UserLevelSelector.Locate(locatingContext, token, errorCallback);
            }

            if (peek == ConditionControlLocationTable.UserPermissionCondition)
            {
                UserPermissionSelector = _resolver.Resolve<Components.Common.UserPermissionSelector.UserPermissionSelectorViewModel>();
                UserPermissionSelector.Model = Model.UserPermissionCondition;
                ActivateItem(UserPermissionSelector);
                return UserPermissionSelector.Locate(locatingContext, token, errorCallback);
            }

            if (peek == ConditionControlLocationTable.LogicCondition)
            {
                LogicControlCondition = _resolver.Resolve<Components.Common.LogicControlCondition.LogicControlConditionViewModel>();
                LogicControlCondition.Model = Model.LogicControlCondition;
                ActivateItem(LogicControlCondition);

                // A logic condition may be the end of the path: when no frame remains, the task
                // completes here instead of delegating.
                return !locatingContext.HasFrame
                    ? FenviDor.TaskExtensions.FromResult()
                    : LogicControlCondition.Locate(locatingContext, token, errorCallback);
            }

            // A frame that matches none of the three entries is rejected.
            throw new NotRecognizedLocationFrameException(peek);
        }

        #endregion
    }
}
