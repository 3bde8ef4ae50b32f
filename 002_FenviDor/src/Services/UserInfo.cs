using System;

namespace FenviDor.Services
{
    /// <summary>
    /// The corporation user id is nullable, so it stays null when no corporation id is set.
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// 用户Id（唯一）
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// 企业用户Id
        /// </summary>
        public Guid? CorporationUserId { get; set; }
    }
}
