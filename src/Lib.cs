using Microsoft.FSharp.Core;

namespace Mbackup {
  [CompilationMapping(SourceConstructFlags.Module)]
  public static class Lib {
    public static string ensureWinDir(string path) =>
      path.EndsWith("\\") ? path : path + "\\";
    public static string ensureDir(string path) =>
      path.EndsWith("/") ? path : path + "/";
    /// <summary>
    /// "C:\data\a.txt" becomes "/c/data/a.txt": the drive letter goes to lower case after a "/".
    /// </summary>
    public static string toMingwPath(string path) {
      string rest = path;
      string drive = "";
      if (path.Length >= 2 && path[1] == ':' && char.IsLetter(path[0]))
      {
        drive = "/" + char.ToLowerInvariant(path[0]);
        rest = path.Substring(2);
      }
      return drive + rest.Replace('\\', '/');
    }
    /// <summary>
    /// "/c/data/a.txt" becomes "C:\data\a.txt": a leading "/x" followed by "/" or the end is a drive.
    /// </summary>
    public static string toWinPath(string path) {
      string rest = path;
      string drive = "";
      if (path.Length >= 2 && path[0] == '/' && char.IsLetter(path[1])
          && (path.Length == 2 || path[2] == '/'))
      {
        drive = char.ToUpperInvariant(path[1]) + ":";
        rest = path.Substring(2);
      }
      return drive + rest.Replace('/', '\\');
    }
  }
}
