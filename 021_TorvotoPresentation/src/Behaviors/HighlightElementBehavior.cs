/*
 * Places a templated adorner over a FrameworkElement once the element is loaded and has an adorner
 * layer. UpdateAdorner runs on attach if the element is already loaded, and again on every Loaded
 * event. Before adding, it checks for an existing adorner with the same template, so an element
 * that is loaded repeatedly does not gain a second one each time. The template comes from the
 * HighlightTemplate property, or else from a resource found through HighlightElementTemplateKey.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Interactivity;
using System.Linq;
using Torvoto.Obdetor.Commons.Windows.Behaviors;

namespace Torvoto.Presentation.Behaviors
{
    public class HighlightElementBehavior : BehaviorBase<HighlightElementBehavior, FrameworkElement>
    {
        /// <summary>
        /// Key for the fallback template, looked up from the element upward through resources
        /// whenever HighlightTemplate is null.
        /// </summary>
        public static ComponentResourceKey HighlightElementTemplateKey = new ComponentResourceKey(typeof(HighlightElementBehavior), "HighlightElement");

        public static readonly DependencyProperty HighlightTemplateProperty = DependencyProperty.Register(
            "HighlightTemplate",
            typeof(DataTemplate),
            typeof(HighlightElementBehavior),
            new FrameworkPropertyMetadata(null, OnHighlightTemplatePropertyChanged));

        public DataTemplate HighlightTemplate
        {
            get
            {
                return (DataTemplate)GetValue(HighlightTemplateProperty);
            }
            set
            {
                SetValue(HighlightTemplateProperty, value);
            }
        }

        private static void OnHighlightTemplatePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // An element that is already loaded at attach time will not raise Loaded again right
            // away, so the adorner is created here directly.
            if (AssociatedObject.IsLoaded)
            {
                UpdateAdorner();
            }

            AssociatedObject.Loaded += AssociatedObjectOnLoaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.Loaded -= AssociatedObjectOnLoaded;
        }

        private void AssociatedObjectOnLoaded(object sender, RoutedEventArgs e)
        {
            UpdateAdorner();
        }

        private void UpdateAdorner()
        {
            var adornerLayer = AdornerLayer.GetAdornerLayer(AssociatedObject);
            // With no adorner layer above the element there is nowhere to draw, so the call does
            // nothing; a later Loaded tries again.
            if (null == adornerLayer)
            {
                return;
            }

            // The explicit property wins, and the resource lookup runs only when it is null. The
            // result can still be null if neither yields a DataTemplate.
            var template = HighlightTemplate ?? AssociatedObject.TryFindResource(HighlightElementTemplateKey) as DataTemplate;

            var adorners = adornerLayer.GetAdorners(AssociatedObject);
            // GetAdorners returns null rather than an empty array when the element has no adorners
            // yet.
            if (null == adorners)
            {
                var adorner = MakeAdorner(AssociatedObject, template);
                adornerLayer.Add(adorner);
            }
            else
            {
                // An AdornerWrapper for this element with the same template means an earlier load
                // already added it. A different template still gets its own adorner.
                var curManagerAd = adorners.OfType<AdornerWrapper>().FirstOrDefault(x =>
                    {
                        return x.AdornedElement == AssociatedObject && x.AdornerTemplate == template;
                    });

                if (curManagerAd == null)
                {
                    adornerLayer.Add(MakeAdorner(AssociatedObject, template));
                }
            }
        }

        private static AdornerWrapper MakeAdorner(UIElement element, DataTemplate tmpl)
        {
            var result = new AdornerWrapper(element);
            // A null template leaves AdornerTemplate at whatever the wrapper's constructor set.
            if (tmpl != null)
            {
                result.AdornerTemplate = tmpl;
            }
            return result;
        }    
    }
}
