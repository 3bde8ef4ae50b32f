/*
 * Fills the system segment of an HMI build with code-protection and instalment-payment settings,
 * and provides many one-line static helpers that cast an untyped argument to a concrete model,
 * service container or string and return one member or call one method. ApplyProtectionSettings
 * and ApplyInstalmentSettings both write into the SysSeg they receive, turn on one bit of its
 * _flag2 and record a usage feature flag. The instalment path reads the first row of the payment
 * table as JSON and calls CopyPublicKeyToHmi before filling _instalment. It also builds the notice
 * variable from services reached through the build context, using the GetServices and container
 * getters defined here. Each static helper casts its object arguments directly, so an argument of
 * an unrelated type throws InvalidCastException.
 */
using System;
using System.Data;
using Torvoto.Core;
using FenviDor.HMIWizard;
using FenviDor.Build.Common.Structs;
using FenviDor.Payment;
using Newtonsoft.Json;
using FenviDor.Models.HMI;
using FenviDor.Project;


namespace CompiledAccessors
{
    internal partial class PropertyAccessors
    {
        /// <summary>
        /// Works only when the global config says the HMI code is in use; otherwise the segment is
        /// left as it was. When it is in use, it records usage feature 1 and sets bit 25 of _flag2.
        /// It then replaces any earlier _protection with a new ProjectProtection and stores, as its
        /// _idCode, the bytes EncryptWithSha256 returns for the configured HMI code password.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplyProtectionSettings(FenviDor.Build.Common.Structs.SysSeg sysSeg)
        {
            if (!ReadIsUsingHmiCode(GlobalConfig))
            {
                return;
            }

            UpdateUsageFeatureFlag(1, true);
            Torvoto.BitHelper.SetBitOn(ref sysSeg._flag2, 25);
            sysSeg._protection = new ProjectProtection();
            // (1 << 0) is 1, so this ORs in the lowest bit and keeps any bits the new
            // ProjectProtection already carries.
            sysSeg._protection._flag |= ((uint)(1 << 0));
            // The helper returns object; the cast to byte[] throws if it returns anything else.
            sysSeg._protection._idCode = new EncryptSha256{
            _pswd = (byte[])EncryptWithSha256(ReadHmiCodePassword(GlobalConfig))};
        }

