/*
 * Reads and writes font and alignment settings across the items of a graphics designer, and
 * computes small margin nudges for aligned elements. The readers turn each item into text blocks
 * with CollectTextBlocksOf, which descends into group canvases, and then reduce the list to one
 * shared value or to a marker meaning none or mixed. The writers all go through SetTextProperty.
 * For each item it asks an optional IHandleTextOperationFactory for a text operation keyed by the
 * project's current language and status, sends the change through that operation when one exists,
 * and otherwise writes straight onto the collected text blocks. ApplyToTextItems runs the same
 * per-item dispatch for callers' own actions, and the Nudge methods only compute a new Thickness
 * and alignment from their arguments.
 */
namespace Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using Torvoto.Annotations;
    using Torvoto.Presentation;
    using FenviDor.GraphicsDesigner;
    using FenviDor.GraphicsDesigner.Binders.Components;
    using FenviDor.GraphicsDesigner.Operations.Text;
    using FenviDor.GraphicsDesigner.Presentation;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi.Components.Text;
    using FenviDor.Models.HMI;
    using GroupGraphicsCommands;
    using ICSharpCode.WpfDesign;

    /// <summary>
    /// The class has no fields, so every method works only from its arguments and the services it
    /// reaches through them.
    /// </summary>
    internal static class TextBlockHelper
    {
        /// <summary>
        /// Gets a value indicating whether the unlocked items hold anything whose font can be edited.
        /// </summary>
        /// <param name="context">The design context.</param>
        /// <returns><c>true</c> if any item carries font settings, otherwise <c>false</c>.</returns>
        public static bool HasFontTargets(object context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // The context must be a DesignContext; any other non-null object fails the cast. Any
            // stops at the first unlocked item that IsFontTarget accepts, so later items are not
            // inspected.
            return ServiceContainerExtension.GetRootService(((DesignContext)context).Services).GetUnlockedItems().Any(IsFontTarget);
        }

        /// <summary>
        /// Gets a value indicating whether the item carries font settings.
        /// </summary>
        /// <param name="item">The design item.</param>
        /// <returns><c>true</c> if the item or one of its children carries font settings, otherwise <c>false</c>.</returns>
        public static bool IsFontTarget(object item)
        {
            if (item == null)
            {
                return false;
            }

            // A non-null item must be a DesignItem or the cast throws. An item whose view has not
            // been created yet counts as having no font.
            var view = ((DesignItem)item).View;
            if (view == null)
            {
                return false;
            }

            // Three kinds of view count directly: a view exposing a text block, a bare TextBlock,
            // or a selector. IsTextItem accepts only the first of these, so an item can be a font
            // target without being a text item.
            if (view is IHasTextBlock || view is TextBlock || view is ISelector)
            {
                return true;
            }

            // Any other view counts only if it is a group canvas. In that case the check recurses
            // into its children, so groups nested in groups are searched to any depth, and the
            // first matching child ends the search.
            if (!GroupElementsCommand.IsGroupCanvas(item))
            {
                return false;
            }

            return ((DesignItem)item).ContentProperty.CollectionElements.Any(IsFontTarget);
        }

        /// <summary>
        /// Flattens every item through CollectTextBlocksOf into one list, keeping item order. The
        /// null check runs at call time because the method builds a list rather than yielding. An
        /// item given twice contributes its blocks twice, and an empty input or one with only
        /// non-text items gives an empty list.
        /// </summary>
        [NotNull]
        public static IEnumerable<TextBlock> CollectTextBlocks([NotNull] IEnumerable<DesignItem> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            var result = new List<TextBlock>();

            foreach (var item in items)
            {
                result.AddRange(CollectTextBlocksOf(item));
            }

            return result;
        }

        /// <summary>
        /// Returns the text blocks that carry an item's font, tested in a fixed order: a TextBlock
        /// view, a view's own text block, the children of a group canvas, then a selector's state
        /// for the current status. The first two tests end the search at once, but group children
        /// are added and the selector test still follows. Null items, items without a view and
        /// views of no listed kind give an empty list, never null.
        /// </summary>
        [NotNull]
        public static IEnumerable<TextBlock> CollectTextBlocksOf([CanBeNull]object item)
        {
            var result = new List<TextBlock>();

            if (item == null || ((DesignItem)item).View == null)
            {
                return result;
            }

            // If item.View is TextBlock, return it.
            var textBlock = ((DesignItem)item).View as TextBlock;
            if (textBlock != null)
            {
                result.Add(textBlock);
                return result;
            }

            // If item.View has TextBlock property, return it.
            var viewWithTextBlock = ((DesignItem)item).View as IHasTextBlock;
            // The null-conditional keeps a view whose TextBlock is still null from matching; such
            // a view falls through to the later tests.
            if (viewWithTextBlock?.TextBlock != null)
            {
                result.Add(viewWithTextBlock.TextBlock);
                return result;
            }

            // If not a simple textblock, search children.
            if (GroupElementsCommand.IsGroupCanvas(item))
            {
                foreach (var element in ((DesignItem)item).ContentProperty.CollectionElements)
                {
                    // Children are visited in collection order and subgroups are expanded in
                    // place, so a group holding text A and then a subgroup with B and C yields A,
                    // B, C.
                    result.AddRange(CollectTextBlocksOf(element));
                }
            }

            // SingleSelectorState?
            var shape = ((DesignItem) item).View as SingleSelector;
            if (shape != null)
            {
                var statusId = ServiceContainerExtension.GetStorageService(((DesignItem)item).Services).HmiProject.Services.StatusService.CurrentStatusId;

                // The block is created before the state lookup but is added only when a state
                // matches. It is a new object filled from the state's font data, not the
                // selector's own element, so values written to it later stay on this copy.
                var tb = new TextBlock();
                // The cast succeeds only if ItemsSource is a List<IReadonlyText> or a type derived
                // from it. Any other source gives null, so no state is found and the result stays
                // empty. FirstOrDefault takes the first state whose StatusId equals the current
                // status id and ignores later ones with the same id.
                var states = shape.ItemsSource as List<IReadonlyText>;
                var state = states?.FirstOrDefault(i => i.StatusId == statusId);

                if (state != null)
                {
                    // The color string goes through BrushConverter, so it may be a named color or
                    // a hex code such as #FF0000. A string the converter cannot parse makes it
                    // throw.
                    tb.Foreground = (Brush) 
                        new BrushConverter().ConvertFromString(state.Font.FontColor);
                    tb.FontFamily = new FontFamily(state.Font.FontName);
                    tb.FontSize = state.Font.FontSize;
                    tb.TextDecorations = state.Font.IsUnderline ? CustomTextDecorations.Underline : CustomTextDecorations.Empty;
                    tb.FontWeight = state.Font.IsBold ? FontWeights.Bold : FontWeights.Normal;
                    tb.FontStyle = state.Font.IsItalic ? FontStyles.Italic : FontStyles.Normal;

                    result.Add(tb);
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the font name.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <returns>The font name.</returns>
        [NotNull]
        public static string GetFontName([NotNull] IEnumerable<DesignItem> items)
        {
            // Returns the one family name shared by all collected blocks, or an empty string when
            // there are no blocks or they differ. For example, Arial, Arial gives Arial, while
            // Arial, Tahoma returns empty at the second block. An empty fontName means not yet
            // set, so empty followed by Arial gives Arial, but Arial followed by empty gives
            // empty. The comparison is ordinal and case-sensitive.
            var fontName = "";

            foreach (var textBlock in CollectTextBlocks(items).ToList())
            {
                if (string.IsNullOrEmpty(fontName))
                {
                    fontName = textBlock.FontFamily.Source;
                }
                else
                {
                    if (fontName != textBlock.FontFamily.Source)
                    {
                        return "";
                    }
                }
            }

            return fontName;
        }

        /// <summary>
        /// Gets the size of the font.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <returns>The font size.</returns>
        public static double GetCommonFontSize([NotNull] IEnumerable<DesignItem> items)
        {
            // The value -999 marks no blocks or mixed sizes; the return type has no null, so
            // callers must test for it. Sizes are compared with DoubleUtil.AreClose, so values
            // that differ only by rounding noise count as equal. For example, 12, 12 gives 12; 12,
            // 14 returns -999 at the second block; no blocks gives -999.
            const double defaultFontSize = -999;
            var fontSize = defaultFontSize;

            foreach (var textBlock in CollectTextBlocks(items).ToList())
            {
                if (DoubleUtil.AreClose(fontSize, defaultFontSize))
                {
                    fontSize = textBlock.FontSize;
                }
                else
                {
                    if (!DoubleUtil.AreClose(fontSize, textBlock.FontSize))
                    {
                        return defaultFontSize;
                    }
                }
            }

            return fontSize;
        }

        /// <summary>
        /// Gets a value indicating whether is bold.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <returns><c>true</c> if the font is bold, otherwise <c>false</c>.</returns>
        public static bool AllBold([NotNull] IEnumerable<DesignItem> items)
        {
            // An empty list gives false rather than the vacuous true of All, so a selection with
            // no text never reads as bold. The match is exact: a SemiBold or ExtraBold block makes
            // the result false.
            var textBlocks = CollectTextBlocks(items).ToList();

            return textBlocks.Any() && textBlocks.All(tb => tb.FontWeight == FontWeights.Bold);
        }

        /// <summary>
        /// Gets a value indicating whether is italic.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <returns><c>true</c> if the font is italic, otherwise <c>false</c>.</returns>
        public static bool AllItalic([NotNull] IEnumerable<DesignItem> items)
        {
            // Follows the same rule as AllBold: no blocks gives false, and only FontStyles.Italic
            // counts, so an Oblique block makes the result false.
            var textBlocks = CollectTextBlocks(items).ToList();

            return textBlocks.Any() && textBlocks.All(tb => tb.FontStyle == FontStyles.Italic);
        }

        /// <summary>
        /// Gets a value indicating whether is underline.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <returns><c>true</c> if the font underlined, otherwise <c>false</c>.</returns>
        public static bool AllUnderlined([NotNull] IEnumerable<DesignItem> items)
        {
            var textBlocks = CollectTextBlocks(items).ToList();

            // The == here compares references for this collection type. Only blocks holding the
            // very CustomTextDecorations.Underline object match, which is the object that
            // SetUnderline's direct path and CollectTextBlocksOf assign.
            return textBlocks.Any() && textBlocks.All(tb => tb.TextDecorations == CustomTextDecorations.Underline);
        }

        /// <summary>
        /// Gets the text alignment.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <returns>The alignment.</returns>
        [CanBeNull]
        public static TextAlignment? GetCommonTextAlignment([NotNull] IEnumerable<DesignItem> items)
        {
            // Null means no blocks or mixed alignments. The first block sets the value, and
            // continue keeps it from being compared with itself. For example, Left, Left gives
            // Left; Left, Center gives null.
            TextAlignment? textAlignment = null;

            foreach (var textBlock in CollectTextBlocks(items).ToList())
            {
                if (!textAlignment.HasValue)
                {
                    textAlignment = textBlock.TextAlignment;
                    continue;
                }

                if (textAlignment != textBlock.TextAlignment)
                {
                    return null;
                }
            }

            return textAlignment;
        }

        /// <summary>
        /// Gets the font color.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <returns>The code.</returns>
        public static string GetSingleForegroundText([NotNull] IEnumerable<DesignItem> items)
        {
            // Reports a color only when exactly one block is collected. Zero blocks, or two or
            // more even if they share a color, give an empty string, and a group holding two texts
            // is two blocks. For a SolidColorBrush the text is the color in #AARRGGBB form, such
            // as #FFFF0000.
            var colorCode = "";
            var textBlocks = CollectTextBlocks(items).ToList();

            if (textBlocks.Count != 1)
            {
                return colorCode;
            }

            return textBlocks[0].Foreground.ToString();
        }

        /// <summary>
        /// Sets the color of the font.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="designContext">The designContext.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException"><c>items</c> or <c>designContext</c> is null.</exception>
        public static void SetFontColor2(
            [NotNull] IEnumerable<DesignItem> items,
            [NotNull] DesignContext designContext,
            Color value)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            if (designContext == null)
            {
                throw new ArgumentNullException(nameof(designContext));
            }

            // Both paths receive the same color. The direct path wraps it in a new SolidColorBrush
            // and sets it with SetCurrentValue, which changes the value without replacing a
            // binding on the property. The operation path commits it with SetFontColor.
            SetTextProperty(
                items,
                designContext,
                value, 
                (textBlock, colorValue) => 
                    textBlock.SetCurrentValue(TextBlock.ForegroundProperty, new SolidColorBrush(colorValue)),
                (operation, colorValue) => operation.SetFontColor(colorValue));
        }

        /// <summary>
        /// Sets the color of the preview font.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="designContext">The designContext.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException"><c>items</c> or <c>designContext</c> is null.</exception>
        public static void PreviewFontColor2(
            [NotNull] IEnumerable<DesignItem> items,
            [NotNull] DesignContext designContext,
            Color value)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            if (designContext == null)
            {
                throw new ArgumentNullException(nameof(designContext));
            }

            // Differs from SetFontColor2 only on the operation path, which calls PreviewFontColor;
            // items without an operation get the same direct write either way.
            SetTextProperty(
                items,
                designContext,
                value,
                (textBlock, colorValue) => 
                    textBlock.SetCurrentValue(TextBlock.ForegroundProperty, new SolidColorBrush(colorValue)),
                (operation, colorValue) => operation.PreviewFontColor(colorValue));
        }

        /// <summary>
        /// Sets the name of the font.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="designContext">The designContext.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException"><c>items</c> or <c>designContext</c> is null.</exception>
        public static void SetFontFamily(
            [NotNull] IEnumerable<DesignItem> items,
            [NotNull] DesignContext designContext,
            object value)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            if (designContext == null)
            {
                throw new ArgumentNullException(nameof(designContext));
            }

            // The value is cast to FontFamily, so any other type throws InvalidCastException, and
            // null passes the cast as null.
            SetTextProperty(
                items,
                designContext,
                (FontFamily)value,
                (textBlock, fontValue) => 
                    textBlock.SetCurrentValue(TextBlock.FontFamilyProperty, fontValue),
                (operation, fontValue) => operation.SetFontName(fontValue));
        }

        /// <summary>
        /// Sets the name of the preview font.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="designContext">The designContext.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException"><c>items</c> or <c>designContext</c> is null.</exception>
        public static void PreviewFontFamily(
            [NotNull] IEnumerable<DesignItem> items,
            [NotNull] DesignContext designContext,
            object value)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            if (designContext == null)
            {
                throw new ArgumentNullException(nameof(designContext));
            }

            // Works like SetFontFamily but routes operations to PreviewFontName; the direct writes
            // are the same in both.
            SetTextProperty(
                items,
                designContext,
                (FontFamily)value,
                (textBlock, fontValue) => 
                    textBlock.SetCurrentValue(TextBlock.FontFamilyProperty, fontValue),
                (operation, fontValue) => operation.PreviewFontName(fontValue));
        }

        /// <summary>
        /// Sets the size of the font.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="designContext">The designContext.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException"><c>items</c> or <c>designContext</c> is null.</exception>
        public static void SetFontSize2(
            [NotNull] IEnumerable<DesignItem> items,
            [NotNull] DesignContext designContext,
            double value)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            if (designContext == null)
            {
                throw new ArgumentNullException(nameof(designContext));
            }

            // The size goes unchanged to both paths, and no range check happens here.
            SetTextProperty(
                items,
                designContext,
                value,
                (textBlock, fontSizeValue) => 
                    textBlock.SetCurrentValue(TextBlock.FontSizeProperty, fontSizeValue),
                (operation, fontSizeValue) => operation.SetFontSize(fontSizeValue));
        }

        /// <summary>
        /// Sets the size of the preview font.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="designContext">The designContext.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException"><c>items</c> or <c>designContext</c> is null.</exception>
        public static void PreviewFontSize2(
            [NotNull] IEnumerable<DesignItem> items,
            [NotNull] DesignContext designContext,
            double value)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            if (designContext == null)
            {
                throw new ArgumentNullException(nameof(designContext));
            }

            // Differs from SetFontSize2 only in calling PreviewFontSize on items that have an
            // operation.
            SetTextProperty(
                items,
                designContext,
                value,
                (textBlock, fontSizeValue) => 
                    textBlock.SetCurrentValue(TextBlock.FontSizeProperty, fontSizeValue),
                (operation, fontSizeValue) => operation.PreviewFontSize(fontSizeValue));
        }

        /// <summary>
        /// Sets the font property.
        /// </summary>
        /// <typeparam name="T">The type of value.</typeparam>
        /// <param name="items">The items.</param>
        /// <param name="designContext">The designContext.</param>
        /// <param name="fontValue">The value.</param>
        /// <param name="defaultOperation">The default operation.</param>
        /// <param name="fontOperation">The font operation.</param>
        private static void SetTextProperty<T>(
            [NotNull] IEnumerable<DesignItem> items, 
            [NotNull] DesignContext designContext, 
            T fontValue,
            [NotNull] Action<TextBlock, T> defaultOperation,
            [NotNull] Action<IHandleTextOperation, T> fontOperation)
        {
            // The factory is optional: when the container has none, every item takes the direct
            // path. The non-generic GetService returns object, hence the cast; a service of
            // another type registered under this key would make the cast throw.
            var factory = (IHandleTextOperationFactory)designContext.Services.GetService(typeof(IHandleTextOperationFactory));

            // The project is fetched once before the loop, while its language and status ids are
            // read again for each item, and only when a factory exists.
            var hmiProject = ServiceContainerExtension.GetStorageService(designContext.Services).HmiProject;

            foreach (var item in items)
            {
                IHandleTextOperation operation = null;

                if (factory != null)
                {
                    operation = factory.GetOperation(
                                                item,
                                                hmiProject.Services.LanguageService.CurrentLanguageId,
                                                hmiProject.Services.StatusService.CurrentStatusId);
                }

                if (operation == null)
                {
                    // Without an operation, a NumericChar whose model has UseFontStyle set is left
                    // untouched; because of the &&, the view model is looked up only for
                    // NumericChar views. Every other item gets the value on each block
                    // CollectTextBlocksOf returns, which for a selector is a new block built from
                    // its state.
                    if (item.View is NumericChar && DesignItemExtension.GetViewAs<NumericCharViewModel>(item).Model.FontData.FontWithStyle.UseFontStyle)
                    {
                        continue;
                    }

                    foreach (var text in CollectTextBlocksOf(item))
                    {
                        defaultOperation(text, fontValue);
                    }
                }
                else
                {
                    // With an operation, the change is applied only when CheckStatusId is true and
                    // UseFontStyle is false; every other pair skips the item. For example, an
                    // operation that uses a font style is skipped even when its status check
                    // passes.
                    if (!(operation.CheckStatusId() && !operation.UseFontStyle()))
                    {
                        continue;
                    }

                    fontOperation(operation, fontValue);
                }
            }
        }

        /// <summary>
        /// Applies an action to every item, through its text operation where one exists.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="designContext">The designContext.</param>
        /// <param name="defaultAction">The action for items without a text operation.</param>
        /// <param name="handleAction">The action for the text operation of an item.</param>
        /// <exception cref="System.ArgumentNullException">An argument is null.</exception>
        public static void ApplyToTextItems(
            [NotNull] IEnumerable<DesignItem> items,
            [NotNull] DesignContext designContext,
            [NotNull] Action<DesignItem, DesignContext> defaultAction,
            [NotNull] Action<IHandleTextOperation, DesignContext> handleAction)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            if (designContext == null)
            {
                throw new ArgumentNullException(nameof(designContext));
            }

            if (defaultAction == null)
            {
                throw new ArgumentNullException(nameof(defaultAction));
            }

            if (handleAction == null)
            {
                throw new ArgumentNullException(nameof(handleAction));
            }

            // Uses the same dispatch as SetTextProperty without its filters: there is no
            // NumericChar, font-style or status check, so every item reaches exactly one of the
            // two actions. A missing factory sends every item to defaultAction.
            var factory = designContext.Services.GetService<IHandleTextOperationFactory>();

            var hmiProject = ServiceContainerExtension.GetStorageService(designContext.Services).HmiProject;

            foreach (var item in items)
            {
                IHandleTextOperation operation = null;

                if (factory != null)
                {
                    operation = factory.GetOperation(
                                                item,
                                                hmiProject.Services.LanguageService.CurrentLanguageId,
                                                hmiProject.Services.StatusService.CurrentStatusId);
                }

                if (operation == null)
                {
                    defaultAction(item, designContext);
                }
                else
                {
                    handleAction(operation, designContext);
                }
            }
        }

        /// <summary>
        /// Runs <see cref="ApplyToTextItems"/> with a function for items without a text operation,
        /// and reports whether any of them changed. The function is called for every such item.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="designContext">The designContext.</param>
        /// <param name="defaultFunc">The function for items without a text operation; it reports a change.</param>
        /// <param name="handleAction">The action for the text operation of an item.</param>
        /// <returns><c>true</c> if no item reached <paramref name="defaultFunc"/>, or if any call of it returned <c>true</c>.</returns>
        /// <exception cref="System.ArgumentNullException">An argument is null.</exception>
        public static bool ApplyToTextItemsAny(
            [NotNull] IEnumerable<DesignItem> items,
            [NotNull] DesignContext designContext,
            [NotNull] Func<DesignItem, DesignContext, bool> defaultFunc,
            [NotNull] Action<IHandleTextOperation, DesignContext> handleAction)
        {
            // Only defaultFunc is checked here. The other arguments are checked by
            // ApplyToTextItems, which throws before any callback runs.
            if (defaultFunc == null)
            {
                throw new ArgumentNullException(nameof(defaultFunc));
            }

            // The wrapper records whether any item took the default path and whether any such call
            // reported a change. Items handled by an operation affect neither flag.
            var reached = false;
            var changed = false;
            ApplyToTextItems(items, designContext, (item, context) =>
            {
                // The |= operator does not short-circuit, so defaultFunc still runs for every
                // default-path item after one of them has returned true.
                changed |= defaultFunc(item, context);
                reached = true;
            }, handleAction);
            // For example, if every item has an operation, reached stays false and the result is
            // true. Two default items returning false, then true, give true, and default items
            // that all return false give false.
            return !reached || changed;
        }

        /// <summary>
        /// Sets the isBold.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="designContext">The designContext.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException"><c>items</c> or <c>designContext</c> is null.</exception>
        public static void SetBold(
            [NotNull] IEnumerable<DesignItem> items,
            [NotNull] DesignContext designContext,
            bool value)
        {
            var isBold = value;

            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            if (designContext == null)
            {
                throw new ArgumentNullException(nameof(designContext));
            }

            // The lambdas ignore their second argument and read the captured isBold, which holds
            // the value SetTextProperty passes anyway. The direct path maps false to
            // FontWeights.Normal, so a SemiBold block also becomes Normal when bold is turned off.
            SetTextProperty(
                items,
                designContext,
                isBold,
                (textBlock, isBoldValue) => textBlock.SetCurrentValue(TextBlock.FontWeightProperty, isBold ? FontWeights.Bold : FontWeights.Normal),
                (operation, isBoldValue) => operation.SetFontBold(isBold));
        }

        /// <summary>
        /// Sets the isItalic.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="designContext">The designContext.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException"><c>items</c> or <c>designContext</c> is null.</exception>
        public static void SetItalic(
            [NotNull] IEnumerable<DesignItem> items,
            [NotNull] DesignContext designContext,
            bool value)
        {
            var isItalic = value;

            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            if (designContext == null)
            {
                throw new ArgumentNullException(nameof(designContext));
            }

            // As in SetBold, the captured flag is used. False writes FontStyles.Normal, so an
            // Oblique block also becomes Normal.
            SetTextProperty(
                items,
                designContext,
                isItalic,
                (textBlock, isItalicValue) => textBlock.SetCurrentValue(TextBlock.FontStyleProperty, isItalic ? FontStyles.Italic : FontStyles.Normal),
                (operation, isItalicValue) => operation.SetFontItalic(isItalic));
        }

        /// <summary>
        /// Sets the isUnderline.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="designContext">The designContext.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException"><c>items</c> or <c>designContext</c> is null.</exception>
        public static void SetUnderline(
            [NotNull] IEnumerable<DesignItem> items,
            [NotNull] DesignContext designContext,
            bool value)
        {
            var isUnderline = value;

            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            if (designContext == null)
            {
                throw new ArgumentNullException(nameof(designContext));
            }

            // False writes null to TextDecorations, which clears every decoration on the block,
            // not only an underline. True writes the shared CustomTextDecorations.Underline
            // object, which AllUnderlined then recognises.
            SetTextProperty(
                items,
                designContext,
                isUnderline,
                (textBlock, isUnderlineValue) => 
                    textBlock.SetCurrentValue(
                        TextBlock.TextDecorationsProperty, 
                        isUnderline ? CustomTextDecorations.Underline : null),
                (operation, isUnderlineValue) => operation.SetFontUnderline(isUnderline));
        }

        /// <summary>
        /// Sets the text alignment.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="designContext">The designContext.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException"><c>items</c> or <c>designContext</c> is null.</exception>
        public static void SetTextAlignment2(
            [NotNull] IEnumerable<DesignItem> items,
            [NotNull] DesignContext designContext,
            TextAlignment value)
        {
            var textAlignment = value;

            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            if (designContext == null)
            {
                throw new ArgumentNullException(nameof(designContext));
            }

            // The alignment goes to the block's TextAlignment through SetCurrentValue, or to the
            // operation's SetTextAlignment, and the enum value is not range-checked here.
            SetTextProperty(
                items,
                designContext,
                textAlignment,
                (textBlock, textAlignmentValue) => 
                    textBlock.SetCurrentValue(TextBlock.TextAlignmentProperty, textAlignment),
                (operation, textAlignmentValue) => operation.SetTextAlignment(textAlignment));
        }

        /// <summary>
        /// Gets a value indicating whether the unlocked items hold any text.
        /// </summary>
        /// <param name="context">The design context.</param>
        /// <returns><c>true</c> if any item holds text, otherwise <c>false</c>.</returns>
        public static bool HasTextItems(object context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // Has the same shape as HasFontTargets but uses the narrower IsTextItem test.
            return ServiceContainerExtension.GetRootService(((DesignContext)context).Services).GetUnlockedItems().Any(IsTextItem);
        }

        /// <summary>
        /// Gets a value indicating whether the item holds text.
        /// </summary>
        /// <param name="item">The design item.</param>
        /// <returns><c>true</c> if the item or one of its children holds text, otherwise <c>false</c>.</returns>
        public static bool IsTextItem(object item)
        {
            if (item == null)
            {
                return false;
            }

            var view = ((DesignItem)item).View;
            if (view == null)
            {
                return false;
            }

            // Only views exposing a text block count, even when that text block is still null.
            // Unlike IsFontTarget, a bare TextBlock or a selector view does not count.
            if (view is IHasTextBlock)
            {
                return true;
            }

            if (!GroupElementsCommand.IsGroupCanvas(item))
            {
                return false;
            }

            // Recurses into group canvases to any depth and stops at the first child that holds
            // text.
            return ((DesignItem)item).ContentProperty.CollectionElements.Any(IsTextItem);
        }

        /// <summary>
        /// Keeps only the unlocked items that IsTextItem accepts, including groups that contain
        /// text at any depth. The result is a new list, so adding to it or removing from it leaves
        /// the root service untouched.
        /// </summary>
        [NotNull]
        public static ICollection<DesignItem> GetSelectedItems([NotNull] DesignContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }
            return new List<DesignItem>(ServiceContainerExtension.GetRootService(context.Services).GetUnlockedItems().Where(IsTextItem));
        }

        public static bool HasZeroVerticalMargin(Thickness thickness)
        {
            // DoubleUtil.IsZero lets a top or bottom within its tolerance of zero count as zero,
            // and left and right are ignored.
            return DoubleUtil.IsZero(thickness.Top) && DoubleUtil.IsZero(thickness.Bottom);
        }

        /// <summary>
        /// Returns a new thickness and alignment for a one-unit vertical nudge. Left and right are
        /// copied unchanged, and any alignment other than Top, Bottom or Center, such as Stretch,
        /// returns the input as it is.
        /// </summary>
        [NotNull]
        public static Tuple<Thickness, VerticalAlignment> NudgeVerticalMargin(
           VerticalAlignment verticalAlignment, Thickness thickness, double originalY, double newY)
        {
            //Y轴修正

            double left = thickness.Left;
            double right = thickness.Right;

            double top = thickness.Top;
            double bottom = thickness.Bottom;
            VerticalAlignment newVerticalAlignment = verticalAlignment;
            switch (verticalAlignment)
            {
                case System.Windows.VerticalAlignment.Top:
                    //距离上方距离加一
                    top += 1;
                    break;
                // Bottom alignment shrinks the bottom margin by one, clamped at zero, so 0.5
                // becomes 0 and 0 stays 0.
                case System.Windows.VerticalAlignment.Bottom:
                    bottom -= 1;
                    if (bottom < 0)
                    {
                        bottom = 0;
                    }
                    break;
                case System.Windows.VerticalAlignment.Center:

                    // Center alignment is turned into Top, with a top margin of half the height
                    // change plus one, rounded; bottom keeps its old value. Math.Round rounds
                    // halves to even: originalY 10 and newY 20 give 5 + 1 = 6, and a change of 3
                    // gives 2.5, which rounds to 2. A negative result is clamped to 0.
                    top = Math.Round(((newY - originalY) / 2.0) + 1);
                    if (top < 0)
                    {
                        top = 0;
                    }

                    newVerticalAlignment = System.Windows.VerticalAlignment.Top;

                    break;
            }

            return new Tuple<Thickness, VerticalAlignment>(
                new Thickness(left, top, right, bottom),
                newVerticalAlignment);
        }

        /// <summary>
        /// Moves the opposite way to NudgeVerticalMargin: Top loses one, clamped at zero; Bottom
        /// gains one; Center becomes Top with half the height change minus one, rounded. Left and
        /// right are copied unchanged.
        /// </summary>
        [NotNull]
        public static Tuple<Thickness, VerticalAlignment> NudgeVerticalMarginBack(
           VerticalAlignment verticalAlignment, Thickness thickness, double originalY, double newY)
        {
            double left = thickness.Left;
            double right = thickness.Right;

            double top = thickness.Top;
            double bottom = thickness.Bottom;

            VerticalAlignment newVerticalAlignment = verticalAlignment;
            switch (verticalAlignment)
            {
                case System.Windows.VerticalAlignment.Top:
                    top -= 1;
                    if (top < 0)
                    {
                        top = 0;
                    }
                    break;
                case System.Windows.VerticalAlignment.Bottom:
                    bottom += 1;

                    break;
                case System.Windows.VerticalAlignment.Center:

                    // For example, originalY 10 and newY 20 give round(5 - 1) = 4, while originalY
                    // 20 and newY 10 give -6, which is clamped to 0.
                    top = Math.Round(((newY - originalY) / 2.0) - 1);
                    if (top < 0)
                    {
                        top = 0;
                    }
                    newVerticalAlignment = System.Windows.VerticalAlignment.Top;
                    break;
            }

            return new Tuple<Thickness, VerticalAlignment>(
                new Thickness(left, top, right, bottom),
                newVerticalAlignment);
        }

        /// <summary>
        /// The horizontal counterpart: Left alignment takes one from the left margin, clamped at
        /// zero; Right adds one on the right; Center switches to Left with a left margin of half
        /// the width change minus one. Top and bottom are copied unchanged, and a Stretch input is
        /// returned as it is.
        /// </summary>
        [NotNull]
        public static Tuple<Thickness, HorizontalAlignment> NudgeHorizontalMargin(
            HorizontalAlignment horizontalAlignment, Thickness thickness, double originalX, double newX)
        {
            //X轴修正

            double left = thickness.Left;
            double right = thickness.Right;

            double top = thickness.Top;
            double bottom = thickness.Bottom;
            HorizontalAlignment newHorizontalAlignment = horizontalAlignment;
            switch (horizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    left -= 1;
                    if (left < 0)
                    {
                        left = 0;
                    }
                    break;
                case HorizontalAlignment.Right:
                    right += 1;
                    break;
                case HorizontalAlignment.Center:
                    // For example, originalX 40 and newX 45 give 2.5 - 1 = 1.5, which rounds to
                    // even 2.
                    left = Math.Round(((newX - originalX) / 2.0) - 1);
                    if (left < 0)
                    {
                        left = 0;
                    }
                    newHorizontalAlignment = HorizontalAlignment.Left;
                    break;
            }

            return new Tuple<Thickness, HorizontalAlignment>(
                new Thickness(left, top, right, bottom),
                newHorizontalAlignment);

        }

        /// <summary>
        /// Runs the steps of NudgeHorizontalMargin in the other direction: Left gains one, Right
        /// loses one clamped at zero, and Center switches to Left with half the width change plus
        /// one.
        /// </summary>
        [NotNull]
        public static Tuple<Thickness, HorizontalAlignment> NudgeHorizontalMarginBack(
            HorizontalAlignment horizontalAlignment, Thickness thickness, double originalX, double newX)
        {
            //X轴修正

            double left = thickness.Left;
            double right = thickness.Right;

            double top = thickness.Top;
            double bottom = thickness.Bottom;
            HorizontalAlignment newHorizontalAlignment = horizontalAlignment;
            switch (horizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    left += 1;
                    break;
                case HorizontalAlignment.Right:
                    right -= 1;
                    if (right < 0)
                    {
                        right = 0;
                    }
                    break;
                case HorizontalAlignment.Center:
                    // For example, originalX 40 and newX 45 give 2.5 + 1 = 3.5, which rounds to
                    // even 4, and a width that shrinks by 10 gives -4, which is clamped to 0.
                    left = Math.Round(((newX - originalX) / 2.0) + 1);
                    if (left < 0)
                    {
                        left = 0;
                    }
                    newHorizontalAlignment = HorizontalAlignment.Left;
                    break;
            }

            return new Tuple<Thickness, HorizontalAlignment>(
                new Thickness(left, top, right, bottom),
                newHorizontalAlignment);
        }
    }
}
