// Stand-in for the IDE host's ICSharpCode.SharpDevelop.OpenedFile: a file that is open in the
// workbench, with its name and its unsaved-changes mark.
using System;
using ICSharpCode.Core;

namespace ICSharpCode.SharpDevelop
{
    public class OpenedFile
    {
        bool isDirty;

        public OpenedFile(FileName fileName)
        {
            FileName = fileName;
        }

        public FileName FileName { get; set; }

        public bool IsDirty
        {
            get { return isDirty; }
            set
            {
                if (isDirty == value) return;
                isDirty = value;
                IsDirtyChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler IsDirtyChanged;
    }
}
