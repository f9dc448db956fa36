// The host's part, as Unity would do it: builds the objects the scene holds, with their inspector
// values, then runs the frame loop with the commands typed on standard input.
// dotnet run --project example -- ASSETS [SITE_URL] [TOKEN_URL]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine.Video;

Scene.Build(args[0], args.ElementAtOrDefault(1), args.ElementAtOrDefault(2));
string line;
// Each line read from standard input is one command, and the loop ends when input runs out.
while ((line = Console.ReadLine()) != null)
{
    Scene.Command(line);
}

public static class Scene
{
    /// <summary>
    /// The GameObject constructor puts the object among the scene roots, and setting parent moves
    /// it from there to the end of the parent's children, so children keep creation order, which is
    /// the order Find and Show walk.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null)
    {
        GameObject gameObject = new GameObject(name);
        if (parent != null) gameObject.transform.parent = parent.transform;
        return gameObject;
    }

    // A prefab is kept out of the scene: it is not ticked and not found by tag.
    static GameObject Prefab(string name)
    {
        // Engine.ActiveObjects walks only the roots, so a prefab's components never get Start or
        // Update, while copies made from it and given a parent do.
        GameObject prefab = new GameObject(name);
        Engine.roots.Remove(prefab.transform);
        return prefab;
    }

    // Sprites are blank placeholders that have only a name.
    static Image Image(GameObject gameObject, string sprite)
    {
        // A null sprite name leaves the sprite null, so Show prints no sprite for the object and
        // Find cannot match it by sprite name.
        Image image = gameObject.AddComponent<Image>();
        image.sprite = sprite == null ? null : new Sprite { name = sprite };
        return image;
    }

    static SwitchImages Icons(GameObject gameObject, string first, string second)
    {
        // image1 is the very Sprite the Image shows, while image2 is a separate Sprite held only
        // by the SwitchImages.
        SwitchImages icons = gameObject.AddComponent<SwitchImages>();
        icons.image1 = Image(gameObject, first).sprite;
        icons.image2 = new Sprite { name = second };
        return icons;
    }

    static Button NavButton(GameObject navBar, string name, string icon)
    {
        // The icon Image and the Button share one object, so a click found by the button's name or
        // by its icon's sprite name lands on this Button.
        GameObject buttonObject = Make(name, navBar);
        Image(buttonObject, icon);
        Button button = buttonObject.AddComponent<Button>();
        buttonObject.AddComponent<SetNavButtonProperties>();
        return button;
    }

    static SpawnVideoTiles Spawner(GameObject tiles, GameObject tilePrefab)
    {
        // Spawned tiles go under the spawner's own object, so a PlayVideo on that object or above
        // it is found by each tile's VideoLocation.
        SpawnVideoTiles spawner = tiles.AddComponent<SpawnVideoTiles>();
        spawner.videoTilePrefab = tilePrefab;
        spawner.videoParent = tiles.transform;
        return spawner;
    }

