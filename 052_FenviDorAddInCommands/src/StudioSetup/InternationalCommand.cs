/*
 * Runs the AI translation workflow for the open project, guarded against re-entry by a static
 * flag. EnsureLoggedIn tries the stored access token, then the refresh token, then saved
 * credentials, and falls back to a login dialog. Only when it succeeds is an AI token requested
 * and written to an XML file in the config directory. PopupTranslationWindow copies the frame
 * folders, text library config and database into a temporary folder and hands those copies to the
 * translation dialog. On OK it saves the project, copies the files back, and closes and reopens
 * the project.
 */
using System;
using System.IO;
using System.Data;
using System.Threading;
using System.IO;
using System.Configuration;
using System.Threading.Tasks;
using Caliburn.Micro;
using ICSharpCode.Core;
using FenviDor.Services.Fs;
using FenviDor.DAL;
using FenviDor.Project;
using FenviDor.Hmi.Models.Window;
using FenviDor.HMI;
using System.Collections.Generic;
using FenviDor.Hmi.Window;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Account;
using FenviDor.Hmi.Account;
using Torvoto.Core;
using FenviDor.Hmi.HttpClientManager;
using Torvoto.Helper;
using FenviDor.Services.Fs;
using FenviDor.Account;
using FenviDor.Utility;
using FenviDor.View;
using System.Xml;
using System.Xml.Serialization;
using FenviDor.Hmi.Services;
using IoC = Torvoto.Infrastructure.IoC;
using MessageService = FenviDor.Services.Fs.MessageService;
using StringParser = FenviDor.Services.Fs.StringParser;
using LoggingService = FenviDor.Services.Fs.LoggingService;

namespace FenviDor.AddIn.Commands.StudioSetup
{
    public class InternationalCommand : AbstractMenuCommand
    {
        /// <summary>
        /// Window models loaded from every file in the temporary HMI\Frame copy; rebuilt on each
        /// PopupTranslationWindow call and passed to the translation view model.
        /// </summary>
        List<IHmiWindowModel> hmiWindowModels;
        /// <summary>
        /// Alarm and event rows for group 0, read from the temporary database copy and passed to
        /// the translation view model.
        /// </summary>
        DataTable dataAlarm;
        TextLibConfigInfoDto textLibConfigInfo;
        /// <summary>
        /// Static, so the guard is shared by every instance of this command; Run clears it in its
        /// finally block, so an early return or an exception still lets the next invocation run.
        /// </summary>
        static bool _isRunning = false;

        /// <summary>
        /// AI翻译配置文件路径
        /// </summary>
        private readonly static string AITokenPath = Path.Combine(PropertyService.ConfigDirectory, "AITokenPath.xml");

        /// <summary>
        /// Root of the temporary working copy, set by PopupTranslationWindow and read by
        /// CleanupTempFiles; while it is still the empty string, Directory.Exists returns false and
        /// cleanup does nothing.
        /// </summary>
        private string tempFilePath = "";

        public override void Run()
        {
            if (_isRunning)
            {
                LoggingService.Error("国际化命令正在执行中，忽略重复调用");
                return;
            }
            _isRunning = true;
            try
            {
                LoggingService.Error("国际化命令开始执行");

                // 统一登录流程
                if (!EnsureLoggedIn()) return;

                //然后去获取AIToken
                //再打开翻译窗口   
                GetAITokenAndShowTranslation();

            }
            catch (Exception ex)
            {
                // Catches exceptions from EnsureLoggedIn, such as a settings file that fails to
                // load; GetAITokenAndShowTranslation catches its own exceptions.
                LoggingService.Error("国际化出现错误: " + ex.Message);
                // 清理临时文件
                CleanupTempFiles();
            }
            finally
            {
                _isRunning = false;
                LoggingService.Error("国际化命令执行结束");
            }
        }

