using System.Collections.Generic;
using System.Windows;
using App.Placement;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign;
using PrimaryItemPlacement;

namespace SameSize
{
    /// <summary>
    /// Provides support for same size.
    /// </summary>
    internal class SameSizeOperation : PrimaryItemPlacementBase
    {
        #region Constructor

        /// <summary>
        /// Initialize instance of <see cref="SameSizeOperation" />.
        /// </summary>
        /// <param name="referenced">The referenced item.</param>
        /// <param name="selected">The selected items.</param>
        public SameSizeOperation(DesignItem referenced,
            ICollection<DesignItem> selected) :
            base(referenced, selected)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sizes the other selected items like the selected item.
        /// </summary>
        public static void Start2()
        {
            // The selected item is the reference. All the other selected items are resized to
            // match it.
            new SameSizeOperation(NudgeOperation.GetSelectedItem(),
                NudgeOperation.GetItemsExceptPrimary()).Execute4();
        }

        #endregion

        #region Protected Methods/Private method

        /// <summary>
        /// Returns the friendly name of undo command.
        /// </summary>
        /// <returns>The friendly name of undo command.</returns>
        protected override string GetTitleKey()
        {
            return "${res:设置相同大小}";
        }

        /// <summary>
        /// Returns the offset between the selected items and referenced item.
        /// </summary>
        /// <param name="item">The selected item.</param>
        /// <returns>Vector</returns>
        protected override Vector ComputeOffset(
            PlacementInformation item)
        {
            // The offset is the size difference, not a position change. For example, a reference
            // width of 100 and an item width of 80 give +20. The reference uses its effective
            // size, while the item uses its placement bounds.
            return new Vector(DesignItemExtension.GetEffectiveWidth(PrimaryItem) - item.Bounds.Width,
                DesignItemExtension.GetEffectiveHeight(PrimaryItem) - item.Bounds.Height);
        }
        #endregion
    }
}
