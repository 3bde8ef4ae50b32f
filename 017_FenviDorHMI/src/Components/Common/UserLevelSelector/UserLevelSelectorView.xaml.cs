/*
 * Lets a condition editor pick a minimum user level. The view registers its level control for
 * locating. The view model fills a dictionary with a -1 prompt entry followed by the project's
 * levels, and the model holds the selection under a validation rule. OnInitialize builds the
 * dictionary and then runs the rules. OpenUserLevel rebuilds the dictionary after the level
 * configuration dialog is confirmed and keeps the old selection only if that level still exists.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Locating;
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
using System.Reflection;
using System.Threading;

namespace FenviDor.Hmi.Components.Common.UserLevelSelector
{
    /// <summary>
    /// Interaction logic for UserLevelSelectorView.xaml
    /// </summary>
    public partial class UserLevelSelectorView : UserControl,ILocator
    {
        public UserLevelSelectorView()
        {
            InitializeComponent();
        }
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Maps the user-level condition frame to the UserLevel element once the view has
            // loaded.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {ConditionControlLocationTable.UserLevelCondition, UserLevel}
                });
        }
    }

    public class UserLevelSelectorViewModel : ScreenWithModel<UserLevelConditionInfo>, ILocator
    {
        #region Internal

        private readonly IDependencyResolver _resolver;

        #endregion
        #region UserLevelDic

        /// <summary>
        /// Keyed by level id, with -1 reserved for the prompt entry that is added first.
        /// </summary>
        private ObservableDictionary<int?, string> _userLevelDic;

        public ObservableDictionary<int?, string> UserLevelDic
        {
            get { return _userLevelDic; }
            set
            {
                if (value == _userLevelDic) return;

                _userLevelDic = value;
                NotifyOfPropertyChange(() => UserLevelDic);
            }
        }

        #endregion

        #region Overrides of ScreenWithModel

        protected override void OnInitialize()
        {
            base.OnInitialize();

            InitUserLevelDic();
            // Running the rules here shows an error for a loaded selection that is null or no
            // longer valid before the user edits anything.
            Model?.CheckRules();
        }

        #endregion
        #region init

        private void InitUserLevelDic()
        {
            // A new dictionary is assigned rather than the old one cleared, so the setter raises a
            // change notification.
            UserLevelDic = new ObservableDictionary<int?, string>
            {
                {-1, "${res:UserLevel_SelectUserLevel}".Parse()}
            };


            foreach (KeyValuePair<int, string> pair in HmiServices.ProjectService.CurrentProject.Services.UserLevelService.GetUserLevelPairs())
                UserLevelDic.Add(pair.Key, pair.Value);
        }

        #endregion
        public UserLevelSelectorViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
        }
        #region Functions

        public void OpenUserLevel()
        {
            // Captured before the dialog so it can be checked against the levels that exist
            // afterwards.
            int? levelIdx = Model?.MinLevel;

            IUserLevelService us = HmiServices.ProjectService.CurrentProject.Services.UserLevelService;
            bool? isSubmitted = us.OpenUserLevelConfiguration();
            // A dialog result of false or null leaves the dictionary and the selection untouched.
            if (isSubmitted != true) return;

            InitUserLevelDic();

            if (Model == null) return;

            // If MinLevel was 3 and level 3 no longer exists after the dialog, MinLevel falls back
            // to -1, which the rule then reports when the parent is in user-level mode.
            if (levelIdx != null && us.IsUserLevelExists(levelIdx.Value))
            {
                Model.MinLevel = levelIdx;
            }
            else
            {
                Model.MinLevel = -1;
            }
        }

        #endregion
    }

    public class UserLevelConditionInfo : DataModelBase<UserLevelConditionInfo, UserLevelConditionData>
    {
        public static readonly PropertyInfo<int?> MinLevelProperty = RegisterProperty<int?>(c => c.MinLevel);

        public int? MinLevel
        {
            get { return GetProperty(MinLevelProperty); }
            set { SetProperty(MinLevelProperty, value); }
        }

        public UserLevelConditionInfo Load([NotNull] UserLevelConditionData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            // Copies the stored value without running rules; CheckRules runs them later.
            using (BypassPropertyChecks)
            {
                MinLevel = data.MinLevel;
            }

            return this;
        }

        #region Rules

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new MinLevelValidateRule());
        }

        private class MinLevelValidateRule : PropertyRule
        {
            public MinLevelValidateRule() : base(MinLevelProperty)
            {
                AffectedProperties.Add(MinLevelProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (UserLevelConditionInfo)context.Target;

                // Validates only when the model sits under an EffectiveConditionInfo.
                if (!(target.Parent is EffectiveConditionInfo parent)) return;

                FsServiceContainer fsc = HmiServices.ProjectService.CurrentProject?.Services;

                // Because && binds tighter than ||, null is always an error, while a negative
                // value is an error only in user-level mode. Any other value, including a negative
                // one outside that mode, is checked for existence when project services are
                // available.
                if (target.MinLevel != null && parent.IsUserLevel && target.MinLevel.Value < 0 || target.MinLevel == null)
                {
                    context.AddErrorResult("${res:UserLevel_SelectUserLevel}".Parse());
                }
                else if (fsc != null)
                {
                    if (!fsc.UserLevelService.IsUserLevelExists(target.MinLevel.Value))
                    {
                        context.AddErrorResult("${res:UserLevel_LevelNotExsit}".Parse());
                    }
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
