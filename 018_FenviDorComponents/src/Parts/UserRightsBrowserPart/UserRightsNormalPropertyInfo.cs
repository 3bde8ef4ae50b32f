/*
 * Keeps the display settings of the user-rights browser part as CSLA managed properties, each
 * backed by a static PropertyInfo field registered below. CreateAsChild fills in defaults,
 * including a default column list and default browse mode. FetchAsChild first upgrades an older
 * DTO in place according to its Version and then copies it into the properties. Save writes the
 * values back and stamps the DTO as version 3. Business rules require at least one of scroll bar
 * or touch gesture, and IsPropertyEffective ties UserRightsItems to UseLabel and Window to
 * UseViewDetailInfo.
 */
#region 命名空间

using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Components.Common.BrowseMode;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;

#endregion 命名空间

namespace FenviDor.Components.Parts.UserRightsBrowserPart
{
    [Serializable]
    public class UserRightsNormalPropertyInfo : XmlModelBase<UserRightsNormalPropertyInfo>, IUserRightsNormalPropertyModel
    {
        #region 公共属性定义

        /// <summary>
        /// 引用的窗体
        /// </summary>
        public Guid Window
        {
            // All accessors route through GetProperty/SetProperty with the matching registered
            // field, so CSLA tracks changes and reruns the rules attached to that property.
            get { return GetProperty(WindowProperty); }
            set { SetProperty(WindowProperty, value); }
        }

        /// <summary>
        /// 使用滚动条浏览
        /// </summary>
        public bool UseScrollBar
        {
            get { return GetProperty(UseScrollBarProperty); }
            set { SetProperty(UseScrollBarProperty, value); }
        }

        /// <summary>
        /// 使用手势滑动浏览
        /// </summary>
        public bool UseTouchGesture
        {
            get { return GetProperty(UseTouchGestureProperty); }
            set { SetProperty(UseTouchGestureProperty, value); }
        }

        /// <summary>
        /// 滚动条宽度
        /// </summary>
        public int ScrollBarWidth
        {
            get { return GetProperty(ScrollBarWidthProperty); }
            set { SetProperty(ScrollBarWidthProperty, value); }
        }

        /// <summary>
        /// 表格上方显示标题
        /// </summary>
        public bool ShowTitle
        {
            get { return GetProperty(ShowTitleProperty); }
            set { SetProperty(ShowTitleProperty, value); }
        }

        /// <summary>
        /// 使用Label控件进行展示（如果使用，则UserRightsItems无效）
        /// </summary>
        public bool UseLabel
        {
            get { return GetProperty(UseLabelProperty); }
            set { SetProperty(UseLabelProperty, value); }
        }

        /// <summary>
        /// 列表的字体与标题字体一致
        /// </summary>
        public bool IsListFontSameAsTitle
        {
            get { return GetProperty(IsListFontSameAsTitleProperty); }
            set { SetProperty(IsListFontSameAsTitleProperty, value); }
        }

        /// <summary>
        /// 列表的字体
        /// </summary>
        public LocalizedFontCollection TableFontCollection
        {
            get { return GetProperty(TableFontCollectionProperty); }
            set { SetProperty(TableFontCollectionProperty, value); }
        }

        /// <summary>
        /// 标题的字体
        /// </summary>
        public LocalizedFontCollection TitleFontCollection
        {
            get { return GetProperty(TitleFontCollectionProperty); }
            set { SetProperty(TitleFontCollectionProperty, value); }
        }

        /// <summary>
        /// 显示语言
        /// </summary>
        public int DisplayLanguage
        {
            get { return GetProperty(DisplayLanguageProperty); }
            set { SetProperty(DisplayLanguageProperty, value); }
        }

        /// <summary>
        ///内容溢出
        /// </summary>
        public ContentOverflowAction ContentOverflowAction
        {
            get { return GetProperty(ContentOverflowActionProperty); }
            set { SetProperty(ContentOverflowActionProperty, value); }
        }

