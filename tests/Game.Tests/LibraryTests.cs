using System.Collections;
using System.Collections.Generic;
using ExtMethods;
using OBDEZA;
using UnityEngine;
using Xunit;

// J56: the utility library, one short call a group.
public class LibraryTests
{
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
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", CryptoUtil.MD5Sum("abc"));
        Assert.Equal("a/b.txt", PathUtil.ForceForwardSlash("a\\b.txt"));
        uint first = UID.Peek(UID.Q.CR);
        Assert.Equal(first, UID.Get(UID.Q.CR));
        Assert.Equal(first + 1, UID.Peek(UID.Q.CR));
    }

    [Fact]
    public void GeometryAndMatrices()
    {
        Matrix4x4 m = Matrix4x4.TRS(new Vector3(1, 2, 3), Quaternion.Euler(0, 0, 90), Vector3.one);
        Assert.Equal(new Vector3(1, 2, 3), MtxUtil.GetPosition(ref m));
        Assert.True(GeoUtil.IsParallel(new Vector2(1, 2), new Vector2(2, 4)));
        Assert.Equal(1f, GeoUtil.DistPointToLine(new Vector3(0, 1, 0), Vector3.zero, Vector3.right), 3);
        Quaternion q = QUtil.LookAt(EAxisD.Z, EAxisD.Y, Vector3.right);
        Vector3 fwd = q * Vector3.forward;
        Assert.Equal(1f, fwd.x, 3);
    }

    [Fact]
    public void ListAndBitHelpers()
    {
        var list = new List<int>();
        list.AddRangeValue(1, 4);
        Assert.Equal(new[] { 1, 2, 3, 4 }, list);
        var bits = new BitArray(new[] { true, false, true });
        Assert.Equal(-3, bits.GetInt32(0, 3));
        Assert.Equal(5u, bits.GetUInt32(0, 3));
    }
}
