/*
 * Builds the macro menu entries that let the user choose between a normal macro editor and an AI
 * macro editor, and runs the login and AI-token steps that must succeed before the AI editor
 * opens. The four menu builders each call MacroEditorMenuHelper.BuildEditorMenuItems with a macro
 * type and a create or edit mode, and the items it makes route clicks to OpenWithNormalEditor or
 * OpenWithAIEditor. The AI path checks that the normal editor is not open, makes sure a login
 * exists, posts to the AI login endpoint, writes the returned token and a computed expiry to
 * AITokenPath.xml in the config directory, and only then opens the editor. The normal and AI paths
 * share MacroEditorSettingInfo.Instance.LastEditorType, which sets the checked marks, and
 * AccountInformation, which carries the access token from the login step to the AI request.
 * EditSubMacroWithAIEditorCommand runs a shorter form of the same flow for sub-macros, and
 * MacroPasswordCommand builds one item bound to MacroPasswordInfo.
 */
using FenviDor.Account;
using FenviDor.Basic;
using FenviDor.Hmi;
using FenviDor.Hmi.Account;
using FenviDor.Macro;
using FenviDor.Wizard;
using ICSharpCode.Core;
using ICSharpCode.Core.Presentation;
using System;
using System.Collections;
using System.Configuration;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using FenviDor.Hmi.HttpClientManager;
using FenviDor.Hmi.Models.Account;
using Torvoto.Helper;
using System.Xml.Serialization;
using System.Xml;
using FenviDor.Services;
using static FenviDor.Utility.DataContractSerializerHelper;
using MessageService = FenviDor.Services.Fs.MessageService;
using StringParser = FenviDor.Services.Fs.StringParser;
using AccountInformation = FenviDor.Services.Fs.AccountInformation;
using ProductInformation = FenviDor.Services.Fs.ProductInformation;
using MacroType = FenviDor.Hmi.Macro.MacroType;
using Infrastructure = Torvoto.Infrastructure;

