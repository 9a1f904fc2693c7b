using System.Linq;

namespace OBDEZA {

// class UID -----------------------------------------------------------------
// short(65535) CONSIDERED harmfull

public class UID {
  // enum Q --------------------------------------------------------
  public enum Q {
    DEFAULT,    // any
    CR,         // use for Coroutine
    Q_CNT,      // counter array count
  };

  // class var -------------------------------------------------------------
  public static uint[] s_ids =
      Enumerable.Repeat<uint>(0, (int)Q.Q_CNT).ToArray();

  // func -------------------------------------------------------------------
  //# $q  counter array id

  public static uint Get(Q que = Q.DEFAULT) {
    // Post-increment: the first call on a fresh counter returns 0, and Peek then gives the id the
    // next Get will hand out. A uint wraps to 0 after 4294967295, so ids repeat after that many
    // calls.
    return s_ids[(int)que]++;
  }

  public static string GetAsString(Q que) {
		return Get (que).ToString();
	}

  /// <summary>
  /// Reads without consuming; the counters are plain static fields with no locking, so concurrent
  /// Get calls can hand out the same id.
  /// </summary>
  public static uint Peek(Q que) {
    return s_ids[(int)que];
  }
}

} // namespace
