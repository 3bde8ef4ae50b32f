/*
 * A chosen language, given by its integer id and culture.
 */
using System.Globalization;

namespace FenviDor.Hmi.Configurations.Language
{
    public interface ISelectedLanguageItem
    {
        int Id { get; }
        CultureInfo Culture { get; }
    }
}
