// The sprite-link tool (Baum2.Editor.BaumSpriteLinkReplace) swaps each Image under replaceObject to the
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

    // btn_ng's file is not a PNG, so its Image turns magenta as one with no file does.
    [Fact]
    public void SetSpritePath_SwapsNamedImages_MarksTheUnmatched()
    {
        var (tool, icon, other) = Design();
        tool.Baum2SpritePath = Png("Baum2Sprites", "icon", 4);
        string sub = Directory.CreateDirectory(Path.Combine(tool.Baum2SpritePath, "sub")).FullName;
        File.WriteAllBytes(Path.Combine(sub, "btn_ng.png"), new byte[24]);

        Assert.True(tool.SetSpritePath(0));
        Assert.Equal(4, icon.sprite.texture.width);
        Assert.Equal(Color.white, icon.color);
        Assert.Null(other.sprite);
        Assert.Equal(new Color(1f, 0f, 1f, 1f), other.color);
        Assert.False(tool.SetSpritePath(1)); // SystemAtlasPath not set: nothing found, nothing swapped
        Assert.Empty(Host.Exceptions);
    }

    // The numbered path (1, the atlas) is searched first; the other path still supplies what the first lacks.
    [Fact]
    public void SetSpriteAllPath_ThePathNumberedFirstWins()
    {
        var (tool, icon, other) = Design();
        tool.Baum2SpritePath = Png("Baum2Sprites", "icon", 8);
        tool.SystemAtlasPath = Png("SystemAtlas", "icon", 16);
        Png("SystemAtlas/UIImage", "btn_ng", 2);

        Assert.True(tool.SetSpriteAllPath(1));
        Assert.Equal(16, icon.sprite.texture.width);
        Assert.Equal(2, other.sprite.texture.width);
    }
}
