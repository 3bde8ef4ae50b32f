/*
 * Implements a serializable child business object for a popup window component in the graphics
 * designer. It owns two child objects: CommonInfo (window type, trigger bit, window number or IDs)
 * and DisplaySettings (position and lock state). The object is built either through CreateAsChild,
 * which runs Child_Create, or through FetchAsChild, which loads it from a DTO in Child_Fetch; Save
 * writes it back into a DTO. The UI property relations route width, height, X, Y and the
 * design-time lock to DisplaySettings.Position. The display name and icon key are recomputed when
 * relevant CommonInfo values change and when a project finishes loading, which the constructor
 * subscribes to through a weak event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using Torvoto.Core;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common;
using FenviDor.Hmi.Services;

#pragma warning disable 1591

namespace FenviDor.Components.Parts.PopupWindowPart
{
    [Serializable]
    [ResourceKey("窗口")]
    public class PopupWindowInfo : ComponentBase<PopupWindowInfo>, IContainWindows,IWeakEventListener,IPopupWindowModel
    {
        public override GraphicType GraphicType => GraphicTypes.PopupWindow;

        public override Type ViewType => typeof(PopupWindow);

        #region CommonInfo

        /// <summary>Backing field for CommonInfo property.</summary>
        public static readonly PropertyInfo<PopupWindowCommonInfo> CommonInfoProperty =
           RegisterProperty(c => c.CommonInfo, RelationshipTypes.Child);

        /// <summary>
        /// Gets PopupWindowCommonInfo.
        /// </summary>
        public PopupWindowCommonInfo CommonInfo
        {
            get { return GetProperty(CommonInfoProperty); }
            private set { SetProperty(CommonInfoProperty, value); }
        }

        #endregion CommonInfo

        #region DisplaySettings

        /// <summary>Backing field for DisplaySettings property.</summary>
        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty = RegisterProperty(c => c.DisplaySettings, RelationshipTypes.Child);

        /// <summary>
        ///     Gets DisplaySettings.
        /// </summary>
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        /// <summary>
        /// Position reads through DisplaySettings, which Child_Create always sets but Child_Fetch
        /// sets only when the DTO carries display settings.
        /// </summary>
        public override IEditableGraphicsPosition Position => DisplaySettings.Position;

        /// <summary>
        /// Explicit interface members expose the concrete children as model interfaces to callers
        /// that only know IPopupWindowModel.
        /// </summary>
        IPopupWindowCommonModel IPopupWindowModel.CommonInfo => CommonInfo;

        IDisplaySettingsWithConditionModel IPopupWindowModel.DisplaySettings => DisplaySettings;

        #endregion

        /// <summary>
        /// The root element is named after ViewType (PopupWindow) in the component's custom
        /// presentation namespace. It declares the fsSharps prefix for that namespace and makes the
        /// standard WPF presentation namespace the default.
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            return new XElement(XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.com/xaml/presentation"),
                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        /// <summary>
        /// componentId is handed to the data portal's child creation, which ends in the creation
        /// path below.
        /// </summary>
        public static PopupWindowInfo CreateAsChild(Int32 componentId)
        {
            return DataPortal.CreateChild<PopupWindowInfo>(componentId);
        }

        /// <summary>
        /// Children are assigned inside BypassPropertyChecks because their setters are private and
        /// property checks would otherwise apply. The base creation runs only after both children
        /// exist.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
                CommonInfo = PopupWindowCommonInfo.CreateAsChild();
            }
            base.Child_Create();
        }

        /// <summary>
        /// Width and height map to ordinary framework properties; X, Y and the lock map to Canvas
        /// and design-time properties and pass true as the extra argument.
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
        /// Each branch converts value with ToString and then Double.Parse or bool.Parse, so the
        /// value must be text parseable in the current culture; for example an int 120 becomes
        /// Width 120.0, while a non-numeric value throws FormatException. Position fields are
        /// matched by model property, but the lock is matched by UI property.
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                DisplaySettings.Position.Width = Double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                DisplaySettings.Position.Height = Double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                DisplaySettings.Position.X = Double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                DisplaySettings.Position.Y = Double.Parse(value.ToString());
            }
            else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                DisplaySettings.Position.IsLocked = bool.Parse(value.ToString());
            }

            else
            {
                base.SetUIPropertyValue(relation, value);
            }
        }

        /// <summary>
        /// Mirrors SetUIPropertyValue branch for branch, returning the position's double or bool
        /// boxed; unmatched relations fall through to the base.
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

        /// <summary>
        /// Only the lock attribute is moved into the custom presentation namespace by prefixing the
        /// base name with it; every other attribute keeps the base name.
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();                
            }
            else
            {
                return base.GetXamlAttributeName(relation);
            }
        }

        /// <summary>
        /// The name stays empty when CommonInfo or the current project is null. For BitTrigger the
        /// format is "[bit,window]type". For example, trigger bit abbreviation M0 and a fixed
        /// window number resolved by the app service to 3 give "[M0,3]" followed by the converted
        /// type text. When IsUseVariableWindowID is set, the variable ID's abbreviation replaces
        /// the number. Every other type uses "[id]type" with the PopupWindowID abbreviation.
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            var sb = new System.Text.StringBuilder();
            if (CommonInfo != null
                && HmiServices.ProjectService.CurrentProject != null)
            {
                if (CommonInfo.WindowType == PopupWindowType.BitTrigger)
                {

                    sb.AppendFormat("[{1},{2}]{0}", ResourceEnumTextConverter.Instance.Convert(CommonInfo.WindowType),
                        CommonInfo.TriggerBit.Abbreviation,
                        !CommonInfo.IsUseVariableWindowID
                            ? AppService.Invoke<string>("HMI.GetWindowNumber", CommonInfo.PopupWindowNumber)
                            : CommonInfo.VariableWindowID.Abbreviation
                        );
                }
                else
                {

                    sb.AppendFormat("[{1}]{0}", ResourceEnumTextConverter.Instance.Convert(CommonInfo.WindowType),
                        CommonInfo.PopupWindowID.Abbreviation);
                }
            }
            DisplayName = sb.ToString();
        }

        /// <summary>
        /// The base handler runs first. A refresh follows when the changed child is one of
        /// CommonInfo's three address objects, or when the changed property name equals one of six
        /// CommonInfo property names that feed the display name.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if ((CommonInfo != null &&
                 (e.ChildObject == CommonInfo.VariableWindowID || e.ChildObject == CommonInfo.PopupWindowID ||
                  e.ChildObject == CommonInfo.TriggerBit)) ||
                (e.PropertyChangedArgs != null
                 &&
                 (e.PropertyChangedArgs.PropertyName == PopupWindowCommonInfo.WindowTypeProperty.Name
                  || e.PropertyChangedArgs.PropertyName == PopupWindowCommonInfo.TriggerBitProperty.Name
                  || e.PropertyChangedArgs.PropertyName == PopupWindowCommonInfo.IsUseVariableWindowIDProperty.Name
                  || e.PropertyChangedArgs.PropertyName == PopupWindowCommonInfo.PopupWindowNumberProperty.Name
                  || e.PropertyChangedArgs.PropertyName == PopupWindowCommonInfo.PopupWindowIDProperty.Name
                  || e.PropertyChangedArgs.PropertyName == PopupWindowCommonInfo.VariableWindowIDProperty.Name
                 )))
            {
                UpdateDisplayName();
                UpdateIconKey();
            }
        }


        /// <summary>
        /// The manager is recognised only by its type name. Returning false for any other manager
        /// tells the weak event system the event was not handled.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType.Name == "ProjectLoadedWeakEventManager")
            {
                OnProjectLoaded(sender, e);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Name and icon depend on project data, so they are recomputed once the project is loaded.
        /// MarkClean then keeps this recomputation from leaving the object dirty.
        /// </summary>
        private void OnProjectLoaded(object sender, EventArgs eventArgs)
        {
            UpdateDisplayName();
            UpdateIconKey();
            MarkClean();
        }

        /// <summary>
        /// Registration goes through the app service by string key with this instance as listener,
        /// so every instance the data portal constructs is subscribed.
        /// </summary>
        private PopupWindowInfo()
        {
            AppService.Invoke("ProjectLoadedWeakEventManager.AddListener", this);
        }

        #region IContainWindows implementation

        /// <summary>
        /// Yields at most one ID, the fixed window number, and only while IsPropertyEffective
        /// reports that property as in effect for the current settings. CommonInfo is dereferenced
        /// without a null check.
        /// </summary>
        public IEnumerable<Guid> GetWindowsIds()
        {
            if (CommonInfo.IsPropertyEffective(PopupWindowCommonInfo.PopupWindowNumberProperty))
            {
                yield return CommonInfo.PopupWindowNumber;
            }
        }

        #endregion

         /// <summary>
         /// Only BitTrigger and WordSetting have icons; any other WindowType throws
         /// ArgumentOutOfRangeException, so a new window type needs a case here.
         /// </summary>
         protected override void UpdateIconKeyCore()
        {
            var key = string.Empty;
            switch (CommonInfo.WindowType)
            {
                case PopupWindowType.BitTrigger:
                    key = "Icon.FenviDor.BitControlWindow";
                    break;
                case PopupWindowType.WordSetting:
                    key = "Icon.FenviDor.WordControlWindow";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            IconKey = key;
        }

        #region Data Access

        /// <summary>
        /// The data portal routes the DTO to Child_Fetch.
        /// </summary>
        public static PopupWindowInfo FetchAsChild(PopupWindowInfoDto popupWindowInfoDto)
        {
            return DataPortal.FetchChild<PopupWindowInfo>(popupWindowInfoDto);
        }

        /// <summary>
        /// Loads a <see cref="PopupWindowInfo"/> from the specified Value Transfer Object.
        /// </summary>
        /// <param name="popupWindowInfoDto">The value transfer object to load this business object from.</param>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(PopupWindowInfoDto popupWindowInfoDto)
        {
            // A null DTO throws. A null CommonInfo or DisplaySettings inside it leaves that child
            // unset instead of failing.
            if (popupWindowInfoDto == null)
                throw new ArgumentNullException("popupWindowInfoDto");
            using (BypassPropertyChecks)
            {
                if (popupWindowInfoDto.CommonInfo != null)
                {
                    CommonInfo = PopupWindowCommonInfo.FetchAsChild(popupWindowInfoDto.CommonInfo);
                }
                if (popupWindowInfoDto.DisplaySettings != null)
                {
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(popupWindowInfoDto.DisplaySettings, false);
                }
            }
            // The base fetch runs after the children are loaded, still outside the property-check
            // bypass.
            base.Child_Fetch(popupWindowInfoDto);
        }

        /// <summary>
        /// Saves the current <see cref="PopupWindowInfo"/> to the specified Value Transfer Object, 
        /// making a copy for that purpose.
        /// </summary>
        /// <param name="popupWindowInfoDto">The value transfer object to save this business object to.</param>
        /// <returns>The saved value transfer object.</returns>
        public PopupWindowInfoDto Save(PopupWindowInfoDto popupWindowInfoDto)
        {
            // Fills the caller's DTO in place and returns the same instance. Sub-DTOs are created
            // only when missing, and a null child leaves its DTO part untouched. The base save
            // runs last.
            if (popupWindowInfoDto == null)
                throw new ArgumentNullException("popupWindowInfoDto");
            if (CommonInfo != null)
            {
                if (popupWindowInfoDto.CommonInfo == null) popupWindowInfoDto.CommonInfo = new PopupWindowCommonInfoDto();
                CommonInfo.Save(popupWindowInfoDto.CommonInfo);
            }
            if (DisplaySettings != null)
            {
                if (popupWindowInfoDto.DisplaySettings == null) popupWindowInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                DisplaySettings.Save(popupWindowInfoDto.DisplaySettings);
            }
            base.Save(popupWindowInfoDto);
            return popupWindowInfoDto;
        }

        #endregion
    }
}
#pragma warning restore 1591
