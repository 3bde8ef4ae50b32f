/*
 * Copies the font settings of the primary selected design item onto every unlocked item, as one
 * designer command. CanApply enables the command only when the primary selection carries text and
 * at least one other unlocked item does too. QueueOperations builds the operation from the primary
 * selection and all unlocked items, then runs it at once. Execute4 reads the first text block of
 * the primary item and, for each affected item, either hands the font to a text-operation handler
 * or writes the properties straight onto that item's text blocks.
 */
using FenviDor.GraphicsDesigner.Operations.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Models.HMI;
using ICSharpCode.WpfDesign;
using Designer.Core;
using Services;
using TextBlock = FenviDor.GraphicsDesigner.Presentation.Shapes.TextBlock;

namespace Hmi.Designer.TextFormatting
{
    internal class SameFontOperation : DesignOperationBase
    {
        /// <summary>
        /// Source of the font values; the constructor rejects null, so Execute4 can read it without
        /// a check.
        /// </summary>
        readonly object primaryItem;

        public static void QueueOperations(object context, object parameter)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            var designContext = (DesignContext)context;
            var items = ServiceContainerExtension.GetRootService(designContext.Services).GetUnlockedItems();

            // If any unlocked item has no parent, the whole command is dropped silently rather
            // than run on part of the set.
            foreach (var item in items)
            {
                if (item.Parent == null)
                    return;
            }

            new SameFontOperation(designContext.Services.Selection.PrimarySelection, items).Execute4();
        }

        public static bool CanApply(object context, object parameter)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            var designContext = (DesignContext)context;
            var primarySelection = designContext.Services.Selection.PrimarySelection;
            if (primarySelection == null)
                return false;
            if (!TextBlockHelper.IsFontTarget(primarySelection))
                return false;
            // The primary item itself is skipped here, so a lone text item never enables the
            // command.
            return ServiceContainerExtension.GetRootService(designContext.Services).GetUnlockedItems()
                      .Any(t => t != primarySelection && TextBlockHelper.IsFontTarget(t));
        }

        public SameFontOperation(DesignItem primaryItem, ICollection<DesignItem> items) : base(items)
        {
            if (primaryItem == null)
                throw new ArgumentNullException("primaryItem");
            this.primaryItem = primaryItem;
        }

        public override void Execute4()
        {
            // The property changes are made inside the local Set function, which RunInGroup runs.
            RunInGroup(Set);

            void Set()
            {
                // First() throws if the primary item has no text block, so this relies on CanApply
                // having passed.
                var textBlock = TextBlockHelper.CollectTextBlocksOf(primaryItem).First();
                var operationFactory =
                    Context().Services.GetService<IHandleTextOperationFactory>();
                var hmiManager = ServiceContainerExtension.GetStorageService(Context().Services).HmiProject;

                foreach (var item in AffectedElements2())
                {
                    IHandleTextOperation textOperation = null;
                    // Without a factory, or when it returns no handler for an item, the fallback
                    // branch below sets the values directly.
                    if (operationFactory is not null)
                        textOperation = operationFactory.GetOperation(item,
                                                                      hmiManager.Services
                                                                         .LanguageService.CurrentLanguageId,
                                                                      hmiManager.Services.StatusService.CurrentStatusId);
                    if (textOperation is null)
                    {
                        foreach (var targetTextBlock in TextBlockHelper.CollectTextBlocksOf(item))
                        {
                            // SetCurrentValue changes the effective value without replacing an
                            // existing binding on the target property.
                            targetTextBlock.SetCurrentValue(TextBlock.FontFamilyProperty, textBlock.FontFamily);
                            targetTextBlock.SetCurrentValue(TextBlock.FontSizeProperty, textBlock.FontSize);
                            targetTextBlock.SetCurrentValue(TextBlock.FontStretchProperty, textBlock.FontStretch);
                            targetTextBlock.SetCurrentValue(TextBlock.FontStyleProperty, textBlock.FontStyle);
                            targetTextBlock.SetCurrentValue(TextBlock.FontWeightProperty, textBlock.FontWeight);
                            targetTextBlock.SetCurrentValue(TextBlock.ForegroundProperty, textBlock.Foreground);
                            targetTextBlock.SetCurrentValue(TextBlock.TextDecorationsProperty, textBlock.TextDecorations);
                            targetTextBlock.SetCurrentValue(TextBlock.TextAlignmentProperty, textBlock.TextAlignment);
                        }
                    }
                    else
                    {
                        // The handler takes a plain color, so a gradient or other non-solid
                        // foreground stops the whole group with an exception.
                        if (!(textBlock.Foreground is SolidColorBrush brush))
                            throw new InvalidOperationException("Unknown brush.");
                        // Only exact matches count: SemiBold is passed as not bold, Oblique as not
                        // italic, and any decoration other than the Underline instance as no
                        // underline.
                        textOperation.SetFont(textBlock.FontFamily,
                                               textBlock.FontSize,
                                               brush.Color,
                                               textBlock.FontWeight == FontWeights.Bold,
                                               textBlock.FontStyle == FontStyles.Italic,
                                               Equals(textBlock.TextDecorations, CustomTextDecorations.Underline),
                                               textBlock.TextAlignment);
                    }
                }
            }
        }

        /// <summary>
        /// Treats two brushes as equal when they are the same object or both are solid with equal
        /// colors; two separate red SolidColorBrush objects give true, a gradient against a
        /// different brush gives false.
        /// </summary>
        static bool SameColorBrush(object a, object b)
        {
            if (a == b)
                return true;
            var brush1 = a as SolidColorBrush;
            var brush2 = b as SolidColorBrush;
            if (brush1 is null)
                return false;
            if (brush2 is null)
                return false;
            return brush1.Color == brush2.Color;
        }

        /// <summary>
        /// Equal when both are the same object, or both collections hold exactly one decoration and
        /// it is the same instance; equal but separate decoration objects give false.
        /// </summary>
        static bool SameTextDecoration(object a, object b)
        {
            if (a == b)
                return true;
            if (((TextDecorationCollection)a).Count != 1)
                return false;
            if (((TextDecorationCollection)b).Count != 1)
                return false;
            return ReferenceEquals(((TextDecorationCollection)a).First(), ((TextDecorationCollection)b).First());
        }

        /// <summary>
        /// Resource key for the command's title.
        /// </summary>
        protected override string GetTitleKey() => "${res:相同字体}";
    }
}
