/*
 * Checks the library scan against MP4 files built byte by byte. Two videos with different header
 * versions, a thumbnail and a stray text file are scanned in one engine frame, and their height,
 * length, date, thumbnail and tags are compared. A folder that does not exist must give no videos.
 * Scan clears Engine.roots so each test starts from an empty scene.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Writes MP4 files that hold the boxes the library scan reads: ftyp, an mdat with a 64-bit size, moov
/// with mvhd, a video trak and an audio trak, and a last box whose size 0 runs to the end.
/// </summary>
public static class Mp4
{
    public static readonly DateTime Epoch = new DateTime(1904, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Writes the value big-endian, as MP4 box fields are stored: Number(0x0102, 4) gives 00 00 01
    /// 02.
    /// </summary>
    static byte[] Number(ulong value, int size) => Enumerable.Range(0, size).Select(i => (byte)(value >> 8 * (size - 1 - i))).ToArray();

    static byte[] Box(string type, params byte[][] parts)
    {
        byte[] body = parts.SelectMany(part => part).ToArray();
        // The 4-byte size also counts the 8-byte header, so a box with a 4-byte body, like ftyp
        // here, gets size 12.
        return Number((ulong)body.Length + 8, 4).Concat(Encoding.ASCII.GetBytes(type)).Concat(body).ToArray();
    }

    /// <summary>
    /// After version and flags, tkhd holds 20 bytes of times, id and duration (32 in version 1,
    /// whose times are 64-bit). Then come 52 bytes of layer, volume and matrix fields before the
    /// width and height. Both are 16.16 fixed point, so the height is shifted left by 16.
    /// </summary>
    static byte[] Track(int height, int version) =>
        Box("trak", Box("tkhd", new byte[] { (byte)version, 0, 0, 7 }, new byte[(version == 1 ? 32 : 20) + 52], Number(640 << 16, 4), Number((ulong)height << 16, 4)));

    public static void Write(string path, int height, DateTime created, uint timescale, ulong duration, int version = 0)
    {
        int timeSize = version == 1 ? 8 : 4;
        ulong seconds = (ulong)(created - Epoch).TotalSeconds;
        byte[] mvhd = Box("mvhd", new byte[] { (byte)version, 0, 0, 0 }, Number(seconds, timeSize), Number(seconds, timeSize), Number(timescale, 4), Number(duration, timeSize), new byte[80]);
        // Size 1 means a 64-bit size follows the type; 24 covers the 8-byte header, the 8-byte
        // size and 8 bytes of data.
        byte[] mdat = Number(1, 4).Concat(Encoding.ASCII.GetBytes("mdat")).Concat(Number(24, 8)).Concat(new byte[8]).ToArray();
        byte[] last = Number(0, 4).Concat(Encoding.ASCII.GetBytes("free")).Concat(new byte[16]).ToArray();
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, Box("ftyp", Encoding.ASCII.GetBytes("isom")).Concat(mdat).Concat(Box("moov", mvhd, Track(height, version), Track(0, version))).Concat(last).ToArray());
    }
}

public class LibraryTests
{
    static VideoDatabase Scan(string folder)
    {
        Engine.roots.Clear();
        VideoDatabase videoDatabase = new GameObject("Database").AddComponent<VideoDatabase>();
        videoDatabase.databaseFolderPath = folder;
        Engine.Frame();
        return videoDatabase;
    }

    [Fact]
    public void ScanReadsHeightLengthDateAndThumbnailOfEachMp4()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        DateTime created = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
        DateTime late = new DateTime(2050, 1, 2, 3, 4, 5, DateTimeKind.Utc);
        Mp4.Write(Path.Combine(folder, "a Cat.mp4"), 1080, created, 1000, 2500);
        File.WriteAllBytes(Path.Combine(folder, "a Cat.png"), new byte[1]);
        Mp4.Write(Path.Combine(folder, "sub", "b Dog.MP4"), 2160, late, 600, 1800, version: 1);
        File.WriteAllText(Path.Combine(folder, "notes.txt"), "");

        VideoDatabase videoDatabase = Scan(folder);

        Assert.Equal(2, videoDatabase.videos.Count);
        Video a = videoDatabase.videos[0], b = videoDatabase.videos[1];
        // Length is duration over timescale: 2500 / 1000 gives "2.5", and for b 1800 / 600 gives
        // "3". Only a has a matching .png beside it.
        Assert.Equal(("a Cat", 1080, "2.5", created, Path.Combine(folder, "a Cat.png")), (a.videoName, a.videoHeight, a.videoLength, a.DateTimeConversion(), a.thumbnailName));
        Assert.Equal(("b Dog", 2160, "3", late, null), (b.videoName, b.videoHeight, b.videoLength, b.DateTimeConversion(), b.thumbnailName));
        Assert.False(a.isURL);

        videoDatabase.GenerateTagList();
        Assert.Equal(new[] { "a", "cat", "b", "dog" }, videoDatabase.tags);
    }

    [Fact]
    public void MissingFolderGivesNoVideos()
    {
        Assert.Empty(Scan(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).videos);
    }
}
