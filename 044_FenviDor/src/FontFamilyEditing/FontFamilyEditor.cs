/*
 * Previews a font family on the selected text items within one shared design change group.
 * ConfirmPreviewFont later aborts that group and clears it along with the selection, so the next
 * apply opens a fresh group.
 */
using ICSharpCode.WpfDesign;
using System.Windows.Media;
using Services;
using TextEditing;

namespace FontFamilyEditing
{
	internal class FontFamilyEditor : TextEditorBase
	{
		public bool IsApplying { get; private set; }

		public bool IsConfirming { get; private set; }

		public FontFamilyEditor(DesignContext context) : base(context)
		{
		}

		public void ApplyFontFamily(string fontName)
		{
			// Null or blank names return before any group is opened.
			if (string.IsNullOrWhiteSpace(fontName))
			{
				return;
			}

			this.OpenChangeGroup();
			try
			{
				IsApplying = true;
				TextBlockHelper.PreviewFontFamily(this.Selection, this.Context, new FontFamily(fontName));
			}
			finally
			{
				IsApplying = false;
			}
		}

		public void ConfirmPreviewFont()
		{
			if (_previewChangeGroup == null)
			{
				return;
			}
			try
			{
				IsConfirming = true;
				_previewChangeGroup.Abort();
			}
			finally
			{
				IsConfirming = false;
				_previewChangeGroup = null;
				this.Selection = null;
			}
		}
	}
}
