/*
 * Publishes the language text of the grid's current cell. Whenever the current cell changes, the
 * column header supplies a language Id and the row item supplies the texts. The matching
 * LanguageTextInfo is written as the CurrentLanguageText attached property onto the DataGrid
 * returned by GetVisualAncestor, not onto the attached grid.
 */
using System.Windows.Controls;
using Torvoto.Obdetor.Commons.Windows;
using System.Windows;
using System.Windows.Interactivity;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.Language;

namespace FenviDor.HMI.Behaviors
{
    internal class TextLibraryCurrentLanguageExporterBehavior : Behavior<DataGrid>
    {
        /// <summary>
        /// Default null, which is also the value written when the current cell yields no text.
        /// </summary>
        public static readonly DependencyProperty CurrentLanguageTextProperty =
            DependencyProperty.RegisterAttached("CurrentLanguageText", typeof(LanguageTextInfo), typeof(TextLibraryCurrentLanguageExporterBehavior), new FrameworkPropertyMetadata(null));

        [CanBeNull]
        public static LanguageTextInfo GetCurrentLanguageText(DependencyObject obj)
            {
                return (LanguageTextInfo)obj.GetValue(CurrentLanguageTextProperty);
            }

        public static void SetCurrentLanguageText(DependencyObject obj, [CanBeNull] LanguageTextInfo value)
            {
                obj.SetValue(CurrentLanguageTextProperty, value);
            }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.CurrentCellChanged += this.AssociatedObject_CurrentCellChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.CurrentCellChanged -= this.AssociatedObject_CurrentCellChanged;
        }

        private void AssociatedObject_CurrentCellChanged(object sender, System.EventArgs e)
        {
            // When GetVisualAncestor returns null nothing is written, so the last published value
            // stays in place.
            var parentDataGrid = this.AssociatedObject.GetVisualAncestor<DataGrid>();
            if (parentDataGrid == null)
                return;
            SetCurrentLanguageText(parentDataGrid,GetCurrentLanguageText(this.AssociatedObject.CurrentCell));


        }

        /// <summary>
        /// Returns null when the cell has no column, the header is not an ISelectedLanguageItem, or
        /// the row item is not a TextStatusInfo; otherwise the text is looked up by the header's
        /// Id.
        /// </summary>
        private LanguageTextInfo GetCurrentLanguageText(DataGridCellInfo dataGridCellInfo)
        {

            var column = dataGridCellInfo.Column;
            if (column == null)
                return null;
            var item = column.Header as ISelectedLanguageItem;
            if (item == null)
                return null;
          
            var fakeItem = dataGridCellInfo.Item as TextStatusInfo;
            return fakeItem?.LanguageTextInfos.TryGetLanguageTextById(item.Id);
        }
    }
}
