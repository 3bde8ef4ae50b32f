/*
 * Event data holding the design item selected in a group before a change and the one selected
 * after it, both set once by the constructor.
 */
using System;

namespace FenviDor.GraphicsDesigner.Services
{
    public class GroupSelectionChangedEventArgs : EventArgs
    {
        public ICSharpCode.WpfDesign.DesignItem OldDesignItem { get; private set; }

        public ICSharpCode.WpfDesign.DesignItem NewDesignItem { get; private set; }

        public GroupSelectionChangedEventArgs(ICSharpCode.WpfDesign.DesignItem oldDesignItem, ICSharpCode.WpfDesign.DesignItem newDesignItem)
        {
            OldDesignItem = oldDesignItem;
            NewDesignItem = newDesignItem;
        }
    }
}