namespace FenviDor.AddIn.Commands.StudioMacro
{
    /// <summary>
    /// Checkable command that runs the AI-editor flow for sub-macros; its checked mark follows the
    /// stored last editor type rather than its own state.
    /// </summary>
    public class EditSubMacroWithAIEditorCommand : AbstractCheckableMenuCommand
    {
         /// <summary>
         /// Same file name as the helper class below uses, so both paths overwrite one token file
         /// in the config directory.
         /// </summary>
         private static string AITokenPath = Path.Combine(PropertyService.ConfigDirectory, "AITokenPath.xml");
        public override bool IsChecked
        {
            get { return MacroEditorSettingInfo.Instance.LastEditorType == Hmi.Macro.MacroEditorType.AI; }
            // Assignments are ignored; the mark only changes when LastEditorType changes and the
            // getter is read again.
            set { /* 由 MacroEditorSettingInfo 管理 */ }
        }
        public override void Run()
        {
            // If no delegate is registered, the null-conditional call yields null, which is not
            // equal to true, so the command goes on.
            if (MacroSercicesListens.IsNormalEditorOpen?.Invoke() == true)
            {
               MessageService.ShowWarning(StringParser.Parse("${res:FenviDor.Project.Macro.CloseNormalEditorFirst}"));
               return;
            }
            // With no login settings file there is nothing to validate, so the dialog is shown; a
            // successful dialog opens the editor directly, without the AI-token request below.
            if (!System.IO.File.Exists(LoginData.LoginSettings))
            {
                PopupLoginWindow();
                return;
            }
            // IsLoggedIn only says a login was stored; the token it holds is checked against the
            // server next.
            var loginDto= LoginData.LoginSettings.LoadDto<LoginDto>();
            if (loginDto is null || !loginDto.IsLoggedIn)
            {
                PopupLoginWindow();
                return;
            }
            // Task.Run starts the request on a pool thread, so its awaits do not need to resume on
            // the thread that blocks here on Result. A null user means the stored token was
            // rejected, and the dialog is shown instead.
            var  loginResult = Task.Run(() => HttpClientHelper.TryGetAsyncByToken<UserDto>(@"/api/firmware/account/getuser", loginDto.AccessToken)).Result;
            if (loginResult is null)
            {
                PopupLoginWindow();
                return;
            }

            // The access token stored here is the one the AI login request reads back from
            // AccountInformation.AccessToken.
            AccountInformation.SetLoginState(true, loginDto.AccessToken, loginResult.Name);
            try
            {
                var param = new Dictionary<string, string>();
                param["company"] = "";
                // The AI token lifetime in days comes from the tokenExpirationTime app setting; if
                // the key is absent, ToString throws and the catch shows the permission error.
                param["tokenValidDays"] =ConfigurationManager.AppSettings["tokenExpirationTime"].ToString();
                var loginTask = Task.Run(() => HttpClientHelper.TryPostAsyncByToken<MockLoginResult>(@"/api/ai/platform/account/ai/login/mock", param, AccountInformation.AccessToken));
                // If the AI request fails, loginTask.Result throws an AggregateException, which the
                // catch below turns into the permission error. A non-zero code does nothing at
                // all: no message is shown and the editor is not opened.
                if (loginTask.Result.code == 0)
                {
                    // The same setting is parsed, with the current culture, as a day count for the
                    // local expiry: a value of 1.5 gives 36 hours from now, written as yyyy-MM-dd
                    // HH:mm:ss.
                    double  tokenExpirationTime=  Convert.ToDouble(ConfigurationManager.AppSettings["tokenExpirationTime"].ToString());
                    DateTime expirationTime = DateTime.Now.AddDays(tokenExpirationTime);
                    string stringValue = expirationTime.ToString("yyyy-MM-dd HH:mm:ss");
                    AITokenModel token = new AITokenModel();
                    token.AIToken=loginTask.Result.data;
                    // SaveAIToken copies only AIToken and ExpiresTime, so this ProjectName value
                    // does not reach the file.
                    token.ProjectName = loginTask.Result.data;
                    token.ExpiresTime = stringValue;
                    SaveAIToken(token);
                    DoOpenWithAIEditor(MacroType.SubMacro);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the AI login, including a failed request surfacing through
                // Result, ends here with the permission error instead of opening the editor.
                LoggingService.Error("获取AI信息失败," + ex.Message);
                MessageService.ShowError(StringParser.Parse("${res:FenviDor.Stay.The.current.account.currently.does.not.have.translation.permission}"));
            }
        }
        /// <summary>
        /// Prefills the login dialog from the stored settings when they exist, otherwise from an
        /// empty LoginDto; the editor opens only if the dialog returns true.
        /// </summary>
        private void PopupLoginWindow()
        {
            // The window manager and LoginInfo come from the IoC container, so both must be
            // registered before this command runs.
            var winMgr = Infrastructure.IoC.Resolve<Caliburn.Micro.IWindowManager>();

            var loginData = System.IO.File.Exists(LoginData.LoginSettings) ? LoginData.LoginSettings.LoadDto<LoginDto>() : new LoginDto();
            var loginVm = new LoginPopupViewModel
            {
                Model = Infrastructure.IoC.Resolve<LoginInfo>().Load(new LoginData(loginData))
            };
            LoggingService.Error("EditSubMacroWithAIEditorCommand===>LoginPopupViewModel");
            if (winMgr.ShowDialog(loginVm, null, FenviDor.View.WindowManagerSettings.DefaultShowDialogSettings) == true)
            {
                DoOpenWithAIEditor(MacroType.SubMacro);
            }
        }

        /// <summary>
        /// The editor choice is saved and the change event raised before the library opens, so
        /// listeners see AI even if the open call throws.
        /// </summary>
        private void DoOpenWithAIEditor(FenviDor.Hmi.Macro.MacroType macroType)
        {
            MacroEditorSettingInfo.Instance.LastEditorType = Hmi.Macro.MacroEditorType.AI;
            MacroEditorSettingInfo.Instance.Save();
            MacroEditorSettingInfo.RaiseEditorTypeChanged();
            // Edit opens the library to edit, as the normal editor's Edit does.
            Macro.MacroService.OpenMacroLib(macroType);
        }
        /// <summary>
        /// Replaces the token file: the old file is deleted first, so a failure in any later step
        /// leaves no token file. Errors are only logged, and the caller opens the editor
        /// regardless.
        /// </summary>
        private  void SaveAIToken( AITokenModel aIToken)
        {
            try
            {
               AITokenModel token = new AITokenModel();
               token.AIToken= aIToken.AIToken;
               token.ExpiresTime = aIToken.ExpiresTime;
               string filePath = AITokenPath;
               if (System.IO.File.Exists(filePath))
               {
                   System.IO.File.Delete(filePath);
               }
               using (MemoryStream stream = new MemoryStream())
               {
                   XmlSerializer xmlSerializer = new XmlSerializer(token.GetType());
                   xmlSerializer.Serialize(stream, token);
                   // The serializer leaves the position at the end; without rewinding, ReadToEnd
                   // returns an empty string and LoadXml throws.
                   stream.Position = 0;
                   using (StreamReader reader = new StreamReader(stream))
                   {
                       string formattedXmlContent = reader.ReadToEnd();
                       XmlDocument xmlDoc = new XmlDocument();
                       // The text is parsed again so that XmlDocument.Save writes the file; a
                       // parse or write error lands in the catch below.
                       xmlDoc.LoadXml(formattedXmlContent);
                       xmlDoc.Save(filePath);
                   }
               }
            }
            catch (Exception ex)
            {
                LoggingService.Error("保存文件失败"+ex.Message);
            }
        }
    }

