using System.IO;
using System.Text;
using UnityEngine;

namespace OBDEZA {
// class IOUtil ---------------------------------------------------------
// writes files, creating the target directory first
public class IOUtil {
	public static void WriteAllText(string pathName, string content) {
		// Creates the missing directory chain first, so the write does not fail on a new folder. A
		// bare file name goes to the current directory.
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(pathName)));
		File.WriteAllText(pathName, content, Encoding.UTF8);
	}

	public static void WriteAllBytes(string pathName, byte[] bytes) {
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(pathName)));
		File.WriteAllBytes(pathName, bytes);
	}
}

} // namespace
