/*
 * Edits the email configuration. It offers the three server verification types and 32 receiver
 * group entries to the view as lookup dictionaries, keeps the model's current receiver group at 1
 * or above, and adds receivers to that group or removes the selected one. The constructor taking
 * HMIConfigInfo passes the email section and the current project's context to the main
 * constructor, then sets the display name. The main constructor checks both arguments for null
 * before filling the lookups.
 */
namespace FenviDor.HMI
{
    using System;
    using Torvoto.Annotations;
    using Torvoto.Obdetor.Commons.Collections;
    using ICSharpCode.Core;
    using FenviDor.Asynchronous;
    using FenviDor.Hmi.Configurations.Email;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Project;
    using FenviDor.Locating;
    using FenviDor.Project;
    using FenviDor.View;
    using Xceed.Wpf.Toolkit;

    /// <summary>
    /// 邮件配置 ViewModel。
    /// </summary>
    public class EmailConfigViewModel : ScreenBase<EmailConfigInfo>
    {
        #region 常量和字段
        /// <summary>
        /// Maps each ServerVerificationType to the text shown for it. InitServerVerificationTypes
        /// fills it once during construction.
        /// </summary>
        private ObservableDictionary<ServerVerificationType, string> _serverVerificationTypes;
        /// <summary>
        /// Maps receiver group numbers 1 to 32 to their resource text. InitGroupSerials fills it
        /// during construction.
        /// </summary>
        private ObservableDictionary<int, string> _groupSerials;
        /// <summary>
        /// The item that RemoveReciver takes out of the receiver list.
        /// </summary>
        private ReceiverItem _selectedItem;
        #endregion

        #region 构造函数和析构函数

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailConfigViewModel"/> class.
        /// 初始化 <see cref="EmailConfigViewModel"/> 类的新实例。
        /// </summary>
        /// <param name="model">
        /// 数据模型。
        /// </param>
        public EmailConfigViewModel(HMIConfigInfo model)
            : this(model.EmailConfig, FsProjectService.CurrentProject.ProjectContext)
        {
            // Only this constructor sets DisplayName. Calling the main constructor directly leaves
            // it unchanged.
            DisplayName = FenviDor.Services.Fs.StringParser.Parse("${res:HmiConfiguration_EmailSettings}");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailConfigViewModel"/> class.
        /// 初始化 <see cref="EmailConfigViewModel"/> 类的新实例。
        /// </summary>
        /// <param name="emailConfigInfo">
        /// The Email Config Info.
        /// </param>
        /// <param name="projectContext">The project.</param>
        public EmailConfigViewModel([NotNull]EmailConfigInfo emailConfigInfo, [NotNull]IHmiProject projectContext)
            : base(emailConfigInfo)
        {
            if (emailConfigInfo == null)
            {
                throw new ArgumentNullException("emailConfigInfo");
            }

            if (projectContext == null)
            {
                throw new ArgumentNullException("projectContext");
            }

            this.InitGroupSerials();
            this.InitServerVerificationTypes();

            // Group numbers start at 1, so a value below 1, such as 0, is raised to 1. New
            // receivers from AddReciver then carry a number that exists in GroupSerials.
            if (this.Model.CurrentReceiverGroup < 1)
            {
                this.Model.CurrentReceiverGroup = 1;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// 可选服务器身份验证方式。
        /// 
        /// </summary>
        public ObservableDictionary<ServerVerificationType, string> ServerVerificationTypes
        {
            get
            {
                return this._serverVerificationTypes;
            }
            set
            {
                if (value == this._serverVerificationTypes)
                {
                    return;
                }

                this._serverVerificationTypes = value;
                this.NotifyOfPropertyChange(() => this.ServerVerificationTypes);
            }
        }

        /// <summary>
        /// 站号。
        /// 
        /// </summary>
        public ObservableDictionary<int, string> GroupSerials
        {
            get
            {
                return this._groupSerials;
            }
            set
            {
                if (value == this._groupSerials)
                {
                    return;
                }

                this._groupSerials = value;
                this.NotifyOfPropertyChange(() => this.GroupSerials);
            }
        }

        /// <summary>
        /// 所选接收者。
        /// </summary>
        public ReceiverItem SelectedItem
        {
            get
            {
                return this._selectedItem;
            }

            set
            {
                if (value == this._selectedItem)
                {
                    return;
                }

                this._selectedItem = value;
                this.NotifyOfPropertyChange(() => this.SelectedItem);
            }
        }

        #endregion

        #region Methods

        private void InitServerVerificationTypes()
        {
            var serverVerificationTypes = new ObservableDictionary<ServerVerificationType, string>();
            // For each of the three entries, the display text is the same as the enum member name.
            serverVerificationTypes.Add(ServerVerificationType.None, "None");
            serverVerificationTypes.Add(ServerVerificationType.SSL, "SSL");
            serverVerificationTypes.Add(ServerVerificationType.TLS, "TLS");
            this.ServerVerificationTypes = serverVerificationTypes;
        }

        private void InitGroupSerials()
        {
            // A new dictionary is assigned through the property, which raises its change
            // notification, before the 32 entries are added.
            this.GroupSerials = new ObservableDictionary<int, string>();
            // Key prefix for the resource strings. Each group number and a closing brace are
            // appended to it, so group 5 reads ${res:FenviDor.HMI.GroupSerialIdCollection_5}.
            string resource = @"${res:FenviDor.HMI.GroupSerialIdCollection_";
            for (int i = 1; i <= 32; i++)
            {
                this.GroupSerials.Add(i, StringParser.Parse(resource + i + @"}"));
            }
        }

        /// <summary>
        /// 向当前接收组添加接收者。
        /// </summary>
        public void AddReciver()
        {
            // The receiver is tagged with the current receiver group, so it joins whichever group
            // is selected when the method runs.
            var receiverItem = ReceiverItem.CreateAsChild(Model.CurrentReceiverGroup);
            Model.ReceiverItems.Add(receiverItem);
        }

        /// <summary>
        /// 移除选中项。
        /// </summary>
        public void RemoveReciver()
        {
            // Removes whatever SelectedItem holds at the time of the call.
            Model.ReceiverItems.Remove(SelectedItem);
        }
        #endregion

        /// <summary>
        /// Supplies the view, which maps the send status and return status location identities to
        /// its controls for locating.
        /// </summary>
        protected override object CreateView()
        {
            return new EmailConfigView();
        }
    }
}
