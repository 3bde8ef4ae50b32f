/*
 * Presents one language's font in a text model as a single editable font. Every property reads
 * from Font, which is the font of the model's item for that language when one exists, and the
 * language configuration's editable font otherwise. The constructor picks the first source through
 * Init and starts a continuous query. After that, the query's callback and the static dependency
 * registrations keep TextModelItem, Font and the forwarded change notifications current. Setters
 * ignore unchanged values and write through SetFontValue, which first adds an item for the
 * language to the model while only the fallback font is in use.
 */
using System;
using System.Linq;
using ContinuousLinq.Aggregates;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using IEditableFontInfo = FenviDor.Hmi.Font.IEditableFontInfo;
using IFontInfo = FenviDor.Hmi.Font.IFontInfo;

namespace FenviDor.Components.Text
{
    /// <summary>
    /// Every wrapper property uses the same pattern: the getter reads Font, and the setter compares
    /// with that getter, returns on equality, and otherwise passes a lambda to SetFontValue. A new
    /// font property needs its getter, its setter and a matching registration in the static
    /// constructor, or edits made on the underlying font will not be re-raised here.
    /// </summary>
    public class FakeFontInfo : ReactiveObject, IEditableFontInfo
    {
        #region Fields

        /// <summary>
        /// True only while the constructor runs. Both change callbacks return early in that time,
        /// so only Init sets the starting state, even if the continuous query reports a result
        /// while it is being created.
        /// </summary>
        private readonly bool _initing;

        private readonly ITextModel _textModel;

        private readonly ILanguageConfigItem _languageConfig;

        /// <summary>
        /// True when Font is an item's font and false when it is the language fallback. Only Init
        /// and OnTextModelItemChanged set it, and SetFontValue reads it to decide whether an item
        /// must be added before a write.
        /// </summary>
        private bool _isUseRealFont;

        /// <summary>
        /// Held in a field so the continuous query, and with it the OnTextModelItemChanged
        /// callback, stays referenced for this object's lifetime. It is never read.
        /// </summary>
        [UsedImplicitly]
        private ContinuousValue<ITextModelItem> _continuousTextModelItem;

        private IEditableFontInfo _font;

        /// <summary>
        /// Null while the model has no item for this language.
        /// </summary>
        private ITextModelItem _textModelItem;

        #endregion

        #region Properties

        #region IEditableFontInfo

        /// <summary>
        /// 字体类型
        /// </summary>
        public FontType FontType
        {
            get { return Font.FontType; }
            set
            {
                if (FontType == value)
                {
                    return;
                }
                SetFontValue(t => t.FontType = value);
            }
        }

        /// <summary>
        /// 是否为等宽字体
        /// </summary>
        public bool IsMonospaced
        {
            get { return Font.IsMonospaced; }
            set
            {
                if (IsMonospaced == value)
                {
                    return;
                }
                SetFontValue(t => t.IsMonospaced = value);
            }
        }

        /// <summary>
        /// 字体名称
        /// </summary>
        public string FontName
        {
            get { return Font.FontName; }
            set
            {
                if (FontName == value)
                {
                    return;
                }
                SetFontValue(t => t.FontName = value);
            }
        }

        /// <summary>
        /// 字体大小
        /// </summary>
        public double FontSize
        {
            get { return Font.FontSize; }
            set
            {
                // Compared with DoubleUtil.AreClose instead of ==, so a size within that helper's
                // tolerance of the current one is a no-op and does not reach SetFontValue.
                if (DoubleUtil.AreClose(FontSize, value))
                {
                    return;
                }
                SetFontValue(t => t.FontSize = value);
            }
        }

        /// <summary>
        /// 是否为粗体
        /// </summary>
        public bool IsBold
        {
            get { return Font.IsBold; }
            set
            {
                if (IsBold == value)
                {
                    return;
                }
                SetFontValue(t => t.IsBold = value);
            }
        }

        /// <summary>
        /// 是否为斜体
        /// </summary>
        public bool IsItalic
        {
            get { return Font.IsItalic; }
            set
            {
                if (IsItalic == value)
                {
                    return;
                }
                SetFontValue(t => t.IsItalic = value);
            }
        }

        /// <summary>
        /// 是否有下划线
        /// </summary>
        public bool IsUnderline
        {
            get { return Font.IsUnderline; }
            set
            {
                if (IsUnderline == value)
                {
                    return;
                }
                SetFontValue(t => t.IsUnderline = value);
            }
        }

