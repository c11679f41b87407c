// The main menu scene: menus, help and tutorial, options, single-player and online entry, sound, the older
// menus and the decorations and effects, through the start's menu scene and commands.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SVGImporter;
using Xunit;

/// <summary>
/// Each test starts from the base constructor's reset of the shared static settings, so a toggle or
/// pick made in one test never carries into the next. Tests then drive the menu scene with command
/// lines and check positions, canvases, sounds and those static settings.
/// </summary>
public class MenuTests : SceneTest
{
    // The menu scene with its opening slide over, so that clicks are taken.
    void LoadMenu()
    {
        Load(Scenes.Menu);
        // The same 1.1-second wait follows every menu change below, giving a margin over each
        // slide before the next click.
        Engine.Run(1.1f);
    }

    /// <summary>
    /// World position, not local, so the expected vectors are scene coordinates; a missing object
    /// fails the test inside Find.
    /// </summary>
    static Vector3 At(string name)
    {
        return Find(name).transform.position;
    }

    /// <summary>
    /// Reads Canvas.enabled rather than the object's active state, so a canvas whose object is
    /// active but whose component is disabled counts as hidden.
    /// </summary>
    static bool Shown(string canvas)
    {
        return Find(canvas).GetComponent<Canvas>().enabled;
    }

    [Fact]
    public void MenusSlideInAndOutBlockingClicksMeanwhileAndEscapeLeadsBack()
    {
        LoadMenu();
        // After the opening slide the main menu rests at y -350; every submenu below has its own
        // resting height.
        Assert.Equal(new Vector3(-320, -350, -75), At("Main Menu"));

        Do("click Exit Button", "click Close Game");    // the second click comes while the menus move
        // The quit is absent from the captured log because Close Game was clicked while the menus
        // were still moving.
        Assert.DoesNotContain("Application.Quit", Log);
        Engine.Run(1.1f);
        // Once the slide ends the two menus have traded places: the exit menu rests at y -280 and
        // the main menu is parked at y 350.
        Assert.Equal(new Vector3(-320, -280, -75), At("Exit Menu"));
        Assert.Equal(new Vector3(-320, 350, -75), At("Main Menu"));
        // Escape runs the same slide in reverse, putting the main menu back at -350 and the exit
        // menu at 350.
        Do("key Escape");
        Engine.Run(1.1f);
        Assert.Equal(new Vector3(-320, -350, -75), At("Main Menu"));
        Assert.Equal(new Vector3(-320, 350, -75), At("Exit Menu"));

        Do("press Credits Button");
        Engine.Run(1.1f);
        // The about menu rests at -300, between the exit menu's -280 and the options menu's -325.
        Assert.Equal(new Vector3(-320, -300, -75), At("About Menu"));
        Do("key Escape");
        Engine.Run(1.1f);
        Do("press Options Button");
        Engine.Run(1.1f);
        Assert.Equal(new Vector3(-320, -325, -75), At("Options Menu"));
        // Back To Main leads to the same place as Escape.
        Do("click Back To Main Button");
        Engine.Run(1.1f);
        Assert.Equal(new Vector3(-320, -350, -75), At("Main Menu"));

        // With no slide under way, the second click on Close Game goes through and
        // Application.Quit shows up in the log that Engine.Log feeds.
        Do("click Exit Button");
        Engine.Run(1.1f);
        Do("click Close Game");
        Assert.Contains("Application.Quit", Log);
    }