        /// <summary>
        /// 表格内容溢出滚动步长
        /// </summary>
        public int ContentOverflowScrollStep
        {
            get { return GetProperty(ContentOverflowScrollStepProperty); }
            set { SetProperty(ContentOverflowScrollStepProperty, value); }
        }
        /// <summary>
        /// 表格内容溢出滚动速度
        /// </summary>
        public int ContentOverflowScrollSpeed
        {
            get { return GetProperty(ContentOverflowScrollSpeedProperty); }
            set { SetProperty(ContentOverflowScrollSpeedProperty, value); }
        }

        /// <summary>
        /// 行间距
        /// </summary>
        public int RowSpacing
        {
            get { return GetProperty(RowSpacingProperty); }
            set { SetProperty(RowSpacingProperty, value); }
        }

        /// <summary>
        /// 列间距
        /// </summary>
        public int ColumnSpacing
        {
            get { return GetProperty(ColumnSpacingProperty); }
            set { SetProperty(ColumnSpacingProperty, value); }
        }

        /// <summary>
        /// 查看详情
        /// </summary>
        public bool UseViewDetailInfo
        {
            get { return GetProperty(UseViewDetailInfoProperty); }
            set { SetProperty(UseViewDetailInfoProperty, value); }
        }

        /// <summary>
        /// 鼠标操作行为
        /// </summary>
        public MouseActionTypes MouseActionType
        {
            get { return GetProperty(MouseActionTypeProperty); }
            set { SetProperty(MouseActionTypeProperty, value); }
        }

        /// <summary>
        /// 所有项
        /// </summary>
        public UserRightsItemCollection UserRightsItems
        {
            // The whole child collection is swapped on set; Child_Create and Child_Fetch both
            // assign a new instance here.
            get { return GetProperty(UserRightsItemsProperty); }
            set { SetProperty(UserRightsItemsProperty, value); }
        }

        /// <summary>
        /// 打开翻页界面方式
        /// </summary>
        public string PageNavigation
        {
            get { return GetProperty(PageNavigationProperty); }
            set { SetProperty(PageNavigationProperty, value); }
        }

        /// <summary>
        /// This property has no separate flat fields in the DTO; Child_Fetch and Save map it to and
        /// from the DTO's nested BrowseMode object.
        /// </summary>
        public FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData BrowseMode
        {
            get { return GetProperty(BrowseModeProperty); }
            set { SetProperty(BrowseModeProperty, value); }
        }

        #endregion 公共属性定义

        #region IUserRightsNormalPropertyModel 成员

        /// <summary>
        /// The interface members expose the concrete collection and browse-mode data through their
        /// interface types, without a copy.
        /// </summary>
        IEnumerable<IUserRightsItemModel> IUserRightsNormalPropertyModel.UserRightsItems { get { return UserRightsItems; } }
        IBrowseMode IUserRightsNormalPropertyModel.BrowseMode { get { return BrowseMode; } }

        #endregion

        #region 公共属性

        /// <summary>
        /// 引用的窗体
        /// </summary>
        public static readonly PropertyInfo<Guid> WindowProperty = RegisterProperty<Guid>(c => c.Window);

        /// <summary>
        /// 使用滚动条浏览
        /// </summary>
        public static readonly PropertyInfo<bool> UseScrollBarProperty = RegisterProperty<bool>(c => c.UseScrollBar);

        /// <summary>
        /// 使用手势滑动浏览
        /// </summary>
        public static readonly PropertyInfo<bool> UseTouchGestureProperty = RegisterProperty<bool>(c => c.UseTouchGesture);

        /// <summary>
        /// 滚动条宽度
        /// </summary>
        public static readonly PropertyInfo<int> ScrollBarWidthProperty = RegisterProperty<int>(c => c.ScrollBarWidth);

        /// <summary>
        /// 表格上方显示标题
        /// </summary>
        public static readonly PropertyInfo<bool> ShowTitleProperty = RegisterProperty<bool>(c => c.ShowTitle);
        /// <summary>
        /// 使用Label控件进行展示（如果使用，则UserRightsItems无效）
        /// </summary>
        public static readonly PropertyInfo<bool> UseLabelProperty = RegisterProperty<bool>(c => c.UseLabel);
        /// <summary>
        /// 列表的字体与标题字体一致
        /// </summary>
        public static readonly PropertyInfo<bool> IsListFontSameAsTitleProperty = RegisterProperty<bool>(c => c.IsListFontSameAsTitle);