    /// <summary>
    /// Builds the scene in the order that lets Start run the config, then the database, then the rest,
    /// and runs the first frame.
    /// </summary>
    public static void Build(string assets, string siteUrl, string tokenUrl)
    {
        // Clearing the roots first drops every object from an earlier Build, so the scene holds
        // only what follows.
        Engine.roots.Clear();
        // CreateDirectory also returns an existing folder, so the assets folder may already exist;
        // the stored path is absolute.
        Application.streamingAssetsPath = Directory.CreateDirectory(assets).FullName;
        Screen.SetResolution(1280, 720, false);
        Screen.currentResolution = new Resolution(1920, 1080);
        Cursor.visible = true;
        Input.mousePosition = default;

        // The tile carries no link to a player: VideoLocation.Start looks for PlayVideo above
        // wherever the copy is spawned.
        GameObject tile = Prefab("VideoTile");
        tile.AddComponent<Button>();
        VideoLocation location = tile.AddComponent<VideoLocation>();
        tile.AddComponent<EventTrigger>();
        tile.AddComponent<ScrollRectRedirect>();
        GameObject thumbnail = Make("Thumbnail", tile);
        thumbnail.AddComponent<RawImage>().texture = new Texture2D { name = "blank" };
        thumbnail.AddComponent<LoadThumbnail>();
        location.videoTitle = Make("Title", tile).AddComponent<TextMeshProUGUI>();
        location.videoLength = Make("Length", tile).AddComponent<TextMeshProUGUI>();

        // A list copy's tiles spawn under its Tiles child, below the PlayVideo on the list object.
        GameObject list = Prefab("VideoList");
        VideoListManager listManager = list.AddComponent<VideoListManager>();
        list.AddComponent<ScrollRect>();
        list.AddComponent<PlayVideo>();
        listManager.headingText = Make("Heading", list).AddComponent<TextMeshProUGUI>();
        Spawner(Make("Tiles", list), tile);

        GameObject page = Prefab("NavigatorPage");
        NavigatorProperties pageProperties = page.AddComponent<NavigatorProperties>();
        pageProperties.headerContainer = Image(Make("Header", page), null);
        pageProperties.videoListContainer = Make("Lists", page);
        pageProperties.videoListContainer.AddComponent<ScrollRect>();
        pageProperties.videoListPrefab = list;

        GameObject navButton = Prefab("NavButton");
        Image(navButton, null);
        navButton.AddComponent<Button>();
        navButton.AddComponent<SetNavButtonProperties>();
        Image(Make("Icon", navButton), null);

        // Engine.Frame starts components by roots order, then by AddComponent order on each
        // object, so JSONConfigFile.Start runs before VideoDatabase.Start, and both run before
        // every object made later.
        GameObject databaseObject = Make("Database");
        databaseObject.tag = "VideoDatabase";
        JSONConfigFile config = databaseObject.AddComponent<JSONConfigFile>();
        VideoDatabase database = databaseObject.AddComponent<VideoDatabase>();
        // The path stays empty until the config sets it; an empty path fails Directory.Exists,
        // leaving the library empty.
        database.databaseFolderPath = "";
        databaseObject.AddComponent<MediaCreatedDate>();
        GameObject globalObject = Make("GlobalProperties");
        globalObject.tag = "GlobalProperties";
        globalObject.AddComponent<GlobalProperties>();
        Make("EventSystem").AddComponent<EventSystem>();
        // When a URL argument is left out, ElementAtOrDefault gives null, and that null is what
        // these fields get.
        Make("Website").AddComponent<InteractWithWebsite>().dfURL = siteUrl;
        API api = Make("API").AddComponent<API>();
        api.awsURL = tokenUrl;

        GameObject navBar = Make("NavBar");
        navBar.AddComponent<NavButtonManager>();
        Button homeButton = NavButton(navBar, "HomeButton", "home");
        Button settingsButton = NavButton(navBar, "SettingsButton", "settings");

        GameObject searchObject = Make("SearchField");
        TMP_InputField searchField = searchObject.AddComponent<TMP_InputField>();
        SearchVideos search = searchObject.AddComponent<SearchVideos>();

        GameObject windows = Make("Windows");
        NavigatorManager navigatorManager = windows.AddComponent<NavigatorManager>();
        SwitchMainWindows switcher = windows.AddComponent<SwitchMainWindows>();
        GameObject settings = Make("Settings", windows);
        GameObject folderObject = Make("FolderField", settings);
        TMP_InputField folderField = folderObject.AddComponent<TMP_InputField>();
        LogTextInDatabase folderLog = folderObject.AddComponent<LogTextInDatabase>();
        folderLog.videoDatabase = database;
        // The typed text is not passed on; the listener only calls
        // SetFolderPathFromObjectInputField.
        folderField.onEndEdit.AddListener(text => folderLog.SetFolderPathFromObjectInputField());
        Make("SaveButton", settings).AddComponent<Button>().onClick.AddListener(config.WriteConfigFile);
        Make("SignInButton", settings).AddComponent<Button>().onClick.AddListener(api.GetTokenFromAPI);
        GameObject home = Make("Home", windows);
        home.AddComponent<ScrollRect>();
        GameObject homeTiles = Make("Tiles", home);
        SpawnVideoTiles homeSpawner = Spawner(homeTiles, tile);
        homeSpawner.videoDatabase = database;
        PlayVideo homePlayer = homeTiles.AddComponent<PlayVideo>();

        // The index into this list picks the window: 0 is Settings and 1 is Home, as the nav
        // buttons and the search listener below use.
        switcher.mainWindows = new List<GameObject> { settings, home };
        navigatorManager.navigatorContainer = windows;
        navigatorManager.navigatorButtonContainer = navBar;
        navigatorManager.navigatorPrefab = page;
        navigatorManager.navigatorButtonPrefab = navButton;
        navigatorManager.videoDatabase = database;
        navigatorManager.mainWindowManager = switcher;
        homeButton.onClick.AddListener(() => switcher.SwitchWindow(1));
        settingsButton.onClick.AddListener(() => switcher.SwitchWindow(0));
        search.videoDatabase = database;
        search.spawnVideo = homeSpawner;
        searchField.onEndEdit.AddListener(text =>
        {
            // Switching to Home first puts the window that holds homeSpawner in view before the
            // search results are set.
            switcher.SwitchWindow(1);
            search.SetSearchTerms(searchField);
        });

        GameObject playerUI = Make("VideoPlayerUI");
        Animator animator = playerUI.AddComponent<Animator>();
        // The player starts small; the animation into full size ends with the ReachedFullscreen event.
        animator.SetBool("ReduceScale", true);
        // The key must read "False" with a capital F, since SetBool builds it from bool.ToString;
        // 0.5 s after ReduceScale goes back to false, Update calls ReachedFullscreen on every
        // script on this object.
        animator.events["ReduceScale=False"] = "ReachedFullscreen";
        AnimationCallback animationCallback = playerUI.AddComponent<AnimationCallback>();
        VideoControls videoControls = playerUI.AddComponent<VideoControls>();
        animationCallback.videoControls = videoControls;
        VideoPlayer videoPlayer = playerUI.AddComponent<VideoPlayer>();
        playerUI.AddComponent<EventTrigger>();
        MouseOverShowHide showHide = playerUI.AddComponent<MouseOverShowHide>();
        CloseVideoPlayer closePlayer = playerUI.AddComponent<CloseVideoPlayer>();

        GameObject fullscreenButton = Make("FullscreenButton", playerUI);
        SwitchImages fullscreenIcons = Icons(fullscreenButton, "fullscreen", "windowed");
        fullscreenButton.AddComponent<EventTrigger>();
        fullscreenButton.AddComponent<Fullscreen>().videoControls = videoControls;
        fullscreenButton.AddComponent<Button>().onClick.AddListener(fullscreenIcons.ToggleImages);
        GameObject controls = Make("Controls", playerUI);
        GameObject volumeSlider = Make("VolumeSlider", controls);
        SwitchImages volumeIcons = Icons(volumeSlider, "volume", "muted");
        Slider slider = volumeSlider.AddComponent<Slider>();
        slider.value = 1;
        slider.onValueChanged.AddListener(volumeIcons.SetImage);
        GameObject scaledButtons = Make("ScaledButtons", playerUI);
        GameObject closeButton = Make("CloseButton", scaledButtons);
        Image(closeButton, "close");
        closeButton.AddComponent<Button>().onClick.AddListener(closePlayer.CloseVideoPlayerAndPause);
        // Show reports the stencil compare function that this mask's Graphic material carries.
        Make("Mask", playerUI).AddComponent<CutoutMaskUI>();

        showHide.objectsToBeHidden.Add(controls);
        showHide.scaledButtons = scaledButtons;
        // Hidden at the start, so Find cannot reach the close button until the object is shown
        // again.
        scaledButtons.SetActive(false);
        showHide.videoScalerAnimator = animator;
        closePlayer.videoPlayerComponentsToClose.Add(playerUI);
        closePlayer.videoDatabase = database;
        closePlayer.animator = animator;
        database.videoPlayer = videoPlayer;
        database.videoPlayerComponents.Add(playerUI);
        homePlayer.videoPlayer = videoPlayer;
        homePlayer.videoPlayerComponentsToActivate.Add(playerUI);
        // While inactive, no component on the player UI starts; each gets Start in the first frame
        // after it is activated.
        playerUI.SetActive(false);

        // This first frame runs Start on every active component, in the order set out above.
        Engine.Frame();
    }