        /// <summary>
        /// Bit 26 of _flag2 is set before any check, so it stays on even when the method returns
        /// early for a c200s runtime, an empty payment table or disabled payment. _instalment is
        /// created only after all three checks pass, and _notify is built only when the start-up
        /// notice is also on.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplyInstalmentSettings(SysSeg sysSeg)
        {
            Torvoto.BitHelper.SetBitOn(ref sysSeg._flag2, 26);

            //查找支付模块数据源
            DataTable paymentData = (DataTable)LoadPaymentManage();

            // The current project's info is fetched through AppService.Invoke under the name
            // GetCurrentHMIInfo with an empty argument array. Its runtime config is compared with
            // "c200s" ignoring case, so "C200S" also skips the instalment setup.
            if (TextEquals(ReadRuntimeConfig(GetHmiProjectConfig(AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo", new object[0]))), "c200s", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // A count of zero leaves _instalment unset; with more than one row only row 0 is used
            // below.
            if (ReadCollectionCount(ReadTableRows(paymentData)) <= 0)
            {
                return;
            }

            // The PaymentInfoDetail column of row 0 holds the payment settings as JSON. Calling
            // ToString on the field turns a DBNull value into an empty string before
            // deserialising.
            PaymentDto inspection = JsonConvert.DeserializeObject<PaymentDto>(ReadRowField(ReadRowAt(ReadTableRows(paymentData), 0), "PaymentInfoDetail").ToString());
            if (!ReadIsEnablePayment(inspection))
            {
                return;
            }

            // Feature flag 2 and the public key copy come before any instalment field is written.
            // CopyPublicKeyToHmi catches and logs its own exceptions, so a failed copy does not
            // stop this method.
            UpdateUsageFeatureFlag(2, true);
            CopyPublicKeyToHmi();
            sysSeg._instalment = new Instalment();
            WriteProducerCode(sysSeg._instalment, ReadManufacturerCode(inspection));
            WriteTooltip(sysSeg._instalment, ReadReminderInformation(inspection));

            // Only year, month and day are stored. Slots 3 and 4 of the five-element array stay 0
            // and the time of day is dropped, so year Y, month M, day D gives {Y, M, D, 0, 0}.
            DateTime expirationTime = ParseDateTime(ReadExpirationTime(inspection));
            sysSeg._instalment._firstDeadline = new ushort[5];
            sysSeg._instalment._firstDeadline[0] = (ushort)expirationTime.Year;
            sysSeg._instalment._firstDeadline[1] = (ushort)expirationTime.Month;
            sysSeg._instalment._firstDeadline[2] = (ushort)expirationTime.Day;

            // Bit 0 of _flag marks start-up tips. Only in that case are TipsDays and TipsInterval
            // converted and stored; otherwise _reminder and _interval are not written here.
            if (ReadIsStartUpTips(inspection))
            {
                sysSeg._instalment._flag |= (1 << 0);
                sysSeg._instalment._reminder = ConvertToUInt16(inspection.TipsDays);
                sysSeg._instalment._interval = ConvertToUInt16(inspection.TipsInterval);
            }

            // Bit 1 is set on its own, with no extra field.
            if (ReadIsAllowedClosed(inspection))
            {
                sysSeg._instalment._flag |= (1 << 1);
            }

            // Bit 2 comes with _maxTimespan taken from ModifySpan. With tips, closing and
            // protect-time all enabled, _flag is 1 | 2 | 4 = 7, and a start-up notice below adds 8
            // for 15.
            if (ReadIsSystemProtectTime(inspection))
            {
                sysSeg._instalment._flag |= (1 << 2);
                sysSeg._instalment._maxTimespan = ConvertToUInt16(inspection.ModifySpan);
            }

            // When the start-up notice is off, the method ends here and _notify stays unset.
            if (!ReadIsStartUpNotice(inspection))
            {
                return;
            }

            sysSeg._instalment._flag |= (1 << 3);
            // The notice register address is resolved to an AddressInfo and turned into a Var by
            // InvokeValueFactory. That call receives five services from the build context's
            // container, in this order: temp store, HMI project builder, address label service,
            // the PPgnCCAGGI result and the tag library updater. GetServices is called again for
            // each argument.
            AddressInfo address = (AddressInfo)FetchAddressInfoAsChild(ReadNoticeRegisterAddress(inspection));
            sysSeg._instalment._notify = (Var)InvokeValueFactory(
            address,
            GetSecondaryValue(GetServices(BuildContext)),
            GetBzValue(GetServices(BuildContext)),
            GetWlValue(GetServices(BuildContext)),
            GetPpValue(GetServices(BuildContext)),
            GetD2Value(GetServices(BuildContext)));
        }

        /// <summary>
        /// Copies the publickey_hmi file from the application's base directory into the project's
        /// Bin folder, and in one case also into Subbin. The project root is the build context's
        /// wrapped value converted to a path. Any exception thrown inside is caught and logged with
        /// its full text, so callers never see a failure from here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CopyPublicKeyToHmi()
        {
            try
            {
                string baseDirectory = (string)ReadBaseDirectory(GetCurrentAppDomain());
                string dir = (string)ToPathString(ReadWrappedValue(BuildContext));
                string publickeyXmlPath = (string)CombinePathPair(baseDirectory, "publickey_hmi");
                string copypublickeyPath = (string)CombinePathTriple(dir, "Bin", "publickey_hmi");
                // The copy happens only when the source exists and the target does not, so a key
                // file already in Bin is kept as is.
                if (FileExists(publickeyXmlPath) && !FileExists(copypublickeyPath))
                {
                    CopyFile(publickeyXmlPath, copypublickeyPath);
                }

                // The Subbin copy needs all three conditions: a compatible-model project, build
                // mode id 0 and an existing Subbin folder. If any one fails, the method stops
                // after the Bin copy.
                if (!FsProjectService.IsProjectCompatibleModel || FsProjectService.ProjectBuildModeId != 0 ||
                    !DirectoryExists(CombinePathPair(dir, "Subbin")))
                {
                    return;
                }

                // The source path is unchanged; only the destination moves to Subbin, with the
                // same no-overwrite rule.
                copypublickeyPath = (string)CombinePathTriple(dir, "Subbin", "publickey_hmi");
                if (FileExists(publickeyXmlPath) && !FileExists(copypublickeyPath))
                {
                    CopyFile(publickeyXmlPath, copypublickeyPath);
                }
            }
            catch (Exception err)
            {
                LogError(ConcatStrings("Copy publickey_hmi Failed", err.ToString()));
            }
        }

        /// <summary>
        /// Casts the argument to BuildContext and returns its Services. ApplyInstalmentSettings
        /// passes the result to the container getters below, which cast it to
        /// StudioServiceContainer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            return ((BuildContexts.BuildContext)context).Services;
        }

        /// <summary>
        /// Returns the result of the container's GetProjectSettings.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadModelId(object container)
        {
            return ((DeviceHosting.StudioServiceContainer)container).GetProjectSettings();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetGlobal(object holder)
        {
            return ((ModelHosting.ModelHolder)holder).Global;
        }

        /// <summary>
        /// Returns the holder's UpchvYT9vG member unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetUpchvValue(object holder)
        {
            return ((ModelHosting.ModelHolder)holder).UpchvYT9vG;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBzValue(object container)
        {
            return ((DeviceHosting.StudioServiceContainer)container).GetHmiProjectBuilder();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetModel(object holder)
        {
            return ((Rules2.IModelHolder)holder).Model;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLiVhValue(object holder)
        {
            return ((ModelHosting.ModelHolder)holder).liVh0XN0kC;
        }

        /// <summary>
        /// The text is cast to string before parsing, so a non-string argument throws
        /// InvalidCastException, while null reaches Parse as null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ParseWithStringParser(object parser, object text)
        {
            return ((Torvoto.Services.IStringParser)parser).Parse((string)text);
        }

        /// <summary>
        /// Uses the single-argument overload of string.Format, so the format may refer only to {0}.
        /// A higher index such as {1} throws FormatException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FormatString(object format, object argument)
        {
            return string.Format((string)format, argument);
        }

        /// <summary>
        /// Passes the name to the context's PG35tanVnQ method; nothing is returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RegisterServiceName(object context, object name)
        {
            ((BuildContexts.BuildContext)context).PG35tanVnQ((string)name);
        }

        /// <summary>
        /// Returns the window manager held by the container.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadV6Value(object container)
        {
            return ((DeviceHosting.StudioServiceContainer)container).GetWindowManager();
        }

        /// <summary>
        /// Looks up a window's build id in a WindowBuildRegistry by type and number. Only the
        /// registry is passed untyped.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint GetWindowBuildIdOf(object registry, FenviDor.Hmi.Window.WindowType windowType, int windowNumber)
        {
            return ((WindowLib.WindowBuildRegistry)registry).GetWindowBuildId(windowType, windowNumber);
        }

        /// <summary>
        /// Parses through the static ICSharpCode.Core StringParser, unlike ParseWithStringParser,
        /// which uses the parser it is given.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ParseCoreString(object text)
        {
            return ICSharpCode.Core.StringParser.Parse((string)text);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsTrialFunEnabled(object extendedProperty)
        {
            return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)extendedProperty).IsTrialFun;
        }

        /// <summary>
        /// This and the next three getters, together with GetBzValue, supply the service arguments
        /// for InvokeValueFactory in ApplyInstalmentSettings. This one returns the container's temp
        /// store.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSecondaryValue(object container)
        {
            return ((DeviceHosting.StudioServiceContainer)container).GetTempStore();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetWlValue(object container)
        {
            return ((DeviceHosting.StudioServiceContainer)container).GetAddressLabelService();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPpValue(object container)
        {
            // Returns the result of the container's PPgnCCAGGI method.
            return ((DeviceHosting.StudioServiceContainer)container).PPgnCCAGGI();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetD2Value(object container)
        {
            return ((DeviceHosting.StudioServiceContainer)container).GetTagLibraryUpdater();
        }

        /// <summary>
        /// Forwards all seven arguments unchanged and in order to ExtendedPropertyMapper.ToPreUse
        /// and returns its result as object, without a cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeValueCombiner(object first, object second, object third, object fourth, object fifth, object sixth, object seventh)
        {
            return ExtendedPropertyBridge.ExtendedPropertyMapper.ToPreUse(first, second, third, fourth, fifth, sixth, seventh);
        }

        /// <summary>
        /// Replaces the segment's PreUse; the cast throws if the value is not a PreUse.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetPreUse(object sysSeg, object preUse)
        {
            ((FenviDor.Build.Common.Structs.SysSeg)sysSeg).PreUse = (FenviDor.Build.Common.Structs.PreUse)preUse;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetAdjustedColor(object projectModel)
        {
            return ((FenviDor.Hmi.Models.Device.HMIProjectModel)projectModel).AdjustedColor;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBuildServiceInstance()
        {
            return FenviDor.Build.BuildService.Instance;
        }

        /// <summary>
        /// Returns what UseBgrForCurrentModel reports for the given build service instance.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsBuildServiceReady(object buildService)
        {
            return ((FenviDor.Build.BuildService)buildService).UseBgrForCurrentModel();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsGprsEnabled(object projectModel)
        {
            return ((FenviDor.Hmi.Models.Device.HMIProjectModel)projectModel).IsGprs;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPrinterInfo(object projectModel)
        {
            return ((FenviDor.Hmi.Models.Device.HMIProjectModel)projectModel).PrinterInfo;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsPrintUsed(object printer)
        {
            return ((FenviDor.Hmi.Models.Device.PrinterModel)printer).IsUsePrint;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsFtpEnabled(object projectModel)
        {
            return ((FenviDor.Hmi.Models.Device.HMIProjectModel)projectModel).IsFtp;
        }

        /// <summary>
        /// Reads the segment's stored _ftpPswd. GetFtpPassword below reads FtpPassword from the
        /// project model instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFtpPswd(object sysSeg)
        {
            return ((FenviDor.Build.Common.Structs.SysSeg)sysSeg)._ftpPswd;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFtpPassword(object projectModel)
        {
            return ((FenviDor.Hmi.Models.Device.HMIProjectModel)projectModel).FtpPassword;
        }

        /// <summary>
        /// Throws IndexOutOfRangeException for a negative index or one not below the length. For
        /// "abc", index 2 gives 'c' and index 3 throws, so callers check against GetStringLength
        /// first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static char GetCharAt(object text, int index)
        {
            return ((string)text)[index];
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetStringLength(object text)
        {
            return ((string)text).Length;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetKeyboardInfo(object projectModel)
        {
            return ((FenviDor.Hmi.Models.Device.HMIProjectModel)projectModel).KeyboardInfo;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsKeyboardUsed(object keyboard)
        {
            return ((FenviDor.Hmi.Models.Device.KeyboardModel)keyboard).IsUseKeyBoard;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsKeyMappingUsed(object keyboard)
        {
            return ((FenviDor.Hmi.Models.Device.KeyboardModel)keyboard).IsUseMapping;
        }

        /// <summary>
        /// Replaces the segment's key map with the given KeyMapTab; the cast throws for any other
        /// type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetKeyMap(object sysSeg, object keyMap)
        {
            ((FenviDor.Build.Common.Structs.SysSeg)sysSeg)._keyMap = (FenviDor.Build.Common.Structs.KeyMapTab)keyMap;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsDefaultScreenCaptureOn(object extendedProperty)
        {
            return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)extendedProperty).IsDefaultScreenCapture;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetFLink(object projectModel)
        {
            return ((FenviDor.Hmi.Models.Device.HMIProjectModel)projectModel).FLink;
        }

        /// <summary>
        /// Attaches an identity location frame to a located build exception through its Hid7ELL9gi
        /// method. AddTabItemLocation below does the same for tab item frames through F147ycQrkZ.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddIdentityLocation(object exception, object frame)
        {
            ((BuildErrors.LocatedBuildException)exception).Hid7ELL9gi((FenviDor.Locating.IdentityLocationFrame)frame);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCommandOperationAddress(object permissionConfig)
        {
            return ((FenviDor.Hmi.Models.UserPermissionConfigModel)permissionConfig).CommandOperationAddress;
        }

        /// <summary>
        /// Forwards an address and five services unchanged to RegisterAddressBuilder.lYUmE9O2fx.
        /// ApplyInstalmentSettings casts the result to Var for the notice register.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeValueFactory(object address, object first, object second, object third, object fourth, object fifth)
        {
            return VariableFactories.RegisterAddressBuilder.lYUmE9O2fx(address, first, second, third, fourth, fifth);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSvValue(object container)
        {
            // Returns the result of the container's SvEntnGY2i method.
            return ((DeviceHosting.StudioServiceContainer)container).SvEntnGY2i();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddTabItemLocation(object exception, object frame)
        {
            ((BuildErrors.LocatedBuildException)exception).F147ycQrkZ((FenviDor.Locating.TabItemLocationFrame)frame);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetHmiProjectId(object projectModel)
        {
            return ((FenviDor.Hmi.Models.Device.HMIProjectModel)projectModel).ID;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentHmiInfo()
        {
            return FenviDor.Project.FsProjectService.GetCurrentHMIInfo();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetHmiConfig(object projectInfo)
        {
            return ((FenviDor.HMIWizard.HMIProjectInfo)projectInfo).HMIConfig;
        }

        /// <summary>
        /// The argument must be a Collection&lt;SubCPU&gt;; any other collection type throws
        /// InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetSubCpuCount(object subCpus)
        {
            return ((System.Collections.ObjectModel.Collection<FenviDor.Models.HMI.SubCPU>)subCpus).Count;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetSubId(object subCpu)
        {
            return ((FenviDor.Models.HMI.SubCPU)subCpu).SubID;
        }

        /// <summary>
        /// Reads the static product information from FenviDor.Services.Fs; the three helpers after
        /// it read single flags or names from that object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetProductInformation()
        {
            return FenviDor.Services.Fs.ProductInformation;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsOemProduct(object productInformation)
        {
            return ((FenviDor.IProductInformation)productInformation).IsOem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetOemName(object productInformation)
        {
            return ((FenviDor.IProductInformation)productInformation).OemName;
        }

        /// <summary>
        /// Uses string's instance Equals, which compares ordinally and is case sensitive. A null
        /// text throws NullReferenceException, while a null other simply returns false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool StringEquals(object text, object other)
        {
            return ((string)text).Equals((string)other);
        }

        /// <summary>
        /// int.Parse uses the current culture and allows a sign and surrounding whitespace, so "
        /// -42 " gives -42. "4.2" throws FormatException, a value outside the int range throws
        /// OverflowException, and null throws ArgumentNullException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ParseInt(object text)
        {
            return int.Parse((string)text);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsMutualIncompatible(object productInformation)
        {
            return ((FenviDor.IProductInformation)productInformation).IsMutualIncompatible;
        }

        /// <summary>
        /// This and the next two helpers read single switches from the global config model.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsClockDisabled(object globalConfig)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).DisableClock;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsBacklightTurnDownEnabled(object globalConfig)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).IsEnableCloseBacklitAndTurnDown;
        }

        /// <summary>
        /// Reads the model property IsGifAlawysReplay under the name it has in the model.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsGifAlwaysReplay(object globalConfig)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)globalConfig).IsGifAlawysReplay;
        }

        /// <summary>
        /// Reads the save-medium switch from the extended property model, as IsTrialFunEnabled and
        /// IsDefaultScreenCaptureOn do for their switches.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsSaveMediumUsed(object extendedProperty)
        {
            return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)extendedProperty).IsUseSaveMedium;
        }
    }
}
