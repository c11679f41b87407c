using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each screen is its own Canvas, shown or hidden by toggling enabled; the handlers below are wired
/// to UI buttons.
/// </summary>
public class menuScript : MonoBehaviour {

	public Canvas startMenu;
	public Canvas quitMenu;
	public Canvas singlePlayer;
	public Canvas tutorialMenu;
	public Canvas optionsMenu;
	public Canvas creditsScreen;
	public Button startText;
	public Button exitText;

	public Canvas multiplayerMenu;

	AudioSource audioSource;
	public AudioClip audioClip1;
	public AudioClip audioClip2;

	// Use this for initialization
	void Start () 
	{
		startMenu = startMenu.GetComponent<Canvas>();
		singlePlayer = singlePlayer.GetComponent<Canvas>();
		multiplayerMenu = multiplayerMenu.GetComponent<Canvas>();
		tutorialMenu = tutorialMenu.GetComponent<Canvas>();
		optionsMenu = optionsMenu.GetComponent<Canvas> ();
		creditsScreen = creditsScreen.GetComponent<Canvas>();
		quitMenu = quitMenu.GetComponent<Canvas> ();
		// Sets audio
		audioSource = GameObject.FindGameObjectWithTag("Audio Source").GetComponent<AudioSource>();
		audioSource.clip = audioClip2;
		audioSource.Play();

		startText = startText.GetComponent<Button>();
		exitText = exitText.GetComponent<Button>();

		// Sets other menu's to not render
		singlePlayer.enabled = false;
		quitMenu.enabled = false;
		multiplayerMenu.enabled = false;
		optionsMenu.enabled = false;
		creditsScreen.enabled = false;
		tutorialMenu.enabled = false;
	}

	// Used for the Quit Button
	public void ExitPress()
	{
		quitMenu.enabled = true;
		// Disabling the Button components stops them responding while the quit prompt is up;
		// NoPress and StartMainMenu turn them back on.
		startText.enabled = false;
		exitText.enabled = false;
	}

	//Used for the multiplayer button from the start menu
	public void startMultiplayer()
	{
		startMenu.enabled = false;
		multiplayerMenu.enabled = true;
	}

	// Used for the No Button
	public void NoPress()
	{
		quitMenu.enabled = false;
		startText.enabled = true;
		exitText.enabled = true;
	}

	// Used for the Start Single Button
	public void StartSinglePlayer()
	{
		singlePlayer.enabled = true;
		startMenu.enabled = false;
	}

	// Used for the Start Options
	public void StartOptions()
	{
		// Hides only the single player canvas, so this is reached from that screen.
		optionsMenu.enabled = true;
		singlePlayer.enabled = false;
	}

	// Used for the Start Menu
	public void StartMainMenu()
	{
		// Resets every canvas and both buttons, so it works as "back" from any screen.
		singlePlayer.enabled = false;
		startMenu.enabled = true;
		quitMenu.enabled = false;
		optionsMenu.enabled = false;
		startText.enabled = true;
		exitText.enabled = true;
		creditsScreen.enabled = false;
		multiplayerMenu.enabled = false;
		tutorialMenu.enabled = false;
	}

	// Used for the Start Tutorial
	public void OpenTutorial()
	{
		singlePlayer.enabled = false;
		tutorialMenu.enabled = true;
	}

	// Used for the Start Credits
	public void StartCredits()
	{
		singlePlayer.enabled = false;
		creditsScreen.enabled = true;
	}

	public void CheckPlayerName()
	{
		string name = multiplayerMenu.GetComponentInChildren<InputField>().text;
		// An empty name does nothing and leaves the menu as it is.
		if(name != string.Empty){
			singlePlayerInfo.playerName = name;
			LoadChallengeLobby();
		}
	}
	
	// Used for the Start Challenge
	public void LoadChallengeLobby()
	{
		// Drops any existing Photon connection before loading the lobby.
		if(PhotonNetwork.connected)
			PhotonNetwork.Disconnect();
		
		// These static flags carry the mode into the next scene; someone starting a challenge is
		// marked as the first player and goes first.
		singlePlayerInfo.singlePlayer = false; // False for multiplayer
		singlePlayerInfo.firstPlayer = true; // True because it is the first player to join 
		singlePlayerInfo.PlayerGoFirst = true;
		singlePlayerInfo.playerName = multiplayerMenu.GetComponentInChildren<InputField>().text;
		// With an empty name the multiplayer canvas is hidden and the start menu shown instead of loading the lobby.
		if(singlePlayerInfo.playerName != string.Empty)
			PhotonNetwork.LoadLevel("ChallengeLobby");
		else {
			multiplayerMenu.enabled = false;
			startMenu.enabled = true;
			startText.enabled = true;
			exitText.enabled = true;
		}
	}

	public void StartMultiplayerGame()
	{
		// Starts a multiplayer game
		SceneManager.LoadScene("Board");
	}

	// Used for the Start Level
	public void StartLevel()
	{
		singlePlayerInfo.singlePlayer = true;
		singlePlayerInfo.PlayerGoFirst = true;
		SceneManager.LoadScene("Board");
	}

	/// <summary>
	/// Same as StartLevel except the player moves second.
	/// </summary>
	public void PlaySecond(){

		singlePlayerInfo.singlePlayer = true;

		singlePlayerInfo.PlayerGoFirst = false;

		SceneManager.LoadScene("Board");

	}

	// Used for the Exit Button
	public void ExitGame()
	{
		Application.Quit ();
	}

	// Used to mute the volume
	public void muteAudio()
	{
		// Toggles mute and sets the button label to what the next press will do.
		bool currentlyMuted = GameObject.FindGameObjectWithTag("Audio Source").GetComponent<AudioSource>().mute;

		// Currently muted
		if (currentlyMuted)
		{
			GameObject.FindGameObjectWithTag("MuteButton").GetComponentInChildren<Text>().text = "Mute";
			GameObject.FindGameObjectWithTag("Audio Source").GetComponent<AudioSource>().mute = false;
		}
		// Currently unmuted
		else
		{
			GameObject.FindGameObjectWithTag("MuteButton").GetComponentInChildren<Text>().text = "Un-Mute";
			GameObject.FindGameObjectWithTag("Audio Source").GetComponent<AudioSource>().mute = true;
		}
		
	}

	// Used to unmute the game using a slider
	public void sliderUnmute()
	{
		// unmuted
		GameObject.FindGameObjectWithTag("MuteButton").GetComponentInChildren<Text>().text = "Mute";
		// The slider always unmutes, whatever the current state.
		GameObject.FindGameObjectWithTag("Audio Source").GetComponent<AudioSource>().mute = false;
	}
	
	
}
