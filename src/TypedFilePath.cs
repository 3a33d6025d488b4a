/*
 * Models a file path as a three-case union (Windows, Mingw or portable), each case wrapping one
 * string, and supplies functions that join, convert and render those paths. joinPath and ensureDir
 * choose their behaviour with type tests on the case and throw on combinations they do not handle.
 * Conversions between Mingw and Windows text are delegated to Lib helpers. Case objects are
 * immutable and built only through the New* factories. Equality, hashing and ordering all use the
 * case Tag first and the stored text second, so two cases holding identical text are never equal.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;

namespace Mbackup {
  [CompilationMapping(SourceConstructFlags.Module)]
  public static class TypedFilePath {
    /// <summary>
    /// The first argument decides the result's case. A WinPath base accepts a WinPath or
    /// PortablePath tail, and a MingwPath base accepts a MingwPath or PortablePath tail. The base
    /// text passes through Lib.ensureWinDir or Lib.ensureDir, and the tail text is then appended by
    /// plain concatenation. Every other pairing throws, for example a WinPath base with a MingwPath
    /// tail.
    /// </summary>
    [CompilationArgumentCounts(new int[]{1, 1})]
    public static TypedFilePath.FilePath
      joinPath(TypedFilePath.FilePath part1, TypedFilePath.FilePath part2)
      {
      string _path;
      string _path2;
      if (part1 is TypedFilePath.FilePath.WinPath winBase)
      {
        _path = winBase._path;
        if (part2 is TypedFilePath.FilePath.WinPath winTail)
        {
          _path2 = winTail._path;
        }
        else if (part2 is TypedFilePath.FilePath.PortablePath portableTail)
        {
          _path2 = portableTail._path;
        }
        else
        {
          // Also reached when part2 is null, because a type test on null fails.
          throw new Exception(
            "Coding error. trying to join different Path type");
        }
        return TypedFilePath.FilePath.NewWinPath(
          Lib.ensureWinDir(_path) + _path2);
      }
      if (part1 is TypedFilePath.FilePath.MingwPath mingwBase)
      {
        _path = mingwBase._path;
        if (part2 is TypedFilePath.FilePath.MingwPath mingwTail)
        {
          _path2 = mingwTail._path;
        }
        else if (part2 is TypedFilePath.FilePath.PortablePath portableTail)
        {
          _path2 = portableTail._path;
        }
        else
        {
          throw new Exception(
            "Coding error. trying to join different Path type");
        }
        return TypedFilePath.FilePath.NewMingwPath(
          Lib.ensureDir(_path) + _path2);
      }
      // Reached for a PortablePath base and also for a null part1.
      throw new Exception("Coding error. joinPath first path should not be PortablePath");
      }
    /// <summary>
    /// Returns the stored text with no conversion. A null argument fails both type tests, so the
    /// final cast yields null and reading _path then throws NullReferenceException.
    /// </summary>
    public static string
      toString(TypedFilePath.FilePath tpath)
      {
      if (tpath is TypedFilePath.FilePath.MingwPath mingw)
      {
        return mingw._path;
      }
      if (tpath is TypedFilePath.FilePath.PortablePath portable)
      {
        return portable._path;
      }
      return ((TypedFilePath.FilePath.WinPath)tpath)._path;
      }
    /// <summary>
    /// PortablePath and WinPath text is returned as stored, and only MingwPath text is rewritten by
    /// Lib.toWinPath.
    /// </summary>
    public static string toWinPath(TypedFilePath.FilePath tpath) =>
      tpath is TypedFilePath.FilePath.PortablePath portable
        ? portable._path
        : tpath is TypedFilePath.FilePath.MingwPath mingw
          ? Lib.toWinPath(mingw._path)
          : ((TypedFilePath.FilePath.WinPath)tpath)._path;
    /// <summary>
    /// Only a MingwPath is rewrapped as a WinPath. WinPath and PortablePath arguments come back as
    /// the same object, so the result can still be a PortablePath.
    /// </summary>
    public static TypedFilePath.FilePath toWin(TypedFilePath.FilePath tpath) {
      if (tpath is TypedFilePath.FilePath.MingwPath mingw)
      {
        return TypedFilePath.FilePath.NewWinPath(
          Lib.toWinPath(mingw._path));
      }
      return tpath;
    }
    /// <summary>
    /// Unlike toWinPath, PortablePath text also goes through the conversion here. Only MingwPath
    /// text is returned untouched.
    /// </summary>
    public static string
      toMingwPath(TypedFilePath.FilePath tpath)
      {
      if (tpath is TypedFilePath.FilePath.PortablePath portable)
      {
        return Lib.toMingwPath(portable._path);
      }
      if (tpath is TypedFilePath.FilePath.MingwPath mingw)
      {
        return mingw._path;
      }
      return Lib.toMingwPath(((TypedFilePath.FilePath.WinPath)tpath)._path);
      }
    /// <summary>
    /// Only a WinPath is converted. MingwPath and PortablePath values are returned unchanged.
    /// </summary>
    public static TypedFilePath.FilePath toMingw(TypedFilePath.FilePath tpath)
    {
      if (tpath is TypedFilePath.FilePath.WinPath win)
      {
        return TypedFilePath.FilePath.NewMingwPath(
          Lib.toMingwPath(win._path));
      }
      return tpath;
    }
    /// <summary>
    /// Appends the separator that matches the case, unless it is already present: a backslash for
    /// WinPath and a slash for MingwPath. For example, WinPath "C:\data" becomes "C:\data\", while
    /// "C:\data\" keeps its text. An empty string becomes a lone separator. A new object is
    /// returned even when the text is unchanged. PortablePath throws, and null fails at the WinPath
    /// cast.
    /// </summary>
    public static TypedFilePath.FilePath ensureDir(TypedFilePath.FilePath tpath) {
      string _path;
      string dirPath;
      if (!(tpath is TypedFilePath.FilePath.MingwPath))
      {
        if (tpath is TypedFilePath.FilePath.PortablePath)
        {
          throw new Exception(
            "Coding error. ensureDir should not be called on PortablePath");
        }
        _path = ((TypedFilePath.FilePath.WinPath)tpath)._path;
        if (_path.EndsWith("\\"))
        {
          dirPath = _path;
        }
        else
        {
          dirPath = _path + "\\";
        }
        return TypedFilePath.FilePath.NewWinPath(dirPath);
      }
      _path = ((TypedFilePath.FilePath.MingwPath)tpath)._path;
      if (_path.EndsWith("/"))
      {
        dirPath = _path;
      }
      else
      {
        dirPath = _path + "/";
      }
      return TypedFilePath.FilePath.NewMingwPath(dirPath);
    }
    /// <summary>
    /// Abstract base of the three nested case classes. The CompilationMapping case indices 0, 1 and
    /// 2 match the numbers returned by Tag.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    public abstract class
      FilePath : IEquatable<TypedFilePath.FilePath>, IStructuralEquatable,
        IComparable<TypedFilePath.FilePath>, IComparable,
        IStructuralComparable
    {
      [Serializable]
      [SpecialName]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(TypedFilePath.FilePath.WinPathDebugView))]
      public class WinPath : TypedFilePath.FilePath {
        /// <summary>
        /// Set once by the constructor. The module functions read this field directly instead of
        /// going through the path property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string
          _path;
        [DebuggerNonUserCode]
        internal WinPath(
          string _path)
          : base()
        {
          this._path = _path;
        }
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public string
          path
          {
          [DebuggerNonUserCode]
          get {
            return this._path;
          }
        }
      }
      [Serializable]
      [SpecialName]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(TypedFilePath.FilePath.MingwPathDebugView))]
      public class MingwPath : TypedFilePath.FilePath {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string
          _path;
        [DebuggerNonUserCode]
        internal MingwPath(
          string _path)
          : base()
        {
          this._path = _path;
        }
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        public string
          path
          {
          [DebuggerNonUserCode]
          get {
            return this._path;
          }
        }
      }
      [Serializable]
      [SpecialName]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(TypedFilePath.FilePath.PortablePathDebugView))]
      public class PortablePath
        : TypedFilePath.FilePath {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string
          _path;
        [DebuggerNonUserCode]
        internal PortablePath(
          string _path)
          : base()
        {
          this._path = _path;
        }
        [DebuggerNonUserCode]
        [CompilationMapping(
          SourceConstructFlags.Field, 2, 0)]
        public string
          path
          {
          [DebuggerNonUserCode]
          get {
            return this._path;
          }
        }
      }
      /// <summary>
      /// Internal, so outside code can only obtain instances through the New* factories.
      /// </summary>
      [DebuggerNonUserCode]
      internal FilePath() { }
      [CompilationMapping(
        SourceConstructFlags.UnionCase, 0)]
      public static TypedFilePath.FilePath
        NewWinPath(string _path)
        {
        return new TypedFilePath.FilePath.WinPath(
          _path);
      }
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      [DebuggerNonUserCode]
      public bool IsWinPath {
        [DebuggerNonUserCode]
        get => this is TypedFilePath.FilePath.WinPath;
      }
      [CompilationMapping(
        SourceConstructFlags.UnionCase, 1)]
      public static TypedFilePath.FilePath
        NewMingwPath(string _path)
        {
        return new TypedFilePath.FilePath.MingwPath(
          _path);
      }
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      [DebuggerNonUserCode]
      public bool IsMingwPath {
        [DebuggerNonUserCode]
        get => this is TypedFilePath.FilePath.MingwPath;
      }
      [CompilationMapping(
        SourceConstructFlags.UnionCase, 2)]
      public static TypedFilePath.FilePath
        NewPortablePath(string _path)
        {
        return
          new TypedFilePath.FilePath.PortablePath(
            _path);
      }
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      [DebuggerNonUserCode]
      public bool IsPortablePath {
        [DebuggerNonUserCode]
        get => this is TypedFilePath.FilePath.PortablePath;
      }
      /// <summary>
      /// Computed from type tests rather than stored: PortablePath gives 2, MingwPath gives 1, and
      /// anything else gives 0. CompareTo and GetHashCode depend on these exact numbers.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      [DebuggerNonUserCode]
      public int Tag {
        [DebuggerNonUserCode]
        get =>
          !(this is TypedFilePath.FilePath.PortablePath)
            ? this is TypedFilePath.FilePath.MingwPath ? 1 : 0
            : 2;
      }
      /// <summary>
      /// Backs the DebuggerDisplay attributes by formatting the value with the F# %A printer.
      /// </summary>
      [DebuggerNonUserCode]
      [SpecialName]
      internal object __DebugDisplay()
        =>
          ExtraTopLevelOperators
            .PrintFormatToString(
              new PrintfFormat<FSharpFunc<TypedFilePath.FilePath, string>, Unit, string, string>(
                "%+0.8A"))
            .Invoke(this);
      public override string
        ToString()
        {
        return
          ExtraTopLevelOperators
            .PrintFormatToString(
              new PrintfFormat<FSharpFunc<TypedFilePath.FilePath, string>,
                Unit, string, string, TypedFilePath.FilePath>(
                    "%+A"))
            .Invoke(this);
      }
      /// <summary>
      /// A null argument makes this value sort after it, so the method returns 1. Values of
      /// different cases compare by Tag difference, so every WinPath sorts before every MingwPath,
      /// and those sort before every PortablePath. Within one case the text is compared ordinally,
      /// so "C:\A" and "c:\a" are different.
      /// </summary>
      public int CompareTo(
        TypedFilePath.FilePath obj)
        {
        if (obj == null)
        {
          return 1;
        }
        int tag = this.Tag;
        int objTag = obj.Tag;
        if (tag != objTag)
        {
          return tag - objTag;
        }
        return string.CompareOrdinal(
          TypedFilePath.toString(this),
          TypedFilePath.toString(obj));
      }
      /// <summary>
      /// The cast throws InvalidCastException for an object that is not a FilePath. A null argument
      /// passes through and yields 1.
      /// </summary>
      public int CompareTo(object obj) =>
        CompareTo((TypedFilePath.FilePath)obj);
      /// <summary>
      /// The supplied comparer is ignored, so ordering is always ordinal on the text.
      /// </summary>
      public int CompareTo(
        object obj,
        IComparer comp)
        =>
          CompareTo((TypedFilePath.FilePath)obj);
      /// <summary>
      /// The comparer argument is ignored. The text's hash is combined with (tag &lt;&lt; 6) + (tag
      /// &gt;&gt; 2) and a fixed constant. For tag 1 the tag term is 64 + 0 = 64, and for tag 2 it
      /// is 128 + 0 = 128. Null text contributes 0. Because it is built from the same tag and text
      /// that Equals checks, equal values always hash alike.
      /// </summary>
      public int GetHashCode(
        IEqualityComparer comp)
        {
        int tag = this.Tag;
        string path = TypedFilePath.toString(this);
        int pathHash = path != null ? path.GetHashCode() : 0;
        return -1640531527 + (pathHash + ((tag << 6) + (tag >> 2)));
      }
      public sealed override int GetHashCode() =>
        GetHashCode(
          LanguagePrimitives
            .GenericEqualityComparer);
      /// <summary>
      /// Non-FilePath objects, null included, are unequal, and the comparer is ignored.
      /// </summary>
      public bool Equals(object obj,
        IEqualityComparer comp)
        =>
          obj is TypedFilePath.FilePath other
            ? Equals(other)
            : false;
      /// <summary>
      /// Requires the same Tag and ordinally equal text. So WinPath "a" never equals PortablePath
      /// "a", and "A" never equals "a".
      /// </summary>
      public bool Equals(TypedFilePath.FilePath obj) =>
        obj == null
          ? false
          : this.Tag == obj.Tag
            && string.Equals(
                 TypedFilePath.toString(this),
                 TypedFilePath.toString(obj));
      public sealed override bool Equals(object obj) =>
        obj is TypedFilePath.FilePath other
          ? Equals(other)
          : false;
      /// <summary>
      /// Shows only the wrapped path when a WinPath is inspected in the debugger.
      /// </summary>
      [SpecialName]
      internal class WinPathDebugView {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TypedFilePath.FilePath.WinPath
          _obj;
        [DebuggerNonUserCode]
        public WinPathDebugView(TypedFilePath.FilePath.WinPath obj) {
          this._obj = obj;
        }
        [DebuggerNonUserCode]
        [CompilationMapping(
          SourceConstructFlags.Field, 0, 0)]
        public string
          path
          {
          [DebuggerNonUserCode]
          get {
            return this._obj._path;
          }
        }
      }
      /// <summary>
      /// Shows only the wrapped path when a MingwPath is inspected in the debugger.
      /// </summary>
      [SpecialName]
      internal class MingwPathDebugView {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TypedFilePath.FilePath.MingwPath _obj;
        [DebuggerNonUserCode]
        public MingwPathDebugView(TypedFilePath.FilePath.MingwPath obj) {
          this._obj = obj;
        }
        [DebuggerNonUserCode]
        [CompilationMapping(
          SourceConstructFlags.Field, 1, 0)]
        public string
          path
          {
          [DebuggerNonUserCode]
          get {
            return this._obj._path;
          }
        }
      }
      /// <summary>
      /// Shows only the wrapped path when a PortablePath is inspected in the debugger.
      /// </summary>
      [SpecialName]
      internal class PortablePathDebugView
        {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TypedFilePath.FilePath.PortablePath
          _obj;
        [DebuggerNonUserCode]
        public PortablePathDebugView(
          TypedFilePath.FilePath.PortablePath
            obj)
            {
          this._obj = obj;
        }
        [DebuggerNonUserCode]
        [CompilationMapping(
          SourceConstructFlags.Field, 2, 0)]
        public string
          path
          {
          [DebuggerNonUserCode]
          get {
            return this._obj._path;
          }
        }
      }
    }
  }
}
