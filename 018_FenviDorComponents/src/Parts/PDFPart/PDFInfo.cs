/*
 * Models a PDF component on a design canvas as a CSLA child object with three child objects:
 * normal settings, display settings (which hold the position), and dynamic graph settings.
 * Child_Create builds all three with a 500×360 default size. Child_Fetch rebuilds them from the
 * sections present in a PDFInfoDto, and Save writes each one back into that DTO.
 * AddUiPropertiesRelation pairs five position fields with WPF width, height, Canvas left/top and
 * the design-time lock flag. SetUIPropertyValue and GetUIPropertyValue serve those five pairs
 * straight from DisplaySettings.Position and hand every other relation to the base class.
 */
using System;
using System.Xml.Linq;
using Csla;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.PDF;
using FenviDor.Services.Fs;

using FenviDor.Hmi.Components.Graphicses.DynamicGraph;

using DisplaySettingsWithCondition=FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;

namespace FenviDor.Components.Parts.PDFPart
{
    [Serializable]
    [ResourceKey("HMI_Component_PDF")]
    public class PDFInfo : ComponentBase<PDFInfo>,IPDFModel
    {
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.PDF; }
        }

        /// <summary>
        /// Registering this as a Child relationship lets CSLA treat NormalInfo as part of this
        /// object's graph rather than as a plain value.
        /// </summary>
        public static readonly PropertyInfo<PDFNormalInfo> NormalInfoProperty = RegisterProperty<PDFNormalInfo>(c => c.NormalInfo, RelationshipTypes.Child);

        [NotNull]
        public PDFNormalInfo NormalInfo
        {
            get { return GetProperty(NormalInfoProperty); }
            // The setter is private, so only the data access methods swap the child object; other
            // code edits the existing instance in place.
            private set { SetProperty(NormalInfoProperty, value); }
        }

        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty = RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

        [NotNull]
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty = RegisterProperty<DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);

        [NotNull]
        public DynamicGraphInfo DynamicGraphInfo
        {
            get { return GetProperty(DynamicGraphInfoProperty); }
            private set { SetProperty(DynamicGraphInfoProperty, value); }
        }

        /// <summary>
        /// Position is not stored separately, so any change made through it or through
        /// SetUIPropertyValue lands in the same DisplaySettings.Position object.
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            get { return DisplaySettings.Position; }
        }

        public override Type ViewType
        {
            get { return typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.PDF); }
        }

        /// <summary>
        /// These explicit interface members expose the same three child instances through the
        /// IPDFModel interface types.
        /// </summary>
        IPDFNormalModel IPDFModel.NormalInfo
        {
            get { return NormalInfo; }
        }

        DisplaySettingsWithCondition.IDisplaySettingsWithConditionModel IPDFModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        IDynamicGraphModel IPDFModel.DynamicGraphInfo
        {
            get { return DynamicGraphInfo; }
        }

        #region Data Access

        /// <summary>
        /// The private constructor forces creation through DataPortal, which then calls
        /// Child_Create or Child_Fetch.
        /// </summary>
        private PDFInfo()
        { }

        public static PDFInfo CreateAsChild(int componentId)
        {
            return DataPortal.CreateChild<PDFInfo>(componentId);
        }

        /// <summary>
        /// Inside BypassPropertyChecks the setters run without CSLA's usual property checks. The
        /// base Child_Create runs last, after all three children exist.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // The 500×360 size passed here is repeated in the Position values below, so change
                // both together.
                NormalInfo = PDFNormalInfo.CreateAsChild(500, 360);
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
                DisplaySettings.Position.Width = 500;
                DisplaySettings.Position.Height = 360;
                DynamicGraphInfo = DynamicGraphInfo.CreateAsChild();
                // Tags the dynamic graph settings with the PDF component type.
                DynamicGraphInfo.ComponentType = ComponentType.PDF;
            }
            base.Child_Create();
        }

        public static PDFInfo FetchAsChild(PDFInfoDto canvasComponentInfoDto)
        {
            return DataPortal.FetchChild<PDFInfo>(canvasComponentInfoDto);
        }

        [System.Reflection.Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(PDFInfoDto pdfInfoDto)
        {
            if (pdfInfoDto == null)
                throw new ArgumentNullException("pdfInfoDto");

            using (BypassPropertyChecks)
            {
                // Each child is replaced only when the DTO carries that section; a null section is
                // skipped by this method.
                if (pdfInfoDto.DisplaySettings != null)
                {
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(pdfInfoDto.DisplaySettings, false);
                }
                if (pdfInfoDto.NormalInfo != null)
                {
                    NormalInfo = PDFNormalInfo.FetchAsChild(pdfInfoDto.NormalInfo);
                }
                if (pdfInfoDto.DynamicGraphInfo != null)
                {
                    DynamicGraphInfo = DynamicGraphInfo.FetchAsChild(pdfInfoDto.DynamicGraphInfo);
                }
            }

            // Base fetch runs after the children are loaded, mirroring the order in Child_Create.
            base.Child_Fetch(pdfInfoDto);
        }

        /// <summary>
        /// Mutates and returns the same DTO instance that was passed in. Each missing section is
        /// first filled with an empty DTO so that every child always has a target to write into.
        /// </summary>
        public PDFInfoDto Save(PDFInfoDto pdfInfoDto)
        {
            if (pdfInfoDto == null)
                throw new ArgumentNullException("pdfInfoDto");

            if (pdfInfoDto.DisplaySettings == null)
            {
                pdfInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
            }
            DisplaySettings.Save(pdfInfoDto.DisplaySettings);

            if (pdfInfoDto.NormalInfo == null)
            {
                pdfInfoDto.NormalInfo = new PDFNormalInfoDto();
            }
            NormalInfo.Save(pdfInfoDto.NormalInfo);

            if (pdfInfoDto.DynamicGraphInfo == null)
            {
                pdfInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
            }
            DynamicGraphInfo.Save(pdfInfoDto.DynamicGraphInfo);

            // Base fields are written after the three child sections.
            base.Save(pdfInfoDto);

            return pdfInfoDto;
        }

        /// <summary>
        /// The element name comes from ViewType.Name, so the root node is named PDF, and both
        /// namespaces are declared on it.
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            return new XElement(XNamespace.Get(@"http://schemas.torvoto.com/xaml/presentation") + ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", @"http://schemas.torvoto.com/xaml/presentation"),
                new XAttribute("xmlns", @"http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                );
        }

        protected override void AddUiPropertiesRelation(System.Collections.ObjectModel.Collection<UIPropertyRelation> relations)
        {
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, System.Windows.FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, System.Windows.FrameworkElement.HeightProperty));
            // X, Y and IsLocked pass a third argument of true; width and height use the
            // two-argument form.
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, System.Windows.Controls.Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, System.Windows.Controls.Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));
            base.AddUiPropertiesRelation(relations);
        }

        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // The value goes through ToString before parsing, so a boxed double and a numeric
            // string are both accepted. For example, a boxed 500.0 becomes "500" and then 500.
            // double.Parse uses the current culture, and text that is not a number throws
            // FormatException. Each branch returns early so the base class never sees these five
            // relations.
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                DisplaySettings.Position.Width = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                DisplaySettings.Position.Height = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                DisplaySettings.Position.X = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                DisplaySettings.Position.Y = double.Parse(value.ToString());
                return;
            }
            // The lock relation is matched on its UI property rather than its model property, the
            // same test used in GetUIPropertyValue and GetXamlAttributeName.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                DisplaySettings.Position.IsLocked = bool.Parse(value.ToString());
                return;
            }

            base.SetUIPropertyValue(relation, value);
        }

        /// <summary>
        /// Returns the raw double or bool from Position; any other relation is resolved by the base
        /// class.
        /// </summary>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
                return DisplaySettings.Position.Width;
            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
                return DisplaySettings.Position.Height;
            if (relation.ModelProperty == GraphicsPosition.XProperty)
                return DisplaySettings.Position.X;
            if (relation.ModelProperty == GraphicsPosition.YProperty)
                return DisplaySettings.Position.Y;
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
                return DisplaySettings.Position.IsLocked;

            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// Only the lock attribute is moved into the designer XAML namespace by prefixing the base
        /// name; every other attribute keeps the base name unchanged.
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get(@"http://schemas.torvoto.com/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }
            return base.GetXamlAttributeName(relation);
        }

        protected override void UpdateIconKeyCore()
        {
            IconKey = @"Icon.FenviDor.PDF";
        }

        /// <summary>
        /// 更新显示名称
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            var displayName = new System.Text.StringBuilder();
            // When the dynamic graph is on, the localized resource text is prepended with no
            // separator; otherwise the display name is just ComponentNameWithId.
            if (DynamicGraphInfo.UseDynamicGraph)
            {//动态生成图标题前缀
                displayName.AppendFormat(StringParser.Parse("${res:HMI_Components_DynamicGraph}"));
            }
            displayName.Append(ComponentNameWithId);
            DisplayName = displayName.ToString();
        }

        #endregion

    }
}
