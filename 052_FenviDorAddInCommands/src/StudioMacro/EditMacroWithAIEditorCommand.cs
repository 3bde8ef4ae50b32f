/*
 * Opens the common-macro library for editing under the AI editor, after the login is confirmed and
 * an AI token is fetched. Run refuses while the normal editor is open, then checks the saved login
 * record. A missing file, a null or logged-out record, or a failed user lookup opens
 * PopupLoginWindow, and a successful login there goes straight to the editor. With a valid user,
 * Run requests an AI token and stores it with an expiry computed from the app settings.
 * DoOpenWithAIEditor then persists AI as the editor type and opens the library through
 * MacroService.OpenMacroLib, not the AI edit-mode call used by the create commands.
 */
using FenviDor.Account;
using FenviDor.Basic;
using FenviDor.Hmi;
using FenviDor.Hmi.Account;
using FenviDor.Hmi.HttpClientManager;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Models.Account;
using FenviDor.Hmi.Services;
using FenviDor.Macro;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.View;
using Torvoto.Infrastructure;
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using Caliburn.Micro;
using Csla;
using IoC = Torvoto.Infrastructure.IoC;
using MessageService = FenviDor.Services.Fs.MessageService;
using StringParser = FenviDor.Services.Fs.StringParser;
using LoggingService = FenviDor.Services.Fs.LoggingService;

namespace FenviDor.AddIn.Commands.StudioMacro
{
    public class EditMacroWithAIEditorCommand : AbstractCheckableMenuCommand
    {
        /// <summary>
        /// Static, built once from the config directory. SaveAIToken deletes and rewrites this file
        /// on each successful token request.
        /// </summary>
        private static string AITokenPath = Path.Combine(PropertyService.ConfigDirectory, "AITokenPath.xml");

        /// <summary>
        /// Reflects only the persisted LastEditorType being AI; assignments to the setter have no
        /// effect.
        /// </summary>
        public override bool IsChecked
        {
            get
            {
                return MacroEditorSettingInfo.Instance.LastEditorType == MacroEditorType.AI;
            }
            set
            {

            }
        }

