/*
 * Pairs a string UserId with an optional, nullable CorporationUserId Guid.
 */
using System;

namespace FenviDor.Services.EventLog
{
    public class UserInfo
    {
        public string UserId { get; set; }

        public Guid? CorporationUserId { get; set; }
    }
}