        /// <summary>
        /// 列表的字体
        /// </summary>
        public static readonly PropertyInfo<LocalizedFontCollection> TableFontCollectionProperty = RegisterProperty<LocalizedFontCollection>(c => c.TableFontCollection);

        /// <summary>
        /// 标题的字体
        /// </summary>
        public static readonly PropertyInfo<LocalizedFontCollection> TitleFontCollectionProperty = RegisterProperty<LocalizedFontCollection>(c => c.TitleFontCollection);

        /// <summary>
        /// 显示语言
        /// </summary>
        public static readonly PropertyInfo<int> DisplayLanguageProperty = RegisterProperty<int>(c => c.DisplayLanguage);

        /// <summary>
        ///内容溢出
        /// </summary>
        public static readonly PropertyInfo<ContentOverflowAction> ContentOverflowActionProperty = RegisterProperty<ContentOverflowAction>(c => c.ContentOverflowAction);

        /// <summary>
        /// 表格内容溢出滚动步长
        /// </summary>
        public static readonly PropertyInfo<int> ContentOverflowScrollStepProperty = RegisterProperty<int>(c => c.ContentOverflowScrollStep);

        /// <summary>
        /// 表格内容溢出滚动速度
        /// </summary>
        public static readonly PropertyInfo<int> ContentOverflowScrollSpeedProperty = RegisterProperty<int>(c => c.ContentOverflowScrollSpeed);

        /// <summary>
        /// 行间距
        /// </summary>
        public static readonly PropertyInfo<int> RowSpacingProperty = RegisterProperty<int>(c => c.RowSpacing);

        /// <summary>
        /// 列间距
        /// </summary>
        public static readonly PropertyInfo<int> ColumnSpacingProperty = RegisterProperty<int>(c => c.ColumnSpacing);

        /// <summary>
        /// 查看详情
        /// </summary>
        public static readonly PropertyInfo<bool> UseViewDetailInfoProperty = RegisterProperty<bool>(c => c.UseViewDetailInfo);

        /// <summary>
        /// 鼠标操作行为
        /// </summary>
        public static readonly PropertyInfo<MouseActionTypes> MouseActionTypeProperty = RegisterProperty<MouseActionTypes>(c => c.MouseActionType);

        /// <summary>
        /// 所有项
        /// </summary>
        public static readonly PropertyInfo<UserRightsItemCollection> UserRightsItemsProperty = RegisterProperty<UserRightsItemCollection>(c => c.UserRightsItems);

        /// <summary>
        /// 翻页界面
        /// </summary>
        public static readonly PropertyInfo<string> PageNavigationProperty = RegisterProperty<string>(c => c.PageNavigation);

        /// <summary>
        /// 浏览模式
        /// </summary>
        public static readonly PropertyInfo<BrowseModeData> BrowseModeProperty = RegisterProperty<BrowseModeData>(c => c.BrowseMode);

        #endregion 公共属性

        #region 构造函数

        /// <summary>
        /// Construction goes through CreateAsChild or FetchAsChild so that CSLA runs Child_Create
        /// or Child_Fetch.
        /// </summary>
        private UserRightsNormalPropertyInfo()
        {
            // 禁止直接构造，必须使用静态工厂函数
        }

        #endregion 构造函数

        #region 创建

