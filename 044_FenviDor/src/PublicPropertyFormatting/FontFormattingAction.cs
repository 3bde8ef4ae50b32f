/*
 * Applies font settings from a dialog to a set of design items. RunFormatting gathers every item
 * through NudgeOperation and calls Execute4, which stops when Context() is null and otherwise runs
 * OpenWindow through RunInGroup. OpenWindow shows the property dialog and, once it is confirmed,
 * pushes each chosen setting to the items through TextBlockHelper. A setting the user left
 * undecided carries a sentinel value, most often -1, and is skipped, so only the values actually
 * picked are changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.PublicProperty;
using System.Windows;
using System.Windows.Media;
using Caliburn.Micro;
using Designer.Core;
using App.Placement;
using Services;

namespace PublicPropertyFormatting
{
    internal class FontFormattingAction : DesignOperationBase
    {
        /// <summary>
        /// The collection handed to the constructor, which is also passed to the base class; every
        /// TextBlockHelper call below writes to these items.
        /// </summary>
        private IEnumerable<DesignItem> selectedItems;

        public FontFormattingAction(ICollection<DesignItem> itemsList)
            : base(itemsList)
        {
            selectedItems = itemsList;

        }

        protected override string GetTitleKey()
        {
            return "${res:FenviDor.public.property_do_up}";
        }

        /// <summary>
        /// Targets every item from NudgeOperation.GetAllItems(), not just the selection.
        /// </summary>
        public static void RunFormatting()
        {
            new FontFormattingAction(NudgeOperation.GetAllItems()).Execute4();
        }

        private void OpenWindow()
        {
            // The dialog is filled from GetSortedGraphics(), while the changes go to
            // selectedItems, so the two sets can differ.
            var vm = new PublicPropertyViewModel(NudgeOperation.GetSortedGraphics());
            var vmResult = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>().ShowDialog(vm);
            // ShowDialog returns a nullable bool; a cancelled or closed dialog yields false or
            // null and nothing is changed.
            if (vmResult == true)
            {
                try
                {
                    if (vm.Model.UseModifyFont)
                    {
                        // Font settings are applied only when font modification is on, the
                        // font-style option is off and the font section of the dialog is visible.
                        if (!vm.Model.UseFontStyle && vm.FontVisibility.ToString() == Visibility.Visible.ToString())
                        {
                            // "-1" marks a font name the user left unchosen.
                            if (vm.Model.FontName.ToString() != "-1")
                            {
                                TextBlockHelper.SetFontFamily(selectedItems, Context(), new System.Windows.Media.FontFamily(vm.Model.FontName.ToString()));
                            }

                            if (!string.IsNullOrEmpty(vm.Model.FontSize))
                            {
                                TextBlockHelper.SetFontSize2(selectedItems, Context(), Convert.ToDouble(vm.Model.FontSize));
                            }

                            // A tri-state value: -1 leaves bold unchanged, 0 turns it off, and any
                            // other value turns it on.
                            if ((vm.Model.IsBold) != -1)
                            {
                                TextBlockHelper.SetBold(selectedItems, Context(), ((vm.Model.IsBold) == 0 ? false : true));
                            }

                            if ((vm.Model.IsItalic) != -1)
                            {
                                TextBlockHelper.SetItalic(selectedItems, Context(), ((vm.Model.IsItalic) == 0 ? false : true));
                            }

                            // The Transparent entry of the color list means "no color chosen"; any
                            // other value is parsed as a color string, for example "#FFFF0000"
                            // gives opaque red.
                            if (((vm.AvailableColors.FirstOrDefault(x => x.Name == "Transparent")).Color).ToString() != vm.Model.FontColor.ToString())
                            {
                                System.Windows.Media.Color colorForeground = (System.Windows.Media.Color)(System.Windows.Media.ColorConverter.ConvertFromString(vm.Model.FontColor.ToString()));
                                TextBlockHelper.SetFontColor2(selectedItems, Context(), colorForeground);
                            }

                            if (vm.Model.Alignment != -1)
                            {
                                // The values 0, 1 and 2 map to Left, Center and Right; any other
                                // value changes nothing.
                                switch (vm.Model.Alignment)
                                {
                                    case 0:
                                        {
                                            TextBlockHelper.SetTextAlignment2(selectedItems, Context(), System.Windows.TextAlignment.Left);
                                            break;
                                        }

                                    case 1:
                                        {
                                            TextBlockHelper.SetTextAlignment2(selectedItems, Context(), System.Windows.TextAlignment.Center);
                                            break;
                                        }

                                    case 2:
                                        {
                                            TextBlockHelper.SetTextAlignment2(selectedItems, Context(), System.Windows.TextAlignment.Right);
                                            break;
                                        }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public override void Execute4()
        {
            // Without a design context, neither the dialog nor any change is run.
            if (Context() == null)
                return;

            RunInGroup(OpenWindow);
        }

    }
}
