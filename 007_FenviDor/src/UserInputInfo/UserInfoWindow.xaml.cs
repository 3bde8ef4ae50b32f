/*
 * Runs a user registration dialog that gathers personal details, checks them as they are typed,
 * and on OK posts them as JSON and saves a local copy. At construction it reads the CPU name and
 * installed memory through WMI, stores them in fields, and fills the role and country drop-downs
 * in English or Chinese depending on the current UI language. Each input handler hides or shows
 * its own error label and then calls CheckInput, which enables the OK button only when the
 * required fields are filled. On OK, ModelToJson builds the payload from those fields and
 * controls, UploadUserInfoLog posts it, and the window closes with isResult set to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using FenviDor.Hmi;
using FenviDor.Models;
using Newtonsoft.Json;
using FenviDor.Hmi.Models;
using System.Text.RegularExpressions;
using System.IO;
using FenviDor.Services;
using System.Net;
using System.Management;
using System.Diagnostics;

namespace FenviDor.UserInputInfo
{
    /// <summary>
    /// UserInfoWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UserInfoWindow : Window
    {
        /// <summary>
        /// Read once, when the class is first used, from the UserInfoUploadServer key in the
        /// application's config file; it is null if that key is absent.
        /// </summary>
        private static readonly string UploadUserInfoUri = System.Configuration.ConfigurationManager.AppSettings["UserInfoUploadServer"];
        Regex r = new Regex(@"^[a-zA-Z0-9_.+-]+@[a-zA-Z0-9-]+\.[a-zA-Z0-9-.]+$");
        /// <summary>
        /// Starts false and becomes true only on the OK path after the email passes the check.
        /// Cancel sets it back to false, and closing the window any other way leaves it false.
        /// </summary>
        public bool isResult;
        /// <summary>
        /// Holds the role entries bound to cb_RoleSource. A List&lt;string&gt; sends no change
        /// notifications, so the combo box only shows what is in the list when ItemsSource is
        /// assigned.
        /// </summary>
        public List<string> RloeSelectSources = new List<string>();
        public List<string> EnglishSources = new List<string>();
        public List<string> ChineseSources = new List<string>();
        /// <summary>
        /// Filled once in the constructor so ModelToJson can reuse it without querying WMI again.
        /// </summary>
        string cpuInfoStr = string.Empty;
        /// <summary>
        /// Total installed physical memory in bytes, summed over all modules by GetMemoryTotal
        /// during construction.
        /// </summary>
        long memoryTotalStr;

        /// <summary>
        // UserInfoWindow类的构造函数。
        /// </summary>
        public UserInfoWindow()
        {
            // The two WMI queries run before InitializeComponent, so their cost is paid before any
            // controls are created.
            cpuInfoStr = GetCpuInfo();
            memoryTotalStr = GetMemoryTotal();
            isResult = false;
            // Makes the window its own binding source, so XAML bindings can reach the public lists
            // and isResult.
            this.DataContext = this;
            // LoadRole and LoadCountry assign ItemsSource on named controls, and those fields
            // exist only after InitializeComponent, so the order here matters.
            InitializeComponent();
            // Both loaders pick their language by the same check, so the role and country lists
            // always come out in the same language.
            LoadRole();
            LoadCountry();
        }

        /// <summary>
        /// 用户信息通过输入的数据上传于服务器，并存与本地C:Roaming目录下
        /// </summary>
        private void btn_Ok_Click(object sender, RoutedEventArgs e)
        {
            // An email that fails the pattern leaves the window open and shows the mailbox error.
            // Nothing is uploaded or written in that case.
            if (CheckEmail())
            {
                // The local copy goes to %AppData%\Torvoto\Global.txt. CreateDirectory is a no-op
                // if the folder exists, so the check just spares the call, and each OK overwrites
                // the previous file.
                string _userinfoDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Torvoto");
                if (!Directory.Exists(_userinfoDirectory))
                {
                    Directory.CreateDirectory(_userinfoDirectory);
                }
                string _userinfoUploadPath = Path.Combine(_userinfoDirectory, "Global.txt");
                // One JSON string feeds both the upload and the local file, so the two always hold
                // the same content.
                string jsonStr = ModelToJson();
                // Blocks the UI thread until the POST completes or fails, for up to the 60 second
                // timeout set in UploadUserInfoLog.
                bool result = UploadUserInfoLog(jsonStr);
                // Written whatever the upload returned, so a failed upload still leaves a local
                // copy.
                File.WriteAllText(_userinfoUploadPath, jsonStr);
                // The success message needs both the file to exist and the upload to have returned
                // true.
                if (File.Exists(_userinfoUploadPath) & result)
                    ICSharpCode.Core.LoggingService.Error("Gloabl Send==> UserInfo Send Success");
                else
                    ICSharpCode.Core.LoggingService.Error("Gloabl Send==> UserInfo Send Failed");
                
                // Set and the window closed even when the upload failed. A caller reading isResult
                // learns only that the user confirmed with a valid email.
                isResult = true;
                Close();
            }
            else
            {
                // The same error label serves both the empty-mailbox case in
                // tb_MailBox_TextChanged and the bad-format case here.
                tb_MailBoxError.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Posts a JSON string to UploadUserInfoUri and returns true only for a 200 or 204 reply.
        /// Every failure path returns false: no token, any exception, or any other status code.
        /// </summary>
        public static bool UploadUserInfoLog(string userInfoStr)
        {
            bool result = false;
            try
            {
                // Gets an authorization token for the "global" scope from the event log service.
                // An empty or whitespace token skips the request entirely and the method returns
                // false.
                string tokenstr = Services.EventLog.EventLogService.GetAuthorizationToken("global");
                if (!string.IsNullOrWhiteSpace(tokenstr))
                {
                    Fs.LoggingService.Error("GetAuthorizationToken key obtained");
                    // A null or malformed config value makes Create throw, and the outer catch
                    // logs that.
                    var request = (HttpWebRequest)WebRequest.Create(UploadUserInfoUri);
                    Fs.LoggingService.Error("UploadUserInfoUri:" + UploadUserInfoUri);
                    // The timeout is in milliseconds, so 60000 means a minute before GetResponse
                    // gives up.
                    request.Timeout = 60000;
                    request.Method = "POST";
                    var headers = request.Headers;
                    // The token is sent as the raw Authorization header value, without a scheme
                    // prefix added here, together with a jwtauth flag header.
                    headers["Authorization"] = tokenstr;
                    headers["jwtauth"] = "true";
                    request.Headers = headers;
                    // Declares a JSON body in UTF-8, which matches the encoding used for the bytes
                    // below.
                    request.ContentType = "application/json; charset=utf-8";
                    var msg = userInfoStr;
                    Fs.LoggingService.Error("msg:" + msg);
                    // The body is encoded once so the declared length and the bytes written agree.
                    var msgarr = Encoding.UTF8.GetBytes(msg);
                    Fs.LoggingService.Error("msgarr:" + msgarr);
                    // Uses the byte count, not the string length, because they differ for
                    // non-ASCII text. A Chinese country name such as "中国" is 2 characters but 6
                    // UTF-8 bytes.
                    request.ContentLength = msgarr.Length;
                    Fs.LoggingService.Error("ContentLength:" + request.ContentLength);
                    // The request stream has to be written and disposed before GetResponse is
                    // called, because disposing it completes the body sent to the server.
                    using (var reqStream = request.GetRequestStream())
                    {
                        reqStream.Write(msgarr, 0, msgarr.Length);
                    }
                    try
                    {
                        // HttpWebRequest throws a WebException instead of returning a response for
                        // 4xx and 5xx status codes, so only success-range replies reach this
                        // block.
                        using (var response = (HttpWebResponse)request.GetResponse())
                        {
                            Fs.LoggingService.Error("response.StatusCode:" + response.StatusCode);
                            // Only 200 and 204 count as success. Any other status that arrives
                            // without an exception, such as 201, leaves result false.
                            result = response.StatusCode == HttpStatusCode.NoContent || response.StatusCode == HttpStatusCode.OK;
                        }
                    }
                    catch (WebException webEx)
                    {
                        // Reads the error body the server sent with the failing status, so that
                        // text appears in the log.
                        var content = new StreamReader(((HttpWebResponse)(webEx.Response)).GetResponseStream(), Encoding.UTF8);
                        Fs.LoggingService.Error("Failed to upload event log to server:" + content.ReadToEnd());
                    }
                    catch (Exception webEx)
                    {
                        Fs.LoggingService.Error("Failed to upload event log to server:", webEx);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches anything thrown outside the inner try, such as token retrieval, request
                // creation or writing the body, so the method itself never throws.
                Fs.LoggingService.Error("Failed to send crash info to server:", ex);
            }
            // Still false unless the status check above set it.
            return result;
        }

        /// <summary>
        /// 检验Email
        /// </summary>
        private bool CheckEmail()
        {
            // Matches the whole text against the email pattern. Leading or trailing spaces make it
            // fail, because the pattern is anchored and has no whitespace class.
            if (r.IsMatch(tb_MailBox.Text))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Raised when the accept radio button becomes checked. Re-evaluates whether OK may be
        /// enabled.
        /// </summary>
        private void rb_Accept_Checked(object sender, RoutedEventArgs e)
        {
            // Checked fires only after IsChecked is already true, so this assignment does not
            // change the state.
            rb_Accept.IsChecked = true; 
            CheckInput();
        }


        /// <summary>
        /// 检查输入框内的值
        /// </summary>
        private void CheckInput()
        {
            // Handlers can fire while InitializeComponent is still building the window, before
            // btn_Ok is assigned. Without this guard such an early call would throw.
            if (btn_Ok != null)
            {
                // The required set is: terms accepted, a first name, a non-empty mailbox, and the
                // country error not visible. Role, last name, company and phone do not gate the
                // button here. tb_CountryError is only ever hidden in this class, so once any
                // country is selected that condition holds for the rest of the window's life.
                if (rb_Accept.IsChecked ==true  && !string.IsNullOrEmpty(tb_FirstName.Text) && !string.IsNullOrEmpty(tb_MailBox.Text) && tb_CountryError.Visibility != Visibility.Visible)
                {
                    btn_Ok.IsEnabled = true;
                }
                else
                {
                    btn_Ok.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// 当窗体启动后，检查确定按钮是否可以使用，默认为不能使用
        /// </summary>
        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            // Sets the starting state of OK once the window is loaded. IsChecked == false does not
            // match a null (indeterminate) state, and this check does not look at the country.
            if (string.IsNullOrEmpty(tb_FirstName.Text) || string.IsNullOrEmpty(tb_MailBox.Text) || rb_Accept.IsChecked == false)
            {
                btn_Ok.IsEnabled = false;
            }
        }

        /// <summary>
        /// 加载Role下拉框数据
        /// </summary>
        private void LoadRole()
        {
            // Any current language whose name is not exactly "Chinese" gets the English list.
            if (Fs.CultureOptions.CurrentLanguage.Name != "Chinese")
            {
                // Index 6, the last entry, is the write-in choice in both lists.
                // cb_RoleSource_SelectionChanged and ModelToJson rely on that position.
                RloeSelectSources.Add("Executive/Leadership");
                RloeSelectSources.Add("Manage/Supervisor");
                RloeSelectSources.Add("Engineer");
                RloeSelectSources.Add("Operations");
                RloeSelectSources.Add("Infomation Technology");
                RloeSelectSources.Add("Job Seeker/Student");
                RloeSelectSources.Add("Other - Write In");
            }
            else
            {
                RloeSelectSources.Add("高管/领导");
                RloeSelectSources.Add("管理人员/主管");
                RloeSelectSources.Add("工程师");
                RloeSelectSources.Add("操作员");
                RloeSelectSources.Add("信息技术员");
                RloeSelectSources.Add("求职者/学生");
                RloeSelectSources.Add("其他-输入");
            }
            // Assigned once. Adding to the list later would not refresh the combo box.
            cb_RoleSource.ItemsSource = RloeSelectSources;

        }


        /// <summary>
        /// 加载Country下拉框数据
        /// </summary>
        private void LoadCountry()
        {
            // Only one of the two country lists is filled, and only that one is bound.
            if (Fs.CultureOptions.CurrentLanguage.Name != "Chinese")
            {
                // Because the bound items are plain strings, the country sent in the JSON is the
                // name in the UI language.
                AddEnlishCountry();
                cb_CountrySource.ItemsSource = EnglishSources;
            }
            else
            {
                AddChinesCountry();
                cb_CountrySource.ItemsSource = ChineseSources;
            }
        }

        /// <summary>
        /// 当Role下拉框内容发生改变的时候，检查输入框内容
        /// </summary>
        private void cb_RoleSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any selection hides the role error, including the write-in entry before anything has
            // been typed.
            if (cb_RoleSource.SelectedIndex != -1)
            {
                tb_RoleError.Visibility = Visibility.Hidden;
            }
            // Index 6 is the write-in entry, so the free-text role box is shown only for it.
            if (cb_RoleSource.SelectedIndex == 6)
            {
                tb_Role.Visibility = Visibility.Visible;
                // Runs the text-box check by hand, so text left over from an earlier write-in
                // choice clears the error right away.
                tb_Role_TextChanged(null, null);
            }
            else
            {
                // Collapsed removes the box from layout, and tb_Role_TextChanged then ignores its
                // text.
                tb_Role.Visibility = Visibility.Collapsed;
            }
            CheckInput();
        }


        /// <summary>
        /// 当Country下拉框的内容发生改变的时候。检查输入框
        /// </summary>
        private void cb_CountrySource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection, which makes the index -1, does not show the error again.
            if (cb_CountrySource.SelectedIndex != -1)
            {
                tb_CountryError.Visibility = Visibility.Hidden;
            }
            CheckInput();
        }

        /// <summary>
        /// 当PhoneNumber输入框内容发生变化时候。检查输入框内容
        /// </summary>
        private void tb_PhoneNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Phone, company and last name only ever hide their errors. None of these handlers
            // makes an error visible again when the box is emptied.
            if (!string.IsNullOrEmpty(tb_PhoneNumber.Text))
            {
                tb_PhoneNumberError.Visibility = Visibility.Hidden;
            }
            CheckInput();
        }

        /// <summary>
        /// 当Company输入框内容发生变化时，检查输入框
        /// </summary>
        private void tb_Company_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(tb_Company.Text))
            {
                tb_CompanyError.Visibility = Visibility.Hidden;
            }
            CheckInput();
        }

        /// <summary>
        /// 当LastName输入框内容发生变化时，检查输入框
        /// </summary>
        private void tb_LastName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(tb_LastName.Text))
            {
                tb_LastNameError.Visibility = Visibility.Hidden;
            }
            CheckInput();
        }

        /// <summary>
        /// 当FirstName输入框内容发生变化时，检查输入框
        /// </summary>
        private void tb_FirstName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // First name and mailbox show their error when emptied and hide it when filled, which
            // matches their role as required fields in CheckInput.
            if (string.IsNullOrEmpty(tb_FirstName.Text))
            {
                tb_FirstNameError.Visibility = Visibility.Visible;
            }
            else
            {
                tb_FirstNameError.Visibility = Visibility.Hidden;
            }
            CheckInput();
        }


        private void tb_MailBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only emptiness is checked while typing. The format check against the regex happens
            // only when OK is clicked.
            if (string.IsNullOrEmpty(tb_MailBox.Text))
            {
                tb_MailBoxError.Visibility = Visibility.Visible;
            }
            else
            {
                tb_MailBoxError.Visibility = Visibility.Hidden;
            }

            CheckInput();
        }


        /// <summary>
        /// 检查输入框
        /// </summary>
        private void tb_Role_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Hides the role error only when the write-in box is showing and has text. It never
            // shows the error.
            if (tb_Role.Visibility == Visibility.Visible && !string.IsNullOrEmpty(tb_Role.Text))
            {
                tb_RoleError.Visibility = Visibility.Hidden;
            }
            CheckInput();
        }

        /// <summary>
        /// 取消按钮实现
        /// </summary>
        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Resets the flag, so a caller sees false after Cancel even though only the OK path
            // ever sets it to true.
            isResult = false;
            Close();
        }

        /// <summary>
        /// 输入框的内容 转换成对象，再转换成Json串
        /// </summary>
        private string ModelToJson()
        {
            // Builds a three-part registration object (hardware, software and user details) and
            // serializes it with Json.NET using default settings.
            ClientRegistrationDto _clientRegistrationDto = new ClientRegistrationDto();
            HardwareInfoDto _hardwareInfoDto = new HardwareInfoDto();
            // Uses the values cached at construction rather than querying WMI again.
            _hardwareInfoDto.CpuInfo = cpuInfoStr;
            _hardwareInfoDto.MemoryTotal = memoryTotalStr;


            SoftwareInfoDto _softwareInfoDto = new SoftwareInfoDto();
            // Platform is the enum name, for example Win32NT, and Version is the OS version number
            // as a dotted string.
            var _osVersion = Environment.OSVersion;
            _softwareInfoDto.OsPlatform = _osVersion.Platform.ToString();
            _softwareInfoDto.OsPlatformVersion = _osVersion.Version.ToString();
            _softwareInfoDto.ProductSoftwareName = Fs.ProductInformation.ProductName;
            _softwareInfoDto.ProductSoftwareVersion = Fs.ProductInformation.Version.ToString();

            UserInfoDto _userInfoDto = new UserInfoDto();
            _userInfoDto.FirstName = tb_FirstName.Text;
            _userInfoDto.LastName = tb_LastName.Text;
            _userInfoDto.CompanyName = tb_Company.Text;
            // A listed role is used only when something other than the write-in entry is selected.
            // For the write-in entry, or when nothing is selected, the free-text box supplies the
            // role, which may be empty.
            if (cb_RoleSource.SelectedIndex != 6 && cb_RoleSource.SelectedValue != null)
            {
                _userInfoDto.Role = cb_RoleSource.SelectedValue.ToString();
            }
            else
            {
                _userInfoDto.Role = tb_Role.Text;
            }

            _userInfoDto.WorkEmail = tb_MailBox.Text;
            _userInfoDto.PhoneNumber = tb_PhoneNumber.Text;
            // SelectedValue is dereferenced directly, so this relies on a country being selected
            // by the time OK is pressed.
            _userInfoDto.Country = cb_CountrySource.SelectedValue.ToString();

            _clientRegistrationDto.HardwareInfo = _hardwareInfoDto;
            _clientRegistrationDto.SoftwareInfo = _softwareInfoDto;
            _clientRegistrationDto.UserInfo = _userInfoDto;
            // Returns the JSON text used both as the POST body and as the contents of Global.txt.
            return JsonConvert.SerializeObject(_clientRegistrationDto);

        }



        /// <summary>
        /// 获取CPU信息
        /// </summary>
        private string GetCpuInfo()
        {
            string cpuInfo = "";
            // Queries every Win32_Processor instance. The loop overwrites the result each time, so
            // on a machine with several processors the name of the last one enumerated is
            // returned, and an empty string is returned if there are none.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_Processor");
            foreach (ManagementObject mo in searcher.Get())
            {
                // Takes the Name property of each processor instance and keeps only the latest
                // one.
                cpuInfo = mo["Name"].ToString();
            }
            searcher.Dispose();
            return cpuInfo;
        }

        /// <summary>
        /// 获取内存大小
        /// </summary>
        private long GetMemoryTotal()
        {
            long _totalMemory = 0;
            // Each Win32_PhysicalMemory instance is one installed module, and its Capacity
            // property is in bytes.
            ManagementClass memoryClass = new ManagementClass("Win32_PhysicalMemory");
            ManagementObjectCollection memoryModules = memoryClass.GetInstances();
            double capacity = 0;
            int iCount = 0;
            foreach (ManagementObject mo in memoryModules)
            {
                iCount++;
                // Dividing by 1.0 and rounding to one decimal leaves a whole byte count unchanged.
                // Two 8 GiB modules each give 8589934592, so the total is 17179869184.
                capacity = Math.Round(long.Parse(mo.Properties["Capacity"].Value.ToString()) / 1.0, 1);
                _totalMemory += Convert.ToInt64(capacity);
            }
            memoryModules.Dispose();
            memoryClass.Dispose();
            return _totalMemory;
        }

        /// <summary>
        /// 加载英文版本的国家数据
        /// </summary>
        private void AddEnlishCountry()
        {
            // 244 entries in a fixed order. The Chinese list has the same count and order, so the
            // same index names the same place in both languages.
            EnglishSources.Add("Afghanistan");
            EnglishSources.Add("Albania");
            EnglishSources.Add("Algeria");
            EnglishSources.Add("American Samoa");
            EnglishSources.Add("Andorra");
            EnglishSources.Add("Angola");
            EnglishSources.Add("Anguilla");
            EnglishSources.Add("Antarctica");
            EnglishSources.Add("Antigua and Barbuda");
            EnglishSources.Add("Argentina");
            EnglishSources.Add("Armenia");
            EnglishSources.Add("Aruba");
            EnglishSources.Add("Australia");
            EnglishSources.Add("Austria");
            EnglishSources.Add("Azerbaijan");
            EnglishSources.Add("Bahamas, The");
            EnglishSources.Add("Bahrain");
            EnglishSources.Add("Bangladesh");
            EnglishSources.Add("Barbados");
            EnglishSources.Add("Belarus");
            EnglishSources.Add("Belgium");
            EnglishSources.Add("Belize");
            EnglishSources.Add("Benin");
            EnglishSources.Add("Bermuda");
            EnglishSources.Add("Bhutan");
            EnglishSources.Add("Bolivia");
            EnglishSources.Add("Bosnia and Herzegovina");
            EnglishSources.Add("Botswana");
            EnglishSources.Add("Brazil");
            EnglishSources.Add("British Indian Ocean Territory");
            EnglishSources.Add("British Virgin Islands");
            EnglishSources.Add("Brunei");
            EnglishSources.Add("Bulgaria");
            EnglishSources.Add("Burkina Faso");
            EnglishSources.Add("Burma");
            EnglishSources.Add("Burundi");
            EnglishSources.Add("Cambodia");
            EnglishSources.Add("Cameroon");
            EnglishSources.Add("Canada");
            EnglishSources.Add("Cape Verde");
            EnglishSources.Add("Cayman Islands");
            EnglishSources.Add("Central African Republic");
            EnglishSources.Add("Chad");
            EnglishSources.Add("Chile");
            EnglishSources.Add("China");
            EnglishSources.Add("Christmas Island");
            EnglishSources.Add("Clipperton Island");
            EnglishSources.Add("Cocos (Keeling) Islands");
            EnglishSources.Add("Colombia");
            EnglishSources.Add("Comoros");
            EnglishSources.Add("Congo, Democratic Republic of the");
            EnglishSources.Add("Congo, Republic of the");
            EnglishSources.Add("Cook Islands");
            EnglishSources.Add("Coral Sea Islands");
            EnglishSources.Add("Costa Rica");
            EnglishSources.Add("Cote d'Ivoire");
            EnglishSources.Add("Croatia");
            EnglishSources.Add("Cuba");
            EnglishSources.Add("Cyprus");
            EnglishSources.Add("Czech Republic");
            EnglishSources.Add("Denmark");
            EnglishSources.Add("Djibouti");
            EnglishSources.Add("Dominica");
            EnglishSources.Add("Dominican Republic");
            EnglishSources.Add("Ecuador");
            EnglishSources.Add("Egypt");
            EnglishSources.Add("El Salvador");
            EnglishSources.Add("Equatorial Guinea");
            EnglishSources.Add("Eritrea");
            EnglishSources.Add("Estonia");
            EnglishSources.Add("Ethiopia");
            EnglishSources.Add("Europa Island");
            EnglishSources.Add("Falkland Islands");
            EnglishSources.Add("Faroe Islands");
            EnglishSources.Add("Fiji");
            EnglishSources.Add("Finland");
            EnglishSources.Add("France");
            EnglishSources.Add("French Guiana");
            EnglishSources.Add("French Polynesia");
            EnglishSources.Add("Gabon");
            EnglishSources.Add("Gambia");
            EnglishSources.Add("Georgia");
            EnglishSources.Add("Germany");
            EnglishSources.Add("Ghana");
            EnglishSources.Add("Gibraltar");
            EnglishSources.Add("Glorioso Islands");
            EnglishSources.Add("Greece");
            EnglishSources.Add("Greenland");
            EnglishSources.Add("Grenada");
            EnglishSources.Add("Guadeloupe");
            EnglishSources.Add("Guam");
            EnglishSources.Add("Guatemala");
            EnglishSources.Add("Guernsey");
            EnglishSources.Add("Guinea");
            EnglishSources.Add("Guinea-Bissau");
            EnglishSources.Add("Guyana");
            EnglishSources.Add("Haiti");
            EnglishSources.Add("Holy See (Vatican City)");
            EnglishSources.Add("Honduras");
            EnglishSources.Add("Hungary");
            EnglishSources.Add("Iceland");
            EnglishSources.Add("India");
            EnglishSources.Add("Indonesia");
            EnglishSources.Add("Iran");
            EnglishSources.Add("Iraq");
            EnglishSources.Add("Ireland");
            EnglishSources.Add("Isle of Man");
            EnglishSources.Add("Israel");
            EnglishSources.Add("Italy");
            EnglishSources.Add("Jamaica");
            EnglishSources.Add("Jan Mayen");
            EnglishSources.Add("Japan");
            EnglishSources.Add("Jersey");
            EnglishSources.Add("Jordan");
            EnglishSources.Add("Juan de Nova Island");
            EnglishSources.Add("Kazakhstan");
            EnglishSources.Add("Kenya");
            EnglishSources.Add("Kiribati");
            EnglishSources.Add("Kuwait");
            EnglishSources.Add("Kyrgyzstan");
            EnglishSources.Add("Laos");
            EnglishSources.Add("Latvia");
            EnglishSources.Add("Lebanon");
            EnglishSources.Add("Lesotho");
            EnglishSources.Add("Liberia");
            EnglishSources.Add("Libya");
            EnglishSources.Add("Liechtenstein");
            EnglishSources.Add("Lithuania");
            EnglishSources.Add("Luxembourg");
            EnglishSources.Add("Macedonia");
            EnglishSources.Add("Madagascar");
            EnglishSources.Add("Malawi");
            EnglishSources.Add("Malaysia");
            EnglishSources.Add("Maldives");
            EnglishSources.Add("Mali");
            EnglishSources.Add("Malta");
            EnglishSources.Add("Marshall Islands");
            EnglishSources.Add("Martinique");
            EnglishSources.Add("Mauritania");
            EnglishSources.Add("Mauritius");
            EnglishSources.Add("Mayotte");
            EnglishSources.Add("Mexico");
            EnglishSources.Add("Micronesia, Federated States of");
            EnglishSources.Add("Moldova");
            EnglishSources.Add("Monaco");
            EnglishSources.Add("Mongolia");
            EnglishSources.Add("Montserrat");
            EnglishSources.Add("Morocco");
            EnglishSources.Add("Mozambique");
            EnglishSources.Add("Namibia");
            EnglishSources.Add("Nauru");
            EnglishSources.Add("Navassa Island");
            EnglishSources.Add("Nepal");
            EnglishSources.Add("Netherlands");
            EnglishSources.Add("Netherlands Antilles");
            EnglishSources.Add("New Caledonia");
            EnglishSources.Add("New Zealand");
            EnglishSources.Add("Nicaragua");
            EnglishSources.Add("Niger");
            EnglishSources.Add("Nigeria");
            EnglishSources.Add("Niue");
            EnglishSources.Add("Norfolk Island");
            EnglishSources.Add("North Korea");
            EnglishSources.Add("Northern Mariana Islands");
            EnglishSources.Add("Norway");
            EnglishSources.Add("Oman");
            EnglishSources.Add("Pakistan");
            EnglishSources.Add("Palau");
            EnglishSources.Add("Panama");
            EnglishSources.Add("Papua New Guinea");
            EnglishSources.Add("Paracel Islands");
            EnglishSources.Add("Paraguay");
            EnglishSources.Add("Peru");
            EnglishSources.Add("Philippines");
            EnglishSources.Add("Pitcairn Islands");
            EnglishSources.Add("Poland");
            EnglishSources.Add("Portugal");
            EnglishSources.Add("Puerto Rico");
            EnglishSources.Add("Qatar");
            EnglishSources.Add("Reunion");
            EnglishSources.Add("Romania");
            EnglishSources.Add("Russia");
            EnglishSources.Add("Rwanda");
            EnglishSources.Add("Saint Helena");
            EnglishSources.Add("Saint Kitts and Nevis");
            EnglishSources.Add("Saint Lucia");
            EnglishSources.Add("Saint Pierre and Miquelon");
            EnglishSources.Add("Saint Vincent and the Grenadines");
            EnglishSources.Add("Samoa");
            EnglishSources.Add("San Marino");
            EnglishSources.Add("Sao Tome and Principe");
            EnglishSources.Add("Saudi Arabia");
            EnglishSources.Add("Senegal");
            EnglishSources.Add("Serbia and Montenegro");
            EnglishSources.Add("Seychelles");
            EnglishSources.Add("Sierra Leone");
            EnglishSources.Add("Singapore");
            EnglishSources.Add("Slovakia");
            EnglishSources.Add("Slovenia");
            EnglishSources.Add("Solomon Islands");
            EnglishSources.Add("Somalia");
            EnglishSources.Add("South Africa");
            EnglishSources.Add("South Korea");
            EnglishSources.Add("Spain");
            EnglishSources.Add("Spratly Islands");
            EnglishSources.Add("Sri Lanka");
            EnglishSources.Add("Sudan");
            EnglishSources.Add("Suriname");
            EnglishSources.Add("Svalbard");
            EnglishSources.Add("Swaziland");
            EnglishSources.Add("Sweden");
            EnglishSources.Add("Switzerland");
            EnglishSources.Add("Syria");
            EnglishSources.Add("Tajikistan");
            EnglishSources.Add("Tanzania");
            EnglishSources.Add("Thailand");
            EnglishSources.Add("Timor-Leste");
            EnglishSources.Add("Togo");
            EnglishSources.Add("Tokelau");
            EnglishSources.Add("Tonga");
            EnglishSources.Add("Trinidad and Tobago");
            EnglishSources.Add("Tromelin Island");
            EnglishSources.Add("Tunisia");
            EnglishSources.Add("Turkey");
            EnglishSources.Add("Turkmenistan");
            EnglishSources.Add("Turks and Caicos Islands");
            EnglishSources.Add("Tuvalu");
            EnglishSources.Add("Uganda");
            EnglishSources.Add("Ukraine");
            EnglishSources.Add("United Arab Emirates");
            EnglishSources.Add("United Kingdom");
            EnglishSources.Add("United States");
            EnglishSources.Add("Uruguay");
            EnglishSources.Add("Uzbekistan");
            EnglishSources.Add("Vanuatu");
            EnglishSources.Add("Venezuela");
            EnglishSources.Add("Vietnam");
            EnglishSources.Add("Virgin Islands");
            EnglishSources.Add("Wake Island");
            EnglishSources.Add("Wallis and Futuna");
            EnglishSources.Add("Western Sahara");
            EnglishSources.Add("Yemen");
            EnglishSources.Add("Zambia");
            EnglishSources.Add("Zimbabwe");
        }

        /// <summary>
        /// 加载中文版本的国家数据
        /// </summary>
        private void AddChinesCountry()
        {
            // Mirrors the English list entry for entry. For example, index 44 is China in one list
            // and 中国 in the other.
            ChineseSources.Add("阿富汗");
            ChineseSources.Add("阿尔巴尼亚");
            ChineseSources.Add("阿尔及利亚");
            ChineseSources.Add("美属萨摩亚");
            ChineseSources.Add("安道尔");
            ChineseSources.Add("安哥拉");
            ChineseSources.Add("安圭拉岛");
            ChineseSources.Add("南极洲");
            ChineseSources.Add("安提瓜和巴布达");
            ChineseSources.Add("阿根廷");
            ChineseSources.Add("亚美尼亚");
            ChineseSources.Add("阿鲁巴岛");
            ChineseSources.Add("澳大利亚");
            ChineseSources.Add("奥地利");
            ChineseSources.Add("阿塞拜疆");
            ChineseSources.Add("巴哈马");
            ChineseSources.Add("巴林");
            ChineseSources.Add("孟加拉国");
            ChineseSources.Add("巴巴多斯");
            ChineseSources.Add("白俄罗斯");
            ChineseSources.Add("比利时");
            ChineseSources.Add("伯利兹");
            ChineseSources.Add("贝宁");
            ChineseSources.Add("百慕大");
            ChineseSources.Add("不丹");
            ChineseSources.Add("玻利维亚");
            ChineseSources.Add("波斯尼亚和黑塞哥维那");
            ChineseSources.Add("博茨瓦纳");
            ChineseSources.Add("巴西");
            ChineseSources.Add("英属印度洋领地");
            ChineseSources.Add("英属维尔京群岛");
            ChineseSources.Add("文莱");
            ChineseSources.Add("保加利亚");
            ChineseSources.Add("布基纳法索");
            ChineseSources.Add("缅甸");
            ChineseSources.Add("布隆迪");
            ChineseSources.Add("柬埔寨");
            ChineseSources.Add("喀麦隆");
            ChineseSources.Add("加拿大");
            ChineseSources.Add("佛得角");
            ChineseSources.Add("开曼群岛");
            ChineseSources.Add("中非共和国");
            ChineseSources.Add("乍得");
            ChineseSources.Add("智利");
            ChineseSources.Add("中国");
            ChineseSources.Add("圣诞岛");
            ChineseSources.Add("克利珀顿岛");
            ChineseSources.Add("科科斯（基林）群岛");
            ChineseSources.Add("哥伦比亚");
            ChineseSources.Add("科摩罗");
            ChineseSources.Add("刚果民主共和国");
            ChineseSources.Add("刚果共和国");
            ChineseSources.Add("库克群岛");
            ChineseSources.Add("珊瑚海群岛");
            ChineseSources.Add("哥斯达黎加");
            ChineseSources.Add("科特迪瓦");
            ChineseSources.Add("克罗地亚");
            ChineseSources.Add("古巴");
            ChineseSources.Add("塞浦路斯");
            ChineseSources.Add("捷克共和国");
            ChineseSources.Add("丹麦");
            ChineseSources.Add("吉布地");
            ChineseSources.Add("多米尼克");
            ChineseSources.Add("多明尼加共和国");
            ChineseSources.Add("厄瓜多尔");
            ChineseSources.Add("埃及");
            ChineseSources.Add("萨尔瓦多");
            ChineseSources.Add("赤道几内亚");
            ChineseSources.Add("厄立特里亚");
            ChineseSources.Add("爱沙尼亚");
            ChineseSources.Add("埃塞俄比亚");
            ChineseSources.Add("欧罗巴岛");
            ChineseSources.Add("福克兰群岛");
            ChineseSources.Add("法罗群岛");
            ChineseSources.Add("斐济");
            ChineseSources.Add("芬兰");
            ChineseSources.Add("法国");
            ChineseSources.Add("法属圭亚那");
            ChineseSources.Add("法属波利尼西亚");
            ChineseSources.Add("加蓬");
            ChineseSources.Add("冈比亚");
            ChineseSources.Add("乔治亚");
            ChineseSources.Add("德国");
            ChineseSources.Add("加纳");
            ChineseSources.Add("直布罗陀");
            ChineseSources.Add("格洛里厄斯群岛");
            ChineseSources.Add("希腊");
            ChineseSources.Add("格陵兰");
            ChineseSources.Add("格林纳达");
            ChineseSources.Add("瓜德罗普岛");
            ChineseSources.Add("关岛");
            ChineseSources.Add("危地马拉");
            ChineseSources.Add("根西岛");
            ChineseSources.Add("几内亚");
            ChineseSources.Add("几内亚比绍");
            ChineseSources.Add("圭亚那");
            ChineseSources.Add("海地");
            ChineseSources.Add("罗马教廷（梵蒂冈城）");
            ChineseSources.Add("洪都拉斯");
            ChineseSources.Add("匈牙利");
            ChineseSources.Add("冰岛");
            ChineseSources.Add("印度");
            ChineseSources.Add("印度尼西亚");
            ChineseSources.Add("伊朗");
            ChineseSources.Add("伊拉克");
            ChineseSources.Add("爱尔兰");
            ChineseSources.Add("马恩岛");
            ChineseSources.Add("以色列");
            ChineseSources.Add("意大利");
            ChineseSources.Add("牙买加");
            ChineseSources.Add("扬马延岛");
            ChineseSources.Add("日本");
            ChineseSources.Add("泽西岛");
            ChineseSources.Add("约旦");
            ChineseSources.Add("新胡安岛");
            ChineseSources.Add("哈萨克斯坦");
            ChineseSources.Add("肯尼亚");
            ChineseSources.Add("基里巴斯");
            ChineseSources.Add("科威特");
            ChineseSources.Add("吉尔吉斯斯坦");
            ChineseSources.Add("老挝");
            ChineseSources.Add("拉脱维亚");
            ChineseSources.Add("黎巴嫩");
            ChineseSources.Add("莱索托");
            ChineseSources.Add("利比里亚");
            ChineseSources.Add("利比亚");
            ChineseSources.Add("列支敦士登");
            ChineseSources.Add("立陶宛");
            ChineseSources.Add("卢森堡");
            ChineseSources.Add("马其顿");
            ChineseSources.Add("马达加斯加");
            ChineseSources.Add("马拉维");
            ChineseSources.Add("马来西亚");
            ChineseSources.Add("马尔代夫");
            ChineseSources.Add("马里");
            ChineseSources.Add("马耳他");
            ChineseSources.Add("马绍尔群岛");
            ChineseSources.Add("马提尼克岛");
            ChineseSources.Add("毛里塔尼亚");
            ChineseSources.Add("毛里求斯");
            ChineseSources.Add("马约特岛");
            ChineseSources.Add("墨西哥");
            ChineseSources.Add("密克罗尼西亚联邦");
            ChineseSources.Add("摩尔多瓦");
            ChineseSources.Add("摩纳哥");
            ChineseSources.Add("蒙古");
            ChineseSources.Add("蒙特塞拉特");
            ChineseSources.Add("摩洛哥");
            ChineseSources.Add("莫桑比克");
            ChineseSources.Add("纳米比亚");
            ChineseSources.Add("瑙鲁");
            ChineseSources.Add("纳瓦萨岛");
            ChineseSources.Add("尼泊尔");
            ChineseSources.Add("荷兰");
            ChineseSources.Add("荷属安的列斯");
            ChineseSources.Add("新喀里多尼亚");
            ChineseSources.Add("新西兰");
            ChineseSources.Add("尼加拉瓜");
            ChineseSources.Add("尼日尔");
            ChineseSources.Add("尼日利亚");
            ChineseSources.Add("纽埃");
            ChineseSources.Add("诺福克岛");
            ChineseSources.Add("朝鲜");
            ChineseSources.Add("北马里亚纳群岛");
            ChineseSources.Add("挪威");
            ChineseSources.Add("阿曼");
            ChineseSources.Add("巴基斯坦");
            ChineseSources.Add("帕劳");
            ChineseSources.Add("巴拿马");
            ChineseSources.Add("巴布亚新几内亚");
            ChineseSources.Add("西沙群岛");
            ChineseSources.Add("巴拉圭");
            ChineseSources.Add("秘鲁");
            ChineseSources.Add("菲律宾");
            ChineseSources.Add("皮特凯恩群岛");
            ChineseSources.Add("波兰");
            ChineseSources.Add("葡萄牙");
            ChineseSources.Add("波多黎各");
            ChineseSources.Add("卡塔尔");
            ChineseSources.Add("留尼汪");
            ChineseSources.Add("罗马尼亚");
            ChineseSources.Add("俄罗斯");
            ChineseSources.Add("卢旺达");
            ChineseSources.Add("圣赫勒拿岛");
            ChineseSources.Add("圣基茨和尼维斯");
            ChineseSources.Add("圣卢西亚岛");
            ChineseSources.Add("圣皮埃尔和密克隆群岛");
            ChineseSources.Add("圣文森特和格林纳丁斯");
            ChineseSources.Add("萨摩亚");
            ChineseSources.Add("圣马力诺");
            ChineseSources.Add("圣多美和普林西比");
            ChineseSources.Add("沙特阿拉伯");
            ChineseSources.Add("塞内加尔");
            ChineseSources.Add("塞尔维亚和黑山");
            ChineseSources.Add("塞舌尔群岛");
            ChineseSources.Add("塞拉利昂");
            ChineseSources.Add("新加坡");
            ChineseSources.Add("斯洛伐克");
            ChineseSources.Add("斯洛文尼亚");
            ChineseSources.Add("所罗门群岛");
            ChineseSources.Add("索马里");
            ChineseSources.Add("南非");
            ChineseSources.Add("韩国");
            ChineseSources.Add("西班牙");
            ChineseSources.Add("南沙群岛");
            ChineseSources.Add("斯里兰卡");
            ChineseSources.Add("苏丹");
            ChineseSources.Add("苏里南");
            ChineseSources.Add("斯瓦尔巴群岛");
            ChineseSources.Add("斯威士兰");
            ChineseSources.Add("瑞典");
            ChineseSources.Add("瑞士");
            ChineseSources.Add("叙利亚");
            ChineseSources.Add("塔吉克斯坦");
            ChineseSources.Add("坦桑尼亚");
            ChineseSources.Add("泰国");
            ChineseSources.Add("东帝汶");
            ChineseSources.Add("多哥");
            ChineseSources.Add("托克劳");
            ChineseSources.Add("汤加");
            ChineseSources.Add("特立尼达和多巴哥");
            ChineseSources.Add("特罗姆兰岛");
            ChineseSources.Add("突尼斯");
            ChineseSources.Add("土耳其");
            ChineseSources.Add("土库曼斯坦");
            ChineseSources.Add("特克斯和凯科斯群岛");
            ChineseSources.Add("图瓦卢");
            ChineseSources.Add("乌干达");
            ChineseSources.Add("乌克兰");
            ChineseSources.Add("阿拉伯联合酋长国");
            ChineseSources.Add("英国");
            ChineseSources.Add("美国");
            ChineseSources.Add("乌拉圭");
            ChineseSources.Add("乌兹别克斯坦");
            ChineseSources.Add("瓦努阿图");
            ChineseSources.Add("委内瑞拉");
            ChineseSources.Add("越南");
            ChineseSources.Add("维尔京群岛");
            ChineseSources.Add("威克岛");
            ChineseSources.Add("瓦利斯和富图纳群岛");
            ChineseSources.Add("西撒哈拉");
            ChineseSources.Add("也门");
            ChineseSources.Add("赞比亚");
            ChineseSources.Add("津巴布韦");

        }

        /// <summary>
        /// Opens the privacy policy. It extracts an HTML file from an archive in the help directory
        /// into a per-user Help folder, refreshes it when the archive is newer, and hands the file
        /// to the shell to open.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The OEM name picks the source archive: "306" and "305" have their own archives,
                // and every other value uses the 01 archive.
                string proctectFile = Path.Combine((string)PathManager.HelpDirectory, "Privacy Policy01");
                if (!string.IsNullOrEmpty(Fs.ProductInformation.OemName) && Fs.ProductInformation.OemName == "306")
                {
                    proctectFile = Path.Combine((string)PathManager.HelpDirectory, "Privacy Policy306");
                }
                else if (!string.IsNullOrEmpty(Fs.ProductInformation.OemName) && Fs.ProductInformation.OemName == "305")
                {
                    proctectFile = Path.Combine((string)PathManager.HelpDirectory, "Privacy Policy305");
                }
                FileInfo proctectFileinfo = null;
                if (!string.IsNullOrEmpty(proctectFile))
                {
                    proctectFileinfo = new FileInfo(proctectFile);
                }

                // The per-user Help folder sits under the configuration directory and receives the
                // extracted HTML.
                var userProductHelpDir = new ICSharpCode.Core.DirectoryName(System.IO.Path.Combine(ICSharpCode.Core.PropertyService.ConfigDirectory, "Help"));
                // Only "305" maps to Privacy Policy305.html. Every other OEM name, including the
                // default case, opens Privacy Policy306.html.
                string proctectUserFile = Path.Combine((string)userProductHelpDir, Fs.ProductInformation.OemName == "305" ? "Privacy Policy305.html" : "Privacy Policy306.html");
                FileInfo userProctectPolicyFileInfo = null;
                if (File.Exists(proctectUserFile))
                {
                    userProctectPolicyFileInfo = new FileInfo(proctectUserFile);
                }

                // The copy is treated as stale when it is older than the archive. A FileInfo for a
                // file that does not exist reports a 1601 write time, so a missing archive never
                // triggers this.
                if (userProctectPolicyFileInfo != null && proctectFileinfo != null && userProctectPolicyFileInfo.LastWriteTime < proctectFileinfo.LastWriteTime)
                {
                    try
                    {
                        // Deletes the whole per-user Help folder and everything under it, not just
                        // the policy file. Any failure is ignored, and the step below then
                        // extracts only if the file is now missing.
                        System.IO.Directory.Delete((string)userProductHelpDir, true);
                    }
                    catch
                    { }
                }

                // Extracts only when the HTML is absent, either on first use or after the delete
                // above, so an up-to-date copy is reused.
                if (!File.Exists(proctectUserFile) && !string.IsNullOrEmpty(proctectFile))
                {
                    // Extracts the selected archive into the per-user Help folder.
                    DefaultContextualHelpService.UnZip(new ICSharpCode.Core.FileName(proctectFile), userProductHelpDir);
                }

                // Opens the HTML file with whatever program the shell associates with it. Any
                // exception, including a missing file or no associated program, is swallowed by
                // the catch below.
                Process.Start(proctectUserFile);
            }
            catch (Exception)
            {
                //可能没有默认浏览器
            }
        }
    }

}
