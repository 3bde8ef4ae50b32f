/*
 * Holds a static text's normal settings, and defines the enum that UsingType takes to pick the
 * string's source: a text library, a typed label or a string table. TextLib is the zero value, so
 * an unset UsingType means the text library. The remaining members hold, by their names, the
 * library id and status number, the per-language content entries and their position, and the
 * string table name, id type, fixed id and id address.
 */
namespace FenviDor.Hmi.Components.Graphicses.StaticText
{
    using System;
    using System.Collections.Generic;
    using Address;
    using Components.Common;
    using Configurations.Language;

    /// <summary>
    ///     定义静态文本的普通设定的接口。
    /// </summary>
    public interface IStaticTextNormalModel
    {
        /// <summary>
        ///     获取在静态文本中所使用的文本类型。
        /// </summary>
        StaticTextUsingType UsingType
        {
            get;
        }

        Guid TextLibId
        {
            get;
        }

        int TextStatusSN
        {
            get;
        }

        bool IsLanguageIndependent
        {
            get;
        }

        /// <summary>
        /// AllowSetLabelPosition is settable, and so are all the members of the TagPosition it goes
        /// with.
        /// </summary>
        bool AllowSetLabelPosition
        {
            get; set;
        }

        IStaticTextTagPositionModel TagPosition
        {
            get;
        }

        IEnumerable<IStaticTextContentModel> StaticTextContentInfos
        {
            get;
        }

        /// <summary>
        /// Add and Insert each take a language configuration item and return a content entry.
        /// Insert also takes an index into the content sequence.
        /// </summary>
        IStaticTextContentModel Add(IReadonlyLanguageConfigItem languageConfig);

        IStaticTextContentModel Insert(int index, IReadonlyLanguageConfigItem languageConfig);

        IStaticTextContentModel TryGetItemById(int languageId);

        string SelectedStringTableName
        {
            get;
        }

        VariableType StringIdType
        {
            get;
        }

        int SelectedStringId
        {
            get;
        }

        IWritableAddress SelectedStringIdAddress
        {
            get;
        }
    }

    /// <summary>
    ///     表示静态文本的多国语言设定中可使用的文本类型的枚举。
    /// </summary>
    public enum StaticTextUsingType
    {
        /// <summary>
        ///     使用外部文本库中的字符串。
        /// </summary>
        TextLib = 0x00,
        /// <summary>
        ///     直接输入字符串。
        /// </summary>
        Label = 0x01,
        /// <summary>
        ///     使用字符串表中的字符串。
        /// </summary>
        StringTable = 0x02
    }
}
