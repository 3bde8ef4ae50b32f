/*
 * Text settings: how texts are used and a localized text library id that may be null.
 */
using System;
using FenviDor.Hmi.Components.Text;

namespace FenviDor.Hmi.Components.Common.LocalizedTexts
{
    public interface ILocalizedTextsData
    {
        TextUsingType UsingType { get; }
        Guid? LocalizedTextLibId { get; }
    }
}
