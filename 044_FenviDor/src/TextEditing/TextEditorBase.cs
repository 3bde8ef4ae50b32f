/*
 * Holds the design context, the open preview change group and the text items it covers, which
 * derived font editors share. OpenChangeGroup sets Selection before a preview runs, and derived
 * editors clear both fields when the preview ends.
 */
using FenviDor.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using Services;

namespace TextEditing
{
	internal abstract class TextEditorBase
	{
		protected ChangeGroup _previewChangeGroup;

		protected IEnumerable<DesignItem> Selection { get; set; }

		protected DesignContext Context { get; private set; }

		protected TextEditorBase(DesignContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("designContext");
			}

			this.Context = context;
		}

		protected void OpenChangeGroup()
		{
			// An already open group is reused, so repeated previews all join it.
			if (this._previewChangeGroup != null)
			{
				return;
			}

			ICollection<DesignItem> selectedItems = ServiceContainerExtension.GetRootService(this.Context.Services).GetSelectedItems();
			// With nothing selected, no group opens and Selection keeps its last value.
			if (selectedItems.Count <= 0)
			{
				return;
			}

			// Keeps only selected items that contain at least one TextBlock; the group still opens
			// when none of them do.
			List<DesignItem> textItems = (from item in selectedItems
										  let textBlocks = TextBlockHelper.CollectTextBlocksOf(item)
										  let textBlockList = textBlocks as IList<TextBlock> ?? textBlocks.ToList()
										  where textBlockList.Any()
										  select item).ToList();

			this._previewChangeGroup = this.Context.OpenGroup(FontCommands.PreviewFontName.Text, textItems);
			this.Selection = textItems;
		}
	}
}
