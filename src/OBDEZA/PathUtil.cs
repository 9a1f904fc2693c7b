/*
 * Builds file paths under Unity's persistent data folder and rewrites file names and extensions.
 * Combine turns every backslash into '/', but the rename helpers join the parts with '/'
 * themselves and keep whatever separators GetDirectoryName returns.
 */
using System;
using System.IO;
using UnityEngine;

namespace OBDEZA {

// class PathUtil ---------------------------------------------------------

public class PathUtil {
	public static string GetDocumentPath() {
		return Application.persistentDataPath;
	}

	public static string GetDocumentPath(string filename) {
		return Combine(Application.persistentDataPath, filename);
	}

  public static string Combine (String path1, string path2) {
  	return ForceForwardSlash (System.IO.Path.Combine (path1, path2));
  }

  /**
    InPath: c:/Work/dir/somefile.exe
    OutPath: c:/Work/dir/somefile

    InPath: somefile
    OUtPath: somefile
		*/
  public static string StripExtension (string path) {
    string dir = System.IO.Path.GetDirectoryName (path);
		string name = System.IO.Path.GetFileNameWithoutExtension (path);
    // With no directory part, GetDirectoryName gives an empty string and the bare name is returned
    // without a leading '/'.
    return (dir.Length != 0) ? dir +"/"+ name : name;
  }

	/** replace all '\' by '/'*/
	public static string ForceForwardSlash (string path) {
		return path.Replace ('\\', '/');
	}

	public static string ReplaceFileNameWithoutExtension(string path, string newFileName) {
		string ext	= Path.GetExtension (path);
		string dir	= Path.GetDirectoryName (path);
		// Example: "a/b.txt" renamed to "c" gives "a/c.txt"; GetExtension keeps the dot.
		return	dir +"/"+ newFileName + ((ext.Length==0) ? "" : ext);
	}

	public static string AppendFileNameWithoutChangeExtension(string path, string append) {
		string ext	= Path.GetExtension (path);
		string dir  = System.IO.Path.GetDirectoryName (path);
		string name = System.IO.Path.GetFileNameWithoutExtension (path);
		// Example: "a/b.txt" with append "_1" gives "a/b_1.txt".
		return	dir + "/" + name + append + ((ext.Length==0) ? "" : ext);
	}

	public static string AppendFileNameWithChangeExtension(string path, string append, string newext) {
		string dir  = System.IO.Path.GetDirectoryName (path);
		string name = System.IO.Path.GetFileNameWithoutExtension (path);
		// newext is added as given, so it needs its own dot, e.g. ".png".
		return	dir + "/" + name + append + newext;
	}
}

} // namespace
