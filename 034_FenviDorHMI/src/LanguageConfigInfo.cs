/*
 * Stores the project's language settings, a language list plus the serial number of the default
 * language, in one configuration file under the project folder. A new instance gets a collection
 * from LanguageInfoCollection.CreateAsChildWithOneDefaultLanguage and a default serial number of
 * 1. Loading reads a LanguageConfigInfoDto from the file and copies it in. Saving builds a DTO
 * through SaveTo, writes the file, adds a performance log entry and queues a
 * language-configuration build item, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Utility;
using Csla;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    [Serializable]
    public class LanguageConfigInfo : XmlFileModelBase<LanguageConfigInfo>, ILocationDescriptor
    {
        #region 成员属性
        public LanguageInfoCollection LanguageInfos
        {
            get { return GetProperty(LanguageInfosProperty); }
            private set { SetProperty(LanguageInfosProperty, value); }
        }

        public static readonly PropertyInfo<LanguageInfoCollection> LanguageInfosProperty =
            RegisterProperty<LanguageInfoCollection>(c => c.LanguageInfos, RelationshipTypes.Child);
        #endregion

        #region DefaultLanguageInfoSN 属性
        /// <summary>
        /// DefaultLanguageInfoSN 属性
        /// </summary>
        ///
        public int DefaultLanguageInfoSN
        {
            get { return GetProperty(DefaultLanguageInfoSNProperty); }
            set { SetProperty(DefaultLanguageInfoSNProperty, value); }
        }

        /// <summary>
        /// Stores only a serial number, not a language object. Nothing in this class checks that
        /// LanguageInfos holds a language with this number.
        /// </summary>
        public static readonly PropertyInfo<int> DefaultLanguageInfoSNProperty =
            RegisterProperty<int>(c => c.DefaultLanguageInfoSN, RelationshipTypes.Child);
        #endregion

        #region 构造方法

        /// <summary>
        /// 初始化 LanguageConfigInfo 类新实例。
        /// </summary>
        public LanguageConfigInfo()
        {
        }
        #endregion

        protected override void Child_Create()
        {
            // Checks are bypassed while both starting values are set; base.Child_Create runs only
            // after they are in place.
            using (BypassPropertyChecks)
            {
                LanguageInfos = LanguageInfoCollection.CreateAsChildWithOneDefaultLanguage();
                DefaultLanguageInfoSN = 1;
            }

            base.Child_Create();
        }

        string ILocationDescriptor.Location
        {
            get { return StringParser.Parse("${res:语种设置}"); }
        }

        #region Load/Save methods

        /// <summary>
        /// 相对project的文件路径名
        /// </summary>
        public const string RelativeFileName = @"HMI\System\LanguageConfigInfo.cfg";

        private void LoadFromDto(LanguageConfigInfoDto languageConfigInfoDto)
        {
            if (languageConfigInfoDto == null)
            {
                throw new ArgumentNullException("languageConfigInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // When the file has no language list, the current LanguageInfos is kept, but
                // DefaultLanguageInfoSN below is still copied from the DTO.
                if (languageConfigInfoDto.LanguageInfos != null)
                {
                    LanguageInfos = LanguageInfoCollection.FetchAsChild(languageConfigInfoDto.LanguageInfos);
                }

                DefaultLanguageInfoSN = languageConfigInfoDto.DefaultLanguageInfoSN;
            }
        }

        protected override void Child_Fetch(string fileName)
        {
            base.Child_Fetch(fileName);

            LoadFromDto(DataContractSerializerHelper.LoadDto<LanguageConfigInfoDto>(fileName));
        }

        protected override void Save(string fileName)
        {
            // The log entry and the build item are added only after SaveDto returns; if writing
            // throws, neither of them happens.
            DataContractSerializerHelper.SaveDto(SaveTo(), fileName);

            PerfLog.AddPerfLog("Save LanguageConfigInfo", LogType.PerfLog);

            BuildQueueService.AddBuildItem(BuildItemType.LanguageConfig);
        }

        private LanguageConfigInfoDto SaveTo()
        {
            var dto = new LanguageConfigInfoDto();

            if (LanguageInfos != null)
            {
                // The list is sized to the item count; the collection then appends one DTO per
                // language.
                if (dto.LanguageInfos == null)
                {
                    dto.LanguageInfos = new
                        List<LanguageInfoDto>(LanguageInfos.Count);
                }
                LanguageInfos.Save(dto.LanguageInfos);
            }

            // The default serial number is written whether or not there is a language list.
            dto.DefaultLanguageInfoSN = DefaultLanguageInfoSN;

            return dto;
        }

        #endregion
    }
}
