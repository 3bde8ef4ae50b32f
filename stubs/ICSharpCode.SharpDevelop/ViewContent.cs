// Stand-in for the IDE host's document and pad bases (ICSharpCode.SharpDevelop.Gui): a view content
// is one open document, a pad a tool window; the add-in derives its own from these.
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.Core;

namespace ICSharpCode.SharpDevelop.Gui
{
    public interface IViewContent : IDisposable
    {
        object Control { get; }

        string TitleName { get; set; }

        OpenedFile PrimaryFile { get; }

        IList<OpenedFile> Files { get; }

        bool IsDirty { get; }

        /// <summary>The workbench tab that shows this view; null until the workbench shows it.</summary>
        IWorkbenchWindow WorkbenchWindow { get; set; }

        event EventHandler IsDirtyChanged;
    }

    public abstract class AbstractViewContent : IViewContent
    {
        readonly List<OpenedFile> files = new List<OpenedFile>();
        string titleName;

        protected AbstractViewContent()
        {
        }

        protected AbstractViewContent(OpenedFile file)
        {
            if (file != null)
            {
                files.Add(file);
                file.RegisteredViewContents.Add(this);
                file.IsDirtyChanged += (s, e) => RaiseIsDirtyChanged();
            }
        }

        public abstract object Control { get; }

        public IList<OpenedFile> Files
        {
            get { return files; }
        }

        public IWorkbenchWindow WorkbenchWindow { get; set; }

        /// <summary>Reads the file's content into the view.</summary>
        public virtual void Load(OpenedFile file, Stream stream)
        {
        }

        /// <summary>Writes the view's content of the file.</summary>
        public virtual void Save(OpenedFile file, Stream stream)
        {
        }

        public virtual object InitiallyFocusedControl
        {
            get { return null; }
        }

        public OpenedFile PrimaryFile
        {
            get { return files.Count == 0 ? null : files[0]; }
        }

        public FileName PrimaryFileName
        {
            get { return PrimaryFile == null ? null : PrimaryFile.FileName; }
        }

        public virtual string TitleName
        {
            get { return titleName ?? (PrimaryFile == null ? null : PrimaryFile.FileName.GetFileName()); }
            set { titleName = value; }
        }

        public virtual bool IsDirty
        {
            get { return PrimaryFile != null && PrimaryFile.IsDirty; }
        }

        public event EventHandler IsDirtyChanged;

        protected void RaiseIsDirtyChanged()
        {
            IsDirtyChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>A document that saves through its own Save commands.</summary>
    public interface ICustomizedCommands
    {
        bool SaveCommand();

        bool SaveAsCommand();
    }

    public interface IPadContent : IDisposable
    {
        object Control { get; }
    }

    public abstract class AbstractPadContent : IPadContent
    {
        public abstract object Control { get; }

        public virtual object InitiallyFocusedControl
        {
            get { return null; }
        }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>A pad as the workbench knows it: its class, title and the content made on first use.</summary>
    public class PadDescriptor
    {
        readonly Func<IPadContent> create;
        IPadContent content;

        public PadDescriptor(string @class, string title, string category, Func<IPadContent> create)
        {
            Class = @class;
            Title = title;
            Category = category;
            this.create = create;
        }

        public string Class { get; }

        public string Category { get; }

        public string Title { get; }

        public bool IsVisible { get; set; }

        public IPadContent PadContent
        {
            get { return content ?? (content = create == null ? null : create()); }
        }

        public void BringPadToFront()
        {
            var workbench = WorkbenchSingleton.Workbench;
            if (workbench != null)
                workbench.WorkbenchLayout.ActivatePad(this);
        }
    }
}