        public override void Run()
        {
            // An unset IsNormalEditorOpen delegate counts as false, so the command continues.
            if (MacroSercicesListens.IsNormalEditorOpen?.Invoke() ?? false)
            {
                MessageService.ShowWarning(StringParser.Parse("${res:FenviDor.Project.Macro.CloseNormalEditorFirst}"));
                return;
            }

            if (System.IO.File.Exists(LoginData.LoginSettings))
            {
                // The record's IsLoggedIn flag is checked first, and its access token is then
                // verified by the live user request.
                LoginDto  dto = DataContractSerializerHelper.LoadDto<LoginDto>(LoginData.LoginSettings);
                if (dto != null)
                {
                    if (dto.IsLoggedIn)
                    {
                        // Blocks the calling thread on a thread-pool request until it completes.
                        // It is outside the try, so its exceptions leave Run unhandled here.
                        UserDto userinfo =
                            Task.Run(() => HttpClientHelper.TryGetAsyncByToken<UserDto>("/api/firmware/account/getuser",
                                    dto.AccessToken))
                                .Result;

                        // No user means the stored token did not yield an account, so the login
                        // dialog is shown instead.
                        if (userinfo != null)
                        {
                            // Sets the global access token that the token post below reads, so it
                            // must run before that post.
                            AccountInformation.SetLoginState(true, dto.AccessToken, userinfo.Name);

                            try
                            {
                                Dictionary<string, string> query = new Dictionary<string, string>();
                                query.Add("company", "");
                                // If tokenExpirationTime is absent, ToString throws and the catch
                                // reports the permission error.
                                query.Add("tokenValidDays", ConfigurationManager.AppSettings["tokenExpirationTime"].ToString());


                                var res = Task.Run(() =>
                                           HttpClientHelper.TryPostAsyncByToken<Hmi.MockLoginResult>(
                                            "/api/ai/platform/account/ai/login/mock",
                                            query, AccountInformation.AccessToken)
                                       ).Result;

                                // A non-zero code stops Run silently, with no token saved and no
                                // editor opened.
                                if (res.code == 0)
                                {
                                    //token获取到后 保存到本地
                                    double days = Convert.ToDouble(
                                        ConfigurationManager.AppSettings["tokenExpirationTime"].ToString());

                                    // Fractional days are allowed. For example, a setting of 0.5
                                    // sets the expiry twelve hours after the current local time,
                                    // in 24-hour "yyyy-MM-dd HH:mm:ss" text.
                                    DateTime nextday = DateTime.Now.AddDays(days);
                                    string target = nextday.ToString("yyyy-MM-dd HH:mm:ss");
                                    AITokenModel aIToken = new AITokenModel();
                                    aIToken.AIToken = res.data;
                                    // ProjectName is filled in, but SaveAIToken drops it and
                                    // stores only the token and expiry.
                                    aIToken.ProjectName = res.data;
                                    aIToken.ExpiresTime = target;
                                    // SaveAIToken never throws, so the editor switch below happens
                                    // even if writing the file failed.
                                    SaveAIToken(aIToken);
                                    //切换宏编辑器
                                    DoOpenWithAIEditor(MacroType.CommonMacro);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any exception inside the try, such as a null response reaching
                                // res.code, ends here with a log entry and the missing-permission
                                // message.
                                LoggingService.Error("获取AI信息失败," + ex.Message);
                                MessageService.ShowError(
                                    StringParser.Parse("${res:FenviDor.Stay.The.current.account.currently.does.not.have.translation.permission}"));
                            }

                        }
                        else
                        {
                            PopupLoginWindow();
                            return;
                        }
                    }
                    else
                    {
                        PopupLoginWindow();
                        return;
                    }
                }
                else
                {
                    PopupLoginWindow();
                }
            }
            else
            {
                PopupLoginWindow();
                return;
            }


        }

        /// <summary>
        /// Fills the dialog from the saved login file if present, otherwise from a new LoginDto. A
        /// successful login opens the library without requesting or saving an AI token.
        /// </summary>
        private void PopupLoginWindow()
        {
            IWindowManager windowManager = IoC.Resolve<IWindowManager>();
            FenviDor.Account.LoginDto loginDto = System.IO.File.Exists(LoginData.LoginSettings) ? DataContractSerializerHelper.LoadDto<FenviDor.Account.LoginDto>(LoginData.LoginSettings) : new FenviDor.Account.LoginDto();
            LoginPopupViewModel dlg = new LoginPopupViewModel { Model = (IoC.Resolve<LoginInfo>()).Load(new LoginData(loginDto)) };
            LoggingService.Error("EditMacroWithAIEditorCommand===>LoginPopupViewModel");

            // Only a dialog result of exactly true opens the library; false and null do nothing.
            bool loginresult = windowManager.ShowDialog(dlg, null, WindowManagerSettings.DefaultShowDialogSettings) == true;
            if (loginresult)
            {
                DoOpenWithAIEditor(MacroType.CommonMacro);

            }
        }
        /// <summary>
        /// The setting is saved and the change event raised before the library opens, so both
        /// AI-editor and normal-editor ticks already match the new type.
        /// </summary>
        private void DoOpenWithAIEditor(MacroType macroType)
        {
            MacroEditorSettingInfo.Instance.LastEditorType = MacroEditorType.AI;
            MacroEditorSettingInfo.Instance.Save();
            MacroEditorSettingInfo.RaiseEditorTypeChanged();
            // Edit opens the library to edit, as the normal editor's Edit does.
            FenviDor.Macro.MacroService.OpenMacroLib(macroType);
        }


        /// <summary>
        /// 保存AI Token
        /// </summary>
        /// <param name="aIToken"></param>
        private void SaveAIToken(AITokenModel aIToken)
        {
            // Writes a copy holding just the token and expiry. The old file is deleted first, so a
            // failure after that leaves no token file, and the error is only logged.
            try
            {
                var temp = new AITokenModel();
                temp.AIToken = aIToken.AIToken;
                temp.ExpiresTime = aIToken.ExpiresTime;
                string filePath = AITokenPath;
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    XmlSerializer xMLSC = new XmlSerializer(temp.GetType());
                    xMLSC.Serialize(memoryStream, temp);
                    // Serialize leaves the position at the end, so it is reset to let the reader
                    // see the whole document.
                    memoryStream.Position = 0;
                    //转成xmldocument
                    using (StreamReader streamReader = new StreamReader(memoryStream))
                    {
                        string xmlString = streamReader.ReadToEnd();
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(xmlString);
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
}