    // 公共助手类：登录验证 + AI编辑器打开逻辑
    internal static class MacroEditorMenuHelper
    {
        /// <summary>
        /// Same token file as EditSubMacroWithAIEditorCommand uses; whichever path ran last decides
        /// its contents.
        /// </summary>
        private static string AITokenPath = Path.Combine(PropertyService.ConfigDirectory, "AITokenPath.xml");

        /// <summary>
        /// 构建子菜单项：Label → 子菜单[普通编辑器, AI编辑器]
        /// </summary>
        public static ICollection BuildEditorMenuItems(MacroType macroType, bool isCreateMode, string parentLabelResKey, string iconName)
        {
            // The result always holds exactly one element, the parent item; in the non-OEM case
            // the editor choices are its children.
            var items = new ArrayList();
            var parentItem = new MenuItem
            {
                Header = MenuService.ConvertLabel(StringParser.Parse(parentLabelResKey))
            };

            // 为父节点设置图标（如果提供）
            if (!string.IsNullOrEmpty(iconName))
            {
                try
                {
                    // A missing image resource throws ResourceNotFoundException, which leaves the
                    // item without an icon; other exceptions are not caught here.
                    var image = PresentationResourceService.GetImage(iconName);
                    // Only the height is set, keeping the icon at 16 pixels tall inside the menu
                    // row.
                    image.Height = 16;
                    parentItem.Icon = image;
                }
                catch (ResourceNotFoundException) { /* 图标不存在时忽略 */ }
            }

            // OEM products get no AI choice: the parent item itself opens the normal editor and
            // has no submenu.
            if (ProductInformation.IsOem)
            {
                parentItem.Click += (sender, e) =>
                 OpenWithNormalEditor(macroType, isCreateMode);

            }
            else
            {
                // 子菜单项1：普通编辑器
                string normalHeader = isCreateMode
                    ? StringParser.Parse("${res:FenviDor.Project.Macro.NormalEditor.Create}")
                    : StringParser.Parse("${res:FenviDor.Project.Macro.NormalEditor}");
                var normalEditorItem = new MenuItem
                {
                    Header = normalHeader,
                    IsCheckable = true,
                    IsChecked = MacroEditorSettingInfo.Instance.LastEditorType == Hmi.Macro.MacroEditorType.Normal
                };
                normalEditorItem.Click += (sender, e) =>
                    OpenWithNormalEditor(macroType, isCreateMode);
                parentItem.Items.Add(normalEditorItem);

                // 子菜单项2：AI编辑器
                string aiHeader = isCreateMode
                    ? StringParser.Parse("${res:FenviDor.Project.Macro.AI.Editor.NormalEditor.Create}")
                    : StringParser.Parse("${res:FenviDor.Project.Macro.AI.Editor.NormalEditor}");
                var aiEditorItem = new MenuItem
                {
                    Header = aiHeader,
                    IsCheckable = true,
                    IsChecked = MacroEditorSettingInfo.Instance.LastEditorType == Hmi.Macro.MacroEditorType.AI
                };
                aiEditorItem.Click += (sender, e) =>
                    OpenWithAIEditor(macroType, isCreateMode);
                parentItem.Items.Add(aiEditorItem);

                // Marks the routed SubmenuOpened event handled, so it does not bubble to enclosing
                // menu items.
                parentItem.SubmenuOpened += (sender, e) => e.Handled = true;
            }


            items.Add(parentItem);
            return items;
        }

