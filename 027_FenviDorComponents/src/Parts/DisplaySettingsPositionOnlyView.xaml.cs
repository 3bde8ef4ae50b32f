/*
 * A display-settings screen limited to position. The screen model wraps a GraphicsPosition, takes
 * its title from a resource string, creates the plain view and exposes IsHeightEnabled with change
 * notification so that the view can bind to it.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using FenviDor.GraphicsDesign;
using FenviDor.Services.Fs;


namespace FenviDor.Components.Parts
{
    /// <summary>
    /// DisplaySettingsPositionOnlyView の相互作用ロジック
    /// </summary>
    public partial class DisplaySettingsPositionOnlyView : UserControl
    {
        public DisplaySettingsPositionOnlyView( )
        {
            InitializeComponent();
        }
    }

    public class DisplaySettingsPositionOnlyViewModel : View.ScreenBase<GraphicsPosition>
    {
        /// <summary>
        /// Starts as true, so height stays enabled until a caller sets it to false.
        /// </summary>
        private bool _isHeightEnabled = true;

        public DisplaySettingsPositionOnlyViewModel(GraphicsPosition model)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Graphicses.TableSettingView.DisplaySettings}");
            Model = model;
        }

        protected override object CreateView()
        {
            return new DisplaySettingsPositionOnlyView();
        }

        public bool IsHeightEnabled
        {
            get
            {
                return _isHeightEnabled;
            }
            set
            {
                _isHeightEnabled = value;
				// The notification is raised on every set, even when the value does not change.
				NotifyOfPropertyChange(() => IsHeightEnabled);
            }
        }

        #region IHelpContext 

        /// <summary>
        /// A fixed key used to find help for the position-only display settings.
        /// </summary>
        public string HelpContextKey
        {
            get
            {
                return "PositionOnlyDisplaySettings";
            }
        }

        #endregion

    }


}
