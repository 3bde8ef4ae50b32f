using System;
using System.Runtime.Serialization;

namespace FenviDor.Account
{
    /// <summary>
    /// 登录信息
    /// </summary>
    [DataContract(Name = "Login", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class LoginDto
    {
        /// <summary>
        /// 用户名
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "UserName")]
        public string UserName { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Password")]
        public string Password { get; set; }

        /// <summary>
        /// 记住密码
        /// </summary>
        [DataMember(EmitDefaultValue = true, Name = "RememberPassword")]
        public bool RememberPassword { get; set; }

        /// <summary>
        /// 刷新令牌
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "RefreshToken")]
        public string RefreshToken { get; set; }

        /// <summary>
        /// 访问令牌
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "AccessToken")]
        public string AccessToken { get; set; }

        /// <summary>
        /// 选中的域键
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "SelectedDomainKey")]
        public string SelectedDomainKey { get; set; }

        /// <summary>
        /// 已登录
        /// </summary>
        [DataMember(EmitDefaultValue = true, Name = "IsLoggedIn")]
        public bool IsLoggedIn { get; set; }

        /// <summary>
        /// 保持登录
        /// </summary>
        [DataMember(EmitDefaultValue = true, Name = "KeepLogged")]
        public bool KeepLogged { get; set; }

        /// <summary>
        /// 保持登录的到期时间
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "LongiExpirationTime")]
        public DateTime LongiExpirationTime { get; set; }
    }
}
