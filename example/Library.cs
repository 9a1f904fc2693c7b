// The utility library (src/OBDEZA, src/ExtMethods), which no game script calls: one call of each
// group and what came back (`dotnet run --project example library`).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ExtMethods;
using OBDEZA;
using OBDEZA.Mumbler;
using UnityEngine;

/// <summary>
/// Runs one call from each library group and prints what came back; no other code in this document
/// uses these results.
/// </summary>
public static class Library
{
    /// <summary>
    /// Round-trips through both JSON helpers, so it needs a string, an int and a list to show each
    /// kind of field.
    /// </summary>
    public class Pojo { public string name; public int count; public List<int> values; }

    public static int Run()
    {
        var pojo = new Pojo { name = "log", count = 3, values = new List<int> { 1, 2 } };
        // Round-trips the object through LJson so the printed fields show what survived. Json is
        // exercised separately on the next line, with false as its second argument.
        Pojo lit = LJson.ToObj<Pojo>(LJson.ToStr(pojo));
        string full = Json.ToStr(pojo, false);
        Console.WriteLine($"PojoJson: LJson back {lit.name}, {lit.count}, [{string.Join(",", lit.values)}]; Json {full} back {Json.ToObj<Pojo>(full).count}");
        Console.WriteLine("CryptoUtil.MD5Sum(\"abc\") " + CryptoUtil.MD5Sum("abc"));
        Console.WriteLine($"PathUtil: {PathUtil.Combine("saves", "slot.save")}, {PathUtil.AppendFileNameWithoutChangeExtension("saves/slot.save", "_2")}, {PathUtil.ForceForwardSlash("saves\\slot.save")}");
        // Get is called twice on the same queue before Peek, so the line shows two successive
        // values and then the one Peek reports.
        Console.WriteLine($"UID: {UID.Get(UID.Q.CR)}, {UID.Get(UID.Q.CR)}, next {UID.Peek(UID.Q.CR)}");

        // Gives the matrix a known translation of (1, 2, 3) plus a 90° turn about Z, so the
        // position MtxUtil reads back can be checked against it.
        Matrix4x4 m = Matrix4x4.TRS(new Vector3(1, 2, 3), Quaternion.Euler(0, 0, 90), Vector3.one);
        // (0,2,4) is exactly twice (0,1,2), and (0,1,0) is one unit off the X axis through the
        // origin, so both GeoUtil answers can be checked by hand.
        Console.WriteLine($"MtxUtil position {MtxUtil.GetPosition(ref m)}; GeoUtil parallel {GeoUtil.IsParallel(new Vector3(0, 1, 2), new Vector3(0, 2, 4))}, "
            + $"distance {GeoUtil.DistPointToLine(new Vector3(0, 1, 0), Vector3.zero, Vector3.right)}; QUtil.LookAt forward {QUtil.LookAt(EAxisD.Z, EAxisD.Y, Vector3.right) * Vector3.forward}");

        var list = new List<int>();
        list.AddRangeValue(1, 4);
        // Holds three bits, true, false, true, which are read back as int and as uint over the
        // range starting at 0 with length 3.
        var bits = new BitArray(new[] { true, false, true });
        Console.WriteLine($"ListExt: {string.Join(",", list)} sorted {list.IsSorted()}; BitArrayExt 101: int {bits.GetInt32(0, 3)}, uint {bits.GetUInt32(0, 3)}");

        // Creates the persistent data folder before anything is dumped there.
        Directory.CreateDirectory(Application.persistentDataPath);
        string path = PathUtil.GetDocumentPath("library.dump");
        Dumper.Dump(pojo, path);
        // Reads the dump twice: once for its length, and once parsed with Json.ToObj to print the
        // values list.
        Console.WriteLine($"Dumper: library.dump holds {File.ReadAllText(path).Length} characters, values {string.Join(",", Json.ToObj<Pojo>(File.ReadAllText(path)).values)}");
        // Scenes are registered first, then the level is requested, and one engine step runs
        // before the Levels state is printed.
        Scenes.RegisterAll();
        Levels.LoadLevel("EntryScreen");
        EngineHost.Step(1);
        Console.WriteLine($"Levels: {Levels.activeLevelName}, index {Levels.activeLevel} of {Levels.levelCount}");

        var ctx = new SpeakContext();
        // Sets both speaker chances to 1 before the two Calc calls, whose flags and inton.eFlag
        // are printed.
        ctx.speaker.chanceStartToneUp = 1f; ctx.speaker.chanceMidToneChange = 1f;
        var inton = new IntonCtrl();
        inton.Calc(0, ctx, out EIntonFlag first);
        inton.Calc(1, ctx, out EIntonFlag second);
        SpeakSeg seg = SpeakSeg.Alloc(ctx, SpeakSeg.EType.Text);
        PropMem mem = PropMem.Alloc(ctx);
        // Records the current pitch in mem, changes it to 1.5, then calls Undo; the printed value
        // is what Undo left in ctx.curModPitch.
        mem.pitch = ctx.curModPitch;
        ctx.curModPitch = 1.5f;
        mem.Undo();
        Console.WriteLine($"Mumbler: IntonCtrl {first}, {second}, all {inton.eFlag}; SpeakSeg base pitch {seg.basePitch}; PropMem undo: pitch 1.5 -> {ctx.curModPitch}");
        return 0;
    }
}
