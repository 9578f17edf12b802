/*
 * Holds compile-time constants that describe the build and the program, read directly as fixed
 * strings and one integer, with no instance or setup needed.
 */
namespace Crossfire
{
  /// <summary>
  /// BuildInfo stores build information.
  /// </summary>
  public static class BuildInfo
  {
    /// <summary>
    /// The value ends with a space, so appending BuildTime directly gives a date and time separated
    /// by one space.
    /// </summary>
    public const string BuildDate = "2024-07-26 ";
    public const string BuildTime = "12:06 PM";
    public const string BuildVersion = "v0.8.8-0-g72c2ca4";
    public const string BuildBranch = "main";
    public const string BuildTag = "v0.8.8";
    public const int BuildCommitsFromTag = 0;
    public const string BuildCommit = "72c2ca403d19dd6c";

    public const string ProgramName = "Crossfire DockWindow Client";
    public const string ProgramDesc = "Client for Crossfire - The Multiplayer Adventure Game";
    public const string ProgramVersion = "Crossfire DockWindow Client v0.8.8.0";
  }
}
