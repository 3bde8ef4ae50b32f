// Stand-in for the IDE host's document and pad bases (ICSharpCode.SharpDevelop.Gui): a view content
// is one open document, a pad a tool window; the add-in derives its own from these.
using System;
using ICSharpCode.Core;

namespace ICSharpCode.SharpDevelop.Gui
{
    public interface IViewContent : IDisposable
    {
        object Control { get; }

        string TitleName { get; set; }

        OpenedFile PrimaryFile { get; }

        bool IsDirty { get; }

        event EventHandler IsDirtyChanged;
    }

    public abstract class AbstractViewContent : IViewContent
    {
        readonly OpenedFile primaryFile;
        string titleName;

        protected AbstractViewContent()
        {
        }

        protected AbstractViewContent(OpenedFile file)
        {
            primaryFile = file;
            if (file != null)
                file.IsDirtyChanged += (s, e) => RaiseIsDirtyChanged();
        }

        public abstract object Control { get; }

        public virtual object InitiallyFocusedControl
        {
            get { return null; }
        }

        public OpenedFile PrimaryFile
        {
            get { return primaryFile; }
        }

        public FileName PrimaryFileName
        {
            get { return primaryFile == null ? null : primaryFile.FileName; }
        }

        public virtual string TitleName
        {
            get { return titleName ?? (primaryFile == null ? null : primaryFile.FileName.GetFileName()); }
            set
            {
                titleName = value;
                TitleNameChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public virtual bool IsDirty
        {
            get { return primaryFile != null && primaryFile.IsDirty; }
        }

        public event EventHandler TitleNameChanged;

        public event EventHandler IsDirtyChanged;

        protected void RaiseIsDirtyChanged()
        {
            IsDirtyChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool IsDisposed { get; private set; }

        public event EventHandler Disposed;

        public virtual void Dispose()
        {
            IsDisposed = true;
            Disposed?.Invoke(this, EventArgs.Empty);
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

        /// <summary>Shows this pad in the workbench.</summary>
        public virtual void BringToFront()
        {
            var workbench = WorkbenchSingleton.Workbench;
            var pad = workbench == null ? null : workbench.GetPad(GetType());
            if (pad != null)
                workbench.WorkbenchLayout.ActivatePad(pad);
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
