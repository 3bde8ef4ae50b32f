/*
 * Previews a font colour on the current selection inside a change group. It exposes flags that are
 * true only while a colour is being applied or the group is being aborted.
 */
using System.Windows.Media;
using ICSharpCode.WpfDesign;
using Services;
using TextEditing;

namespace ColorTargets
{
    class PreviewFontColorService : TextEditorBase
    {
        public PreviewFontColorService(DesignContext context) : base(context)
        {
        }

        public bool IsApplyingColor { get; private set; }

        public bool IsAbortingChangeGroup { get; private set; }

        public void ApplyFontColor(Color toolBarServiceFontColor)
        {
            OpenChangeGroup();
            try
            {
                // Set before the preview so that handlers reacting to the resulting changes can
                // tell they come from this call. The finally block resets it even if the preview
                // throws.
                IsApplyingColor = true;

                TextBlockHelper.PreviewFontColor2(Selection, Context, toolBarServiceFontColor);
            }
            finally
            {
                IsApplyingColor = false;
            }
        }

        public void AbortChangeGroup()
        {
            // Does nothing when no preview group is open.
            if (_previewChangeGroup == null) return;

            try
            {
                IsAbortingChangeGroup = true;
                _previewChangeGroup.Abort();
            }
            finally
            {
                IsAbortingChangeGroup = false;
                // Clearing the group and the selection here makes a second abort return early.
                _previewChangeGroup = null;
                Selection = null;
            }
        }
    }
}