    [Fact]
    public void HelpOverlayShowsTheMenusHelpAndTutorialSlidesTurnAndFadeIn()
    {
        LoadMenu();
        // The overlay's vector graphic name tells which help page is showing, since one overlay
        // serves every menu.
        SVGImage overlay = Find("Help Overlay").GetComponent<SVGImage>();
        SVGRenderer slide = Find("Tutorial Slide").GetComponent<SVGRenderer>();
        GameObject previous = Find("Previous Tutorial Slide");

        // Help shows the main menu's page, and Space dismisses it by deactivating the overlay.
        Do("press Help Button");
        Assert.True(overlay.gameObject.activeSelf);
        Assert.Equal("Main Menu Help", overlay.vectorGraphics.name);
        Do("key Space");
        Assert.False(overlay.gameObject.activeSelf);

        Do("press Tutorial Button");
        Engine.Run(1.1f);
        Do("press Help Button");
        // Opened from the tutorial, the same overlay switches to the tutorial's page, so the page
        // follows the current menu.
        Assert.Equal("Tutorial Help", overlay.vectorGraphics.name);
        Do("press Next Tutorial Slide");
        // Next moves from slide 0 to slide 1, which starts almost transparent (alpha below 0.1)
        // and reaches full alpha within one second.
        Assert.Equal("Tutorial Slide 1", slide.vectorGraphics.name);
        Assert.True(slide.color.a < 0.1f);
        // The previous-slide button is active once the tutorial is past slide 0.
        Assert.True(previous.activeSelf);
        Engine.Run(1);
        Assert.True(slide.color.a >= 1);
        // The arrow keys step through the slides just as the buttons do.
        Do("key RightArrow");
        Assert.Equal("Tutorial Slide 2", slide.vectorGraphics.name);
        Do("key LeftArrow");
        Assert.Equal("Tutorial Slide 1", slide.vectorGraphics.name);
        Do("press Previous Tutorial Slide");
        Assert.Equal("Tutorial Slide 0", slide.vectorGraphics.name);
        // Going back to slide 0 deactivates the previous-slide button again.
        Assert.False(previous.activeSelf);
    }

    [Fact]
    public void EyesAndLeavesOptionsAreCarriedIntoTheBoard()
    {
        LoadMenu();
        Do("press Options Button");
        Engine.Run(1.1f);
        // Both options start on, from the base defaults, so one toggle each turns them off; the
        // leaves toggle also deactivates both burst leaves objects.
        Do("toggle Eyes Toggle", "toggle Leaves Toggle");
        Assert.False(Find("Eyes").activeSelf);
        Assert.False(Find("Leaves").activeSelf);
        Assert.False(Find("Burst Leaves 1").activeSelf || Find("Burst Leaves 2").activeSelf);
        Do("key Escape");
        Assert.False(Find("Eyes").activeSelf);
        // Leaving the options keeps the eyes hidden, and the static flag is what the next scene
        // reads.
        Assert.False(MenuControlleriTween.blinkingEyes);

        Load(Scenes.Board);
        // The board's leaves object and its own toggle both start off, matching the static
        // fallingLeaves flag left false above.
        Assert.False(Find("Board Leaves").activeSelf);
        Assert.False(Find("Board Leaves Toggle").GetComponent<Toggle>().isOn);
        Do("press Board Options Button", "toggle Board Leaves Toggle");
        Assert.True(Find("Board Leaves").activeSelf);
        // Turning the board toggle on shows the leaves and sets the static flag back to true.
        Assert.True(MenuControlleriTween.fallingLeaves);
    }

    [Fact]
    public void SinglePlayerSetUpChoosesLevelFirstMoveAndCharacterThenStartsTheBoard()
    {
        LoadMenu();
        Do("click Single Player Button");
        Engine.Run(1.1f);
        Do("toggle Medium Toggle", "toggle Go Second Toggle", "click Choose Character");
        // Medium sets the AI level to 2 (the base default is 1), and Go Second clears
        // PlayerGoFirst.
        Assert.Equal(2, singlePlayerInfo.aILevel);
        Assert.False(singlePlayerInfo.PlayerGoFirst);
        // The characters canvas is enabled at once, before its 1.1-second slide has finished.
        Assert.True(Shown("Characters Canvas"));
        Engine.Run(1.1f);
        Do("toggle Yeti Toggle", "click Start Game");    // the board is built at the end of this frame

        Assert.Equal(Scenes.Board, Engine.SceneName);
        // The Yeti pick is stored as 4, and the board's Player10 piece draws the Yeti art.
        Assert.Equal(4, singlePlayerInfo.prefabSelectionPlayer1);
        Assert.Equal("Yeti Piece", Find("Player10").GetComponent<SVGRenderer>().vectorGraphics.name);
        // The AI component on the game manager matches level 2.
        Assert.IsType<MediumAI>(Manager.GetComponent<AIScript>());
        // Going second, the board opens on the opponent's turn, and it turns to the player once
        // BoardTests.WaitForComputer returns.
        Assert.Equal("Opponent's turn", Find("Turn Text").GetComponent<Text>().text);
        BoardTests.WaitForComputer();
        Assert.Equal("Your turn", Find("Turn Text").GetComponent<Text>().text);
    }

