/*
 * Applies font, alignment and position changes to the language-specific text of one designer item.
 * Initialize checks its arguments and passes them to the subclass's ApplyOperation, and
 * BindTargets stores the design item, refresher, text model and language service. Every font and
 * position method reads those stored targets, so BindTargets must run before any of them, or the
 * null fields throw. Each Set, Align and Move method puts its change between two RefreshTextEdit
 * records in the current Reversible transaction and refreshes the view at once. The Preview
 * methods make the same change and refresh, but record no edits.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesigner.Binders.Text;
using FenviDor.GraphicsDesigner.Operations.Text;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Window;
using ICSharpCode.WpfDesign;
using Reversible;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;

namespace TextStyling
{
    /// <summary>
    /// Subclasses decide which language is edited, how Initialize binds its targets, and the
    /// answers to CheckStatusId and UseFontStyle.
    /// </summary>
    internal abstract class TextOperationBase : IHandleTextOperation
    {
        /// <summary>
        /// Refreshes the rendered text and its size after a change; null until BindTargets runs.
        /// </summary>
        private ITextRefreshable textRefreshable;

        /// <summary>
        /// Used by GetFont and GetTextPosition to find the language object when a model item has to
        /// be created.
        /// </summary>
        private ILanguageConfigurationService languageConfigurationService;

        /// <summary>
        /// The model whose per-language items hold the font and, when UsePositionSettingsOfItem is
        /// on, the position.
        /// </summary>
        private IWritableTextModel textModel;

        /// <summary>
        /// Target of the recorded refresh edits, and the item whose text blocks and view size the
        /// Move methods measure.
        /// </summary>
        public DesignItem DesignItem { get; protected set; }

        protected ITextRefreshable GetTextRefresher()
        {
            return textRefreshable;
        }

        protected ILanguageConfigurationService GetLanguageConfig()
        {
            return languageConfigurationService;
        }

        protected IWritableTextModel GetTextModel()
        {
            return textModel;
        }

        /// <summary>
        /// Receives the arguments from Initialize only after they pass the null and id checks.
        /// </summary>
        protected abstract void ApplyOperation(DesignItem designItem, ILanguageConfigurationService languageConfigurationService, int languageId, int statusId);

        /// <summary>
        /// Read again on every GetFont and GetTextPosition call, so the item edited follows
        /// whatever language the subclass reports at that moment.
        /// </summary>
        protected abstract int GetLanguageId();

        public abstract bool CheckStatusId();

        public abstract bool UseFontStyle();

        /// <summary>
        /// A null design item or service throws ArgumentNullException, and the id helpers check the
        /// ids, before any subclass code runs.
        /// </summary>
        public void Initialize(DesignItem designItem, ILanguageConfigurationService languageConfigurationService, int languageId, int statusId)
        {
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }

            if (languageConfigurationService == null)
            {
                throw new ArgumentNullException("languageConfigurationService");
            }

            LanguageIdConstraint.CheckLanguageIdArgument(languageId, "languageId");
            StatusIdConstraint.CheckStatusIdArgument(statusId, "statusId");

            ApplyOperation(designItem, languageConfigurationService, languageId, statusId);
        }

        /// <summary>
        /// languageId and statusId are taken but not stored; only the four targets are kept.
        /// </summary>
        protected void BindTargets(DesignItem designItem, ITextRefreshable refreshable, [NotNull] IWritableTextModel textModel, ILanguageConfigurationService configurationService, int languageId, int statusId)
        {
            DesignItem = designItem;

            this.textRefreshable = refreshable;

            this.textModel = textModel;

            this.languageConfigurationService = configurationService;
        }

        /// <summary>
        /// Runs through ExecuteWithRefresh, which refreshes both text and size, since a new font
        /// size changes the measured size.
        /// </summary>
        public void SetFontSize(double fontSize)
        {
            ExecuteWithRefresh(() => GetFont().FontSize = fontSize);
        }

        /// <summary>
        /// Makes the same change as SetFontSize but adds no edits to the transaction, so only the
        /// view is updated directly.
        /// </summary>
        public void PreviewFontSize(double fontSize)
        {
            GetFont().FontSize = fontSize;

            GetTextRefresher().RefreshText();

            GetTextRefresher().RefreshSize();
        }

        public void SetFontName(FontFamily fontFamily)
        {
            ExecuteWithRefresh(() => GetFont().FontName = fontFamily.Source);
        }

        public void PreviewFontName(FontFamily fontFamily)
        {
            GetFont().FontName = fontFamily.Source;

            GetTextRefresher().RefreshText();

            GetTextRefresher().RefreshSize();
        }

        /// <summary>
        /// Brackets the change itself instead of using ExecuteWithRefresh, with refreshSize false
        /// in both edits and only RefreshText called, since the size is not refreshed for a colour
        /// change.
        /// </summary>
        public void SetFontColor(Color fontColor)
        {
            AddRefreshEditBefore(true, false);

            GetFont().FontColor = fontColor.ToString();

            GetTextRefresher().RefreshText();

            AddRefreshEditAfter(true, false);
        }

        /// <summary>
        /// Preview counterpart of SetFontColor: the text is refreshed, the size is not, and no
        /// edits are recorded.
        /// </summary>
        public void PreviewFontColor(Color fontColor)
        {
            GetFont().FontColor = fontColor.ToString();

            GetTextRefresher().RefreshText();
        }

        public void SetFontBold(bool isBold)
        {
            ExecuteWithRefresh(() => GetFont().IsBold = isBold);
        }

        public void SetFontItalic(bool isItalic)
        {
            ExecuteWithRefresh(() => GetFont().IsItalic = isItalic);
        }

        public void SetFontUnderline(bool isUnderline)
        {
            ExecuteWithRefresh(() => GetFont().IsUnderline = isUnderline);
        }

        public void SetTextAlignment(TextAlignment alignment)
        {
            ExecuteWithRefresh(() => GetFont().Alignment = alignment.FromTextAlignment());
        }

        /// <summary>
        /// All seven properties change inside one ExecuteWithRefresh call, so the transaction gets
        /// a single pair of refresh edits rather than one pair per property.
        /// </summary>
        public void SetFont(FontFamily fontFamily, double fontSize, Color color, bool isBold, bool isItalic, bool isUnderline, TextAlignment alignment)
        {
            ExecuteWithRefresh(
                () =>
                    {
                        var font = GetFont();

                        font.FontName = fontFamily.Source;
                        font.FontSize = fontSize;
                        font.FontColor = color.ToString();
                        font.IsBold = isBold;
                        font.IsItalic = isItalic;
                        font.IsUnderline = isUnderline;
                        font.Alignment = alignment.FromTextAlignment();
                    });
        }

        /// <summary>
        /// Turning on UsePositionSettingsOfItem first makes GetTextPosition return the language
        /// item, not the shared model. Top and bottom margins are zeroed and the sides kept: a
        /// margin of (5,10,5,10) becomes (5,0,5,0).
        /// </summary>
        public void AlignBottom()
        {
            ExecuteWithRefresh(
                () =>
                    {
                        GetTextModel().UsePositionSettingsOfItem = true;

                        var textPosition = GetTextPosition();

                        textPosition.VerticalAlignment = VerticalAlignment.Bottom;

                        textPosition.Margin = new Thickness(textPosition.Margin.Left, 0, textPosition.Margin.Right, 0);
                    });
        }

        /// <summary>
        /// The horizontal alignments zero the left and right margins and keep top and bottom:
        /// (5,10,5,10) becomes (0,10,0,10).
        /// </summary>
        public void AlignHorizontalCenter()
        {
            ExecuteWithRefresh(
                () =>
                {
                    GetTextModel().UsePositionSettingsOfItem = true;

                    var textPosition = GetTextPosition();

                    textPosition.HorizontalAlignment = HorizontalAlignment.Center;

                    textPosition.Margin = new Thickness(0, textPosition.Margin.Top, 0, textPosition.Margin.Bottom);
                });
        }

        public void AlignLeft()
        {
            ExecuteWithRefresh(
                () =>
                {
                    GetTextModel().UsePositionSettingsOfItem = true;

                    var textPosition = GetTextPosition();

                    textPosition.HorizontalAlignment = HorizontalAlignment.Left;

                    textPosition.Margin = new Thickness(0, textPosition.Margin.Top, 0, textPosition.Margin.Bottom);
                });
        }

        public void AlignRight()
        {
            ExecuteWithRefresh(
                () =>
                {
                    GetTextModel().UsePositionSettingsOfItem = true;

                    var textPosition = GetTextPosition();

                    textPosition.HorizontalAlignment = HorizontalAlignment.Right;

                    textPosition.Margin = new Thickness(0, textPosition.Margin.Top, 0, textPosition.Margin.Bottom);
                });
        }

        /// <summary>
        /// Same steps as AlignBottom with Top alignment; the vertical margins are cleared so the
        /// text sits against the top edge.
        /// </summary>
        public void AlignTop()
        {
            ExecuteWithRefresh(
                () =>
                    {
                        GetTextModel().UsePositionSettingsOfItem = true;

                        var textPosition = GetTextPosition();

                        textPosition.VerticalAlignment = VerticalAlignment.Top;

                        textPosition.Margin = new Thickness(textPosition.Margin.Left, 0, textPosition.Margin.Right, 0);
                    });
        }

        /// <summary>
        /// Vertical centring also drops the top and bottom margins so that no offset shifts the
        /// centred text.
        /// </summary>
        public void AlignVerticalCenter()
        {
            ExecuteWithRefresh(
                () =>
                    {
                        GetTextModel().UsePositionSettingsOfItem = true;

                        var textPosition = GetTextPosition();

                        textPosition.VerticalAlignment = VerticalAlignment.Center;

                        textPosition.Margin = new Thickness(textPosition.Margin.Left, 0, textPosition.Margin.Right, 0);
                    });
        }

        /// <summary>
        /// Both alignments become Center and new Thickness() sets every margin to zero, so no
        /// earlier offset survives.
        /// </summary>
        public void MoveCenter()
        {
            ExecuteWithRefresh(
                () =>
                    {
                        GetTextModel().UsePositionSettingsOfItem = true;

                        var textPosition = GetTextPosition();

                        textPosition.HorizontalAlignment = HorizontalAlignment.Center;

                        textPosition.VerticalAlignment = VerticalAlignment.Center;

                        textPosition.Margin = new Thickness();
                    });
        }

        /// <summary>
        /// For each text block of the item, the helper computes a new margin and vertical alignment
        /// from the block's current alignment, margin and rendered height and the view's rendered
        /// height. DesignItem.View is cast to FrameworkElement, which throws InvalidCastException
        /// for any other view type.
        /// </summary>
        public void MoveDown()
        {
            ExecuteWithRefresh(
                () =>
                {
                    GetTextModel().UsePositionSettingsOfItem = true;

                    foreach (TextBlock textBlock in Services.TextBlockHelper.CollectTextBlocksOf(DesignItem))
                    {
                        Tuple<Thickness, VerticalAlignment> relativePosition =
                            Services.TextBlockHelper.NudgeVerticalMargin(textBlock.VerticalAlignment,
                                                                      textBlock.Margin,
                                                                      textBlock.ActualHeight,
                                                                      ((FrameworkElement)DesignItem.View).ActualHeight);

                        var textPosition = GetTextPosition();

                        textPosition.VerticalAlignment = relativePosition.Item2;

                        textPosition.Margin = relativePosition.Item1;
                    }
                });
        }

        /// <summary>
        /// Same loop as MoveDown, but the new vertical placement comes from
        /// NudgeVerticalMarginBack.
        /// </summary>
        public void MoveUp()
        {
            ExecuteWithRefresh(
                () =>
                {
                    GetTextModel().UsePositionSettingsOfItem = true;

                    foreach (TextBlock textBlock in Services.TextBlockHelper.CollectTextBlocksOf(DesignItem))
                    {
                        Tuple<Thickness, VerticalAlignment> relativePosition =
                            Services.TextBlockHelper.NudgeVerticalMarginBack(textBlock.VerticalAlignment,
                                                                    textBlock.Margin,
                                                                    textBlock.ActualHeight,
                                                                    ((FrameworkElement)DesignItem.View).ActualHeight);

                        var textPosition = GetTextPosition();

                        textPosition.VerticalAlignment = relativePosition.Item2;

                        textPosition.Margin = relativePosition.Item1;
                    }
                });
        }

        /// <summary>
        /// Horizontal version of the move loop: it measures ActualWidth of block and view, and
        /// writes the helper's margin and horizontal alignment.
        /// </summary>
        public void MoveLeft()
        {
            ExecuteWithRefresh(
                () =>
                    {
                        GetTextModel().UsePositionSettingsOfItem = true;

                        foreach (TextBlock textBlock in Services.TextBlockHelper.CollectTextBlocksOf(DesignItem))
                        {
                            Tuple<Thickness, HorizontalAlignment> relativePosition =
                                Services.TextBlockHelper.NudgeHorizontalMargin(textBlock.HorizontalAlignment,
                                                                          textBlock.Margin,
                                                                          textBlock.ActualWidth,
                                                                          ((FrameworkElement)DesignItem.View).ActualWidth);

                            var textPosition = GetTextPosition();

                            textPosition.HorizontalAlignment = relativePosition.Item2;

                            textPosition.Margin = relativePosition.Item1;
                        }
                    });
        }

        /// <summary>
        /// Same as MoveLeft, but the new horizontal placement comes from NudgeHorizontalMarginBack.
        /// </summary>
        public void MoveRight()
        {
            ExecuteWithRefresh(
                () =>
                    {
                        GetTextModel().UsePositionSettingsOfItem = true;

                        foreach (TextBlock textBlock in Services.TextBlockHelper.CollectTextBlocksOf(DesignItem))
                        {
                            Tuple<Thickness, HorizontalAlignment> relativePosition =
                                Services.TextBlockHelper.NudgeHorizontalMarginBack(textBlock.HorizontalAlignment,
                                                                           textBlock.Margin,
                                                                           textBlock.ActualWidth,
                                                                           ((FrameworkElement)DesignItem.View).ActualWidth);

                            var textPosition = GetTextPosition();

                            textPosition.HorizontalAlignment = relativePosition.Item2;

                            textPosition.Margin = relativePosition.Item1;
                        }
                    });
        }

        /// <summary>
        /// The font belongs to the item of the language from GetLanguageId, so font changes apply
        /// to that language only.
        /// </summary>
        private IWritableFont GetFont()
        {
            var languageId = GetLanguageId();

            // If the current language has no item yet, one is added to the model, so even a
            // preview can add an item.
            return (GetTextModel().TryGetTextModelItem(languageId) ??
                                    GetTextModel().AddItem(GetLanguageConfig().Languages.GetValue(languageId)))
                .Font;
        }

        /// <summary>
        /// While UsePositionSettingsOfItem is off, the model itself is the position, shared across
        /// languages; when on, the current language's item is used, created if missing. Each Align
        /// and Move method switches the flag on first, so it always edits the item.
        /// </summary>
        private IWritableTextPosition GetTextPosition()
        {
            if (!GetTextModel().UsePositionSettingsOfItem)
            {
                return GetTextModel();
            }

            var languageId = GetLanguageId();

            return GetTextModel().TryGetTextModelItem(languageId) ??
                   GetTextModel().AddItem(GetLanguageConfig().Languages.GetValue(languageId));
        }

        /// <summary>
        /// Records nothing when no transaction is open; the change itself still happens in the
        /// caller. The second RefreshTextEdit argument is true here and false in
        /// AddRefreshEditAfter, marking the two ends of one change.
        /// </summary>
        private void AddRefreshEditBefore(bool refreshText = true, bool refreshSize = true)
        {
            if (Transaction.Current != null)
            {
                Transaction.Current.AddEdit(new RefreshTextEdit(DesignItem, true, refreshText, refreshSize));
            }
        }

        /// <summary>
        /// Both flags default to true; only SetFontColor passes false for the size.
        /// </summary>
        private void AddRefreshEditAfter(bool refreshText = true, bool refreshSize = true)
        {
            if (Transaction.Current != null)
            {
                Transaction.Current.AddEdit(new RefreshTextEdit(DesignItem, false, refreshText, refreshSize));
            }
        }

        /// <summary>
        /// The order is a before-edit, then the change, then an immediate text and size refresh,
        /// then an after-edit, so the recorded edits sit on both sides of the change in the current
        /// transaction.
        /// </summary>
        private void ExecuteWithRefresh(Action action)
        {
            AddRefreshEditBefore();

            action();

            GetTextRefresher().RefreshText();

            GetTextRefresher().RefreshSize();

            AddRefreshEditAfter();
        }
    }
}
