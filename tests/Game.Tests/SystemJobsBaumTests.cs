// Job 17: the sprite-link tool (Baum2.Editor.BaumSpriteLinkReplace) swaps each Image under replaceObject to the
// sprite file named like the Image, searching the kept paths.
using System;
using System.IO;
using Baum2.Editor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class SystemJobsBaumTests : IDisposable
{
    public SystemJobsBaumTests() => Sys.Begin();
    public void Dispose() => Sys.End();

    // A PNG as far as its header: the width the loaded sprite reports tells which file it came from.
    static string Png(string folder, string name, int width)
    {
        var b = new byte[24];
        new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(b, 0);
        b[19] = (byte)width;
        b[23] = 1;
        var dir = Directory.CreateDirectory(Path.Combine(Sys.Data, folder)).FullName;
        File.WriteAllBytes(Path.Combine(dir, name + ".png"), b);
        return dir;
    }

    static (BaumSpriteLinkReplace, Image, Image) Design()
    {
        var design = new GameObject("Design");
        var tool = design.AddComponent<BaumSpriteLinkReplace>();
        tool.replaceObject = design;
        var icon = new GameObject("icon").AddComponent<Image>();
        icon.transform.SetParent(design.transform);
        var other = new GameObject("btn_ng").AddComponent<Image>();
        other.transform.SetParent(design.transform);
        return (tool, icon, other);
    }

    [Fact]
    public void SetSpritePath_SwapsNamedImages_MarksTheUnmatched()
    {
        var (tool, icon, other) = Design();
        tool.Baum2SpritePath = Png("Baum2Sprites", "icon", 4);
        Png("Baum2Sprites/sub", "btn_ng_x", 4);

        Assert.True(tool.SetSpritePath(0));
        Assert.Equal(4, icon.sprite.texture.width);
        Assert.Equal(Color.white, icon.color);
        Assert.Null(other.sprite);
        Assert.Equal(new Color(1f, 0f, 1f, 1f), other.color);
        Assert.False(tool.SetSpritePath(1)); // SystemAtlasPath not set: nothing found, nothing swapped
        Assert.Empty(Host.Exceptions);
    }

    // The numbered path is searched first; the other path still supplies what the first lacks.
    [Theory]
    [InlineData(0, 8)]
    [InlineData(1, 16)]
    public void SetSpriteAllPath_ThePathNumberedFirstWins(int no, int width)
    {
        var (tool, icon, other) = Design();
        tool.Baum2SpritePath = Png("Baum2Sprites", "icon", 8);
        tool.SystemAtlasPath = Png("SystemAtlas", "icon", 16);
        Png("SystemAtlas/UIImage", "btn_ng", 2);

        Assert.True(tool.SetSpriteAllPath(no));
        Assert.Equal(width, icon.sprite.texture.width);
        Assert.Equal(2, other.sprite.texture.width);
    }
}
