/*
 * Holds the version parts as compile-time string constants, with FullVersion repeating them in
 * dotted order.
 */
using Torvoto.Annotations;

internal static class RevisionClass
{
    public const string Major = "3";
    public const string Minor = "0";
    public const string Build = "15215";

    [CanBeNull]
    public const string VersionName = null;

    public const string Revision = "0";

    public const string FullVersion = "3.0.15215.0";
}