        /// <summary>
        /// 创建并返回用户权限实体对象
        /// </summary>
        public static UserRightsNormalPropertyInfo CreateAsChild()
        {
            // CreateChild invokes Child_Create, so the result carries all the defaults listed
            // there.
            return DataPortal.CreateChild<UserRightsNormalPropertyInfo>();
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks assigns the defaults without running rules or authorization per
            // property. Both browsing flags start true, so the at-least-one rule is met from the
            // start.
            using (BypassPropertyChecks)
            {
                MouseActionType = MouseActionTypes.Click;
                UseLabel = true;
                UseScrollBar = true;
                UseTouchGesture = true;
                DisplayLanguage = 1;
                ShowTitle = true;
                IsListFontSameAsTitle = true; //标题和列表默认相同
                RowSpacing = 5;
                ColumnSpacing = 5;
                ContentOverflowScrollStep = 5;
                ContentOverflowScrollSpeed = 10;
                ScrollBarWidth = 20;

                // Creating the column collection here also gives it its four default columns.
                UserRightsItems = UserRightsItemCollection.CreateAsChild();

                TableFontCollection = LocalizedFontCollection.CreateAsChild();
                TitleFontCollection = LocalizedFontCollection.CreateAsChild();
                // BrowseMode is built from the DTO defaults rather than from the flat
                // UseScrollBar, UseTouchGesture and ScrollBarWidth values set above.
                BrowseMode = new BrowseModeData(BrowseModeDto.Default());
            }
            // The base call comes after the defaults are set, once all properties hold their
            // starting values.
            base.Child_Create();
        }

        #endregion 创建

        #region 业务规则

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // The browsing rules are added after the base rules, so the base set stays in place.
            AddBrowsingTypesRules();
        }

        private void AddBrowsingTypesRules()
        {
            // Rule bound to UseScrollBarProperty, so it runs whenever that flag changes. Example:
            // with UseTouchGesture false, setting UseScrollBar to false adds the error; setting it
            // back to true clears it.
            var rule = new Lambda(UseScrollBarProperty, c =>
            {
                var target = (UserRightsNormalPropertyInfo)c.Target;
                if (!target.UseScrollBar && !target.UseTouchGesture)
                {
                    c.AddErrorResult(UseScrollBarProperty, "请至少选择一种浏览方式");
                }
            });
            // Marking UseScrollBarProperty as affected makes CSLA refresh that property's
            // broken-rule state after the rule runs.
            rule.AffectedProperties.Add(UseScrollBarProperty);
            BusinessRules.AddRule(rule);

            // The same check is repeated for UseTouchGesture changes, because turning off the
            // gesture alone can also leave both flags false.
            rule = new Lambda(UseTouchGestureProperty, c =>
            {
                var target = (UserRightsNormalPropertyInfo)c.Target;
                if (!target.UseScrollBar && !target.UseTouchGesture)
                {
                    // The error is reported on UseScrollBarProperty whichever flag was changed, so
                    // the message always appears on one property.
                    c.AddErrorResult(UseScrollBarProperty, "请至少选择一种浏览方式");
                }
            });
            rule.AffectedProperties.Add(UseScrollBarProperty);
            BusinessRules.AddRule(rule);
        }

        #endregion 业务规则

