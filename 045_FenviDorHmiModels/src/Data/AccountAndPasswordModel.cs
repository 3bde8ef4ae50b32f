/*
 * Copies an on/off switch, a user name and a password between an AccountAndPasswordInfoDto and a
 * serializable model. Load builds a model from a DTO, Save writes the model's values into a given
 * DTO, and Clone gives an independent copy.
 */
using System;
using FenviDor.Hmi.Data;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Data
{
    [Serializable]
    public class AccountAndPasswordModel : IAccountAndPasswordModel
    {
        public bool UseAccountAndPwd { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// A null DTO throws here rather than producing an empty model.
        /// </summary>
        public static AccountAndPasswordModel Load(AccountAndPasswordInfoDto accountAndPasswordInfoDto)
        {
            if (accountAndPasswordInfoDto == null) throw new ArgumentNullException("accountAndPasswordInfoDto");

            var res = new AccountAndPasswordModel();
            res.LoadCore(accountAndPasswordInfoDto);
            return res;
        }

        private void LoadCore(AccountAndPasswordInfoDto accountAndPasswordInfoDto)
        {
            UseAccountAndPwd = accountAndPasswordInfoDto.UseAccountAndPwd;
            UserName = accountAndPasswordInfoDto.UserName;
            Password = accountAndPasswordInfoDto.Password;
        }

        public void Save(AccountAndPasswordInfoDto accountAndPasswordInfoDto)
        {
            if (accountAndPasswordInfoDto == null)
                accountAndPasswordInfoDto = new AccountAndPasswordInfoDto();

            accountAndPasswordInfoDto.UseAccountAndPwd = UseAccountAndPwd;
            accountAndPasswordInfoDto.UserName = UserName;
            accountAndPasswordInfoDto.Password = Password;
        }

        /// <summary>
        /// MemberwiseClone copies all three fields. The bool is a value and strings are immutable,
        /// so changing the clone never alters the original.
        /// </summary>
        public AccountAndPasswordModel Clone()
        {
            return (AccountAndPasswordModel) MemberwiseClone();
        }
    }
}
