using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ConfigTests
{
    static VideoDatabase Start(string assets, string folder, List<VideoNav> navs)
    {
        Engine.roots.Clear();
        Application.streamingAssetsPath = assets;
        GameObject database = new GameObject("Database");
        database.AddComponent<JSONConfigFile>();
        VideoDatabase videoDatabase = database.AddComponent<VideoDatabase>();
        videoDatabase.databaseFolderPath = folder;
        videoDatabase.videoNavs = navs;
        Engine.Frame();
        return videoDatabase;
    }

    [Fact]
    public void FirstStartWritesTheConfigAndTheNextReadsIt()
    {
        string assets = Directory.CreateTempSubdirectory().FullName;
        VideoNav page = new VideoNav { navigatorImage = new Sprite { name = "cats" } };
        page.videoLists.Add(new VideoList { videoListName = "Cats", canContainTags = { "cat" } });
        Start(assets, "/videos", new List<VideoNav> { page });
        Assert.True(File.Exists(Path.Combine(assets, "DFPlayerConfig.json")));

        VideoDatabase read = Start(assets, "", new List<VideoNav>());
        Assert.Equal("/videos", read.databaseFolderPath);
        Assert.Equal("cats", read.videoNavs[0].navigatorImage.name);
        Assert.Equal("Cats", read.videoNavs[0].videoLists[0].videoListName);
        Assert.Equal(new[] { "cat" }, read.videoNavs[0].videoLists[0].canContainTags);
    }
}
