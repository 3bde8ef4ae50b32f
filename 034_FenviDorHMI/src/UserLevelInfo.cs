/*
 * Represents one user level: a numeric level, its password, a description, and a read-only
 * LevelAndDescription text built from the level and the description. Items are made only through
 * the factories. CreateAsChild makes a new entry, and FetchAsChild runs Child_Fetch to copy a
 * UserLevelInfoDto in. Save copies the three values back out into a DTO the caller supplies. A
 * business rule on Password requires a non-empty password for every level above zero.
 */
using System;
using System.Xml.Serialization;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Annotations;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Services.Fs;
using StringParser = FenviDor.Services.Fs.StringParser;
using FenviDor.Utility;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    /// <summary>
    /// 用户等级信息。
    /// </summary>
    [Serializable]
    public class UserLevelInfo : XmlModelBase<UserLevelInfo> , ILocationDescriptor
    {
        #region 属性
        /// <summary>
        /// 获取或设置用户等级。
        /// </summary>
        /// <value>用户等级。</value>
        public int Level
        {
            get { return GetProperty(LevelProperty); }
            set
            {
                SetProperty(LevelProperty, value);
                // LevelAndDescription is computed from Level, so bindings are told that it changed
                // too; without this notice, a display showing it would keep the old level.
                OnPropertyChanged("LevelAndDescription");
            }
        }

        /// <summary>
        /// 获取或设置密码。
        /// </summary>
        /// <value>密码。</value>
        public string Password
        {
            get { return GetProperty(PasswordInfoProperty); }
            set { SetProperty(PasswordInfoProperty, value); }
        }

        /// <summary>
        /// 业务描述 [译者：该值对于多语言说是必须的]。
        /// </summary>
        /// <value>Description.：描述。</value>
        public string Description
        {
            get { return GetProperty(DescriptionProperty); }
            set
            {
                SetProperty(DescriptionProperty, value);
                // Description also feeds LevelAndDescription, so the same change notice is raised
                // here.
                OnPropertyChanged("LevelAndDescription");
            }
        }

        /// <summary>
        /// 等级和描述（只读）。
        /// </summary>
        public string LevelAndDescription
        {
            // For Level 2 and Description "Operator" this yields "2:Operator"; a null Description
            // gives "2:".
            get { return String.Format("{0}:{1}", Level, Description); }
        }

        #region 注册属性
        /// <summary>
        /// 用户等级。
        /// </summary>
        public static readonly PropertyInfo<int> LevelProperty =
            RegisterProperty<int>(c => c.Level);


        /// <summary>
        /// 密码。
        /// </summary>
        public static readonly PropertyInfo<string> PasswordInfoProperty =
            RegisterProperty<string>(c => c.Password);


        /// <summary>
        /// 业务描述 [译者：该值对于多语言说是必须的]。
        /// </summary>
        /// <value>Description.：描述。</value>
        public static readonly PropertyInfo<string> DescriptionProperty =
            RegisterProperty<string>(c => c.Description);

        #endregion

        #endregion

        /// <summary>
        /// 用户等级信息。
        /// </summary>
        private UserLevelInfo()
        { /* Prevent direct creation */ }


        #region Factory Methods

        /// <summary>
        /// 创建用户等级。
        /// </summary>
        /// <returns></returns>
        public static UserLevelInfo CreateAsChild()
        {
            return DataPortal.CreateChild<UserLevelInfo>();
        }

        /// <summary>
        /// Adds the business rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // The rule is attached to Password. It runs when Password is set through the property
            // or when the whole object's rules are checked, and it reads Level from the target at
            // that time.
            var rule = new Lambda(PasswordInfoProperty, t =>
            {
                var ui=t.Target as UserLevelInfo;
                // Level 0 may have an empty or null password. For example, Level 1 with Password
                // "" produces the localized error, while Level 1 with any non-empty text passes.
                if (ui.Level>0 && string.IsNullOrEmpty(ui.Password))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.UserLevelConfigPassWordValide}"));
                }
                

            });
            BusinessRules.AddRule(rule);
        }

        #endregion

        string ILocationDescriptor.Location
        {
            get { return StringParser.Parse("${res:条目明细}"); }
        }

        /// <summary>
        /// 从Dto创建结构。
        /// </summary>
        /// <param name="userLevelInfoDto">用户等级信息Dto。</param>
        /// <returns></returns>
        public static UserLevelInfo FetchAsChild(UserLevelInfoDto userLevelInfoDto)
        {
            return DataPortal.FetchChild<UserLevelInfo>(userLevelInfoDto);
        }

        /// <summary>
        /// Called by the data portal through FetchChild, which treats the resulting object as an
        /// existing item rather than a new one.
        /// </summary>
        [UsedImplicitly]
        private void Child_Fetch(UserLevelInfoDto userLevelInfoDto)
        {
            if (userLevelInfoDto==null)
            {
                throw new ArgumentNullException("userLevelInfoDto");
            }

            // Values are copied without authorization or the password rule running, but the Level
            // and Description setters still raise the LevelAndDescription notice.
            using (BypassPropertyChecks)
            {
                Level = userLevelInfoDto.Level;
                Password = userLevelInfoDto.Password;
                Description = userLevelInfoDto.Description;
            }
        }

        /// <summary>
        /// 保存到Dto。
        /// </summary>
        /// <param name="userLevelInfoDto">用户等级信息Dto。</param>
        public void Save(UserLevelInfoDto userLevelInfoDto)
        {
            if (userLevelInfoDto == null)
            {
                throw new ArgumentNullException("userLevelInfoDto");
            }

            // Only these three values are written. The DTO is filled in place, so the caller must
            // allocate it.
            userLevelInfoDto.Level = Level;
            userLevelInfoDto.Password = Password;
            userLevelInfoDto.Description = Description;
        }
    }
}