        /// <summary>
        /// 统一登录流程：先验证AccessToken，再用RefreshToken刷新，再静默登录，都失败则弹出登录框
        /// </summary>
        private bool EnsureLoggedIn()
        {
            // A missing settings file yields null, which skips every automatic step below and
            // leads straight to the login dialog.
            var loginInfo = System.IO.File.Exists(LoginData.LoginSettings)
                ? DataContractSerializerHelper.LoadDto<LoginDto>(LoginData.LoginSettings)
                : null;

            // Accounts whose selected domain key contains the region literal are refused before
            // any network call; Contains matches the text anywhere in the key, not only as an
            // exact value.
            if (loginInfo != null && loginInfo.SelectedDomainKey != null && loginInfo.SelectedDomainKey.Contains("欧美地区"))
            {
                MessageService.ShowError(StringParser.Parse("${res:FenviDor.Stay.The.current.account.currently.does.not.have.translation.permission}"));
                return false;
            }

            LoggingService.Error($"EnsureLoggedIn: dto={loginInfo != null}, IsLoggedIn={loginInfo?.IsLoggedIn}, " +
                                 $"KeepLogged={loginInfo?.KeepLogged}, LongiExpirationTime={loginInfo?.LongiExpirationTime}");

            // 如果勾选了保持登录但已过期，直接弹出登录框，不走自动登录
            if (loginInfo != null && loginInfo.KeepLogged && DateTime.Now > loginInfo.LongiExpirationTime)
            {
                // Reached only when KeepLogged is set and LongiExpirationTime is in the past; for
                // example, an expiration time one hour ago skips stored tokens and credentials
                // entirely. With KeepLogged false the expiration time is ignored.
                LoggingService.Error("EnsureLoggedIn: 保持登录已过期，弹出登录框");
                return PopupLoginWindow();
            }

            // All three automatic steps need IsLoggedIn to be true in the saved settings; each
            // returns true on its first success, and a failure falls through to the next step.
            if (loginInfo != null && loginInfo.IsLoggedIn)
            {
                // 步骤1: 快速验证 AccessToken（用已保存的token直接调接口，最快）
                try
                {
                    LoggingService.Error("EnsureLoggedIn: 尝试AccessToken验证");
                    // Task.Run runs the HTTP call on the thread pool and .Result blocks until it
                    // finishes; a faulted task throws an AggregateException, so the catch logs the
                    // inner message when there is one.
                    var userInfo = Task.Run(() =>
                    {
                        return HttpClientHelper.TryGetAsyncByToken<UserDto>("/api/firmware/account/getuser", loginInfo.AccessToken);
                    }).Result;

                    if (userInfo != null)
                    {
                        AccountInformation.SetLoginState(true, loginInfo.AccessToken, userInfo.Name);
                        LoggingService.Error($"EnsureLoggedIn: AccessToken验证成功, user={userInfo.Name}");
                        return true; // 已经登录，不需要再重新获取token
                    }
                    LoggingService.Error("EnsureLoggedIn: AccessToken验证返回null");
                }
                catch (Exception innerEx)
                {
                    LoggingService.Error($"EnsureLoggedIn: AccessToken验证失败: {innerEx.InnerException?.Message ?? innerEx.Message}");
                }

                // 步骤2: 用 RefreshToken 刷新 AccessToken
                if (!string.IsNullOrEmpty(loginInfo.RefreshToken))
                {
                    try
                    {
                        LoggingService.Error("EnsureLoggedIn: 尝试RefreshToken刷新");
                        var parms = new Dictionary<string, string> { { "refreshtoken", loginInfo.RefreshToken } };
                        // A null from this call or from the user lookup makes the member access
                        // that follows throw, and the catch below turns that into a fall-through
                        // to silent login.
                        var result = Task.Run(() =>
                        {
                            return HttpClientHelper.TryGetAsync<TokenRefresher>("/api/firmware/account/refreshtoken", parms);
                        }).Result;
                        var userInfo = Task.Run(() =>
                        {
                            return HttpClientHelper.TryGetAsyncByToken<UserDto>("/api/firmware/account/getuser", result.Access_Token);
                        }).Result;

                        AccountInformation.SetLoginState(true, result.Access_Token, userInfo.Name);
                        LoggingService.Error($"EnsureLoggedIn: RefreshToken刷新成功, user={userInfo.Name}");
                        return true;
                    }
                    catch (Exception refreshEx)
                    {
                        LoggingService.Error($"EnsureLoggedIn: RefreshToken刷新失败: {refreshEx.InnerException?.Message ?? refreshEx.Message}");
                    }
                }

                // 步骤3: 静默登录（用保存的账号密码）
                if (loginInfo.KeepLogged && loginInfo.RememberPassword &&
                    !string.IsNullOrEmpty(loginInfo.UserName) && !string.IsNullOrEmpty(loginInfo.Password))
                {
                    LoggingService.Error("EnsureLoggedIn: 尝试静默登录");
                    if (SilentLogin(loginInfo))
                        return true;
                }
            }

            // 步骤4: 以上全部失败，弹出登录框
            LoggingService.Error("EnsureLoggedIn: 所有自动登录方式失败，弹出登录框");
            // Reached when there are no settings, IsLoggedIn is false, or every automatic step
            // failed; the dialog's result decides whether Run continues.
            return PopupLoginWindow();
        }

