/*
 * Holds the list of user levels and moves it between a configuration file, its record and the
 * models. Loading goes from file to record to one UserLevelModel per entry. Saving builds a new
 * record from the list and hands it to the serializer helper for the given path.
 */
using System;
using System.Linq;

using Torvoto;
using Torvoto.Annotations;
using FenviDor.Utility;

namespace FenviDor.Hmi.Models
{
    [Serializable]
    public class UserLevelConfigModel : ModelBaseModel
    {
        /// <summary>
        /// Fixed relative path with backslash separators.
        /// </summary>
        public String RelativeFileName { get { return @"HMI\System\UserLevelConfigInfo.cfg"; } }

        public  System.Collections.Generic.List<UserLevelModel> UserLevelInfos { get; set; }


        [NotNull]
        public static UserLevelConfigModel Load([NotNull] FileName fileName)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            // No existence check is made before reading, unlike TextLibConfigModel.Load, which
            // returns an empty model for a missing file.
            return Load(DataContractSerializerHelper.LoadDto<FenviDor.HMI.UserLevelConfigInfoDto>(fileName));

        }

        [NotNull]
        public static UserLevelConfigModel Load(FenviDor.HMI.UserLevelConfigInfoDto dto)
        {
            if (dto == null)
                throw new ArgumentNullException("dto");

            UserLevelConfigModel userLevelConfigModel = new UserLevelConfigModel();
            userLevelConfigModel.LoadCore(dto);
            return userLevelConfigModel;
        }


        private void LoadCore(FenviDor.HMI.UserLevelConfigInfoDto userLevelConfigInfoDto)
        {
            // When the record has no list, UserLevelInfos stays null rather than empty, and Save
            // then leaves the record's list unset too.
            if (userLevelConfigInfoDto.UserLevelInfos != null)
            {
               UserLevelInfos =
                    userLevelConfigInfoDto.UserLevelInfos.Select(UserLevelModel.Load).ToList();
            }
        }

        [NotNull]
        public FenviDor.HMI.UserLevelConfigInfoDto Save()
        {
            FenviDor.HMI.UserLevelConfigInfoDto dto = new FenviDor.HMI.UserLevelConfigInfoDto();
            if (this.UserLevelInfos != null)
            {
                dto.UserLevelInfos =
                    this.UserLevelInfos.Select(t => t.Save()).ToList();
            }
            return dto;
        }

        public void Save(String fileName)
        {
            // Builds a fresh record through Save() and writes it to the given path.
            DataContractSerializerHelper.SaveDto(Save(),fileName);
        }
    }
}
