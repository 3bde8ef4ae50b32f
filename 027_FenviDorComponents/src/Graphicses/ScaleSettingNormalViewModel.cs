/*
 * View model for the general-properties page of a scale. It shows a ScaleNormalInfo and exposes a
 * help key that depends on the scale's type. While the view is open it watches the model. When
 * ScaleType changes, it raises a change notification for HelpContextKey so that anything bound to
 * the key sees the new value.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using Csla;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign.Designer.Controls;
using FenviDor.View;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Components.Graphicses
{
    public class ScaleSettingNormalViewModel : ScreenBase<ScaleNormalInfo>
    {
        public ScaleSettingViewModel MainVM { get; private set; }

        public ScaleSettingNormalViewModel(ScaleNormalInfo info, ScaleSettingViewModel mainViewModel)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.NormalPropery}");
            Model = info;
            MainVM = mainViewModel;
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // The handler is attached only while a view is open and is detached again in
            // OnViewClosed.
            Model.PropertyChanged += Model_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.PropertyChanged -= Model_PropertyChanged;
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var name = ScaleNormalInfo.ScaleTypeProperty.Name;
            // Only a ScaleType change alters the help key; all other model properties are ignored
            // here.
            if(e.PropertyName == name)
            {
                NotifyOfPropertyChange(() => HelpContextKey);
            }
        }

        protected override object CreateView()
        {
            return new ScaleSettingNormalView();
        }      

        /// <summary>
        /// 设置类型的HelpContextKey
        /// </summary>
        public string HelpContextKey
        {
            get
            {
                // Each of the four known scale types maps to its own help key; any other value
                // gives null.
                switch (Model.ScaleType)
                {
                    case ScaleType.Arc:
                        return "ArcScale";
                    case ScaleType.Circle:
                        return "CircleScale";
                    case ScaleType.Horizontal:
                        return "HorizontalScale";
                    case ScaleType.Vertical:
                        return "VerticalScale";
                    default:
                        break;
                }
                return null;
            }
        }
    }
}
