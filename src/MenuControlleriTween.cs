/*
 * Runs the main menu scene by sliding menu objects in and out with MoveTo and ScaleTo tweens,
 * wiring the help, tutorial, options and multiplayer controls along the way. Start resolves the
 * inspector references, adds the button listeners, builds the tutorial slide array and shows the
 * main menu. Every transition goes through ShowMenu, which sets cGroup.blocksRaycasts to false
 * until WaitTime sets it back to true `time` seconds later; ObjectClicked and most of Update do
 * nothing while it is false. Which menu is active is always checked by its tag string, so scene
 * tags must match these literals exactly. Choices are written to the static singlePlayerInfo
 * fields before the Board scene or the Photon lobby is loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SVGImporter;


//NEW MAIN MENU CONTROLLER 2/28/17

public class MenuControlleriTween : MonoBehaviour
{
    //Menus
    [Header("SVG Renderers")]
    public SVGRenderer mainMenuSVGR;
    public SVGRenderer exitMenuSVGR;
    public SVGRenderer exitBtnSVR;
    public SVGRenderer aIMenuSVGR;
    public SVGRenderer miniMenuSVGR;
    public SVGRenderer charactersMenuSVGR;
    public SVGRenderer playMenuSVGR;
    public SVGRenderer nameMenuSVGR;
    public SVGRenderer tutorialMenuSVGR;
    public SVGRenderer optionsMenuSVGR;
    public SVGRenderer aboutMenuSVGR;

    /// <summary>
    /// Set in Start from the SVGRenderer fields above. activeMenu is the menu currently on screen,
    /// and ShowMenu, the help listener, OnGUI and Update all read its tag.
    /// </summary>
    GameObject mainMenu;
    GameObject exitMenu;
    GameObject exitBtn;
    GameObject aIMenu;
    GameObject miniMenu;
    GameObject activeMenu;
    GameObject charactersMenu;
    GameObject playMenu;
    GameObject nameMenu;
    GameObject tutorialMenu;
    GameObject optionsMenu;
    GameObject aboutMenu;
    /// <summary>
    /// The ten tutorial slides in display order, indexed by activeTutorialSlide. Only their
    /// vectorGraphics are copied into tSContainer; the slides themselves are never moved.
    /// </summary>
    SVGRenderer[] slides;

    //AI Menu Toggles
    [Header("Toggles")]

    public Toggle easyAIToggle;
    public Toggle mediumAIToggle;
    public Toggle hardAIToggle;
    public Toggle startFirstToggle;
    public Toggle pinkyToggle;
    public Toggle blueyToggle;
    public Toggle slimeyToggle;
    public Toggle yediToggle;

    /// <summary>
    /// Start delay for every menu tween this class starts through ShowMenu, and for the exit button
    /// shrinking when the main menu is left.
    /// </summary>
    public float delay;

    //Buttons
    [Header("Buttons")]
    public Button multiplayerBtn;
    public Button goToLobbyBtn;
    public Button tutorialBtn;
    public Button optionsBtn;
    public Button creditsBtn;
    public Button mainMenuFromMiniMenuBtn;
    public Button helpBtn;
    public Button nextTSlideBtn;
    public Button previousTSlideBtn;

    //Tutorial
    [Header("Tutorial Slides")]
    public SVGRenderer tSContainer;
    public SVGRenderer tS0SVGR;
    public SVGRenderer tS1SVGR;
    public SVGRenderer tS2SVGR;
    public SVGRenderer tS3SVGR;
    public SVGRenderer tS4SVGR;
    public SVGRenderer tS5SVGR;
    public SVGRenderer tS6SVGR;
    public SVGRenderer tS7SVRG;
    public SVGRenderer tS8SVGR;
    public SVGRenderer tS9SVGR;

    //Music
    [Header("Jordans Music Object")]
    public GameObject music;

    //Overlays
    [Header("Overlays")]
    public SVGImage overlaysContainer;
    public SVGImage mainMenuOverlay;
    public SVGImage tutorialMenuOverlay;
    public SVGImage aIMenuOverlay;
    public SVGImage multiplayerMenuOverlay;
    public SVGImage optionsMenuOverlay;

    //Config
    [Header("Config")]
    public Toggle eyesOptionToggle;
    /// <summary>
    /// These are static, so an eyes or leaves setting outlives this component and is still there
    /// when the scene is loaded again in the same run.
    /// </summary>
    public static bool blinkingEyes = true;
    public Toggle leavesOptionToggle;
    public static bool fallingLeaves = true;
    /// <summary>
    /// Filled by tag in Start. Elements 0 and 1 are indexed directly, so the scene needs at least
    /// two objects tagged "burst leaves". Both get the same treatment, so their order does not
    /// matter.
    /// </summary>
    GameObject[] burstLeaves;
    GameObject rustles;
    GameObject eyeGroup;

    //Other stuff
    [Header("Other Stuff")]
    public InputField nameInputField;
    public Canvas characters;
    public CanvasGroup cGroup;
    public GameObject backgroundLeaves;


    private string mPlayerName;
    /// <summary>
    /// Index into slides. NextTutorialSlide and PreviousTutorialSlide keep it within 0 to
    /// slides.Length - 1.
    /// </summary>
    private int activeTutorialSlide;
    private GameObject SVGSorterGroup;
    private Hashtable tweenParams;

    [Header("iTween Default Settings")]
    // - iTween Info -
    public Vector3 targetPosition = new Vector3(-320, -350, -75f);
    public float time = 1;
    public EaseType easeType = EaseType.easeInOutSine;

    //START--------------------------------------------------------------
    void Start()
    {
        //Music
        music.SetActive(true);

        //Menus
        mainMenu = mainMenuSVGR.GetComponent<SVGRenderer>().gameObject;
        exitBtn = exitBtnSVR.GetComponent<SVGRenderer>().gameObject;
        miniMenu = miniMenuSVGR.GetComponent<SVGRenderer>().gameObject;
        aIMenu = aIMenuSVGR.GetComponent<SVGRenderer>().gameObject;
        exitMenu = exitMenuSVGR.GetComponent<SVGRenderer>().gameObject;
        charactersMenu = charactersMenuSVGR.GetComponent<SVGRenderer>().gameObject;
        playMenu = playMenuSVGR.GetComponent<SVGRenderer>().gameObject;
        nameMenu = nameMenuSVGR.GetComponent<SVGRenderer>().gameObject;
        tutorialMenu = tutorialMenuSVGR.GetComponent<SVGRenderer>().gameObject;
        optionsMenu = optionsMenuSVGR.GetComponent<SVGRenderer>().gameObject;
        aboutMenu = aboutMenuSVGR.GetComponent<SVGRenderer>().gameObject;
        // The leaves and SFX objects are found by tag, not assigned in the inspector, so the
        // backgroundLeaves value set in the inspector is replaced here.
        burstLeaves = GameObject.FindGameObjectsWithTag("burst leaves");
        backgroundLeaves = GameObject.FindGameObjectWithTag("Leaves");
        // Every ShowMenu call gets the MenuSoundEffects component from this object to play a
        // rustle.
        rustles = GameObject.FindGameObjectWithTag("SFX");


        //Toggles
        //AI Toggles
        easyAIToggle = easyAIToggle.GetComponent<Toggle>();
        mediumAIToggle = mediumAIToggle.GetComponent<Toggle>();
        hardAIToggle = hardAIToggle.GetComponent<Toggle>();
        startFirstToggle = startFirstToggle.GetComponent<Toggle>();
        //Char Toggles
        characters = characters.GetComponent<Canvas>();
        pinkyToggle = pinkyToggle.GetComponent<Toggle>();
        blueyToggle = blueyToggle.GetComponent<Toggle>();
        slimeyToggle = slimeyToggle.GetComponent<Toggle>();
        yediToggle = yediToggle.GetComponent<Toggle>();



        //Buttons
        //Multiplayer btn
        multiplayerBtn = multiplayerBtn.GetComponent<Button>();
        // Each listener calls ShowMenu with the default time, delay and ease, plus a y of its own
        // for that menu. For example, the name menu rests at -300 where the main menu rests at
        // -350.
        multiplayerBtn.onClick.AddListener(delegate { ShowMenu(nameMenu, new Vector3(targetPosition.x, -300f, targetPosition.z), time, delay, easeType); });
        //Connect to lobby btn
        goToLobbyBtn = goToLobbyBtn.GetComponent<Button>();
        // CheckPlayerName only goes on to the lobby when the input field is not empty.
        goToLobbyBtn.onClick.AddListener(delegate { CheckPlayerName(); });
        //Options btn
        optionsBtn = optionsBtn.GetComponent<Button>();
        optionsBtn.onClick.AddListener(delegate { ShowMenu(optionsMenu, new Vector3(targetPosition.x, -325f, targetPosition.z), time, delay, easeType); });
        //Credits btn
        creditsBtn = creditsBtn.GetComponent<Button>();
        creditsBtn.onClick.AddListener(delegate { ShowMenu(aboutMenu, new Vector3(targetPosition.x, -300f, targetPosition.z), time, delay, easeType); });
        //Main menu from mini menu btn
        mainMenuFromMiniMenuBtn = mainMenuFromMiniMenuBtn.GetComponent<Button>();
        // Besides returning to the main menu, this writes the stored static eye and leaf settings
        // back onto the scene objects.
        mainMenuFromMiniMenuBtn.onClick.AddListener(delegate {
            ShowMenu(mainMenu, targetPosition, time, delay, easeType);
            eyeGroup.SetActive(blinkingEyes);
            backgroundLeaves.SetActive(fallingLeaves);
            burstLeaves[0].SetActive(fallingLeaves);
            burstLeaves[1].SetActive(fallingLeaves);
        });
        //Help btn
        helpBtn = helpBtn.GetComponent<Button>();
        helpBtn.onClick.AddListener(
            delegate
            {
                // Picks a help overlay by the active menu's tag, turns the overlay container on
                // and copies that overlay's graphics into it. Update turns the container off again
                // on the next key or mouse press.
                switch (activeMenu.tag)
                {
                    case "Main Menu":
                        overlaysContainer.gameObject.SetActive(true);
                        overlaysContainer.vectorGraphics = mainMenuOverlay.vectorGraphics;
                        print("help in main menu");

                        break;

                    case "Tutorial Menu":
                        print("help in tutorial menu");
                        overlaysContainer.gameObject.SetActive(true);
                        overlaysContainer.vectorGraphics = tutorialMenuOverlay.vectorGraphics;
                        break;

                    case "AI Menu":
                        print("help in ai menu");
                        overlaysContainer.gameObject.SetActive(true);
                        overlaysContainer.vectorGraphics = aIMenuOverlay.vectorGraphics;
                        break;

                    case "Choose Name Menu":
                        print("help in choosing name menu");
                        overlaysContainer.gameObject.SetActive(true);
                        overlaysContainer.vectorGraphics = multiplayerMenuOverlay.vectorGraphics;
                        break;

                    case "Options Menu":
                        print("help in choosing name menu");
                        overlaysContainer.gameObject.SetActive(true);
                        overlaysContainer.vectorGraphics = optionsMenuOverlay.vectorGraphics;

                        break;

                    // A menu with no overlay of its own only gets blocksRaycasts set to true.
                    default:
                        print("Not help developed yet");
                        cGroup.blocksRaycasts = true;
                        break;
                }
            }
            );



        //Tutorial
        //Init
        activeTutorialSlide = 0;
        tSContainer = tSContainer.GetComponent<SVGRenderer>();
        // The order of this array sets the slide order. With ten entries, the last index is 9.
        slides = new SVGRenderer[10]{tS0SVGR, tS1SVGR, tS2SVGR, tS3SVGR, tS4SVGR, tS5SVGR, tS6SVGR, tS7SVRG, tS8SVGR, tS9SVGR};
        //Prev and next buttons
        nextTSlideBtn = nextTSlideBtn.GetComponent<Button>();
        // No listeners are added for these two buttons here. NextTutorialSlide and
        // PreviousTutorialSlide show and hide them.
        previousTSlideBtn = previousTSlideBtn.GetComponent<Button>();

        //Button if in main menu
        tutorialBtn = tutorialBtn.GetComponent<Button>();
        tutorialBtn.onClick.AddListener(delegate { ShowMenu(tutorialMenu, new Vector3(targetPosition.x, -350, targetPosition.z), time, delay, easeType); });

        //Init overlays
        overlaysContainer = overlaysContainer.GetComponent<SVGImage>();
        mainMenuOverlay = mainMenuOverlay.GetComponent<SVGImage>();
        tutorialMenuOverlay = tutorialMenuOverlay.GetComponent<SVGImage>();
        multiplayerMenuOverlay = multiplayerMenuOverlay.GetComponent<SVGImage>();
        optionsMenuOverlay = optionsMenuOverlay.GetComponent<SVGImage>();

        //Other stuff
        //Canvas group
        cGroup = cGroup.GetComponent<CanvasGroup>();
        eyeGroup = GameObject.FindGameObjectWithTag("Eyes");

        //Init
        activeMenu = mainMenu;
        ShowMenu(mainMenu, targetPosition, time, delay, easeType);
    }
    
    /// <summary>
    /// Stores the eyes setting in the static field and applies it to the eye group straight away.
    /// </summary>
    public void UpdateBlinkingEyesState(bool b)
    {
        blinkingEyes = b;
        eyeGroup.SetActive(b);
    }

    /// <summary>
    /// Stores the leaves setting and turns the background leaves and both burst systems on or off
    /// together.
    /// </summary>
    public void UpdateFallingLeavesState(bool b)
    {
        fallingLeaves = b;
        backgroundLeaves.SetActive(b);
        burstLeaves[0].SetActive(b);
        burstLeaves[1].SetActive(b);
    }
	
    //OBJECT CLICKED--------------------------------------
    //Function called when player clicks on something
    public void ObjectClicked(GameObject go)
    {
        // Clicks are ignored from the moment a ShowMenu call sets blocksRaycasts to false until
        // WaitTime sets it back to true.
        if (cGroup.blocksRaycasts)
        {
            switch (go.tag)
            {
                //Exit Button clicked
                //Show the exit menu
                case "Exit Button":
                    ShowMenu(exitMenu, new Vector3(targetPosition.x, -280f, targetPosition.z), time, delay, easeType);
                    break;

                //Single-player Button¡
                //Show the AI menu
                case "Single Player Button":
                    // The AI menu rests 10 units below the main menu: -350 - 10 = -360 with the
                    // defaults.
                    ShowMenu(aIMenu, new Vector3(targetPosition.x, targetPosition.y - 10, targetPosition.z), time, delay, easeType);
                    break;
                //Return to main menu
                case "To Main Menu from Mini Menu":
                case "To Main Menu from Exit Menu":
                    ShowMenu(mainMenu, targetPosition, time, delay, easeType);
                    break;

                //Choose Character Button
                //Show the characters menu
                case "Choose Character":
                    // The characters menu rests at -350 + 130 = -220. Its canvas is enabled, and
                    // the AI toggles are saved now, while they still hold the player's choice.
                    ShowMenu(charactersMenu, new Vector3(targetPosition.x, targetPosition.y + 130, targetPosition.z), time, delay, easeType);
                    characters.enabled = true;

                    SaveAIInfo();
                    break;

                //Close application button
                case "Close Game":
                    Application.Quit();
                    break;

                //Start Game Button - Load Board of Player and Computer level selected.
                case "Start Game":
                    // The AI level and first-player choice were saved earlier, when the characters
                    // menu opened. Here the character is stored and the single-player flags are
                    // set, and only then is Board loaded.
                    SaveCharacterSelection();

                    singlePlayerInfo.singlePlayer = true;
                    singlePlayerInfo.firstPlayer = true;

                    SceneManager.LoadScene("Board");

                    break;

                //Tutorial slide to next
                case "Next Tutorial Slide":
                    NextTutorialSlide();
                    break;

                //Tutorial slide to prev
                case "Previous Tutorial Slide":
                    PreviousTutorialSlide();
                    break;
            }
        }
    }
		
    //disables clicking before leaves come back
    //Lerping
    public void ShowMenu(GameObject menuToShow, Vector3 target, float t, float d, EaseType et)
    {

        // From here until WaitTime finishes, ObjectClicked and Update's key handling are switched
        // off, so a second transition cannot start midway through this one.
        cGroup.blocksRaycasts = false;
      
        // Seven particles are emitted from each burst system, but only while falling leaves are
        // turned on.
        if (fallingLeaves)
        {
            //Burst leaves
            burstLeaves[0].GetComponent<ParticleSystem>().Emit(7);
            burstLeaves[1].GetComponent<ParticleSystem>().Emit(7);
        }

        rustles.GetComponent<MenuSoundEffects>().PlayRustle();

        // On the way back to the main menu, the eye group and both option toggles are set to match
        // the stored static settings.
        if (menuToShow.tag == "Main Menu")
        {
                eyeGroup.SetActive(blinkingEyes);
                eyesOptionToggle.isOn = blinkingEyes;

            leavesOptionToggle.isOn = fallingLeaves;
        }

        // Leaving the main menu shrinks the exit button to zero at once. Returning to the main
        // menu from anything but the exit menu instead moves the mini menu to y 48.
        if (activeMenu.tag == "Main Menu")
        {
            exitBtn.ScaleTo(Vector3.zero, 0f, delay); //diappear quit btn
        }
        else if (menuToShow.tag == "Main Menu" && activeMenu.tag != "Exit Menu")
        {
            miniMenu.MoveTo(new Vector3(248, 48, targetPosition.z), 0.5f, delay, easeType); //diappear music btn
        }

        // Leaving the characters menu for the AI menu or the main menu also drops the play menu to
        // y -900.
        if (activeMenu.tag == "Characters Menu")
        {
            //if going to AI menu or quitting game
            //Make play btn in char menu disappear
            if (menuToShow.tag == "AI Menu" || menuToShow.tag == "Main Menu")
            {
                playMenu.MoveTo(new Vector3(targetPosition.x, -900, targetPosition.z), time, delay, easeType);
            }
        }

        //Move active out of screen
        activeMenu.MoveTo(new Vector3(targetPosition.x, -targetPosition.y, targetPosition.z), time, delay, easeType);

        //Show optional menus
        menuToShow.MoveTo(target, t, d, et);

        //Handle active menu
        activeMenu = menuToShow;

        // From here activeMenu is the new menu. Any menu other than exit or main brings the mini
        // menu to y -48 after 1 second. The main menu instead brings back the exit and help
        // buttons and turns off the characters canvas.
        if (activeMenu.tag != "Exit Menu" && activeMenu.tag != "Main Menu")
        {
            //Bring out music btn
            miniMenu.MoveTo(new Vector3(248, -48, targetPosition.z), .5f, 1f, easeType);
        }
        else if (activeMenu.tag == "Main Menu")
        {
            exitBtn.ScaleTo(Vector3.one, 1, 1); //appear
            helpBtn.gameObject.SetActive(true);
            helpBtn.gameObject.ScaleFrom(Vector3.zero, 1, 1); //appear help btn


            if (characters.enabled)
            {
                characters.enabled = false; //disable height over hover
            }


        }

        // Entering the characters menu raises the play menu to y -715.
        if (activeMenu.tag == "Characters Menu")
        {
            //Bring out play btn
            playMenu.MoveTo(new Vector3(targetPosition.x, -715, targetPosition.z), .5f, 1, easeType);

        }

        //Disable help btn
        if (activeMenu.tag == "Characters Menu" || activeMenu.tag == "Exit Menu" || activeMenu.tag == "About Menu")
        {
            // The help button is hidden on the characters, exit and about menus.
            helpBtn.gameObject.SetActive(false);
        }

        // The name field takes focus only on the name menu and loses it on every other menu.
        if (activeMenu.tag == "Choose Name Menu")
        {
            nameInputField.ActivateInputField();
        }
        else
        {
            nameInputField.DeactivateInputField();
        }

        // Waits the default `time`, not the t passed in, before clicks are accepted again.
        StartCoroutine(WaitTime());
    }

    /// <summary>
    /// Yields for `time` seconds, then sets blocksRaycasts back to true, which re-enables clicks
    /// and Update's key handling.
    /// </summary>
    IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(time);

        cGroup.blocksRaycasts = true;
    }

    //save AI level and who goes first
    void SaveAIInfo()
    {
        // Takes the first toggle that is on, in the order easy (1), then medium (2). Anything else
        // gives 3, including no toggle being on at all.
        if (easyAIToggle.isOn)
        {
            singlePlayerInfo.aILevel = 1;
        }
        else if (mediumAIToggle.isOn)
        {
            singlePlayerInfo.aILevel = 2;
        }
        else
        {
            singlePlayerInfo.aILevel = 3;
        }

        singlePlayerInfo.PlayerGoFirst = startFirstToggle.isOn;
    }

    //save skin selection
    void SaveCharacterSelection()
    {
        // Maps pinky, bluey and slimey to 1, 2 and 3. Yedi, or no toggle on, gives 4.
        if (pinkyToggle.isOn)
        {
            singlePlayerInfo.prefabSelectionPlayer1 = 1;
        }
        else if (blueyToggle.isOn)
        {
            singlePlayerInfo.prefabSelectionPlayer1 = 2;
        }
        else if (slimeyToggle.isOn)
        {
            singlePlayerInfo.prefabSelectionPlayer1 = 3;
        }
        else
        {
            singlePlayerInfo.prefabSelectionPlayer1 = 4;
        }
    }

    //// MULTIPLAYER-------------------------------------------
    //Function that saves player name, then Loads lobby if there is a string.
    public void CheckPlayerName()
    {
        // With an empty name nothing happens and the player stays on the name menu.
        mPlayerName = nameInputField.GetComponent<InputField>().text;

        if (mPlayerName != string.Empty)
        {
            singlePlayerInfo.playerName = mPlayerName;
            LoadChallengeLobby();
        }
    }

    //Loads lobby if there's a string
    public void LoadChallengeLobby()
    {
        //Disconnect player if connected
        if (PhotonNetwork.connected)
        {
            // Any existing Photon connection is dropped before the lobby scene is loaded.
            PhotonNetwork.Disconnect();
        }

        // Multiplayer settings: not single player, and both first-player flags set to true.
        singlePlayerInfo.singlePlayer = false;
        singlePlayerInfo.firstPlayer = true;
        singlePlayerInfo.PlayerGoFirst = true;
        singlePlayerInfo.playerName = mPlayerName;

        //If there's a string
        if (singlePlayerInfo.playerName != string.Empty)
        {
            PhotonNetwork.LoadLevel("ChallengeLobby");
        }
        else
        {
            // Reached only when the stored name is empty; in that case the player goes back to the
            // main menu instead of the lobby.
            ShowMenu(mainMenu, targetPosition, time, delay, easeType);
        }
    }

    //if enter key is pressed load lobby
    void OnGUI()
    {
        // OnGUI can run several times per frame and for both key down and key up, so only the key
        // down event of Return calls CheckPlayerName.
        Event e = Event.current;

        // Return is acted on only while the name menu is active.
        if (activeMenu.tag == "Choose Name Menu" && e.type == EventType.KeyDown && e.keyCode == KeyCode.Return)
        {
            CheckPlayerName();
        }
    }

    private static Dictionary<string, int> cl;

    private static Dictionary<string, int> cm;

    private static Dictionary<string, int> cn;

    //UPDATE-----------------------------------------------------------------
    void Update()
    {

        // Any key or mouse press closes an open help overlay. This runs even while a transition is
        // blocking clicks.
        if (Input.anyKeyDown)
        {
            overlaysContainer.gameObject.SetActive(false);
        }

        if (cGroup.blocksRaycasts)   
        {
            // In the tutorial, the left and right arrow keys turn slides. After a slide change its
            // alpha starts at 0 and rises 0.03 per frame until it reaches 1, about 34 frames. Each
            // of those frames also starts a WaitTime.
            if (activeMenu.tag == "Tutorial Menu")
            {
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    PreviousTutorialSlide();
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    NextTutorialSlide();
                }

                if (tSContainer.color.a < 1f)
                {

                    StartCoroutine(WaitTime());
                    tSContainer.color = new Color(1f, 1f, 1f, tSContainer.color.a + 0.03f);
                }

            }

            // Escape goes back to the main menu from any other menu.
            if (activeMenu.tag != "Main Menu" && Input.GetKeyDown(KeyCode.Escape) && cGroup.blocksRaycasts)
            {
                ShowMenu(mainMenu, targetPosition, time, delay, easeType);
            }


        }
    }

    /// <summary>
    /// Sets the slide container's alpha and sets its color channels to white.
    /// </summary>
    private void OnColorUpdated(float alpha)
    {
        tSContainer.color = new Color(1f, 1f, 1f, alpha);
    }
    
    //Tutorial--------------------------------
    public void NextTutorialSlide()
    {
        //if on last page
        if (activeTutorialSlide == slides.Length - 2)
        {
            // Moving from index 8 (slides.Length - 2) to 9 hides the next button. At 9 no further
            // step is taken.
            nextTSlideBtn.gameObject.SetActive(false);

        }

        //if not on last page
        if (activeTutorialSlide < slides.Length - 1)
        {
            // Moves one slide forward and sets alpha to 0, so that Update fades the new slide in.
            activeTutorialSlide++;
            tSContainer.vectorGraphics = slides[activeTutorialSlide].vectorGraphics;
            tSContainer.color = new Color(tSContainer.color.r, tSContainer.color.g, tSContainer.color.b, 0f);
        }

        //if not first slide
        if (activeTutorialSlide > 0)
        {
            // The previous button comes back after any move forward.
            previousTSlideBtn.gameObject.SetActive(true);
        }

    }

    public void PreviousTutorialSlide()
    {

        //if on first page
        if (activeTutorialSlide == 1)
        {
            // Moving from index 1 to 0 hides the previous button.
            previousTSlideBtn.gameObject.SetActive(false);
        }

        //if not on first page
        if (activeTutorialSlide > 0)
        {
            // Moves back one slide and restarts the fade-in from alpha 0.
            activeTutorialSlide--;
            tSContainer.vectorGraphics = slides[activeTutorialSlide].vectorGraphics;
            tSContainer.color = new Color(tSContainer.color.r, tSContainer.color.g, tSContainer.color.b, 0f);
            Debug.Log("Active Slide: " + activeTutorialSlide);
        }


        //if not on last slide
        if (activeTutorialSlide < slides.Length - 1)
        {
            // After any move back, the index is below the last, so the next button is shown again.
            nextTSlideBtn.gameObject.SetActive(true);
        }


    }


}