    [Fact]
    public void OnlineEntryRefusesAnEmptyNameAndReturnLoadsTheLobby()
    {
        LoadMenu();
        Do("press Multiplayer Button");
        Engine.Run(1.1f);
        Do("press Go To Lobby Button");
        // The name field is still empty from the base default, so Go To Lobby leaves the scene on
        // the menu.
        Engine.Frame();
        Assert.Equal(Scenes.Menu, Engine.SceneName);

        // Return in the name field enters the lobby just as the button would, storing the name and
        // clearing singlePlayer.
        Do("type Name Input Field Alice", "key Return");
        Engine.Frame();
        Assert.Equal(Scenes.Lobby, Engine.SceneName);
        Assert.Equal("Alice", singlePlayerInfo.playerName);
        Assert.False(singlePlayerInfo.singlePlayer);
    }

    [Fact]
    public void SoundOptionsMuteAndSetVolumesAndMusicVolumeReachesTheLobby()
    {
        LoadMenu();
        Do("press Options Button");
        // This wait is longer than the 1.1-second slide, and after it the rustle clip is playing
        // and the mini menu rests at its spot.
        Engine.Run(1.6f);
        AudioSource rustle = Find("SFX").GetComponent<AudioSource>();
        Assert.True(rustle.isPlaying);
        Assert.StartsWith("Rustle", rustle.clip.name);
        Assert.Equal(new Vector3(248, -48, -75), At("Mini Menu"));

        // The first mini-menu click mutes by setting the listener volume to 0 and showing Sound
        // Off; the second restores 0.75, the base master value, which the slider also shows.
        Do("click Mini Menu");
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Find("Sound Off").activeSelf);
        Do("click Mini Menu");
        Assert.Equal(0.75f, AudioListener.volume);
        Assert.Equal(0.75f, Find("Volume Slider").GetComponent<Slider>().value);
        // The slider writes both the listener volume and soundOptions.masterValue.
        Do("slide Volume Slider 0.5");
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.Equal(0.5f, soundOptions.masterValue);
        // After the slider reaches 0, a mini-menu click restores the earlier 0.5 rather than 0 and
        // shows Sound On.
        Do("slide Volume Slider 0", "click Mini Menu");
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.True(Find("Sound On").activeSelf);

        AudioSource music = Find("Music").GetComponent<AudioSource>();
        // The music switch mutes the music source, and moving the music slider unmutes it and sets
        // its volume to 0.3.
        Do("click Music Switch");
        Assert.True(music.mute);
        Do("slide Options Music Slider 0.3");
        Assert.False(music.mute);
        Assert.Equal(0.3f, music.volume);

        AudioSource click = Find("Start Game").GetComponent<AudioSource>();
        // The effects switch mutes both the rustle source and the start button's click source, and
        // the effect slider unmutes both and sets their volume.
        Do("click Effects Switch");
        Assert.True(rustle.mute && click.mute);
        Do("slide Options Effect Slider 0.6");
        Assert.False(rustle.mute || click.mute);
        Assert.Equal(0.6f, click.volume);

