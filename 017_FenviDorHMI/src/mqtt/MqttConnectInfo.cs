/*
 * Holds the settings for one MQTT connection as a CSLA business object: broker address and port,
 * client id, keep-alive, topic, credentials, certificate and key paths, and the id of the selected
 * device. Load copies a MqttConnectData record into the registered properties with rule checks
 * bypassed, so no rules run while the values are copied. AddBusinessRules ties each optional field
 * to its enabling flag through Dependency rules, so flipping a flag reruns the check on the field
 * it governs. The nested rule classes report an error only while that flag is on and the field is
 * blank or names a missing file. CheckRules reruns the checks whose outcome depends on the file
 * system or the current project rather than on the object's own values.
 */
using System;
using System.IO;
using System.Linq;
using Csla;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Models.Mqtt;
using FenviDor.HMIWizard;
using FenviDor.Model;
using FenviDor.Project;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.mqtt
{
    /// <summary>
    /// The second generic argument is the record type that Load reads from; each value below is a
    /// CSLA managed property read and written through its PropertyInfo field.
    /// </summary>
    public class MqttConnectInfo : DataModelBase<MqttConnectInfo, MqttConnectData>
    {
        /// <summary>
        /// Required by a rule in AddBusinessRules, so an empty client id leaves the object invalid.
        /// </summary>
        public static readonly PropertyInfo<string> ClientIdProperty =
            RegisterProperty<string>(c => c.ClientId);

        public string ClientId
        {
            get => GetProperty(ClientIdProperty);
            set => SetProperty(ClientIdProperty, value);
        }

        public static readonly PropertyInfo<string> CloudNameProperty =
            RegisterProperty<string>(c => c.CloudName);

        public string CloudName
        {
            get => GetProperty(CloudNameProperty);
            set => SetProperty(CloudNameProperty, value);
        }

        public static readonly PropertyInfo<int> KeepAliveProperty =
            RegisterProperty<int>(c => c.KeepAlive);

        public int KeepAlive
        {
            get => GetProperty(KeepAliveProperty);
            set => SetProperty(KeepAliveProperty, value);
        }

        /// <summary>
        /// Required by a rule in AddBusinessRules; ServerPort has no rule of its own.
        /// </summary>
        public static readonly PropertyInfo<string> ServerUrlProperty =
            RegisterProperty<string>(c => c.ServerUrl);

        public string ServerUrl
        {
            get => GetProperty(ServerUrlProperty);
            set => SetProperty(ServerUrlProperty, value);
        }

        public static readonly PropertyInfo<int> ServerPortProperty =
            RegisterProperty<int>(c => c.ServerPort);

        public int ServerPort
        {
            get => GetProperty(ServerPortProperty);
            set => SetProperty(ServerPortProperty, value);
        }

        public static readonly PropertyInfo<StoreType> StoreTypeProperty =
            RegisterProperty<StoreType>(c => c.StoreType);

        public StoreType StoreType
        {
            get => GetProperty(StoreTypeProperty);
            set => SetProperty(StoreTypeProperty, value);
        }

        public static readonly PropertyInfo<bool> CanTopicProperty =
            RegisterProperty<bool>(c => c.CanTopic);

        public bool CanTopic
        {
            get => GetProperty(CanTopicProperty);
            set => SetProperty(CanTopicProperty, value);
        }


        /// <summary>
        /// Checked by TopicRule only while CanTopic is true; otherwise any value, blank included,
        /// passes.
        /// </summary>
        public static readonly PropertyInfo<string> TopicStrProperty =
            RegisterProperty<string>(c => c.TopicStr);

        public string TopicStr
        {
            get => GetProperty(TopicStrProperty);
            set => SetProperty(TopicStrProperty, value);
        }

        public static readonly PropertyInfo<bool> CanAuthenProperty =
            RegisterProperty<bool>(c => c.CanAuthen);

        public bool CanAuthen
        {
            get => GetProperty(CanAuthenProperty);
            set => SetProperty(CanAuthenProperty, value);
        }

        /// <summary>
        /// UserName and Password are checked only while CanAuthen is true, and a Dependency rule
        /// reruns both checks whenever CanAuthen changes.
        /// </summary>
        public static readonly PropertyInfo<string> UserNameProperty =
            RegisterProperty<string>(c => c.UserName);

        public string UserName
        {
            get => GetProperty(UserNameProperty);
            set => SetProperty(UserNameProperty, value);
        }

        public static readonly PropertyInfo<string> PasswordProperty =
            RegisterProperty<string>(c => c.Password);

        public string Password
        {
            get => GetProperty(PasswordProperty);
            set => SetProperty(PasswordProperty, value);
        }

        public static readonly PropertyInfo<bool> UseClientCertProperty =
            RegisterProperty<bool>(c => c.UseClientCert);

        public bool UseClientCert
        {
            get => GetProperty(UseClientCertProperty);
            set => SetProperty(UseClientCertProperty, value);
        }

        /// <summary>
        /// Each path below is loaded and validated only while its matching Use flag is true.
        /// </summary>
        public static readonly PropertyInfo<string> ClientCertPathProperty =
            RegisterProperty<string>(c => c.ClientCertPath);

        public string ClientCertPath
        {
            get => GetProperty(ClientCertPathProperty);
            set => SetProperty(ClientCertPathProperty, value);
        }

        public static readonly PropertyInfo<bool> UseClientPrivatePemProperty =
            RegisterProperty<bool>(c => c.UseClientPrivatePem);

        public bool UseClientPrivatePem
        {
            get => GetProperty(UseClientPrivatePemProperty);
            set => SetProperty(UseClientPrivatePemProperty, value);
        }

        public static readonly PropertyInfo<string> ClientPrivatePemPathProperty =
            RegisterProperty<string>(c => c.ClientPrivatePemPath);

        public string ClientPrivatePemPath
        {
            get => GetProperty(ClientPrivatePemPathProperty);
            set => SetProperty(ClientPrivatePemPathProperty, value);
        }

        public static readonly PropertyInfo<bool> UseServerCertProperty =
            RegisterProperty<bool>(c => c.UseServerCert);

        public bool UseServerCert
        {
            get => GetProperty(UseServerCertProperty);
            set => SetProperty(UseServerCertProperty, value);
        }

        public static readonly PropertyInfo<string> ServerCertPathProperty =
            RegisterProperty<string>(c => c.ServerCertPath);

        public string ServerCertPath
        {
            get => GetProperty(ServerCertPathProperty);
            set => SetProperty(ServerCertPathProperty, value);
        }

        public static readonly PropertyInfo<bool> UseSslProperty =
            RegisterProperty<bool>(c => c.UseSsl);

        public bool UseSsl
        {
            get => GetProperty(UseSslProperty);
            set => SetProperty(UseSslProperty, value);
        }

        /// <summary>
        /// Nullable: null fails MqttIdRule, as does an id that matches no device in the current
        /// project.
        /// </summary>
        public static readonly PropertyInfo<Guid?> MqttIdProperty =
            RegisterProperty<Guid?>(c => c.MqttId);

        public Guid? MqttId
        {
            get => GetProperty(MqttIdProperty);
            set => SetProperty(MqttIdProperty, value);
        }

        public MqttConnectInfo Load(MqttConnectData data)
        {
            // The null check throws before any property is touched, so a failed call leaves the
            // object unchanged.
            Data = data ?? throw new ArgumentNullException(nameof(data));
            // Inside this block SetProperty stores values without running business rules, so Load
            // neither triggers validation nor needs the rules to pass.
            using (BypassPropertyChecks)
            {
                ClientId = data.ClientId;
                CloudName = data.CloudName;
                KeepAlive = data.KeepAlive;
                ServerUrl = data.ServerUrl;
                ServerPort = data.ServerPort;
                StoreType = data.StoreType;

                CanTopic = data.CanTopic;
                TopicStr = data.TopicStr;

                CanAuthen = data.CanAuthen;
                UserName = data.UserName;
                Password = data.Password;


                // When UseClientCert is false the path is not copied and ClientCertPath keeps
                // whatever value it held before Load; the same holds for the two paths below.
                UseClientCert = data.UseClientCert;
                if (UseClientCert)
                {
                    ClientCertPath = data.ClientCertPath;
                }

                UseClientPrivatePem = data.UseClientPrivatePem;
                if (UseClientPrivatePem)
                {
                    ClientPrivatePemPath = data.ClientPrivatePemPath;
                }

                UseServerCert = data.UseServerCert;
                if (UseServerCert)
                {
                    ServerCertPath = data.ServerCertPath;
                }

                UseSsl = data.UseSsl;
                MqttId = data.MqttId;
            }
            // Returning the instance allows a call such as new MqttConnectInfo().Load(data) in one
            // expression.
            return this;
        }

        /// <summary>
        /// Because Load bypasses rules, the file and device checks have not run afterwards; marking
        /// these four properties as changed runs their rules, which pick up files added or removed
        /// on disk and the device list of the current project.
        /// </summary>
        public void CheckRules()
        {
            PropertyHasChanged(ClientCertPathProperty);
            PropertyHasChanged(ServerCertPathProperty);
            PropertyHasChanged(ClientPrivatePemPathProperty);
            PropertyHasChanged(MqttIdProperty);
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Required fails on a null or empty string; the message text comes from StringParser.
            BusinessRules.AddRule(new Required(ServerUrlProperty, StringParser.Parse("${res:Hmi.Mqtt.ServerUrlEmpty}")));
            BusinessRules.AddRule(new Required(ClientIdProperty, StringParser.Parse("${res:Hmi.Mqtt.DeviceEmpty}")));
            // When CanAuthen changes, the rules for Password and UserName run again, so switching
            // authentication on at once flags blank credentials and switching it off clears those
            // errors.
            BusinessRules.AddRule(new Dependency(CanAuthenProperty, PasswordProperty, UserNameProperty));
            BusinessRules.AddRule(new UserNameRule());
            BusinessRules.AddRule(new PasswordRule());
            // Same pattern as authentication: toggling CanTopic reruns TopicRule.
            BusinessRules.AddRule(new Dependency(CanTopicProperty, TopicStrProperty));
            BusinessRules.AddRule(new TopicRule());

            BusinessRules.AddRule(new Dependency(UseClientCertProperty, ClientCertPathProperty));
            BusinessRules.AddRule(new ClientCertRule());

            BusinessRules.AddRule(new Dependency(UseServerCertProperty, ServerCertPathProperty));
            BusinessRules.AddRule(new ServerCertRule());

            BusinessRules.AddRule(new Dependency(UseClientPrivatePemProperty, ClientPrivatePemPathProperty));
            BusinessRules.AddRule(new ClientPemCertRule());

            // MqttIdRule has no Dependency; it is rerun when MqttId is set or when CheckRules is
            // called.
            BusinessRules.AddRule(new MqttIdRule());
        }

        /// <summary>
        /// Attached to UserName but reads CanAuthen from the target, which is why it must also run
        /// when a Dependency marks UserName as affected.
        /// </summary>
        class UserNameRule : Csla.Rules.PropertyRule
        {
            public UserNameRule() : base(UserNameProperty)
            {
                // The first flag lets the rule run when a Dependency triggers it; the second lets
                // it run during a full rule check.
                CanRunAsAffectedProperty = true;
                CanRunInCheckRules = true;
            }

            protected override void Execute(Csla.Rules.RuleContext context)
            {
                var target = (MqttConnectInfo)context.Target;
                // Trim makes whitespace count as empty: with CanAuthen true, a user name of three
                // spaces trims to an empty string and the error is added.
                if (target.CanAuthen && target.UserName.Trim() == string.Empty)
                {
                    context.AddErrorResult(StringParser.Parse("${res:Hmi.Mqtt.UserNameNotEmpty}"));
                }
            }
        }

        class PasswordRule : Csla.Rules.PropertyRule
        {
            public PasswordRule() : base(PasswordProperty)
            {
                CanRunAsAffectedProperty = true;
                CanRunInCheckRules = true;
            }

            protected override void Execute(Csla.Rules.RuleContext context)
            {
                var target = (MqttConnectInfo)context.Target;
                // Same test as UserNameRule, applied to Password: it fails only while CanAuthen is
                // true and the trimmed value is empty.
                if (target.CanAuthen && target.Password.Trim() == string.Empty)
                {
                    context.AddErrorResult(StringParser.Parse("${res:Hmi.Mqtt.PasswordNotEmpty}"));
                }
            }
        }

        class TopicRule : Csla.Rules.PropertyRule
        {
            public TopicRule() : base(TopicStrProperty)
            {
                CanRunAsAffectedProperty = true;
                CanRunInCheckRules = true;
            }

            protected override void Execute(Csla.Rules.RuleContext context)
            {
                var target = (MqttConnectInfo)context.Target;
                // Whitespace-only topics are rejected: "  " trims to an empty string, so with
                // CanTopic true the rule fails.
                if (target.CanTopic && target.TopicStr.Trim() == string.Empty)
                {
                    context.AddErrorResult(StringParser.Parse("${res:Hmi.Mqtt.ContentNotEmpty}"));
                }
            }
        }

        class ClientCertRule : Csla.Rules.PropertyRule
        {
            public ClientCertRule() : base(ClientCertPathProperty)
            {
                CanRunAsAffectedProperty = true;
                CanRunInCheckRules = true;
            }

            protected override void Execute(Csla.Rules.RuleContext context)
            {
                var target = (MqttConnectInfo)context.Target;
                // File.Exists returns false for a null, empty or missing path, so with
                // UseClientCert true an unset path fails just as a wrong one does.
                if (target.UseClientCert && !File.Exists(target.ClientCertPath))
                {
                    context.AddErrorResult(StringParser.Parse("${res:Hmi.Mqtt.FileNotExist}"));
                }
            }
        }

        class ServerCertRule : Csla.Rules.PropertyRule
        {
            public ServerCertRule() : base(ServerCertPathProperty)
            {
                CanRunAsAffectedProperty = true;
                CanRunInCheckRules = true;
            }

            protected override void Execute(Csla.Rules.RuleContext context)
            {
                var target = (MqttConnectInfo)context.Target;
                // Same check for the server certificate path, gated by UseServerCert.
                if (target.UseServerCert && !File.Exists(target.ServerCertPath))
                {
                    context.AddErrorResult(StringParser.Parse("${res:Hmi.Mqtt.FileNotExist}"));
                }
            }
        }

        class ClientPemCertRule : Csla.Rules.PropertyRule
        {
            public ClientPemCertRule() : base(ClientPrivatePemPathProperty)
            {
                CanRunAsAffectedProperty = true;
                CanRunInCheckRules = true;
            }

            protected override void Execute(Csla.Rules.RuleContext context)
            {
                var target = (MqttConnectInfo)context.Target;
                // Same check for the private key path, gated by UseClientPrivatePem.
                if (target.UseClientPrivatePem && !File.Exists(target.ClientPrivatePemPath))
                {
                    context.AddErrorResult(StringParser.Parse("${res:Hmi.Mqtt.FileNotExist}"));
                }
            }
        }

        class MqttIdRule : Csla.Rules.PropertyRule
        {
            public MqttIdRule() : base(MqttIdProperty)
            {
                CanRunAsAffectedProperty = true;
                CanRunInCheckRules = true;
            }

            protected override void Execute(Csla.Rules.RuleContext context)
            {
                var info = (MqttConnectInfo)context.Target;
                // The valid ids come from the project currently open in the file service, not from
                // this object, so the result can change when that project's device list changes.
                HMIProjectInfo hMIProjectInfo = FsProjectService.CurrentProject.HMIInfo;
                // All returns true when no device matches, including when the list is empty; for
                // example, with MqttId set to a Guid while the project lists devices with two
                // other ids, every comparison is unequal, so the error is added.
                if (!info.MqttId.HasValue || hMIProjectInfo.EthernetConnectionInfo.InternetPLCInfos.All(p => p.DeviceId != info.MqttId))
                {
                    context.AddErrorResult(StringParser.Parse("${res:Hmi.Mqtt.SelectedMqtt}"));
                }
            }
        }
    }
}
