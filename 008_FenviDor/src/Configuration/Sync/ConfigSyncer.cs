/*
 * Builds a SegmentTypes.ConfigurationModel from a BuildContext by reading settings through the
 * context's services and writing them into the model's flag words, fixed-size char buffers and
 * sub-blocks. Build first stores the context and three settings objects derived from it in fields
 * (contextObject, dataSource, extendedProperty, description). The Apply, Build and Convert helpers
 * then read those fields instead of taking parameters, so the fields must be assigned before any
 * helper runs. Failures surface as BuildException: the watch-address step and email settings
 * report their own locations, and any other non-BuildException is replaced by one located at the
 * global configuration.
 */
namespace Configuration.Sync
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Torvoto;
    using Torvoto.Annotations;
    using Torvoto.Services;
    using FenviDor.Hmi.Configurations.Email;
    using FenviDor.Hmi.Models.Configurations.GlobalConfig;

    internal partial class ConfigSyncer
    {
        /// <summary>
        /// Assigned once by the constructor, which rejects null; Build uses it to resolve the
        /// resource text for its first log message.
        /// </summary>
        private readonly object stringParser;
        /// <summary>
        /// These four fields are overwritten by every Build call and are read by the helper
        /// methods, so a helper always sees the values from the most recent Build.
        /// </summary>
        private object contextObject;
        private object dataSource;
        private object extendedProperty;
        private object description;

        public ConfigSyncer([NotNull] IStringParser stringParser)
        {
            if (null == stringParser)
            {
                throw new ArgumentNullException("stringParser");
            }

            this.stringParser = stringParser;
        }

        [NotNull]
        public SegmentTypes.ConfigurationModel Build([NotNull] BuildContext buildContext)
        {
            if (null == buildContext)
            {
                throw new ArgumentNullException("buildContext");
            }

            // Stored before anything else because every helper below reads contextObject rather
            // than receiving the context.
            contextObject = buildContext;

            // dataSource and extendedProperty both come from this one holder; dataSource is later
            // cast to GlobalConfigModel, so GetPortSetting must return that type or the cast
            // throws.
            var configHolder = (ConfigHolder)GetTimeSetting(GetServices(contextObject));
            dataSource = GetPortSetting(configHolder);
            extendedProperty = GetPortName(configHolder);
            description = GetModel(GetDisplayModel(GetServices(contextObject)));

            // Logs a building message made from two resource strings resolved through the injected
            // parser.
            LogMessage(buildContext, FormatText(ParseValue(stringParser, "${res:Build_BuildingMessage}"), ParseValue(stringParser, "${res:FenviDor.HMI.HMIConfiguration.WindowTitle}")));

            SegmentTypes.ConfigurationModel model;

            // Every model step runs inside this try so that a failure anywhere is reported as a
            // BuildException, as mapped in the catch below.
            try
            {
                model = new SegmentTypes.ConfigurationModel();

                // Each Apply call fills its own part of the model from the stored fields; these
                // calls must stay after the field assignments above.
                ApplyOptionFlags(model);
                ApplyMaskFlags(model);
                ApplyEncodedName(model);
                ApplyStatusFlags(model);
                ApplyGlobalConfig(model);
                ApplyByteOrder(model);
                ApplyPortSettings(model);
                ApplyTpSettings(model);
                ApplyClockSource(model);
                ApplyFlags(model);

                // Written only when the setting has a value, otherwise the model keeps its
                // default; the ushort cast keeps the low 16 bits, so 70000 would be stored as
                // 4464.
                if (((GlobalConfigModel)dataSource).ScrollBarWidth.HasValue)
                {
                    model.ScrollBarWidth = (ushort)((GlobalConfigModel)dataSource).ScrollBarWidth.Value;
                }

                ApplyDisplayType(model);

                model.PublicWindowBuildId = GetPublicWindowBuildId(GetLayoutSetting(GetServices(contextObject)));
            
                LogMessage(contextObject, FormatText(ParseText("${res:Build_BuildingMessage}"), ParseText("${res:FenviDor.Project.HMISettingNodeName}")));
                ApplyLocalConnection(model);

                // A listener is registered only when IsTrial holds for extendedProperty; its
                // arguments are five settings fetched from the context's services.
                if (IsTrial(extendedProperty))
                {
                    RegisterListener(model, InvokeSixArgs(extendedProperty, GetBacklitSetting(GetServices(contextObject)), GetLayoutSetting(GetServices(contextObject)), GetDisplayModel(GetServices(contextObject)), GetCommandSetting(GetServices(contextObject)), GetOptionSetting(GetServices(buildContext))));
                }
            
                // The byte cast keeps only the low 8 bits of the device index, so 300 would become
                // 44.
                model.DeviceIndex = (byte)GetDeviceIndex(description);

                // The same HasFeatureSupport test also sets StorageFlags bit 1 in
                // ApplyHistorySaveTarget, so the two flags always agree.
                if (HasFeatureSupport(GetDisplayFeatures(GetDisplayModel(GetServices(contextObject)))))
                {
                    BitHelper.SetBitOn(ref model.FeatureFlags, 29);
                }

                if (IsLockEnabled(description))
                {
                    BitHelper.SetBitOn(ref model.FeatureFlags, 30);
                }

                // Serial port settings are written only when the port is enabled, together with
                // FeatureFlags bit 28.
                if (IsPortEnabled(GetSerialPort(description)))
                {
                    BitHelper.SetBitOn(ref model.FeatureFlags, 28);
                    ApplySerialPortSettings(model);
                }

                if (HasCustomText(description))
                {
                    BitHelper.SetBitOn(ref model.FeatureFlags, 27);

                    // Copies the text one char at a time into the model's buffer, so the buffer
                    // must be at least as long as the text; otherwise the index error is caught
                    // below and reported as a global BuildException.
                    for (var ei = 0; ei < GetLength(GetCustomText(description)); ei++)
                    {
                        ((char[])GetCustomTextBuffer(model))[ei] = GetCharAt(GetCustomText(description), ei);
                    }
                }

                // Both conditions must hold; the GroupFilter is set and bit 26 raised before
                // WriteKeyboardFrame runs.
                if (IsKeyboardEnabled(GetKeyboardSetting(description)) && HasKeyboardFrame(GetKeyboardSetting(description)))
                {
                    SetGroupFilter(model, new GroupFilter());
                
                    BitHelper.SetBitOn(ref model.FeatureFlags, 26);

                    WriteKeyboardFrame(model);
                }

                if (IsExtensionEnabled(extendedProperty))
                {
                    BitHelper.SetBitOn(ref model.OptionFlags, 3);
                }

                if (GetExtraMode(description) != 0)
                {
                    BitHelper.SetBitOn(ref model.OptionFlags, 7);
                }

                ApplyExtendedProperties(model);
                UpdateStatusFlags(model);

                // Any failure while filling watch-address entries becomes a BuildException located
                // at the watch-address table; the outer catch rethrows BuildException unchanged,
                // so that location survives.
                try
                {
                    FillWatchAddressEntries(model, buildContext);
                }
                catch
                {
                    var ex = new BuildException();
                    SetRootLocation(ex, FenviDor.Hmi.Locating.RootLocationTable.WatchAddressTable);
                    throw ex;
                }

                ApplyServerAddress(model);
                ApplyPictureSettings(model, buildContext);
                BuildEmailSettings(model, buildContext);
                ApplyHistorySaveTarget(model);
            }
            catch (Exception ex)
            {
                // A BuildException already carries its location and passes through unchanged; any
                // other exception is replaced by one located at Global under Configurations.
                if (ex is BuildException)
                    throw;

                var ex2 = new BuildException();
                SetConfigurationLocation(ex2, FenviDor.Hmi.Models.Configurations.HmiConfigurationLocationTable.Global);
                SetRootLocation(ex2, FenviDor.Hmi.Locating.RootLocationTable.Configurations);
                throw ex2;
            }

            return model;
        }

        /// <summary>
        /// Sets StorageFlags bits 0 to 5, each from one save setting; bit 4 additionally creates
        /// the StatusBlock and encodes the history save target in it.
        /// </summary>
        private void ApplyHistorySaveTarget(SegmentTypes.ConfigurationModel model)
        {
            if (IsDataSaveEnabled(dataSource))
            {
                BitHelper.SetBitOn(ref model.StorageFlags, 0);
            }

            if (HasFeatureSupport(GetDisplayFeatures(GetDisplayModel(GetServices(contextObject)))))
            {
                BitHelper.SetBitOn(ref model.StorageFlags, 1);
            }

            if (IsAlarmSaveEnabled(dataSource))
            {
                BitHelper.SetBitOn(ref model.StorageFlags, 2);
            }

            if (IsRecipeSaveEnabled(dataSource))
            {
                BitHelper.SetBitOn(ref model.StorageFlags, 3);
            }

            if (IsHistorySaveEnabled(extendedProperty))
            {
                BitHelper.SetBitOn(ref model.StorageFlags, 4);

                // The StatusBlock is created only on this path; when history saving is off,
                // model.Status keeps whatever value it already had.
                model.Status = new StatusBlock();
                BitHelper.SetBitOn(ref ((StatusBlock)model.Status).Flags, 0);

                var saveTarget = GetHistorySaveTarget(extendedProperty);
                // Each target writes a fixed code into the status flags through SetBits: SDMemory
                // 0, MemoryBlock 1, ClientMemory 2, CfCard 3, FlashMemory 4. A target not listed
                // leaves only bit 0 set.
                switch (saveTarget)
                {
                    case FenviDor.Hmi.HistoryDataSaveTarget.MemoryBlock:
                        BitHelper.SetBits(ref ((StatusBlock)model.Status).Flags, 1, 3, 1);
                        break;
                    case FenviDor.Hmi.HistoryDataSaveTarget.SDMemory:
                        BitHelper.SetBits(ref ((StatusBlock)model.Status).Flags, 1, 3, 0);
                        break;
                    case FenviDor.Hmi.HistoryDataSaveTarget.ClientMemory:
                        BitHelper.SetBits(ref ((StatusBlock)model.Status).Flags, 1, 3, 2);
                        break;
                    case FenviDor.Hmi.HistoryDataSaveTarget.CfCard:
                        BitHelper.SetBits(ref ((StatusBlock)model.Status).Flags, 1, 3, 3);
                        break;
                    case FenviDor.Hmi.HistoryDataSaveTarget.FlashMemory:
                        BitHelper.SetBits(ref ((StatusBlock)model.Status).Flags, 1, 3, 4);
                        break;
                }
            }

            if (IsLogSaveEnabled(dataSource))
            {
                BitHelper.SetBitOn(ref model.StorageFlags, 5);
            }
        }

        /// <summary>
        /// When email is disabled, EmailSettings is set to null and OptionFlags bit 4 stays clear.
        /// Any exception, including a failed cast, is reported as a BuildException located at the
        /// email configuration.
        /// </summary>
        private void BuildEmailSettings(SegmentTypes.ConfigurationModel model, BuildContext buildContext)
        {
            try
            {
                var settings = (EmailSettingsModel)model.EmailSettings;

                var emailConfig = (FenviDor.Hmi.Configurations.Email.IEmailConfigModel)GetEmailConfig(GetEmailService(GetServices(buildContext)));

                if (!IsEmailEnabled(emailConfig))
                {
                    model.EmailSettings = null;
                    return;
                }

                BitHelper.SetBitOn(ref model.OptionFlags, 4);

                if (RequiresAuthentication(emailConfig))
                {
                    // Bit 0 marks that authentication is required; the verification type is then
                    // written with SetBits at position 8, Ssl as 1 and Tls as 2, and any other
                    // type leaves those bits unchanged.
                    BitHelper.SetBitOn(ref settings.Flags, 0);

                    switch (GetVerificationType(emailConfig))
                    {
                        case ServerVerificationType.Ssl:
                            BitHelper.SetBits(ref settings.Flags, 8, 2, 1);
                            break;
                        case ServerVerificationType.Tls:
                            BitHelper.SetBits(ref settings.Flags, 8, 2, 2);
                            break;
                    }
                }

                // Like the other copy loops below, this needs the target char buffer to be at
                // least as long as the source text.
                for (var ei = 0; ei < GetLength(GetSenderAddress(emailConfig)); ei++)
                {
                    ((char[])settings.SenderAddress)[ei] = GetCharAt(GetSenderAddress(emailConfig), ei);
                }

                settings.ServerPort = GetServerPort(emailConfig);

                for (var ei = 0; ei < GetLength(GetServerName(emailConfig)); ei++)
                {
                    ((char[])settings.ServerName)[ei] = GetCharAt(GetServerName(emailConfig), ei);
                }

                for (var ei = 0; ei < GetLength(GetUserName(emailConfig)); ei++)
                {
                    ((char[])settings.UserName)[ei] = GetCharAt(GetUserName(emailConfig), ei);
                }

                // Each encoded byte is widened to one char, so the buffer holds one entry per byte
                // rather than per character; a character that encodes to two bytes takes two
                // slots.
                var passwordBytes = (byte[])GetBytes(GetEncoding(), GetPassword(emailConfig));
                for (var ei = 0; ei < passwordBytes.Length; ei++)
                {
                    ((char[])settings.Password)[ei] = (char)passwordBytes[ei];
                }

                for (var ei = 0; ei < GetLength(GetSenderName(emailConfig)); ei++)
                {
                    ((char[])settings.SenderName)[ei] = GetCharAt(GetSenderName(emailConfig), ei);
                }

                // Trigger and status addresses are built only when UseTriggerAddress holds;
                // otherwise both keep their defaults.
                if (UseTriggerAddress(emailConfig))
                {
                    settings.TriggerAddress = BuildAddress(GetTriggerAddress(emailConfig), GetBacklitSetting(GetServices(contextObject)), GetDisplayModel(GetServices(contextObject)), GetCommandSetting(GetServices(contextObject)), GetOptionSetting(GetServices(contextObject)));
                    settings.StatusAddress = BuildAddress(GetStatusAddress(emailConfig), GetBacklitSetting(GetServices(contextObject)), GetDisplayModel(GetServices(contextObject)), GetCommandSetting(GetServices(contextObject)), GetOptionSetting(GetServices(contextObject)));
                }

                settings.Receivers = ConvertReceivers(emailConfig.ReceiverItems);
            }
            catch (Exception)
            {
                var ex2 = new BuildException();
                SetConfigurationLocation(ex2, FenviDor.Hmi.Models.Configurations.HmiConfigurationLocationTable.Email);
                SetRootLocation(ex2, FenviDor.Hmi.Locating.RootLocationTable.Configurations);

                throw ex2;
            }
        }

        /// <summary>
        /// Receivers with a group id above 64 are dropped. Ids 1 to 32 set bit id-1 of mask word 0
        /// and ids 33 to 64 set bit id-33 of word 1; for example, id 40 sets bit 7 of word 1.
        /// </summary>
        private ReceiverList ConvertReceivers(IEnumerable<IReceiverItemModel> models)
        {
            var ts = new ReceiverList();
            
            var ls = models.Where(x => x.GroupSerialId <= 64);
            foreach(var x in ls)
            {
                var n = new ReceiverEntry();
                if(x.GroupSerialId <= 32)
                {
                    BitHelper.SetBitOn(ref ((uint[])n.GroupMask)[0], x.GroupSerialId - 1);
                }
                else
                {
                    BitHelper.SetBitOn(ref ((uint[])n.GroupMask)[1], x.GroupSerialId - 33);
                }
                // The mail text is copied char by char, so each entry's Mail buffer must be at
                // least as long as the address.
                for(var i = 0; i < x.ReceiverMail.Length; i++)
                {
                    ((char[])n.Mail)[i] = x.ReceiverMail[i];
                }
                ts.GetItems().Add(n);
            }

            return ts;
        }

        /// <summary>
        /// When a server address is configured, OptionFlags bit 0 is raised and the address text is
        /// parsed as hexadecimal into the model's ServerAddress.
        /// </summary>
        private void ApplyServerAddress(SegmentTypes.ConfigurationModel model)
        {
            if(HasServerAddress(description))
            {
                BitHelper.SetBitOn(ref model.OptionFlags, 0);
                model.ServerAddress = HexStringToUInt((string)GetAddressText(GetServerSetting(description)));
            }
        }
    }
}
