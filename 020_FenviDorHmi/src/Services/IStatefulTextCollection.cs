namespace FenviDor.Hmi.Services
{
    using System.Collections.Generic;
    using Torvoto.Annotations;
    using FenviDor.Validation;

    /// <summary>
    /// 表示一组状态的文本，可用于进行文本解析的支持。<br />
    /// 此例内部的文本状态与语言的含义请参阅项目工程《文本库.docx》。
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public interface IStatefulTextCollection
    {
        /// <summary>
        /// 获取当前状态的ID
        /// </summary>
        int StateId { get; }

        /// <summary>
        /// 获取当前状态下的文本集合
        /// </summary>
        IEnumerable<ILocalizedText> Text { get; }
    }
}
