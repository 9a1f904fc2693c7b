/*
 * Serializes an object to indented JSON with Json.ToStr and writes it to a file, named from the
 * current local time when no path is given.
 */
using System;
using System.IO;
using UnityEngine;

using LitJson;

namespace OBDEZA {
// class Dumper ---------------------------------------------------------
// dump out data structure to file


public class Dumper {

	public static void Dump<T>(T obj) {
		string filename = System.DateTime.Now.ToString("yyyyMMdd_hhmmss") + ".dump";
		Dumper.Dump<T>(obj, filename);
	}

	public static void Dump<T>(T obj, string path) {
		string str = Json.ToStr(obj, true);
		// StreamWriter creates or overwrites the file, and the using block closes it.
		using (StreamWriter sw = new StreamWriter(path)) {
			sw.Write(str);
		}
	}
}
} // namespace
