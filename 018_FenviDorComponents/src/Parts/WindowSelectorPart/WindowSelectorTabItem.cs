/*
 * Models one tab of a window selector. A tab has a position (TabIndex), a referenced window ID,
 * and a title: either an inline localized collection or a text-library item ID, with UseLabel
 * deciding which ID rule applies. Both ID rules do nothing until the tab is referenced into a
 * project. The reference hooks rerun them, and OnValidationComplete raises IsValid change
 * notification. Instances are created empty, loaded from a DTO with FetchAsChild, and written back
 * with Save.
 */
namespace FenviDor.Components.Parts.WindowSelectorPart
{
    #region Using Directives

    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;
    using Torvoto;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.Reference;
    using FenviDor.Model;
    using FenviDor.Reference;
    using ICSharpCode.Core;
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Reflection;

    #endregion

    [Serializable]
    public class WindowSelectorTabItem : XmlModelBase<WindowSelectorTabItem>
    {
        #region 属性

        /// <summary>
        /// 获取或设置选项卡序号。
        /// </summary>
        public int TabIndex
        {
            get
            {
                return GetProperty(TabIndexProperty);
            }
            set
            {
                SetProperty(TabIndexProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置窗口ID。
        /// </summary>
        public Guid WindowId
        {
            get
            {
                return GetProperty(WindowIdProperty);
            }
            set
            {
                SetProperty(WindowIdProperty, value);
            }
        }

        /// <summary>
        /// 选项卡标题。
        /// </summary>
        public LocalizedTitleDescriptionCollection TabTitle
        {
            get
            {
                return GetProperty(TabTitleProperty);
            }
            // The setter is private. Only Child_Create and Child_Fetch assign the collection.
            private set
            {
                SetProperty(TabTitleProperty, value);
            }
        }

        /// <summary>
        /// 选项卡文本ID。
        /// </summary>
        public Guid TabTitleId
        {
            get
            {
                return GetProperty(TabTitleIdProperty);
            }
            set
            {
                SetProperty(TabTitleIdProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置是否使用特定的标签页标题（存在该标题时使用该标题，否则使用窗口名称）。
        /// </summary>
        public bool UseLabel
        {
            get
            {
                return GetProperty(UseLabelProperty);
            }
            set
            {
                SetProperty(UseLabelProperty, value);
            }
        }

        #endregion

        #region 复写

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // Starts every new tab with an empty localized title collection, assigned with
                // checks bypassed.
                TabTitle = LocalizedTitleDescriptionCollection.CreateAsChild();
            }

            base.Child_Create();
        }

        #endregion

        #region 基类重写

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // 所用窗口
            var windowIdBusinessRule = new Lambda(WindowIdProperty, c =>
            {
                var info = c.Target as WindowSelectorTabItem;
                if (info == null)
                {
                    throw new ArgumentNullException("info");
                }

                // While unreferenced, the window rule adds nothing, so a tab with an empty
                // WindowId counts as valid until it is referenced.
                if (!info.IsReferenced)
                {
                    return;
                }

                if (info.WindowId.IsEmpty())
                {
                    c.AddErrorResult(WindowIdProperty, StringParser.Parse("${res:FenviDor.Components.Parts.WindowSelectorPart.WindowSelectorTabItem.PleaseChooseAWindow}"));

                    return;
                }

                // Asks the project's window manager whether the ID exists. This error is added
                // without a property, so it attaches to the rule's primary property, WindowId.
                var exists = info.ProjectContext.Services.WindowService.WindowManager.Exists(info.WindowId);
                if (!exists)
                {
                    c.AddErrorResult(StringParser.Parse("${res:引用的窗口不存在}"));
                }
            });
            BusinessRules.AddRule(windowIdBusinessRule);

            // Whenever UseLabel changes, the TabTitleId rule reruns, so switching UseLabel on
            // clears the ID errors.
            BusinessRules.AddRule(new Dependency(UseLabelProperty, TabTitleIdProperty));

            BusinessRules.AddRule(new Lambda(TabTitleIdProperty, c =>
            {
                var info = c.Target as WindowSelectorTabItem;
                if (info == null)
                {
                    throw new ArgumentNullException("info");
                }

                if (!info.IsReferenced)
                {
                    return;
                }

                // The text-library ID is required only when UseLabel is false. For example,
                // UseLabel = false with an empty TabTitleId gives a "choose an entry" error, while
                // UseLabel = true skips both checks.
                if (!info.UseLabel)
                {
                    if (info.TabTitleId.IsEmpty())
                    {
                        c.AddErrorResult(TabTitleIdProperty, StringParser.Parse("${res:请选择一个文本库条目。}"));

                        return;
                    }

                    var exists = info.ProjectContext.Services.TextLibService.TextItemExists(info.TabTitleId);
                    if (!exists)
                    {
                        c.AddErrorResult(TabTitleIdProperty, StringParser.Parse("${res:引用的文本库条目不存在。}"));
                    }
                }
            }));
        }

        protected override void OnValidationComplete()
        {
            base.OnValidationComplete();

            // Raises a change notification for IsValid after each rule run, so listeners bound to
            // it re-read the new validity.
            OnPropertyChanged("IsValid");
        }

        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);

            // Both rules return early while the tab is unreferenced, so they are run again here to
            // validate against the project now that it is attached.
            BusinessRules.CheckRules(WindowIdProperty);

            BusinessRules.CheckRules(TabTitleIdProperty);
        }

        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();

            // Rerunning after unreferencing hits the early returns, which clears the errors the
            // rules had recorded.
            BusinessRules.CheckRules(WindowIdProperty);

            BusinessRules.CheckRules(TabTitleIdProperty);
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // The text reference is re-recorded when UseLabel changes; IsPropertyEffective decides
            // whether it counts.
            referenceRelations.Add(new ReferenceRelationInfo(TabTitleIdProperty, UseLabelProperty, ReferenceTypes.TextLib));

            // The window reference has no condition property, so it is recorded whatever the value
            // of UseLabel.
            referenceRelations.Add(new ReferenceRelationInfo(WindowIdProperty, ReferenceTypes.HMIWindow));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == TabTitleIdProperty)
            {
                // TabTitleId is effective only when UseLabel is off.
                return !UseLabel;
            }
            return base.IsPropertyEffective(property);
        }

