/*
 * Drives the example's scene through typed commands and reads back what it prints. Each run builds
 * the scene from a temporary assets folder, whose config points at a temporary library of
 * generated MP4 files, then runs the commands and returns the console text. The output writer is
 * never cleared within a test, so helpers cut out the last printed screen, which begins with
 * "screen ", and keep its lines by how they start. Parallel runs are switched off because the
 * tests redirect the one console and use the static Scene and Engine.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job through the example's scene and its typed commands.
/// </summary>
public class SceneTests : IDisposable
{
    readonly string assets = Directory.CreateTempSubdirectory().FullName;
    readonly string library = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter output = new StringWriter();

    public void Dispose()
    {
        Directory.Delete(assets, true);
        Directory.Delete(library, true);
    }

    /// <summary>
    /// Every clip lasts 2500 units at timescale 1000, so its length shows as "2.5". The day sets
    /// the creation date that newest-first lists sort on.
    /// </summary>
    void Video(string name, int height, int day, bool thumbnail = true)
    {
        Mp4.Write(Path.Combine(library, name + ".mp4"), height, new DateTime(2024, 1, day, 0, 0, 0, DateTimeKind.Utc), 1000, 2500);
        if (thumbnail) File.WriteAllBytes(Path.Combine(library, name + ".png"), new byte[1]);
    }

    /// <summary>
    /// An empty pages string gives a config with the library folder and no pages.
    /// </summary>
    void Config(string pages) =>
        File.WriteAllText(Path.Combine(assets, "DFPlayerConfig.json"), "{\"rootFolderPath\":\"" + library + "\",\"videoNavs\":[" + pages + "]}");

    /// <summary>
    /// Starts the scene as the example does, runs the commands and returns all that the test has printed.
    /// </summary>
    string Start(string siteUrl, string tokenUrl, params string[] commands)
    {
        Console.SetOut(output);
        // Build runs again on each call, so later runs in a test read the config and files that
        // earlier runs left in assets.
        Scene.Build(assets, siteUrl, tokenUrl);
        foreach (string command in commands) Scene.Command(command);
        return output.ToString();
    }

    string Run(params string[] commands) => Start(null, null, commands);

    // The lines of the last screen shown, trimmed.
    static string[] Screen(string output) => output.Substring(output.LastIndexOf("screen ")).Split('\n').Select(line => line.Trim()).ToArray();

    static string[] Lines(string output, params string[] starts) => Screen(output).Where(line => starts.Any(line.StartsWith)).ToArray();

    [Fact]
    public void ConfigIsWrittenOnFirstStartThenTheSavedFolderIsReadOnTheNext()
    {
        Video("clip", 720, 1);
        Run();
        // With no config present, the first start writes one with an empty folder and no pages.
        Assert.Equal("{\"rootFolderPath\":\"\",\"videoNavs\":[]}", File.ReadAllText(Path.Combine(assets, "DFPlayerConfig.json")));

        Run("click settings", "type FolderField " + library, "click SaveButton");
        // This fresh run shows the folder saved by the previous run and lists the clip found
        // there.
        string printed = Run("click settings", "show", "click home", "show");

        Assert.Contains("FolderField \"" + library + "\"", printed);
        Assert.Equal(new[] { "Title \"clip\"", "Length \"2.5\"" }, Lines(printed, "Title", "Length"));
        // MediaCreatedDate logs the printable bytes at the start of the first video.
        Assert.Contains("ftypisom", printed);
    }

    [Fact]
    public void PagesShowTheirListsFilteredByTagsNewestFirstAndSwitchWindows()
    {
        Video("cat old", 720, 1);
        Video("cat new", 720, 5);
        Video("Cat Dog", 720, 3);
        Video("bird", 720, 2);
        Config("{\"navigatorImage\":\"cats\",\"navigatorHeaterImage\":\"cat header\",\"videoLists\":["
            + "{\"videoListName\":\"Or\",\"canContainTags\":[\"CAT\"],\"excludeWithTags\":[\"dog\"]},"
            + "{\"videoListName\":\"And\",\"mustContainAllTags\":[\"cat\",\"dog\"]}]},"
            + "{\"navigatorImage\":\"birds\",\"videoLists\":[{\"videoListName\":\"Birds\",\"canContainTags\":[\"bird\"]}]}");

        string printed = Run("click cats", "show");

        // The clicked page's nav button is disabled.
        Assert.Equal(new[] { "HomeButton sprite home", "NavButton(Clone) (disabled)", "Icon sprite cats", "NavButton(Clone)", "Icon sprite birds", "SettingsButton sprite settings" },
            Lines(printed, "HomeButton", "NavButton", "Icon", "SettingsButton"));
        // The Or list takes cat in any case but not dog, so it keeps cat new and cat old, newest
        // first. The And list needs both tags, so it keeps only Cat Dog.
        Assert.Equal(new[] { "Header sprite cat header", "Heading \"Or\"", "Title \"cat new\"", "Title \"cat old\"", "Heading \"And\"", "Title \"Cat Dog\"" },
            Lines(printed, "Header", "Heading", "Title"));
        Assert.DoesNotContain("Home", Screen(printed));

        printed = Run("click cats", "click home", "show");
        // Home lists every video newest first, by days 5, 3, 2 and 1.
        Assert.Equal(new[] { "HomeButton sprite home (disabled)", "Home", "Title \"cat new\"", "Title \"Cat Dog\"", "Title \"bird\"", "Title \"cat old\"" },
            Lines(printed, "HomeButton", "Home", "Heading", "Title"));
    }

    [Fact]
    public void SearchFindsNamesIgnoringCaseAndResolutionKeywordsEachOnce()
    {
        Config("");
        Video("Cat 4K", 2160, 4);
        Video("cat small", 720, 3);
        Video("Dog", 1080, 2);
        Video("bird", 2160, 1);

        // Names match ignoring case, and results keep date order: Cat 4K (day 4) comes before cat
        // small (day 3).
        Assert.Equal(new[] { "Title \"Cat 4K\"", "Title \"cat small\"" }, Lines(Run("type SearchField CAT", "show"), "Title"));
        // 4K matches Cat 4K by its name and bird by its 2160 height. Cat 4K matches both ways yet
        // is listed once.
        Assert.Equal(new[] { "Title \"Cat 4K\"", "Title \"bird\"" }, Lines(Run("type SearchField 4K", "show"), "Title"));
        Assert.Equal(new[] { "Title \"Dog\"" }, Lines(Run("type SearchField 1080p", "show"), "Title"));
        Assert.Equal(new[] { "Title \"cat small\"" }, Lines(Run("type SearchField 720p", "show"), "Title"));
    }

    [Fact]
    public void TilesShowThumbnailsAndKeepTheOldTextureWhenTheFileIsMissing()
    {
        Config("");
        Video("a", 720, 2);
        Video("b", 720, 1, thumbnail: false);
        // The stub names textures after their file, so a's tile shows a.png; b, which has no
        // thumbnail, shows blank.
        Assert.Equal(new[] { "Thumbnail texture a.png", "Thumbnail texture blank" }, Lines(Run("show"), "Thumbnail"));

        File.Delete(Path.Combine(library, "a.png"));
        int shown = output.ToString().Length;
        Scene.Command("type SearchField a");
        Scene.Command("show");
        string printed = output.ToString().Substring(shown);
        Assert.Equal(new[] { "Thumbnail texture blank" }, Lines(printed, "Thumbnail"));
        // The missing thumbnail's path is printed before the screen, and its tile now shows blank.
        Assert.Contains(Path.Combine(library, "a.png"), printed.Substring(0, printed.IndexOf("screen ")));
    }

    [Fact]
    public void ClickedTilePlaysInTheSmallPlayerWhoseHoverButtonCloses()
    {
        Config("");
        Video("clip", 720, 1);
        string printed = Run("click clip", "show", "PointerEnter VideoPlayerUI", "show");
        Assert.Equal(new[] { "VideoPlayerUI playing file://" + Path.Combine(library, "clip.mp4"), "FullscreenButton sprite fullscreen", "ScaledButtons", "CloseButton sprite close", "Mask stencil NotEqual" },
            Screen(printed).SkipWhile(line => !line.StartsWith("VideoPlayerUI")).Take(5));
        // Everything before the last screen holds the first screen, which was printed before the
        // hover.
        Assert.DoesNotContain("ScaledButtons", Screen(printed.Substring(0, printed.LastIndexOf("screen "))));
        // The cutout's stencil is set on a copy; the base material keeps its own.
        Assert.Equal(0, Engine.ActiveObjects().Single(o => o.name == "Mask").GetComponent<CutoutMaskUI>().material.GetInt("_StencilComp"));

        Assert.Empty(Lines(Run("click clip", "PointerEnter VideoPlayerUI", "click CloseButton", "show"), "VideoPlayerUI"));
    }

    [Fact]
    public void FullscreenTakesTheMonitorSizeAndEscReturnsToTheSavedSizeOnlyAfterTheAnimation()
    {
        Config("");
        Video("clip", 720, 1);
        string printed = Run("click clip", "click FullscreenButton", "key EscFullscreen", "show");
        // Esc pressed straight after entering fullscreen leaves the screen at 1920 x 1080
        // fullscreen, with the windowed sprite still shown.
        Assert.StartsWith("screen 1920 x 1080 fullscreen,", Screen(printed)[0]);
        Assert.Contains("FullscreenButton sprite windowed", Screen(printed));

        // After one second of waiting, Esc returns to the 1280 x 720 window.
        printed = Run("click clip", "click FullscreenButton", "wait 1", "key EscFullscreen", "show");
        Assert.StartsWith("screen 1280 x 720,", Screen(printed)[0]);
    }

    [Fact]
    public void StillMouseOverFullscreenPlayerHidesCursorAndControlsUntilItMoves()
    {
        Config("");
        Video("clip", 720, 1);
        // After one still second the cursor and volume slider stay shown, while ScaledButtons, the
        // small player's hover buttons, are absent.
        string printed = Run("click clip", "click FullscreenButton", "PointerEnter VideoPlayerUI", "wait 1", "show");
        Assert.Contains("cursor shown", Screen(printed)[0]);
        Assert.Contains("VolumeSlider sprite volume", Screen(printed));
        Assert.DoesNotContain("ScaledButtons", Screen(printed));

        // After 1.5 still seconds both the cursor and the controls are hidden.
        printed = Run("click clip", "click FullscreenButton", "PointerEnter VideoPlayerUI", "wait 1.5", "show");
        Assert.Contains("cursor hidden", Screen(printed)[0]);
        Assert.DoesNotContain("Controls", Screen(printed));

        // Moving the mouse shows them again, and a volume of 0 switches the slider to the muted
        // sprite.
        printed = Run("click clip", "click FullscreenButton", "PointerEnter VideoPlayerUI", "wait 1.5", "move 5 5", "type VolumeSlider 0", "show");
        Assert.Contains("cursor shown", Screen(printed)[0]);
        Assert.Contains("VolumeSlider sprite muted", Screen(printed));

        // Shrinking the player with Esc while the cursor is hidden shows it again.
        printed = Run("click clip", "click FullscreenButton", "PointerEnter VideoPlayerUI", "wait 1.5", "key EscFullscreen", "wait 0.1", "show");
        Assert.StartsWith("screen 1280 x 720, cursor shown", Screen(printed)[0]);
    }

    [Fact]
    public void ScrollAndDragOnATileGoToTheOutermostScrollRect()
    {
        Video("clip", 720, 1);
        Config("{\"navigatorImage\":\"page\",\"videoLists\":[{\"videoListName\":\"All\",\"canContainTags\":[\"clip\"]}]}");
        // Scrolling or starting a drag on a tile selects Lists, the outermost scroll rect, as the
        // screen's first line shows.
        Assert.Contains("selected Lists", Screen(Run("click page", "Scroll clip", "show"))[0]);
        Assert.Contains("selected Lists", Screen(Run("click page", "InitializePotentialDrag clip", "show"))[0]);
    }

    [Fact]
    public void WebPageIsSavedAndSignInReadsTheToken()
    {
        // A listener on port 0 gets a free port from the system; it is stopped so that
        // HttpListener can take that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string site = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        using HttpListener server = new HttpListener();
        server.Prefixes.Add(site);
        server.Start();
        bool refused = false;
        // Serves until the listener stops. Once refused is set it answers 403 with a JSON message;
        // otherwise it gives the token JSON at /token and a page anywhere else.
        Task.Run(() =>
        {
            while (server.IsListening)
            {
                HttpListenerContext context = server.GetContext();
                context.Response.StatusCode = refused ? 403 : 200;
                byte[] body = Encoding.UTF8.GetBytes(refused ? "{\"message\":\"Forbidden\"}" : context.Request.Url.AbsolutePath == "/token" ? "{\"access_token\":\"abc\",\"token_type\":\"Bearer\"}" : "<html>news</html>");
                context.Response.OutputStream.Write(body);
                context.Response.Close();
            }
        });

        // Opening settings and signing in must leave the fetched page in dfsite.html and the
        // parsed token on the API object.
        Start(site, site + "token", "click settings", "click SignInButton");

        Assert.Equal("<html>news</html>", File.ReadAllText(Path.Combine(assets, "dfsite.html")));
        API api = Engine.ActiveObjects().Single(o => o.name == "API").GetComponent<API>();
        Assert.Equal(("abc", "Bearer"), (api.tokens.access_token, api.tokens.token_type));

        // A refused sign-in keeps the token.
        refused = true;
        Scene.Command("click SignInButton");
        Assert.Equal("abc", api.tokens.access_token);
    }
}