    /// <summary>
    /// Carries out one typed command, then runs a frame; a command that fails is logged.
    /// </summary>
    public static void Command(string line)
    {
        // Only the first space splits, so the rest keeps its spaces, e.g. "type SearchField cat
        // video" leaves "SearchField cat video".
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        try
        {
            switch (words[0])
            {
                case "click":
                    GameObject target = Find(rest);
                    // PointerDown goes to the nearest EventTrigger, and the Button is looked up
                    // from the object upward, so clicking a tile's title text presses the tile's
                    // Button.
                    Trigger(target, EventTriggerType.PointerDown);
                    Button button = target.GetComponentInParent<Button>();
                    // A Button whose interactable is false ignores the click.
                    if (button != null && button.interactable) button.onClick.Invoke();
                    break;
                case "type":
                    Type(rest.Split(' ', 2));
                    break;
                case "key":
                    // The axis reads 1 for the frame that follows, since axes are cleared after
                    // it.
                    Input.axes[rest] = 1;
                    break;
                case "move":
                    // "move 640 360" puts the mouse at x 640, y 360; a missing number throws, and
                    // the error is logged.
                    float[] position = rest.Split(' ').Select(number => float.Parse(number, CultureInfo.InvariantCulture)).ToArray();
                    Input.mousePosition = new Vector3(position[0], position[1], 0);
                    break;
                case "wait":
                    // At 60 frames a second, "wait 0.5" runs frames 1 to 29 here, and the frame
                    // after the switch makes 30, which is the animator's 0.5 s transition.
                    for (int frame = 1; frame < float.Parse(rest, CultureInfo.InvariantCulture) * 60; frame++) Engine.Frame();
                    break;
                case "show":
                    Console.Write(Show());
                    break;
                default:
                    // Any other first word is read as an EventTriggerType name, e.g. "PointerEnter
                    // CloseButton"; an unknown word makes Enum.Parse throw, and that error is
                    // logged.
                    Trigger(Find(rest), Enum.Parse<EventTriggerType>(words[0]));
                    break;
            }
        }
        catch (Exception e)
        {
            // Only the message is printed, and the frame still runs afterward.
            Debug.Log(e.Message);
        }
        Engine.Frame();
        // Clearing after the frame holds a "key" for exactly one frame.
        Input.axes.Clear();
    }

