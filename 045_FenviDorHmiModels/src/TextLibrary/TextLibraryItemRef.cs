/*
 * Holds a reference to one text library entry. The constructor stores the item ID, an optional
 * status ID that may be null, and the Location where the text is used. Get-only properties then
 * expose these values unchanged.
 */
using System;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.TextLibrary
{
    /// <summary>文本库文本引用。</summary>
    public class TextLibraryItemRef
    {
        /// <summary>
        /// 初始化TextLibraryItemRef的新实例。
        /// </summary>
        /// <param name="itmeId">文本库文本ID。</param>
        /// <param name="statusId">文本状态ID。</param>
        /// <param name="location">文本所在位置。</param>
        public TextLibraryItemRef(Guid itmeId, int? statusId, Location location)
        {
            ItmeId = itmeId;
            StatusId = statusId;
            Location = location;
        }

        /// <summary>获取文本库文本ID。</summary>
        public Guid ItmeId { get; }

        /// <summary>获取文本状态ID。</summary>
        public int? StatusId { get; }

        /// <summary>获取文本所在位置。</summary>
        public Location Location { get; }
    }
}
