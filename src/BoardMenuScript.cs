//Track Version: 1.01

/*
 Holds all functions for the board panel that is displayed to player when playing "iPhong".			
 */


using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Button handlers for the in-game panel; each call looks up GameManager by its "Game Manager" tag.
/// </summary>
public class BoardMenuScript : MonoBehaviour 
{
	public Canvas boardMenu;
	public Canvas optionsMenu;
	public Canvas forfeitConfirm;
	
	// Use this for initialization
	void Start () 
	{
		boardMenu = boardMenu.GetComponent<Canvas>();
		optionsMenu = optionsMenu.GetComponent<Canvas>();
		forfeitConfirm = forfeitConfirm.GetComponent<Canvas>();

		// Only the board menu is visible at start.
		optionsMenu.enabled = false;
		forfeitConfirm.enabled = false;
	}//end start
	
	/// <summary>
	/// Pieces are disabled while the options menu is open; CloseOptions swaps the canvases back and
	/// re-enables the pieces.
	/// </summary>
	public void OptionsMenu()
	{
		optionsMenu.enabled = true;
		boardMenu.enabled = false;
		
		GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>().disableAllPieces();
		
	}//endOptions Menu
	
	/// <summary>
	/// Looks up the target by the button's tag, so that tag must belong to this button alone. This
	/// grows it from 300x100 to 400x133, with font size 30 to 35.
	/// </summary>
	public void scaleButtonUp(Button button)
	{
		string tagTemp = button.tag;
		
		GameObject.FindGameObjectWithTag(tagTemp).GetComponent<RectTransform>().sizeDelta = new Vector2 (400f, 133f);
		GameObject.FindGameObjectWithTag(tagTemp).GetComponentInChildren<Text>().fontSize = 35;
	}
	
	/// <summary>
	/// Shrinks back only while the button component is enabled.
	/// </summary>
	public void scaleButtonDown(Button button)
	{
		string tagTemp = button.tag;
		
		if( button.enabled == true )
		{
			GameObject.FindGameObjectWithTag(tagTemp).GetComponent<RectTransform>().sizeDelta = new Vector2 (300f, 100f);
			GameObject.FindGameObjectWithTag(tagTemp).GetComponentInChildren<Text>().fontSize = 30;
			
		}//end if
		
	}//End scaleButtonDown()
	
	/// <summary>
	/// Disables both buttons and pieces; CloseForfeit re-enables both.
	/// </summary>
	public void ForfeitConfirm()
	{
		forfeitConfirm.enabled = true;
	
		GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>().disableButtons();
		GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>().disableAllPieces();
		
	}//End ForfeitConfirm()
	
	public void CloseForfeit()
	{
		forfeitConfirm.enabled = false;
	
		GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>().enableButtons();
		GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>().enableAllPieces();

	}//End CloseForfeit()

    public void spawnP2Overlords(GameObject regularOverlord, GameObject evolvedOverlord)
    {
        
    }
	
	public void CloseOptions()
	{
		optionsMenu.enabled = false;
		boardMenu.enabled = true;
		
		GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>().enableAllPieces();
		
	}//end CloseOptions

	
	/// <summary>
	/// Go to main menu function used by Options menu button at runtime. Chooses 
	/// a different return scene depending on if user is playing Single player or 
	/// Multiplayer.
	/// </summary> 
	public void GoMainMenu()
	{
		if( !singlePlayerInfo.singlePlayer ) 
		{//multiplayer
			
			// Disconnects only when a connection exists.
			if( PhotonNetwork.connected == true )
			{
				PhotonNetwork.Disconnect();
			}
			
			//destroys the sticky photon "Get A Room" gameobject on return menu.
			Destroy(GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GetARoom>());
			Destroy(GameObject.FindGameObjectWithTag("Game Manager"));
			
			PhotonNetwork.LoadLevel("ChallengeLobby");
			
		}//end multiplayer network portion
		else
		{
			SceneManager.LoadScene("Final Menu with iTween");
		}
		
		Destroy(GameObject.FindGameObjectWithTag("Game Manager"));
		
	}//end go main menu
	
	/// <summary>
	/// Go to main menu function used by player disconnect dialogue. Disconnects 
	/// from the network if needed and always returns to the main menu scene.
	/// </summary> 
	public void ConnectionLostGoMainMenu()
	{
    	if( PhotonNetwork.connected == true )
    	{
    		PhotonNetwork.Disconnect();
    	}
    	
    	//destroys the sticky photon "Get A Room" gameobject on return menu.
    	Destroy(GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GetARoom>());
    	Destroy(GameObject.FindGameObjectWithTag("Game Manager"));
    	
    	PhotonNetwork.LoadLevel("Final Menu with iTween");
	}//end go main menu
	
	public void OfferTie()
	{
		GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>().tie();
		
	}//End OfferTie()
	
	/// <summary>
	/// Only hides the dialogue; buttons and pieces are left as ForfeitConfirm set them.
	/// </summary>
	public void Forfeit()
	{
		forfeitConfirm.enabled = false;
	
		GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>().forfeit();
	}//End Forfeit()
	
	public void networkedTieAccept()
	{
		GameManager gm = GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>();
		
		gm.tieDialogue.SetActive(false);
		gm.networkedTieManager(true);
		
	}//End networkedTieAccept()

	public void networkedTieDecline()
	{
		// Unlike accept, this does not hide tieDialogue here.
		GameManager gm = GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>();
		gm.networkedTieManager(false);
	}//End networkedTieDecline
	
	/// <summary>
	/// Toggles the Game Manager AudioSource; the button label names the action the next click will
	/// take.
	/// </summary>
	public void muteAudio()
	{
		bool tempMute = GameObject.FindGameObjectWithTag("Game Manager").GetComponent<AudioSource>().mute;

		//if permanant mute is on, turn off.
		if(tempMute == true)
		{
			GameObject.FindGameObjectWithTag("MuteButton").GetComponentInChildren<Text>().text = "Mute";
			GameObject.FindGameObjectWithTag("Game Manager").GetComponent<AudioSource>().mute = false;
		}
		else
		{
			GameObject.FindGameObjectWithTag("MuteButton").GetComponentInChildren<Text>().text = "Un-Mute";
			GameObject.FindGameObjectWithTag("Game Manager").GetComponent<AudioSource>().mute = true;
		}

	}//End muteAudio( )

	/// <summary>
	/// Always unmutes, resetting the label so it matches the mute state.
	/// </summary>
	public void sliderUnmute()
	{
		GameObject.FindGameObjectWithTag("MuteButton").GetComponentInChildren<Text>().text = "Mute";
		GameObject.FindGameObjectWithTag("Game Manager").GetComponent<AudioSource>().mute = false;
	}//End sliderUnmute( )

    public void CloseOpponentDisconnectDialogue()
    {
        GoMainMenu();
    }//End CloseOpponentDisconnectDialogue( )

    public void CloseConnectionLostDialogue()
    {
        ConnectionLostGoMainMenu();
    }//End CloseConnectionLostDialogue( )

}//End class