        /// <summary>
        /// 获取AI Token并打开翻译窗口
        /// </summary>
        private void GetAITokenAndShowTranslation()
        {
            try
            {
                LoggingService.Error("GetAITokenAndShowTranslation: 开始获取AI Token");
                // Request body: an empty company and the token lifetime in days from the
                // tokenExpirationTime app setting; if that setting is absent, ToString on null
                // throws and the catch below reports it.
                var version = new Dictionary<string, string>
                {
                    { "company", ""},
                    { "tokenValidDays", ConfigurationManager.AppSettings["tokenExpirationTime"].ToString()}
                };
                var mockLoginResult = Task.Run(() =>
                {
                    return HttpClientHelper.TryPostAsyncByToken<MockLoginResult>("/api/ai/platform/account/ai/login/mock", version, AccountInformation.AccessToken);
                }).Result;

                // Success needs both a response and a code of 0; any other outcome shows the
                // no-permission message and does not touch the token file.
                if (mockLoginResult != null && mockLoginResult.code == 0)
                {
                    LoggingService.Error("GetAITokenAndShowTranslation: AI Token获取成功");
                    // The expiry is computed locally from the same setting that is sent to the
                    // server; for example, a value of 7 gives the current local time plus seven
                    // days, written in 24-hour year-month-day form.
                    double validDay = Convert.ToDouble(ConfigurationManager.AppSettings["tokenExpirationTime"].ToString());
                    DateTime futureDate = DateTime.Now.AddDays(validDay);
                    // 将 DateTime 转换为字符串
                    string formattedDate = futureDate.ToString("yyyy-MM-dd HH:mm:ss");
                    var aITokenModel = new AITokenModel();
                    aITokenModel.AIToken = mockLoginResult.data;
                    // ProjectName gets the same data value as AIToken, but SaveAIToken copies only
                    // AIToken and ExpiresTime into the model it writes.
                    aITokenModel.ProjectName = mockLoginResult.data;
                    aITokenModel.ExpiresTime = formattedDate;
                    // SaveAIToken only logs its failures, so the translation window still opens
                    // when the file could not be written.
                    SaveAIToken(aITokenModel);
                    PopupTranslationWindow();
                }
                else
                {
                    LoggingService.Error($"GetAITokenAndShowTranslation: AI Token获取失败, platform={mockLoginResult != null}, code={mockLoginResult?.code}");
                    MessageService.ShowError(StringParser.Parse("${res:FenviDor.Stay.The.current.account.currently.does.not.have.translation.permission}"));
                }
            }
            catch(Exception ex)
            {
                // Catches failures from the AI login and from the whole translation flow,
                // including the file copies and the dialogs; the message is shown to the user and
                // the temporary folder is removed.
                LoggingService.Error("GetAITokenAndShowTranslation: 异常, " + (ex.InnerException?.Message ?? ex.Message));
                MessageService.ShowError(ex.InnerException?.Message ?? ex.Message);
                CleanupTempFiles();
            }
        }

        /// <summary>
        /// Deletes the temporary working folder and everything in it; a delete failure, such as a
        /// locked file, is logged and not rethrown, so error paths that call this are not
        /// interrupted.
        /// </summary>
        private void CleanupTempFiles()
        {
            if (!Directory.Exists(tempFilePath))
            {
                return;
            }
            try
            {
                Directory.Delete(tempFilePath, true);
            }
            catch (Exception deleteEx)
            {
                LoggingService.Error("清理临时文件失败: " + deleteEx.Message + "，路径:" + tempFilePath);
            }
        }

