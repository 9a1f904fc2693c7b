using System.IO;
using UnityEngine;

namespace OBDEZA {
public class RTUtil {

  /** returns RT pixels as Color (gamma-corrected). */
  public static Texture2D GetRTPixels(RenderTexture rt = null)
  {
      // Saves and restores RenderTexture.active so the caller's render target is not changed.
      if (rt != null) {
        // Remember currently active render texture
        RenderTexture currentActiveRT = RenderTexture.active;

        // Set the supplied RenderTexture as the active one
        RenderTexture.active = rt;

        // Create a new Texture2D and read the RenderTexture image into it
        Texture2D tex = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);
        // ReadPixels reads from RenderTexture.active, which is why rt must be made active first.
        tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
        // Apply uploads the pixels to the GPU; every call allocates a new texture that the caller
        // must destroy.
        tex.Apply ();

        // Restore previously active render texture
        RenderTexture.active = currentActiveRT;
        return tex;

      } else {
        // With null, the active target is read; if none is active, the screen is read.
        rt = RenderTexture.active;
        if (rt == null) return GetScreenTex();
        Texture2D tex = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);
        tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
        tex.Apply ();
        return tex;
      }
  }

  // returns RT pixels in the area as Color (gamma corrected).
  public static Texture2D GetRTPixels(RenderTexture rt, Rect area)
  {
      var newTex = GetRTPixels (rt);
      int width = (int) area.width;
      int height = (int) area.height;
      // area is truncated to ints and must lie inside the texture. The full-size intermediate
      // texture is destroyed once its pixels are copied.
      var c = newTex.GetPixels((int) area.x, (int) area.y, width, height);
      Object.Destroy(newTex);

      // Default format, not ARGB32 like the full read.
      var tex = new Texture2D (width, height);
      tex.SetPixels (0, 0, width, height, c);
      tex.Apply ();
      return tex;
  }

  /** returns all screen pixels in texture 2D */
  public static Texture2D GetScreenTex() {
    return GetScreenTex (new Rect (0f, 0f, Screen.width, Screen.height));
  }

  public static void WriteScreenToFile(string path) {
    //https://docs.unity3d.com/ja/2018.4/ScriptReference/Application-persistentDataPath.html

    var tex = GetScreenTex();
    byte[] bytes = tex.EncodeToJPG();  // to save GPU time
    Object.Destroy(tex);
    // JPG is lossy; PNG is used for render textures.
    System.IO.File.WriteAllBytes(path, bytes);
  }

  public static void WriteRTToFile(RenderTexture rt, string path) {
    //https://docs.unity3d.com/ja/2018.4/ScriptReference/Application-persistentDataPath.html

    var tex = GetRTPixels(rt);
    byte[] bytes = tex.EncodeToPNG();
    Object.Destroy(tex);
    System.IO.File.WriteAllBytes(path, bytes);
  }

  /** returns specified area of screen in texture 2D */
  public static Texture2D GetScreenTex(Rect area) {
    // Create a new 2D texture
    int x = (int) area.x;
    int y = (int) area.y;
	int width = (int) area.width;
	int height = (int) area.height;

    // Reading the screen must happen after rendering, e.g. at end of frame, or the content is
    // undefined.
    Texture2D tex = new Texture2D(width, height, TextureFormat.ARGB32, false);

    // Read screen contents into the texture
    tex.ReadPixels(new Rect(x, y, width, height), 0, 0);
    tex.Apply();
    return tex;
	}

	/// <summary>
	/// Inverse of packing one float into four 8-bit channels: value = r + g/255 + b/255² + a/255³.
	/// </summary>
	public static readonly Vector4 DECODE_FLOAT_RGBA  = new Vector4(1
                                                         , 1f  / 255f
                                                         , 1f  / (255f*255f)
                                                         , 1f  / (255f*255f*255f)
                                                         );
	public static readonly Vector2 DECODE_FLOAT_RG  = new Vector2(1
                                                         , 1f  / 255f
                                                         );

  public static float DecodeFloatRGBA (Color enc) {
  	return Vector4.Dot((Vector4) enc, DECODE_FLOAT_RGBA);
  }

  public static float DecodeFloatRG (Color enc) {
		// Two-channel version: value = r + g/255, e.g. r=0.5, g=0.5 gives 0.5+0.00196.
		return Vector2.Dot(new Vector2(enc.r, enc.g), DECODE_FLOAT_RG);
	}

} // class RTUtil

} // namespace
