/*
 * Models a QR/bar code part for the HMI graphics designer as a CSLA child object that owns three
 * child objects: code settings, display settings with position, and dynamic graph settings. New
 * parts are built by CreateAsChild, which fills in defaults. Stored parts are rebuilt by
 * FetchAsChild from a DTO, and Save writes the same three children back and stamps version 1.
 * While the part is referenced in a project, handlers on the position and on the code settings
 * keep width and height equal, except for bar codes. The designer reads and writes size, location
 * and lock state through UI property relations, and the view XAML root and the lock attribute
 * share one custom namespace.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using System.Windows;
using System.Xml.Linq;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesign;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi;
using System.Windows.Controls;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.QRCodePart;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Parts.QRCodePart
{
    [Serializable]
    [ResourceKey("HMI_Component_CodeTypes")]
    public class QRCodeInfo : ComponentBase<QRCodeInfo>, IQRCodeModel
    {
        /// <summary>
        /// Used for three things: the namespace of the view's root element, the namespace declared
        /// under the fsSharps prefix, and the namespace of the lock attribute.
        /// </summary>
        private const string PresentationNamespaceName = "http://schemas.hmobrafener.example/xaml/presentation";

        #region property

        /// <summary>
        /// CSLA-managed child holding the code settings. The private setter means it is only
        /// replaced during create or fetch.
        /// </summary>
        [NotNull]
        public QRCodeNormalInfo NormalInfo
        {
            get { return GetProperty(NormalInfoProperty); }
            private set { SetProperty(NormalInfoProperty, value); }
        }

        /// <summary>
        /// Owns Position, which the Position override below returns, so every size edit lands on
        /// the object the square-keeping handler watches.
        /// </summary>
        [NotNull]
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        [NotNull]
        public DynamicGraphInfo DynamicGraphInfo
        {
            get { return GetProperty(DynamicGraphInfoProperty); }
            private set { SetProperty(DynamicGraphInfoProperty, value); }
        }

        #endregion

        #region function

        /// <summary>
        /// Private so that instances only come from the data portal factories CreateAsChild and
        /// FetchAsChild.
        /// </summary>
        private QRCodeInfo()
        {
        }

        public static new QRCodeInfo CreateAsChild(int componentId)
        {
            return DataPortal.CreateChild<QRCodeInfo>(componentId);
        }

        /// <summary>
        /// Builds the default child objects for a brand-new part.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // Inside BypassPropertyChecks the defaults are assigned without running this
                // object's property rules or notifications.
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
                IconKey = "Icon.FenviDor.QRCode";
                NormalInfo = QRCodeNormalInfo.CreateAsChild();
                // Size limits run from 50 to 1000 on both axes, with a square 100 by 100 default.
                // The square-keeping handlers are not attached yet, so setting Width and then
                // Height here does not trigger them.
                DisplaySettings.Position.MaxWidth = 1000;
                DisplaySettings.Position.MaxHeight = 1000;
                DisplaySettings.Position.MinWidth = 50;
                DisplaySettings.Position.MinHeight = 50;
                DisplaySettings.Position.Width = 100;
                DisplaySettings.Position.Height = 100;
                DynamicGraphInfo = DynamicGraphInfo.CreateAsChild();
                // Tags the dynamic graph settings as belonging to a QR code component.
                DynamicGraphInfo.ComponentType = ComponentType.QRCode;
            }

            // Called last, so the base logic sees fully built children.
            base.Child_Create();
        }

        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            // Subscriptions start only when the part joins a project, and OnUnReferenced removes
            // exactly these two.
            DisplaySettings.Position.PropertyChanged += Position_PropertyChanged;
            NormalInfo.PropertyChanged += NormalInfo_PropertyChanged;
        }

        private void NormalInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Fires only when the code type becomes QRCode. Example: a bar code sized 200 by 80
            // switched to QRCode gets Width 80, giving 80 by 80. The Width event that follows
            // finds equal sizes and stops.
            if (e.PropertyName == QRCodeNormalInfo.CodeTypeProperty.Name &&
                NormalInfo.CodeType == CodeType.QRCode)
            {
                DisplaySettings.Position.Width = DisplaySettings.Position.Height;
            }
        }

        private void Position_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Width")
            {
                // A bar code is exempt from the square rule, so width and height may differ for it.
                if (NormalInfo.CodeType == CodeType.BarCode)
                {
                    return;
                }

                // For every code type except BarCode the part is kept square: a width change
                // copies into height. Setting Height raises this handler again with "Height", but
                // the sizes then match, so the guard stops the recursion. Example: Width 100 to
                // 150 gives Height 150, then the Height event sees 150 - 150 = 0 and does nothing.
                if (
                    Math.Abs(
                        DisplaySettings.Position.Width - DisplaySettings.Position.Height) > 0
                )
                {
                    DisplaySettings.Position.Height = DisplaySettings.Position.Width;
                }
            }
            else if (e.PropertyName == "Height")
            {
                if (NormalInfo.CodeType == CodeType.BarCode)
                {
                    return;
                }

                // Mirror of the Width branch. Example: Height 100 to 60 sets Width to 60, and the
                // resulting Width event sees no difference and returns.
                if (
                    Math.Abs(
                        DisplaySettings.Position.Width - DisplaySettings.Position.Height) > 0
                )
                {
                    DisplaySettings.Position.Width = DisplaySettings.Position.Height;
                }
            }
        }

        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();
            // Detaches the same handlers attached in OnReferenced, so a part removed from the
            // project no longer reshapes itself.
            DisplaySettings.Position.PropertyChanged -= Position_PropertyChanged;
            NormalInfo.PropertyChanged -= NormalInfo_PropertyChanged;
        }

        #endregion

        #region Data Access

        public static QRCodeInfo FetchAsChild(QRCodeInfoDto qrCodeInfoDto)
        {
            return DataPortal.FetchChild<QRCodeInfo>(qrCodeInfoDto);
        }

        [System.Reflection.Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(QRCodeInfoDto qrCodeInfoDto)
        {
            // The DTO is mandatory, and the null check runs before its Version is read.
            if (qrCodeInfoDto == null)
            {
                throw new ArgumentNullException("qrCodeInfoDto");
            }

            // DTOs older than version 1 carry no dynamic graph data. They get a default one with a
            // word control address and the QR code component type, so the fetch below always has
            // one to read.
            if (qrCodeInfoDto.Version < 1)
            {
                qrCodeInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto()
                {
                    ControlAddress = AddressInfoDto.GetWordAddress(),
                    ComponentType = ComponentTypeDto.QRCode,
                };
            }

            using (BypassPropertyChecks)
            {
                // Each child is fetched only when the DTO supplies it. A missing section leaves
                // that property unassigned by this method.
                if (qrCodeInfoDto.DisplaySettings != null)
                {
                    this.DisplaySettings = DisplaySettingsWithConditionModelInfo
                        .FetchAsChild(qrCodeInfoDto.DisplaySettings, false);
                }

                if (qrCodeInfoDto.NormalInfo != null)
                {
                    this.NormalInfo = QRCodeNormalInfo.FetchAsChild(qrCodeInfoDto.NormalInfo);
                }

                if (qrCodeInfoDto.DynamicGraphInfo != null)
                {
                    this.DynamicGraphInfo =
                        DynamicGraphInfo.FetchAsChild(qrCodeInfoDto.DynamicGraphInfo);
                }
            }

            // Base fields are read after the children, and from the same DTO.
            base.Child_Fetch(qrCodeInfoDto);
        }

        [NotNull]
        public QRCodeInfoDto Save(QRCodeInfoDto qrCodeInfoDto)
        {
            if (qrCodeInfoDto == null)
            {
                throw new ArgumentNullException("qrCodeInfoDto");
            }

            // Missing DTO sections are created before each child saves into them, so the caller
            // may pass an empty DTO.
            if (qrCodeInfoDto.DisplaySettings == null)
            {
                qrCodeInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
            }

            DisplaySettings.Save(qrCodeInfoDto.DisplaySettings);

            if (qrCodeInfoDto.NormalInfo == null)
            {
                qrCodeInfoDto.NormalInfo = new QRCodeNormalInfoDto();
            }

            NormalInfo.Save(qrCodeInfoDto.NormalInfo);

            if (qrCodeInfoDto.DynamicGraphInfo == null)
            {
                qrCodeInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
            }

            DynamicGraphInfo.Save(qrCodeInfoDto.DynamicGraphInfo);
            // Marks the output as current, so a later fetch skips the old-version default in
            // Child_Fetch.
            qrCodeInfoDto.Version = 1;

            base.Save(qrCodeInfoDto);

            // Returns the same DTO instance it was given, now filled.
            return qrCodeInfoDto;
        }
        #endregion

        #region Component

        /// <summary>
        /// Root element named after the view type in the custom namespace. It declares that
        /// namespace under the fsSharps prefix and makes the WPF presentation namespace the
        /// default.
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            return new XElement(
                XNamespace.Get(PresentationNamespaceName) + ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps",
                               PresentationNamespaceName),
                new XAttribute("xmlns",
                               "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        protected override void AddUiPropertiesRelation(
            Collection<UIPropertyRelation> relations)
        {
            // Width and height map straight to the element's size. X and Y map to the Canvas left
            // and top offsets, and the lock flag maps to the designer's IsLocked property.
            relations.Add(new UIPropertyRelation(
                              GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(
                              GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(
                              GraphicsPosition.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(
                              GraphicsPosition.YProperty, Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(
                              GraphicsPosition.IsLockedProperty, DesignTimeProperties.IsLockedProperty,
                              true));
            // Base relations are added after these five.
            base.AddUiPropertiesRelation(relations);
        }

        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // The first four cases match on the model property and convert the value through its
            // string form. A width or height set here goes through Position, so the square rule
            // still applies to designer resizes.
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

            // The lock case matches on the UI property instead, mirroring GetUIPropertyValue and
            // GetXamlAttributeName.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                DisplaySettings.Position.IsLocked = bool.Parse(value.ToString());
                return;
            }

            // Any relation not matched above is handled by the base class.
            base.SetUIPropertyValue(relation, value);
        }

        /// <summary>
        /// Reads the same five values SetUIPropertyValue writes, checked in the same order.
        /// </summary>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                return DisplaySettings.Position.Width;
            }

            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                return DisplaySettings.Position.Height;
            }

            if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                return DisplaySettings.Position.X;
            }

            if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                return DisplaySettings.Position.Y;
            }

            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return DisplaySettings.Position.IsLocked;
            }

            return base.GetUIPropertyValue(relation);
        }

        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            // The lock attribute is moved into the custom namespace, matching the prefix declared
            // in GetViewXamlNode. Every other attribute keeps the base name.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get(PresentationNamespaceName) +
                       base.GetXamlAttributeName(relation).ToString();
            }

            return base.GetXamlAttributeName(relation);
        }

        protected override void UpdateIconKeyCore()
        {
            // Same key as the one assigned in Child_Create, so the icon does not vary with state.
            IconKey = "Icon.FenviDor.QRCode";
        }

        public override GraphicType GraphicType
        {
            get { return GraphicTypes.QRCode; }
        }

        /// <summary>
        /// Exposes the display settings' position object itself rather than a separate copy of it.
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            get { return DisplaySettings.Position; }
        }

        public override Type ViewType
        {
            get { return typeof(QRCode); }
        }

        /// <summary>
        /// These explicit implementations hand out the concrete children through the model
        /// interfaces that IQRCodeModel declares.
        /// </summary>
        IQRCodeNormalModel IQRCodeModel.NormalInfo
        {
            get { return NormalInfo; }
        }

        IDisplaySettingsWithConditionModel IQRCodeModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        IDynamicGraphModel IQRCodeModel.DynamicGraphInfo
        {
            get { return DynamicGraphInfo; }
        }

        protected override void UpdateDisplayNameCore()
        {
            var stringBuilder=new System.Text.StringBuilder();
            // The parsed dynamic graph resource text is prepended only when a dynamic graph is in
            // use. It is followed directly by the name with id, with no separator added.
            if(DynamicGraphInfo.UseDynamicGraph)
            {
                stringBuilder.AppendFormat(StringParser.Parse("${res:HMI_Components_DynamicGraph}"));
            }
            stringBuilder.Append(ComponentNameWithId);
            DisplayName = stringBuilder.ToString();
        }
        #endregion

        /// <summary>
        /// All three properties are registered as CSLA child relationships, so the framework treats
        /// these objects as owned children of this part.
        /// </summary>
        public static readonly PropertyInfo<QRCodeNormalInfo> NormalInfoProperty =
            RegisterProperty<QRCodeNormalInfo>(c => c.NormalInfo, RelationshipTypes.Child);

        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo>
            DisplaySettingsProperty =
                RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings,
                                                                        RelationshipTypes.Child);

        public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty =
            RegisterProperty<DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);
    }
}