        /// <summary>
        /// Logs in with the stored user name and password and returns true only when the token
        /// request returns a result and the user lookup yields a user; a null user makes Name
        /// throw, and the catch returns false.
        /// </summary>
        private bool SilentLogin(LoginDto loginInfo)
        {
            try
            {
                string passwordArg = null;
                try
                {
                    passwordArg = EncyptionHelper.RSADecrypt(loginInfo.Password, null);
                }
                catch
                {
                    passwordArg = loginInfo.Password; // 密码未加密，降级使用
                }

                // The static flag is set in both branches, so a value from an earlier login never
                // carries over; it is true only for an exact match on both the OEM name and the
                // domain key compared here.
                if (ProductInformation.OemName == "306" && loginInfo.SelectedDomainKey == "欧美地区")
                    HttpClientHelper.isOemMatic = true;
                else
                    HttpClientHelper.isOemMatic = false;

                var parms = new Dictionary<string, string>
                {
                    { "username", loginInfo.UserName },
                    { "password", passwordArg }
                };
                var result = Task.Run(() =>
                {
                    return HttpClientHelper.TryGetAsync<TokenRefresher>("/api/firmware/account/gettoken", parms);
                }).Result;

                if (result != null)
                {
                    var userInfo = Task.Run(() =>
                    {
                        return HttpClientHelper.TryGetAsyncByToken<UserDto>("/api/firmware/account/getuser", result.Access_Token);
                    }).Result;
                    AccountInformation.SetLoginState(true, result.Access_Token, userInfo.Name);
                    LoggingService.Error($"EnsureLoggedIn: 静默登录成功, user={userInfo.Name}");
                    return true;
                }
                LoggingService.Error("EnsureLoggedIn: 静默登录返回null");
            }
            catch (Exception ex)
            {
                LoggingService.Error($"EnsureLoggedIn: 静默登录失败: {ex.InnerException?.Message ?? ex.Message}");
            }
            return false;
        }

        private bool PopupLoginWindow()
        {
            LoggingService.Error("PopupLoginWindow: 准备弹出登录窗口");
            var windowManager = IoC.Resolve<IWindowManager>();
            // The settings file is read again here, and a missing file gives an empty LoginDto, so
            // the dialog still opens.
            LoginDto loginDto = System.IO.File.Exists(LoginData.LoginSettings)
                ? DataContractSerializerHelper.LoadDto<LoginDto>(LoginData.LoginSettings)
                : new LoginDto();
            var model = new LoginPopupViewModel()
            {
                Model = IoC.Resolve<LoginInfo>().Load(new LoginData(loginDto))
            };
            LoggingService.Error("InternationalCommand===>PopupLoginWindow");
            // ShowDialog returns a nullable bool; GetValueOrDefault maps null to false, so only an
            // explicit true lets Run go on to the AI token step.
            var result = windowManager.ShowDialog(model, null, WindowManagerSettings.DefaultShowDialogSettings).GetValueOrDefault();
            LoggingService.Error($"PopupLoginWindow: 登录窗口关闭, result={result}, HasLoggedIn={AccountInformation.HasLoggedIn}");
            return result;
        }





