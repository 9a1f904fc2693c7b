/*
 * Hashes a string's UTF-8 bytes with MD5, returning the raw 16-byte digest or the same digest as
 * uppercase hex text; MD5Sum builds that text in one static builder shared by every call.
 */
using System.Text;

namespace OBDEZA {
public class CryptoUtil {
  private static System.Text.StringBuilder ms_bld = new System.Text.StringBuilder();

  public static byte[] MD5SumBytes (string strToEncrypt) {
    byte[] bytes = new System.Text.UTF8Encoding ()
                      .GetBytes (strToEncrypt);
    var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
    return md5.ComputeHash (bytes);
  }

  public static string MD5Sum (string strToEncrypt) {
    byte[] bytes = new System.Text.UTF8Encoding ()
                      .GetBytes (strToEncrypt);
    var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
    byte[] res = md5.ComputeHash (bytes);

    var bld = ms_bld;
    for (int i = 0; i < res.Length; i++) {
      // Each byte becomes two digits, e.g. 10 gives "0A", so 16 bytes give 32 characters.
      bld.Append (res[i].ToString("X2"));     // "hh->hexBy2"
    }
    var out16 = ms_bld.ToString ().PadLeft(32, '0');
    // Emptying the shared builder lets the next call start clean.
    bld.Remove(0, bld.Length);

    return out16;
  }

} // class

} // namespace
