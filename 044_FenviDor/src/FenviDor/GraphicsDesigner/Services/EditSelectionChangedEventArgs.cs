namespace FenviDor.GraphicsDesigner.Services
{
    using System;
    using ICSharpCode.WpfDesign;
    using ICSharpCode.WpfDesign.Designer.Xaml;

    /// <summary>
    /// Event data for a change of the edited design item.
    /// </summary>
    public class EditSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the old design item.
        /// </summary>
        public DesignItem OldDesignItem
        {
            // Set only by the constructor, so a handler always sees the pair captured when the
            // event was raised; either item may be null when nothing was or will be edited.
            get;
            private set;
        }

        /// <summary>
        /// Gets the new design item.
        /// </summary>
        public DesignItem NewDesignItem
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditSelectionChangedEventArgs" /> class.
        /// </summary>
        /// <param name="oldDesignItem">The old design item.</param>
        /// <param name="newDesignItem">The new design item.</param>
        public EditSelectionChangedEventArgs(DesignItem oldDesignItem, DesignItem newDesignItem)
        {
            // Stored as given with no null check, so handlers must allow for a null old or new
            // item.
            OldDesignItem = oldDesignItem;
            NewDesignItem = newDesignItem;
        }
    }
}