        /// <summary>
        /// The translation dialog works only on copies in the temporary folder; the project itself
        /// is changed only after the dialog returns true.
        /// </summary>
        private void PopupTranslationWindow()
        {
            string[] fileControlArr = new string[1];
            string textLibConfigFilePath = "";
            string basicFolderPath = "";
            string commonFolderPath = "";
            string rightDownLimitFolderPath = "";
            string textLibConfigPath = "";

            DirectoryName projectPath = HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;

            // The wait dialog covers only copying and loading; it is disposed at the end of this
            // block, before the translation dialog is shown.
            using (var wait = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:Torvoto_AI_Getting.text.information.please.wait}"), false, false))
            {
                // Any files left in this folder from an earlier run are removed before the new
                // copies are made.
                tempFilePath = Path.Combine(projectPath, "aiTransInter_temp");
                CleanupTempFiles();
                Directory.CreateDirectory(tempFilePath);

                //拷贝基本界面
                basicFolderPath = Path.Combine(projectPath, @"HMI\Frame\Basic");
                CopyDirectory(basicFolderPath, Path.Combine(tempFilePath, @"HMI\Frame\Basic"));

                //拷贝公共界面
                commonFolderPath = Path.Combine(projectPath, @"HMI\Frame\Common");
                CopyDirectory(commonFolderPath, Path.Combine(tempFilePath, @"HMI\Frame\Common"));

                //拷贝右侧下拉窗口
                rightDownLimitFolderPath = Path.Combine(projectPath, @"HMI\Frame\RightDown");
                CopyDirectory(rightDownLimitFolderPath, Path.Combine(tempFilePath, @"HMI\Frame\RightDown"));

                //拷贝文本库
                textLibConfigPath = Path.Combine(projectPath, @"Global\TextLibConfigInfo.cfg");
                // With global set, CopyDirectory treats the source as a single file and copies it
                // into the Global folder under its own name; a missing file leaves only an empty
                // folder.
                CopyDirectory(textLibConfigPath, Path.Combine(tempFilePath, @"Global") , true, true );

                //拷贝文本库
                string dbFilePath = Path.Combine(projectPath, @"HMI\System\fs2.s3db");
                CopyDirectory(dbFilePath, Path.Combine(tempFilePath, @"HMI\System"), true, true);

                hmiWindowModels = new List<IHmiWindowModel>();
                //拷贝界面上的文件
                fileControlArr = Directory.GetFiles(Path.Combine(tempFilePath, @"HMI\Frame"), "*.*", SearchOption.AllDirectories);
                foreach (var item in fileControlArr)
                {
                    // Every file under the copied frame folders is loaded with ConversionLoad,
                    // whatever its extension and however deep its subfolder.
                    var hmiWindowModel = HmiWindowModel.ConversionLoad(FileName.Create(item));
                    hmiWindowModels.Add(hmiWindowModel); //添加一份临时文件中的数据，用于获取使用到的文字
                }

                //报警和事件
                dataAlarm = AlarmAndEventInfoDAL.GetListByGroupIdSpecifyPath(0, Path.Combine(tempFilePath, @"HMI\System\fs2.s3db"));


                textLibConfigFilePath = Path.Combine(tempFilePath, @"Global\TextLibConfigInfo.cfg");


            }
            // Everything passed in refers to the temporary folder: the root path, the window
            // models loaded from it, the alarm rows from its database copy, that database path,
            // its frame file list and its cfg path.
            var internationalConfigViewModel = new FenviDor.HMI.InternationalConfigViewModel(tempFilePath, hmiWindowModels, dataAlarm, textLibConfigInfo, Path.Combine(tempFilePath, @"HMI\System\fs2.s3db"), fileControlArr, textLibConfigFilePath);

            var result = Caliburn.Micro.IoC.Get<IWindowManager>().ShowDialog(internationalConfigViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            // A null or false result, meaning the dialog was closed or cancelled, takes the else
            // branch, which deletes the temporary folder.
            if (result == true)
            {
                //先执行保存，后复制文件

                using (var wait = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:Torvoto_AI_Getting.text.Applying.Apply.please.wait}"), false, false))
                {
                    LoggingService.Error("先执行保存，后复制文件===>");

                    // Captured before the project is closed below, so the reopen does not depend
                    // on CurrentProject afterwards.
                    string projectPathFull = FsProjectService.CurrentProject.FileName;

                    FsProjectService.SaveCurrentProject();

                    // CopyDirectory overwrites files of the same name but deletes nothing, so a
                    // project file that has no counterpart in the copy stays as it was.
                    LoggingService.Error("复制基本窗口===>");
                    //拷贝基本界面
                    CopyDirectory(Path.Combine(tempFilePath, @"HMI\Frame\Basic"), basicFolderPath);

                    LoggingService.Error("复制公共窗口===>");
                    //拷贝公共界面
                    CopyDirectory(Path.Combine(tempFilePath, @"HMI\Frame\Common"), commonFolderPath);

                    LoggingService.Error("复制右侧下拉窗口===>");
                    //拷贝右侧下拉窗口   
                    CopyDirectory(Path.Combine(tempFilePath, @"HMI\Frame\RightDown"), rightDownLimitFolderPath);

                    LoggingService.Error("复制文本库===>");
                    //拷贝文本库的cfg文件
                    string configFilePath = Path.Combine(tempFilePath, @"Global\TextLibConfigInfo.cfg");
                    // The cfg file is copied back only when both the temporary copy and the
                    // project's own file exist.
                    if (System.IO.File.Exists(configFilePath))
                    {
                        string targetConfigPath = Path.Combine(projectPath, @"Global\TextLibConfigInfo.cfg");
                        if (System.IO.File.Exists(targetConfigPath))
                        {
                            System.IO.File.Copy(configFilePath, targetConfigPath, true);
                        }
                    }

                    LoggingService.Error("复制文本库===>");
                    // 直接复制整个文件
                    string sourceDbFile = Path.Combine(tempFilePath, @"HMI\System\fs2.s3db");
                    if (System.IO.File.Exists(sourceDbFile))
                    {
                        string targetDbFile = Path.Combine(projectPath, @"HMI\System\fs2.s3db");
                        // The database also needs both files; CopyTableToDatabase runs first, with
                        // the project file as target and the copy as source, its failure is only
                        // logged, and the copy then replaces the project file whole.
                        if (System.IO.File.Exists(targetDbFile))
                        {
                            // 执行数据库表复制
                            try
                            {
                                InternationalDAL.CopyTableToDatabase(targetDbFile, sourceDbFile);
                            }
                            catch (Exception copyEx)
                            {
                                LoggingService.Error("Copy InternationalInfoTableName failed: " + copyEx.Message);
                            }

                            // 覆盖原文件
                            System.IO.File.Copy(sourceDbFile, targetDbFile, true);
                        }
                    }

                    Thread.Sleep(500);
                    if (Directory.Exists(tempFilePath))
                    {
                        Directory.Delete(tempFilePath, true);
                    }

                    //关闭解决方案，然后再打开
                    FsProjectService.CloseCurrentProject(true);

                    // The project is reopened from the path captured before saving, so it loads
                    // the files that were just copied back.
                    Thread.Sleep(1000);

                    FsProjectService.OpenProjectWithPath(projectPathFull);
                }
            }
            else
            {
                //如果相应为取消，这删除临时文件
                if (Directory.Exists(tempFilePath))
                {
                    // On this path nothing has been copied back, so the project stays as it was.
                    Directory.Delete(tempFilePath, true);
                }
            }
        }

        /// <summary>
        /// 拷贝文件夹
        /// </summary>
        /// <param name="sourceDir">原文件夹</param>
        /// <param name="targetDir">目标文件夹</param>
        /// <param name="copySubDirs">是否拷贝子文件夹</param>
        /// <param name="global">全局文件</param>
        public void CopyDirectory(string sourceDir, string targetDir, bool copySubDirs = true, bool global = false)
        {
            // 确保目标目录存在
            Directory.CreateDirectory(targetDir);

            // With global set, sourceDir is a file path; subfolders and copySubDirs play no part
            // in this branch, which returns whether or not the file existed.
            if (global)
            {
                // 如果传入的是文件路径，直接复制
                if (System.IO.File.Exists(sourceDir))
                {
                    string fileName = Path.GetFileName(sourceDir);
                    string targetPath = Path.Combine(targetDir, fileName);
                    System.IO.File.Copy(sourceDir, targetPath, true);
                }
                return;
            }

            DirectoryInfo dir = new DirectoryInfo(sourceDir);
            // A missing source folder is not an error: the target folder has already been created
            // and the call just returns.
            if (!dir.Exists)
            {
                return;
            }

            // The subfolder list is read before any file is copied; a source subfolder named Sub
            // is copied to targetDir\Sub.
            DirectoryInfo[] dirs = dir.GetDirectories();

            // 确保目标目录存在
            Directory.CreateDirectory(targetDir);

            // 复制文件
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string targetFilePath = Path.Combine(targetDir, file.Name);
                file.CopyTo(targetFilePath, true);
            }

            // 如果需要复制子目录
            if (copySubDirs)
            {
                foreach (DirectoryInfo subDir in dirs)
                {
                    string newDestinationDir = Path.Combine(targetDir, subDir.Name);
                    // The recursive call passes copySubDirs but not global, which defaults to
                    // false, so nested levels are always copied as folders.
                    CopyDirectory(subDir.FullName, newDestinationDir, copySubDirs);
                }
            }
        }