        private static void OpenWithNormalEditor(MacroType macroType, bool isCreateMode)
        {
          
            // The normal editor is refused while MacroSercicesListens._isRunning is set, mirroring
            // the AI path's check for an open normal editor.
            if (MacroSercicesListens._isRunning)
            {
                MessageService.ShowWarning(StringParser.Parse("${res:FenviDor.Project.Macro.CloseAIEditorFirst}"));
                return;
            }
            // As on the AI path, the choice is saved and broadcast before any editor opens.
            MacroEditorSettingInfo.Instance.LastEditorType = Hmi.Macro.MacroEditorType.Normal;
            MacroEditorSettingInfo.Instance.Save();
            MacroEditorSettingInfo.RaiseEditorTypeChanged();
            // Create mode opens the library in edit mode with true as the first argument, passing
            // the requested macro type.
            if (isCreateMode)
                Macro.MacroService.OpenMacroLibEditMode(true, macroType);
            else
            {
                // Any macro type other than SubMacro is opened as CommonMacro.
                if (macroType == MacroType.SubMacro)
                    Macro.MacroService.OpenMacroLib(MacroType.SubMacro);
                else
                    Macro.MacroService.OpenMacroLib(MacroType.CommonMacro);
            }
               
        }

        /// <summary>
        /// Exceptions from the login steps are only logged here, so a failure before the AI request
        /// closes the flow without a message; GetAITokenAndOpenEditor reports its own errors.
        /// </summary>
        internal static void OpenWithAIEditor(MacroType macroType, bool isCreateMode)
        {
            // A null result, when no delegate is registered, counts as the normal editor not being
            // open.
            var check = MacroSercicesListens.IsNormalEditorOpen?.Invoke();

            if (check == true)
            {
                MessageService.ShowWarning(StringParser.Parse("${res:FenviDor.Project.Macro.CloseNormalEditorFirst}"));
                return;
            }

            try
            {
                LoggingService.Error("AI编辑器: 开始登录验证");
                if (!EnsureLoggedIn())
                {
                    return;
                }

                GetAITokenAndOpenEditor(macroType, isCreateMode);
            }
            catch (Exception ex)
            {
                LoggingService.Error("AI编辑器登录验证出现错误: " + ex.Message);
            }
        }

