/*
 * Represents a VNC client component of the graphics designer as a CSLA child object with two child
 * parts. The normal settings hold a start bit address plus an IP, port and password, each of which
 * is a constant or an address. The display settings hold the component's position. CreateAsChild
 * fills defaults, FetchAsChild loads a VNCClientDto, and Save writes both parts into a DTO before
 * the base class saves its own data. For the designer, width, height, X, Y and lock state map
 * between the model's Position and WPF properties in both directions, and the view is emitted as a
 * bare XAML element.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Csla;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.VNCClientPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.VNCClientPart;
using FenviDor.Hmi.Services;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Hmi.Reference;

namespace FenviDor.Components.Parts.VNCClientPart
{
    [Serializable]
    [ResourceKey("HMI_Component_VNCClient")]
    public class VNCClientInfo : ComponentBase<VNCClientInfo>, IVNCClientModel
    {
        #region 属性

        /// <summary>
        /// Registered as a Child relationship, so the normal settings take part in this object's
        /// CSLA graph.
        /// </summary>
        public static readonly PropertyInfo<VNCClientNormalData> NormalSettingsProperty = RegisterProperty<VNCClientNormalData>(c => c.NormalSettings, RelationshipTypes.Child);

        /// <summary>
        /// 常规属性
        /// </summary>
        [NotNull]
        public VNCClientNormalData NormalSettings
        {
            get { return GetProperty(NormalSettingsProperty); }
            private set { SetProperty(NormalSettingsProperty, value); }
        }

        /// <summary>
        /// Also a Child relationship; its Position object is the one the designer edits through the
        /// Position override.
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty = RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

        /// <summary>
        /// 显示属性
        /// </summary>
        [NotNull]
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        #endregion

        #region 创建&获取&保存

        /// <summary>
        /// 创建一个新的VNCClient对象
        /// </summary>
        /// <returns>一个新的VNCClient对象</returns>
        public static VNCClientInfo CreateAsChild(int componentId)
        {
            return DataPortal.CreateChild<VNCClientInfo>(componentId);
        }

        /// <summary>
        /// Each of IP, port and password starts as a constant (IPAddress.None, 0, empty string). A
        /// word address is still created for each one, so the address-based form is populated from
        /// the start.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                var services = HmiServices.ProjectService.CurrentProject?.Services;
                NormalSettings = new VNCClientNormalData
                {
                    StartAddress = AddressData.CreateBit(services.DeviceService),

                    IPAddressType = VariableType.Constant,
                    IPAddressText = IPAddress.None,
                    IPAddress = AddressData.CreateWord(services.DeviceService, 4),

                    PortType = VariableType.Constant,
                    PortNum = 0,
                    PortAddress = AddressData.CreateWord(services.DeviceService, 1),

                    PasswordType = VariableType.Constant,
                    PasswordText = string.Empty,
                    PasswordAddress = AddressData.CreateWord(services.DeviceService, 4),

                };
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);

                // The default size of 512 by 300 is written on the display settings' Position,
                // which is the same object the designer reads through Position.
                DisplaySettings.Position.Width = 512;
                DisplaySettings.Position.Height = 300;
            }
            // Runs the base creation logic only after both child parts exist.
            base.Child_Create();
        }

        public static VNCClientInfo FetchAsChild(VNCClientDto dto)
        {
            return DataPortal.FetchChild<VNCClientInfo>(dto);
        }

        [UsedImplicitly, ObfuscationAttribute]
        private void Child_Fetch(VNCClientDto dto)
        {
            // A null DTO is rejected; a DTO whose NormalSettings or DisplaySettings is null leaves
            // the matching property unassigned.
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }
            using (BypassPropertyChecks)
            {
                if (dto.NormalSettings != null)
                {
                    this.NormalSettings = new VNCClientNormalData(dto.NormalSettings);
                }
                if (dto.DisplaySettings != null)
                {
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(dto.DisplaySettings, false);
                }
            }

            // The base class loads its shared component data after this type's own parts are set.
            base.Child_Fetch(dto);
        }

        /// <summary>
        /// Fills the caller's DTO in place and returns that same instance. A missing display DTO is
        /// created so that DisplaySettings.Save has a target, while NormalSettings is replaced
        /// wholesale by the object SaveTo returns.
        /// </summary>
        public VNCClientDto Save(VNCClientDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }
            if (dto.DisplaySettings == null)
            {
                dto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
            }

            this.DisplaySettings.Save(dto.DisplaySettings);
            dto.NormalSettings = this.NormalSettings.SaveTo();

            base.Save(dto);
            return dto;
        }
        #endregion

        #region GraphicsDesign

        public override GraphicType GraphicType
        {
            get { return GraphicTypes.VNCClient; }
        }

        /// <summary>
        /// Delegates to the display settings, so moving or resizing the shape in the designer
        /// changes DisplaySettings directly.
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            get { return this.DisplaySettings.Position; }
        }

        public override Type ViewType
        {
            get { return typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.VNCClient); }
        }

        /// <summary>
        /// Produces an element named after the view type in the custom presentation namespace. It
        /// declares that namespace under the fsSharps prefix and the WPF presentation namespace as
        /// the default xmlns, and adds no child content.
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            var clientNodeName = XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + ViewType.Name;
            var clientNode = new XElement(
                clientNodeName,
                new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.com/xaml/presentation"),
                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                );

            return clientNode;
        }

        /// <summary>
        /// Width and height map to FrameworkElement, X and Y to the Canvas attached Left and Top,
        /// and the lock flag to the design-time IsLocked property. These five relations are added
        /// before the base relations.
        /// </summary>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));

            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// Values arrive as objects and are round-tripped through ToString and then double.Parse or
        /// bool.Parse. For example, a boxed 512.0 becomes "512" and then 512; a non-numeric string
        /// throws FormatException. The lock relation is matched by its UI property and the others
        /// by their model property; anything unmatched falls through to the base class.
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                this.DisplaySettings.Position.Width = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                this.DisplaySettings.Position.Height = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                this.DisplaySettings.Position.X = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                this.DisplaySettings.Position.Y = double.Parse(value.ToString());
                return;
            }
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                this.DisplaySettings.Position.IsLocked = bool.Parse(value.ToString());
                return;
            }
            base.SetUIPropertyValue(relation, value);
        }

        /// <summary>
        /// The inverse of SetUIPropertyValue: it matches the same five relations and returns the
        /// Position values boxed.
        /// </summary>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                return this.DisplaySettings.Position.Width;
            }
            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                return this.DisplaySettings.Position.Height;
            }
            if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                return this.DisplaySettings.Position.X;
            }
            if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                return this.DisplaySettings.Position.Y;
            }
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return this.DisplaySettings.Position.IsLocked;
            }
            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// For the lock attribute, the base name is re-rooted in the custom presentation namespace
        /// so it is written under the prefix declared in GetViewXamlNode. Every other attribute
        /// keeps the base naming.
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }
            return base.GetXamlAttributeName(relation);
        }


        #endregion

        #region 方法

        /// <summary>
        /// The icon key is fixed and does not depend on any settings.
        /// </summary>
        protected override void UpdateIconKeyCore()
        {
            IconKey = "Icon.FenviDor.VNCClient";
        }

        /// <summary>
        /// The display name is exactly ComponentNameWithId, with nothing appended.
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ComponentNameWithId);
            DisplayName = sb.ToString();
        }

        #endregion

        #region IVNCClientModel Members

        /// <summary>
        /// Explicit interface implementations expose the concrete child parts through their
        /// interface types without a second stored copy.
        /// </summary>
        IVNCClientNormalModel IVNCClientModel.NormalSettings
        {
            get { return this.NormalSettings; }
        }

        IDisplaySettingsWithConditionModel IVNCClientModel.DisplaySettings
        {
            get { return this.DisplaySettings; }
        }

        #endregion
    }
}
