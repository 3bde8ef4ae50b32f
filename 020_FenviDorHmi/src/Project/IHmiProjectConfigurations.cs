/*
 * Exposes the project's default font name, marked NotNull, so callers can use it directly.
 */
namespace FenviDor.Hmi.Project
{
    using Torvoto.Annotations;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface IHmiProjectConfigurations
    {
        [NotNull]
        string DefaultFontName { get; }
    }
}
