namespace RallaVik
{
  /// <summary>
  /// Version constants. FullVersion is MajorVersion with the build number appended, e.g. 5.3.0 plus
  /// 316 gives 5.3.0.316.
  /// </summary>
  public struct RennetorVersion
  {
    private const string name = "5.3";
    private const string major = "0";
    private const string build = "316";
    /// <summary>
    /// These public strings must stay in step with the private parts above.
    /// </summary>
    public const string MajorVersion = "5.3.0";
    public const string FullVersion = "5.3.0.316";
  }
}