        /// <summary>
        /// 字体颜色
        /// </summary>
        public string FontColor
        {
            get { return Font.FontColor; }
            set
            {
                if (FontColor == value)
                {
                    return;
                }
                SetFontValue(t => t.FontColor = value);
            }
        }

        /// <summary>
        /// 对齐方式
        /// </summary>
        public FontAlignment Alignment
        {
            get { return Font.Alignment; }
            set
            {
                if (Alignment == value)
                {
                    return;
                }
                SetFontValue(t => t.Alignment = value);
            }
        }

        /// <summary>
        /// 是否缩放
        /// </summary>
        public bool HorizontalScalingIsEnabled
        {
            get { return Font.HorizontalScalingIsEnabled; }
            set
            {
                if (HorizontalScalingIsEnabled == value)
                {
                    return;
                }
                SetFontValue(t => t.HorizontalScalingIsEnabled = value);
            }
        }

        /// <summary>
        /// 字宽
        /// </summary>
        public int HorizontalScaling
        {
            get { return Font.HorizontalScaling; }
            set
            {
                if (HorizontalScaling == value)
                {
                    return;
                }
                SetFontValue(t => t.HorizontalScaling = value);
            }
        }

        /// <summary>
        /// 行间距
        /// </summary>
        public int? LineSpace
        {
            get { return Font.LineSpace; }
            set
            {
                // This is a nullable comparison: null equals null, but null and 0 differ, so
                // clearing a set spacing to null still counts as a change.
                if (LineSpace == value)
                {
                    return;
                }
                SetFontValue(t => t.LineSpace = value);
            }
        }

        /// <summary>
        /// 单词间距
        /// </summary>
        public int? WordSpace
        {
            get { return Font.WordSpace; }
            set
            {
                if (WordSpace == value)
                {
                    return;
                }
                SetFontValue(t => t.WordSpace = value);
            }
        }

        /// <summary>
        /// 排列方向
        /// </summary>
        public FontOrientation Orientation
        {
            get { return Font.Orientation; }
            set
            {
                if (Orientation == value)
                {
                    return;
                }
                SetFontValue(t => t.Orientation = value);
            }
        }

        /// <summary>
        /// 阴影效果是否开启
        /// </summary>
        public bool ShadowEffectIsEnabled
        {
            get { return Font.ShadowEffectIsEnabled; }
            set
            {
                if (ShadowEffectIsEnabled == value)
                {
                    return;
                }
                SetFontValue(t => t.ShadowEffectIsEnabled = value);
            }
        }

        /// <summary>
        /// 阴影颜色
        /// </summary>
        public string ShadowColor
        {
            get { return Font.ShadowColor; }
            set
            {
                if (ShadowColor == value)
                {
                    return;
                }
                SetFontValue(t => t.ShadowColor = value);
            }
        }

        /// <summary>
        /// 阴影X偏移
        /// </summary>
        public int? ShadowOffsetX
        {
            get { return Font.ShadowOffsetX; }
            set
            {
                if (ShadowOffsetX == value)
                {
                    return;
                }
                SetFontValue(t => t.ShadowOffsetX = value);
            }
        }

        /// <summary>
        /// 阴影Y偏移
        /// </summary>
        public int? ShadowOffsetY
        {
            get { return Font.ShadowOffsetY; }
            set
            {
                if (ShadowOffsetY == value)
                {
                    return;
                }
                SetFontValue(t => t.ShadowOffsetY = value);
            }
        }

        #endregion

        #region FakeFontInfo

        /// <summary>
        /// 字体信息
        /// </summary>
        [NotNull]
        public IEditableFontInfo Font
        {
            get { return _font; }
            private set
            {
                // Compared by reference, so only switching to another font object raises Font;
                // changes to values inside the same object are forwarded by the static
                // registrations instead.
                if (value == _font)
                {
                    return;
                }

                _font = value;

                OnPropertyChanged(() => Font);
            }
        }

        /// <summary>
        /// TextModel选中的项
        /// </summary>
        [CanBeNull]
        public ITextModelItem TextModelItem
        {
            get { return _textModelItem; }
            private set
            {
                if (value == _textModelItem)
                {
                    return;
                }

                _textModelItem = value;

                OnPropertyChanged(() => TextModelItem);
            }
        }
        #endregion