        // 带重试机制的登录验证
        private static bool EnsureLoggedIn()
        {
            // Tries, in order: an expired keep-login goes straight to the dialog; the stored
            // access token; the refresh token; a silent login with stored credentials; the dialog.
            // True means AccountInformation holds a login, except on the dialog path, which
            // returns the dialog result.
            var loginDto = System.IO.File.Exists(LoginData.LoginSettings)
                ? LoginData.LoginSettings.LoadDto<LoginDto>()
                : null;

            // Only presence and flags are logged, not tokens or passwords.
            LoggingService.Error(string.Format("AI编辑器 EnsureLoggedIn: dto={0}, IsLoggedIn={1}, ",
                loginDto != null, loginDto?.IsLoggedIn)
                + string.Format("KeepLogged={0}, LongiExpirationTime={1}",
                loginDto?.KeepLogged, loginDto?.LongiExpirationTime));

            // 如果选择了保持登录且登录有效期已过，则触发重新登录
            if (loginDto != null && loginDto.KeepLogged && DateTime.Now > loginDto.LongiExpirationTime)
            {
                LoggingService.Error("AI编辑器 EnsureLoggedIn: 保持登录已过期，弹出登录框");
                // Example: KeepLogged is true and LongiExpirationTime lies before now, so the
                // dialog opens even if the access token would still be accepted.
                return PopupLoginWindow();
            }

            // IsLoggedIn=true 只是表示用户之前手动登录过，不一定代表当前 Token 有效
            if (loginDto != null && loginDto.IsLoggedIn)
            {
                // 先用 AccessToken 验证是否有效
                try
                {
                    LoggingService.Error("AI编辑器 EnsureLoggedIn: 尝试AccessToken验证");
                    // A null user falls through to the refresh step, as does an exception, which
                    // is caught and logged below.
                    var loginResult = Task.Run(() =>
                        HttpClientHelper.TryGetAsyncByToken<UserDto>(
                            @"/api/firmware/account/getuser", loginDto.AccessToken)).Result;
                    if (loginResult != null)
                    {
                        AccountInformation.SetLoginState(true, loginDto.AccessToken, loginResult.Name);
                        LoggingService.Error("AI编辑器 EnsureLoggedIn: AccessToken验证成功, user=" + loginResult.Name);
                        return true;
                    }
                    else
                    {
                        LoggingService.Error("AI编辑器 EnsureLoggedIn: AccessToken验证返回null");
                    }
                }
                catch (Exception ex)
                {
                    LoggingService.Error("AI编辑器 EnsureLoggedIn: AccessToken验证失败: "
                        + (ex.InnerException?.Message ?? ex.Message));
                }

                // 尝试用 RefreshToken 重新获取 AccessToken
                if (!string.IsNullOrEmpty(loginDto.RefreshToken))
                {
                    try
                    {
                        LoggingService.Error("AI编辑器 EnsureLoggedIn: 尝试RefreshToken刷新");
                        var refreshParams = new Dictionary<string, string>();
                        refreshParams["refreshtoken"] = loginDto.RefreshToken;
                        // If the refresh returns null, reading Access_Token in the next request
                        // throws, the catch logs it, and the flow moves on to silent login.
                        var tokenResult = Task.Run(() =>
                            HttpClientHelper.TryGetAsync<TokenRefresher>(
                                @"/api/firmware/account/refreshtoken", refreshParams)).Result;
                        var loginResult = Task.Run(() =>
                            HttpClientHelper.TryGetAsyncByToken<UserDto>(
                                @"/api/firmware/account/getuser", tokenResult.Access_Token)).Result;
                        // The new access token goes only to AccountInformation; loginDto and the
                        // settings file are not updated here.
                        AccountInformation.SetLoginState(true, tokenResult.Access_Token, loginResult.Name);
                        LoggingService.Error("AI编辑器 EnsureLoggedIn: RefreshToken刷新成功, user=" + loginResult.Name);
                        return true;
                    }
                    catch (Exception refreshEx)
                    {
                        LoggingService.Error("AI编辑器 EnsureLoggedIn: RefreshToken刷新失败: "
                            + (refreshEx.InnerException?.Message ?? refreshEx.Message));
                    }
                }

                // 保持登录开启且记住密码，尝试静默登录
                if (loginDto.KeepLogged && loginDto.RememberPassword
                    && !string.IsNullOrEmpty(loginDto.UserName)
                    && !string.IsNullOrEmpty(loginDto.Password))
                {
                    // Reached only when KeepLogged and RememberPassword are both set and both user
                    // name and password are non-empty; a failed silent login falls through to the
                    // dialog.
                    LoggingService.Error("AI编辑器 EnsureLoggedIn: 尝试静默登录");
                    if (SilentLogin(loginDto))
                    {
                        return true;
                    }
                }
            }

            LoggingService.Error("AI编辑器 EnsureLoggedIn: 所有自动登录方式失败，弹出登录框");
            return PopupLoginWindow();
        }