        /// <summary>
        /// 保存Api授权文件
        /// </summary>
        /// <param name="aIToken">AI授权信息</param>
        private void SaveAIToken(AITokenModel aIToken)
        {
            try
            {
                var dto = new AITokenModel();
                dto.AIToken = aIToken.AIToken;
                dto.ExpiresTime = aIToken.ExpiresTime;

                string filePath = AITokenPath;

                //删除原有的授权文件
                if (System.IO.File.Exists(filePath))
                {
                    // The old file is deleted before serializing; if anything after this point
                    // throws, the catch only logs it and no token file remains.
                    System.IO.File.Delete(filePath);
                }

                //序列化后保存到filePath
                using (var ms = new MemoryStream())
                {
                    // 创建 XmlSerializer
                    XmlSerializer serializer = new XmlSerializer(dto.GetType());

                    // 将对象序列化到 MemoryStream
                    serializer.Serialize(ms, dto);

                    // 将 MemoryStream 内容转换为 string
                    ms.Position = 0;
                    // The XML is serialized to memory, read back as text and parsed into an
                    // XmlDocument, which then writes the file; a parse or write error goes to the
                    // catch below.
                    using (StreamReader reader = new StreamReader(ms))
                    {
                        string serializedString = reader.ReadToEnd();

                        XmlDocument xmlDocument = new XmlDocument();
                        xmlDocument.LoadXml(serializedString);

                        xmlDocument.Save(filePath);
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