        /// <summary>
        /// Runs once for the type. The first registration re-evaluates Font when the current item's
        /// Font changes. Each following registration re-raises a wrapper property when the
        /// same-named property of Font changes, so bindings to this object also see edits made
        /// directly on the underlying font.
        /// </summary>
        static FakeFontInfo()
        {
            var dependsOn = Register<FakeFontInfo>();

            dependsOn
                .Call(t => t.OnTextModelItemFontChanged())
                .OnChanged(t => t.TextModelItem.Font);

            dependsOn
                .Call(t => t.OnPropertyChanged(() => t.FontType))
                .OnChanged(t => t.Font.FontType);
            dependsOn
                .Call(t => t.OnPropertyChanged(() => t.IsMonospaced))
                .OnChanged(t => t.Font.IsMonospaced);
            dependsOn
                .Call(t => t.OnPropertyChanged(() => t.FontName))
                .OnChanged(t => t.Font.FontName);
            dependsOn
                .Call(t => t.OnPropertyChanged(() => t.FontSize))
                .OnChanged(t => t.Font.FontSize);
            dependsOn
                .Call(t => t.OnPropertyChanged(() => t.IsBold))
                .OnChanged(t => t.Font.IsBold);
            dependsOn
                .Call(t => t.OnPropertyChanged(() => t.IsItalic))
                .OnChanged(t => t.Font.IsItalic);
            dependsOn
                .Call(t => t.OnPropertyChanged(() => t.IsUnderline))
                .OnChanged(t => t.Font.IsUnderline);
            dependsOn
                .Call(t => t.OnPropertyChanged(() => t.FontColor))
                .OnChanged(t => t.Font.FontColor);
            dependsOn
                .Call(t => t.OnPropertyChanged(() => t.Alignment))
                .OnChanged(t => t.Font.Alignment);
            dependsOn
                .Call(t => t.OnPropertyChanged(() => t.HorizontalScalingIsEnabled))
                .OnChanged(t => t.Font.HorizontalScalingIsEnabled);
            dependsOn
                .Call(t => t.OnPropertyChanged(() => t.HorizontalScaling))
                .OnChanged(t => t.Font.HorizontalScaling);
            dependsOn
                .Call(t => t.OnPropertyChanged(() => t.LineSpace))
                .OnChanged(t => t.Font.LineSpace);
            dependsOn
                .Call(t => t.OnPropertyChanged(() => t.WordSpace))
                .OnChanged(t => t.Font.WordSpace);
            dependsOn
                .Call(t => t.OnPropertyChanged(() => t.Orientation))
                .OnChanged(t => t.Font.Orientation);
            dependsOn
                .Call(t => t.OnPropertyChanged(() => t.ShadowEffectIsEnabled))
                .OnChanged(t => t.Font.ShadowEffectIsEnabled);
            dependsOn
                .Call(t => t.OnPropertyChanged(() => t.ShadowColor))
                .OnChanged(t => t.Font.ShadowColor);
            dependsOn
                .Call(t => t.OnPropertyChanged(() => t.ShadowOffsetX))
                .OnChanged(t => t.Font.ShadowOffsetX);
            dependsOn
                .Call(t => t.OnPropertyChanged(() => t.ShadowOffsetY))
                .OnChanged(t => t.Font.ShadowOffsetY);
        }

        public FakeFontInfo([NotNull]ITextModel textModel, [NotNull]ILanguageConfigItem languageConfig)
        {
            if (textModel == null)
            {
                throw new ArgumentNullException("textModel");
            }
            if (languageConfig == null)
            {
                throw new ArgumentNullException("languageConfig");
            }

            // Set before the continuous query is created, so a callback fired during its creation
            // is ignored and Init reads the model directly instead.
            _initing = true;

            _textModel = textModel;
            _languageConfig = languageConfig;

            // Follows the first item whose LanguageId matches this language. Each time that result
            // changes, OnTextModelItemChanged moves TextModelItem and Font to the new source.
            _continuousTextModelItem = textModel.Items.ContinuousFirstOrDefault(t => t.LanguageId == _languageConfig.Id,
                                                                                textModelItem => OnTextModelItemChanged(
                                                                                    textModelItem));

            Init();

            _initing = false;
        }