        #region 依赖

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // Base relations are kept, and these two are added after them.
            base.InitializeReferenceRelations(referenceRelations);
            //是否使用Label控件用于展示：
            //true：UserRightsItems无效
            //false：UserRightsItems有效，引用了多个表格布局元素
            referenceRelations.Add(new ReferenceRelationInfo(UserRightsItemsProperty, UseLabelProperty));
            //查看接口的详细信息时需要引用画面元素
            referenceRelations.Add(new ReferenceRelationInfo(WindowProperty, ReferenceTypes.HMIWindow));
        }

        #endregion 依赖

        #region 依赖有效性 扩展点

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // When UseLabel is true the column list is reported as not effective. Example:
            // UseLabel true gives false here for UserRightsItems.
            if (property == UserRightsItemsProperty)
            {
                return !UseLabel;
            }
            // Window counts only while the detail view is turned on, matching the HMI window
            // reference added in InitializeReferenceRelations.
            if (property == WindowProperty)
            {
                return UseViewDetailInfo;
            }
            return base.IsPropertyEffective(property);
        }
        #endregion 依赖有效性 扩展点

        #region 查询

        public static UserRightsNormalPropertyInfo FetchAsChild(UserRightsNormalPropertyInfoDto userRightsNormalPropertyInfoDto)
        {
            // FetchChild runs Child_Fetch with the DTO and does not run Child_Create, so
            // properties not set there keep their type defaults.
            return DataPortal.FetchChild<UserRightsNormalPropertyInfo>(userRightsNormalPropertyInfoDto);
        }

        [Obfuscation, UsedImplicitly]
        private void Child_Fetch(UserRightsNormalPropertyInfoDto userRightsNormalPropertyInfoDto)
        {
            // The upgrades below change the caller's DTO object itself, not a copy.
            if (userRightsNormalPropertyInfoDto == null)
                throw new ArgumentNullException("userRightsNormalPropertyInfoDto");

            // The upgrade steps are cumulative and run in order. A Version 0 DTO passes all three:
            // the width becomes 20, then a BrowseMode is built from the flat flags with that width
            // of 20, then its ShowCheckBox is forced off.
            if (userRightsNormalPropertyInfoDto.Version < 1)
            {
                userRightsNormalPropertyInfoDto.ScrollBarWidth = 20;
            }

            // Version 1 and earlier DTOs have no nested BrowseMode, so one is built from the flat
            // scroll-bar, width and touch-gesture fields; touch gesture maps to UseSlidingScreen.
            if (userRightsNormalPropertyInfoDto.Version < 2)
            {
                userRightsNormalPropertyInfoDto.BrowseMode = new BrowseModeDto
                {
                    UseScrollBar = userRightsNormalPropertyInfoDto.UseScrollBar,
                    ScrollBarWidth = userRightsNormalPropertyInfoDto.ScrollBarWidth,
                    UseSlidingScreen = userRightsNormalPropertyInfoDto.UseTouchGesture
                };
            }

            if (userRightsNormalPropertyInfoDto.Version < 3)
            {
                // If BrowseMode is missing, the ?? false check treats it as "no check box", so the
                // null is left alone here.
                if (userRightsNormalPropertyInfoDto.BrowseMode?.ShowCheckBox ?? false)
                {
                    userRightsNormalPropertyInfoDto.BrowseMode.ShowCheckBox = false;
                }
            }

            // UseScrollBar, UseTouchGesture and ScrollBarWidth are not assigned in this block; the
            // browsing settings arrive only through BrowseMode at the end.
            using (BypassPropertyChecks)
            {
                Window = userRightsNormalPropertyInfoDto.Window;
                ShowTitle = userRightsNormalPropertyInfoDto.ShowTitle;
                UseLabel = userRightsNormalPropertyInfoDto.UseLabel;
                IsListFontSameAsTitle = userRightsNormalPropertyInfoDto.IsListFontSameAsTitle;
                // A null font dictionary in the DTO leaves the property unset rather than creating
                // an empty collection.
                if (userRightsNormalPropertyInfoDto.TableFontCollection != null)
                {
                    TableFontCollection = LocalizedFontCollection.FetchAsChild(userRightsNormalPropertyInfoDto.TableFontCollection);
                }

                if (userRightsNormalPropertyInfoDto.TitleFontCollection != null)
                {
                    TitleFontCollection = LocalizedFontCollection.FetchAsChild(userRightsNormalPropertyInfoDto.TitleFontCollection);
                }
                DisplayLanguage = userRightsNormalPropertyInfoDto.DisplayLanguage;
                // Enum values come from their DTO forms through FromDto, and Save applies the
                // matching ToDto.
                ContentOverflowAction = userRightsNormalPropertyInfoDto.ContentOverflowAction.FromDto();
                ContentOverflowScrollStep = userRightsNormalPropertyInfoDto.ContentOverflowScrollStep;
                ContentOverflowScrollSpeed = userRightsNormalPropertyInfoDto.ContentOverflowScrollSpeed;
                RowSpacing = userRightsNormalPropertyInfoDto.RowSpacing;
                ColumnSpacing = userRightsNormalPropertyInfoDto.ColumnSpacing;
                UseViewDetailInfo = userRightsNormalPropertyInfoDto.UseViewDetailInfo;
                MouseActionType = userRightsNormalPropertyInfoDto.MouseActionType.FromDto();
                // With no item list in the DTO, UserRightsItems stays unset, and the four default
                // columns are not added.
                if (userRightsNormalPropertyInfoDto.UserRightsItems != null)
                {
                    UserRightsItems = UserRightsItemCollection.FetchAsChild(userRightsNormalPropertyInfoDto.UserRightsItems);
                }
                PageNavigation = userRightsNormalPropertyInfoDto.PageNavigation;
                // BrowseMode is always rebuilt from the DTO, even when the DTO's BrowseMode is
                // null.
                BrowseMode = new BrowseModeData(userRightsNormalPropertyInfoDto.BrowseMode);
            }
        }

        #endregion 查询

        #region 保存

        /// <summary>
        /// Values are written into a DTO the caller supplies, and existing child containers in it
        /// are reused rather than replaced.
        /// </summary>
        public void Save(UserRightsNormalPropertyInfoDto userRightsNormalPropertyInfoDto)
        {
            if (userRightsNormalPropertyInfoDto == null)
                throw new ArgumentNullException("userRightsNormalPropertyInfoDto");

            userRightsNormalPropertyInfoDto.Window = Window;
            userRightsNormalPropertyInfoDto.ShowTitle = ShowTitle;
            userRightsNormalPropertyInfoDto.UseLabel = UseLabel;
            userRightsNormalPropertyInfoDto.IsListFontSameAsTitle = IsListFontSameAsTitle;
            if (TableFontCollection != null)
            {
                // A new dictionary sized to the font count is created only when the DTO has none;
                // otherwise the collection's own Save writes into the existing one.
                if (userRightsNormalPropertyInfoDto.TableFontCollection == null)
                {
                    userRightsNormalPropertyInfoDto.TableFontCollection = new Dictionary<int, FontInfoDto>(TableFontCollection.Count);
                }

                TableFontCollection.Save(userRightsNormalPropertyInfoDto.TableFontCollection);
            }
            if (TitleFontCollection != null)
            {
                if (userRightsNormalPropertyInfoDto.TitleFontCollection == null)
                {
                    userRightsNormalPropertyInfoDto.TitleFontCollection = new Dictionary<int, FontInfoDto>(TitleFontCollection.Count);
                }

                TitleFontCollection.Save(userRightsNormalPropertyInfoDto.TitleFontCollection);
            }
            userRightsNormalPropertyInfoDto.DisplayLanguage = DisplayLanguage;
            userRightsNormalPropertyInfoDto.ContentOverflowAction = ContentOverflowAction.ToDto();
            userRightsNormalPropertyInfoDto.ContentOverflowScrollStep = ContentOverflowScrollStep;
            userRightsNormalPropertyInfoDto.ContentOverflowScrollSpeed = ContentOverflowScrollSpeed;
            userRightsNormalPropertyInfoDto.RowSpacing = RowSpacing;
            userRightsNormalPropertyInfoDto.ColumnSpacing = ColumnSpacing;
            userRightsNormalPropertyInfoDto.UseViewDetailInfo = UseViewDetailInfo;
            userRightsNormalPropertyInfoDto.MouseActionType = MouseActionType.ToDto();
            // UserRightsItemCollection.Save appends to the list, so any DTOs already in a reused
            // list stay ahead of the saved items.
            if (UserRightsItems != null)
            {
                if (userRightsNormalPropertyInfoDto.UserRightsItems == null)
                {
                    userRightsNormalPropertyInfoDto.UserRightsItems = new List<UserRightsItemDto>(UserRightsItems.Count);
                }

                UserRightsItems.Save(userRightsNormalPropertyInfoDto.UserRightsItems);
            }
            userRightsNormalPropertyInfoDto.PageNavigation = PageNavigation;
            // When BrowseMode is null, the DTO's BrowseMode is left as it was.
            if (BrowseMode != null)
            {
                if (userRightsNormalPropertyInfoDto.BrowseMode == null)
                {
                    userRightsNormalPropertyInfoDto.BrowseMode = new BrowseModeDto();
                }
                userRightsNormalPropertyInfoDto.BrowseMode = BrowseMode.SaveTo();
            }
            // Stamping version 3 means the next Child_Fetch of this DTO skips all three upgrade
            // steps.
            userRightsNormalPropertyInfoDto.Version = 3;
        }

        #endregion 保存
    }
}
