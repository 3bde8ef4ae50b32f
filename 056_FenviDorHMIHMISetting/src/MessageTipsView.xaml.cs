/*
 * Provides a confirmation dialog and its view model. The view model's constructor takes three
 * flags and sets localized texts and two visibility properties from them. It keeps the first flag
 * so that CreateView can pass it to the view, where it picks the icon. The two button handlers
 * close the dialog with true or false, so the caller can read which button was pressed.
 */
using FenviDor.View;
using ICSharpCode.Core;
using System.Windows;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// MessageTipsView.xaml 的交互逻辑
    /// </summary>
    public partial class MessageTipsView
    {
        /// <summary>
        /// isShowNew chooses the dialog icon; it is the same flag that drives Is6380XVisibility in
        /// the view model.
        /// </summary>
        public MessageTipsView(bool isShowNew)
        {
            this.InitializeComponent();
            // Each branch converts a system icon handle to a WPF BitmapSource; Int32Rect.Empty
            // takes the whole icon, and the two branches differ only in the icon used.
            if(isShowNew)
            {
                System.Drawing.Icon ic = System.Drawing.SystemIcons.Question;
                IconImage.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                   ic.Handle,
                   System.Windows.Int32Rect.Empty,
                   System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            }
            else
            {
                System.Drawing.Icon ic = System.Drawing.SystemIcons.Information;
                IconImage.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                   ic.Handle,
                   System.Windows.Int32Rect.Empty,
                   System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            }
        }
    }

    public class MessageTipsViewModel : ScreenBase<object>
    {
        private bool _isShowNewTips;
        private MessageTipsView view;
        private string _messageTitle;
        private string _messageTips;
        private string _messageWindowsTips;
        private Visibility _is6380XVisibility;
        private Visibility _isShowCancelVisibility;

        /// <summary>
        /// isShowCancel controls only the Cancel visibility. isMessage is optional and defaults to
        /// false, which selects the MessageTips.Title text.
        /// </summary>
        public MessageTipsViewModel(bool isShowNewTips, bool isShowCancel,bool isMessage = false)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.CombinationBrowser.CombinationBrowser.SystemNote}");
            // The same literal "6300" is filled into the format placeholder of both the title and
            // the tips resource strings.
            MessageTitle = string.Format(StringParser.Parse("${res:FenviDor.Are.you.using.the.new.features.of.the.6300.series}"), "6300");
            MessageTips = string.Format(StringParser.Parse("${res:FenviDor.Must.6300 series.devices.must.logged.in.to.the}"), "6300");
            // Stored because the view is created later in CreateView, after the constructor has
            // run.
            _isShowNewTips = isShowNewTips;
            if (isShowNewTips)
            {
                Is6380XVisibility = Visibility.Visible;
            }
            else
            {
                Is6380XVisibility = Visibility.Collapsed;
            }
            // Collapsed, unlike Hidden, also frees the layout space the bound element would take.
            if(isShowCancel == true)
            {
                IsShowCancelVisibility = Visibility.Visible;
            }
            else
            {
                IsShowCancelVisibility = Visibility.Collapsed;
            }
            // Chooses between two resource strings for the window tip text, for example isMessage
            // true gives the StylesWillBeChanged text.
            if(isMessage)
            {
                MessageWindowsTips = StringParser.Parse("${res:FenviDor.HMISetting.StylesWillBeChanged}");
            }
            else
            {
                MessageWindowsTips = StringParser.Parse("${res:FenviDor.HMISetting.MessageTips.Title}");
            }
            
        }

        protected override object CreateView()
        {
            // A new view is built on each call, and the icon it shows comes from the flag passed
            // to the constructor.
            view = new MessageTipsView(_isShowNewTips);
            return view;
        }

        /// <summary>
        /// Each setter stores the value and then raises a change notification for this property, so
        /// the bound view can refresh.
        /// </summary>
        public string MessageTitle
        {
            get { return _messageTitle; }
            set
            {
                _messageTitle = value;
                NotifyOfPropertyChange(() => MessageTitle);
            }
        }

        public string MessageTips
        {
            get { return _messageTips; }
            set
            {
                _messageTips = value;
                NotifyOfPropertyChange(() => MessageTips);
            }
        }

        public string MessageWindowsTips
        {
            get { return _messageWindowsTips; }
            set
            {
                _messageWindowsTips = value;
                NotifyOfPropertyChange(() => MessageWindowsTips);
            }
        }

        public Visibility Is6380XVisibility
        {
            get
            {
                return _is6380XVisibility;
            }

            set
            {
                _is6380XVisibility = value;
                NotifyOfPropertyChange(()=>Is6380XVisibility);
            }
        }

        public Visibility IsShowCancelVisibility
        {
            get
            {
                return _isShowCancelVisibility;
            }

            set
            {
                _isShowCancelVisibility = value;
                NotifyOfPropertyChange(() => IsShowCancelVisibility);
            }
        }

        /// <summary>
        /// Closing with true lets the caller treat the dialog as confirmed.
        /// </summary>
        public void BtnConfirm()
        {
            TryClose(true);
        }

        /// <summary>
        /// Closing with false lets the caller tell a cancel apart from a confirm.
        /// </summary>
        public void BtnCancel()
        {
            TryClose(false);
        }
    }
}
