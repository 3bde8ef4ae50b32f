/*
 * Implements three undoable design operations that set the font family, font size or italic state
 * of the unlocked items taken from a design context's root service. Each static Execute method
 * checks its arguments, builds the operation over those items and calls Execute4. Execute4 runs
 * inside RunInGroup, and it stops if any affected element has no parent. Otherwise it passes the
 * elements and Context() to a TextBlockHelper setter, and any exception thrown inside the group is
 * caught and discarded. The CanExecute methods all defer to TextBlockHelper.HasFontTargets and
 * ignore the item argument.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using System.Windows;
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Presentation;
using System.Windows.Controls;
using Designer.Core;
using Services;

namespace FontFamilyActions
{
    class FontFamilyChange : DesignOperationBase
    {
        readonly object value;

        public static void ExecuteSetFontName(object context, object item)
        {
            if (context == null) throw new ArgumentNullException("context");
            // A null item, or one whose text is blank, ends the command quietly; otherwise the
            // item's ToString() result is used as the family name.
            if (item == null || string.IsNullOrWhiteSpace(item.ToString())) return;
            new FontFamilyChange(
                ServiceContainerExtension.GetRootService(((DesignContext)context).Services).GetUnlockedItems(),
                item.ToString()).Execute4();
        }

        public static bool CanExecuteSetFontName(object context, object item)
        {
            return TextBlockHelper.HasFontTargets(context);
        }

        public FontFamilyChange(ICollection<DesignItem> components, string fontFamily)
            : base(components)
        {
            // Callers that bypass ExecuteSetFontName still get an exception for a blank name,
            // unlike the quiet return above.
            if (string.IsNullOrWhiteSpace(fontFamily)) throw new ArgumentNullException("fontFamily");
            this.value = fontFamily;
        }

        public override void Execute4()
        {
            RunInGroup(delegate
            {
                try
                {
                    // One detached element cancels the whole change: with three items where one
                    // has a null Parent, none of them is updated.
                    foreach (var component in AffectedElements2())
                        if (component.Parent == null)
                            return;
                    // The stored name is turned back into text and wrapped in a WPF FontFamily
                    // before it reaches the helper.
                    TextBlockHelper.SetFontFamily(AffectedElements2(), Context(), new FontFamily(value.ToString()));
                }
                catch
                {
                }
            });
        }

        protected override string GetTitleKey()
        {
            return "${res:设置字体}";
        }
    }
}

namespace FontSizeActions
{
    class FontSizeChange : DesignOperationBase
    {
        readonly double FontSize;

        public static void ExecuteSetFontSize(object context, object item)
        {
            if (context == null) throw new ArgumentNullException("context");
            double fontSize = 0d;
            if (item != null) fontSize = System.Convert.ToDouble(item);
            // An item equal to -999 returns without building an operation.
            if (fontSize == -999d) return;
            new FontSizeChange(
                ServiceContainerExtension.GetRootService(((DesignContext)context).Services).GetUnlockedItems(),
                fontSize).Execute4();
        }

        public static bool CanExecuteSetFontSize(object context, object item)
        {
            return TextBlockHelper.HasFontTargets(context);
        }

        public FontSizeChange(ICollection<DesignItem> components, double fontSize)
            : base(components)
        {
            // No range check is made here, so zero or negative sizes are passed to SetFontSize2
            // unchanged.
            this.FontSize = fontSize;
        }

        public override void Execute4()
        {
            RunInGroup(delegate
            {
                try
                {
                    foreach (var component in AffectedElements2())
                        if (component.Parent == null)
                            return;
                    TextBlockHelper.SetFontSize2(AffectedElements2(), Context(), FontSize);
                }
                catch
                {
                }
            });
        }

        protected override string GetTitleKey()
        {
            return "${res:设置字体大小}";
        }
    }
}

namespace SetFontItalicOps
{
    class SkewChange : DesignOperationBase
    {
        /// <summary>
        /// True asks SetItalic to apply the style and false to remove it; the same flag picks the
        /// undo title.
        /// </summary>
        readonly bool isHasStyle;

        public static void ExecuteSetFontItalic(object context, object isHasStyle)
        {
            if (context == null) throw new ArgumentNullException("context");

            // The unboxing cast throws if the argument is null or not a boxed bool.
            new SkewChange(
                ServiceContainerExtension.GetRootService(((DesignContext)context).Services).GetUnlockedItems(),
                (bool)isHasStyle).Execute4();
        }

        public static bool CanExecuteSetFontItalic(object context, object isHasStyle)
        {
            return TextBlockHelper.HasFontTargets(context);
        }

        public SkewChange(ICollection<DesignItem> components, bool isHasStyle)
            : base(components)
        {
            this.isHasStyle = isHasStyle;
        }

        public override void Execute4()
        {
            RunInGroup(delegate
            {
                try
                {
                    foreach (var component in AffectedElements2())
                        if (component.Parent == null)
                            return;
                    TextBlockHelper.SetItalic(AffectedElements2(), Context(), isHasStyle);
                }
                catch
                {
                }
            });
        }

        protected override string GetTitleKey()
        {
            // Two different resource keys are returned, so the title matches whether the style was
            // applied or removed.
            if (!isHasStyle) return "${res:取消倾斜}";
            else return "${res:倾斜}";
        }
    }
}
