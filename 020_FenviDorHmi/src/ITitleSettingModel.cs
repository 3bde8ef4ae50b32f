using System;
using System.Collections.Generic;

namespace FenviDor.Hmi
{
    /// <summary>
    /// The title of a window or part: taken from the text library (TextLibID) or written per
    /// language (TitleSettingContentInfos), with an optional background colour.
    /// </summary>
    public interface ITitleSettingModel
    {
        TitleSettingType Type { get; }

        Guid TextLibID { get; }

        IEnumerable<ITitleSettingContentModel> TitleSettingContentInfos { get; }

        bool IsNeedCheckRule { get; }

        bool IsUseBackgroundColor { get; }

        string BackgroundColor { get; }
    }

    /// <summary>
    /// The title text of one language and the font it is shown with.
    /// </summary>
    public interface ITitleSettingContentModel
    {
        int LanguageSN { get; }

        string LabelContent { get; }

        IFontModel FontInfo { get; }
    }
}
