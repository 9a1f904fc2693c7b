/*
 * Makes one short call per group of the utility library and checks the result: the JSON wrappers,
 * the MD5 and path helpers, the UID counters, geometry and matrices, the list and bit extensions,
 * the Mumbler intonation and pooled segments, file writes by bare name, the dumper and loading
 * levels by name. Each test stands alone, except that DataPath and registered scenes come from the
 * engine host.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ExtMethods;
using OBDEZA;
using OBDEZA.Mumbler;
using UnityEngine;
using Xunit;

// The utility library, one short call a group.
public class LibraryTests : EngineTest
{
    /// <summary>
    /// Public fields, so both JSON wrappers have members to write and read back.
    /// </summary>
    public class Pojo { public string name; public int count; public List<int> values; }

    [Fact]
    public void JsonWrappersRoundTrip()
    {
        var pojo = new Pojo { name = "log", count = 3, values = new List<int> { 1, 2 } };
        Pojo lit = LJson.ToObj<Pojo>(LJson.ToStr(pojo));
        Pojo full = Json.ToObj<Pojo>(Json.ToStr(pojo, false));
        Assert.Equal(("log", 3, 2), (lit.name, lit.count, lit.values[1]));
        Assert.Equal(("log", 3, 2), (full.name, full.count, full.values[1]));
    }

    [Fact]
    public void Md5AndPaths()
    {
        // The digest comes back as uppercase hexadecimal.
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", CryptoUtil.MD5Sum("abc"));
        Assert.Equal("a/b.txt", PathUtil.ForceForwardSlash("a\\b.txt"));
        uint first = UID.Peek(UID.Q.CR);
        // Peek reads the next id without advancing. Get returns that same id and advances the
        // queue by one.
        Assert.Equal(first, UID.Get(UID.Q.CR));
        Assert.Equal(first + 1, UID.Peek(UID.Q.CR));
    }

    [Fact]
    public void GeometryAndMatrices()
    {
        Matrix4x4 m = Matrix4x4.TRS(new Vector3(1, 2, 3), Quaternion.Euler(0, 0, 90), Vector3.one);
        // TRS puts the translation in the matrix's last column, and GetPosition reads it back
        // unchanged by the 90° rotation.
        Assert.Equal(new Vector3(1, 2, 3), MtxUtil.GetPosition(ref m));
        Assert.True(GeoUtil.IsParallel(new Vector2(1, 2), new Vector2(2, 4)));
        Assert.True(GeoUtil.IsParallel(new Vector3(0, 1, 2), new Vector3(0, 2, 4)));
        Assert.False(GeoUtil.IsParallel(new Vector3(0, 1, 0), new Vector3(0, 0, 1)));
        // The point (0,1,0) is one unit from the line through the origin along x.
        Assert.Equal(1f, GeoUtil.DistPointToLine(new Vector3(0, 1, 0), Vector3.zero, Vector3.right), 3);
        Quaternion q = QUtil.LookAt(EAxisD.Z, EAxisD.Y, Vector3.right);
        Vector3 fwd = q * Vector3.forward;
        // Looking along +x with Z as forward maps Vector3.forward onto x = 1.
        Assert.Equal(1f, fwd.x, 3);

        var box = new GameObject("Deep").AddComponent<Collider>();
        box.transform.localScale = new Vector3(1, 1, 4);
        // With a z scale of 4, the box reaches past z -1.9 on the near side.
        Assert.True(GeoUtil.IsInsideMeshCollider(box, new Vector3(0, 0, -1.9f)));
    }

    [Fact]
    public void ListAndBitHelpers()
    {
        var list = new List<int>();
        // Ranges are inclusive, and each call replaces the list's contents: 1..4 gives four
        // values, then 5..5 gives just 5.
        list.AddRangeValue(1, 4);
        Assert.Equal(new[] { 1, 2, 3, 4 }, list);
        list.AddRangeValue(5, 5);
        Assert.Equal(new[] { 5 }, list);
        // When the start is above the end, the values run downward.
        list.AddRangeValue(3, 1);
        Assert.Equal(new[] { 3, 2, 1 }, list);
        // Non-decreasing and non-increasing both count as sorted; a sequence that changes
        // direction does not.
        Assert.Equal((true, true, false), (new[] { 1, 2, 2 }.IsSorted(), new[] { 3, 3, 1 }.IsSorted(), new[] { 1, 2, 1 }.IsSorted()));
        list.GenShuffledIntList(0);
        Assert.Empty(list);
        var bits = new BitArray(new[] { true, false, true });
        // Bits 1,0,1 read low-first are 5. As a signed 3-bit value with the top bit set that is 5
        // - 8 = -3.
        Assert.Equal(-3, bits.GetInt32(0, 3));
        // A single set bit reads -1, and 0,0,1 (4 in three bits) reads -4. All 32 bits of -2 give
        // -2 back.
        Assert.Equal((-1, -4, -2), (new BitArray(new[] { true }).GetInt32(0, 1), new BitArray(new[] { false, false, true }).GetInt32(0, 3), new BitArray(new[] { -2 }).GetInt32(0, 32)));
        Assert.Equal(5u, bits.GetUInt32(0, 3));
    }

    [Fact]
    public void MumblerIntonationAndMemento()
    {
        var ctx = new SpeakContext();
        // Chances of 1 force a rising start and a mid-phrase change.
        ctx.speaker.chanceStartToneUp = 1f; ctx.speaker.chanceMidToneChange = 1f;
        var inton = new IntonCtrl();
        inton.Calc(0, ctx, out EIntonFlag first);
        inton.Calc(1, ctx, out EIntonFlag second);
        inton.Calc(2, ctx, out EIntonFlag third);
        // The three calls give Up, Down and None in turn, while eFlag accumulates to UpDown.
        Assert.Equal((EIntonFlag.Up, EIntonFlag.Down, EIntonFlag.None, EIntonFlag.UpDown), (first, second, third, inton.eFlag));

        SpeakSeg seg = SpeakSeg.Alloc(ctx, SpeakSeg.EType.Text);
        PropMem mem = PropMem.Alloc(ctx);
        mem.pitch = ctx.curModPitch;
        ctx.curModPitch = 1.5f;
        ctx.curModVolume = 0.5f;
        // Undo restores only the saved pitch (1). The volume keeps its 0.5, and the segment's base
        // pitch stays 1.
        mem.Undo();
        Assert.Equal((1f, 0.5f, 1f), (ctx.curModPitch, ctx.curModVolume, seg.basePitch));
        seg.Release();
        // A released segment is handed out again by the next Alloc, even for another type.
        Assert.Same(seg, SpeakSeg.Alloc(ctx, SpeakSeg.EType.Empty));
    }

    [Fact]
    public void BareFileNamesAndTheScreenRead()
    {
        string cwd = Directory.GetCurrentDirectory();
        // Bare file names resolve against the current directory, which is restored in finally.
        Directory.SetCurrentDirectory(DataPath);
        try
        {
            IOUtil.WriteAllText("note.txt", "hi");
            IOUtil.WriteAllBytes("note.bin", new byte[] { 1 });
        }
        finally { Directory.SetCurrentDirectory(cwd); }
        Assert.Equal(("hi", 1), (File.ReadAllText(Path.Combine(DataPath, "note.txt")), File.ReadAllBytes(Path.Combine(DataPath, "note.bin")).Length));
        Assert.Equal(Screen.width, RTUtil.GetRTPixels().width);
    }

    [Fact]
    public void DumperWritesJsonAndLevelsLoadByName()
    {
        string path = Path.Combine(DataPath, "pojo.dump");
        Dumper.Dump(new Pojo { name = "dump", count = 2, values = new List<int> { 7 } }, path);
        Assert.Equal(7, Json.ToObj<Pojo>(File.ReadAllText(path)).values[0]);

        // Two scenes are registered: index 0 empty, index 1 creating TownSquare.
        EngineHost.RegisterScene(0, "Entry", () => { });
        EngineHost.RegisterScene(1, "Town", () => new GameObject("TownSquare"));
        Levels.LoadLevel("Town");
        EngineHost.Step();
        Assert.Equal(("Town", 1, 2), (Levels.activeLevelName, Levels.activeLevel, Levels.levelCount));
        // After one frame the only Transform found is TownSquare's, so the earlier scene's objects
        // are gone.
        Assert.Equal("TownSquare", Find<Transform>().name);
    }
}
