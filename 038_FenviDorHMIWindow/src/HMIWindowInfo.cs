/*
 * Models one HMI screen in a designer project as a CSLA business object: its registered properties
 * cover type, id, name, size, popup placement, title, security levels, cascaded window links and
 * child lists such as actions, timers and data transmissions. New windows come from CreateAsChild
 * through Child_Create, which seeds defaults from application services and the current display.
 * Stored windows come from Load or FetchAsChild through LoadFromDto, which upgrades older DTO
 * versions, and OnFetchedCore then attaches change handlers. Any change to Type, Id or
 * UseCustomDescription regenerates IdWithType, BuildID and the default Name, while business rules
 * assign ids by pattern and validate names, security levels, popup coordinates and cascaded
 * windows. Saving writes the DTO from SaveTo to the .wcfg file, and SaveTo also records the
 * operation, refreshes build caches and queues a build item.
 */
namespace FenviDor.HMI.Window
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;

    using Torvoto.Annotations;
    using FenviDor.Cache;
    using FenviDor.Components.Parts.DataTransmissionPart;
    using FenviDor.Components.Parts.TimerPart;
    using FenviDor.DAL;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
    using FenviDor.Hmi.Components.Parts.TimerPart;
    using FenviDor.Hmi.Models.Components.Graphicses.GraphicsVisibilityConditionSetting;
    using FenviDor.Hmi.Models.Window;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.Reference;
    using FenviDor.Hmi.Services;
    using FenviDor.Hmi.Window;
    using FenviDor.Locating;
    using FenviDor.Models.HMI;
    using FenviDor.Reference;
    using FenviDor.Rules;
    using FenviDor.Services;
    using FenviDor.Utility;
    using Torvoto.Core;

    using HMIWizard;

    using ICSharpCode.Core;

    using PropertyChangedEventArgs=System.ComponentModel.PropertyChangedEventArgs;

    /// <summary>
    /// 画面信息
    /// </summary>
    [Serializable]
    public class HMIWindowInfo : RootGraphicContainerBase<HMIWindowInfo>, IWindow, IWindowSettings, IHmiWindowModel
    {
        #region Fields

        /// <summary>
        /// 类型属性
        /// </summary>
        public static readonly PropertyInfo<WindowType> TypeProperty = RegisterProperty<WindowType>(c => c.Type);

        /// <summary>
        /// 编号模式属性
        /// </summary>
        public static readonly PropertyInfo<HMIWindowIdPattern> IdPatternProperty = RegisterProperty<HMIWindowIdPattern>(c => c.IdPattern);

        /// <summary>
        /// 编号属性
        /// </summary>
        public static readonly PropertyInfo<int> IdProperty = RegisterProperty<int>(c => c.Id);

        /// <summary>
        /// 编译ID属性
        /// </summary>
        public static readonly PropertyInfo<int> BuildIDProperty = RegisterProperty<int>(c => c.BuildID);

        /// <summary>
        /// 名称属性
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        /// <summary>
        /// 宽度属性
        /// </summary>
        public static readonly PropertyInfo<int> WidthProperty = RegisterProperty<int>(c => c.Width);

        /// <summary>
        /// 高度属性
        /// </summary>
        public static readonly PropertyInfo<int> HeightProperty = RegisterProperty<int>(c => c.Height);

        /// <summary>
        /// 是否是弹出窗口属性
        /// </summary>
        public static readonly PropertyInfo<bool> IsPopupProperty = RegisterProperty<bool>(c => c.IsPopup);

        /// <summary>
        /// 弹出位置属性
        /// </summary>
        public static readonly PropertyInfo<HMIWindowPopupPosition> PopupPositionProperty = RegisterProperty<HMIWindowPopupPosition>(c => c.PopupPosition);

        /// <summary>
        /// 弹出窗口X属性
        /// </summary>
        public static readonly PropertyInfo<int> PopupXProperty = RegisterProperty<int>(c => c.PopupX);

        /// <summary>
        /// 弹出窗口Y属性
        /// </summary>
        public static readonly PropertyInfo<int> PopupYProperty = RegisterProperty<int>(c => c.PopupY);

        /// <summary>
        /// 是否显示标题栏属性
        /// </summary>
        public static readonly PropertyInfo<bool> ShowTitleBarProperty = RegisterProperty<bool>(c => c.ShowTitleBar);

        /// <summary>
        /// 是否显示关闭按钮
        /// </summary>
        public static readonly PropertyInfo<bool> ShowCloseButtonProperty = RegisterProperty<bool>(c => c.ShowCloseButton);

        /// <summary>
        /// 独占标志
        /// </summary>
        public static readonly PropertyInfo<bool> IsMonopolisticProperty = RegisterProperty<bool>(c => c.IsMonopolistic);

        /// <summary>
        /// 标题设置属性
        /// </summary>
        public static readonly PropertyInfo<TitleSettingInfo> TitleSettingInfoProperty = RegisterProperty<TitleSettingInfo>(c => c.TitleSettingInfo);

        /// <summary>
        /// 安全等级属性
        /// </summary>
        public static readonly PropertyInfo<int> SecurityLevelProperty = RegisterProperty<int>(c => c.SecurityLevel);

        /// <summary>
        /// 是否切换安全等级属性
        /// </summary>
        public static readonly PropertyInfo<bool> SwitchSecurityLevelProperty = RegisterProperty<bool>(c => c.SwitchSecurityLevel);

        /// <summary>
        /// 新安全等级属性
        /// </summary>
        public static readonly PropertyInfo<int> NewSecurityLevelProperty = RegisterProperty<int>(c => c.NewSecurityLevel);

        /// <summary>
        /// 关闭时回到的基本窗口指向的画面ID属性
        /// </summary>
        public static readonly PropertyInfo<Guid> BottomCascadedWindowProperty = RegisterProperty<Guid>(c => c.BottomCascadedWindow);

        /// <summary>
        /// 打里面弹出的基本窗口指向的画面ID属性
        /// </summary>
        public static readonly PropertyInfo<Guid> MiddleCascadedWindowProperty = RegisterProperty<Guid>(c => c.MiddleCascadedWindow);

        /// <summary>
        /// 打开时打开的基本窗口指向的画面ID属性
        /// </summary>
        public static readonly PropertyInfo<Guid> TopCascadedWindowProperty = RegisterProperty<Guid>(c => c.TopCascadedWindow);

        /// <summary>
        /// 动画效果属性
        /// </summary>
        public static readonly PropertyInfo<HMIWindowEffectCollection> WindowEffectsProperty = RegisterProperty<HMIWindowEffectCollection>(c => c.WindowEffects, RelationshipTypes.LazyLoad);

        /// <summary>
        /// 窗口旋转方向属性
        /// </summary>
        public static readonly PropertyInfo<FenviDor.Models.HMI.HMIWindowRotationType> WindowRotationTypeProperty = RegisterProperty<FenviDor.Models.HMI.HMIWindowRotationType>(c => c.WindowRotationType);
        
        /// <summary>
        /// 窗口背景属性
        /// </summary>
        public static readonly PropertyInfo<HMIWindowBackground> WindowBackgroundProperty = RegisterProperty<HMIWindowBackground>(c => c.WindowBackground, RelationshipTypes.LazyLoad);

        /// <summary>
        /// 窗口边框属性
        /// </summary>
        public static readonly PropertyInfo<HMIWindowBorder> WindowBorderProperty = RegisterProperty<HMIWindowBorder>(c => c.WindowBorder, RelationshipTypes.LazyLoad);

        /// <summary>
        /// 动作属性
        /// </summary>
        public static readonly PropertyInfo<HMIWindowActionCollection> ActionsProperty = RegisterProperty<HMIWindowActionCollection>(c => c.Actions);

        /// <summary>
        /// 定时器属性
        /// </summary>
        public static readonly PropertyInfo<TimerListInfo> TimerListProperty = RegisterProperty<TimerListInfo>(c => c.TimerList, RelationshipTypes.LazyLoad);

        /// <summary>
        /// 数据传输属性
        /// </summary>
        public static readonly PropertyInfo<DataTransmissionListInfo> DataTransmissionListInfoProperty = RegisterProperty<DataTransmissionListInfo>(c => c.DataTransmissionListInfo, RelationshipTypes.LazyLoad);

        /// <summary>
        /// 编号+类型属性
        /// </summary>
        public static readonly PropertyInfo<string> IdWithTypeProperty = RegisterProperty<string>(c => c.IdWithType);

        /// <summary>
        /// 使用自定义描述属性
        /// </summary>
        public static readonly PropertyInfo<bool> UseCustomDescriptionProperty = RegisterProperty<bool>(c => c.UseCustomDescription);

        /// <summary>
        /// Registered like the other properties but has no doc comment. It flags a window laid out
        /// for printing. On Basic windows a change swaps the size limits for the fixed maximum
        /// screen constants. Turning it off goes back to limits taken from the display resolution
        /// (see PropertyHasChanged and RefreshHeightAndWidthByUsePrinting).
        /// </summary>
        public static readonly PropertyInfo<bool> UsePrintingProperty = RegisterProperty<bool>(c => c.UsePrinting);

        /// <summary>
        /// 使用带透明的png的属性。这个属性，如果没有，处理为True
        /// </summary>
        public static readonly PropertyInfo<bool> IsTransparentPngProperty = RegisterProperty<bool>(c => c.IsTransparentPng);

        #endregion

        /// <summary>
        /// 画面类型
        /// </summary>
        public override GraphicType GraphicType
        {
            get 
            {
                // The value does not depend on Type, so every instance of this class, whatever its
                // window type, reports the window graphic type to the container base.
                return GraphicTypes.Window;
            }
        }

        /// <summary>
        /// Has no backing property. The text is resolved on every read from TitleSettingInfo and
        /// the current language. Because nothing is stored, the TitleSettingInfo change handlers
        /// raise "Title" themselves so bindings pick up edits. A missing translation always comes
        /// back as an empty string, never null.
        /// </summary>
        public string Title
        {
            get
            {
                // The current language's SN is the key for both lookup branches below.
                var languageService = AppService.Invoke<LanguageInfo>("GetCurrentLanguageInfo");

                if (this.TitleSettingInfo.Type != TitleSettingType.TextLib)
                {
                    // Titles not drawn from the text library keep one content entry per language.
                    // The entry whose LanguageSN equals the current language SN is used. If no
                    // entry matches, the title is empty.
                    var titleSettingContentInfo = this.TitleSettingInfo.TitleSettingContentInfos.FirstOrDefault(o => o.LanguageSN == languageService.SN);

                    if (titleSettingContentInfo != null)
                    {
                        return titleSettingContentInfo.LabelContent;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    // When no library item has been picked yet, reading Title writes the first
                    // library item's Id into TitleSettingInfo, so this getter can change the
                    // model. An empty or missing library returns an empty string and writes
                    // nothing.
                    if (this.TitleSettingInfo.TextLibID == Guid.Empty)
                    {
                        var textItemInfoCollection = (TextItemInfoCollection)AppService.Invoke("HMI.GetTextItemInfos");
                        if (textItemInfoCollection == null || textItemInfoCollection.Count == 0)
                        {
                            return "";
                        }

                        this.TitleSettingInfo.TextLibID = textItemInfoCollection[0].Id;
                    }

                    TextItemInfo textItemInfo = AppService.Invoke<TextItemInfo>("HMI.GetTextItemInfoById", this.TitleSettingInfo.TextLibID);

                    if (textItemInfo != null)
                    {
                        // Only the first status of the text item is consulted. Within it, the
                        // language text whose SN matches the current language is returned.
                        var textInfo =
                            textItemInfo.TextStatusInfos[0].LanguageTextInfos.FirstOrDefault(o => o.LanguageSN == languageService.SN);
                        if (textInfo != null)
                        {
                            return textInfo.LanguageText;
                        }
                        else
                        {
                            return "";
                        }
                    }
                    else
                    {
                        return "";
                    }
                }
            }
        }

        /// <summary>
        /// 类型
        /// </summary>
        public WindowType Type
        {
            get
            {
                // Changing Type runs the Type rule, which recomputes MaxIdValue, forces IsPopup
                // for some types, clamps Id and moves ConfigFileName into the type's config
                // directory.
                return GetProperty(TypeProperty);
            }

            set
            {
                SetProperty(TypeProperty, value);
            }
        }

        /// <summary>
        /// 编号模式
        /// </summary>
        public HMIWindowIdPattern IdPattern
        {
            get
            {
                return GetProperty(IdPatternProperty);
            }

            set
            {
                // The pattern decides how Id is filled. With Vacant or Last, the IdPattern rule
                // pushes an id from the HMI service, and CanWriteProperty blocks direct Id edits
                // while the window is new.
                SetProperty(IdPatternProperty, value);
            }
        }

        /// <summary>
        /// 编号
        /// </summary>
        public int Id
        {
            get
            {
                return GetProperty(IdProperty);
            }

            set
            {
                // Each change reruns OnIdTypeChanged through the Id rule and the change handler.
                // It also makes the parent collection re-sort this window through AddAndSort.
                SetProperty(IdProperty, value);
            }
        }

        /// <summary>
        /// 编译ID
        /// 建议使用 <see cref="HmiWindowHelper.GetBuildId(WindowType,int)"/> 来获取
        /// </summary>
        public int BuildID
        {
            get
            {
                return GetProperty(BuildIDProperty);
            }

            // Private, because the value is always derived: only OnIdTypeChanged assigns it, from
            // Type and Id through HmiWindowHelper.GetBuildId. It is not written by SaveTo.
            private set
            {
                SetProperty(BuildIDProperty, value);
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get
            {
                return GetProperty(NameProperty);
            }

            set
            {
                // When UseCustomDescription is false, OnIdTypeChanged overwrites any value set
                // here with the default description built from Type and BuildID. The Name rule
                // rejects '\', '/', '[', ']' and ':'.
                SetProperty(NameProperty, value);
            }
        }

        /// <summary>
        /// 宽度
        /// </summary>
        public int Width
        {
            get
            {
                return GetProperty(WidthProperty);
            }

            set
            {
                // The setter itself does no range check. In this class, clamping to MaxWidthValue
                // happens after a rotation change and in RefreshHeightAndWidthByUsePrinting.
                // Changing it also reruns the PopupX rules through a Dependency rule.
                SetProperty(WidthProperty, value);
            }
        }

        /// <summary>
        /// 高度
        /// </summary>
        public int Height
        {
            get
            {
                return GetProperty(HeightProperty);
            }

            set
            {
                // Clamped to MaxHeightValue only on rotation and printing refreshes. A change
                // reruns the PopupY rules through a Dependency rule.
                SetProperty(HeightProperty, value);
            }
        }

        /// <summary>
        /// 是否是弹出窗口
        /// </summary>
        public bool IsPopup
        {
            get
            {
                return GetProperty(IsPopupProperty);
            }

            set
            {
                // CanWriteProperty refuses this for Public, Keyboard, DropDown and RightDown
                // windows, so outside BypassPropertyChecks those types keep the value the Type
                // rule pushes: false, or true for Keyboard.
                SetProperty(IsPopupProperty, value);
            }
        }

        /// <summary>
        /// 弹出位置
        /// </summary>
        public HMIWindowPopupPosition PopupPosition
        {
            get
            {
                return GetProperty(PopupPositionProperty);
            }

            set
            {
                // Writable only while IsPopup is true. Switching to or from Custom reruns the
                // PopupX and PopupY rules, because those only check bounds for Custom placement.
                SetProperty(PopupPositionProperty, value);
            }
        }

        /// <summary>
        /// X 位置
        /// </summary>
        public int PopupX
        {
            get
            {
                return GetProperty(PopupXProperty);
            }

            set
            {
                // Editable only when PopupPosition is Custom. The PopupX rule compares it with the
                // local device's pixel width.
                SetProperty(PopupXProperty, value);
            }
        }

        /// <summary>
        /// Y 位置
        /// </summary>
        public int PopupY
        {
            get
            {
                return GetProperty(PopupYProperty);
            }

            set
            {
                // Editable only when PopupPosition is Custom. It is validated against the local
                // device's pixel height in the same way as PopupX.
                SetProperty(PopupYProperty, value);
            }
        }

        /// <summary>
        /// 是否显示标题栏
        /// </summary>
        public bool ShowTitleBar
        {
            get
            {
                return GetProperty(ShowTitleBarProperty);
            }

            set
            {
                SetProperty(ShowTitleBarProperty, value);
            }
        }

        /// <summary>
        /// No doc comment. CanReadProperty hides this flag whenever ShowTitleBar is false, because
        /// a close button only exists on a title bar.
        /// </summary>
        public bool ShowCloseButton
        {
            get
            {
                return GetProperty(ShowCloseButtonProperty);
            }

            set
            {
                SetProperty(ShowCloseButtonProperty, value);
            }
        }

        /// <summary>
        /// 是否独占
        /// </summary>
        public bool IsMonopolistic
        {
            get
            {
                return GetProperty(IsMonopolisticProperty);
            }

            set
            {
                // Writable only for popup windows, as enforced in CanWriteProperty.
                SetProperty(IsMonopolisticProperty, value);
            }
        }

        /// <summary>
        /// 标题设置
        /// </summary>
        public TitleSettingInfo TitleSettingInfo
        {
            get
            {
                return GetProperty(TitleSettingInfoProperty);
            }

            // Private: the instance is created in Child_Create or replaced in LoadFromDto. The
            // ChildChanged and PropertyChanged handlers that raise "Title" are attached to
            // whichever instance is current at that moment.
            private set
            {
                SetProperty(TitleSettingInfoProperty, value);
            }
        }

        /// <summary>
        /// 安全等级
        /// </summary>
        public int SecurityLevel
        {
            get
            {
                return GetProperty(SecurityLevelProperty);
            }

            set
            {
                // Validated by the SecurityLevel rule. Negative values are an error, and
                // non-negative values must name a level that exists in the current project's user
                // level service.
                SetProperty(SecurityLevelProperty, value);
            }
        }

        /// <summary>
        /// 是否切换安全等级
        /// </summary>
        public bool SwitchSecurityLevel
        {
            get { return GetProperty(SwitchSecurityLevelProperty); }
            // A change reruns the NewSecurityLevel rule through a Dependency rule, because that
            // rule only validates while this flag is true.
            set { SetProperty(SwitchSecurityLevelProperty, value); }
        }

        /// <summary>
        /// 新安全等级
        /// </summary>
        public int NewSecurityLevel
        {
            get { return GetProperty(NewSecurityLevelProperty); }
            // Ignored by validation unless SwitchSecurityLevel is set. It then gets the same
            // checks as SecurityLevel: negative is an error and the level must exist.
            set { SetProperty(NewSecurityLevelProperty, value); }
        }

        /// <summary>
        /// 关闭时回到的基本窗口指向的画面ID
        /// </summary>
        public Guid BottomCascadedWindow
        {
            get
            {
                return GetProperty(BottomCascadedWindowProperty);
            }

            set
            {
                // Guid.Empty means no linked window. Each cascaded link must name an existing
                // basic window and must differ from the other two non-empty links.
                SetProperty(BottomCascadedWindowProperty, value);
            }
        }

        IEnumerable<IHMIWindowActionModel> IHmiWindowModel.Actions
        {
            get
            {
                // Exposes the CSLA action collection to IHmiWindowModel consumers as a plain
                // sequence of action models.
                return Actions;
            }
        }

        /// <summary>
        /// 打开里面弹出的基本窗口指向的画面ID
        /// </summary>
        public Guid MiddleCascadedWindow
        {
            get
            {
                return GetProperty(MiddleCascadedWindowProperty);
            }

            set
            {
                // Changing it reruns the Bottom and Top rules through Dependency rules, so a
                // conflict reported on another link clears or appears right away.
                SetProperty(MiddleCascadedWindowProperty, value);
            }
        }

        /// <summary>
        /// 打开时打开的基本窗口指向的画面ID
        /// </summary>
        public Guid TopCascadedWindow
        {
            get
            {
                return GetProperty(TopCascadedWindowProperty);
            }

            set
            {
                // Also the property that CheckCascadedWindowRules checks directly. Its Dependency
                // rule then reruns the Bottom and Middle rules too.
                SetProperty(TopCascadedWindowProperty, value);
            }
        }

        /// <summary>
        /// 动画特效
        /// </summary>
        [NotNull]
        public HMIWindowEffectCollection WindowEffects
        {
            get
            {
                // Marked NotNull: Child_Create and LoadFromDto both always assign a collection,
                // built with false for windows that have no project or come from a DTO older than
                // version 1.
                return GetProperty(WindowEffectsProperty);
            }

            private set
            {
                SetProperty(WindowEffectsProperty, value);
            }
        }

        /// <summary>
        /// 窗口的旋转方向 
        /// </summary>
        public FenviDor.Models.HMI.HMIWindowRotationType WindowRotationType
        {
            get
            {
                return GetProperty(WindowRotationTypeProperty);
            }

            set
            {
                // A change goes through PropertyHasChanged. There the size limits are recomputed
                // for the new orientation, and Width and Height are swapped and clamped.
                SetProperty(WindowRotationTypeProperty, value);
            }
        }

        /// <summary>
        /// 窗口的背景色
        /// </summary>
        public HMIWindowBackground WindowBackground
        {
            get
            {
                // Lazy-loaded child. Created in Child_Create and replaced from the DTO only when
                // the DTO carries one. Its BackgroundColor is also bound to the canvas Panel
                // background through the UI property relations.
                return GetProperty(WindowBackgroundProperty);
            }

            private set
            {
                SetProperty(WindowBackgroundProperty, value);
            }
        }

        /// <summary>
        /// 边框
        /// </summary>
        public HMIWindowBorder WindowBorder
        {
            get
            {
                return GetProperty(WindowBorderProperty);
            }

            private set
            {
                SetProperty(WindowBorderProperty, value);
            }
        }

        /// <summary>
        /// 动作列表
        /// </summary>
        public HMIWindowActionCollection Actions
        {
            get
            {
                return GetProperty(ActionsProperty);
            }

            set
            {
                // Unlike the other child lists, the setter is public. CheckRules and
                // SortWindowActionList iterate it directly, so it is expected to be non-null after
                // create or fetch.
                SetProperty(ActionsProperty, value);
            }
        }

        /// <summary>
        /// 定时器列表
        /// </summary>
        public TimerListInfo TimerList
        {
            get
            {
                return GetProperty(TimerListProperty);
            }

            private set
            {
                SetProperty(TimerListProperty, value);
            }
        }

        /// <summary>
        /// 数据传输集合
        /// </summary>
        public DataTransmissionListInfo DataTransmissionListInfo
        {
            get
            {
                return GetProperty(DataTransmissionListInfoProperty);
            }

            private set
            {
                SetProperty(DataTransmissionListInfoProperty, value);
            }
        }

        /// <summary>
        /// 编号和类型
        /// </summary>
        public string IdWithType
        {
            get
            {
                // Derived value set only by OnIdTypeChanged. It also serves as Location, so a
                // change here raises the location property as well.
                return GetProperty(IdWithTypeProperty);
            }

            private set
            {
                SetProperty(IdWithTypeProperty, value);
            }
        }

        /// <summary>
        /// 窗口配置文件名
        /// </summary>
        public FileName ConfigFileName { get; private set; }

        /// <summary>
        /// 画面文件的扩展名
        /// </summary>
        public const string ConfigFileNameExtension = ".wcfg";

        /// <summary>
        /// 可用编号。
        /// 保存状态：UI Only, 不保存
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        private int _maxIdValue;

        #region IWindowInformation

        /// <summary>
        /// 更改画面编号。
        /// 
        /// 考虑到编号中包含了类型，无法直接修改编号。所以这个方法准备就是为修改编号做准备的。
        /// </summary>
        /// <param name="id">The id.</param>
        public void ChangeId(int id)
        {
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// 使用自定义描述
        /// </summary>
        public bool UseCustomDescription
        {
            get
            {
                // When true, Name is left as the user typed it. When false, each Type or Id change
                // replaces Name with the default description.
                return GetProperty(UseCustomDescriptionProperty);
            }

            set
            {
                SetProperty(UseCustomDescriptionProperty, value);
            }
        }

        public bool UsePrinting
        {
            get
            {
                // Basic windows widen their size limits when this is set; other window types keep
                // their current limits.
                return GetProperty(UsePrintingProperty);
            }

            set
            {
                SetProperty(UsePrintingProperty, value);
            }
        }

        /// <summary>
        /// 使用带透明的png
        /// 这个属性，如果没有，处理为True
        /// </summary>
        public bool IsTransparentPng
        {
            get
            {
                // DTOs older than version 2 have no such field. LoadFromDto sets it to true for
                // them, and Child_Create also starts new windows at true.
                return GetProperty(IsTransparentPngProperty);
            }

            set
            {
                SetProperty(IsTransparentPngProperty, value);
            }
        }

        /// <summary>
        /// 获取全名
        /// </summary>
        public string FullName
        {
            get
            {
                // Computed on demand with no backing field. OnThisPropertyChanged raises
                // "FullName" whenever IdWithType, Name, UseCustomDescription or BuildID changes,
                // so bound views refresh.
                return HmiWindowHelper.GetFullName(Type, Name, UseCustomDescription, Id, Fs.StringParser);
            }
        }

        #endregion

        /// <summary>
        /// 检查规则
        /// </summary>
        /// <param name="b"> if set to <c>true</c> [b].</param>
        public void CheckRules(bool b)
        {
            // With true, the window's own rules run under BypassPropertyChecks and the
            // cascaded-window rules are skipped. With false, the cascaded-window rules also run,
            // and each affected property name is raised. Both paths then check every action's
            // rules.
            if (b)
            {
                using (BypassPropertyChecks)
                {
                    BusinessRules.CheckRules();
                    foreach (HMIWindowAction action in Actions)
                    {
                        action.CheckRules();
                    }
                    // Returning inside the using block still disposes the bypass scope before the
                    // method exits.
                    return;
                }
            }
            BusinessRules.CheckRules();
            CheckCascadedWindowRules();
            foreach (HMIWindowAction action in Actions)
            {
                action.CheckRules();
            }
        }

        /// <summary>
        /// 值检查
        /// 任一下列属性值发生变化，都将自动修正 编号+类型，名称。
        /// <ul>
        /// <li>类型</li>
        /// <li>编号</li>
        /// <li>使用自定义描述</li>
        /// </ul>
        /// </summary>
        private void OnIdTypeChanged()
        {
            // IdWithType is set first and BuildID next, because the default Name is built from
            // BuildID, not Id. Each assignment raises property change again, but
            // OnThisPropertyChanged only calls back here for Type, Id or UseCustomDescription, so
            // there is no loop.
            IdWithType = HmiWindowHelper.GetIdWithType(Type, Id);
            BuildID = HmiWindowHelper.GetBuildId(Type, Id);
            if (UseCustomDescription == false)
            {
                Name = HmiWindowHelper.GetDefaultDescription(Type, BuildID);
            }
        }

        /// <summary>
        /// 此对象内部属性变化
        /// </summary>
        /// <param name="sender">此对象</param>
        /// <param name="propertyChangedEventArgs">属性变化</param>
        private void OnThisPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The handler is attached to this object's own PropertyChanged, so sender is always
            // this window.
            var hmiWindowInfo = (HMIWindowInfo)sender;
            var changePropertyName = propertyChangedEventArgs.PropertyName;

            if (changePropertyName == TypeProperty.Name ||
                changePropertyName == IdProperty.Name ||
                changePropertyName == UseCustomDescriptionProperty.Name)
            {
                OnIdTypeChanged();
            }

            if (changePropertyName == IdProperty.Name)
            {
                // Windows without an IHMIWindowCollection parent skip re-sorting. Inside a
                // collection, AddAndSort keeps the list ordered by the new id.
                var parent = hmiWindowInfo.Parent as IHMIWindowCollection;
                if (parent != null)
                {
                    parent.AddAndSort(hmiWindowInfo);
                }
            }

            if (changePropertyName == IdWithTypeProperty.Name ||
                changePropertyName == NameProperty.Name ||
                changePropertyName == UseCustomDescriptionProperty.Name ||
                changePropertyName == BuildIDProperty.Name)
            {
                // FullName depends on these four values. It is raised here by name because it is a
                // computed property that CSLA does not track.
                hmiWindowInfo.OnPropertyChanged("FullName");
            }
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            // Location returns IdWithType, so an IdWithType change also announces
            // LocationService's location property name. That nested call comes back through this
            // override with a different name, then the base raises the original name.
            if (propertyName == IdWithTypeProperty.Name)
            {
                this.OnPropertyChanged(LocationService.LocationPropertyName);
            }

            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// A property has been loaded with a new value. Maintain
        /// the lists of busy properties.
        /// </summary>
        /// <param name="property">
        /// The property that has been loaded.
        /// </param>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            if (property == WindowRotationTypeProperty)
            {
                // The limits are recomputed for the new orientation before the swap. For example,
                // on an 800x480 display switching to Vertical gives limits of 480 wide by 800
                // high, and an 800x480 window becomes 480x800.
                CorceMaxSizeByResolution();
                // Rotation swaps the current size rather than keeping it, so a portrait window
                // turns into the matching landscape one.
                int old = Width;
                Width = Height;
                Height = old;

                // 检查宽高
                if (Width > MaxWidthValue)
                {
                    Width = MaxWidthValue;
                }

                if (Height > MaxHeightValue)
                {
                    Height = MaxHeightValue;
                }
            }

            // The printing flag only changes size limits on basic windows; other types return
            // before the base notification runs.
            if (property == UsePrintingProperty)
            {
                if (Type != WindowType.Basic)
                {
                    return;
                }

                // The limits are recomputed from the printing flag first, then the current size is
                // clamped to them.
                RefreshHeightAndWidthByUsePrinting();
            }

            base.PropertyHasChanged(property);
        }

        private void RefreshHeightAndWidthByUsePrinting()
        {
            // With printing on, the limits are the fixed HMIConstants maximum screen size, swapped
            // for Vertical. With printing off, they come from the current display's resolution. A
            // rotation value other than Horizontal or Vertical leaves the previous limits as they
            // were.
            if (UsePrinting)
            {
                if (WindowRotationType == FenviDor.Models.HMI.HMIWindowRotationType.Horizontal)
                {
                    MaxWidthValue = HMIConstants.MaxScreenWidthInPixel;
                    MaxHeightValue = HMIConstants.MaxScreenHeightInPixel;
                }

                if (WindowRotationType == FenviDor.Models.HMI.HMIWindowRotationType.Vertical)
                {
                    MaxWidthValue = HMIConstants.MaxScreenHeightInPixel;
                    MaxHeightValue = HMIConstants.MaxScreenWidthInPixel;
                }
            }
            else
            {
                RefreshMaxSizeByResolution();    
            }

            // 检查宽高
            if (Width > MaxWidthValue)
            {
                Width = MaxWidthValue;
            }

            if (Height > MaxHeightValue)
            {
                Height = MaxHeightValue;
            }
        }

        /// <summary>
        /// 刷新允许的最大长宽
        /// </summary>
        private void RefreshMaxSizeByResolution()
        {
            // Horizontal maps display X to width and display Y to height, and Vertical swaps them.
            // For example, an 800x480 display gives an 800x480 limit when Horizontal and a 480x800
            // limit when Vertical.
            var displayXPixel = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo").DisplaySize.X;
            var displayYPixel = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo").DisplaySize.Y;
            switch (WindowRotationType)
            {
                case FenviDor.Models.HMI.HMIWindowRotationType.Horizontal:
                    MaxWidthValue = displayXPixel;
                    MaxHeightValue = displayYPixel;
                    break;
                case FenviDor.Models.HMI.HMIWindowRotationType.Vertical:
                    MaxWidthValue = displayYPixel;
                    MaxHeightValue = displayXPixel;
                    break;
                // Any other rotation value keeps the limits that were already set.
                default:
                    break;
            }
        }

        private void CorceMaxSizeByResolution()
        {
            // Uses the same display-to-limit mapping as RefreshMaxSizeByResolution. It runs just
            // before a rotation swap and at the end of LoadFromDto, so the limits match the
            // current WindowRotationType.
            var displayXPixel = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo").DisplaySize.X;
            var displayYPixel = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo").DisplaySize.Y;
            switch (WindowRotationType)
            {
                case FenviDor.Models.HMI.HMIWindowRotationType.Horizontal:
                    MaxWidthValue = displayXPixel;
                    MaxHeightValue = displayYPixel;
                    break;
                case FenviDor.Models.HMI.HMIWindowRotationType.Vertical:
                    MaxWidthValue = displayYPixel;
                    MaxHeightValue = displayXPixel;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Creates as child.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="name">The name.</param>
        /// <param name="windowId">The window id.</param>
        /// <param name="configDir">配置目录。</param>
        /// <returns></returns>
        public static HMIWindowInfo CreateAsChild(WindowType type, string name, int windowId, string configDir)
        {
            // DataPortal forwards the four arguments to the private Child_Create with the same
            // signature.
            return DataPortal.CreateChild<HMIWindowInfo>(type, name, windowId, configDir);
        }

        [UsedImplicitly]
        [Obfuscation]
        private void Child_Create(WindowType type, string name, int windowId, string configDir)
        {
            // Defaults are written under BypassPropertyChecks, so write checks such as the Id lock
            // in CanWriteProperty and property rules do not interfere while the object is half
            // built.
            using (BypassPropertyChecks)
            {
                SetProperty(TypeProperty, type);
                // With the Vacant pattern, the IdPattern rule replaces windowId with the id from
                // HMI.GetVacantWindowId, capped at MaxIdValue, whenever that rule runs.
                SetProperty(IdPatternProperty, HMIWindowIdPattern.Vacant);
                SetProperty(IdProperty, windowId);
                SetProperty(NameProperty, name);
                SetProperty(BottomCascadedWindowProperty, Guid.Empty);
                SetProperty(TopCascadedWindowProperty, Guid.Empty);
                SetProperty(MiddleCascadedWindowProperty, Guid.Empty);
                // A new window starts as large as the current display, read through GetHMIHeight
                // and GetHMIWidth.
                SetProperty(HeightProperty, GetHMIHeight());
                SetProperty(WidthProperty, GetHMIWidth());
                this.SetProperty(WindowBackgroundProperty, HMIWindowBackground.CreateAsChild());
                this.SetProperty(WindowBorderProperty, HMIWindowBorder.CreateAsChild());

                // The default security level is the Level of the first configured user level. With
                // no configured levels the property stays at int's default of 0.
                var hmiConfigInfo = AppService.Invoke<HMIConfigInfo>("GetCurrentHMIConfigInfo");
                if (hmiConfigInfo.UserLevelConfigInfo.UserLevelInfos.Count != 0)
                {
                    SetProperty(SecurityLevelProperty, hmiConfigInfo.UserLevelConfigInfo.UserLevelInfos[0].Level);
                }
                
                this.Actions = HMIWindowActionCollection.CreateAsChild();
                this.TimerList = TimerListInfo.CreateAsChild();
                this.DataTransmissionListInfo = DataTransmissionListInfo.CreateAsChild();
                this.TitleSettingInfo = TitleSettingInfo.CreateAsChild();
                // Handlers are attached here for new windows only. Fetched windows attach the same
                // three handlers in OnFetchedCore.
                this.PropertyChanged += this.OnThisPropertyChanged;
                this.TitleSettingInfo.ChildChanged += TitleSettingInfo_ChildChanged;
                this.TitleSettingInfo.PropertyChanged += TitleSettingInfo_PropertyChanged;
                // When a project is open, the slow-in and slow-out defaults come from its extended
                // property service. Without a project the collection is built with false.
                this.WindowEffects = HmiServices.ProjectService.CurrentProject != null
                    ? HMIWindowEffectCollection.CreateAsChild(HmiServices.ProjectService.CurrentProject.Services.ExtendedPropertyInfoService.GetIsDefaultSlowIn(), HmiServices.ProjectService.CurrentProject.Services.ExtendedPropertyInfoService.GetIsDefaultSlowOut())
                    : HMIWindowEffectCollection.CreateAsChild(false);
                this.IsTransparentPng = true;

                // Clockwise and Counterclockwise displays give a Horizontal window. Every other
                // display type gives Vertical. The limits are then computed for that orientation.
                DisplayType displayType = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo").DisplayType;
                switch (displayType)
                {
                    case DisplayType.Clockwise:
                    case DisplayType.Counterclockwise:
                        WindowRotationType = FenviDor.Models.HMI.HMIWindowRotationType.Horizontal;
                        break;
                    default:
                        WindowRotationType = FenviDor.Models.HMI.HMIWindowRotationType.Vertical;
                        break;
                }
                // 刷新允许的最大长宽
                RefreshMaxSizeByResolution();
            }

            // Runs after the bypass block, so the base creation logic sees a fully defaulted
            // object.
            base.Child_Create();

            using (BypassPropertyChecks)
            {
                // The config file is named from UniqueId plus ".wcfg" inside configDir. The Type
                // rule later moves it to the type's own directory if Type changes.
                ConfigFileName = new FileName(Path.Combine(configDir, string.Format("{0}{1}", UniqueId, ConfigFileNameExtension)));
            }
        }

        /// <summary>
        /// Loads the specified config file name.
        /// </summary>
        /// <param name="configFileName">Name of the config file.</param>
        /// <returns></returns>
        public static HMIWindowInfo Load(string configFileName)
        {
            // Fetches through Child_Fetch(string), then sets ConfigFileName again from the same
            // path.
            var hmiWindowInfo = DataPortal.FetchChild<HMIWindowInfo>(configFileName);
            hmiWindowInfo.ConfigFileName = new FileName(configFileName);
            return hmiWindowInfo;
        }

        private void DeviceService_LocalDeviceChanged(object sender, LocalDeviceChangedEventArgs e)
        {
            // PopupX and PopupY are bounded by the local device's pixel size, so a device change
            // revalidates them.
            CheckPopupPositionRule();
        }

        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(string configFileName)
        {
            ConfigFileName = new FileName(configFileName);
            // The DTO is read with DataContractSerializerHelper from the same file that
            // SaveToFileInternal writes.
            this.LoadFromDto(DataContractSerializerHelper.LoadDto<HMIWindowInfoDto>(configFileName));
        }
        /// <summary>
        /// Fetchs the as child.
        /// </summary>
        /// <param name="dto">The dto.</param>
        /// <param name="configDir">配置目录。</param>
        /// <returns></returns>
        public static HMIWindowInfo FetchAsChild(HMIWindowInfoDto dto, string configDir)
        {
            // DataPortal routes to Child_Fetch(HMIWindowInfoDto, string) for windows whose DTOs
            // are already in memory.
            return DataPortal.FetchChild<HMIWindowInfo>(dto, configDir);
        }

        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(HMIWindowInfoDto dto, string configDir)
        {
            this.LoadFromDto(dto);
            // The path is configDir combined with the DTO's UniqueId and the .wcfg extension, set
            // after LoadFromDto has mapped the DTO.
            ConfigFileName = new FileName(Path.Combine(configDir, dto.UniqueId + HMIWindowInfo.ConfigFileNameExtension));
        }

        /// <summary>
        /// Maps a DTO onto this window. A null argument throws ArgumentNullException before
        /// anything is changed.
        /// </summary>
        public void LoadFromDto([NotNull] HMIWindowInfoDto hMiWindowInfoDto)
        {
            if (hMiWindowInfoDto == null)
            {
                throw new ArgumentNullException("hMiWindowInfoDto");
            }

            // Version upgrades are applied to the DTO in place before mapping. SaveTo always
            // writes version 3, so these branches only run for older files.
            if (hMiWindowInfoDto.Version < 2)
            {
                hMiWindowInfoDto.IsTransparentPng = true;
            }

            // Files older than version 3 did not store rotation and are treated as Horizontal.
            if (hMiWindowInfoDto.Version < 3)
            {
                hMiWindowInfoDto.WindowRotationType = HMIWindowRotationTypeDto.Horizontal;
            }

            // Plain values are copied under BypassPropertyChecks. Child objects are replaced only
            // when the DTO carries them, so a missing child keeps whatever the window already
            // holds.
            using (BypassPropertyChecks)
            {
                Type = hMiWindowInfoDto.Type.FromDto();
                IdPattern = hMiWindowInfoDto.IdPattern.FromDto();
                Id = hMiWindowInfoDto.Id;
                Name = hMiWindowInfoDto.Name;
                Width = hMiWindowInfoDto.Width;
                Height = hMiWindowInfoDto.Height;
                IsPopup = hMiWindowInfoDto.IsPopup;
                PopupPosition = hMiWindowInfoDto.PopupPosition.FromDto();
                PopupX = hMiWindowInfoDto.PopupX;
                PopupY = hMiWindowInfoDto.PopupY;
                ShowTitleBar = hMiWindowInfoDto.ShowTitleBar;
                ShowCloseButton = hMiWindowInfoDto.ShowCloseButton;
                IsMonopolistic = hMiWindowInfoDto.IsMonopolistic;
                IsTransparentPng = hMiWindowInfoDto.IsTransparentPng;
                if (hMiWindowInfoDto.TitleSettingInfo != null)
                {
                    this.TitleSettingInfo = TitleSettingInfo.FetchAsChild(hMiWindowInfoDto.TitleSettingInfo);
                }

                SecurityLevel = hMiWindowInfoDto.SecurityLevel;
                SwitchSecurityLevel = hMiWindowInfoDto.SwitchSecurityLevel;
                NewSecurityLevel = hMiWindowInfoDto.NewSecurityLevel;
                BottomCascadedWindow = hMiWindowInfoDto.BottomCascadedWindow;
                MiddleCascadedWindow = hMiWindowInfoDto.MiddleCascadedWindow;
                TopCascadedWindow = hMiWindowInfoDto.TopCascadedWindow;
                if (hMiWindowInfoDto.WindowBackground != null)
                {
                    this.WindowBackground = HMIWindowBackground.FetchAsChild(hMiWindowInfoDto.WindowBackground);
                }

                if (hMiWindowInfoDto.WindowBorder != null)
                {
                    WindowBorder = HMIWindowBorder.FetchAsChild(hMiWindowInfoDto.WindowBorder);
                }

                if (hMiWindowInfoDto.Actions != null)
                {
                    this.Actions = HMIWindowActionCollection.FetchAsChild(hMiWindowInfoDto.Actions);
                }

                if (hMiWindowInfoDto.TimerList != null)
                {
                    TimerList = TimerListInfo.FetchAsChild(hMiWindowInfoDto.TimerList);
                }

                if (hMiWindowInfoDto.DataTransmissionListInfo != null)
                {
                    DataTransmissionListInfo = DataTransmissionListInfo.FetchAsChild(hMiWindowInfoDto.DataTransmissionListInfo);
                }

                // Set after Name, so the stored description is in place whichever way this flag
                // goes.
                UseCustomDescription = hMiWindowInfoDto.UseCustomDescription;
                UsePrinting = hMiWindowInfoDto.UsePrinting;
                // DTOs older than version 1 predate window effects and get an empty collection
                // built with false.
                WindowEffects = hMiWindowInfoDto.Version < 1 ? HMIWindowEffectCollection.CreateAsChild(false) : HMIWindowEffectCollection.FetchAsChild(hMiWindowInfoDto.WindowEffects);
                WindowRotationType = hMiWindowInfoDto.WindowRotationType.FromDto();

                // The limits are computed from the just-loaded rotation. The loaded Width and
                // Height are not clamped here.
                CorceMaxSizeByResolution();
            }

            // The same DTO also loads the inherited container state, the counterpart of base.Save
            // in SaveTo.
            this.Child_Fetch(hMiWindowInfoDto);
        }

        /// <summary>
        /// Called when [fetched core].
        /// </summary>
        protected override void OnFetchedCore()
        {
            // Runs after a fetch. Handlers are attached here rather than in LoadFromDto, so the
            // property assignments made while loading do not trigger them.
            base.OnFetchedCore();
            PropertyChanged += OnThisPropertyChanged;
            TitleSettingInfo.ChildChanged += TitleSettingInfo_ChildChanged;
            TitleSettingInfo.PropertyChanged += TitleSettingInfo_PropertyChanged;

            using (BypassPropertyChecks)
            {
                // IdWithType and BuildID are not stored in the DTO, so they are regenerated from
                // the loaded Type and Id. The default Name is also refreshed when
                // UseCustomDescription is false.
                OnIdTypeChanged();
            }
        }

        #region Implementation of IGraphicContainerModel

        public override Type ViewType
        {
            // The designer hosts a window's graphics on a WindowCanvas.
            get { return typeof(WindowCanvas); }
        }

        void TitleSettingInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any change inside TitleSettingInfo may change the resolved text, so Title is
            // announced as changed.
            OnPropertyChanged("Title");
        }

        void TitleSettingInfo_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            OnPropertyChanged("Title");
        }

        /// <summary>
        /// 保存画面
        /// </summary>
        /// <returns>保存后的画面</returns>
        public override HMIWindowInfo Save()
        {
            // Goes through the container base's CSLA save path. That ends in Child_Insert,
            // Child_Update or Child_DeleteSelf, which write or delete the config file.
            return base.SaveCore();
        }

        public void SaveToFile()
        {
            // While streaming, saving goes through the CSLA save path and the file is not touched.
            // Otherwise the DTO is written straight to ConfigFileName without the data portal.
            if (this.SavingToStream)
            {
                Save();
                return;
            }

            SaveToFileInternal(ConfigFileName);
        }

        protected override void Child_Insert()
        {
            // The base work runs first. The file is then written unless the object is being saved
            // to a stream.
            base.Child_Insert();

            if (SavingToStream)
            {
                return;
            }

            this.SaveToFileInternal(ConfigFileName);
        }

        protected override void Child_Update()
        {
            // Same pattern as Child_Insert: the base update runs, then the .wcfg file is rewritten
            // unless streaming.
            base.Child_Update();

            if (SavingToStream)
            {
                return;
            }

            this.SaveToFileInternal(ConfigFileName);
        }

        protected override void Child_DeleteSelf()
        {
            base.Child_DeleteSelf();
            if (SavingToStream)
            {
                return;
            }
            // Deleting a window also removes its config file, except during stream saves.
            File.Delete(ConfigFileName);
        }

        private void SaveToFileInternal(string fileName)
        {
            // SaveTo has side effects beyond building the DTO: operation record, build caches and
            // the build queue. Every file save triggers them.
            DataContractSerializerHelper.SaveDto(this.SaveTo(), fileName);
        }
        
        protected override void SaveToStream(Stream stream)
        {
            // Stream saves serialise the same DTO, so they also trigger SaveTo's side effects.
            DataContractSerializerHelper.SaveDto(this.SaveTo(), stream);
        }

        [NotNull]
        public HMIWindowInfoDto SaveTo()
        {
            // The DTO is freshly built on each call. The child objects below save into nested DTOs
            // created on demand.
            var hmiWindowInfoDto = new HMIWindowInfoDto
                {
                    Type = this.Type.ToDto(),
                    IdPattern = IdPattern.ToDto(),
                    Id = Id,
                    Name = Name,
                    Width = Width,
                    Height = Height,
                    IsPopup = IsPopup,
                    PopupPosition = this.PopupPosition.ToDto(),
                    PopupX = PopupX,
                    PopupY = PopupY,
                    ShowTitleBar = ShowTitleBar, 
                    ShowCloseButton = ShowCloseButton, 
                    IsMonopolistic = IsMonopolistic, 
                    IsTransparentPng = IsTransparentPng
                };
            // A null child leaves its DTO field unset, which LoadFromDto reads as keep the
            // existing child.
            if (this.TitleSettingInfo != null)
            {
                if (hmiWindowInfoDto.TitleSettingInfo == null)
                {
                    hmiWindowInfoDto.TitleSettingInfo = new TitleSettingInfoDto();
                }

                this.TitleSettingInfo.Save(hmiWindowInfoDto.TitleSettingInfo);
            }

            hmiWindowInfoDto.SecurityLevel = SecurityLevel;
            hmiWindowInfoDto.SwitchSecurityLevel = SwitchSecurityLevel;
            hmiWindowInfoDto.NewSecurityLevel = NewSecurityLevel;
            hmiWindowInfoDto.BottomCascadedWindow = BottomCascadedWindow;
            hmiWindowInfoDto.MiddleCascadedWindow = MiddleCascadedWindow;
            hmiWindowInfoDto.TopCascadedWindow = TopCascadedWindow;
            if (this.WindowBackground != null)
            {
                if (hmiWindowInfoDto.WindowBackground == null)
                {
                    hmiWindowInfoDto.WindowBackground = new HMIWindowBackgroundDto();
                }

                this.WindowBackground.Save(hmiWindowInfoDto.WindowBackground);
            }

            if (WindowBorder != null)
            {
                if (hmiWindowInfoDto.WindowBorder == null)
                {
                    hmiWindowInfoDto.WindowBorder = new HMIWindowBorderDto();
                }

                WindowBorder.Save(hmiWindowInfoDto.WindowBorder);
            }

            if (this.Actions != null)
            {
                if (hmiWindowInfoDto.Actions == null)
                {
                    // The list is sized to the action count before the actions copy themselves in.
                    hmiWindowInfoDto.Actions = new List<HMIWindowActionDto>(Actions.Count);
                }

                this.Actions.Save(hmiWindowInfoDto.Actions);
            }

            if (this.TimerList != null)
            {
                if (hmiWindowInfoDto.TimerList == null)
                {
                    hmiWindowInfoDto.TimerList = new TimerListInfoDto();
                }

                this.TimerList.Save(hmiWindowInfoDto.TimerList);
            }

            if (this.DataTransmissionListInfo != null)
            {
                if (hmiWindowInfoDto.DataTransmissionListInfo == null)
                {
                    hmiWindowInfoDto.DataTransmissionListInfo = new DataTransmissionListInfoDto();
                }

                this.DataTransmissionListInfo.Save(hmiWindowInfoDto.DataTransmissionListInfo);
            }

            hmiWindowInfoDto.UseCustomDescription = UseCustomDescription;
            hmiWindowInfoDto.UsePrinting = UsePrinting;
            // The version written here matches the upgrade steps in LoadFromDto, which skip every
            // branch for version 3.
            hmiWindowInfoDto.Version = 3;

            if (this.WindowEffects != null)
            {
                if (hmiWindowInfoDto.WindowEffects == null)
                {
                    hmiWindowInfoDto.WindowEffects = new List<HMIWindowEffectTypeDto>();
                }

                this.WindowEffects.Save(hmiWindowInfoDto.WindowEffects);
            }

            hmiWindowInfoDto.WindowRotationType = this.WindowRotationType.ToDto();
            // The inherited container state, such as the graphics, is written into the same DTO.
            base.Save(hmiWindowInfoDto);

            // The bookkeeping below runs only once the window has a non-empty UniqueId.
            if (!UniqueId.IsEmpty())
            {
                PerfLog.AddPerfLog("Save window: " + UniqueId, LogType.PerfLog);

                // 插入操作记录
                var operationNo = this.UniqueId.ToString();
                var objectLocation = this.Location;
                var ChineseName = this.FullName;
                var objectType = this.Type;
                // Records the save with the window's Location (its IdWithType), FullName, Type
                // name and Id.
                OperationRecordDAL.InsertOperationRecordWindow(operationNo, objectLocation, ChineseName, objectType.ToString(), Id);

                //保存编译 cache
                HmiWindowHelper.SaveBuildCacheWindowInfo(this.UniqueId.ToString(), this.Graphicses.Cast<FenviDor.Hmi.Components.IGraphicModel>().ToList());

                // 清除组态端AllHmiWindowModels缓存
                var cache = CacheManager.Instance.GetCache("AllHmiWindowModels") as CacheObject<Dictionary<Guid, IHmiWindowModel>>;
                // The cached entry for this window is dropped, so the next reader of that cache
                // rebuilds it from the saved data.
                if (cache != null)
                {
                    var cacheObject = cache.GetCacheObject();
                    if (cacheObject != null && cacheObject.ContainsKey(UniqueId))
                    {
                        cacheObject.Remove(UniqueId);
                    }
                }

                //添加资源包任务
                if (HmiWindowHelper.isBuildTask == false)
                {
                    // A build item for this window is queued unless HmiWindowHelper.isBuildTask is
                    // set.
                    BuildQueueService.AddBuildItem(
                      BuildItemType.Windows, this.UniqueId, 0);
                }

                // The build model is rebuilt from the DTO that was just produced, so the cached
                // model matches what was saved.
                var windowModelTemp = HmiWindowModel.Load(hmiWindowInfoDto);

                //更改编译模型id-> 编译模型
                var buildHmiWindowModels = CacheManager.Instance.GetCache("BuildWindowModelInfos") as CacheObject<Dictionary<Guid, HmiWindowModel>>;
                if (buildHmiWindowModels != null)
                {
                    Dictionary<Guid, HmiWindowModel> cachedWindowModels = buildHmiWindowModels.GetCacheObject();
                    if (cachedWindowModels != null)
                    {

                        // An existing cache entry keeps its FileName and has its model replaced.
                        // Remove followed by Add swaps the value under the same key.
                        if (cachedWindowModels.ContainsKey(UniqueId))
                        {
                            windowModelTemp.FileName = cachedWindowModels[UniqueId].FileName;
                            cachedWindowModels.Remove(UniqueId);
                            cachedWindowModels.Add(UniqueId, windowModelTemp);
                        }
                        else
                        {
                            // New cache entries get a path under the project's window root. Public
                            // windows use the "Common" folder and other types use the type name.
                            // For example, a Basic window maps to <root>/Basic/<UniqueId>.wcfg.
                            var windowRootDirectory = HmiPathManager.Windows.GetWindowRootDirectory(HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory);
                            var windowDirectory = windowModelTemp.Type == WindowType.Public ? "Common" : windowModelTemp.Type.ToString();
                            var entryPoint = new FileName(Path.Combine(windowRootDirectory, windowDirectory, string.Format("{0}.wcfg", UniqueId)));
                            windowModelTemp.FileName = entryPoint;
                            cachedWindowModels.Add(UniqueId, windowModelTemp);
                        }

                    }
                }
            }

            return hmiWindowInfoDto;
        }

        /// <summary>
        /// 直接删除窗口
        /// </summary>
        public void DeleteDirect()
        {
            // Removal is delegated to the parent collection. A window with no IHMIWindowCollection
            // parent is left as it is.
            var parent = Parent as IHMIWindowCollection;
            if (parent != null)
            {
                parent.DeleteWindow(this);
            }
        }

        public static int GetHMIHeight()
        {
            // The display height comes from the application service key for the current display's
            // Y size.
            return AppService.Invoke<int>("GetCurrentDisplayY");
        }

        public static int GetHMIWidth()
        {
            return AppService.Invoke<int>("GetCurrentDisplayX");
        }

        #endregion

        #region BusinessRules

        /// <summary>
        /// Adds the business rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Property rules are registered first. The Dependency rules below then make changes to
            // size, placement or the security switch rerun the dependent property's rules.
            base.AddBusinessRules();
            AddIdPatternRule();
            AddIdRule();
            AddNameRule();
            AddTypeRule();
            AddIsPopupRule();
            AddUseCustomDescriptionRules();
            AddBottomCascadedWindowRule();
            AddMiddleCascadedWindowRule();
            AddTopCascadedWindowRule();
            AddPopupXRule();
            AddPopupYRule();
            this.BackgroundAndBorderRules();

            // Width and Height changes revalidate PopupX and PopupY. PopupPosition changes
            // revalidate both, because the bounds only apply to Custom placement.
            BusinessRules.AddRule(new Dependency(WidthProperty, PopupXProperty));
            BusinessRules.AddRule(new Dependency(HeightProperty, PopupYProperty));
            BusinessRules.AddRule(new Dependency(PopupPositionProperty, PopupXProperty));
            BusinessRules.AddRule(new Dependency(PopupPositionProperty, PopupYProperty));
            AddSecurityLevelRule();
            BusinessRules.AddRule(new Dependency(SwitchSecurityLevelProperty, NewSecurityLevelProperty));
            AddNewSecurityLevelRule();
        }

        private void AddSecurityLevelRule()
        {
            var lambda = new Lambda(SecurityLevelProperty, (c) =>
            {
                var thisModel = (HMIWindowInfo)c.Target;
                // A negative level gets the generic user level message. Any other value must exist
                // in the current project's user level service.
                if (thisModel.SecurityLevel < 0)
                {
                    c.AddErrorResult(GraphiceVisibibiltyConditionCheker.GetUserLevelMessage());
                }
                else
                {
                    if (!HmiServices.ProjectService.CurrentProject.Services.UserLevelService.IsUserLevelExists(thisModel.SecurityLevel))
                    {
                        c.AddErrorResult(GraphiceVisibibiltyConditionCheker.GetUserLevelExistsMessage());
                    }
                }
            });
            BusinessRules.AddRule(lambda);
        }

        private void AddNewSecurityLevelRule()
        {
            var lambda = new Lambda(NewSecurityLevelProperty, (c) =>
            {
                var thisModel = (HMIWindowInfo)c.Target;
                // The new level is only checked while SwitchSecurityLevel is on. Otherwise any
                // stored value passes.
                if (!thisModel.SwitchSecurityLevel)
                {
                    return;
                }

                if (thisModel.NewSecurityLevel < 0)
                {
                    c.AddErrorResult(GraphiceVisibibiltyConditionCheker.GetUserLevelMessage());
                }
                else
                {
                    if (!HmiServices.ProjectService.CurrentProject.Services.UserLevelService.IsUserLevelExists(thisModel.NewSecurityLevel))
                    {
                        c.AddErrorResult(GraphiceVisibibiltyConditionCheker.GetUserLevelExistsMessage());
                    }
                }
            });
            BusinessRules.AddRule(lambda);
        }

        private void AddPopupXRule()
        {
            var lambda = new Lambda(PopupXProperty, (c) =>
            {
                var thisModel = (HMIWindowInfo)c.Target;
                // With no project open there is no device to measure against, so no error is
                // reported.
                if (HmiServices.ProjectService.CurrentProject == null)
                {
                    return;
                }
                var width = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetLocalDevice().GetConfiguration().PixelWidth;
                // Only Custom placement is checked, and the bound is inclusive. On an
                // 800-pixel-wide device, PopupX 800 passes and 801 gives an error showing 800.
                if (thisModel.PopupPosition == HMIWindowPopupPosition.Custom && thisModel.PopupX > width)
                {
                    c.AddErrorResult(string.Format(Fs.StringParser.Parse("${res:PopupWindowXPosition}"), width));
                }
            });
            BusinessRules.AddRule(lambda);
        }

        public void CheckPopupPositionRule()
        {
            // Revalidates both coordinates together. It is called when the local device changes
            // and when the window is referenced or unreferenced.
            this.BusinessRules.CheckRules(PopupXProperty);
            this.BusinessRules.CheckRules(PopupYProperty);
        }

        private void AddPopupYRule()
        {
            var lambda = new Lambda(PopupYProperty, (c) =>
            {
                var thisModel = (HMIWindowInfo)c.Target;
                if (HmiServices.ProjectService.CurrentProject == null)
                {
                    return;
                }

                var height = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetLocalDevice().GetConfiguration().PixelHeight;
                // Same check as PopupX against the device's pixel height. For example, on a
                // 480-pixel-high device PopupY 481 fails.
                if (thisModel.PopupPosition == HMIWindowPopupPosition.Custom && thisModel.PopupY > height)
                {
                    c.AddErrorResult(string.Format(Fs.StringParser.Parse("${res:PopupWindowYPosition}"), height));
                }
            });
            BusinessRules.AddRule(lambda);
        }

        private int _maxWidthValue;

        public int MaxWidthValue
        {
            get { return _maxWidthValue; }
            // A plain field rather than a CSLA property, so it is neither saved nor undone. The
            // setter raises a change notification so bound editors see the new limit.
            private set
            {
                _maxWidthValue = value;
                OnPropertyChanged("MaxWidthValue");
            }
        }

        private int _maxHeightValue;

        public int MaxHeightValue
        {
            get { return _maxHeightValue; }
            // Like MaxWidthValue, it is recomputed from the display or the printing constants and
            // is never stored.
            private set
            {
                _maxHeightValue = value;
                OnPropertyChanged("MaxHeightValue");
            }
        }
        /// <summary>
        /// 添加使用自定义描述修改私有属性规则。
        /// 在属性修改之前，触发私有属性[编号+类型]的值检查和名称的刷新规则
        /// </summary>
        private void AddUseCustomDescriptionRules()
        {
            // Toggling the flag regenerates the derived values at once, so Name switches between
            // the custom and default description.
            var lambda = new Lambda(UseCustomDescriptionProperty, c => ((HMIWindowInfo)c.Target).OnIdTypeChanged());
            BusinessRules.AddRule(lambda);
        }

        /// <summary>
        /// 编号模式校验规则
        /// </summary>
        private void AddIdPatternRule()
        {
            var lambda = new Lambda(IdPatternProperty, t =>
            {
                var thisInfo = (HMIWindowInfo)t.Target;
                // Vacant takes the id from HMI.GetVacantWindowId, and Last takes it from
                // HMI.GetMaxWindowId. Both are capped at MaxIdValue, so a service result of 30001
                // on a Basic window becomes 30000. Custom and Inserted leave Id alone.
                if (thisInfo.IdPattern == HMIWindowIdPattern.Vacant)
                {
                    // 空位模式
                    var vacantWindowId = (int)AppService.Invoke("HMI.GetVacantWindowId", thisInfo.Type);
                    if (vacantWindowId > thisInfo.MaxIdValue)
                    {
                        vacantWindowId = thisInfo.MaxIdValue;
                    }

                    t.AddOutValue(IdProperty, vacantWindowId);
                }

                if (thisInfo.IdPattern == HMIWindowIdPattern.Last)
                {
                    // 追加模式
                    var vacantWindowId = (int)AppService.Invoke("HMI.GetMaxWindowId", thisInfo.Type);
                    if (vacantWindowId > thisInfo.MaxIdValue)
                    {
                        vacantWindowId = thisInfo.MaxIdValue;
                    }

                    t.AddOutValue(IdProperty, vacantWindowId);
                }

                // Id's own rules are then checked directly, so availability is validated as part
                // of this pattern rule.
                thisInfo.BusinessRules.CheckRules(IdProperty);
            }) {AffectedProperties = {IdProperty, NameProperty}};

            BusinessRules.AddRule(lambda);
        }

        /// <summary>
        /// 根据窗口类型修改最大值
        /// </summary>
        public int MaxIdValue
        {
            get { return _maxIdValue; }
            // Backed by a NonSerialized, NotUndoable field, so after deserialization it is zero
            // until UpdateMaxIdValue runs from the Type rule or from IdCanInsert.
            set
            {
                _maxIdValue = value;
                OnPropertyChanged("MaxIdValue");
            }
        }

        private void UpdateMaxIdValue()
        {
            // Id ceiling per type: Basic 30000, KeyPad 10000, others 65535.
            switch (Type)
            {
                // Any type without its own case, such as Public, System, DropDown or RightDown,
                // uses the ushort ceiling.
                case WindowType.Basic:
                    MaxIdValue = 30000;
                    break;
                case WindowType.Keyboard:
                    MaxIdValue = 10000;
                    break;
                default:
                    MaxIdValue = ushort.MaxValue;
                    break;
            }
        }

        private void AddIdRule()
        {
            var lambda = new Lambda(IdProperty, t =>
                {
                    // The derived values are regenerated before validation. Inserted mode checks
                    // free space with IdCanInsert. Other modes ask HMI.IdAvailable, and on failure
                    // report a pattern-specific message; Vacant falls to the limit-reached
                    // message.
                    var thisInfo = (HMIWindowInfo)t.Target;
                    thisInfo.OnIdTypeChanged();
                    if (thisInfo.IdPattern == HMIWindowIdPattern.Inserted)
                    {
                        if (!thisInfo.IdCanInsert(thisInfo.Id))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.Window.HMIWindowInfo.InsertModeIdExists}"));
                        }
                    }
                    else
                    {
                        if (!(bool)AppService.Invoke("HMI.IdAvailable", thisInfo))
                        {
                            switch (thisInfo.IdPattern)
                            {
                                case HMIWindowIdPattern.Last:
                                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.Window.HMIWindowInfo.LastModeIdExists}"));                                    
                                    break;
                                case HMIWindowIdPattern.Custom:
                                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.Window.HMIWindowInfo.CustomIdExists}"));
                                    break;
                                default:
                                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.Window.HMIWindowInfo.WindowLimitReached}"));                                    
                                    break;
                            }
                            
                        }
                    }
                }) { AffectedProperties = { NameProperty } };
            BusinessRules.AddRule(lambda);
        }

        private IList<IWindowInformation> GetWindows(WindowType type)
        {
            // Returns the windows of the same type to compare ids with. DropDown and RightDown
            // give an empty list when no such window exists, and types without a case give null.
            var windowManager = HmiServices.ProjectService.CurrentProject.Services.WindowService.WindowManager;
            switch (type)
            {
                case WindowType.Basic:
                    return windowManager.BasicWindows;
                case WindowType.Keyboard:
                    return windowManager.KeyboardWindows;
                case WindowType.Public:
                    return new[] { windowManager.PublicWindow };
                case WindowType.System:
                    return windowManager.SystemWindows;
                case WindowType.DropDown:
                    return new[] { windowManager.DropDownWindow }.Where(w => w != null).ToList();
                case WindowType.RightDown:
                    return new[] { windowManager.RightDownWindow }.Where(w => w != null).ToList();
                default:
                    return null;
            }
        }

        private bool IdCanInsert(int windowId)
        {
            // Scans downward from MaxIdValue to windowId and succeeds at the first id no window of
            // this type uses. For example, Keyboard with a ceiling of 10000 and windowId 9998: if
            // 9998 to 10000 are all taken the result is false. A windowId above the ceiling skips
            // the loop and gives false.
            IList<IWindowInformation> windowslist = GetWindows(Type);
            UpdateMaxIdValue();
            for (var v = MaxIdValue; v >= windowId; v--)
            {
                var i = v;
                if (windowslist.All(x => x.Settings.Id != i))
                {
                    return true;
                }
            }
            return false;
        }
        private void AddNameRule()
        {
            var lambda = new Lambda(NameProperty, t =>
                {
                    var thisInfo = (HMIWindowInfo)t.Target;
                    if (thisInfo == null)
                    {
                        return;
                    }

                    // Rejects names containing a backslash, slash, square bracket or colon, using
                    // ordinal matching.
                    if (thisInfo.Name.IndexOf("\\", System.StringComparison.Ordinal) != -1
                        || thisInfo.Name.IndexOf("/", System.StringComparison.Ordinal) != -1
                        || thisInfo.Name.IndexOf("[", System.StringComparison.Ordinal) != -1
                        || thisInfo.Name.IndexOf("]", System.StringComparison.Ordinal) != -1
                        || thisInfo.Name.IndexOf(":", System.StringComparison.Ordinal) != -1)
                    {
                        t.AddErrorResult("不能包含以下字符：'\\' '/' '[' ']' ':'");
                    }
                });
            BusinessRules.AddRule(lambda);
        }

        private void AddTypeRule()
        {
            var lambda = new Lambda(TypeProperty, t =>
                {
                    var thisInfo = (HMIWindowInfo)t.Target;
                    // The ceiling is updated before anything else, so the Id clamp below uses the
                    // new type's limit.
                    thisInfo.UpdateMaxIdValue();
                    thisInfo.OnIdTypeChanged();
                    if (thisInfo.Type == WindowType.Public || thisInfo.Type == WindowType.DropDown || thisInfo.Type == WindowType.RightDown)
                    {
                        // These types are never popups and Keyboard always is. The value goes out
                        // through AddOutValue because CanWriteProperty blocks direct writes for
                        // them.
                        t.AddOutValue(IsPopupProperty, false);
                    }

                    if (thisInfo.Type == WindowType.Keyboard)
                    {
                        t.AddOutValue(IsPopupProperty, true);
                    }

                    if (thisInfo.Id > thisInfo.MaxIdValue)
                    {
                        // An Id above the new ceiling is pulled down to it. For example, Id 20000
                        // on a window switched to Keyboard becomes 10000.
                        t.AddOutValue(IdProperty, thisInfo.MaxIdValue);
                    }

                    // The config file moves to the directory that HMIWindow.GetConfigDir returns
                    // for the new type, keeping the UniqueId-based file name.
                    thisInfo.ConfigFileName = new FileName(Path.Combine(AppService.Invoke<string>("HMIWindow.GetConfigDir", thisInfo.Type), thisInfo.UniqueId + ConfigFileNameExtension));
                })
                {
                    // Declares the properties this rule may write or affect, so CSLA refreshes
                    // them after the rule runs.
                    AffectedProperties = { IsPopupProperty, IdPatternProperty, IdProperty }
                };
            BusinessRules.AddRule(lambda);
        }

        private void AddIsPopupRule()
        {
        }

        private void AddBottomCascadedWindowRule()
        {
            // Any change to one cascaded link reruns the other two. Priority 1 checks that the
            // linked basic window exists before the priority 2 conflict check.
            BusinessRules.AddRule(new Dependency(BottomCascadedWindowProperty, TopCascadedWindowProperty, MiddleCascadedWindowProperty));
            BusinessRules.AddRule(new CheckBasicWindowExistsRule(BottomCascadedWindowProperty) { MessageText = WindowChecker.GetBottomWindowNotExsistMessage(), Priority = 1 });
            BusinessRules.AddRule(new CascadedWindowConflictRule(BottomCascadedWindowProperty,
                MiddleCascadedWindowProperty,
                TopCascadedWindowProperty) { Priority = 2 });
        }

        private void AddMiddleCascadedWindowRule()
        {
            BusinessRules.AddRule(new Dependency(MiddleCascadedWindowProperty, BottomCascadedWindowProperty, TopCascadedWindowProperty));
            BusinessRules.AddRule(new CheckBasicWindowExistsRule(MiddleCascadedWindowProperty) { MessageText = StringParser.Parse("${res:HMIWindow.MiddleWindow.NotExsist}"), Priority = 1 });
            BusinessRules.AddRule(new CascadedWindowConflictRule(MiddleCascadedWindowProperty,
                BottomCascadedWindowProperty,
                TopCascadedWindowProperty) { Priority = 2 });
        }

        private void AddTopCascadedWindowRule()
        {
            BusinessRules.AddRule(new Dependency(TopCascadedWindowProperty, BottomCascadedWindowProperty, MiddleCascadedWindowProperty));
            BusinessRules.AddRule(new CheckBasicWindowExistsRule(TopCascadedWindowProperty) { MessageText = StringParser.Parse("${res:HMIWindow.TopWindow.NotExsist}"), Priority = 1 });
            BusinessRules.AddRule(new CascadedWindowConflictRule(TopCascadedWindowProperty,
                MiddleCascadedWindowProperty,
                BottomCascadedWindowProperty) { Priority = 2 });
        }

        /// <summary>
        /// Reports an error when the primary link names the same window as another non-empty link.
        /// Each of the three link properties registers its own instance, so a clash is flagged on
        /// every link involved.
        /// </summary>
        private class CascadedWindowConflictRule : BusinessRule
        {
            private readonly IPropertyInfo[] _dependencyProperties;

            public CascadedWindowConflictRule([NotNull] IPropertyInfo primaryProperty, [NotNull]params IPropertyInfo[] dependencyProperties)
                : base(primaryProperty)
            {
                if (primaryProperty == null)
                {
                    throw new ArgumentNullException("primaryProperty");
                }

                if (dependencyProperties == null)
                {
                    throw new ArgumentNullException("dependencyProperties");
                }

                // Primary and dependency properties are added as input properties, so their values
                // are present in context.InputPropertyValues when the rule executes.
                this._dependencyProperties = dependencyProperties;
                if (InputProperties == null)
                {
                    InputProperties = new List<IPropertyInfo>();
                }

                InputProperties.Add(primaryProperty);
                InputProperties.AddRange(dependencyProperties);
            }

            protected override void Execute([NotNull]RuleContext context)
            {
                if (context == null)
                {
                    throw new ArgumentNullException("context");
                }

                var primaryGuid = (Guid)context.InputPropertyValues[PrimaryProperty];
                // Empty dependency links are ignored, so several links can all be empty without a
                // conflict. For example, Bottom = G and Top = G reports a conflict, and Bottom = G
                // with the others empty does not.
                var any = _dependencyProperties.Select(dependencyProperty => (Guid)context.InputPropertyValues[dependencyProperty])
                                                        .ToList()
                                                        .Where(dependencyProperty => dependencyProperty != Guid.Empty)
                                                        .Where(dependencyProperty => primaryGuid == dependencyProperty)
                                                        .Any();
                if (any)
                {
                    context.AddErrorResult(StringParser.Parse("${res:Window.CascadedWindowConflict}"));
                }
            }
        }

        public override bool CanReadProperty(IPropertyInfo property)
        {
            var canReadProperty = true;
            // ShowCloseButton is readable only while the title bar is shown. Every other property
            // is always readable.
            if (property.Name == ShowCloseButtonProperty.Name)
            {
                canReadProperty = ShowTitleBar;
            }

            return canReadProperty;
        }

        public override bool CanWriteProperty(IPropertyInfo property)
        {
            var canWriteProperty = true;
            if (property.Name == IdProperty.Name)
            {
                // While the window is new, Id can only be written directly under the Custom or
                // Inserted patterns. The other patterns assign it through the IdPattern rule.
                if (IdPattern != HMIWindowIdPattern.Custom && IdPattern != HMIWindowIdPattern.Inserted && IsNew)
                {
                    canWriteProperty = false;
                }
            }
            else if (property.Name == IsPopupProperty.Name)
            {
                if (Type == WindowType.Public || Type == WindowType.Keyboard || Type == WindowType.DropDown || Type == WindowType.RightDown)
                {
                    canWriteProperty = false;
                }
            }
            else if (property.Name == PopupPositionProperty.Name)
            {
                // Popup placement and exclusivity only make sense for popup windows.
                canWriteProperty = IsPopup;
            }
            else if (property.Name == IsMonopolisticProperty.Name)
            {
                canWriteProperty = IsPopup;
            }
            else if (property.Name == PopupPositionProperty.Name)
            {
                canWriteProperty = IsPopup;
            }
            else if (property.Name == PopupXProperty.Name || property.Name == PopupYProperty.Name)
            {
                // Explicit coordinates are writable only with Custom placement. Other positions
                // ignore them.
                canWriteProperty = PopupPosition == HMIWindowPopupPosition.Custom;
            }

            return canWriteProperty;
        }

        /// <summary>
        /// 背景及边框属性修改检查规则
        /// </summary>
        private void BackgroundAndBorderRules()
        {
            this.AddBorderThicknessRule();
            this.AddBackgroundFillModeRule();
        }

        private void AddBackgroundFillModeRule()
        {
        }

        private void AddBorderThicknessRule()
        {
        }

        #endregion

        #region IGraphicModel Members

        [NonSerialized]
        [NotUndoable]
        private WindowsGraphicsPosition _windowsGraphicsPosition;

        public override IEditableGraphicsPosition Position
        {
            // Created on first use and not serialized, so a deserialized window builds a fresh
            // position object bound to itself.
            get { return _windowsGraphicsPosition ?? ( _windowsGraphicsPosition = new WindowsGraphicsPosition(this)); }
        }

        protected override void AddUiPropertiesRelation(System.Collections.ObjectModel.Collection<UIPropertyRelation> relations)
        {
            // Maps the model's size and background onto the WPF element, so designer edits and
            // model changes flow both ways through Set and GetUIPropertyValue.
            relations.Add(new UIPropertyRelation(WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(WindowBackgroundProperty, System.Windows.Controls.Panel.BackgroundProperty));
            base.AddUiPropertiesRelation(relations);
        }

        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            if (relation.ModelProperty == WidthProperty)
            {
                // Values from the UI are parsed through their string form. A non-integer string
                // makes int.Parse throw FormatException.
                Width =int.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == HeightProperty)
            {
                this.Height = int.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == WindowBackgroundProperty)
            {
                // The background relation only carries the color string. The rest of
                // WindowBackground is unchanged.
                this.WindowBackground.BackgroundColor = value.ToString();
                return;
            }

            base.SetUIPropertyValue(relation, value);
        }

        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            if (relation.ModelProperty == WidthProperty)
            {
                // Returns model values for the three mapped relations and leaves any other
                // relation to the base class.
                return Width;
            }
            if (relation.ModelProperty == HeightProperty)
            {
                return Height;
            }
            if (relation.ModelProperty == WindowBackgroundProperty)
            {
                return WindowBackground.BackgroundColor;
            }

            return base.GetUIPropertyValue(relation);
        }

        #endregion

        #region IReferenced Members

        protected override void OnReferenced(IHmiProject projectContext)
        {
            // On joining a project, the window revalidates its cascade and popup rules and starts
            // watching basic window changes and local device changes.
            base.OnReferenced(projectContext);
            CheckCascadedWindowRules();
            CheckPopupPositionRule();
            ((System.Collections.Specialized.INotifyCollectionChanged)projectContext.Services.WindowService.WindowManager.BasicWindows).CollectionChanged += BasicWindows_CollectionChanged;
            projectContext.Services.DeviceService.LocalDeviceChanged += DeviceService_LocalDeviceChanged;
        }

        private void BasicWindows_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Moves only reorder the basic windows. Adds, removes and resets can invalidate a
            // cascaded link, so they trigger a recheck.
            if (e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Move)
            {
                CheckCascadedWindowRules();
            }
        }

        protected override void OnUnReferencing(IHmiProject oldProjectContext)
        {
            // Mirrors OnReferenced: revalidates and then detaches both handlers from the old
            // project.
            base.OnUnReferencing(oldProjectContext);
            CheckCascadedWindowRules();
            CheckPopupPositionRule();
            ((System.Collections.Specialized.INotifyCollectionChanged)oldProjectContext.Services.WindowService.WindowManager.BasicWindows).CollectionChanged -= BasicWindows_CollectionChanged; ;
            oldProjectContext.Services.DeviceService.LocalDeviceChanged -= DeviceService_LocalDeviceChanged;
        }

        #endregion

        public void SortWindowActionList()
        {
            // Reorders the action collection by each action's index.
            this.Actions.SortByIndex();
        }

        public void MarkOld()
        {
            // Makes the protected CSLA MarkOld callable from outside this class.
            base.MarkOld();
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // Declares which properties each entry depends on: the title setting on IsPopup and
            // ShowTitleBar, and each popup coordinate on IsPopup plus the matching size.
            referenceRelations.Add(new ReferenceRelationInfo(TitleSettingInfoProperty, new IPropertyInfo[] { IsPopupProperty, ShowTitleBarProperty }));
            referenceRelations.Add(new ReferenceRelationInfo(PopupXProperty, new IPropertyInfo[] { IsPopupProperty, WidthProperty }));
            referenceRelations.Add(new ReferenceRelationInfo(PopupYProperty, new IPropertyInfo[] { IsPopupProperty, HeightProperty }));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == TitleSettingInfoProperty)
            {
                // The title setting only takes effect for popups that show a title bar. For
                // example, a non-popup window ignores it.
                return IsPopup && this.ShowTitleBar;
            }

            if (property == PopupXProperty || property == PopupYProperty)
            {
                // Coordinates only take effect for popup windows with Custom placement.
                return PopupPosition == HMIWindowPopupPosition.Custom &&  IsPopup;
            }

            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// A window is located by its IdWithType. OnPropertyChanged raises the location property
        /// whenever that value changes.
        /// </summary>
        public override string Location { get { return IdWithType; } }

        IHMIWindowBackgroundModel IHmiWindowModel.WindowBackground
        {
            get
            {
                // The explicit interface members below expose the concrete children through the
                // model interfaces without extra properties.
                return WindowBackground;
            }
        }

        Torvoto.FileName IWindowSettings.ConfigFileName
        {
            get
            {
                return ConfigFileName;
            }
        }

        ITimerListModel IHmiWindowModel.TimerList
        {
            get
            {
                return TimerList;
            }
        }

        IDataTransmissionListModel IHmiWindowModel.DataTransmissionListInfo
        {
            get
            {
                return DataTransmissionListInfo;
            }
        }

        ITitleSettingModel IHmiWindowModel.TitleSettingInfo
        {
            get
            {
                return TitleSettingInfo;
            }
        }

        private void CheckCascadedWindowRules()
        {
            // Checking the Top link also reruns Bottom and Middle through their Dependency rules.
            // Each property name returned is raised so the UI refreshes its error state.
            foreach (var broken in this.BusinessRules.CheckRules(TopCascadedWindowProperty)) 
            {
                OnPropertyChanged(broken);
            }
        }

        #region Implementation of IHmiWindowModel

        void IHmiWindowModel.Save()
        {
            // Interface callers go through the same save path as Save.
            Save();
        }

        #endregion
        
        #region Implementation of IRefreshable

        public void Refresh()
        {
            // Raises a change notification for all properties at once, so bound views re-read
            // everything.
            this.OnUnknownPropertyChanged();
        }

        #endregion
    }
}
