/*
 * Holds the HMI's user level table and moves it to and from the configuration file at
 * RelativeFileName. On Child_Create it builds a fresh collection, which fills itself with its
 * default levels. Child_Fetch reads a UserLevelConfigInfoDto from the named file, and LoadFromDto
 * replaces the collection with one built from the DTO's items. Save goes the other way: SaveTo
 * copies each level into a new DTO, and the serializer helper writes that DTO to the given file.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Annotations;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using StringParser = FenviDor.Services.Fs.StringParser;
using FenviDor.Utility;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    /// <summary>
    /// 用户等级配置信息。
    /// </summary>
    [Serializable]
    public class UserLevelConfigInfo : XmlFileModelBase<UserLevelConfigInfo> , ILocationDescriptor
    {
        #region 相对文件路径

        /// <summary>
        /// 相对文件路径。
        /// </summary>
        public const string RelativeFileName = @"HMI\System\UserLevelConfigInfo.cfg";
        #endregion

        #region 属性

        /// <summary>
        /// 用户等级信息集合。
        /// </summary>
        public UserLevelInfoCollection UserLevelInfos
        {
            get { return GetProperty(UserLevelInfosProperty); }
            private set { SetProperty(UserLevelInfosProperty, value); }
        }

        #endregion

        #region 业务方法

        #region 注册属性

        /// <summary>
        /// 用户等级信息集合。
        /// </summary>
        public static readonly PropertyInfo<UserLevelInfoCollection> UserLevelInfosProperty
            = RegisterProperty<UserLevelInfoCollection>(c => c.UserLevelInfos, RelationshipTypes.Child);

        #endregion

        /// <summary>
        /// 业务对象子级创建。
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the private setter assign the child collection without
            // running authorization or business rules while the object is being created.
            using (BypassPropertyChecks)
            {
                UserLevelInfos = UserLevelInfoCollection.CreateAsChild();
            }
            base.Child_Create();
        }

        string ILocationDescriptor.Location
        {
            // Resolved through the resource parser on every read, so the text follows the
            // resources in effect at that moment.
            get { return StringParser.Parse("${res:用户等级}"); }
        }

        private void LoadFromDto(UserLevelConfigInfoDto userLevelConfigInfoDto)
        {
            if (userLevelConfigInfoDto==null)
            {
                throw new ArgumentNullException("userLevelConfigInfoDto");
            }

            using (BypassPropertyChecks)
            {
                #region 用户等级信息

                // When the file carries no UserLevelInfos list, the property is left as it was and
                // no collection is built from the DTO.
                if (userLevelConfigInfoDto.UserLevelInfos != null)
                {
                    UserLevelInfos = UserLevelInfoCollection.FetchAsChild(userLevelConfigInfoDto.UserLevelInfos);
                }

                #endregion

            }
        }

        /// <summary>
        /// 业务对象子级获取。
        /// </summary>
        protected override void Child_Fetch(string fileName)
        {
            base.Child_Fetch(fileName);
            LoadFromDto(DataContractSerializerHelper.LoadDto<UserLevelConfigInfoDto>(fileName));
        }

        /// <summary>
        /// 保存到指定的Xml文件中。
        /// </summary>
        /// <param name="fileName">文件名。</param>
        protected override void Save(string fileName)
        {
            DataContractSerializerHelper.SaveDto(SaveTo(), fileName);
        }

        /// <summary>
        /// Builds a new DTO. A null UserLevelInfos leaves the DTO list unset; otherwise the list is
        /// given a capacity equal to the item count and filled in collection order.
        /// </summary>
        private UserLevelConfigInfoDto SaveTo()
        {
            var userLevelConfigInfoDto = new UserLevelConfigInfoDto();

            #region 保存用户级别信息

            if (UserLevelInfos != null)
            {
                if (userLevelConfigInfoDto.UserLevelInfos == null)
                {
                    userLevelConfigInfoDto.UserLevelInfos = new List<UserLevelInfoDto>(UserLevelInfos.Count);
                }
                // Appends one DTO per level, so the file keeps the levels in the same order they
                // have in memory.
                UserLevelInfos.Save(userLevelConfigInfoDto.UserLevelInfos);
            }

            #endregion
            return userLevelConfigInfoDto;
        }
        #endregion
    }
}
