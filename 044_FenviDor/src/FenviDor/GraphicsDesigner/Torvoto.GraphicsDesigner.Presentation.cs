using System;
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesign;
using System.Windows.Controls;
using FenviDor.GraphicsDesigner.Extensions.Zoom;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner
{
    public static partial class DesignItemExtension
    {
        /// <summary>
        /// Determines whether the specified design item is hidden.
        /// </summary>
        /// <param name="designItem">The design item.</param>
        /// <returns><c>true</c> if the design item is hidden; otherwise, <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">designItem</exception>
        internal static bool IsHidden([Torvoto.Annotations.NotNull]this ICSharpCode.WpfDesign.DesignItem designItem)
        {
            object isHidden;
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }

            // This reads the value on the instance through the designer's property, not from the
            // view.
            isHidden = designItem.Properties.GetAttachedProperty(DesignTimeProperties.IsHiddenProperty).ValueOnInstance;
            // A null value counts as not hidden. A stored value that is not a bool makes the cast
            // throw.
            if (isHidden != null)
            {
                return (bool)isHidden;
            }

            return false;
        }

        /// <summary>
        /// Sets whether the specified design item is hidden.
        /// </summary>
        /// <param name="designItem">The design item.</param>
        /// <param name="isHidden">if set to <c>true</c> the design item is hidden.</param>
        /// <exception cref="System.ArgumentNullException">designItem</exception>
        internal static void SetIsHidden([Torvoto.Annotations.NotNull]this ICSharpCode.WpfDesign.DesignItem designItem, bool isHidden)
        {
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }

            // An explicit value is stored even when it is false. Use ResetIsHidden to remove the
            // stored value instead.
            designItem.Properties.GetAttachedProperty(DesignTimeProperties.IsHiddenProperty).SetValue(isHidden);
        }

        /// <summary>
        /// Resets the hidden state of the specified design item.
        /// </summary>
        /// <param name="designItem">The design item.</param>
        /// <exception cref="System.ArgumentNullException">designItem</exception>
        internal static void ResetIsHidden([Torvoto.Annotations.NotNull]this ICSharpCode.WpfDesign.DesignItem designItem)
        {
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }

            // This clears the attached value rather than writing false.
            designItem.Properties.GetAttachedProperty(DesignTimeProperties.IsHiddenProperty).Reset();
        }

        /// <summary>
        /// Gets the view model of the design item's view as the specified type.
        /// </summary>
        /// <typeparam name="T">The requested type.</typeparam>
        /// <param name="designItem">The design item.</param>
        /// <returns>The view model, or null.</returns>
        /// <exception cref="System.ArgumentNullException">designItem</exception>
        [Torvoto.Annotations.CanBeNull]
        internal static T GetViewAs<T>([Torvoto.Annotations.NotNull]this ICSharpCode.WpfDesign.DesignItem designItem) where T : class
        {
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }

            // The as-cast gives null when the view has no view model or one of another type, so
            // callers must check the result.
            return ViewModelAttachedProperties.GetViewModel(designItem.View) as T;
        }
    }
}
