// Stand-in for the IDE host's ICSharpCode.SharpDevelop.OpenedFile: a file that is open in the
// workbench, with its name and its unsaved-changes mark.
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;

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

        public void MakeDirty()
        {
            IsDirty = true;
        }

        /// <summary>The views that show this file; the first one saves it.</summary>
        public IList<AbstractViewContent> RegisteredViewContents { get; } = new List<AbstractViewContent>();

        /// <summary>Called when a view of the file closes: it no longer saves the file; once no view shows the file,
        /// the file is closed (a view opened later gets a new one).</summary>
        public void UnregisterView(IViewContent view)
        {
            RegisteredViewContents.Remove(view as AbstractViewContent);
            if (RegisteredViewContents.Count == 0)
                FileService.OpenedFileClosed(this);
        }

        /// <summary>Writes the file through its view and clears the dirty mark.</summary>
        public void SaveToDisk()
        {
            if (RegisteredViewContents.Count == 0)
                throw new InvalidOperationException("No view content is registered for " + FileName);
            using (var stream = new FileStream(FileName, FileMode.Create, FileAccess.Write))
                RegisteredViewContents[0].Save(this, stream);
            IsDirty = false;
        }
    }
}
