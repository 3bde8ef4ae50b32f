/*
 * Applies a font color to the selected design items inside a change group and lets that group be
 * aborted. IsPreviewingColor is raised while the color is written, and IsChangeGroupOpen is raised
 * while the abort runs. FontToolBarPresenter reads both flags and skips its toolbar color refresh
 * while either is set, so that refresh does not overwrite the color being applied.
 */
using ICSharpCode.WpfDesign;

namespace FontColorEditing
{
    internal class
        FontColorEditor : p58fe5QHhD6mvhq1S6j.ColorPropertyEditorBase
    {
        public bool IsPreviewingColor
        {
            get { return isPreviewingColor; }
            private set { isPreviewingColor = value; }
        }

        public bool IsChangeGroupOpen
        {
            get { return isChangeGroupOpen; }
            private set { isChangeGroupOpen = value; }
        }

        public FontColorEditor(
            DesignContext context) : base(context) {
        }

        public void ApplyFontColor(System.Windows.Media.Color color) {
            BeginChangeGroup();

            try {
                IsPreviewingColor = true;

                zNiXjr9LZeH9W1j4Qxy.FontPropertyHelper.SetFontColor(GetSelectedItems(), GetDesignContext(), color);
            } finally {
                IsPreviewingColor = false;
            }
        }

        public void AbortChangeGroup() {
            if (changeGroup == null) {
                return;
            }

            try {
                IsChangeGroupOpen = true;

                changeGroup.Abort();
            } finally {
                IsChangeGroupOpen = false;
                // Because the group and previewed items are cleared in finally, a later call
                // returns early even if Abort throws.
                changeGroup = null;
                SetPreviewedItems(null);
            }
        }

        private bool isPreviewingColor;
        private bool isChangeGroupOpen;
    }
}
