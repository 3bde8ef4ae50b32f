/*
 * Base class for text font and position editing on a designer item, with each setter working on
 * the font or position entry that belongs to the current status ID. A subclass supplies the status
 * ID and its own setup in InitializeCore, and stores its collaborators through SetTargets, which
 * must run before any setter. Most Set, Align and Move calls go through ApplyToModel, which
 * records a text-refresh edit, changes the model, refreshes the view, then records a size-refresh
 * edit in the ambient Transaction. Preview calls write to the base font entry directly and refresh
 * the view without recording any edit.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.WpfDesign;
using Reversible;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesigner.Binders.Text;
using FenviDor.GraphicsDesigner.Operations.Text;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;

namespace FontEditing
{
    /// <summary>
    /// Shared logic for font operations, where subclasses decide which status entry is edited
    /// through GetStatusId.
    /// </summary>
    internal abstract class FontOperationBase:IHandleTextOperation
    {        
        public DesignItem DesignItem { get; protected set; }

        /// <summary>
        /// Set only by SetTargets, so it stays null until a subclass calls that method.
        /// </summary>
        private ITextRefreshable textRefreshable;

        private ILanguageConfigurationService languageConfigurationService;

        private IWritableTextModel writableTextModel;

        protected ITextRefreshable GetTextRefreshable()
        {
            return textRefreshable;
        }

        protected ILanguageConfigurationService GetLanguageService()
        {
            return languageConfigurationService;
        }

        protected IWritableTextModel GetTextModel()
        {
            return writableTextModel;
        }

        /// <summary>
        /// Called by Initialize only after the item, service, language ID and status ID have passed
        /// validation.
        /// </summary>
        protected abstract void InitializeCore(DesignItem designItem, ILanguageConfigurationService languageConfigurationService,int languageId, int statusId);

        protected abstract int GetStatusId();

        public abstract bool CheckStatusId();

        public abstract bool UseFontStyle();

        /// <summary>
        /// languageId and statusId are accepted here but not stored; the base class gets the status
        /// ID later through GetStatusId.
        /// </summary>
        protected void SetTargets(DesignItem designItem,ITextRefreshable textRefreshable,
            [NotNull] IWritableTextModel textModel, ILanguageConfigurationService languageConfigurationService,
            int languageId, int statusId)
        {
            DesignItem = designItem;
            this.textRefreshable = textRefreshable;

            this.languageConfigurationService = languageConfigurationService;

            writableTextModel = textModel;
        }
        public void Initialize(DesignItem designItem,ILanguageConfigurationService languageConfigurationService, int languageId, int statusId)
        {
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }

            if (languageConfigurationService == null)
            {
                throw new ArgumentNullException("languageConfigurationService");
            }

            // These helpers validate the IDs before InitializeCore runs, so subclasses only
            // receive values that passed these checks.
            FenviDor.Hmi.Configurations.Language.LanguageIdConstraint.CheckLanguageIdArgument(languageId, "languageId");
            FenviDor.Hmi.Window.StatusIdConstraint.CheckStatusIdArgument(statusId, "statusId");
            
            InitializeCore(designItem,languageConfigurationService,languageId, statusId);
        }

        public void SetFontSize(double fontSize)
        {
            // The value is wrapped in an anonymous object that the lambda below closes over, and
            // every item gets the same size.
            var internalArg = new{fontSize};

            // Each writable font entry gets its own ApplyToModel call, so one refresh-edit pair is
            // recorded per entry.
            foreach (var writableFontModelItem in WritableFontModelItems)
            {                
                this.ApplyToModel(() => writableFontModelItem.FontSize = internalArg.fontSize);
            }
        }

        /// <summary>
        /// Writes only to the base entry for the current status and refreshes text and size, but
        /// records no Transaction edit.
        /// </summary>
        public void PreviewFontSize(double fontSize)
        {
            this.BaseWritableFontModelItem.FontSize = fontSize;

            this.GetTextRefreshable().RefreshText();

            this.GetTextRefreshable().RefreshSize();
        }

        public void SetFontName(FontFamily font)
        {
            var internalArg = new {font};
            foreach (var writableFontModelItem in WritableFontModelItems)
            {
                // FontFamily.Source is the family name string that is stored as the font name.
                this.ApplyToModel(() => writableFontModelItem.FontName = internalArg.font.Source);
            }
        }

        public void PreviewFontName(FontFamily font)
        {            
            this.BaseWritableFontModelItem.FontName = font.Source;

            this.GetTextRefreshable().RefreshText();

            this.GetTextRefreshable().RefreshSize();
        }

        /// <summary>
        /// Does not use ApplyToModel: for each entry it records a text edit with binderCombined
        /// false, stores the colour as its ToString form, refreshes only the text, and records a
        /// size edit. RefreshSize is not called on the view.
        /// </summary>
        public void SetFontColor(System.Windows.Media.Color color)
        {           
            foreach (var writableFontModelItem in WritableFontModelItems)
            {
                this.RefreshTextUppLevel(true, false);
                writableFontModelItem.FontColor = color.ToString();
                this.GetTextRefreshable().RefreshText();
                this.RefreshSizeUppLevel(true, false);
            }
        }

        /// <summary>
        /// Colour does not change layout, so the preview refreshes only the text.
        /// </summary>
        public void PreviewFontColor(Color color)
        {                        
            this.BaseWritableFontModelItem.FontColor = color.ToString();
            this.GetTextRefreshable().RefreshText();
        }

        public void SetFontBold(bool isBold)
        {
            var internalArg = new {isBold};

            foreach (var writableFontModelItem in WritableFontModelItems)
            {
                this.ApplyToModel(() => writableFontModelItem.IsBold = internalArg.isBold);
            }
        }

        public void SetFontItalic(bool isItalic)
        {
            var internalArg = new {isItalic};

            foreach (var writableFontModelItem in WritableFontModelItems)
            {
                
                this.ApplyToModel(() => writableFontModelItem.IsItalic = internalArg.isItalic);
            }
        }

        /// <summary>
        /// Unlike bold and italic, underline is applied only to the base entry for the current
        /// status, even when the model holds several entries.
        /// </summary>
        public void SetFontUnderline(bool isUnderline)
        {
            var internalArg = new {vm = this, isUnderline};

            this.ApplyToModel(() => internalArg.vm.BaseWritableFontModelItem.IsUnderline = internalArg.isUnderline);
        }

        public void SetTextAlignment(TextAlignment alignment)
        {
            var internalArg = new {alignment};

            foreach (var writableFontModelItem in WritableFontModelItems)
            {
                this.ApplyToModel(() => writableFontModelItem.Alignment = internalArg.alignment.FromTextAlignment());
            }
        }

        /// <summary>
        /// Sets all font properties and the alignment on the base entry inside one ApplyToModel
        /// call, so only one text edit and one size edit are recorded.
        /// </summary>
        public void SetFont(FontFamily font, double fontSize, Color color, bool isBold, bool isItalic, bool isUnderline,
            TextAlignment alignment)
        {
            var internalArg =
                new {vm = this, font, fontSize, color, isBold, isItalic, isUnderline, alignment};

            this.ApplyToModel(
                () =>
                {
                    var currentFont = internalArg.vm.BaseWritableFontModelItem;
                    currentFont.FontName = internalArg.font.Source;
                    currentFont.FontSize = internalArg.fontSize;
                    currentFont.FontColor = internalArg.color.ToString();
                    currentFont.IsBold = internalArg.isBold;
                    currentFont.IsItalic = internalArg.isItalic;
                    currentFont.IsUnderline = internalArg.isUnderline;
                    currentFont.Alignment = internalArg.alignment.FromTextAlignment();
                });
        }

        public void AlignBottom()
        {           
            // In every Align and Move method the flag is set first, because BaseWritablePosition
            // returns the text model itself while the flag is false. Setting it makes the change
            // go to the per-status entry instead.
            this.ApplyToModel(() =>
            {
                this.GetTextModel().UsePositionSettingsOfItem = true;

                var basePosition = this.BaseWritablePosition;
                    
                basePosition.VerticalAlignment = VerticalAlignment.Bottom;
                    
                // Vertical placement clears the top and bottom margins and keeps the horizontal
                // ones; a margin of (5,10,5,20) becomes (5,0,5,0).
                basePosition.Margin = new Thickness(basePosition.Margin.Left, 0,
                    basePosition.Margin.Right, 0);  
            });
        }
        public void AlignHorizontalCenter()
        {
            this.ApplyToModel(() =>
            {                
                this.GetTextModel().UsePositionSettingsOfItem = true;

                var basePosition = this.BaseWritablePosition;

                basePosition.HorizontalAlignment = HorizontalAlignment.Center;
                // Horizontal placement clears the left and right margins and keeps the vertical
                // ones; (5,10,5,20) becomes (0,10,0,20).
                basePosition.Margin = new Thickness(0, basePosition.Margin.Top,
                    0, basePosition.Margin.Bottom);                     
            });            
        }
        public void AlignLeft()
        {
            this.ApplyToModel(() =>
            {
                this.GetTextModel().UsePositionSettingsOfItem = true;

                var basePosition = this.BaseWritablePosition;
                    
                basePosition.HorizontalAlignment = HorizontalAlignment.Left;

                basePosition.Margin = new Thickness(0, basePosition.Margin.Top,
                    0, basePosition.Margin.Bottom);
            });
        }
        public void AlignRight()
        {
            this.ApplyToModel(() =>
            {
                this.GetTextModel().UsePositionSettingsOfItem = true;

                var basePosition = this.BaseWritablePosition;
                                        
                basePosition.HorizontalAlignment = HorizontalAlignment.Right;                                                                                
                    
                basePosition.Margin = new Thickness(0, basePosition.Margin.Top,
                    0, basePosition.Margin.Bottom);                                                
            });
        }
        public void AlignTop()
        {
            this.ApplyToModel(() =>
            {
                this.GetTextModel().UsePositionSettingsOfItem = true;

                var basePosition = this.BaseWritablePosition;
                                                                                
                basePosition.VerticalAlignment = VerticalAlignment.Top;
                                                                                
                basePosition.Margin = new Thickness(basePosition.Margin.Left,
                    0, basePosition.Margin.Right, 0);
            });
        }
        public void AlignVerticalCenter()
        {
            this.ApplyToModel(() =>
            {
                this.GetTextModel().UsePositionSettingsOfItem = true;

                var basePosition = this.BaseWritablePosition;
                    
                basePosition.VerticalAlignment = VerticalAlignment.Center;
                    
                basePosition.Margin = new Thickness(basePosition.Margin.Left, 0,
                    basePosition.Margin.Right, 0);
            });
        }
        public void MoveCenter()
        {
            this.ApplyToModel(() =>
            {
                this.GetTextModel().UsePositionSettingsOfItem = true;

                var basePosition = this.BaseWritablePosition;

                basePosition.HorizontalAlignment = HorizontalAlignment.Center;
                basePosition.VerticalAlignment = VerticalAlignment.Center;
            
                // Centring on both axes resets the whole margin to zero on all four sides.
                basePosition.Margin = default(Thickness);
            });
        }
        public void MoveDown()
        {
            this.ApplyToModel(() =>
            {
                this.GetTextModel().UsePositionSettingsOfItem = true;
                // A new margin and alignment are worked out for each text block that is found. All
                // results are written to the same base position, so with several blocks the last
                // one decides. With no blocks, only the flag changes.
                foreach (var textBlock in FontPropertyHelper.GetTextBlocks(this.DesignItem))
                {
                    // This cast throws InvalidCastException if the designer view is not a
                    // FrameworkElement.
                    var view = (FrameworkElement)this.DesignItem.View;
                    // The helper takes the block's current vertical alignment, its margin, and the
                    // rendered heights of the block and its container. It returns the new margin
                    // as Item1 and the new alignment as Item2.
                    var positionTuple = FontPropertyHelper.GetMoveDownPosition(textBlock.VerticalAlignment,
                        textBlock.Margin, textBlock.ActualHeight, view.ActualHeight);
                    var basePosition = this.BaseWritablePosition;

                    basePosition.VerticalAlignment = positionTuple.Item2;                    
                    basePosition.Margin = positionTuple.Item1;                    
                }                
            });
        }
        public void MoveUp()
        {
            this.ApplyToModel(() =>
            {
                this.GetTextModel().UsePositionSettingsOfItem = true;
                foreach (var textBlock in FontPropertyHelper.GetTextBlocks(this.DesignItem))
                {
                    var view = (FrameworkElement)this.DesignItem.View;
                    var positionTuple = FontPropertyHelper.GetMoveUpPosition(textBlock.VerticalAlignment,
                        textBlock.Margin, textBlock.ActualHeight, view.ActualHeight);
                    var basePosition = this.BaseWritablePosition;

                    basePosition.VerticalAlignment = positionTuple.Item2;                    
                    basePosition.Margin = positionTuple.Item1;                    
                }                
            });
        }
        public void MoveLeft()
        {            
            this.ApplyToModel(() =>
            {
                this.GetTextModel().UsePositionSettingsOfItem = true;
                foreach (var textBlock in FontPropertyHelper.GetTextBlocks(this.DesignItem))
                {
                    var view = (FrameworkElement)this.DesignItem.View;
                    // The horizontal moves use the block's and view's rendered widths instead of
                    // their heights.
                    var positionTuple = FontPropertyHelper.GetMoveLeftPosition(textBlock.HorizontalAlignment,
                        textBlock.Margin, textBlock.ActualWidth, view.ActualWidth);
                    var basePosition = this.BaseWritablePosition;

                    basePosition.HorizontalAlignment = positionTuple.Item2;                    
                    basePosition.Margin = positionTuple.Item1;                    
                }
            });
        }
        public void MoveRight()
        {
           this.ApplyToModel(() =>
            {
                this.GetTextModel().UsePositionSettingsOfItem = true;
                foreach (var textBlock in FontPropertyHelper.GetTextBlocks(this.DesignItem))
                {
                    var view = (FrameworkElement)this.DesignItem.View;
                    var positionTuple = FontPropertyHelper.GetMoveRightPosition(textBlock.HorizontalAlignment,
                        textBlock.Margin, textBlock.ActualWidth, view.ActualWidth);
                    var basePosition = this.BaseWritablePosition;
                                        
                    basePosition.HorizontalAlignment = positionTuple.Item2;                    
                    basePosition.Margin = positionTuple.Item1;                    
                }
            });
        }

        /// <summary>
        /// Returns the font of the text item for the current status. If there is none yet, it adds
        /// one using the value that Languages returns for that status ID, so reading this property
        /// can add a new item to the model.
        /// </summary>
        private IWritableFont BaseWritableFontModelItem
        {
            get
            {                
                var statusId = this.GetStatusId();
                
                return
                    (IWritableFont)
                        (GetTextModel().TryGetTextModelItem(statusId)
                         ?? GetTextModel().AddItem(GetLanguageService().Languages.GetValue(statusId)))
                            .Font;
            }
        }

        /// <summary>
        /// Builds the list of font entries a setter should touch. A single-selector model provides
        /// its own list, while any other model yields a one-item list holding the base entry.
        /// </summary>
        private List<IWritableFont> WritableFontModelItems
        {
            get
            {
                try
                {
                    var items = new List<IWritableFont>();

                    this.GetStatusId();

                    var singleSelectorModel = this.GetTextModel() as SingleSelectorWritableTextModelAdapter;
                    if (singleSelectorModel != null)
                    {
                        items = singleSelectorModel.GetTrySetTextModelItem();
                    }
                    else
                    {
                        var firstItem = this.BaseWritableFontModelItem;
                        items.Add(firstItem);
                    }

                    return items;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// While UsePositionSettingsOfItem is false the text model itself acts as the position.
        /// Once it is true, the per-status item is returned, and it is created if missing, in the
        /// same way as the font entry.
        /// </summary>
        private IWritableTextPosition BaseWritablePosition
        {
            get
            {
                if (!this.GetTextModel().UsePositionSettingsOfItem)
                {
                    return this.GetTextModel();
                }

                var statusId = this.GetStatusId();

                return
                    this.GetTextModel().TryGetTextModelItem(statusId)
                    ??
                    this.GetTextModel().AddItem(GetLanguageService().Languages.GetValue(statusId));
            }
        }

        /// <summary>
        /// Records a RefreshTextEdit whose second argument is true, for text. When no ambient
        /// Transaction exists, nothing is recorded.
        /// </summary>
        private void RefreshTextUppLevel(bool doBind = true, bool binderCombined = true)
        {
            if (Transaction.Current != null)
            {
                Transaction.Current.AddEdit(
                    new RefreshTextEdit(this.DesignItem, true, doBind, binderCombined));
            }
        }

        /// <summary>
        /// Same as the text variant but passes false, so the recorded edit refreshes size instead
        /// of text.
        /// </summary>
        private void RefreshSizeUppLevel(bool doBind = true, bool binderCombined = true)
        {
            if (Transaction.Current != null)
            {
                Transaction.Current.AddEdit(
                    new RefreshTextEdit(this.DesignItem, false, doBind, binderCombined));
            }            
        }
        
        /// <summary>
        /// Order of steps: the text-refresh edit is recorded before the change, then the view's
        /// text and size are refreshed, then the size-refresh edit is recorded after it. The change
        /// itself therefore sits between the two recorded refresh edits in the transaction.
        /// </summary>
        private void ApplyToModel(Action action)
        {           
            RefreshTextUppLevel();

            action();

            GetTextRefreshable().RefreshText();
            GetTextRefreshable().RefreshSize();
            RefreshSizeUppLevel();
        }
    }
        
}
