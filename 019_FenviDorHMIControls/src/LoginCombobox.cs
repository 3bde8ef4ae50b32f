/*
 * Implements a templated WPF login bar with login, register and logout links, a user name, a
 * logged-in image and a popup grid of recent downloads. OnApplyTemplate finds the template parts,
 * hides the logged-in elements, wires the mouse handlers and subscribes to login-state changes.
 * Each change runs UpdateDisplay, which switches between the logged-out set of elements and the
 * logged-in set. Login shows a modal dialog seeded from saved settings. Hovering the logged-in
 * image fetches download items by access token, sorts them newest first into DownloadItems and
 * opens the popup; on a 401 reply the fetch prompts for login again and retries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Caliburn.Micro;
using FenviDor.Account;
using FenviDor.Hmi.Account;
using FenviDor.Hmi.HttpClientManager;
using FenviDor.HMI.Controls.Model;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.View;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.HMI.Controls
{
    [TemplatePart(Name = "Part_Login", Type = typeof (TextBlock))]
    [TemplatePart(Name = "Part_LoggedIn", Type = typeof (Image))]
    [TemplatePart(Name = "Part_UserName", Type = typeof (TextBlock))]
    [TemplatePart(Name = "Part_Register", Type = typeof (TextBlock))]
    [TemplatePart(Name = "Part_LogOut", Type = typeof (TextBlock))]
    [TemplatePart(Name = "Part_Pop", Type = typeof (Popup))]
    [TemplatePart(Name = "Part_Download", Type = typeof (DataGrid))]
    [TemplatePart(Name = "Part_More", Type = typeof (Button))]
    public class LoginCombobox : ContentControl
    {
        #region Fields

        /// <summary>
        /// Set in OnApplyTemplate; UpdateDisplay and the logout handler use these part fields
        /// without null checks, so the template must supply each part before login state changes.
        /// </summary>
        private TextBlock _txbLogin;

        private TextBlock _txbUserName;

        private TextBlock _txbLogOut;

        private Image _loggedIn;

        private TextBlock _txbRegister;

        private Popup _popup;

        private DataGrid _downloadDrd;

        private Button _moreBtn;

        #endregion Fields

        /// <summary>
        /// Defaults to "Mark" until a binding or caller sets a user name.
        /// </summary>
        public static readonly DependencyProperty CurrentUserProperty = DependencyProperty.Register(
            "CurrentUser", typeof (string), typeof (LoginCombobox),
            new FrameworkPropertyMetadata("Mark"));

        /// <summary>
        /// The default collection lives in shared metadata, so instances that never set
        /// DownloadItems share one list, which GetDownloadItems clears and refills.
        /// </summary>
        public static readonly DependencyProperty DownloadItemsProperty = DependencyProperty.Register(
            "DownloadItems", typeof (ObservableCollection<DownloadItem>), typeof (LoginCombobox),
            new FrameworkPropertyMetadata(new ObservableCollection<DownloadItem>()));

        public string CurrentUser
        {
            get { return (string) GetValue(CurrentUserProperty); }
            set { SetValue(CurrentUserProperty, value); }
        }

        public ObservableCollection<DownloadItem> DownloadItems
        {
            get { return (ObservableCollection<DownloadItem>) GetValue(DownloadItemsProperty); }
            set { SetValue(DownloadItemsProperty, value); }
        }

        /// <summary>
        /// Points the default style key at this type so the theme style for LoginCombobox supplies
        /// the template with the Part_ elements.
        /// </summary>
        static LoginCombobox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (LoginCombobox),
                                                     new FrameworkPropertyMetadata(typeof (LoginCombobox)));
        }

        public override void OnApplyTemplate()
        {
            // For OEM builds without cloud download, hides the whole login tray and returns before
            // any part lookup, so no handlers or event subscriptions are made and every part field
            // stays null.
            if (ProductInformation.IsOem && !ProductInformation.IsSupportCloudDownload)
            {
                WorkbenchSingleton.Workbench.SetLoginBarTrayVisibility(Visibility.Collapsed);
                return;
            }
            base.OnApplyTemplate();

            _loggedIn = GetTemplateChild("Part_LoggedIn") as Image;
            if (_loggedIn != null)
            {
                _loggedIn.Visibility = Visibility.Collapsed;
                _loggedIn.MouseMove += LoggedInMouseMove;
            }

            _txbUserName = GetTemplateChild("Part_UserName") as TextBlock;
            if (_txbUserName != null)
            {
                _txbUserName.Visibility = Visibility.Collapsed;
            }

            _txbLogOut = GetTemplateChild("Part_LogOut") as TextBlock;
            if (_txbLogOut != null)
            {
                _txbLogOut.Visibility = Visibility.Collapsed;
                _txbLogOut.MouseLeftButtonUp += TxbLogOutMouseLeftButtonUp;
            }

            _popup = GetTemplateChild("Part_Pop") as Popup;
            if (_popup != null)
            {
                _popup.Visibility = Visibility.Collapsed;
                _popup.MouseLeave += PopupMouseLeave;
            }

            _txbLogin = GetTemplateChild("Part_Login") as TextBlock;
            if (_txbLogin != null)
            {
                _txbLogin.MouseLeftButtonUp += TxbLoginMouseLeftButtonUp;
            }

            _txbRegister = GetTemplateChild("Part_Register") as TextBlock;
            if (_txbRegister != null)
            {
                _txbRegister.MouseLeftButtonUp += TxbRegisterMouseLeftButtonUp;
            }


            // Binds the grid's ItemsSource two-way to DownloadItems and also uses that collection
            // as the grid's DataContext.
            _downloadDrd = GetTemplateChild("Part_Download") as DataGrid;
            this.BindingDataSourceAndUiElement(this, "DownloadItems", _downloadDrd, ItemsControl.ItemsSourceProperty,
                                               BindingMode.TwoWay);
            _downloadDrd.DataContext = DownloadItems;

            _moreBtn = GetTemplateChild("Part_More") as Button;
            if (_moreBtn != null)
            {
                _moreBtn.Click += MoreBtnClick;
            }
            // Login-state changes made anywhere reach UpdateDisplay through this subscription, so
            // the bar follows logins and logouts done outside this control.
            FsProjectService.ProjectLoaded += FsProjectService_ProjectLoaded;
            AccountInformation.LoginStateChanged += AccountInformation_LoginStateChanged;
        }

        void AccountInformation_LoginStateChanged(object sender, EventArgs e)
        {
            UpdateDisplay();
        }

        async void FsProjectService_ProjectLoaded(object sender, FsProjectEventArgs e)
        {
        }

        /// <summary>
        /// Closing on mouse leave makes the popup act as a hover panel; the next MouseMove over the
        /// logged-in image reopens it.
        /// </summary>
        private void PopupMouseLeave(object sender, MouseEventArgs e)
        {
            _popup.IsOpen = false;
        }

        /// <summary>
        /// OEM names "305" and "306" open the GlobalFBoxServer app setting and every other OEM
        /// opens FBoxServer; the using block only disposes the returned Process object straight
        /// away.
        /// </summary>
        private void MoreBtnClick(object sender, RoutedEventArgs e)
        {
            if (ProductInformation.OemName == "305" || ProductInformation.OemName == "306")
            {
                using (Process.Start(ConfigurationManager.AppSettings["GlobalFBoxServer"]))
                {
                }
            }
            else
            {
                using (Process.Start(ConfigurationManager.AppSettings["FBoxServer"]))
                {
                }
            }
        }

        /// <summary>
        /// Logout is refused with a message while the download popup is open. Otherwise the bar is
        /// reset to the logged-out layout and the stored user name and token are cleared.
        /// </summary>
        private void TxbLogOutMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_popup.IsOpen)
            {
                MessageService.ShowMessage(StringParser.Parse("${res:DownloadStats_FailedLogout}"),
                                           StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"));
                return;
            }
            _txbLogin.Visibility = Visibility.Visible;
            _popup.Visibility = Visibility.Collapsed;
            _txbLogOut.Visibility = Visibility.Collapsed;
            _txbUserName.Visibility = Visibility.Collapsed;
            _txbRegister.Visibility = Visibility.Visible;
            _loggedIn.Visibility = Visibility.Collapsed;
            AccountInformation.SetLoginState(false, string.Empty, string.Empty);
        }

        /// <summary>
        /// Exceptions from Login are caught here and shown as a network message, which keeps them
        /// from escaping an async void event handler.
        /// </summary>
        private async void TxbLoginMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                await Login();
            }
            catch (Exception)
            {
                MessageService.ShowMessage(StringParser.Parse("${res:FenviDor.Network.malfunction.please.try.again.later}"), null);
            }
        }

        /// <summary>
        /// MouseMove fires repeatedly, so the IsOpen check skips another fetch while the popup is
        /// already showing.
        /// </summary>
        private async void LoggedInMouseMove(object sender, MouseEventArgs e)
        {
            if (_popup.IsOpen)
            {
                return;
            }
            try
            {
                await GetDownloadItems();
            }
            catch (Exception)
            {
                MessageService.ShowMessage(StringParser.Parse("${res:FenviDor.Network.malfunction.please.try.again.later}"), null);
            }
        }

        /// <summary>
        /// Orders items by CreationTime descending before adding them, so items created at times 1,
        /// 3 and 2 appear as 3, 2, 1. Only HttpResponseException is handled here; other exceptions
        /// reach the caller's catch.
        /// </summary>
        private async Task GetDownloadItems()
        {
            try
            {
                List<DownloadItem> items =
                    await HttpClientHelper.TryGetAsyncByToken<List<DownloadItem>>("/api/firmware/hmi/getdownloads?take=10",
                                                                                  AccountInformation.AccessToken);
                // Clears the existing collection in place instead of replacing it, so the grid's
                // binding keeps pointing at the same instance.
                if (DownloadItems.Any())
                {
                    DownloadItems.Clear();
                }
                foreach (DownloadItem i in items.OrderByDescending(t => t.CreationTime))
                {
                    DownloadItems.Add(i);
                }
                _popup.IsOpen = true;
            }
            catch (HttpResponseException ex)
            {
                // On 401 the stale login is cleared and the dialog shown. The fetch is retried
                // only if the user logs in again, so cancelling ends the attempt.
                if (ex.Code == 401)
                {
                    AccountInformation.SetLoginState(false, string.Empty, string.Empty);

                    await Login();
                    if (AccountInformation.HasLoggedIn)
                    {
                        await GetDownloadItems();
                    }
                }
                else if (ex.Code == 403)
                {
                    MessageService.ShowMessage(StringParser.Parse("${res:ServerError_Unauthorized}"), null);
                }
                else if (ex.Code == 500)
                {
                    MessageService.ShowMessage(StringParser.Parse("${res:ServerError_ServerBroken}"), null);
                }
                else if (ex.Code == 100000)
                {
                    MessageService.ShowMessage(StringParser.Parse("${res:ServerError_BadRequest}"), null);
                }
            }
        }

        //<summary>
        //注册
        //<summary>
        private async void TxbRegisterMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // OEM "305" opens the GlobalFBoxServer setting, OEM "306" or an empty OEM name shows
            // the login dialog, and any other OEM opens FBoxServer.
            if (ProductInformation.OemName == "305")
            {
                using (Process.Start(ConfigurationManager.AppSettings["GlobalFBoxServer"]))
                {
                }
            }
            else if (ProductInformation.OemName == "306" || string.IsNullOrEmpty(ProductInformation.OemName))
            {
                    await Login();
            }
            else
            {
                using (Process.Start(ConfigurationManager.AppSettings["FBoxServer"]))
                {
                }
            }
        }

        #region Login

        /// <summary>
        /// Does nothing if already logged in. The dialog's model is built from the saved LoginDto
        /// if the settings file exists, or from a blank one otherwise.
        /// </summary>
        private async Task Login()
        {
            if (AccountInformation.HasLoggedIn)
            {
                return;
            }
            var windowManager = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>();
            LoginDto loginDto = File.Exists(LoginData.LoginSettings)
                               ? DataContractSerializerHelper.LoadDto<LoginDto>(LoginData.LoginSettings)
                               : new LoginDto();
            LoginPopupViewModel popupViewModel = new LoginPopupViewModel();
            popupViewModel.Model = Torvoto.Infrastructure.IoC.Resolve<LoginInfo>()
                                        .Load(new LoginData(loginDto));
            LoginPopupViewModel vm = popupViewModel;
            // ShowDialog returns a nullable bool, and GetValueOrDefault treats null the same as
            // false, so closing the dialog counts as a cancel and clears the login state.
            if (!windowManager.ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings).GetValueOrDefault())
            {
                AccountInformation.SetLoginState(false, string.Empty, string.Empty);
                return;
            }
            UpdateDisplay();
        }

        #endregion Login

        #region UpdateDisplay

        /// <summary>
        /// Reads AccountInformation.HasLoggedIn and shows exactly one of the two sets: login and
        /// register links when logged out, or the image, name and logout link when logged in. The
        /// tooltip repeats the user name.
        /// </summary>
        private void UpdateDisplay()
        {
            if (AccountInformation.HasLoggedIn)
            {
                _txbLogin.Visibility = Visibility.Collapsed;
                _popup.Visibility = Visibility.Visible;
                _txbLogOut.Visibility = Visibility.Visible;
                _txbUserName.Visibility = Visibility.Visible;
                _txbRegister.Visibility = Visibility.Collapsed;
                _loggedIn.Visibility = Visibility.Visible;
                _txbUserName.Text = AccountInformation.UserName;
                _txbUserName.ToolTip = _txbUserName.Text;
                return;
            }
            // Logged-out layout, the same as the one the logout handler applies; it also blanks
            // the user name text.
            _txbLogin.Visibility = Visibility.Visible;
            _popup.Visibility = Visibility.Collapsed;
            _txbLogOut.Visibility = Visibility.Collapsed;
            _txbUserName.Visibility = Visibility.Collapsed;
            _txbRegister.Visibility = Visibility.Visible;
            _loggedIn.Visibility = Visibility.Collapsed;
            _txbUserName.Text = string.Empty;
        }

        #endregion UpdateDisplay
    }
}
