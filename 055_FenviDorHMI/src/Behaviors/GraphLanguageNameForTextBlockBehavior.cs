/*
 * Attached to a TextBlock, it shows the display name of the bound GraphMetaData, or empty text
 * when none is bound, and refreshes whenever Category changes.
 */
using System.Windows;
using System.Windows.Controls;
using Torvoto.Infrastructure;
using FenviDor.HMI.GraphLibModel;

namespace FenviDor.HMI.Behaviors
{
    public class GraphLanguageNameForTextBlockBehavior : System.Windows.Interactivity.Behavior<TextBlock>
    {
        public static readonly DependencyProperty CategoryProperty =
            DependencyProperty.Register("Category", typeof(GraphMetaData), typeof(GraphLanguageNameForTextBlockBehavior),
                new FrameworkPropertyMetadata(null, OnCategoryPropertyChanged));

        public GraphMetaData Category
        {
            get { return (GraphMetaData) GetValue(CategoryProperty); }
            set { SetValue(CategoryProperty, value); }
        }

        private static void OnCategoryPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((GraphLanguageNameForTextBlockBehavior) sender).OnCategoryPropertyChanged();
        }

        private void OnCategoryPropertyChanged()
        {
            // A change that arrives before attaching is skipped; OnAttached reads the current
            // value then.
            if (AssociatedObject == null)
                return;
            RefreshText();
        }

        protected override void OnAttached()
        {
            RefreshText();
        }

        protected override void OnDetaching()
        {
            // Removes the local value this behavior set, so Text falls back to its style or
            // default value.
            AssociatedObject.ClearValue(TextBlock.TextProperty);
        }

        private void RefreshText()
        {
            // A null Category gives an empty string rather than leaving the previous name.
            if (Category == null)
            {
                AssociatedObject.Text = string.Empty;
            }
            else
            {
                var languageService = IoC.Resolve<IGraphLibraryLanguageService>();
                AssociatedObject.Text = Category.DisplayName;
            }
        }
    }
}
