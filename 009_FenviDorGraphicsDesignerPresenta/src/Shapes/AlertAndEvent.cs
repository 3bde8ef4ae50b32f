/*
 * A list-style shape that adds one dependency property, ContentOverflowAction. It defaults to
 * Cutoff and is registered with AffectsRender, so changing it makes WPF render the shape again.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    using System.Windows;
    using FenviDor.Components.Parts.AlertAndEventPart;

    public class AlertAndEvent : ListControlBase
    {
        public AlertAndEvent()
        {
           
        }

        /// <summary>
        /// The wrapper only forwards to GetValue and SetValue. Bindings, styles and animations set
        /// the dependency property directly and skip this setter, so logic placed here would not
        /// run for them.
        /// </summary>
        public ContentOverflowActions ContentOverflowAction
        {
            get { return (ContentOverflowActions)GetValue(ContentOverflowActionProperty); }
            set { SetValue(ContentOverflowActionProperty, value); }
        }

        public static readonly DependencyProperty ContentOverflowActionProperty =
            DependencyProperty.Register(
                    "ContentOverflowAction",
                    typeof(ContentOverflowActions),
                    typeof(AlertAndEvent),
                    new FrameworkPropertyMetadata(
                        ContentOverflowActions.Cutoff,
                        FrameworkPropertyMetadataOptions.AffectsRender));
    }
}
