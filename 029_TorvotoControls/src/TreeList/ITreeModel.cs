using System.Collections;

namespace Torvoto.Controls.TreeList
{
    /// <summary>
    /// The items a tree list shows: the children of an item (of the root when parent is null) and whether an
    /// item has any, so that it can be expanded before its children are read.
    /// </summary>
    public interface ITreeModel
    {
        IEnumerable GetChildren(object parent);

        bool HasChildren(object parent);
    }
}
