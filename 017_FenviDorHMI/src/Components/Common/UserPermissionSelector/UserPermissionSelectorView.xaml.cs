/*
 * Lets a condition editor pick a user permission. The view registers its permission control for
 * locating. The view model offers a -1 prompt entry followed by the project's permissions, and the
 * model validates the chosen id. OnInitialize builds the dictionary and then runs the rules.
 * OpenUserPermission rebuilds the dictionary after a confirmed configuration dialog and keeps the
 * old id only if it still exists. The rule reports one select-permission error both for a null id
 * and for an id the service does not know.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenviDor.Hmi.Locating;
using FenviDor.Models;
using System.Reflection;
using System.Threading;
using Caliburn.Micro;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Services.Fs;
using FenviDor.View;
using Csla;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Components.Common.ConditionControl;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Common;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Locating;
using FenviDor.Models;

namespace FenviDor.Hmi.Components.Common.UserPermissionSelector
{
    /// <summary>
    /// Interaction logic for UserPermissionSelectorView.xaml
    /// </summary>
    public partial class UserPermissionSelectorView : UserControl,ILocator
    {
        public UserPermissionSelectorView()
        {
            InitializeComponent();
        }
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Maps the user-permission condition frame to the UserPermission element once the view
            // has loaded.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {ConditionControlLocationTable.UserPermissionCondition, UserPermission}
                });
        }
    }

    public class UserPermissionSelectorViewModel : ScreenWithModel<UserPermissionConditionInfo>, ILocator
    {
        #region Internal

        private readonly IDependencyResolver _resolver;

        #endregion
        #region UserPermissionDic

        /// <summary>
        /// Keyed by permission id, with -1 reserved for the prompt entry that is added first.
        /// </summary>
        private ObservableDictionary<int?, string> _userPermissionDic;

        public ObservableDictionary<int?, string> UserPermissionDic
        {
            get { return _userPermissionDic; }
            set
            {
                if (value == _userPermissionDic) return;

                _userPermissionDic = value;
                NotifyOfPropertyChange(() => UserPermissionDic);
            }
        }

        #endregion

        #region Overrides of ScreenWithModel

        protected override void OnInitialize()
        {
            base.OnInitialize();

            InitUserPermissionDic();
            // Validating here shows an error for a loaded id that is null or unknown before the
            // user edits anything.
            Model?.CheckRules();
        }

        #endregion
        #region init

        private void InitUserPermissionDic()
        {
            // A new dictionary is assigned rather than the old one cleared, so the setter raises a
            // change notification.
            UserPermissionDic = new ObservableDictionary<int?, string>
            {
                {-1, "${res:UserPermission_SelectUserPermission}".Parse()}
            };


            foreach (KeyValuePair<int, string> pair in HmiServices.ProjectService.CurrentProject.Services.UserPermissionService.GetUserPermissionPairs())
                UserPermissionDic.Add(pair.Key, pair.Value);
        }

        #endregion
        public UserPermissionSelectorViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
        }
        #region Functions

        public void OpenUserPermission()
        {
            // Captured before the dialog so it can be checked against the permissions that exist
            // afterwards.
            int? permissionIdx = Model.PermissionId;

            IUserPermissionService us = HmiServices.ProjectService.CurrentProject.Services.UserPermissionService;
            bool? isSubmitted = us.OpenUserPermissionConfiguration();
            // A dialog result of false or null leaves the dictionary and the selection untouched.
            if (isSubmitted != true) return;

            InitUserPermissionDic();

            if (Model == null) return;

            // If the id was 5 and permission 5 no longer exists after the dialog, PermissionId
            // falls back to -1 as the prompt value.
            if (permissionIdx != null && us.IsUserPermissionExists(permissionIdx.Value))
            {
                Model.PermissionId = permissionIdx;
            }
            else
            {
                Model.PermissionId = -1;
            }
        }

        #endregion
    }

    public class UserPermissionConditionInfo : DataModelBase<UserPermissionConditionInfo, UserPermissionConditionData>
    {
        public static readonly PropertyInfo<int?> PermissionIdProperty = RegisterProperty<int?>(c => c.PermissionId);

        public int? PermissionId
        {
            get { return GetProperty(PermissionIdProperty); }
            set { SetProperty(PermissionIdProperty, value); }
        }

        public UserPermissionConditionInfo Load([NotNull] UserPermissionConditionData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            // Copies the stored value without running rules; CheckRules runs them later.
            using (BypassPropertyChecks)
            {
                PermissionId = data.PermissionId;
            }

            return this;
        }

        #region Rules

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new PermissionIdValidateRule());
        }

        private class PermissionIdValidateRule : PropertyRule
        {
            public PermissionIdValidateRule() : base(PermissionIdProperty)
            {
                AffectedProperties.Add(PermissionIdProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (UserPermissionConditionInfo)context.Target;

                // Validates only when the model sits under an EffectiveConditionInfo.
                if (!(target.Parent is EffectiveConditionInfo parent))
                    return;

                FsServiceContainer fsc = HmiServices.ProjectService.CurrentProject?.Services;
                // Without loaded project services, the rule adds no error.
                if (parent == null || fsc == null)
                {
                    return;
                }

                // Because && binds tighter than ||, null is always an error. A set id, -1
                // included, is an error only in permission mode and only when the service does not
                // know it. So a fallback to -1 is flagged unless -1 exists as a permission.
                if (target.PermissionId != null && parent.IsUserPermission && !fsc.UserPermissionService.IsUserPermissionExists(target.PermissionId.Value) || target.PermissionId == null)
                {
                    context.AddErrorResult("${res:UserPermission_SelectUserPermission}".Parse());
                }
            }
        }

        /// <summary>
        /// Lets the view model validate after it has built the dictionary.
        /// </summary>
        internal void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        #endregion
    }
}
