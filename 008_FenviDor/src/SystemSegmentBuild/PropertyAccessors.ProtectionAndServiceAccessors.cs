/*
 * Fills the protection and instalment sections of a SysSeg during build, copies a public-key file
 * into the project's binary folders, and supplies a set of static accessors. The two Apply methods
 * read project settings through instance helpers, set bits in seg._flag2, call UpdateFeatureFlag
 * and build the section objects. ApplyInstalment calls CopyPublicKey once payment is enabled and
 * later uses GetServices and CreateVar to build the notice variable. Each static accessor takes
 * plain object arguments, casts them to a concrete type, and returns one property or the result of
 * one call, so a wrong argument type throws InvalidCastException.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using Newtonsoft.Json;
using Torvoto;
using Torvoto.Core;
using FenviDor;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Window;
using FenviDor.HMIWizard;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Payment;
using FenviDor.Project;
using AddressCompiler;
using BuildContexts;
using BuildServices;
using ConfigRules;
using DeviceHosting;
using LocationState;
using PreUseAccess;
using WindowLookups;

namespace SystemSegmentBuild
{
    internal partial class PropertyAccessors
    {
        //设置 HMI 识别码保护
        private void ApplyProjectProtection(SysSeg seg)
        {
            // Returns without changing seg when the HMI identification code is off, so neither the
            // flag bit nor _protection is set.
            if (!ReadIsUsingHmiCode(DataSource))
            {
                return;
            }

            // Feature flag 1 marks identification-code protection, matching the instalment path's
            // use of feature flag 2.
            UpdateFeatureFlag(1, true);
            BitHelper.SetBitOn(ref seg._flag2, 25);
            // A new ProjectProtection replaces any earlier one; bit 1 of its _flag marks the
            // identification code as present.
            seg._protection = new ProjectProtection();
            seg._protection._flag |= 1u;
            // The stored password is only the SHA-256 result of the configured code, cast to a
            // byte array, not the code itself.
            seg._protection._idCode = new EncryptSha256
            {
                _pswd = (byte[])EncryptWithSha256(ReadHmiCodePassword(DataSource))
            };
        }

        //收费参数处理
        private void ApplyInstalment(SysSeg seg)
        {
            // Bit 26 is set before any early return, so it stays on even when no Instalment
            // section is built below.
            BitHelper.SetBitOn(ref seg._flag2, 26);
            DataTable paymentTable = (DataTable)GetPaymentManage();

            // The current HMI info is fetched by name through AppService to read its runtime.
            HMIProjectInfo currentInfo = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo", new object[0]);
            // For the c200s runtime, compared case-insensitively, payment settings are skipped
            // entirely.
            if (EqualsWithComparison(ReadRuntime(GetHmiConfigModel(currentInfo)), "c200s", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // An empty payment table means no payment configuration, so seg._instalment is left
            // untouched.
            if (ReadCount(ReadRows(paymentTable)) <= 0)
            {
                return;
            }

            // Only the first row is read; its PaymentInfoDetail column holds the payment settings
            // as JSON.
            PaymentDto payment = JsonConvert.DeserializeObject<PaymentDto>(GetColumnValue(GetRowAt(ReadRows(paymentTable), 0), "PaymentInfoDetail").ToString());
            if (!ReadIsEnablePayment(payment))
            {
                return;
            }

            // The feature flag and key copy happen only when payment is enabled, and before the
            // section is filled.
            UpdateFeatureFlag(2, true);
            CopyPublicKey();

            seg._instalment = new Instalment();
            WriteProducerCode(seg._instalment, ReadManufacturerCode(payment));
            WriteTooltip(seg._instalment, ReadReminderInformation(payment));

            // Only year, month and day go into the five-element deadline; elements 3 and 4 stay
            // zero. Each value fits a ushort because DateTime years do not exceed 9999.
            DateTime expiration = ToDateTime(ReadExpirationTime(payment));
            seg._instalment._firstDeadline = new ushort[5];
            seg._instalment._firstDeadline[0] = (ushort)expiration.Year;
            seg._instalment._firstDeadline[1] = (ushort)expiration.Month;
            seg._instalment._firstDeadline[2] = (ushort)expiration.Day;

            // The _flag bits are independent: 1 startup tips, 2 allowed closing, 4 system protect
            // time, 8 startup notice. With tips and protect time on but the others off, _flag ends
            // as 1 | 4 = 5.
            if (ReadIsStartUpTips(payment))
            {
                seg._instalment._flag |= 1u;
                // Reminder days and interval are set only with the tips bit; otherwise they keep
                // the Instalment's initial values.
                seg._instalment._reminder = ObjectToUInt16(payment.TipsDays);
                seg._instalment._interval = ObjectToUInt16(payment.TipsInterval);
            }

            if (ReadIsAllowedClosed(payment))
            {
                seg._instalment._flag |= 2u;
            }

            if (ReadIsSystemProtectTime(payment))
            {
                seg._instalment._flag |= 4u;
                seg._instalment._maxTimespan = ObjectToUInt16(payment.ModifySpan);
            }

            // Without the startup notice, _notify is not set and the method ends here.
            if (!ReadIsStartUpNotice(payment))
            {
                return;
            }

            seg._instalment._flag |= 8u;
            // The notice register address is turned into an AddressInfo, then compiled with the
            // build context's services into the Var that _notify holds.
            AddressInfo noticeAddress = (AddressInfo)FetchAddressInfoChild(ReadNoticeRegisterAddress(payment));
            object services = GetServices(Owner);
            seg._instalment._notify = (Var)CreateVar(noticeAddress, GetSettingsValue(services), GetSecondaryValue(services), GetVvgValue(services), GetOtValue(services), GetEeValue(services));
        }

        //拷贝公钥
        private void CopyPublicKey()
        {
            // Any failure is logged and swallowed, so a missing or locked key file does not stop
            // the build.
            try
            {
                string baseDir = (string)ReadBaseDirectory(GetCurrentDomain());
                string projectDir = (string)ToPathString(ReadContextValue(Owner));
                string sourceFile = (string)CombinePath(baseDir, "publickey_hmi");
                string binFile = (string)CombinePathOfThree(projectDir, "Bin", "publickey_hmi");

                // Copies only when the source exists and the target is missing, so an existing Bin
                // copy is never overwritten.
                if (FileExists(sourceFile) && !FileExists(binFile))
                {
                    CopyFile(sourceFile, binFile);
                }

                // The Subbin copy happens only for a compatible-model project with build mode 0
                // whose Subbin folder already exists; the folder is not created here.
                if (FsProjectService.IsProjectCompatibleModel
                    && FsProjectService.ProjectBuildModeId == 0
                    && DirectoryExists(CombinePath(projectDir, "Subbin")))
                {
                    string subBinFile = (string)CombinePathOfThree(projectDir, "Subbin", "publickey_hmi");
                    if (FileExists(sourceFile) && !FileExists(subBinFile))
                    {
                        CopyFile(sourceFile, subBinFile);
                    }
                }
            }
            catch (Exception ex)
            {
                // The message and the full exception text are joined into one log entry.
                LogError(ConcatStrings("Copy publickey_hmi Failed", ex.ToString()));
            }
        }

        /// <summary>
        /// Returns the services object of an IBuildContext; ApplyInstalment passes the result to
        /// the HmiServiceContainer accessors below.
        /// </summary>
        internal static object GetServices(object context)
        {
            return ((IBuildContext)context).Services;
        }

        internal static object GetSourceTarget(object container)
        {
            return ((HmiServiceContainer)container).ConfigurationStore();
        }

        internal static object GetGlobal(object rules)
        {
            return ((IConfigRules)rules).Global;
        }

        internal static object GetWrHost(object rules)
        {
            return ((IConfigRules)rules).ExtendedPropertyConfig;
        }

        internal static object GetSecondaryValue(object container)
        {
            return ((HmiServiceContainer)container).HmiProjectService();
        }

        internal static object GetModel(object service)
        {
            return ((IDeviceModelService)service).Model;
        }

        internal static object GetDisplayFlag(object rules)
        {
            return ((IConfigRules)rules).UserPermissionConfig;
        }

        /// <summary>
        /// Parses through the given IStringParser instance, unlike ParseTemplate, which uses the
        /// static ICSharpCode.Core StringParser.
        /// </summary>
        internal static object ParseString(object parser, object text)
        {
            return ((Torvoto.Services.IStringParser)parser).Parse((string)text);
        }

        /// <summary>
        /// Formats with a single argument, so the format string may only refer to placeholder {0}.
        /// </summary>
        internal static object FormatString(object format, object arg)
        {
            return string.Format((string)format, arg);
        }

        internal static void WriteLog(object context, object message)
        {
            ((IBuildContext)context).ReportMessage((string)message);
        }

        internal static object GetHflsValue(object container)
        {
            return ((HmiServiceContainer)container).WindowManager();
        }

        /// <summary>
        /// The build id comes from the lookup keyed by both window type and window id.
        /// </summary>
        internal static uint LookupWindowBuildId(object lookup, WindowType windowType, int windowId)
        {
            return ((IWindowLookup)lookup).GetWindowBuildId(windowType, windowId);
        }

        internal static object ParseTemplate(object text)
        {
            return ICSharpCode.Core.StringParser.Parse((string)text);
        }

        internal static bool IsTrialFunction(object model)
        {
            return ((ExtendedPropertyModel)model).IsTrialFun;
        }

        internal static object GetSettingsValue(object container)
        {
            return ((HmiServiceContainer)container).RegisterTableService();
        }

        internal static object GetVvgValue(object container)
        {
            return ((HmiServiceContainer)container).AddressLabelService();
        }

        internal static object GetOtValue(object container)
        {
            return ((HmiServiceContainer)container).DeviceTagLibraryService();
        }

        internal static object GetEeValue(object container)
        {
            return ((HmiServiceContainer)container).SessionCache();
        }

        /// <summary>
        /// Passes all seven arguments unchanged to PreUseMapper.BuildPreUse; their order must match
        /// that method's parameters.
        /// </summary>
        internal static object CallServiceMethod(object a, object b, object c, object d, object e, object f, object g)
        {
            return PreUseMapper.BuildPreUse(a, b, c, d, e, f, g);
        }

        internal static void SetPreUse(object seg, object preUse)
        {
            ((SysSeg)seg).PreUse = (PreUse)preUse;
        }

        internal static int GetAdjustedColor(object model)
        {
            return ((HMIProjectModel)model).AdjustedColor;
        }

        internal static object GetBuildServiceInstance()
        {
            return BuildService.Instance;
        }

        /// <summary>
        /// Returns whatever the BuildService's UseBgrForCurrentModel reports for the current model.
        /// </summary>
        internal static bool HasPendingBuild(object service)
        {
            return ((BuildService)service).UseBgrForCurrentModel();
        }

        internal static bool IsGprsEnabled(object model)
        {
            return ((HMIProjectModel)model).IsGprs;
        }

        internal static object GetPrinterInfo(object model)
        {
            return ((HMIProjectModel)model).PrinterInfo;
        }

        internal static bool IsPrintUsed(object printer)
        {
            return ((PrinterModel)printer).IsUsePrint;
        }

        internal static bool IsFtpEnabled(object model)
        {
            return ((HMIProjectModel)model).IsFtp;
        }

        /// <summary>
        /// Reads the FTP password already stored on the segment, while GetHmiFtpPassword reads the
        /// one in the project model.
        /// </summary>
        internal static object GetFtpPassword(object seg)
        {
            return ((SysSeg)seg)._ftpPswd;
        }

        internal static object GetHmiFtpPassword(object model)
        {
            return ((HMIProjectModel)model).FtpPassword;
        }

        /// <summary>
        /// An index outside 0 to length minus 1 throws IndexOutOfRangeException; GetStringLength
        /// gives the bound.
        /// </summary>
        internal static char GetCharAt(object text, int index)
        {
            return ((string)text)[index];
        }

        internal static int GetStringLength(object text)
        {
            return ((string)text).Length;
        }

        internal static object GetKeyboardInfo(object model)
        {
            return ((HMIProjectModel)model).KeyboardInfo;
        }

        internal static bool IsKeyboardUsed(object keyboard)
        {
            return ((KeyboardModel)keyboard).IsUseKeyBoard;
        }

        internal static bool IsKeyMappingUsed(object keyboard)
        {
            return ((KeyboardModel)keyboard).IsUseMapping;
        }

        internal static void SetKeyMap(object seg, object keyMap)
        {
            ((SysSeg)seg)._keyMap = (KeyMapTab)keyMap;
        }

        internal static bool IsDefaultScreenCapture(object model)
        {
            return ((ExtendedPropertyModel)model).IsDefaultScreenCapture;
        }

        internal static int GetFLink(object model)
        {
            return ((HMIProjectModel)model).FLink;
        }

        internal static void RegisterIdentityFrame(object frames, object frame)
        {
            ((LocationFrames)frames).IdentityLocationFrame = (IdentityLocationFrame)frame;
        }

        internal static object GetCommandOperationAddress(object model)
        {
            return ((UserPermissionConfigModel)model).CommandOperationAddress;
        }

        /// <summary>
        /// The five trailing arguments are passed in order; ApplyInstalment supplies the register
        /// table, project service, address label, tag library and session cache services.
        /// </summary>
        internal static object CreateVar(object address, object a, object b, object c, object d, object e)
        {
            return RegisterCompiler.BuildAddressValue(address, a, b, c, d, e);
        }

        internal static object GetXdgValue(object container)
        {
            return ((HmiServiceContainer)container).ShutdownService();
        }

        internal static void RegisterTabItemFrame(object frames, object frame)
        {
            ((LocationFrames)frames).TabItemLocationFrame = (TabItemLocationFrame)frame;
        }

        internal static int GetHmiId(object model)
        {
            return ((HMIProjectModel)model).ID;
        }

        internal static object GetCurrentHmiInfo()
        {
            return FsProjectService.GetCurrentHMIInfo();
        }

        internal static object GetHmiConfig(object info)
        {
            return ((HMIProjectInfo)info).HMIConfig;
        }

        /// <summary>
        /// Counts any ICollection, so the sub-CPU list must implement the non-generic interface.
        /// </summary>
        internal static int GetSubCpuCount(object subCpus)
        {
            return ((System.Collections.ICollection)subCpus).Count;
        }

        internal static int GetSubId(object subCpu)
        {
            return ((SubCPU)subCpu).SubID;
        }

        internal static object GetProductInformation()
        {
            return FenviDor.Services.Fs.ProductInformation.Current;
        }

        internal static bool IsOem(object product)
        {
            return ((IProductInformation)product).IsOem;
        }

        internal static object GetOemName(object product)
        {
            return ((IProductInformation)product).OemName;
        }

        /// <summary>
        /// Compares ordinally and case-sensitively; a null left argument throws
        /// NullReferenceException, while a null right argument just gives false.
        /// </summary>
        internal static bool StringEquals(object left, object right)
        {
            return ((string)left).Equals((string)right);
        }

        /// <summary>
        /// Uses the current culture; text that is not an integer throws FormatException, and a
        /// value beyond int range throws OverflowException.
        /// </summary>
        internal static int ParseInt(object text)
        {
            return int.Parse((string)text);
        }

        internal static bool IsMutualIncompatible(object product)
        {
            return ((IProductInformation)product).IsMutualIncompatible;
        }

        internal static bool IsClockDisabled(object model)
        {
            return ((GlobalConfigModel)model).DisableClock;
        }

        internal static bool IsCloseBacklitEnabled(object model)
        {
            return ((GlobalConfigModel)model).IsEnableCloseBacklitAndTurnDown;
        }

        internal static bool IsGifAlwaysReplay(object model)
        {
            // Reads the model's IsGifAlawysReplay property under its own spelling.
            return ((GlobalConfigModel)model).IsGifAlawysReplay;
        }

        internal static bool IsSaveMediumUsed(object model)
        {
            return ((ExtendedPropertyModel)model).IsUseSaveMedium;
        }
    }
}