        /// <summary>
        /// Gets a fresh access token from the stored user name and password and returns false on
        /// any failure, which is logged but never shown.
        /// </summary>
        private static bool SilentLogin(LoginDto dto)
        {
            try
            {
                string decryptedPwd;
                try
                {
                    // If RSA decryption throws, the stored value is sent unchanged as the
                    // password.
                    decryptedPwd = EncyptionHelper.RSADecrypt(dto.Password);
                }
                catch
                {
                    decryptedPwd = dto.Password;
                }

                // Sets the static HttpClientHelper.isOemMatic flag before the token request only
                // when both OemName and SelectedDomainKey match these values; the flag stays as
                // set for later requests through that helper.
                if (ProductInformation.OemName == "306" && dto.SelectedDomainKey == "欧美地区")
                    HttpClientHelper.isOemMatic = true;
                else
                    HttpClientHelper.isOemMatic = false;

                var param = new Dictionary<string, string>
                {
                    { "username", dto.UserName },
                    { "password", decryptedPwd }
                };
                // The credentials go as parameters of a GET request to the gettoken endpoint.
                var tokenResult = Task.Run(() =>
                    HttpClientHelper.TryGetAsync<TokenRefresher>(@"/api/firmware/account/gettoken", param))
                    .Result;

                if (tokenResult != null)
                {
                    var loginResult = Task.Run(() =>
                        HttpClientHelper.TryGetAsyncByToken<UserDto>(
                            @"/api/firmware/account/getuser", tokenResult.Access_Token))
                        .Result;
                    // A null user result throws here, which the outer catch turns into a false
                    // return.
                    AccountInformation.SetLoginState(true, tokenResult.Access_Token, loginResult.Name);
                    LoggingService.Error("AI编辑器 EnsureLoggedIn: 静默登录成功, user=" + loginResult.Name);
                    return true;
                }
                else
                {
                    LoggingService.Error("AI编辑器 EnsureLoggedIn: 静默登录返回null");
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("AI编辑器 EnsureLoggedIn: 静默登录失败: "
                    + (ex.InnerException?.Message ?? ex.Message));
            }

            return false;
        }

        /// <summary>
        /// Unlike the command class, a null result or a non-zero code shows the permission error,
        /// so every failure in this method ends with a message.
        /// </summary>
        private static void GetAITokenAndOpenEditor(MacroType macroType, bool isCreateMode)
        {
            try
            {
                LoggingService.Error("AI编辑器: 开始获取AI Token");
                var param = new Dictionary<string, string>();
                param["company"] = "";
                // The same app setting sets the server-side validity in days and the local expiry
                // below, so the two stay in step.
                param["tokenValidDays"] = ConfigurationManager.AppSettings["tokenExpirationTime"].ToString();
                var loginTask = Task.Run(() => HttpClientHelper.TryPostAsyncByToken<MockLoginResult>(@"/api/ai/platform/account/ai/login/mock", param, AccountInformation.AccessToken));
                // Blocking on Result turns a failed request into an AggregateException; the catch
                // logs the inner message when there is one.
                var result = loginTask.Result;

                if (result != null && result.code == 0)
                {
                    LoggingService.Error("AI编辑器: AI Token获取成功");
                    // Same expiry computation as the command: a setting of 7 gives seven days from
                    // now in local time.
                    double tokenExpirationTime = Convert.ToDouble(ConfigurationManager.AppSettings["tokenExpirationTime"].ToString());
                    DateTime expirationTime = DateTime.Now.AddDays(tokenExpirationTime);
                    string stringValue = expirationTime.ToString("yyyy-MM-dd HH:mm:ss");
                    AITokenModel token = new AITokenModel();
                    token.AIToken = result.data;
                    token.ProjectName = result.data;
                    token.ExpiresTime = stringValue;
                    SaveAIToken(token);
                    // Exceptions thrown while opening the editor also reach this method's catch
                    // and show the permission error.
                    DoOpenWithAIEditor(macroType, isCreateMode);
                }
                else
                {
                    LoggingService.Error(string.Format("AI编辑器: AI Token获取失败, platform={0}, code={1}", result != null, result?.code));
                    MessageService.ShowError(StringParser.Parse("${res:FenviDor.Stay.The.current.account.currently.does.not.have.translation.permission}"));
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("AI编辑器: 获取AI Token异常, "
                    + (ex.InnerException?.Message ?? ex.Message));
                MessageService.ShowError(StringParser.Parse("${res:FenviDor.Stay.The.current.account.currently.does.not.have.translation.permission}"));
            }
        }

        /// <summary>
        /// Returns true only when the dialog itself returns true; HasLoggedIn is logged but does
        /// not change the result. Unlike the command's version, this one does not open the editor
        /// itself.
        /// </summary>
        private static bool PopupLoginWindow()
        {
            LoggingService.Error("AI编辑器: 准备弹出登录窗口");
            var winMgr = Infrastructure.IoC.Resolve<Caliburn.Micro.IWindowManager>();
            // The dialog is prefilled from the stored settings when the file exists, otherwise
            // from an empty LoginDto.
            var loginData = System.IO.File.Exists(LoginData.LoginSettings) ? LoginData.LoginSettings.LoadDto<LoginDto>() : new LoginDto();
            var loginVm = new LoginPopupViewModel
            {
                Model = Infrastructure.IoC.Resolve<LoginInfo>().Load(new LoginData(loginData))
            };
            LoggingService.Error("MacroEditorMenuHelper===>LoginPopupViewModel");
            bool result = winMgr.ShowDialog(loginVm, null, FenviDor.View.WindowManagerSettings.DefaultShowDialogSettings) == true;
            LoggingService.Error(string.Format("AI编辑器: 登录窗口关闭, result={0}, HasLoggedIn={1}",
                result, AccountInformation.HasLoggedIn));
            return result;
        }

        /// <summary>
        /// The editor choice is saved and broadcast before the editor opens, so the checkable menu
        /// items show AI even if the open call throws. Create mode creates a macro; edit mode opens
        /// the library to edit, as the normal editor's Edit does.
        /// </summary>
        private static void DoOpenWithAIEditor(MacroType macroType, bool isCreateMode)
        {
            MacroEditorSettingInfo.Instance.LastEditorType = Hmi.Macro.MacroEditorType.AI;
            MacroEditorSettingInfo.Instance.Save();
            MacroEditorSettingInfo.RaiseEditorTypeChanged();
            // The service is read from the current project before the mode is checked, so this
            // chain runs in both modes.
            var service = Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.MacroService;
            if (isCreateMode)
            {
                // Create mode goes through the project's macro service AI entry point with an
                // empty string as the second argument.
                service.OpenAIMacroLibEditMode(macroType, "");
            }
            else
            {
                Macro.MacroService.OpenMacroLib(macroType);
            }
        }

        /// <summary>
        /// Same replace-and-write steps as the command's SaveAIToken; deleting first means a failed
        /// write leaves no token file, and errors are only logged.
        /// </summary>
        private static void SaveAIToken(AITokenModel aIToken)
        {
            try
            {
                AITokenModel token = new AITokenModel();
                token.AIToken = aIToken.AIToken;
                token.ExpiresTime = aIToken.ExpiresTime;
                string filePath = AITokenPath;
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }
                using (MemoryStream stream = new MemoryStream())
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(token.GetType());
                    xmlSerializer.Serialize(stream, token);
                    stream.Position = 0;
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        string formattedXmlContent = reader.ReadToEnd();
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(formattedXmlContent);
                        xmlDoc.Save(filePath);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("保存文件失败" + ex.Message);
            }
        }
    }