    // NAME is an active object's name, or the text or sprite name it shows; the first in hierarchy order.
    static GameObject Find(string name) =>
        Engine.ActiveObjects().FirstOrDefault(o => o.name == name || Text(o) == name || o.GetComponent<Image>()?.sprite?.name == name)
        ?? throw new ArgumentException("no object shows " + name);

    /// <summary>
    /// A text component is read first and an input field second; the result is null when the object
    /// has neither.
    /// </summary>
    static string Text(GameObject gameObject) => gameObject.GetComponent<TMP_Text>()?.text ?? gameObject.GetComponent<TMP_InputField>()?.text;

    // The nearest EventTrigger at or above the object gets the event.
    static void Trigger(GameObject target, EventTriggerType type)
    {
        PointerEventData data = new PointerEventData();
        // With no EventTrigger at or above the object, the empty list leaves nothing to call;
        // entries for other event types are passed over.
        foreach (EventTrigger.Entry entry in target.GetComponentInParent<EventTrigger>()?.triggers ?? new List<EventTrigger.Entry>())
        {
            if (entry.eventID == type) entry.callback.Invoke(data);
        }
    }

    static void Type(string[] nameAndText)
    {
        GameObject target = Find(nameAndText[0]);
        string text = nameAndText.Length > 1 ? nameAndText[1] : "";
        // An input field gets the text and then onEndEdit, as if edited and submitted.
        TMP_InputField field = target.GetComponent<TMP_InputField>();
        if (field != null)
        {
            field.text = text;
            field.onEndEdit.Invoke(text);
            return;
        }
        // Anything else must hold a Slider, e.g. "type VolumeSlider 0"; without one this throws
        // and Command logs the error.
        Slider slider = target.GetComponent<Slider>();
        slider.value = float.Parse(text, CultureInfo.InvariantCulture);
        slider.onValueChanged.Invoke(slider.value);
    }

    /// <summary>
    /// The screen as text: the window, then each active object indented under its parent with what it
    /// shows.
    /// </summary>
    public static string Show()
    {
        // The first line shows the window size, the fullscreen state, whether the cursor is
        // visible and the selected object, or "none".
        StringBuilder screen = new StringBuilder($"screen {Screen.width} x {Screen.height}{(Screen.fullScreen ? " fullscreen" : "")}, cursor {(Cursor.visible ? "shown" : "hidden")}, selected {EventSystem.current.currentSelectedGameObject?.name ?? "none"}\n");
        foreach (Transform root in Engine.roots) Describe(root, "", screen);
        return screen.ToString();
    }

    static void Describe(Transform transform, string indent, StringBuilder screen)
    {
        GameObject o = transform.gameObject;
        // An inactive object is skipped along with its whole subtree, matching what Find can
        // reach.
        if (!o.activeSelf) return;
        screen.Append(indent + o.name);
        if (Text(o) != null) screen.Append($" \"{Text(o)}\"");
        if (o.GetComponent<Image>()?.sprite != null) screen.Append(" sprite " + o.GetComponent<Image>().sprite.name);
        if (o.GetComponent<RawImage>()?.texture != null) screen.Append(" texture " + o.GetComponent<RawImage>().texture.name);
        if (o.GetComponent<VideoPlayer>() != null) screen.Append(" playing " + o.GetComponent<VideoPlayer>().url);
        // A Graphic whose material sets no "_StencilComp" reads 0 and prints nothing; 3, for
        // example, prints as "stencil Equal".
        int stencil = o.GetComponent<Graphic>()?.materialForRendering.GetInt("_StencilComp") ?? 0;
        if (stencil != 0) screen.Append(" stencil " + (CompareFunction)stencil);
        if (o.GetComponent<Button>()?.interactable == false) screen.Append(" (disabled)");
        screen.AppendLine();
        // Each level down adds two spaces of indent.
        for (int i = 0; i < transform.childCount; i++) Describe(transform.GetChild(i), indent + "  ", screen);
    }
}
