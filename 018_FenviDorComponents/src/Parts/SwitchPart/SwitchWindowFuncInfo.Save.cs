/*
 * Holds one window action of a switch as a CSLA child object: its function type, target window id,
 * password-popup flag and two display texts (Content and ShortContent). Setting FuncType or Window
 * recomputes both texts through SetContent, which looks up the window's id, name, number and full
 * name through AppService calls; BackHome looks up the project's configured home window instead of
 * Window. A Lambda rule reports a missing window, but only while the object is referenced into a
 * project, so it is rechecked whenever referencing starts or ends. While referenced, the object
 * also listens to the global configuration so BackHome text follows changes to the home window.
 * State moves in from SwitchWindowFuncInfoDto through FetchAsChild and Child_Fetch, and back out
 * through Save.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun;
using FenviDor.Hmi.Project;
using FenviDor.Reference;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using ICSharpCode.Core;
using System.Collections.Generic;
using System.ComponentModel;
using Torvoto;
using Torvoto.Core;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.SwitchPart
{
    using ICSharpCode.Core;

    /// <summary>
    /// 窗口功能。
    /// </summary>
    [Serializable]
    public class SwitchWindowFuncInfo : SwitchActionListItemBase<SwitchWindowFuncInfo>, ISwitchWindowFuncModel
    {
        #region Temp

        /// <summary>
        /// 窗口功能类型的属性信息。
        /// </summary>
        public static readonly PropertyInfo<Hmi.Components.Parts.SwitchPart.SwitchActionType> ActionProperty = RegisterProperty<Hmi.Components.Parts.SwitchPart.SwitchActionType>(c => c.Action);

        /// <summary>
        /// 内容属性。
        /// </summary>
        public static readonly PropertyInfo<string> ContentProperty = RegisterProperty<String>(c => c.Content);

        /// <summary>
        /// 窗口功能类型的属性信息。
        /// </summary>
        public static readonly PropertyInfo<Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType> FuncTypeProperty =
            RegisterProperty<Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType>(c => c.FuncType);

        /// <summary>
        /// 窗口的属性。
        /// </summary>
        public static readonly PropertyInfo<Guid> WindowProperty =
            RegisterProperty<Guid>(c => c.Window);

        /// <summary>
        /// 是否自动弹密码窗口属性。
        /// </summary>
        public static readonly PropertyInfo<bool> IsAutoPopupPasswordWindowProperty =
            RegisterProperty<bool>(c => c.IsAutoPopupPasswordWindow);

        /// <summary>
        /// 简略动作内容属性。
        /// </summary>
        public static readonly PropertyInfo<string> ShortContentProperty = RegisterProperty<string>(c => c.ShortContent);

        /// <summary>
        /// 动作属性。
        /// </summary>
        public override Hmi.Components.Parts.SwitchPart.SwitchActionType Action
        {
            get { return GetProperty(ActionProperty); }
            set { SetProperty(ActionProperty, value); }
        }

        /// <summary>
        /// 动作类型属性。
        /// </summary>
        public override Hmi.Components.Parts.SwitchPart.SwitchFunctionType Function
        {
            // The function is fixed to Window for this class; the setter discards any value so
            // callers cannot change it.
            get { return Hmi.Components.Parts.SwitchPart.SwitchFunctionType.Window; }
            set {  }
        }

        /// <summary>
        /// 内容属性，功能描述。
        /// </summary>
        public override string Content
        {
            get { return GetProperty(ContentProperty); }
            set { SetProperty(ContentProperty, value); }
        }

        /// <summary>
        /// 窗口功能类型。
        /// </summary>
        public Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType FuncType
        {
            get { return GetProperty(FuncTypeProperty); }
            set
            {
                // The value is stored before SetContent runs, so SetContent reads the new function
                // type.
                SetProperty(FuncTypeProperty, value);
                SetContent();
            }
        }

        /// <summary>
        /// 窗口。
        /// </summary>
        public Guid Window
        {
            get { return GetProperty(WindowProperty); }
            set
            {
                // Same order as FuncType: store first, then rebuild the texts from the new window
                // id.
                SetProperty(WindowProperty, value);
                SetContent();
            }
        }

        /// <summary>
        /// 是否自动弹出密码窗口。
        /// </summary>
        public bool IsAutoPopupPasswordWindow
        {
            get { return GetProperty(IsAutoPopupPasswordWindowProperty); }
            set { SetProperty(IsAutoPopupPasswordWindowProperty, value); }
        }

        /// <summary>
        /// 简略动作内容属性。
        /// </summary>
        public override string ShortContent
        {
            get { return GetProperty(ShortContentProperty); }
            set { SetProperty(ShortContentProperty, value); }
        }

        /// <summary>
        /// 手动更新动作的内容。
        /// </summary>
        public override void UpdateContent()
        {
            // Lets callers refresh the texts after outside changes that no setter here sees, such
            // as a window being renamed.
            SetContent();
        }

        /// <summary>
        /// 添加业务规则。
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // The error text and whether any error applies depend on FuncType, so changing
            // FuncType reruns the Window rules.
            BusinessRules.AddRule(new Dependency(FuncTypeProperty, WindowProperty));

            var rule = new Lambda(WindowProperty,
                c =>
                {
                    // The rule is added only to this class, so a Target of another type means the
                    // rule is attached to an object it cannot check.
                    var info = c.Target as SwitchWindowFuncInfo;

                    if (info == null)
                    {
                        throw new ArgumentNullException("info");
                    }

                    // A detached item has no project to check against, so it never reports a
                    // missing window.
                    if (!info.IsReferenced)
                    {
                        return;
                    }

                    if (info.ProjectContext != null)
                    {
                        // A window counts as missing when its id is empty according to IsEmpty, or
                        // when the project's window manager does not know it.
                        if (info.Window.IsEmpty() ||
                            !info.ProjectContext.Services.WindowService.WindowManager.Exists(info.Window))
                        {
                            // Only Switch and Popup report an error, matching IsPropertyEffective;
                            // Close, Return, ControlBar and BackHome accept a missing window.
                            if (info.FuncType == Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Switch)
                            {
                                c.AddErrorResult(WindowProperty,
                                    ICSharpCode.Core.StringParser.Parse("${res:Switch.Window.SwitchWindowNotExist}"));
                            }
                            else if (info.FuncType == Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Popup)
                            {
                                c.AddErrorResult(WindowProperty,
                                    ICSharpCode.Core.StringParser.Parse("${res:Switch.Window.PopupWindowNotExist}"));
                            }
                        }
                    }
                });

            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Private so instances come only through CreateAsChild or FetchAsChild and the data
        /// portal.
        /// </summary>
        private SwitchWindowFuncInfo()
        {
        }

        /// <summary>
        /// 设置内容。
        /// </summary>
        private void SetContent()
        {
            // All lookups start empty; windowFullName starts as null, which string.Format prints
            // as nothing.
            string actionName = string.Empty;

            string windowId = string.Empty, windowName = string.Empty;

            string windowNumber =string.Empty;

            string windowFullName = null;

            string windowFlag = string.Empty;

            // A FuncType value not listed here leaves actionName empty.
            switch (FuncType)
            {
                case Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Switch:
                    actionName =
                        ICSharpCode.Core.StringParser.Parse("${res:Switch.SwitchWindowFuncType.Switch}");
                    break;
                case Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Close:
                    actionName = StringParser.Parse("${res:Switch.SwitchWindowFuncType.Close}");
                    break;
                case Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Popup:
                    actionName = StringParser.Parse("${res:Switch.SwitchWindowFuncType.Popup}");
                    break;
                case Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Return:
                    actionName = StringParser.Parse("${res:Switch.SwitchWindowFuncType.Return}");
                    break;
                case Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.ControlBar:
                    actionName = StringParser.Parse("${res:Switch.SwitchWindowFuncType.ControlBar}");
                    break;
                case Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.BackHome:
                    actionName = StringParser.Parse("${res:Switch.SwitchWindowFuncType.BackHome}");
                    break;
            }

            // BackHome ignores Window and uses the home window id from global configuration, which
            // needs a referenced project; without one, or with no home window set, all four
            // lookups stay empty.
            if (FuncType == Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.BackHome)
            {
                if (ProjectContext != null && (ProjectContext.Services.GlobalConfigurationService.HomeWindowId).IsNotEmpty())
                {
                    windowId = AppService.Invoke<String>("HMI.GetWindowIdWithType",
                        (ProjectContext.Services.GlobalConfigurationService.HomeWindowId));

                    windowName = AppService.Invoke<String>("HMI.GetWindowName",
                        (ProjectContext.Services.GlobalConfigurationService.HomeWindowId));

                    windowNumber = AppService.Invoke<String>("HMI.GetWindowNumber",
                        (ProjectContext.Services.GlobalConfigurationService.HomeWindowId));

                    windowFullName = AppService.Invoke<String>("HMI.GetWindowFullName",
                        (ProjectContext.Services.GlobalConfigurationService.HomeWindowId));
                }
            }
            else if (Window.IsNotEmpty())
            {
                windowId = AppService.Invoke<String>("HMI.GetWindowIdWithType", Window);

                windowName = AppService.Invoke<String>("HMI.GetWindowName", Window);

                windowNumber = AppService.Invoke<String>("HMI.GetWindowNumber", Window);

                windowFullName = AppService.Invoke<String>("HMI.GetWindowFullName", Window);
            }

            // A lookup counts as successful only when both id and name came back non-empty.
            if (!string.IsNullOrEmpty(windowId) && !string.IsNullOrEmpty(windowName))
            {
                // Close, Return and ControlBar show only the action name; others add the full
                // name. For example, Popup with action text "Popup" and full name "Main" gives
                // "Popup Main".
                Content = FuncType == Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Close ||
                    FuncType == Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Return ||
                    FuncType == Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.ControlBar
                    ? actionName
                    : string.Format("{0} {1}", 
                        actionName,
                        windowFullName);
            }
            else
            { 
                // On a failed lookup the window-based types keep their previous Content, so a
                // stale or loaded description survives rather than being blanked.
                Content = FuncType == Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Close ||
                    FuncType == Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Return ||
                    FuncType == Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.ControlBar
                    ? actionName
                    : Content;
            }

            windowFlag = windowNumber;

            // Unlike Content, ShortContent is always rebuilt, from the window number. For example,
            // Popup with number "10" gives "Popup:10", and after a failed lookup "Popup:".
            ShortContent = FuncType == Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Close ||
                    FuncType == Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Return ||
                    FuncType == Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.ControlBar
                    ? actionName
                    : string.Format("{0}:{1}",
                        actionName,
                        windowFlag);
        }

        #region Factory Methods

        /// <summary>
        /// 构造一个窗口功能实例。
        /// </summary>
        /// <returns></returns>
        public static SwitchWindowFuncInfo CreateAsChild()
        {
            // CreateChild runs Child_Create on the new instance.
            return DataPortal.CreateChild<SwitchWindowFuncInfo>();
        }

        /// <summary>
        /// 初始化属性默认值和业务规则。
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks keeps these assignments from triggering rule checks, but the
            // custom Window setter still calls SetContent, while FuncType still holds its default
            // value.
            using (BypassPropertyChecks)
            {
                // Defaults the target to the first basic window that the HMI service reports.
                Window = AppService.Invoke<Guid>("HMI.GetFirstBasicWindowUniqueId");

                IsAutoPopupPasswordWindow = true;

            }

            // Runs the base initialization after the defaults are in place.
            base.Child_Create();
        }

        /// <summary>
        /// 当对象和引用的项目关联之后被调用。
        /// </summary>
        /// <param name="projectContext">所属的项目上下文。</param>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);

            // Now that IsReferenced and ProjectContext are set, the Window rule can check the
            // window against the project.
            BusinessRules.CheckRules(WindowProperty);

            // Subscribed here and removed in OnUnReferencing; both handlers must stay paired or a
            // detached item would keep reacting to the old project.
            projectContext.Services.GlobalConfigurationService.PropertyChanged += GlobalConfigurationService_PropertyChanged;       

        }

        void GlobalConfigurationService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An empty property name signals that every property changed, so it is treated like a
            // HomeWindowId change.
            if (e.PropertyName == "HomeWindowId" || e.PropertyName == string.Empty)
            {
                // Only BackHome text depends on the home window; other types ignore configuration
                // changes.
                if (FuncType == Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.BackHome)
                {
                    SetContent();
                }
            }
        }

        /// <summary>
        /// 当对象和引用的项目上下文取消关联之前被调用。
        /// </summary>
        /// <param name="oldProjectContext">所属的项目上下文。</param>
        protected override void OnUnReferencing(IHmiProject oldProjectContext)
        {
            base.OnUnReferencing(oldProjectContext);

            // Uses the outgoing context passed in, because it is the one that was subscribed to.
            oldProjectContext.Services.GlobalConfigurationService.PropertyChanged -= GlobalConfigurationService_PropertyChanged;  
        }

        /// <summary>
        /// 当对象和引用的项目取消关联之后被调用。
        /// </summary>
        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();

            // With the object detached the rule returns early and adds no error for the window.
            BusinessRules.CheckRules(WindowProperty);
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // Declares Window as a reference to an HMI window, so the reference system can track
            // it.
            referenceRelations.Add(new ReferenceRelationInfo(WindowProperty, ReferenceTypes.HMIWindow));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Window matters only for Popup and Switch; every other property is left to the base
            // class.
            if(ReferenceEquals(property, WindowProperty))
            {
                return FuncType == Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Popup || FuncType == Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Switch;
            }
            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// 获取一个窗口功能实例。
        /// </summary>
        /// <param name="switchWindowFuncInfoDto">窗口功能参数传输对象。</param>
        /// <returns></returns>
        public static SwitchWindowFuncInfo FetchAsChild(SwitchWindowFuncInfoDto switchWindowFuncInfoDto)
        {
            // FetchChild runs Child_Fetch with the DTO.
            return DataPortal.FetchChild<SwitchWindowFuncInfo>(switchWindowFuncInfoDto);
        }

        /// <summary>
        /// 获取窗口功能详细信息。
        /// </summary>
        /// <param name="switchWindowFuncInfoDto"></param>
        [System.Reflection.Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(SwitchWindowFuncInfoDto switchWindowFuncInfoDto)
        {
            if (switchWindowFuncInfoDto == null)
                throw new ArgumentNullException("switchWindowFuncInfoDto");

            using (BypassPropertyChecks)
            {
                // Order matters: Content is copied before FuncType and Window, whose setters call
                // SetContent and may rebuild Content; ShortContent is copied last, so the stored
                // value replaces the rebuilt one.
                Action = switchWindowFuncInfoDto.Action.FromDto();
                Content = switchWindowFuncInfoDto.Content;
                FuncType = switchWindowFuncInfoDto.FuncType.FromDto();
                Window = switchWindowFuncInfoDto.Window;
                IsAutoPopupPasswordWindow = switchWindowFuncInfoDto.IsAutoPopupPasswordWindow;
                ShortContent = switchWindowFuncInfoDto.ShortContent;
            }

            // The base class loads its own fields from the same DTO after this class's fields are
            // set.
            base.Child_Fetch(switchWindowFuncInfoDto);
        }

        /// <summary>
        /// 把窗口功能保存到传输层对象。
        /// </summary>
        /// <param name="switchWindowFuncInfoDto">窗口功能参数传输对象。</param>
        public void Save(SwitchWindowFuncInfoDto switchWindowFuncInfoDto)
        {
            if (switchWindowFuncInfoDto == null)
                throw new ArgumentNullException("switchWindowFuncInfoDto");
            
            // Copies the current values as they are; nothing is recomputed before saving.
            switchWindowFuncInfoDto.Action = Action.ToDto();
            switchWindowFuncInfoDto.Content = Content;
            switchWindowFuncInfoDto.FuncType = FuncType.ToDto();
            switchWindowFuncInfoDto.Window = Window;
            switchWindowFuncInfoDto.IsAutoPopupPasswordWindow = IsAutoPopupPasswordWindow;
            switchWindowFuncInfoDto.ShortContent = ShortContent;

            // The base class writes its own fields into the same DTO.
            base.Save(switchWindowFuncInfoDto);
        }
        #endregion

        #endregion
    }
}
