// The start: the builders of the game's three scenes, standing in for the scene files that Unity's player would
// load. Each builder creates what the scene's scripts look up by tag or use through their fields, set as the
// inspector would have set them, and wires the UI widgets to the scripts' public handlers. Art is a blank,
// named placeholder.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SVGImporter;

public static class Scenes
{
    /// <summary>
    /// The names under which the builders are registered; Program loads Menu when it is given no
    /// argument.
    /// </summary>
    public const string Menu = "Final Menu with iTween";
    public const string Lobby = "ChallengeLobby";
    public const string Board = "Board";

    // The four characters, in the order of their numbers (1 to 4) in singlePlayerInfo.
    static readonly string[] Characters = { "Pinky", "Bluey", "Slimey", "Yeti" };

    // What the pointer moving onto or off a UI widget calls (Unity's EventTrigger pointer enter / exit).
    public static Dictionary<GameObject, Action> HoverEnter = new Dictionary<GameObject, Action>();
    /// <summary>
    /// The lobby's back button and the board panel's buttons fill these maps, and Program's hover
    /// command reads them.
    /// </summary>
    public static Dictionary<GameObject, Action> HoverExit = new Dictionary<GameObject, Action>();

    /// <summary>
    /// Each builder is handed to Engine under its scene name; this method itself builds nothing.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(Menu, BuildMenu);
        Engine.RegisterScene(Lobby, BuildLobby);
        Engine.RegisterScene(Board, BuildBoard);
    }

    //-----------------------------------------------------------------------------------------------------------
    // "Final Menu with iTween": the main menu (MenuControlleriTween), its sound options and decorations, and the
    // older canvas menu (menuScript) and sliding SVG menu (MenuController, MoveObject) beside it
    //-----------------------------------------------------------------------------------------------------------
    static void BuildMenu()
    {
        // This drops the hover handlers of the previous scene before the new ones are added.
        NewScene();

        // The older sliding SVG menu ("Sliding ...") comes first, so that its exit button is the first object tagged
        // "Exit Button" (MoveObject and MenuController look it up; MenuControlleriTween only reads the clicked
        // object's tag).
        // The exit button is made before its menu, so that in the frame of its click its MenuController moves the
        // menu away before MoveObject, finding the menu in place, would show the button again.
        GameObject oldExit = Svg("Sliding Exit Button", null, "Exit Button");
        // The sliding menu starts at (600, 400, 0), and MoveObject below is given the target (600,
        // 0, 0) and speed 400.
        GameObject oldMain = Svg("Sliding Main Menu", null, null, 600, 400, 0);
        // With false the button keeps its local placement, so it travels with the sliding main
        // menu as its child.
        oldExit.transform.SetParent(oldMain.transform, false);
        MoveObject slideIn = oldMain.AddComponent<MoveObject>();
        slideIn.position = new Vector3(600, 0, 0);
        slideIn.speed = 400;
        // The exit menu starts at (600, 700, 0), away from the shown place (600, 0, 0).
        GameObject oldExitMenu = Svg("Sliding Exit Menu", null, null, 600, 700, 0);
        // The renderer alone is disabled; the object stays active, so its collider and scripts run
        // from the first frame.
        oldExit.GetComponent<SVGRenderer>().enabled = false;    // shown by MoveObject once the menu is in place
        oldExit.AddComponent<BoxCollider>();
        // The exit button shows the exit menu at (600, 0, 0) and sends the main menu to (600,
        // -600, 0) at speed 600, hiding itself after the press; the stay button below reverses
        // this at speed 1200, sending the exit menu to (600, 600, 0).
        Slide(oldExit, oldExitMenu, new Vector3(600, 0, 0), oldMain, new Vector3(600, -600, 0), 600, true);
        // The stay button is a child of the exit menu, so it moves with it.
        GameObject oldStay = Svg("Sliding Stay Button", oldExitMenu, null);
        oldStay.AddComponent<BoxCollider>();
        Slide(oldStay, oldMain, new Vector3(600, 0, 0), oldExitMenu, new Vector3(600, 600, 0), 1200, false);

        // camera, ground and the lobbed bomb (AccurateLob)
        Make("Main Camera", null, "MainCamera", 0, 0, -100).AddComponent<Camera>();
        // Scaled to 2000 by 2000, the ground's unit box collider spans 2000 units each way around
        // the origin.
        GameObject ground = Make("Ground", null, null, 0, 0, 0);
        ground.AddComponent<BoxCollider>();
        ground.transform.localScale = new Vector3(2000, 2000, 1);
        // The bomb is built as a scene object at (-500, -450, -50), and what Engine.MakePrefab
        // returns for it becomes AccurateLob's bomb; the target is a bare object at the origin.
        GameObject bomb = Make("Bomb", null, null, -500, -450, -50);
        bomb.AddComponent<Bomb>();
        AccurateLob lob = Make("Bomb Thrower", null, null).AddComponent<AccurateLob>();
        lob.target = Make("Bomb Target", null, null).transform;
        lob.bomb = Engine.MakePrefab(bomb);

        // kept across scenes
        Make("Single Player Info", null, null).AddComponent<singlePlayerInfo>();

        // music, menu sound effects, leaves and eyes
        GameObject music = Make("Music", null, "Audio Source");
        AudioSource musicSource = Sound(music, "Menu Music");
        music.AddComponent<soundOptions>();
        // The SFX source starts with no clip, and MenuSoundEffects is given three rustle clips;
        // this source is the first of the five effect sources that the options below control.
        GameObject sfx = Make("SFX", null, "SFX");
        AudioSource rustleSource = Sound(sfx, null);
        sfx.AddComponent<MenuSoundEffects>().rustles = new[] { Clip("Rustle 1"), Clip("Rustle 2"), Clip("Rustle 3") };
        // Two objects share the tag burst leaves, and one is tagged Leaves.
        Make("Leaves", null, "Leaves").AddComponent<ParticleSystem>();
        Make("Burst Leaves 1", null, "burst leaves").AddComponent<ParticleSystem>();
        Make("Burst Leaves 2", null, "burst leaves").AddComponent<ParticleSystem>();
        Svg("Eyes", null, "Eyes", -100, -200, -70);

        // the menus slide on a canvas whose group blocks clicks while they move
        GameObject canvas = Ui("Menu Canvas", null, null);
        canvas.AddComponent<Canvas>();
        CanvasGroup group = canvas.AddComponent<CanvasGroup>();
        // blocksRaycasts starts true, so every widget under this canvas passes Program's Reachable
        // check until a script turns the flag off.
        group.blocksRaycasts = true;
        // MenuControlleriTween sits on its own object tagged Menu Manager, and it gets everything
        // it drives through the fields set below.
        MenuControlleriTween mc = Make("Menu Manager", null, "Menu Manager").AddComponent<MenuControlleriTween>();
        mc.music = music;
        mc.cGroup = group;

        // Most menus share the place (-320, 350, -75); the play menu alone starts lower, at y
        // -900.
        GameObject main = Svg("Main Menu", canvas, "Main Menu", -320, 350, -75);
        mc.mainMenuSVGR = main.GetComponent<SVGRenderer>();
        // The Click source on the single player button is kept for the effects options below; the
        // returned source, not the button, is stored.
        AudioSource singlePlayerClick = Sound(Clickable("Single Player Button", main, "Single Player Button"), "Click");
        // These four entries are UI Buttons with no listener added here; MenuControlleriTween
        // holds them as fields.
        mc.multiplayerBtn = MakeButton("Multiplayer Button", main, "Multiplayer", null);
        mc.tutorialBtn = MakeButton("Tutorial Button", main, "How to play", null);
        mc.optionsBtn = MakeButton("Options Button", main, "Options", null);
        mc.creditsBtn = MakeButton("Credits Button", main, "Credits", null);
        // Clickable takes no coordinates, so the exit button is placed afterwards, at (300, -300,
        // -75) on the canvas, outside the main menu.
        GameObject exitButton = Clickable("Exit Button", canvas, "Exit Button");
        exitButton.transform.position = new Vector3(300, -300, -75);
        AudioSource exitClick = Sound(exitButton, "Click");
        mc.exitBtnSVR = exitButton.GetComponent<SVGRenderer>();

        GameObject exitMenu = Svg("Exit Menu", canvas, "Exit Menu", -320, 350, -75);
        mc.exitMenuSVGR = exitMenu.GetComponent<SVGRenderer>();
        // Close Game and Stay carry only tags, and mouseClick passes their clicks on by those
        // tags.
        Clickable("Close Game", exitMenu, "Close Game");
        Clickable("Stay Button", exitMenu, "To Main Menu from Exit Menu");

        // the mini menu: master volume, mute by clicking it, back to the main menu
        GameObject mini = Svg("Mini Menu", canvas, "Mini Menu", 248, 48, -75);
        // The mini menu itself gets a collider and MiniMenu, while the icons below are plain SVG
        // children.
        mini.AddComponent<BoxCollider>();
        mc.miniMenuSVGR = mini.GetComponent<SVGRenderer>();
        MiniMenu miniMenu = mini.AddComponent<MiniMenu>();
        miniMenu.SoundOn = Svg("Sound On", mini, null);
        miniMenu.SoundOff = Svg("Sound Off", mini, null);
        // Sound On and Sound Off are both children of the mini menu; Off starts inactive, so sound
        // starts on.
        miniMenu.SoundOff.SetActive(false);
        // Moving the volume slider first unmutes through MiniMenu, then sets the global
        // AudioListener volume to the slider's value from 0 to 1.
        MakeSlider("Volume Slider", mini, "Volume Slider", v => { miniMenu.sliderUnmute(); AudioListener.volume = v; });
        // The back button is tagged To Main Menu from Mini Menu and has no onClick listener; its
        // collider and mouseClick carry the click.
        Button back = MakeButton("Back To Main Button", mini, "Back", null, "To Main Menu from Mini Menu");
        back.gameObject.AddComponent<BoxCollider>();
        back.gameObject.AddComponent<mouseClick>();
        mc.mainMenuFromMiniMenuBtn = back;

        // single player: AI level and who goes first, then the character, then Start Game
        GameObject ai = Svg("AI Menu", canvas, "AI Menu", -320, 350, -75);
        mc.aIMenuSVGR = ai.GetComponent<SVGRenderer>();
        // Both groups disallow switching off, so one level and one turn order stay chosen; Easy
        // and Go First start on.
        ToggleGroup levels = Group("AI Level", ai, false);
        mc.easyAIToggle = MakeToggle("Easy Toggle", ai, levels, true, null);
        mc.mediumAIToggle = MakeToggle("Medium Toggle", ai, levels, false, null);
        mc.hardAIToggle = MakeToggle("Hard Toggle", ai, levels, false, null);
        ToggleGroup firstMove = Group("First Move", ai, false);
        mc.startFirstToggle = MakeToggle("Go First Toggle", ai, firstMove, true, null);
        // Only Go First is handed to MenuControlleriTween; Go Second just shares its group.
        MakeToggle("Go Second Toggle", ai, firstMove, false, null);
        AudioSource chooseClick = Sound(Clickable("Choose Character", ai, "Choose Character"), "Click");

        GameObject characters = Svg("Characters Menu", canvas, "Characters Menu", -320, 350, -75);
        mc.charactersMenuSVGR = characters.GetComponent<SVGRenderer>();
        // The character toggles sit on a Canvas of their own that starts disabled, so Program's
        // toggle command reports them unusable until that canvas is enabled.
        GameObject characterCanvas = Ui("Characters Canvas", characters, null);
        mc.characters = characterCanvas.AddComponent<Canvas>();
        mc.characters.enabled = false;
        ToggleGroup characterGroup = Group("Characters", characterCanvas, false);
        mc.pinkyToggle = MakeToggle("Pinky Toggle", characterCanvas, characterGroup, true, null);
        mc.blueyToggle = MakeToggle("Bluey Toggle", characterCanvas, characterGroup, false, null);
        mc.slimeyToggle = MakeToggle("Slimey Toggle", characterCanvas, characterGroup, false, null);
        mc.yediToggle = MakeToggle("Yeti Toggle", characterCanvas, characterGroup, false, null);
        GameObject play = Svg("Play Menu", canvas, "Play Menu", -320, -900, -75);
        mc.playMenuSVGR = play.GetComponent<SVGRenderer>();
        AudioSource startClick = Sound(Clickable("Start Game", play, "Start Game"), "Click");

        // online: the player's name, then the lobby
        GameObject nameMenu = Svg("Choose Name Menu", canvas, "Choose Name Menu", -320, 350, -75);
        mc.nameMenuSVGR = nameMenu.GetComponent<SVGRenderer>();
        // The name field is a bare InputField with no listener; the controller holds it as
        // nameInputField.
        mc.nameInputField = Ui("Name Input Field", nameMenu, null).AddComponent<InputField>();
        mc.goToLobbyBtn = MakeButton("Go To Lobby Button", nameMenu, "Play online", null);

        // tutorial slides
        GameObject tutorial = Svg("Tutorial Menu", canvas, "Tutorial Menu", -320, 350, -75);
        mc.tutorialMenuSVGR = tutorial.GetComponent<SVGRenderer>();
        // Ten slides start inactive and are handed over one field each, in order 0 to 9.
        SVGRenderer[] slides = new SVGRenderer[10];
        for (int i = 0; i < 10; i++)
        {
            GameObject slide = Svg("Tutorial Slide " + i, tutorial, null);
            slide.SetActive(false);
            slides[i] = slide.GetComponent<SVGRenderer>();
        }
        mc.tS0SVGR = slides[0]; mc.tS1SVGR = slides[1]; mc.tS2SVGR = slides[2]; mc.tS3SVGR = slides[3]; mc.tS4SVGR = slides[4];
        mc.tS5SVGR = slides[5]; mc.tS6SVGR = slides[6]; mc.tS7SVRG = slides[7]; mc.tS8SVGR = slides[8]; mc.tS9SVGR = slides[9];
        // The container is a separate renderer under the tutorial menu; it starts with slide 0's
        // art, tinted white.
        mc.tSContainer = Svg("Tutorial Slide", tutorial, null).GetComponent<SVGRenderer>();
        mc.tSContainer.vectorGraphics = slides[0].vectorGraphics;
        mc.tSContainer.color = Color.white;
        mc.nextTSlideBtn = TutorialButton("Next Tutorial Slide", tutorial);
        mc.previousTSlideBtn = TutorialButton("Previous Tutorial Slide", tutorial);
        // The previous arrow starts inactive, so at first only the next arrow passes Program's
        // checks.
        mc.previousTSlideBtn.gameObject.SetActive(false);

        // options: eyes and leaves, music and effects
        GameObject options = Svg("Options Menu", canvas, "Options Menu", -320, 350, -75);
        mc.optionsMenuSVGR = options.GetComponent<SVGRenderer>();
        // on, as set in the inspector; ShowMenu sets them to the options kept in MenuControlleriTween
        mc.eyesOptionToggle = MakeToggle("Eyes Toggle", options, null, true, b => mc.UpdateBlinkingEyesState(b));
        mc.leavesOptionToggle = MakeToggle("Leaves Toggle", options, null, true, b => mc.UpdateFallingLeavesState(b));
        GameObject musicSwitch = Svg("Music Switch", options, null);
        musicSwitch.AddComponent<BoxCollider>();
        // optionsMenu switches the menu music; Music On and Music Off are its children, with Off
        // inactive at start.
        optionsMenu musicOption = musicSwitch.AddComponent<optionsMenu>();
        musicOption.SoundOn = Svg("Music On", musicSwitch, null);
        musicOption.SoundOff = Svg("Music Off", musicSwitch, null);
        musicOption.SoundOff.SetActive(false);
        musicOption.MenuMusic = musicSource;
        // The music slider sets the menu music's volume, then unmutes through optionsMenu.
        MakeSlider("Options Music Slider", options, "Options Music Slider", v =>
        {
            musicSource.volume = v;
            musicOption.sliderUnmuteAudio();
        });
        GameObject effectsSwitch = Svg("Effects Switch", options, null);
        effectsSwitch.AddComponent<BoxCollider>();
        optionsMenu2 effectsOption = effectsSwitch.AddComponent<optionsMenu2>();
        effectsOption.EffectsOn = Svg("Effects On", effectsSwitch, null);
        effectsOption.EffectsOff = Svg("Effects Off", effectsSwitch, null);
        effectsOption.EffectsOff.SetActive(false);
        // The five effect sources are the rustles and the four menu clicks; in this order they
        // fill optionsMenu2's five fields, and the effects slider sets the volume of every one.
        AudioSource[] effects = { rustleSource, singlePlayerClick, exitClick, chooseClick, startClick };
        effectsOption.SoundEffects = effects[0];
        effectsOption.SoundEffects2 = effects[1];
        effectsOption.SoundEffects3 = effects[2];
        effectsOption.SoundEffects4 = effects[3];
        effectsOption.SoundEffects5 = effects[4];
        MakeSlider("Options Effect Slider", options, "Options Effect Slider", v =>
        {
            foreach (AudioSource effect in effects)
            {
                effect.volume = v;
            }
            effectsOption.sliderUnmuteEffects();
        });

        GameObject about = Svg("About Menu", canvas, "About Menu", -320, 350, -75);
        mc.aboutMenuSVGR = about.GetComponent<SVGRenderer>();

        // help: one overlay shown with the art of the menu on show
        mc.helpBtn = MakeButton("Help Button", canvas, "?", null);
        // The help container is an SVGImage that starts inactive; the five overlays live under an
        // inactive parent, so none of them is drawn while it is there.
        mc.overlaysContainer = Ui("Help Overlay", canvas, null).AddComponent<SVGImage>();
        mc.overlaysContainer.gameObject.SetActive(false);
        GameObject overlays = Make("Help Overlays", canvas, null);
        overlays.SetActive(false);
        mc.mainMenuOverlay = Overlay("Main Menu Help", overlays);
        mc.tutorialMenuOverlay = Overlay("Tutorial Help", overlays);
        mc.aIMenuOverlay = Overlay("AI Menu Help", overlays);
        mc.multiplayerMenuOverlay = Overlay("Name Menu Help", overlays);
        mc.optionsMenuOverlay = Overlay("Options Help", overlays);

        // decorations
        GameObject fire = Make("Campfire", null, "Campfire", 200, -420, -70);
        // The campfire is clicked through its collider and campfireClick, and its Light is a
        // child, so it goes wherever the fire goes.
        fire.AddComponent<BoxCollider>();
        fire.AddComponent<campfireClick>();
        Make("Campfire Light", fire, null).AddComponent<Light>();
        Make("Ambient Mushroom", null, null, -450, -380, -70).AddComponent<AmbientMovement>().delay = 0.3f;
        GameObject ripples = Ui("Ripple Button", canvas, null);
        ripples.AddComponent<Image>();
        // RippleTimer gets a rate of 1 and three colors, and Image sits on the same object.
        RippleTimer timer = ripples.AddComponent<RippleTimer>();
        timer.Rate = 1;
        timer.Colors = new List<Color> { Color.cyan, Color.magenta, Color.yellow };
        GameObject scaled = Ui("Scale Button", canvas, null);
        scaled.AddComponent<Image>();
        scaled.AddComponent<BoxCollider>();
        // buttonScale gets its own collider and Image on a UI object of the menu canvas.
        scaled.AddComponent<buttonScale>();
        CustomCursor cursor = Make("Cursor", null, null).AddComponent<CustomCursor>();
        // The cursor script gets two one-pixel placeholder textures, named for the plain and
        // pressed cursor.
        cursor.cursorTexture = Texture("Cursor");
        cursor.cursorTexture2 = Texture("Cursor Pressed");

        // The older canvas menu is built last, in the same scene, beside the current menu.
        BuildOldCanvasMenu();
    }

    // The older main menu: one canvas per screen, shown or hidden by menuScript's handlers.
    static void BuildOldCanvasMenu()
    {
        GameObject root = Ui("Old Menu", null, null);
        menuScript menu = root.AddComponent<menuScript>();
        menu.audioClip1 = Clip("Old Menu Music 1");
        menu.audioClip2 = Clip("Old Menu Music 2");
        // OldCanvas hands the new Canvas back through out, straight into menuScript's field, so
        // each screen is wired as it is made; none of these canvases is disabled here.
        GameObject start = OldCanvas("Old Start Canvas", root, out menu.startMenu);
        // The returned Buttons go to menuScript's startText and exitText fields; the other buttons
        // here are reached only through their listeners.
        menu.startText = MakeButton("Old Start Button", start, "Start", () => menu.StartSinglePlayer());
        menu.exitText = MakeButton("Old Exit Button", start, "Exit", () => menu.ExitPress());
        MakeButton("Old Multiplayer Button", start, "Multiplayer", () => menu.startMultiplayer());
        GameObject quit = OldCanvas("Old Quit Canvas", root, out menu.quitMenu);
        MakeButton("Old Yes Button", quit, "Yes", () => menu.ExitGame());
        MakeButton("Old No Button", quit, "No", () => menu.NoPress());
        GameObject single = OldCanvas("Old Single Player Canvas", root, out menu.singlePlayer);
        MakeButton("Old Play First Button", single, "Play first", () => menu.StartLevel());
        MakeButton("Old Play Second Button", single, "Play second", () => menu.PlaySecond());
        MakeButton("Old Options Button", single, "Options", () => menu.StartOptions());
        MakeButton("Old Tutorial Button", single, "Tutorial", () => menu.OpenTutorial());
        MakeButton("Old Credits Button", single, "Credits", () => menu.StartCredits());
        MakeButton("Old Single Player Back Button", single, "Back", () => menu.StartMainMenu());
        GameObject options = OldCanvas("Old Options Canvas", root, out menu.optionsMenu);
        // The tag MuteButton is also given to the board's mute button.
        MakeButton("Old Mute Button", options, "Mute", () => menu.muteAudio(), "MuteButton");
        // The old volume slider's listener only unmutes; the value itself is not used.
        MakeSlider("Old Volume Slider", options, null, v => menu.sliderUnmute());
        MakeButton("Old Options Back Button", options, "Back", () => menu.StartMainMenu());
        GameObject tutorial = OldCanvas("Old Tutorial Canvas", root, out menu.tutorialMenu);
        MakeButton("Old Tutorial Back Button", tutorial, "Back", () => menu.StartMainMenu());
        GameObject credits = OldCanvas("Old Credits Canvas", root, out menu.creditsScreen);
        MakeButton("Old Credits Back Button", credits, "Back", () => menu.StartMainMenu());
        GameObject multiplayer = OldCanvas("Old Multiplayer Canvas", root, out menu.multiplayerMenu);
        // The old name field is not handed to menuScript, and it has no listener.
        Ui("Old Name Input Field", multiplayer, null).AddComponent<InputField>();
        MakeButton("Old Join Button", multiplayer, "Join", () => menu.CheckPlayerName());
        MakeButton("Old Multiplayer Game Button", multiplayer, "Play", () => menu.StartMultiplayerGame());
        MakeButton("Old Multiplayer Back Button", multiplayer, "Back", () => menu.StartMainMenu());
    }

    //-----------------------------------------------------------------------------------------------------------
    // "ChallengeLobby": Multiplayer with its tagged popups, the character pickers and the lobby music
    //-----------------------------------------------------------------------------------------------------------
    static void BuildLobby()
    {
        NewScene();
        // The lobby music is tagged music and carries soundOptions and challengeLobbyMusicScript
        // next to its source.
        GameObject music = Make("Lobby Music", null, "music");
        Sound(music, "Lobby Music");
        music.AddComponent<soundOptions>();
        music.AddComponent<challengeLobbyMusicScript>();

        // Multiplayer on an object of its own; networkDisconnectScript destroys it by the tag "MultiplayerChat"
        GameObject manager = Ui("Lobby Manager", null, null);
        Multiplayer mp = manager.AddComponent<Multiplayer>();
        mp.canvas = manager.AddComponent<Canvas>();
        GameObject canvas = Ui("Lobby Canvas", null, null);
        canvas.AddComponent<Canvas>();
        // ChallengeMenu and networkDisconnectScript share the lobby canvas object, and the
        // listeners below call them and Multiplayer.
        ChallengeMenu lobbyMenu = canvas.AddComponent<ChallengeMenu>();
        networkDisconnectScript disconnect = canvas.AddComponent<networkDisconnectScript>();

        Button goBack = MakeButton("Go Back Button", canvas, null, () => lobbyMenu.ReturnMenu(), "GoBackButtonChallengeLobby");
        Text goBackText = goBack.gameObject.AddComponent<Text>();    // on the button: the hover handlers find it by its tag
        goBackText.text = "Back";
        goBackText.fontSize = 20;
        // The back button is 160 by 30; the hover maps call Multiplayer to enlarge and shrink it,
        // and Program's hover command runs them.
        goBack.GetComponent<RectTransform>().sizeDelta = new Vector2(160, 30);
        HoverEnter[goBack.gameObject] = () => mp.enlargeGoBackButton(goBack);
        HoverExit[goBack.gameObject] = () => mp.shrinkGoBackButton(goBack);

        // the challenger picks a character, then sends the challenge
        GameObject p1 = Ui("Player 1 Character Selection", canvas, "characterSelectionP1");
        // P1's toggles get no tags, as the new array holds four nulls, while P2's below are
        // tagged; both groups allow switching off, and every toggle starts off. Turning one on
        // calls the given Multiplayer method with 1 to 4.
        CharacterToggles("P1", p1, Group("Player 1 Characters", p1, true), new string[4], mp.changeCharacterPlayer1);
        MakeButton("Send Challenge Button", p1, "Challenge", () => mp.p1SelectConfirm(), "challengeButton");

        // the challenged player: the challenger's name, another character, then accept or deny. The name is written
        // while the challenge menu is still hidden, so its text stands beside the menu.
        Label("Challenge Text", canvas, "", "ChallengeMenuText");
        GameObject challenge = Ui("Challenge Menu", canvas, "ChallengeMenu");
        // Each answer calls its Multiplayer response first, then hides the challenge box.
        mp.challengeAccept = MakeButton("Accept Challenge Button", challenge, "Yes", () =>
        {
            mp.ChallengeAccepted();
            mp.DisableChallengeBox();
        }, "ChallengeMenuYes");
        mp.challengeDeny = MakeButton("Deny Challenge Button", challenge, "No", () =>
        {
            mp.ChallengeDenied();
            mp.DisableChallengeBox();
        }, "ChallengeMenuNo");
        GameObject p2 = Ui("Character Selection", canvas, "characterSelection");
        CharacterToggles("P2", p2, Group("Player 2 Characters", p2, true), new[] { "PinkyToggle", "BlueyToggle", "SlimeyToggle", "YetiToggle" },
            mp.changeCharacterPlayer2);

        // popups
        Popup("Challenge Sent", canvas, "ChallengeSent", "Your challenge has been sent. Waiting for a reply...", null, null);
        Popup("Challenge Denied", canvas, "ChallengeDenyBox", "Your challenge was denied.", "Deny OK Button", () => mp.DisableDenyPopup());
        Popup("Challenge Timed Out", canvas, "ChallengeTimedOut", "The challenge timed out.", "Timed Out OK Button", () => mp.DisableChallengeTimedOut());
        Popup("Busy Popup", canvas, "BusyPopUp", "That player is busy.", "Busy OK Button", () => mp.DisableBusyPopup());
        Popup("Lobby Connection Lost", canvas, "internetConnectImage2", "No connection to the server.", "Lobby Connection Lost Button",
            () => disconnect.ConnectionLostGoMainMenu());
    }

    //-----------------------------------------------------------------------------------------------------------
    // "Board": GameManager and BoardManager with their prefabs, the in-game panel (BoardMenuScript) and the
    // messages, sounds, cameras and leaves GameManager.Awake reads at once
    //-----------------------------------------------------------------------------------------------------------
    static void BuildBoard()
    {
        NewScene();

        // prefabs: the four characters' pieces and overlords, the squares, the glow and the translucent pieces
        GameObject[] pieces = new GameObject[4], overlords = new GameObject[4], evolved = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Every piece, whatever its character, is tagged Player 1 Piece, and its Squeak source
            // is handed to player1PieceClicked.
            GameObject piece = Svg(Characters[i] + " Piece", null, "Player 1 Piece");
            piece.AddComponent<SphereCollider>();
            piece.AddComponent<Animation>();
            piece.AddComponent<player1PieceClicked>().audioSource = Sound(piece, "Squeak");
            pieces[i] = Engine.MakePrefab(piece);
            overlords[i] = Engine.MakePrefab(Svg(Characters[i] + " Overlord", null, null));
            // The Overlord source is added to the object MakePrefab returned, not to the scene
            // object it was made from.
            Sound(overlords[i], "Overlord");
            evolved[i] = Engine.MakePrefab(Svg(Characters[i] + " Evolved Overlord", null, null));
            Sound(evolved[i], "Overlord");
        }
        GameObject square = Svg("Square", null, "Empty Space");
        // Squares are tagged Empty Space and are clicked through their collider and mouseClick.
        square.AddComponent<BoxCollider>();
        square.AddComponent<mouseClick>();
        Engine.MakePrefab(square);
        // The glow, the two translucent pieces and the floating text are built as scene objects
        // and made into prefabs when they are handed to GameManager below.
        GameObject glow = Make("Glow", null, null);
        glow.AddComponent<SpriteRenderer>();
        GameObject translucent1 = Make("Player 1 Translucent Piece", null, null);
        translucent1.AddComponent<SpriteRenderer>();
        GameObject translucent2 = Make("Player 2 Translucent Piece", null, null);
        translucent2.AddComponent<SpriteRenderer>();
        GameObject floatingText = Ui("Floating Text", null, null);
        floatingText.AddComponent<Text>();

        // cameras, background, leaves and sounds
        Make("Camera P1", null, "Camera P1", 0, 12, -10).AddComponent<Camera>();
        Make("Camera P2", null, "Camera P2", 0, 12, 10).AddComponent<Camera>();
        Svg("Background", null, "Background").AddComponent<animationTestScript>();
        Make("Board Leaves", null, "Leaves").AddComponent<ParticleSystem>();
        // The tree at (-9, 0, 8) is handed to GameManager as tree01.
        GameObject tree = Svg("Tree", null, null, -9, 0, 8);
        GameObject forest = Make("Forest Sounds", null, null);
        Sound(forest, "Birds");
        AudioSource walking = Sound(Make("Walking Noise", null, "Walking noise"), "Steps");

        GameObject canvas = Ui("Board Canvas", null, null);
        canvas.AddComponent<Canvas>();
        // The turn text starts empty, and its GameObject, not the Text, goes to GameManager.
        GameObject turnText = Label("Turn Text", canvas, "", null).gameObject;

        // the game manager, on one object with the board manager
        GameObject managerObject = Make("Game Manager", null, "Game Manager");
        // The board music is this source's clip, and audioClip1 below reads it back from the
        // source, so the two hold the same clip.
        AudioSource managerSource = Sound(managerObject, "Board Music");
        // BoardManager is added before GameManager on the same object and handed to it as
        // boardScript.
        BoardManager board = managerObject.AddComponent<BoardManager>();
        // Prefab set n holds Characters[n - 1]: 1 is Pinky, 2 Bluey, 3 Slimey and 4 Yeti.
        board.prefab1 = pieces[0]; board.prefab1Overlord = overlords[0]; board.prefab1OverlordEvolved = evolved[0];
        board.prefab2 = pieces[1]; board.prefab2Overlord = overlords[1]; board.prefab2OverlordEvolved = evolved[1];
        board.prefab3 = pieces[2]; board.prefab3Overlord = overlords[2]; board.prefab3OverlordEvolved = evolved[2];
        board.prefab4 = pieces[3]; board.prefab4Overlord = overlords[3]; board.prefab4OverlordEvolved = evolved[3];
        board.gameSpacePrefab = square;
        GameManager gm = managerObject.AddComponent<GameManager>();
        gm.boardScript = board;
        gm.glowPrefab = Engine.MakePrefab(glow);
        gm.player1TranslucentPiecePrefab = Engine.MakePrefab(translucent1);
        gm.player2TranslucentPiecePrefab = Engine.MakePrefab(translucent2);
        gm.TextPrefab = Engine.MakePrefab(floatingText);
        // Four placeholder assets named after their use; GameManager holds them in these fields.
        gm.player1WinSVGAsset = Art("Player 1 Win");
        gm.player1EvolvedSVGAsset = Art("Player 1 Evolved");
        gm.player2WinSVGAsset = Art("Player 2 Win");
        gm.player2EvolvedSVGAsset = Art("Player 2 Evolved");
        gm.turnText = turnText;
        gm.yourTurnText = "Your turn";
        gm.enemyTurnText = "Opponent's turn";
        gm.gameOverText = "Game over";
        gm.waitTimeForBirdChirp = 10;
        gm.audioClip1 = managerSource.clip;
        gm.audioClip2 = Clip("Board Music 2");
        gm.tree01 = tree;
        gm.forestSoundsObject = forest;
        gm.powerUpSound = Sound(Make("Power Up Sound", null, null), "Power Up");
        gm.VictorySound = Sound(Make("Victory Sound", null, null), "Victory");
        gm.DefeatSound = Sound(Make("Defeat Sound", null, null), "Defeat");

        // the in-game panel: tie, forfeit and options
        BoardMenuScript menu = canvas.AddComponent<BoardMenuScript>();
        GameObject panel = Ui("Board Panel", canvas, null);
        menu.boardMenu = panel.AddComponent<Canvas>();
        // PanelButton returns the button's GameObject, which GameManager's button fields take;
        // BoardMenuScript scales each button on hover.
        gm.tieButton = PanelButton("Tie Button", panel, "Offer tie", "TieButton", menu, () => menu.OfferTie());
        gm.forfeitButton = PanelButton("Forfeit Button", panel, "Forfeit", "ForfeitButton", menu, () => menu.ForfeitConfirm());
        gm.optionsButton = PanelButton("Board Options Button", panel, "Options", "OptionsButton", menu, () => menu.OptionsMenu());
        Button flag1 = MakeButton("Player 1 Flag", panel, null, null);
        flag1.gameObject.AddComponent<MeshRenderer>();
        playerFlag p1Flag = flag1.gameObject.AddComponent<playerFlag>();
        // Each flag's onClick calls flipFlag on the flag script on the same object.
        flag1.onClick.AddListener(() => p1Flag.flipFlag());
        Button flag2 = MakeButton("Player 2 Flag", panel, null, null);
        flag2.gameObject.AddComponent<MeshRenderer>();
        player2Flag p2Flag = flag2.gameObject.AddComponent<player2Flag>();
        flag2.onClick.AddListener(() => p2Flag.flipFlag());

        GameObject forfeit = Ui("Forfeit Panel", canvas, null);
        // The forfeit and options panels are Canvases held by BoardMenuScript; both are left
        // enabled here.
        menu.forfeitConfirm = forfeit.AddComponent<Canvas>();
        Label("Forfeit Question", forfeit, "Do you really want to forfeit?", null);
        MakeButton("Forfeit Yes Button", forfeit, "Yes", () => menu.Forfeit());
        MakeButton("Forfeit No Button", forfeit, "No", () => menu.CloseForfeit());

        GameObject options = Ui("Options Panel", canvas, null);
        menu.optionsMenu = options.AddComponent<Canvas>();
        MakeButton("Close Options Button", options, "Back to the game", () => menu.CloseOptions());
        MakeButton("Main Menu Button", options, "Main menu", () => menu.GoMainMenu());
        MakeButton("How To Play Button", options, "How to play", () => gm.tutorialClicked());
        // This mute button shares the tag MuteButton with the old menu's.
        MakeButton("Mute Button", options, "Mute", () => menu.muteAudio(), "MuteButton");
        // The music slider sets the board music source's volume, then unmutes through
        // BoardMenuScript.
        MakeSlider("Music Slider", options, null, v => { managerSource.volume = v; menu.sliderUnmute(); });
        GameObject effectsSwitch = Svg("Effects Switch", options, null);
        effectsSwitch.AddComponent<BoxCollider>();
        optionsMenu3 effectsOption = effectsSwitch.AddComponent<optionsMenu3>();
        effectsOption.EffectsOn = Svg("Effects On", effectsSwitch, null);
        effectsOption.EffectsOff = Svg("Effects Off", effectsSwitch, null);
        effectsOption.EffectsOff.SetActive(false);
        // The walking noise is the only effect source optionsMenu3 gets, and the effects slider
        // calls GameManager.soundChange rather than setting volumes here.
        effectsOption.SoundEffects = walking;
        MakeSlider("Options Effect Slider", options, "Options Effect Slider", v => { gm.soundChange(); effectsOption.sliderUnmuteEffects(); });
        // The leaves toggle starts from MenuControlleriTween's static fallingLeaves, read when the
        // board is built.
        MakeToggle("Board Leaves Toggle", options, null, MenuControlleriTween.fallingLeaves, b => gm.UpdateFallingLeavesState(b));
        gm.tutorialImage = Svg("How To Play Image", canvas, null);
        gm.tutorialImage.SetActive(false);

        // end of game and tie messages
        gm.singlePlayerWinMessage = Message("Win Message", canvas, "You win!", menu);
        gm.singlePlayerLoseMessage = Message("Lose Message", canvas, "You lose!", menu);
        gm.tieMessage = Message("Tie Message", canvas, "It's a tie!", menu);
        // The tie-declined message is clicked through its collider and TieDeclinedMenuClick, not
        // through a Button.
        gm.tieDeclineMessage = Label("Tie Declined Message", canvas, "Your tie offer was declined.", null).gameObject;
        gm.tieDeclineMessage.AddComponent<BoxCollider>();
        gm.tieDeclineMessage.AddComponent<TieDeclinedMenuClick>();
        gm.tieWaitingImage = Label("Tie Waiting Image", canvas, "Waiting for your opponent's answer...", null).gameObject;
        gm.tieWaitingImage.SetActive(false);
        // The tie dialogue is tagged Networked tie dialogue and holds its two answer buttons as
        // children.
        GameObject tieDialogue = Label("Networked Tie Dialogue", canvas, "Your opponent offers a tie.", "Networked tie dialogue").gameObject;
        MakeButton("Accept Tie Button", tieDialogue, "Accept", () => menu.networkedTieAccept());
        MakeButton("Decline Tie Button", tieDialogue, "Decline", () => menu.networkedTieDecline());

        // online: the opponent gone, the connection lost, the chat's background
        gm.disconnectMenu = Label("Opponent Left Message", canvas, "Your opponent left the game.", null).gameObject;
        MakeButton("Opponent Left Button", gm.disconnectMenu, "OK", () => menu.CloseOpponentDisconnectDialogue());
        gm.internetConnectImage = Label("Connection Lost Message", canvas, "The connection was lost.", null).gameObject;
        // disconnectButtonScript sits on the OK button itself, next to its listener.
        MakeButton("Connection Lost Button", gm.internetConnectImage, "OK", () => menu.CloseConnectionLostDialogue())
            .gameObject.AddComponent<disconnectButtonScript>();
        gm.chatBackground = Ui("Chat Background", canvas, null);
        gm.chatBackground.AddComponent<Image>();
    }

    //-----------------------------------------------------------------------------------------------------------
    // helpers
    //-----------------------------------------------------------------------------------------------------------
    static void NewScene()
    {
        // Both maps are keyed by GameObject, so without this, entries from a scene no longer
        // loaded would still be found by Program's hover command.
        HoverEnter.Clear();
        HoverExit.Clear();
    }

    /// <summary>
    /// An object with a null tag keeps its default tag.
    /// </summary>
    static GameObject Make(string name, GameObject parent, string tag, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        if (tag != null)
        {
            go.tag = tag;
        }
        // The position is set only when a coordinate is non-zero, after parenting, and it is a
        // world position; all zeros leave the local placement at the parent's origin.
        if (x != 0 || y != 0 || z != 0)
        {
            go.transform.position = new Vector3(x, y, z);
        }
        return go;
    }

    // A UI object: one with a RectTransform.
    static GameObject Ui(string name, GameObject parent, string tag)
    {
        GameObject go = Make(name, parent, tag);
        // UI objects take no coordinates; their callers place them afterwards where needed.
        go.AddComponent<RectTransform>();
        return go;
    }

    // An object drawn with an SVG renderer, its art a placeholder of the same name.
    static GameObject Svg(string name, GameObject parent, string tag, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = Make(name, parent, tag, x, y, z);
        // The placeholder asset carries the object's name, and that name is all it holds.
        go.AddComponent<SVGRenderer>().vectorGraphics = Art(name);
        return go;
    }

    // A menu item clicked with the mouse: mouseClick passes the click on to MenuControlleriTween by its tag.
    static GameObject Clickable(string name, GameObject parent, string tag)
    {
        GameObject go = Svg(name, parent, tag);
        go.AddComponent<BoxCollider>();
        go.AddComponent<mouseClick>();
        return go;
    }

    // A tutorial arrow: clicked (mouseClick) or pressed, it goes through MenuControlleriTween.ObjectClicked.
    static Button TutorialButton(string name, GameObject parent)
    {
        // Its tag is its own name, e.g. Next Tutorial Slide, which mouseClick passes on.
        Button button = MakeButton(name, parent, null, null, name);
        mouseClick click = button.gameObject.AddComponent<mouseClick>();
        button.gameObject.AddComponent<BoxCollider>();
        // A press runs mouseClick.DoMagic, the same path as a click on the collider, so both act
        // alike.
        button.onClick.AddListener(() => click.DoMagic());
        return button;
    }

    // The older sliding menu's buttons: MenuController hides one menu, then shows the other.
    static void Slide(GameObject button, GameObject show, Vector3 showAt, GameObject hide, Vector3 hideAt, float speed, bool hideButton)
    {
        // Both menus come from Svg and so carry an SVGRenderer for GetComponent to find.
        MenuController slide = button.AddComponent<MenuController>();
        slide.menuToShow = show.GetComponent<SVGRenderer>();
        slide.positionToShow = showAt;
        slide.menuToHide = hide.GetComponent<SVGRenderer>();
        slide.positionToHide = hideAt;
        slide.speed = speed;
        slide.hideAfterPressed = hideButton;
    }

    static Text Label(string name, GameObject parent, string text, string tag)
    {
        Text label = Ui(name, parent, tag).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button MakeButton(string name, GameObject parent, string label, UnityAction onClick, string tag = null)
    {
        GameObject go = Ui(name, parent, tag);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        // The label becomes a child Text named after the button plus " Text"; with a null label
        // the button has no text, as the flags and tutorial arrows do.
        if (label != null)
        {
            Label(name + " Text", go, label, null);
        }
        // A button without a listener is one a script holds as a field or one clicked through
        // mouseClick.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    // One of the board panel's buttons: 300 x 100 with a 30 point label, growing while the pointer is on it.
    static GameObject PanelButton(string name, GameObject parent, string label, string tag, BoardMenuScript menu, UnityAction onClick)
    {
        Button button = MakeButton(name, parent, label, onClick, tag);
        button.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 100);
        // GetComponentInChildren finds the label MakeButton made as a child, since the button
        // object has no Text of its own.
        button.GetComponentInChildren<Text>().fontSize = 30;
        // The handlers capture this button, so each panel button scales only itself.
        HoverEnter[button.gameObject] = () => menu.scaleButtonUp(button);
        HoverExit[button.gameObject] = () => menu.scaleButtonDown(button);
        return button.gameObject;
    }

    // An end-of-game message: starts above the screen, hidden, with a button back to the menu.
    static GameObject Message(string name, GameObject parent, string text, BoardMenuScript menu)
    {
        GameObject message = Label(name, parent, text, null).gameObject;
        // The message is placed before it is deactivated, so it is already in place when a script
        // activates it.
        message.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 800);
        MakeButton(name + " Button", message, "Main menu", () => menu.GoMainMenu());
        message.SetActive(false);
        return message;
    }

    // A lobby popup with its text and, where it has one, its close button.
    static GameObject Popup(string name, GameObject parent, string tag, string text, string buttonName, UnityAction onClick)
    {
        GameObject popup = Label(name, parent, text, tag).gameObject;
        // Only popups given a button name get an OK button.
        if (buttonName != null)
        {
            MakeButton(buttonName, popup, "OK", onClick);
        }
        return popup;
    }

    static ToggleGroup Group(string name, GameObject parent, bool allowSwitchOff)
    {
        ToggleGroup group = Make(name, parent, null).AddComponent<ToggleGroup>();
        // With false, the group keeps one toggle on; the lobby pickers pass true, so all of them
        // may be off, as they start.
        group.allowSwitchOff = allowSwitchOff;
        return group;
    }

    static Toggle MakeToggle(string name, GameObject parent, ToggleGroup group, bool on, UnityAction<bool> changed, string tag = null)
    {
        Toggle toggle = Ui(name, parent, tag).AddComponent<Toggle>();
        // isOn is set before the listener is added, so the starting value does not call changed.
        toggle.isOn = on;
        toggle.group = group;
        if (changed != null)
        {
            toggle.onValueChanged.AddListener(changed);
        }
        return toggle;
    }

    // A lobby player's four characters, in a group: turning one on picks it (1 to 4).
    static void CharacterToggles(string prefix, GameObject parent, ToggleGroup group, string[] tags, Action<int> pick)
    {
        for (int i = 0; i < 4; i++)
        {
            // A copy is made on each pass because a for loop's variable is shared by all closures;
            // this way the Slimey toggle passes 3 and does not pass the loop's final value.
            int character = i + 1;
            MakeToggle(prefix + " " + Characters[i] + " Toggle", parent, group, false, on =>
            {
                // Only turning a toggle on picks; turning one off, e.g. when the group turns on
                // another, calls nothing.
                if (on)
                {
                    pick(character);
                }
            }, tags[i]);
        }
    }

    static Slider MakeSlider(string name, GameObject parent, string tag, UnityAction<float> changed)
    {
        Slider slider = Ui(name, parent, tag).AddComponent<Slider>();
        // Every slider runs from 0 to 1 and starts at 1; the value is set before the listener is
        // added, so building calls no handler.
        slider.minValue = 0;
        slider.maxValue = 1;
        slider.value = 1;
        slider.onValueChanged.AddListener(changed);
        return slider;
    }

    static GameObject OldCanvas(string name, GameObject parent, out Canvas canvas)
    {
        GameObject go = Ui(name, parent, null);
        canvas = go.AddComponent<Canvas>();
        return go;
    }

    static SVGImage Overlay(string name, GameObject parent)
    {
        SVGImage image = Ui(name, parent, null).AddComponent<SVGImage>();
        image.vectorGraphics = Art(name);
        return image;
    }

    static AudioSource Sound(GameObject go, string clip)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        if (clip != null)
        {
            source.clip = Clip(clip);
        }
        return source;
    }

    // placeholders for the art and sounds
    static SVGAsset Art(string name)
    {
        SVGAsset asset = ScriptableObject.CreateInstance<SVGAsset>();
        asset.name = name;
        return asset;
    }

    static AudioClip Clip(string name)
    {
        // A placeholder of one sample, one channel and 44100 Hz, not streamed; only its name tells
        // the clips apart.
        return AudioClip.Create(name, 1, 1, 44100, false);
    }

    static Texture2D Texture(string name)
    {
        // A 1 by 1 placeholder texture; only its name is set.
        Texture2D texture = new Texture2D(1, 1);
        texture.name = name;
        return texture;
    }
}
