/*
 * Models a static text graphic in the designer as a CSLA child object that owns four child
 * objects: normal info with position and per-language content, text appearance, lamp and display
 * setting. CreateAsChild and FetchAsChild go through the data portal to Child_Create or
 * Child_Fetch, which build the children from defaults or from a DTO; Save later writes them back
 * into a DTO. The position properties are mapped to WPF layout properties so the design surface
 * and the model can read and write each other's values. A font style change message can attach
 * extra text control when it matches the current language's style. StaticTextIsTextValidController
 * keeps the normal info's IsTextValid flag in step with an effective-texts container.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using ContinuousLinq;
using ContinuousLinq.Aggregates;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Services;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Services;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// StaticTextInfo
    /// </summary>
    [Serializable]
    [ResourceKey("静态文本")]
    public class StaticTextInfo : ComponentBase<StaticTextInfo>, IHasWritableTextModel, IStaticTextModel,
        IHandle<FontStyleItemChangedMessage>
    {
        /// <summary>
        /// 这个组件的属性元数据
        /// </summary>
        public static readonly PropertyInfo<StaticTextNormalInfo> NormalInfoProperty =
            RegisterProperty<StaticTextNormalInfo>(c => c.NormalInfo);
        /// <summary>
        /// LampInfo and TextAppearanceInfo are registered with the EmbeddedContainer relationship
        /// type, while NormalInfo and DisplaySettingInfo use the default registration.
        /// </summary>
        public static readonly PropertyInfo<LampForClosedGraphInfo> LampInfoProperty =
            RegisterProperty<LampForClosedGraphInfo>(c => c.LampInfo, RelationshipTypes.EmbeddedContainer);
        public static readonly PropertyInfo<StaticTextAppearanceInfo> TextAppearanceInfoProperty =
            RegisterProperty<StaticTextAppearanceInfo>(c => c.TextAppearanceInfo, RelationshipTypes.EmbeddedContainer);
        public static readonly PropertyInfo<DisplaySettingInfo> DisplaySettingInfoProperty =
            RegisterProperty<DisplaySettingInfo>(c => c.DisplaySettingInfo);

        /// <summary>
        /// 获取组件基本信息
        /// </summary>
        [NotNull]
        public StaticTextNormalInfo NormalInfo
        {
            get { return GetProperty(NormalInfoProperty); }
            // The setters are private, so only the create and fetch paths replace these children;
            // other code changes them in place.
            private set { SetProperty(NormalInfoProperty, value); }
        }

        public LampForClosedGraphInfo LampInfo
        {
            get { return GetProperty(LampInfoProperty); }
            private set { SetProperty(LampInfoProperty, value); }
        }

        public StaticTextAppearanceInfo TextAppearanceInfo
        {
            get { return GetProperty(TextAppearanceInfoProperty); }
            private set { SetProperty(TextAppearanceInfoProperty, value); }
        }

        #region  Implements IStaticTextModel

        /// <summary>
        /// These members return the same child instances under their interface types, so changes
        /// made through an interface reach the stored object.
        /// </summary>
        public IDisplaySettingModel DisplaySetting { get { return DisplaySettingInfo; } }
        /// <summary>
        /// The interface member is implemented explicitly because the public NormalInfo property
        /// has the concrete StaticTextNormalInfo type.
        /// </summary>
        IStaticTextNormalModel IStaticTextModel.NormalInfo { get { return NormalInfo; } }
        public ILampForClosedGraphModel Lamp { get { return LampInfo; } }
        public IStaticTextAppearanceModel StaticTextAppearance { get { return TextAppearanceInfo; } }
        /// <summary>
        /// Unlike the other three children, this property has a public setter.
        /// </summary>
        public DisplaySettingInfo DisplaySettingInfo
        {
            get { return GetProperty(DisplaySettingInfoProperty); }
            set { SetProperty(DisplaySettingInfoProperty, value); }
        }
        #endregion

        public override GraphicType GraphicType
        {
            get { return GraphicTypes.StaticText; }
        }

        public override Type ViewType
        {
            get { return typeof (StaticText); }
        }

        /// <summary>
        /// 获取组件坐标。
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            // Reading Position requires NormalInfo to be set.
            get { return NormalInfo.Position; }
        }

        [NotNull]
        public static StaticTextInfo CreateAsChild(int componentId)
        {
            // The component id is passed through the data portal as the only criteria argument.
            return DataPortal.CreateChild<StaticTextInfo>(new object[] {componentId});
        }

        /// <summary>
        /// 创建组件的默认实例。
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the defaults be assigned without CSLA authorization and
            // rule checks.
            using (BypassPropertyChecks)
            {
                this.NormalInfo = StaticTextNormalInfo.CreateAsChild();
                this.TextAppearanceInfo = StaticTextAppearanceInfo.CreateAsChild();
                LampInfo = LampForClosedGraphInfo.CreateAsChild();
                // ComponentType and the red color are set only here, for newly created components;
                // Child_Fetch creates a lamp without them when the DTO has none.
                LampInfo.ComponentType = ComponentType.StaticText;
                LampInfo.Color = "Red";

                DisplaySettingInfo = DisplaySettingInfo.CreateAsChild();
            }

            // The base create runs after all four children exist.
            base.Child_Create();
        }

        protected override XElement GetViewXamlNode()
        {
            var xNamespace = XNamespace.Get("http://schemas.torvoto.com/xaml/presentation");
            // The root element is named after the view type and declares the custom namespace
            // under the fsSharps prefix, with the WPF presentation namespace as the default.
            return new XElement(xNamespace + ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.com/xaml/presentation"),
                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty));
            // X, Y and IsLocked pass true as a third argument, unlike width and height.
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty,
                DesignTimeProperties.IsLockedProperty, true));

            base.AddUiPropertiesRelation(relations);
        }

        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // Values come from the design surface as objects and are parsed through their string
            // form. A value that does not parse throws FormatException.
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                // Parsing uses the current culture, so a value's string form must parse in that
                // same culture; for example, 12.5 becomes "12.5" or "12,5" and parses back to
                // 12.5.
                NormalInfo.Position.Width = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                NormalInfo.Position.Height = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                NormalInfo.Position.X = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                NormalInfo.Position.Y = double.Parse(value.ToString());
            }
            else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                // IsLocked is matched on the UI property rather than the model property;
                // Boolean.Parse accepts "True" or "false" in any letter case and throws on
                // anything else.
                NormalInfo.Position.IsLocked = Boolean.Parse(value.ToString());
            }
            else
            {
                base.SetUIPropertyValue(relation, value);
            }
        }

        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // Returns the raw double or bool values in the same order of checks as
            // SetUIPropertyValue, so both methods agree on which relation maps to which field.
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
                return NormalInfo.Position.Width;
            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
                return NormalInfo.Position.Height;
            if (relation.ModelProperty == GraphicsPosition.XProperty)
                return NormalInfo.Position.X;
            if (relation.ModelProperty == GraphicsPosition.YProperty)
                return NormalInfo.Position.Y;
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
                return NormalInfo.Position.IsLocked;
            else
                return base.GetUIPropertyValue(relation);
        }

        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                var xNamespace = XNamespace.Get("http://schemas.torvoto.com/xaml/presentation");
                // The base name is turned into a string and rebuilt in the custom namespace, so
                // the IsLocked attribute is written with that namespace; all other attributes keep
                // the base name.
                return xNamespace + base.GetXamlAttributeName(relation).ToString();
            }
            return base.GetXamlAttributeName(relation);
        }

        /// <summary>
        /// Does nothing; this component's display name is set through SetDisplayNameByText or
        /// SetDisplayName instead.
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
        }

        public void LoadFromFile(string importName, string name, string savePath, byte[] imageData)
        {
            // Image loading is handled entirely by the text appearance child.
            TextAppearanceInfo.LoadFromFile(importName, name, savePath, imageData);
        }

        public void LoadFromGraphLib(Guid id, int statusId, string imagePath, string savePath)
        {
            TextAppearanceInfo.LoadFromGraphLib(id, statusId, imagePath, savePath);
        }

        protected override void UpdateIconKeyCore()
        {
            IconKey = "Icon.FenviDor.StaticText";
        }

        #region Fetch

        public static StaticTextInfo FetchAsChild(StaticTextInfoDto staticTextInfoDto)
        {
            // The DTO travels through the data portal to Child_Fetch below.
            return DataPortal.FetchChild<StaticTextInfo>(new object[] {staticTextInfoDto});
        }

        [UsedImplicitly]
        [Obfuscation]
        void Child_Fetch(StaticTextInfoDto staticTextInfoDto)
        {
            if (staticTextInfoDto == null)
            {
                throw new ArgumentNullException("staticTextInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // When the DTO has no normal info, NormalInfo is not assigned here.
                if (staticTextInfoDto.NormalInfo != null)
                {
                    NormalInfo = StaticTextNormalInfo.FetchAsChild(staticTextInfoDto.NormalInfo);
                }

                if (staticTextInfoDto.TextAppearanceInfo != null)
                {
                    TextAppearanceInfo = StaticTextAppearanceInfo.FetchAsChild(staticTextInfoDto.TextAppearanceInfo);
                }
                else
                {
                    // A missing appearance or lamp in the DTO is replaced by fresh defaults, so
                    // both are non-null after a fetch.
                    TextAppearanceInfo = StaticTextAppearanceInfo.CreateAsChild();
                }

                if (staticTextInfoDto.LampInfo != null)
                {
                    LampInfo = LampForClosedGraphInfo.FetchAsChild(staticTextInfoDto.LampInfo);
                }
                else
                {
                    LampInfo = LampForClosedGraphInfo.CreateAsChild();
                }

                // A missing display setting leaves the property unassigned.
                if (staticTextInfoDto.DisplaySettingInfo != null)
                {
                    DisplaySettingInfo = DisplaySettingInfo.FetchAsChild(staticTextInfoDto.DisplaySettingInfo);
                }
            }
            // The base fetch runs after the children are loaded.
            base.Child_Fetch(staticTextInfoDto);
        }

        #endregion

        public StaticTextInfoDto Save(StaticTextInfoDto staticTextInfoDto)
        {
            if (staticTextInfoDto == null)
            {
                throw new ArgumentNullException("staticTextInfoDto");
            }

            // Normal info is always written, so NormalInfo must be non-null when Save is called.
            if (staticTextInfoDto.NormalInfo == null)
            {
                staticTextInfoDto.NormalInfo = new StaticTextNormalInfoDto();
            }
            NormalInfo.Save(staticTextInfoDto.NormalInfo);

            // The other children are written only when present; an existing sub-DTO is reused and
            // filled in place.
            if (TextAppearanceInfo != null)
            {
                if (staticTextInfoDto.TextAppearanceInfo == null)
                {
                    staticTextInfoDto.TextAppearanceInfo = new StaticTextAppearanceInfoDto();
                }

                TextAppearanceInfo.Save(staticTextInfoDto.TextAppearanceInfo);
            }

            if (LampInfo != null)
            {
                if (staticTextInfoDto.LampInfo == null)
                {
                    staticTextInfoDto.LampInfo = new LampForClosedGraphInfoDto();
                }
                LampInfo.Save(staticTextInfoDto.LampInfo);
            }

            if (DisplaySettingInfo != null)
            {
                if (staticTextInfoDto.DisplaySettingInfo == null)
                {
                    staticTextInfoDto.DisplaySettingInfo = new DisplaySettingInfoDto();
                }

                DisplaySettingInfo.Save(staticTextInfoDto.DisplaySettingInfo);
            }


            // The caller's DTO is filled and the same instance is returned.
            base.Save(staticTextInfoDto);
            return staticTextInfoDto;
        }

        #region Display Name

        public void SetDisplayNameByText(string text)
        {
            // Example: with name-and-id "N" and text "Hi" + Environment.NewLine + "There", the
            // result is "N:[Hi]"; null or empty text gives just "N".
            SetDisplayName(GetDisplayName(text));
        }

        public void SetDisplayName(string displayName)
        {
            // LoadProperty stores the value without rule checks, so the change notification is
            // raised explicitly for bound views.
            LoadProperty(DisplayNameProperty, displayName);
            OnPropertyChanged(DisplayNameProperty);
        }

        private string GetDisplayName(string text)
        {
            var output = new StringBuilder();
            output.Append(ComponentNameWithId);
            if (!text.IsNullOrEmpty())
            {
                // Only Environment.NewLine counts as a line end; on Windows, text split by a bare
                // "\n" is kept whole.
                var endOfFirstLine = text.IndexOf(Environment.NewLine, StringComparison.Ordinal);
                output.AppendFormat(":[{0}]",
                    text.Substring(0, endOfFirstLine < 0 ? text.Length : endOfFirstLine));
            }
            return output.ToString();
        }

        #endregion

        public IEnumerable<IWritableTextModel> GetWritableTextModels()
        {
            // A new single-item list is built on each call, wrapping NormalInfo in an adapter.
            return new List<IWritableTextModel> { new StaticTextWritableTextModelAdapter(NormalInfo) };
        }

        public bool IsLanguageIndependent
        {
            get { return NormalInfo.IsLanguageIndependent; }
        }

        public void Handle(FontStyleItemChangedMessage message)
        {
            var currentProject = HmiServices.ProjectService.CurrentProject;
            // Without a current project, language id 1 is used.
            var currentLanguage = currentProject == null ? 1 : currentProject.Services.LanguageService.CurrentLanguageId;
            // Takes the first content entry for the current language; if there is none, the
            // null-conditional operator gives null.
            var fontStyleInfo =
                NormalInfo.StaticTextContentInfos.FirstOrDefault(t => t.LanguageSN == currentLanguage)
                    ?.FontStyleInfo;

            if (fontStyleInfo == null)
            {
                return;
            }

            if (!fontStyleInfo.UseFontStyle)
            {
                return;
            }

            // The style names are compared with string.Equals, which is ordinal and
            // case-sensitive.
            if (!fontStyleInfo.FontStyleName.Equals(message.FontStyleName))
            {
                return;
            }

            // Runs only when the current language's content uses a font style whose name matches
            // the changed style.
            new ExtraStaticTextControl(this, currentProject).Attach();
        }
    }

    /// <summary>
    /// Subscribes to the container in its constructor and computes the flag at once; Dispose
    /// unsubscribes, and the _disposed flag stops late callbacks from writing.
    /// </summary>
    public class StaticTextIsTextValidController : IDisposable
    {
        /// <summary>
        /// The field keeps the live count aggregate reachable for as long as the controller is, and
        /// Dispose releases it.
        /// </summary>
        [UsedImplicitly]
        private ContinuousLinq.Aggregates.ContinuousValue<int> _emptyTextCount;
        private readonly StaticTextNormalInfo _staticTextNormalInfo;
        private readonly IEffectiveTextsContainer _effectiveTextsContainer;
        private bool _disposed;

        public StaticTextIsTextValidController([NotNull] StaticTextNormalInfo staticTextNormalInfo, [NotNull] IEffectiveTextsContainer effectiveTextsContainer)
        {
            if (staticTextNormalInfo == null)
            {
                throw new ArgumentNullException("staticTextNormalInfo");
            }
            if (effectiveTextsContainer == null)
            {
                throw new ArgumentNullException("effectiveTextsContainer");
            }

            _staticTextNormalInfo = staticTextNormalInfo;
            _effectiveTextsContainer = effectiveTextsContainer;
            _effectiveTextsContainer.PropertyChanged += EffectiveTextsContainer_PropertyChanged;
            RefreshIsTextValidProperty();
        }

        private void EffectiveTextsContainer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events that arrive after disposal are ignored.
            if (_disposed)
            {
                return;
            }

            // An empty property name signals that all properties changed, so it also triggers a
            // rebuild.
            if (e.PropertyName == "EffectiveTexts" || e.PropertyName == string.Empty)
            {
                RefreshIsTextValidProperty();
            }
        }

        private void RefreshIsTextValidProperty()
        {
            // Each rebuild replaces the earlier aggregate with a live count of texts whose Text is
            // non-empty; for example, texts "" and "A" give a count of 1, so IsTextValid is true,
            // while all-empty texts give 0 and false.
            _emptyTextCount = _effectiveTextsContainer.EffectiveTexts
                .Where(t => !t.Text.IsNullOrEmpty()).ContinuousCount(t =>
                {
                    // The callback can still fire after Dispose, so it checks the flag before
                    // writing to the normal info.
                    if (_disposed)
                    {
                        return;
                    }
                    _staticTextNormalInfo.IsTextValid = t > 0;
                });
        }

        public void Dispose()
        {
            // Unsubscribing first stops new rebuilds; clearing the field and setting the flag then
            // stops callbacks from an aggregate that is still live.
            _effectiveTextsContainer.PropertyChanged -= EffectiveTextsContainer_PropertyChanged;
            _emptyTextCount = null;
            _disposed = true;
        }
    }
}
