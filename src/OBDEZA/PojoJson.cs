using System;
using UnityEngine;
using LitJson;
using FullSerializer;

namespace OBDEZA {

// class LJson ---------------------------------------------------------
// wrapper of LitJson.JsonMapper, create this wrapper in case of going to
// use another json parser, all you need to do is write another wrapper
// using new parser without modifying other sources.
// use it in case of JSON-to-POJO, when POJO is simple(i.e. no base class).

public class LJson {
	public static string ToStr(object obj) {
		return ToStr(obj, true);
	}

  /// <summary>
  /// One shared pretty writer, reset on each call, so indented ToStr is not reentrant or thread
  /// safe.
  /// </summary>
  static JsonWriter	s_PrettyWriter;
  static LJson() {
    s_PrettyWriter = new JsonWriter ();
    s_PrettyWriter.PrettyPrint = true;
  }
	public static String ToStr(object obj, bool bIndented) {
		if (bIndented) {
			// Reset clears the previous call's output; without it, JSON from earlier calls would
			// be prepended.
			s_PrettyWriter.Reset ();
			JsonMapper.ToJson (obj, s_PrettyWriter);
			return s_PrettyWriter.ToString ();
		}
		return JsonMapper.ToJson (obj);
	}

	// ex. MyClass mc = LJson.ToObj<MyClass> (str);
	public static T ToObj<T>(string str) {
		return JsonMapper.ToObject<T>(str);
	}

	// ex. MyClass mc =  (MyClass) LJson.ToObj (str, typeof (MyClass));
	public static System.Object ToObj(string str, System.Type t) {
		return JsonMapper.ToObject (str, t);
	}
}


// class Json ---------------------------------------------------------
// wrapper of FullSerializer, create this wrapper in case of going to
// use another json parser, all you need to do is write another wrapper
// using new parser without modifying other sources.
// use it in case of JSON-to-POJO, when POJO is complex(i.e. has base class).

public class Json {
	/// <summary>
	/// One serializer shared across all calls; it holds converter state, so use it from one thread.
	/// </summary>
	static readonly fsSerializer _serializer = new fsSerializer ();

	public static string ToStr (object obj)
	{
		return ToStr (obj, true);
	}

	public static string ToStr (object obj, bool bIndented)
	{
		var data = new fsData ();
		// Serializes by runtime type so derived-class fields are kept; a null obj throws here.
		// AssertSuccess throws on any failure instead of returning partial data.
		_serializer.TrySerialize (obj.GetType (), obj, out data).AssertSuccess ();
		if (bIndented)
			return fsJsonPrinter.PrettyJson(data);
		else
			return fsJsonPrinter.CompressedJson(data);
	}

	// ex. MyClass mc = Json.ToObj<MyClass> (str);
	public static T ToObj<T> (string str)
	{
		// Starts from default(T); for value types that is the zero value that gets filled in.
		T retObj = default(T);
		var data = fsJsonParser.Parse(str);
		_serializer.TryDeserialize<T>(data, ref retObj).AssertSuccess();
		return retObj;
	}

	// ex. MyClass mc =  (MyClass) Json.ToObj (str, typeof (MyClass));
	public static System.Object ToObj(string str, System.Type t) {
		object retObj = null;
		var data = fsJsonParser.Parse(str);
		_serializer.TryDeserialize(data, t, ref retObj).AssertSuccess();
		return retObj;
	}
}


} // namespace