        #endregion

        #region 数据导入导出

        public static WindowSelectorTabItem FetchAsChild(WindowSelectorTabItemDto windowSelectorTabItemDto)
        {
            return DataPortal.FetchChild<WindowSelectorTabItem>(windowSelectorTabItemDto);
        }

        [Obfuscation]
        private void Child_Fetch(WindowSelectorTabItemDto windowSelectorTabItemDto)
        {
            if (windowSelectorTabItemDto == null)
            {
                throw new ArgumentNullException("windowSelectorTabItemDto");
            }

            // Values are loaded with checks bypassed, so no rules run during the load. When the
            // tab sits in WindowSelectorTabItemCollection, the TabIndex read here is replaced by
            // its list position once it is added.
            using (BypassPropertyChecks)
            {
                TabIndex = windowSelectorTabItemDto.TabIndex;

                WindowId = windowSelectorTabItemDto.WindowId;

                // Fetch does not run Child_Create. A DTO with no title therefore leaves TabTitle
                // unset, and Save skips it.
                if (windowSelectorTabItemDto.TabTitle != null)
                {
                    TabTitle = LocalizedTitleDescriptionCollection.FetchAsChild(windowSelectorTabItemDto.TabTitle);
                }

                TabTitleId = windowSelectorTabItemDto.TabTitleId;

                UseLabel = windowSelectorTabItemDto.UseLabel;
            }
        }

        public void Save(WindowSelectorTabItemDto windowSelectorTabItemDto)
        {
            if (windowSelectorTabItemDto == null)
            {
                throw new ArgumentNullException("windowSelectorTabItemDto");
            }

            windowSelectorTabItemDto.TabIndex = TabIndex;

            windowSelectorTabItemDto.WindowId = WindowId;

            if (TabTitle != null)
            {
                // A title dictionary sized to the current count is created only when the DTO lacks
                // one. An existing dictionary is handed to the collection's Save as it is.
                if (windowSelectorTabItemDto.TabTitle == null)
                {
                    windowSelectorTabItemDto.TabTitle = new Dictionary<int, string>(TabTitle.Count);
                }

                TabTitle.Save(windowSelectorTabItemDto.TabTitle);
            }

            windowSelectorTabItemDto.TabTitleId = TabTitleId;

            windowSelectorTabItemDto.UseLabel = UseLabel;
        }

        #endregion

        #region 属性注册

        public static readonly PropertyInfo<int> TabIndexProperty =
            RegisterProperty<int>(c => c.TabIndex);

        public static readonly PropertyInfo<Guid> WindowIdProperty =
            RegisterProperty<Guid>(c => c.WindowId);

        /// <summary>
        /// TabTitle is the only property here registered as a child relationship.
        /// </summary>
        public static readonly PropertyInfo<LocalizedTitleDescriptionCollection> TabTitleProperty =
            RegisterProperty<LocalizedTitleDescriptionCollection>(c => c.TabTitle, RelationshipTypes.Child);

        public static readonly PropertyInfo<Guid> TabTitleIdProperty =
            RegisterProperty<Guid>(c => c.TabTitleId);

        public static readonly PropertyInfo<bool> UseLabelProperty =
            RegisterProperty<bool>(c => c.UseLabel);

        #endregion
    }
}
