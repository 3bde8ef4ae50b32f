/*
 * Previews a font size on the selected text items through a change group that the base class opens
 * on the first apply and later applies reuse. ConfirmPreviewFontSize aborts that group, then
 * resets the group and the selection so a later apply starts a new one.
 */
using ICSharpCode.WpfDesign;
using Torvoto.Presentation;
using Services;
using TextEditing;

namespace FontSizeEditing
{
    internal class FontSizeEditor : TextEditorBase
    {
        public bool IsApplying { get; private set; }

        public bool IsConfirming { get; private set; }

        public FontSizeEditor(DesignContext context)
            : base(context)
        {
        }

        public void ApplyFontSize(double fontSize)
        {
            // A size close to -999 is skipped before any group is opened.
            if (DoubleUtil.AreClose(fontSize, -999d))
            {
                return;
            }

            this.OpenChangeGroup();

            try
            {
                this.IsApplying = true;
                TextBlockHelper.PreviewFontSize2(this.Selection, this.Context, fontSize);
            }
            finally
            {
                this.IsApplying = false;
            }
        }

        public void ConfirmPreviewFontSize()
        {
            if (_previewChangeGroup == null)
                return;
            try
            {
                // IsConfirming is true only while Abort runs.
                IsConfirming = true;
                _previewChangeGroup.Abort();
            }
            finally
            {
                IsConfirming = false;
                _previewChangeGroup = null;
                Selection = null;
            }
        }
    }
}
