/*
 * Tests pin down how TypedFilePath treats the FilePath union: building and reading each case,
 * joining a base with a relative tail, converting between Windows and Mingw text, adding a
 * trailing separator, and the equality, hashing, ordering and ToString of the cases. The three
 * static helpers build each case so the asserts stay short. Edge cases covered include an empty
 * base, a path already in the target form, and calls that mix styles, which are expected to throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Mbackup {
  public class TypedFilePathTests {
    static TypedFilePath.FilePath win(string p) => TypedFilePath.FilePath.NewWinPath(p);
    static TypedFilePath.FilePath mingw(string p) => TypedFilePath.FilePath.NewMingwPath(p);
    static TypedFilePath.FilePath portable(string p) => TypedFilePath.FilePath.NewPortablePath(p);

    [Fact]
    public void MakeAndReadBack() {
      TypedFilePath.FilePath m = mingw("/c/data");
      Assert.True(m.IsMingwPath);
      Assert.False(m.IsWinPath || m.IsPortablePath);
      // The Mingw case carries tag 1, which fixes its place among the three cases in the ordering
      // tests below.
      Assert.Equal(1, m.Tag);
      Assert.Equal("/c/data", ((TypedFilePath.FilePath.MingwPath)m).path);
      Assert.Equal("C:\\data", TypedFilePath.toString(win("C:\\data")));
      Assert.Equal("logs\\a", TypedFilePath.toString(portable("logs\\a")));
    }

    [Fact]
    public void JoinPath() {
      Assert.Equal(win("C:\\data\\a.txt"), TypedFilePath.joinPath(win("C:\\data"), portable("a.txt")));
      Assert.Equal(win("C:\\data\\a.txt"), TypedFilePath.joinPath(win("C:\\data\\"), win("a.txt")));
      Assert.Equal(mingw("/c/data/a.txt"), TypedFilePath.joinPath(mingw("/c/data"), portable("a.txt")));
      Assert.Equal(mingw("/c/data/a.txt"), TypedFilePath.joinPath(mingw("/c/data/"), mingw("a.txt")));
      // An empty Windows base still gets a separator before the tail, so "" and "a.txt" give
      // "\a.txt" rather than a bare "a.txt".
      Assert.Equal(win("\\a.txt"), TypedFilePath.joinPath(win(""), portable("a.txt")));
    }

    [Fact]
    public void ToWindowsForm() {
      Assert.Equal("C:\\data\\a.txt", TypedFilePath.toWinPath(mingw("/c/data/a.txt")));
      Assert.Equal("D:\\", TypedFilePath.toWinPath(mingw("/d/")));
      Assert.Equal("logs\\today.txt", TypedFilePath.toWinPath(mingw("logs/today.txt")));
      // Only Mingw paths are rewritten; Portable and Windows text comes back as given, even when
      // it looks like a Mingw drive.
      Assert.Equal("/c/a", TypedFilePath.toWinPath(portable("/c/a")));
      Assert.Equal("/c/a", TypedFilePath.toWinPath(win("/c/a")));
      Assert.Equal(win("C:\\data"), TypedFilePath.toWin(mingw("/c/data")));
      TypedFilePath.FilePath p = portable("a/b");
      // Assert.Same expects the very same instance back when there is nothing to convert, not an
      // equal copy.
      Assert.Same(p, TypedFilePath.toWin(p));
    }

    [Fact]
    public void ToMingwForm() {
      Assert.Equal("/c/data/a.txt", TypedFilePath.toMingwPath(win("C:\\data\\a.txt")));
      Assert.Equal("/d/", TypedFilePath.toMingwPath(win("D:\\")));
      Assert.Equal("logs/today.txt", TypedFilePath.toMingwPath(portable("logs\\today.txt")));
      // A path already tagged Mingw is returned untouched, so its backslashes stay.
      Assert.Equal("C:\\a", TypedFilePath.toMingwPath(mingw("C:\\a")));
      Assert.Equal(mingw("/c/data/"), TypedFilePath.toMingw(win("C:\\data\\")));
      TypedFilePath.FilePath p = portable("a\\b");
      Assert.Same(p, TypedFilePath.toMingw(p));
      string original = "C:\\Users\\ann\\x.txt";
      // A drive-letter Windows path survives the trip to Mingw form and back: "C:\Users\ann\x.txt"
      // to "/c/Users/ann/x.txt" and back again.
      Assert.Equal(original, TypedFilePath.toWinPath(TypedFilePath.toMingw(win(original))));
    }

    [Fact]
    public void EnsureDir() {
      Assert.Equal(win("C:\\data\\"), TypedFilePath.ensureDir(win("C:\\data")));
      Assert.Equal(win("C:\\data\\"), TypedFilePath.ensureDir(win("C:\\data\\")));
      Assert.Equal(mingw("/c/data/"), TypedFilePath.ensureDir(mingw("/c/data")));
      Assert.Equal(mingw("/c/data/"), TypedFilePath.ensureDir(mingw("/c/data/")));
      Assert.Equal(win("\\"), TypedFilePath.ensureDir(win("")));
    }

    [Fact]
    public void CompareAsKeysAndSort() {
      var seen = new Dictionary<TypedFilePath.FilePath, int> { [win("C:\\a")] = 1 };
      Assert.True(seen.ContainsKey(win("C:\\a")));
      Assert.Equal(win("C:\\a").GetHashCode(), win("C:\\a").GetHashCode());
      var sorted = new List<TypedFilePath.FilePath> { portable("a"), win("b"), win("B"), mingw("a") };
      sorted.Sort();
      // Sorting goes by case first (Windows, then Mingw, then Portable), then by text, where "B"
      // comes before "b".
      Assert.Equal(new[] { win("B"), win("b"), mingw("a"), portable("a") }, sorted);
    }

    [Fact]
    public void ShowPath() {
      Assert.Equal("WinPath \"C:\\data\"", win("C:\\data").ToString());
      Assert.Equal("PortablePath \"a/b\"", portable("a/b").ToString());
    }

    [Fact]
    public void MisuseThrows() {
      Assert.Throws<Exception>(() => TypedFilePath.joinPath(win("C:\\a"), mingw("b")));
      Assert.Throws<Exception>(() => TypedFilePath.joinPath(mingw("/c/a"), win("b")));
      // A Portable base cannot be joined onto or made a directory; only Windows and Mingw bases
      // accept a tail.
      Assert.Throws<Exception>(() => TypedFilePath.joinPath(portable("a"), portable("b")));
      Assert.Throws<Exception>(() => TypedFilePath.ensureDir(portable("a")));
    }

    [Fact]
    public void OrderIsNullThenStyleThenText() {
      Assert.True(win("z").CompareTo(mingw("a")) < 0);
      Assert.True(mingw("a").CompareTo(win("z")) > 0);
      var sorted = new[] { mingw("a"), null, win("z") }.OrderBy(p => p).ToArray();
      // The default comparer puts null ahead of every path.
      Assert.Equal(new[] { null, win("z"), mingw("a") }, sorted);
    }

    [Fact]
    public void EqualityIsStyleAndExactText() {
      // Equality is exact and case-sensitive, so two spellings of the same Windows folder are
      // different keys.
      Assert.NotEqual(win("C:\\A"), win("c:\\a"));
      Assert.NotEqual(win("C:\\A"), portable("C:\\A"));
      Assert.False(win("a").Equals((object)"a"));
      Assert.False(win("a").Equals((TypedFilePath.FilePath)null));
    }
  }
}