    /// <summary>
    /// 创建宏菜单构建器（支持AI/普通编辑器子菜单）
    /// </summary>
    public class CreateMacroEditorMenuBuilder : IMenuItemBuilder
    {
        /// <summary>
        /// Create entry for common macros, with the create icon.
        /// </summary>
        public ICollection BuildItems(Codon codon, object owner)
        {
            return MacroEditorMenuHelper.BuildEditorMenuItems(
                Hmi.Macro.MacroType.CommonMacro,
                isCreateMode: true,
                parentLabelResKey: "${res:XML.MainMenu.StudioMacro.CreateMacro}",
                iconName: "Icon.FenviDor.CreateMacro");
        }
    }

    /// <summary>
    /// 编辑宏菜单构建器（支持AI/普通编辑器子菜单）
    /// </summary>
    public class EditMacroEditorMenuBuilder : IMenuItemBuilder
    {
        /// <summary>
        /// Edit entry for common macros; a null icon name skips the icon block entirely.
        /// </summary>
        public ICollection BuildItems(Codon codon, object owner)
        {
            return MacroEditorMenuHelper.BuildEditorMenuItems(
                Hmi.Macro.MacroType.CommonMacro,
                isCreateMode: false,
                parentLabelResKey: "${res:XML.MainMenu.StudioMacro.EditMacro}",
                iconName: null);
        }
    }