        /// <summary>
        /// For example, while the fallback is in use, adding an item for the language makes it the
        /// new match. TextModelItem then becomes that item, _isUseRealFont becomes true, and Font
        /// becomes the item's font, or the fallback if that font is null. A null item sends Font
        /// back to the fallback with _isUseRealFont false.
        /// </summary>
        private void OnTextModelItemChanged(ITextModelItem textModelItem)
        {
            if (_initing)
            {
                return;
            }

            // The same item reported again changes nothing, so Font is not reassigned and no
            // notifications are raised.
            if (textModelItem == TextModelItem)
            {
                return;
            }

            TextModelItem = textModelItem;
            _isUseRealFont = textModelItem != null;
            Font = (textModelItem != null ? textModelItem.Font : null) ?? _languageConfig.EditableFont;
        }

        /// <summary>
        /// Makes the same choice as OnTextModelItemChanged, but from a one-off search of the items
        /// and without the same-item check, so it always assigns all three fields.
        /// </summary>
        private void Init()
        {
            var item = GetItem();
            TextModelItem = item;
            _isUseRealFont = item != null;

            Font = (item != null ? item.Font : null) ?? _languageConfig.EditableFont;
        }

        /// <summary>
        /// Handles the current item replacing its own Font object. With no current item there is
        /// nothing to follow, and Font keeps the fallback.
        /// </summary>
        private void OnTextModelItemFontChanged()
        {
            if (_initing)
            {
                return;
            }

            // An item whose Font is null falls back to the language font while _isUseRealFont
            // stays true, so writes then go to the fallback without adding an item.
            if (TextModelItem != null)
                Font = TextModelItem.Font ?? _languageConfig.EditableFont;
        }

        /// <summary>
        /// Returns the first item with a matching LanguageId, or null. Only Init uses it;
        /// afterwards the continuous query tracks the match.
        /// </summary>
        private ITextModelItem GetItem()
        {
            return _textModel.Items.FirstOrDefault(t => t.LanguageId == _languageConfig.Id);
        }

        /// <summary>
        /// Example: setting IsBold to true on a language without an item finds _isUseRealFont false
        /// and no matching item. It adds an item, applies the setter to Font, and raises Font once.
        /// With an item present, the setter goes straight to that item's font.
        /// </summary>
        private void SetFontValue(Action<IEditableFontInfo> setter)
        {
            var added = false;

            if (!_isUseRealFont)
            {
                var languageId = _languageConfig.Id;
                // Throws instead of adding a second item for the language when one already exists
                // while Font is still the fallback.
                if (_textModel.Items.Any(t => t.LanguageId == languageId))
                {
                    throw new InvalidOperationException(string.Format("The language is already exists. The languageId is {0}.", languageId));
                }

                added = true;

                // AddItem runs with this object's notifications suppressed. The setter below then
                // acts on whatever Font holds once the add returns.
                SuppressPropertyChanged = true;
                _textModel.AddItem(_languageConfig);
                SuppressPropertyChanged = false;
            }

            // Only on the adding path are the setter's own notifications suppressed and replaced
            // by one Font notification. On the normal path the change reaches listeners through
            // the static registrations.
            if (added)
            {
                SuppressPropertyChanged = true;
            }
            setter(Font);
            if (added)
            {
                SuppressPropertyChanged = false;
                OnPropertyChanged("Font");
            }
        }
        #endregion

        #region IFontInfo Members

        /// <summary>
        /// All three explicit Clone members route to the public Clone, so each returns a copy of
        /// the wrapped font and never a FakeFontInfo.
        /// </summary>
        IFontInfo IFontInfo.Clone()
        {
            return Clone();
        }

        #endregion

        #region IReadonlyFont Members

        IReadonlyFont IReadonlyFont.Clone()
        {
            return Clone();
        }

        /// <summary>Copies the values of another font in, as the setters do: onto this language's own font.</summary>
        public void Load(IReadonlyFont font)
        {
            // When the item is added on this path, the whole load raises a single Font
            // notification instead of one per copied property.
            SetFontValue(t => t.Load(font));
        }

        public IEditableFontInfo Clone()
        {
            // Copies whichever font is current, the item's or the language fallback, depending on
            // _isUseRealFont's source.
            return Font.Clone();
        }
        #endregion

        IWritableFont IWritableFont.Clone()
        {
            return Clone();
        }
    }
}
