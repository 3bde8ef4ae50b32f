/*
 * Holds the designer model for an operation-log display component as a CSLA child object that owns
 * four child objects: normal settings, table drawing, conditional display settings and query
 * settings. CreateAsChild leads to Child_Create, which fills every child with defaults, and
 * FetchAsChild leads to Child_Fetch, which rebuilds the children from the sections of an
 * OperateLogInfoDto. Save writes the children back into a DTO, creating any missing section. The
 * component's position lives inside DisplaySettings, and the UI relation methods copy width,
 * height, X, Y and the lock flag between that position and the WPF view. The XAML methods place
 * the view element and the lock attribute in the component's own namespace.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Csla;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Components.Parts.OperateLogPart
{
    /// <summary>
    /// 操作日志显示
    /// </summary>
    [Serializable]
    [ResourceKey("操作日志显示")]
    public class OperateLogInfo : ComponentBase<OperateLogInfo>, IOperateLogModel
    {
        /// <summary>
        /// The graphic kind is fixed to GraphicTypes.OperateLog and does not depend on any state of
        /// the object.
        /// </summary>
        public override GraphicType GraphicType { get { return GraphicTypes.OperateLog; } }

        #region 属性

        /// <summary>
        /// 操作日志普通属性信息
        /// </summary>
        public static readonly PropertyInfo<OperateLogNormalInfo> OperateLogNormalInfoProperty = RegisterProperty<OperateLogNormalInfo>(c => c.OperateLogNormalInfo, RelationshipTypes.Child);

        /// <summary>
        /// 操作日志普通属性
        /// </summary>
        public OperateLogNormalInfo OperateLogNormalInfo
        {
            get { return GetProperty(OperateLogNormalInfoProperty); }
            // The setter is private, so this child is replaced only inside this class, during
            // create or fetch.
            private set { SetProperty(OperateLogNormalInfoProperty, value); }
        }

        /// <summary>
        /// 表格画图子对象
        /// </summary>
        public static readonly PropertyInfo<TableDrawingInfo> TableDrawingInfoProperty = RegisterProperty<TableDrawingInfo>(c => c.TableDrawingInfo, RelationshipTypes.Child);
        /// <summary>
        /// 表格画图子对象
        /// </summary>
        public TableDrawingInfo TableDrawingInfo
        {
            get { return GetProperty(TableDrawingInfoProperty); }
            private set { SetProperty(TableDrawingInfoProperty, value); }
        }

        /// <summary>
        /// 显示有条件属性
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty = RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);
        /// <summary>
        /// 显示有条件属性
        /// </summary>
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        /// <summary>
        /// 操作日志查询属性信息
        /// </summary>
        public static readonly PropertyInfo<OperateLogQueryInfo> OperateLogQueryProperty = RegisterProperty<OperateLogQueryInfo>(c => c.OperateLogQuery, RelationshipTypes.Child);
        /// <summary>
        /// 操作日志查询属性
        /// </summary>
        public OperateLogQueryInfo OperateLogQuery
        {
            get { return GetProperty(OperateLogQueryProperty); }
            private set { SetProperty(OperateLogQueryProperty, value); }
        }
        #endregion

        #region 创建及重建

        /// <summary>
        /// 创建OperateLogInfo对象
        /// </summary>
        /// <param name="componentId">组件Id</param>
        /// <returns>OperateLogInfo对象</returns>
        public static OperateLogInfo CreateAsChild(int componentId)
        {
            // The CSLA data portal builds a new child instance and runs its child-create logic;
            // componentId is passed through as the criteria.
            return DataPortal.CreateChild<OperateLogInfo>(componentId);
        }
        /// <summary>
        /// 创建
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the defaults be assigned without CSLA authorization and
            // rule checks running on each setter.
            using (BypassPropertyChecks)
            {
                // Every child is created here, so a newly created component never has a null
                // child.
                OperateLogNormalInfo = Parts.OperateLogPart.OperateLogNormalInfo.CreateAsChild();
                TableDrawingInfo = Parts.TableDrawingInfo.CreateAsChild();
                // This must follow the previous line, because it sets a property on the table
                // child that was just created.
                TableDrawingInfo.TitleBackgroundColor = "White";
                // Child_Fetch passes the same false flag, so both paths build the display settings
                // the same way.
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
                OperateLogQuery = OperateLogQueryInfo.CreateAsChild();
                IconKey = "Icon.FenviDor.OperateLog";
            }
            // The base create runs only after the children and icon key are set, so the base logic
            // sees a fully populated object.
            base.Child_Create();
        }
        /// <summary>
        /// 重新创建OperateLogInfo对象
        /// </summary>
        /// <param name="operateLogInfoDto">操作日志数据传递对象</param>
        /// <returns>OperateLogInfo对象</returns>
        public static OperateLogInfo FetchAsChild(OperateLogInfoDto operateLogInfoDto)
        {
            // This rebuilds an existing component from saved data through the data portal, which
            // leads to Child_Fetch.
            return DataPortal.FetchChild<OperateLogInfo>(operateLogInfoDto);
        }

        /// <summary>
        /// 重新创建
        /// </summary>
        /// <param name="operateLogInfoDto">OperateLogInfoDto对象</param>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(OperateLogInfoDto operateLogInfoDto)
        {
            // A null DTO is rejected before any child is assigned, so a failed fetch leaves no
            // half-filled object.
            if (operateLogInfoDto == null)
                throw new ArgumentNullException("operateLogInfoDto");
            using (BypassPropertyChecks)
            {
                // Each child is rebuilt only if its DTO section is present; a missing section
                // leaves that property null. Position and the UI property methods dereference
                // DisplaySettings, so they need that section to be present.
                if (operateLogInfoDto.OperateLogNormalInfo != null)
                {
                    OperateLogNormalInfo = Parts.OperateLogPart.OperateLogNormalInfo.FetchAsChild(
                        operateLogInfoDto.OperateLogNormalInfo);
                }
                if (operateLogInfoDto.TableDrawingInfo != null)
                {
                    TableDrawingInfo = Parts.TableDrawingInfo.FetchAsChild(operateLogInfoDto.TableDrawingInfo);
                }
                if (operateLogInfoDto.DisplaySettings != null)
                {
                    // This uses the same false flag as Child_Create.
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(operateLogInfoDto.DisplaySettings, false);
                }
                if (operateLogInfoDto.OperateLogQuery != null)
                {
                    OperateLogQuery = OperateLogQueryInfo.FetchAsChild(operateLogInfoDto.OperateLogQuery);
                }
            }
            // Inherited fields are read from the DTO after the children are restored.
            base.Child_Fetch(operateLogInfoDto);
        }

        #endregion
    
        #region 保存
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="operateLogInfoDto">操作日志数据传递对象</param>
        /// <returns>操作日志数据传递对象</returns>
        public OperateLogInfoDto Save(OperateLogInfoDto operateLogInfoDto)
        {
            // Save fills the caller's DTO in place and returns that same instance, so an empty DTO
            // can be passed in.
            if (operateLogInfoDto == null)
                throw new ArgumentNullException("operateLogInfoDto");
            // A null child is skipped, and its DTO section is left as it was, possibly null.
            if (OperateLogNormalInfo != null)
            {
                // A missing section is created only when there is a child to write into it; an
                // existing section is passed on and overwritten by the child's Save.
                if (operateLogInfoDto.OperateLogNormalInfo == null)
                    operateLogInfoDto.OperateLogNormalInfo = new OperateLogNormalInfoDto();
                OperateLogNormalInfo.Save(operateLogInfoDto.OperateLogNormalInfo);
            }
            if (TableDrawingInfo != null)
            {
                if (operateLogInfoDto.TableDrawingInfo == null)
                    operateLogInfoDto.TableDrawingInfo = new TableDrawingInfoDto();
                TableDrawingInfo.Save(operateLogInfoDto.TableDrawingInfo);
            }
            if (DisplaySettings != null)
            {
                if (operateLogInfoDto.DisplaySettings == null)
                    operateLogInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                DisplaySettings.Save(operateLogInfoDto.DisplaySettings);
            }
            if (OperateLogQuery != null)
            {
                if (operateLogInfoDto.OperateLogQuery == null)
                    operateLogInfoDto.OperateLogQuery = new OperateLogQueryInfoDto();
                OperateLogQuery.Save(operateLogInfoDto.OperateLogQuery);
            }
            // Inherited fields are written after all child sections.
            base.Save(operateLogInfoDto);
            // This is the same object that was passed in, not a copy.
            return operateLogInfoDto;
        }
        #endregion

        /// <summary>
        /// Position is not stored separately; it always reads through DisplaySettings.
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            get {return  DisplaySettings.Position;}
        }

        /// <summary>
        /// The view control type; its Name also becomes the root element name in GetViewXamlNode.
        /// </summary>
        public override Type ViewType { get { return typeof(OperateLog);} }

        #region IModel members

        /// <summary>
        /// Explicit interface members expose the children through their model interfaces, while the
        /// public properties keep the concrete CSLA types for editing and saving.
        /// </summary>
        IOperateLogNormalModel IOperateLogModel.OperateLogNormalInfo
        {
            get { return OperateLogNormalInfo; }
        }

        IDisplaySettingsWithConditionModel IOperateLogModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        IOperateLogQueryModel IOperateLogModel.OperateLogQuery
        {
            get { return OperateLogQuery; }
        }
        #endregion

        #region IUIRelationConfigurator
        /// <summary>
        /// Each relation pairs a GraphicsPosition model property with a WPF dependency property,
        /// and SetUIPropertyValue and GetUIPropertyValue route on these same pairs.
        /// </summary>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty));
            // X, Y and IsLocked pass true as a third argument, while Width and Height do not.
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, Canvas.TopProperty, true));
            // The lock flag maps to a designer-time attached property rather than to a normal
            // framework property.
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));
            // The base relations are added after this class's own relations.
            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// Every incoming value is converted with ToString and then parsed. For example, a double
        /// 120.5 or the string "120.5" both set Width to 120.5, while a non-numeric string throws
        /// FormatException. double.Parse uses the current culture.
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // The geometry branches match on ModelProperty, but the lock branch matches on
            // UIProperty. Any other relation goes to the base implementation.
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                // ReSharper disable PossibleNullReferenceException
                DisplaySettings.Position.Width = double.Parse(value.ToString());
                // ReSharper restore PossibleNullReferenceException
            }
            else if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                // ReSharper disable PossibleNullReferenceException
                DisplaySettings.Position.Height = double.Parse(value.ToString());
                // ReSharper restore PossibleNullReferenceException
            }
            else if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                // ReSharper disable PossibleNullReferenceException
                DisplaySettings.Position.X = double.Parse(value.ToString());
                // ReSharper restore PossibleNullReferenceException
            }
            else if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                // ReSharper disable PossibleNullReferenceException
                DisplaySettings.Position.Y = double.Parse(value.ToString());
                // ReSharper restore PossibleNullReferenceException
            }
            else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                // ReSharper disable PossibleNullReferenceException
                DisplaySettings.Position.IsLocked = bool.Parse(value.ToString());
                // ReSharper restore PossibleNullReferenceException
            }
            else
                base.SetUIPropertyValue(relation, value);
        }

        /// <summary>
        /// Position values come back boxed as double or bool, and unmatched relations go to the
        /// base implementation.
        /// </summary>
        [NotNull]
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // The checks run in the same order as in SetUIPropertyValue, so a relation reads the
            // same position field it writes.
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                // ReSharper disable PossibleNullReferenceException
                return DisplaySettings.Position.Width;
                // ReSharper restore PossibleNullReferenceException
            }
            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                // ReSharper disable PossibleNullReferenceException
                return DisplaySettings.Position.Height;
                // ReSharper restore PossibleNullReferenceException
            }
            if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                // ReSharper disable PossibleNullReferenceException
                return DisplaySettings.Position.X;
                // ReSharper restore PossibleNullReferenceException
            }
            if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                // ReSharper disable PossibleNullReferenceException
                return DisplaySettings.Position.Y;
                // ReSharper restore PossibleNullReferenceException
            }
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                // ReSharper disable PossibleNullReferenceException
                return DisplaySettings.Position.IsLocked;
                // ReSharper restore PossibleNullReferenceException
            }
            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// The root element is named after the view type in the component's custom namespace. That
        /// namespace is bound to the fsSharps prefix, and the default xmlns is the standard WPF
        /// presentation namespace, so unprefixed attributes resolve against WPF.
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            return new XElement(XNamespace.Get("http://schemas.studio.example/xaml/presentation") + ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.studio.example/xaml/presentation"), new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                );
        }

        /// <summary>
        /// Only the lock attribute is moved into the custom namespace, keeping the local name the
        /// base method produces, so it serializes with the fsSharps prefix declared on the root.
        /// Every other attribute keeps the base name unchanged.
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
                return XNamespace.Get("http://schemas.studio.example/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            return base.GetXamlAttributeName(relation);
        }

        #endregion
    }
}
