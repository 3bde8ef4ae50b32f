/// <summary>
/// Revision数の取得
/// </summary>
internal static class RevisionClass {
  public const string Major = "1";
  public const string Minor = "0";
  public const string Build = "3443";
  public const string Revision = "0";

  public const string VersionName = "Beta";

  /// <summary>
  /// FullVersion is a literal and is not built from Major, Minor, Build and Revision, so editing
  /// those constants leaves it unchanged; only VersionName is appended.
  /// </summary>
  public const string FullVersion = "1.0.3443.0" + "-" + VersionName;
}
