using System;

namespace Mbackup {
  /// <summary>
  /// Joins a Windows base folder and a relative tail, then prints the result, its Mingw form and
  /// that form back in Windows form.
  /// </summary>
  public static class Program {
    public static void Main(string[] args) {
      string baseDir = args.Length > 0 ? args[0] : "C:\\Users\\ann";
      string tail = args.Length > 1 ? args[1] : "docs\\report.txt";
      TypedFilePath.FilePath joined = TypedFilePath.joinPath(
        TypedFilePath.FilePath.NewWinPath(baseDir),
        TypedFilePath.FilePath.NewPortablePath(tail));
      TypedFilePath.FilePath mingw = TypedFilePath.toMingw(joined);
      Console.WriteLine(TypedFilePath.toString(joined));
      Console.WriteLine(TypedFilePath.toString(mingw));
      Console.WriteLine(TypedFilePath.toWinPath(mingw));
    }
  }
}
