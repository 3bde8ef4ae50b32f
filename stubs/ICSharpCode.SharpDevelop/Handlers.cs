// Stand-in for small host contracts of ICSharpCode.SharpDevelop.Gui that add-ins implement: the
// workbench asks them on closing, on storing its layout, and for a document's outline, and the outline pad
// that shows the active document's outline.
namespace ICSharpCode.SharpDevelop.Gui
{
    /// <summary>Run before the main window closes; Cancel keeps it open.</summary>
    public interface IClosingHandler
    {
        bool Cancel { get; }

        void Run();
    }

    /// <summary>Whether the workbench stores its layout when it closes.</summary>
    public interface IStoreLayoutHandler
    {
        bool IsStore { get; }
    }

    /// <summary>A document that gives the outline pad its content.</summary>
    public interface IOutlineContentHost
    {
        object OutlineContent { get; }
    }

    /// <summary>The outline pad: the outline content of the active document, where it has one (else nothing).</summary>
    public class OutlinePad : AbstractPadContent
    {
        public override object Control
        {
            get
            {
                var workbench = WorkbenchSingleton.Workbench;
                var host = workbench == null ? null : workbench.ActiveViewContent as IOutlineContentHost;
                return host == null ? null : host.OutlineContent;
            }
        }
    }
}

namespace ICSharpCode.SharpDevelop.Project
{
    /// <summary>What the host hands a project file of the add-in's kind to open it.</summary>
    public interface IProjectLoader
    {
        void Load(string fileName);
    }
}

namespace ICSharpCode.SharpDevelop
{
    public static class ExtensionMethods
    {
        /// <summary>Adds the elements to the collection, one by one.</summary>
        public static void AddRange<T>(this System.Collections.Generic.ICollection<T> list, System.Collections.Generic.IEnumerable<T> elements)
        {
            foreach (T element in elements)
                list.Add(element);
        }

        /// <summary>The index of the first element that matches; -1 when none does.</summary>
        public static int FindIndex<T>(this System.Collections.Generic.IList<T> list, System.Func<T, bool> predicate)
        {
            for (int i = 0; i < list.Count; i++)
                if (predicate(list[i]))
                    return i;
            return -1;
        }
    }
}
