/*
 * Identifies a text entry by Guid and groups its texts by state through IStatefulTextCollection.
 * Each of those collections holds a state id and localized texts.
 */
using System;
using System.Collections.Generic;
using FenviDor.Validation;
using FenviDor.Hmi.Services;
namespace FenviDor.Hmi.TextLibrary
{
    [CheckTypePublic, CheckMemberPublic]
    public interface ITextLibItem
    {
        /// <summary>
        /// 获取静态文本或动态文本Id.
        /// </summary>
        Guid Id { get;}

        /// <summary>
        /// 获得所有的状态文本集合
        /// </summary>
        IEnumerable<IStatefulTextCollection> StateTextCollection { get; }
    }
}
