/*
 * Keeps the ordered list of user levels and decides their default values. A new collection fills
 * itself with levels 0, 1 and 2 through AddUserLevelInfo. That method gives every level above zero
 * a fixed password and a description made from a localized format, and gives level zero a
 * localized no-password text. FetchAsChild rebuilds the list from DTOs, one item per entry, and
 * Save appends one new DTO per item to the caller's collection.
 */
using System;
using System.Collections.Generic;
using Csla;
using Torvoto.Annotations;
using FenviDor;
using FenviDor.Model;
using FenviDor.Services.Fs;

namespace FenviDor.HMI
{
    /// <summary>
    /// 用户等级信息集合。
    /// </summary>
    [Serializable]
    public class UserLevelInfoCollection : XmlModelList<UserLevelInfoCollection, UserLevelInfo>
    {
        /// <summary>
        /// Description的格式。
        /// </summary>
        private static readonly String DescriptionFormat =
            StringParser.Parse("${res:HMI.PasswordLevel}");

        #region 创建

        private UserLevelInfoCollection()
        { }

        /// <summary>
        /// 以子对象方式创建用户等级信息集合。
        /// </summary>
        /// <returns>用户等级信息集合。</returns>
        public static UserLevelInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<UserLevelInfoCollection>();
        }

        /// <summary>
        /// 是否是标准描述。
        /// </summary>
        /// <param name="userLevelId">用户等级Id。</param>
        /// <param name="description">描述。</param>
        /// <returns>如果是标准的描述，则返回true。</returns>
        public static Boolean IsStandardDescription(Int32 userLevelId, String description)
        {
            #region 如果不是标准Description格式，则返回false

             // DescriptionFormat is resolved once, when the type is first used. For id 3 the
             // expected text is that format with 3 in its first slot, and only an exact,
             // case-sensitive match returns true, so any edit to a generated description makes it
             // non-standard.
             var sdescription=String.Format(DescriptionFormat, userLevelId);
            return description==sdescription;
            #endregion
        }


        /// <summary>
        /// 添加用户等级信息。
        /// </summary>
        /// <param name="userLevelId">用户等级Id。</param>
        public UserLevelInfo AddUserLevelInfo(Int32 userLevelId)
        {
            var userLevelInfo = UserLevelInfo.CreateAsChild();

            // Level is set before Password is assigned below, so the password rule already sees
            // the final level when it runs.
            userLevelInfo.Level = userLevelId;
            Add(userLevelInfo);

            if (userLevelId > 0)
            {
                userLevelInfo.Password = "888888";
                userLevelInfo.Description = String.Format(DescriptionFormat, userLevelId);
            }
            else
            {
                // Level zero and negative ids get the localized no-password text as their
                // password, and no description is assigned to them.
                userLevelInfo.Password = StringParser.Parse("${res:HMI.NoPassword}");
            }
            return userLevelInfo;
        }

        /// <summary>
        /// 业务对象子级创建。
        /// </summary>
        protected override void Child_Create()
        {

            //添加3个默认的UserLevelInfo。
            for (var i=0;i<3;i++)
            {
                // Creates the default levels 0, 1 and 2 in that order; only 1 and 2 receive a
                // generated description.
                AddUserLevelInfo(i);
            }

            base.Child_Create();
        }

        /// <summary>
        /// 从Dto创建结构。
        /// </summary>
        /// <param name="userLevelInfoDtoList">用户等级信息Dto。</param>
        public static UserLevelInfoCollection FetchAsChild(IEnumerable<UserLevelInfoDto> userLevelInfoDtoList)
        {
            return DataPortal.FetchChild<UserLevelInfoCollection>(userLevelInfoDtoList);
        }

        /// <summary>
        /// 子Fetch
        /// </summary>
        /// <param name="userLevelInfoDtoList">用户等级信息Dto。</param>
        [UsedImplicitly]
        private void Child_Fetch(IEnumerable<UserLevelInfoDto> userLevelInfoDtoList)
        {
            if (userLevelInfoDtoList == null)
            {
                throw new ArgumentNullException("userLevelInfoDtoList");
            }

            // Each DTO becomes a fetched child, in file order. A null entry inside the sequence
            // makes the fetch fail through UserLevelInfo's own null check.
            foreach (var userLevelInfoDto in userLevelInfoDtoList)
            {
                this.Add(UserLevelInfo.FetchAsChild(userLevelInfoDto));

            }
        }

        #endregion

        /// <summary>
        /// 保存到Dto。
        /// </summary>
        /// <param name="userLevelInfoDtoList">用户等级信息Dto。</param>
        public void Save(ICollection<UserLevelInfoDto> userLevelInfoDtoList)
        {
            if (userLevelInfoDtoList == null)
            {
                throw new ArgumentNullException("userLevelInfoDtoList");
            }

            // Items are appended without clearing the target, so any entries already in the
            // caller's list stay ahead of the new ones.
            foreach (var userLevelInfo in this)
            {
                var userLevelInfoDto = new UserLevelInfoDto();
                userLevelInfo.Save(userLevelInfoDto);
                userLevelInfoDtoList.Add(userLevelInfoDto);
            }
        }
    }
}
