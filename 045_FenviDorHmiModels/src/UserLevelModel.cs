/*
 * Copies a single user level (its number, password and description) between the model and its
 * record. Load reads all three fields, and Save returns a new record holding the same three.
 */
using System;
using Torvoto;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models
{
    [Serializable]
    public class UserLevelModel : ModelBaseModel
    {
        public Int32 Level { get; set; }

        public String Password { get; set; }

        public String Description { get; set; }

        [NotNull]
        public static UserLevelModel Load(FenviDor.HMI.UserLevelInfoDto userLevelInfoDto)
        {
            if (userLevelInfoDto == null)
                throw new ArgumentNullException("userLevelInfoDto");

            UserLevelModel userLevelModel = new UserLevelModel();
            userLevelModel.LoadCore(userLevelInfoDto);
            return userLevelModel;
        }

        private void LoadCore(FenviDor.HMI.UserLevelInfoDto userLevelInfoDto)
        {
            // Values pass straight through with no range or empty checks, in both directions.
            this.Level = userLevelInfoDto.Level;
            this.Password = userLevelInfoDto.Password;
            this.Description = userLevelInfoDto.Description;

        }

        [NotNull]
        public FenviDor.HMI.UserLevelInfoDto Save()
        {
            return new FenviDor.HMI.UserLevelInfoDto
                       {
                           Level = this.Level,
                           Password = this.Password,
                           Description = this.Description
                       };
        }
    }
}
