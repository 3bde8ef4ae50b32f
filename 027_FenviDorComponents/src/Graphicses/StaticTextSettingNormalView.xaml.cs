using System;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Locating;

namespace FenviDor.Components.Graphicses
{
    public partial class StaticTextSettingNormalView : ILocator
    {
        /// <summary>
        /// Text page view. It maps location frames to controls so that errors can be shown at the
        /// matching field.
        /// </summary>
        public StaticTextSettingNormalView()
        {
            InitializeComponent();
        }

        private void StaticTextSettingNormalView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // When the view loads, focus goes to the label text box.
            TbLabelContent.Focus();
        }

        public System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback)
        {
            // The map is built by a lambda, so it is created once the view is loaded and its named
            // controls exist. The text library content frame points to the TbTextLibContent box.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                () => new System.Collections.Generic.Dictionary<IdentityLocationFrame, FrameworkElement>
                          {
                              { StaticTextLocationTable.Normal.TextLibItem, TextLibIdComboBox },
                              { StaticTextLocationTable.Normal.TextLibStatus, TextLibStatusIdComboBox },
                              { StaticTextLocationTable.Normal.TbTextLibContent, TbTextLibContent },
                              { StaticTextLocationTable.Normal.StringTableContent, StringTableContent },
                              { StaticTextLocationTable.Normal.Font, FontStyleView },
                          });
        }
    }
}