    /// <summary>
    /// 创建子宏菜单构建器（支持AI/普通编辑器子菜单）
    /// </summary>
    public class CreateSubMacroEditorMenuBuilder : IMenuItemBuilder
    {
        /// <summary>
        /// Uses the same label and icon as the common-macro create entry; only the macro type
        /// differs.
        /// </summary>
        public ICollection BuildItems(Codon codon, object owner)
        {
            return MacroEditorMenuHelper.BuildEditorMenuItems(
                Hmi.Macro.MacroType.SubMacro,
                isCreateMode: true,
                parentLabelResKey: "${res:XML.MainMenu.StudioMacro.CreateMacro}",
                iconName: "Icon.FenviDor.CreateMacro");
        }
    }

    /// <summary>
    /// 编辑子宏菜单构建器（支持AI/普通编辑器子菜单）
    /// </summary>
    public class EditSubMacroEditorMenuBuilder : IMenuItemBuilder
    {
        /// <summary>
        /// Uses the same label as the common-macro edit entry; only the macro type differs.
        /// </summary>
        public ICollection BuildItems(Codon codon, object owner)
        {
            return MacroEditorMenuHelper.BuildEditorMenuItems(
                Hmi.Macro.MacroType.SubMacro,
                isCreateMode: false,
                parentLabelResKey: "${res:XML.MainMenu.StudioMacro.EditMacro}",
                iconName: null);
        }
    }

    /// <summary>
    /// Builds one menu item whose check mark shows MacroPasswordInfo's IsUse value and whose click
    /// starts password setup for common macros.
    /// </summary>
    public class MacroPasswordCommand : IMenuItemBuilder
    {
        public ICollection BuildItems(Codon codon, object owner)
        {
            var items = new System.Collections.ArrayList();
            // IsCheckable is false, so clicking never toggles the mark; it changes only through
            // the binding.
            var macroPasswordItem = new MenuItem
            {
                IsCheckable = false,
                Header = StringParser.Parse("${res:Fs.Macro.Common}"),
            };
            // The path is the dependency property's Name, so the binding follows renames of that
            // property; TwoWay lets a change to IsChecked flow back to the source.
            macroPasswordItem.SetBinding(MenuItem.IsCheckedProperty,
                new System.Windows.Data.Binding(MacroPasswordInfo.IsUseProperty.Name)
                {
                    Source = MacroPasswordInfo.Instance,
                    Mode = System.Windows.Data.BindingMode.TwoWay,
                });
            macroPasswordItem.Click += (sender, e) =>
            {
                // Always targets CommonMacro, whichever macro menu hosts this item.
                MacroService.SetMarcoPassword(Hmi.Macro.MacroType.CommonMacro);
            };
            items.Add(macroPasswordItem);
            return items;
        }
    }
}