        Load(Scenes.Lobby);
        // The lobby's music uses 0.3, not the base default 0.8, so the slider's value outlives the
        // scene load.
        Assert.Equal(0.3f, Find("Lobby Music").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void OlderCanvasMenuSwitchesScreensMutesAndPlaysSecond()
    {
        // No opening wait here: the older canvases take presses as soon as the scene has started.
        Load(Scenes.Menu);
        AudioSource music = Find("Music").GetComponent<AudioSource>();
        Assert.True(Shown("Old Start Canvas"));
        Assert.False(Shown("Old Single Player Canvas") || Shown("Old Quit Canvas") || Shown("Old Options Canvas"));

        Do("press Old Exit Button");
        Assert.True(Shown("Old Quit Canvas"));
        // While the quit canvas is up, Old Start does not open the single-player canvas.
        Do("press Old Start Button");
        Assert.False(Shown("Old Single Player Canvas"));
        // Once Old No closes the quit canvas, Old Start hides the start canvas and shows the
        // single-player one.
        Do("press Old No Button", "press Old Start Button");
        Assert.False(Shown("Old Quit Canvas") || Shown("Old Start Canvas"));
        Assert.True(Shown("Old Single Player Canvas"));

        // Mute sets music.mute and relabels the button Un-Mute; moving the volume slider unmutes
        // and restores the Mute label.
        Do("press Old Options Button", "press Old Mute Button");
        Assert.True(music.mute);
        Assert.Equal("Un-Mute", Find("Old Mute Button Text").GetComponent<Text>().text);
        Do("slide Old Volume Slider 0.5");
        Assert.False(music.mute);
        Assert.Equal("Mute", Find("Old Mute Button Text").GetComponent<Text>().text);
        Do("press Old Options Back Button");
        Assert.True(Shown("Old Start Canvas"));
        Assert.False(Shown("Old Options Canvas"));

        Do("press Old Multiplayer Button", "press Old Join Button");
        // Join on the older multiplayer screen leaves the scene on the menu.
        Assert.Equal(Scenes.Menu, Engine.SceneName);
        // Play Second loads the board on the next frame as a single-player game where the computer
        // moves first; WaitForComputer lets that move finish.
        Do("press Old Multiplayer Back Button", "press Old Start Button", "press Old Play Second Button");
        Engine.Frame();
        Assert.Equal(Scenes.Board, Engine.SceneName);
        Assert.True(singlePlayerInfo.singlePlayer);
        Assert.False(singlePlayerInfo.PlayerGoFirst);
        BoardTests.WaitForComputer();
    }

    [Fact]
    public void SlidingMenuShowsTheExitMenuAndComesBack()
    {
        Load(Scenes.Menu);
        Renderer exit = Find("Sliding Exit Button").GetComponent<Renderer>();
        // The sliding exit button's renderer starts disabled and is enabled by the time the main
        // menu has slid to (600, 0, 0).
        Assert.False(exit.enabled);
        Engine.Run(1.1f);
        Assert.Equal(new Vector3(600, 0, 0), At("Sliding Main Menu"));
        Assert.True(exit.enabled);

        Do("click Sliding Exit Button");
        bool hidden = !exit.enabled;    // the pressed button hides (hideAfterPressed)
        // The first second moves the main menu down to y -600, and the next brings the exit menu
        // in to y 0.
        Engine.Run(1.1f);
        Assert.Equal(new Vector3(600, -600, 0), At("Sliding Main Menu"));
        Engine.Run(1.1f);
        Assert.Equal(new Vector3(600, 0, 0), At("Sliding Exit Menu"));

        Do("click Sliding Stay Button");
        // 2.5 seconds covers both slides back: the main menu returns to y 0 and the exit menu goes
        // up to y 600.
        Engine.Run(2.5f);
        Assert.Equal(new Vector3(600, 0, 0), At("Sliding Main Menu"));
        Assert.True(exit.enabled);
        // The hidden flag is checked last, so the position checks above run even when the button
        // stayed shown.
        Assert.True(hidden, "the sliding exit button stays shown when pressed");
        Assert.Equal(new Vector3(600, 600, 0), At("Sliding Exit Menu"));
    }

    [Fact]
    public void DecorationsBobRecolourTheFireSwapTheCursorAndGrowOnHover()
    {
        Load(Scenes.Menu);
        Transform mushroom = Find("Ambient Mushroom").transform;
        float top = float.MinValue;
        // Over 50 frames the mushroom's highest y is -379 to two decimals, and 0.6 seconds later
        // it is below -379.5, so it moves rather than rests.
        for (int i = 0; i < 50; i++)
        {
            Engine.Frame();
            top = System.Math.Max(top, mushroom.position.y);
        }
        Assert.Equal(-379f, top, 2);
        Engine.Run(0.6f);
        Assert.True(mushroom.position.y < -379.5f);

        // the colour changes on the fourth to seventh click, and not again before the eighth
        Light fire = Find("Campfire Light").GetComponent<Light>();
        // Three clicks leave the light white.
        Do("click Campfire", "click Campfire", "click Campfire");
        Assert.Equal(Color.white, fire.color);
        // After seven clicks in all the light is one of cyan, magenta or green.
        Do("click Campfire", "click Campfire", "click Campfire", "click Campfire");
        Assert.Contains(fire.color, new[] { Color.cyan, Color.magenta, Color.green });

        Engine.Frame();
        Do("click Campfire");
        // The pressed cursor shows on the frame after a click and the plain cursor returns one
        // frame later.
        Assert.Equal("Cursor Pressed", Cursor.texture.name);
        Engine.Frame();
        Assert.Equal("Cursor", Cursor.texture.name);

        Do("hover Scale Button");
        // Hovering sets the button's sizeDelta to 100 by 100.
        Assert.Equal(new Vector2(100, 100), Find("Scale Button").GetComponent<RectTransform>().sizeDelta);
    }

    [Fact]
    public void AClickLobsABombThatLandsOnTheTargetAndIsGone()
    {
        Load(Scenes.Menu);
        Do("click Campfire");
        Vector3 target = At("Bomb Target");
        Assert.Equal(new Vector3(200, -420, -70.5f), target);    // the campfire's near face under the pointer
        // Single fails the test unless the click made exactly one bomb.
        GameObject bomb = Engine.Objects.Single(o => o.GetComponent<Bomb>() != null);
        Transform flying = bomb.transform;
        Vector3 start = flying.position;

        Engine.Run(0.5f);
        Vector3 middle = (start + target) / 2;
        // Half a second in, the bomb is more than 2 units above the midpoint of its start and
        // target, so its path arches.
        Assert.True(flying.position.y > middle.y + 2, "the bomb flies on an arc");
        Engine.Run(0.6f);
        // Once destroyed, the Bomb object compares equal to null as Unity objects do, while the
        // transform kept earlier still reads its last position, the target.
        Assert.True(bomb == null);
        Assert.Equal(target, flying.position);
    }

    [Fact]
    public void RipplesAppearEveryRateSecondsGrowAndAreDestroyed()
    {
        Load(Scenes.Menu);
        Transform button = Find("Ripple Button").transform;
        Engine.Run(0.9f);
        // No ripple at 0.9 seconds and one by 1.1 seconds, parented to the ripple button.
        Assert.Null(Engine.Find("Ripple"));
        Engine.Run(0.2f);
        GameObject ripple = Find("Ripple");
        Assert.Same(button, ripple.transform.parent);
        float size = ripple.transform.localScale.x;
        Engine.Run(0.5f);
        // Half a second later its scale has grown by more than 1 and its image alpha has dropped
        // below 1.
        Assert.True(ripple.transform.localScale.x > size + 1);
        Assert.True(ripple.GetComponent<Image>().color.a < 1);
        Engine.Run(1.5f);
        // Within the next 1.5 seconds that ripple is destroyed while at least one newer Ripple
        // exists, each starting cyan.
        Assert.True(ripple == null);
        Assert.True(Engine.Objects.Count(o => o.name == "Ripple") >= 1);
        Assert.Equal(Color.cyan, Engine.Objects.First(o => o.name == "Ripple").GetComponent<Ripple>().StartColor);
    }
}
