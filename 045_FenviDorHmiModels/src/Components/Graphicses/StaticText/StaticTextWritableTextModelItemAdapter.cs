namespace FenviDor.Hmi.Models.Components.Graphicses.StaticText
{
    using System;
    using System.Windows;

    using Torvoto.Annotations;
    using FenviDor.Font;
    using FenviDor.Hmi.Components.Graphicses.StaticText;
    using FenviDor.Hmi.Components.Text;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Font;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
    using FenviDor.Hmi.Models.Font;

    /// <summary>
    /// Provides methods for modifying <see cref="IWritableTextModelItem"/> instance.
    /// </summary>
    public class StaticTextWritableTextModelItemAdapter : IWritableTextModelItem, IFontStyleText
    {
        #region Fields

        /// <summary>
        /// Gets the <see cref="IStaticTextContentModel"/> instance that will be adapted.
        /// </summary>
        private readonly IStaticTextContentModel _staticTextContentModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StaticTextWritableTextModelItemAdapter"/> class.
        /// </summary>
        /// <param name="staticTextContentModel">
        /// The <see cref="IStaticTextContentModel"/> instance that will be adapted.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="staticTextContentModel"/> is <c>null</c>.
        /// </exception>
        public StaticTextWritableTextModelItemAdapter([NotNull] IStaticTextContentModel staticTextContentModel)
        {
            if (staticTextContentModel == null)
            {
                throw new ArgumentNullException(nameof(staticTextContentModel));
            }

            // The language id is checked up front so every adapter wraps a valid language; the
            // parameter name is reported as given.
            LanguageIdConstraint.CheckLanguageIdArgument(staticTextContentModel.LanguageSN, "staticTextContentInfo.LanguageSN");

            this._staticTextContentModel = staticTextContentModel;
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether <see cref="IFontStyleText.Font"/> is inherited.
        /// </summary>
        public bool UseFontStyle => this._staticTextContentModel.FontStyleInfo.UseFontStyle;

        /// <summary>
        /// Gets the ID of the language.
        /// </summary>
        public int LanguageId => this._staticTextContentModel.LanguageSN;

        /// <summary>
        /// Gets or sets the text displayed.
        /// </summary>
        public string Text
        {
            get => this._staticTextContentModel.LabelContent;
            set => this._staticTextContentModel.LabelContent = value;
        }

        #region IReadonlyTextModelItem

        /// <summary>
        /// Gets the font used in string display.
        /// </summary>
        IReadonlyFont IReadonlyTextModelItem.Font
        {
            get
            {
                // With a font style, the font comes from the current project's style library; with
                // no project or no matching style it falls back to the default font. Without a
                // style, a null stored font also falls back to the default.
                INewFontInfo font = this._staticTextContentModel.FontStyleInfo.UseFontStyle
                               ? Services.HmiServices.ProjectService.CurrentProject?.Services.FontStyleLibraryService
                                     .GetNewFontByFontStyleName(this._staticTextContentModel.FontStyleInfo.FontStyleName)
                                 ?? new NewFontData(NewFontDto.Default())
                               : this._staticTextContentModel.FontStyleInfo.Font ?? new NewFontData(NewFontDto.Default());
                // The explicit interface getter and the public Font property build the same font,
                // so both must change together.
                return new NewFontInfoToEditableFontInfoAdapter(font);
            }
        }

        /// <summary>
        /// Gets the font used in string display.
        /// </summary>
        public IWritableFont Font
        {
            get
            {
                // Each read builds a new adapter, so edits through it go to the resolved font
                // object, which may be a fresh default rather than stored data.
                INewFontInfo font = this._staticTextContentModel.FontStyleInfo.UseFontStyle
                               ? Services.HmiServices.ProjectService.CurrentProject?.Services.FontStyleLibraryService
                                     .GetNewFontByFontStyleName(this._staticTextContentModel.FontStyleInfo.FontStyleName)
                                 ?? new NewFontData(NewFontDto.Default())
                               : this._staticTextContentModel.FontStyleInfo.Font ?? new NewFontData(NewFontDto.Default());
                return new NewFontInfoToEditableFontInfoAdapter(font);
            }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get => this._staticTextContentModel.Position.LeftRightPosition.GetHorizontalAlignment();
            set => this._staticTextContentModel.Position.LeftRightPosition = value.GetHorizontalAlignment();
        }

        /// <summary>
        /// Gets or sets the vertical alignment.
        /// </summary>
        public VerticalAlignment VerticalAlignment
        {
            get => this._staticTextContentModel.Position.TopBottomPosition.GetVerticalAlignment();
            set => this._staticTextContentModel.Position.TopBottomPosition = value.GetVerticalAlignment();
        }

        /// <summary>
        /// Gets or sets the margin.
        /// </summary>
        public Thickness Margin
        {
            get => this._staticTextContentModel.Position.GetMargin();
            set => this._staticTextContentModel.Position.SetMargin(value);
        }

        #endregion
    }
}
