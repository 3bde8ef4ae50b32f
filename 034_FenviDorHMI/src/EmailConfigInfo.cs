/*
 * Holds the HMI email settings as a CSLA child object that is read from and written to a
 * DataContract file through an EmailConfigInfoDto. Child_Create fills defaults for a new
 * configuration. Child_Fetch loads a DTO, and LoadFromDto upgrades older file versions before
 * copying the values in. Save goes the other way through SaveTo, which stamps Version 2. The two
 * status addresses and the receiver list are registered as child objects, so their changes flow
 * back through OnChildChanged, and the addresses only count when both UseEmail and IsOutput are
 * set, a condition shared by IsPropertyEffective, the reference relations and the address business
 * rules.
 */
namespace FenviDor.HMI
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Xml.Serialization;
    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Configurations.Email;
    using FenviDor.Hmi.Reference;
    using FenviDor.Model;
    using FenviDor.Models.HMI;
    using FenviDor.Models.Rules;
    using FenviDor.Reference;
    using FenviDor.Utility;

    [Serializable]
    public class EmailConfigInfo : XmlFileModelBase<EmailConfigInfo>, IEmailConfigModel
    {
        public const string RelativeFileName = @"HMI\System\EmailConfigInfo.cfg";

        /// <summary>
        /// CSLA property metadata; each public property below reads and writes through one of these
        /// fields, so business rules, change tracking and BypassPropertyChecks all apply to it.
        /// </summary>
        private static readonly PropertyInfo<bool> UseEmailProperty = RegisterProperty<bool>(c => c.UseEmail);

        private static readonly PropertyInfo<string> ServerProperty = RegisterProperty<string>(c => c.Server);

        private static readonly PropertyInfo<int> PortProperty = RegisterProperty<int>(c => c.Port);

        private static readonly PropertyInfo<string> AccountProperty = RegisterProperty<string>(c => c.Account);

        private static readonly PropertyInfo<string> PasswordProperty = RegisterProperty<string>(c => c.Password);

        private static readonly PropertyInfo<bool> UseServerVerificationProperty = RegisterProperty<bool>(c => c.UseServerVerification);

        private static readonly PropertyInfo<ServerVerificationType> ServerVerificationTypeProperty = RegisterProperty<ServerVerificationType>(c => c.ServerVerificationType);

        private static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        private static readonly PropertyInfo<string> SenderMailProperty = RegisterProperty<string>(c => c.SenderMail);

        private static readonly PropertyInfo<bool> IsOutputProperty = RegisterProperty<bool>(c => c.IsOutput);

        /// <summary>
        /// Registered as a child, so CSLA tracks this address as part of the parent and routes its
        /// change events to OnChildChanged.
        /// </summary>
        private static readonly PropertyInfo<AddressInfo> SendStatusProperty = RegisterProperty<AddressInfo>(c => c.SendStatus, RelationshipTypes.Child);

        private static readonly PropertyInfo<AddressInfo> ReturnStatusProperty = RegisterProperty<AddressInfo>(c => c.ReturnStatus, RelationshipTypes.Child);

        private static readonly PropertyInfo<int> CurrentReceiverGroupProperty = RegisterProperty<int>(c => c.CurrentReceiverGroup);

        /// <summary>
        /// Also a child relationship; SaveTo and LoadFromDto convert the whole collection to and
        /// from a list of ReceiverItemDto.
        /// </summary>
        private static readonly PropertyInfo<ReceiverItemCollection> ReceiverItemsProperty = RegisterProperty<ReceiverItemCollection>(c => c.ReceiverItems, RelationshipTypes.Child);

        public bool UseEmail
        {
            get { return GetProperty(UseEmailProperty); }
            set { SetProperty(UseEmailProperty, value); }
        }

        public string Server
        {
            get { return GetProperty(ServerProperty); }
            set { SetProperty(ServerProperty, value); }
        }

        public int Port
        {
            get { return GetProperty(PortProperty); }
            set { SetProperty(PortProperty, value); }
        }

        public string Account
        {
            get { return GetProperty(AccountProperty); }
            set { SetProperty(AccountProperty, value); }
        }

        public string Password
        {
            get { return GetProperty(PasswordProperty); }
            set { SetProperty(PasswordProperty, value); }
        }

        public bool UseServerVerification
        {
            get { return GetProperty(UseServerVerificationProperty); }
            set { SetProperty(UseServerVerificationProperty, value); }
        }

        public ServerVerificationType ServerVerificationType
        {
            get { return GetProperty(ServerVerificationTypeProperty); }
            set { SetProperty(ServerVerificationTypeProperty, value); }
        }

        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        public string SenderMail
        {
            get { return GetProperty(SenderMailProperty); }
            set { SetProperty(SenderMailProperty, value); }
        }

        public bool IsOutput
        {
            get { return GetProperty(IsOutputProperty); }
            set { SetProperty(IsOutputProperty, value); }
        }

        public AddressInfo SendStatus
        {
            get { return GetProperty(SendStatusProperty); }
            set { SetProperty(SendStatusProperty, value); }
        }

        public AddressInfo ReturnStatus
        {
            get { return GetProperty(ReturnStatusProperty); }
            set { SetProperty(ReturnStatusProperty, value); }
        }

        public int CurrentReceiverGroup
        {
            get { return this.GetProperty(CurrentReceiverGroupProperty); }
            set { SetProperty(CurrentReceiverGroupProperty, value); }
        }

        public ReceiverItemCollection ReceiverItems
        {
            get { return GetProperty(ReceiverItemsProperty); }
            set { SetProperty(ReceiverItemsProperty, value); }
        }

        /// <summary>
        /// Explicit interface members expose the same child objects through IEmailConfigModel,
        /// narrowed to IWritableAddress and an enumerable of receiver items, with no setter.
        /// </summary>
        IWritableAddress IEmailConfigModel.SendStatus
        {
            get { return this.SendStatus; }
        }

        IWritableAddress IEmailConfigModel.ReturnStatus
        {
            get { return this.ReturnStatus; }
        }

        IEnumerable<IReceiverItemModel> IEmailConfigModel.ReceiverItems
        {
            get { return ReceiverItems; }
        }

        /// <summary>
        /// Private so instances come from the CSLA data portal, which then calls Child_Create or
        /// Child_Fetch.
        /// </summary>
        private EmailConfigInfo()
        {
            // Empty for serialization.
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the defaults be assigned without authorization checks or
            // business rules running on each assignment.
            using (BypassPropertyChecks)
            {
                // The addresses must exist before SetWordCount is called on them further down, so
                // creation comes first.
                this.SendStatus = AddressInfo.CreateAsChild(AddressInfoDto.GetWordAddress());
                this.ReturnStatus = AddressInfo.CreateAsChild(AddressInfoDto.GetWordAddress());
                this.ReceiverItems = ReceiverItemCollection.CreateAsChild();
                // A new configuration defaults to SSL and port 25; LoadFromDto replaces both when
                // a file is read.
                this.ServerVerificationType = ServerVerificationType.SSL;
                this.Port = 25;
                // 初始化默认值，为SendStatus分区一128个字
                this.SendStatus.SetWordCount(128);
                // 初始化默认值，为ReturnStatus分区一256个字
                this.ReturnStatus.SetWordCount(256);
            }

            // The base runs only after all defaults and child objects are in place.
            base.Child_Create();
        }

        /// <summary>
        /// 反序列化读取文件
        /// </summary>
        [Obfuscation]
        protected override void Child_Fetch(string fileName)
        {
            // The base call runs first with the same file name, then the DTO read from that file
            // overwrites the properties.
            base.Child_Fetch(fileName);
            this.LoadFromDto(DataContractSerializerHelper.LoadDto<EmailConfigInfoDto>(fileName));
        }

        private void LoadFromDto(EmailConfigInfoDto emailConfigInfoDto)
        {
            // A null DTO stops the load with an exception before any property is changed.
            if (emailConfigInfoDto == null)
            {
                throw new ArgumentNullException(@"emailConfigInfoDto");
            }

            // Migration steps run in ascending version order, and each patches the DTO before it
            // is copied: a version 0 file gets CurrentReceiverGroup 1 plus the 128 and 256 word
            // counts, a version 1 file gets only the word counts, and a version 2 file passes
            // through unchanged.
            if (emailConfigInfoDto.Version < 1)
            {
                emailConfigInfoDto.CurrentReceiverGroup = 1;
            }

            if (emailConfigInfoDto.Version < 2)
            {
                // 早期版本默认有一个状态字,是因为还没有状态字分区块,
                // 所以保存为该版本时,修改该状态字分区为正常的1块分区.
                emailConfigInfoDto.SendStatus.WordCount = 128;
                emailConfigInfoDto.ReturnStatus.WordCount = 256;
            }

            // Values are assigned with checks bypassed, just as in Child_Create.
            using (BypassPropertyChecks)
            {
                UseEmail = emailConfigInfoDto.UseEmail;
                Server = emailConfigInfoDto.Server;
                Port = emailConfigInfoDto.Port;
                Account = emailConfigInfoDto.Account;
                Password = emailConfigInfoDto.Password;
                UseServerVerification = emailConfigInfoDto.UseServerVerification;
                // The enum is converted from its DTO form; SaveTo uses ToDto for the reverse step.
                ServerVerificationType = emailConfigInfoDto.ServerVerificationType.FromDto();
                Name = emailConfigInfoDto.Name;
                SenderMail = emailConfigInfoDto.SenderMail;
                IsOutput = emailConfigInfoDto.IsOutput;
                CurrentReceiverGroup = emailConfigInfoDto.CurrentReceiverGroup;
                // A child missing from the DTO leaves the current property value in place rather
                // than clearing it.
                if (emailConfigInfoDto.SendStatus != null)
                {
                    SendStatus = AddressInfo.FetchAsChild(emailConfigInfoDto.SendStatus);
                }

                if (emailConfigInfoDto.ReturnStatus != null)
                {
                    ReturnStatus = AddressInfo.FetchAsChild(emailConfigInfoDto.ReturnStatus);
                }

                if (emailConfigInfoDto.ReceiverItems != null)
                {
                    ReceiverItems = ReceiverItemCollection.FetchAsChild(emailConfigInfoDto.ReceiverItems);
                }
            }
        }

        protected override void Save(string fileName)
        {
            // SaveTo builds a fresh DTO from the current values, and the helper serializes it to
            // fileName.
            DataContractSerializerHelper.SaveDto(this.SaveTo(), fileName);
        }

        private EmailConfigInfoDto SaveTo()
        {
            // Version 2 must match the highest migration step in LoadFromDto. Adding a step there
            // means raising this number too, or saved files would be migrated again on the next
            // load.
            EmailConfigInfoDto emailConfigInfoDto = new EmailConfigInfoDto
                                                        {
                                                            UseEmail = this.UseEmail,
                                                            Server = this.Server,
                                                            Port = this.Port,
                                                            Account = this.Account,
                                                            Password = this.Password,
                                                            UseServerVerification = this.UseServerVerification,
                                                            ServerVerificationType = this.ServerVerificationType.ToDto(),
                                                            Name = this.Name,
                                                            SenderMail = this.SenderMail,
                                                            IsOutput = this.IsOutput,
                                                            CurrentReceiverGroup = this.CurrentReceiverGroup,
                                                            Version = 2
                                                        };

            if (this.SendStatus != null)
            {
                // The DTO child is created only if the DTO constructor left it null, and the
                // address then writes its own fields into it.
                if (emailConfigInfoDto.SendStatus == null)
                {
                    emailConfigInfoDto.SendStatus = AddressInfoDto.GetWordAddress();
                }

                this.SendStatus.Save(emailConfigInfoDto.SendStatus);
            }

            if (this.ReturnStatus != null)
            {
                if (emailConfigInfoDto.ReturnStatus == null)
                {
                    emailConfigInfoDto.ReturnStatus = AddressInfoDto.GetWordAddress();
                }

                this.ReturnStatus.Save(emailConfigInfoDto.ReturnStatus);
            }

            if (this.ReceiverItems != null)
            {
                if (emailConfigInfoDto.ReceiverItems == null)
                {
                    // The list is sized to the collection's current count before the collection
                    // saves each item into it.
                    emailConfigInfoDto.ReceiverItems = new List<ReceiverItemDto>(this.ReceiverItems.Count);
                }

                this.ReceiverItems.Save(emailConfigInfoDto.ReceiverItems);
            }

            return emailConfigInfoDto;
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // The base relations are kept, and the two status addresses are added as address
            // references that depend on UseEmail and IsOutput.
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(SendStatusProperty, new[] { UseEmailProperty, IsOutputProperty }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(ReturnStatusProperty, new[] { UseEmailProperty, IsOutputProperty }, ReferenceTypes.Address));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // The registered PropertyInfo fields are compared by reference. The status addresses
            // are effective only when email is on and output is enabled; for example, UseEmail
            // true with IsOutput false makes both ineffective. Every other property defers to the
            // base class.
            if (ReferenceEquals(property, SendStatusProperty) || ReferenceEquals(property, ReturnStatusProperty))
            {
                return this.UseEmail && this.IsOutput;
            }
            else
            {
                return base.IsPropertyEffective(property);
            }
        }

        /// <summary>
        /// The Dependency rules link each status address with UseEmail and IsOutput, so CSLA reruns
        /// the related rules together when these properties change.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // SendStatus
            BusinessRules.AddRule(new Dependency(SendStatusProperty, UseEmailProperty, IsOutputProperty));
            // ReturnStatus
            BusinessRules.AddRule(new Dependency(ReturnStatusProperty, UseEmailProperty, IsOutputProperty));
            // Address validity is checked with UseEmail and IsOutput passed as extra inputs, the
            // same pair used by IsPropertyEffective.
            BusinessRules.AddRule(new CheckAddressValidRule(SendStatusProperty, new[] { UseEmailProperty, IsOutputProperty }));
            BusinessRules.AddRule(new CheckAddressValidRule(ReturnStatusProperty, new[] { UseEmailProperty, IsOutputProperty }));
            // Five text fields share a 64-character limit, and each message is produced by parsing
            // a placeholder string and inserting the limit, 64, into it.
            BusinessRules.AddRule(new MaxLength(ServerProperty, 64, Services.Fs.StringParser.Parse("${res:MaxLengthRuleMessage}").FormatWith(64)));
            BusinessRules.AddRule(new MaxLength(AccountProperty, 64, Services.Fs.StringParser.Parse("${res:MaxLengthRuleMessage}").FormatWith(64)));
            BusinessRules.AddRule(new MaxLength(PasswordProperty, 64, Services.Fs.StringParser.Parse("${res:MaxLengthRuleMessage}").FormatWith(64)));
            BusinessRules.AddRule(new MaxLength(NameProperty, 64, Services.Fs.StringParser.Parse("${res:MaxLengthRuleMessage}").FormatWith(64)));
            BusinessRules.AddRule(new MaxLength(SenderMailProperty, 64, Services.Fs.StringParser.Parse("${res:MaxLengthRuleMessage}").FormatWith(64)));
            // The string checks for Account, Password, Name and SenderMail each take UseEmail as
            // an input. Password and SenderMail pass false as a third argument, while Account and
            // Name use the rule's default.
            BusinessRules.AddRule(new CheckStringValidRule(AccountProperty, UseEmailProperty));
            BusinessRules.AddRule(new CheckStringValidRule(PasswordProperty, UseEmailProperty, false));
            BusinessRules.AddRule(new CheckStringValidRule(NameProperty, UseEmailProperty));
            BusinessRules.AddRule(new CheckStringValidRule(SenderMailProperty, UseEmailProperty, false));
            // The base class's rules are added after this type's own.
            base.AddBusinessRules();
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // An event with no child object returns at once, so base.OnChildChanged is not called
            // in that case.
            if (e.ChildObject == null)
            {
                return;
            }

            // A change to the Abbreviation of a status address is raised as a change of the parent
            // property, so rules and bindings on SendStatus or ReturnStatus rerun. Other child
            // changes only reach the base handler.
            if (ReferenceEquals(e.ChildObject, this.SendStatus) && e.PropertyChangedArgs.PropertyName == "Abbreviation")
            {
                this.PropertyHasChanged(SendStatusProperty);
            }
            else if (ReferenceEquals(e.ChildObject, this.ReturnStatus) && e.PropertyChangedArgs.PropertyName == "Abbreviation")
            {
                this.PropertyHasChanged(ReturnStatusProperty);
            }

            base.OnChildChanged(e);
        }
    }
}
