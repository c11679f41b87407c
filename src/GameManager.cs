/*
 * Runs one match of a 20-space board game between two sides of five pieces, either against an AI
 * opponent or against a remote player over Photon. The board state lives in index arrays (redPos,
 * bluPos, empty), and move() keeps them in step with the animated piece objects. Clicks go through
 * setClicked, which selects a piece and shows its free neighbours, then either moves locally or
 * sends NetworkMove to every client. After each move, checkFlags, checkForWinner and changeTurns
 * run in that order, and Update turns gameOver into the end screens. The AI works on a background
 * thread that only writes two indexes and a flag, and Update turns them into a move on the main
 * thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Threading;

public class GameManager : Photon.MonoBehaviour
{
	//---------------------------------------------------------------------------------------------------------
    //Instance Variables
	//---------------------------------------------------------------------------------------------------------
	public GameObject glowPrefab;
	public GameObject TextPrefab;
	public GameObject player1TranslucentPiecePrefab;
	public GameObject player2TranslucentPiecePrefab;
	public SVGImporter.SVGAsset player1WinSVGAsset;
	public SVGImporter.SVGAsset player1EvolvedSVGAsset;
	public SVGImporter.SVGAsset player2WinSVGAsset;
	public SVGImporter.SVGAsset player2EvolvedSVGAsset;
	/// <summary>
	/// Selection state for setClicked: clickedFirst is the chosen piece and stays set between
	/// clicks, and both fields are reset to null after every move, cancel or network move.
	/// </summary>
	private GameObject clickedFirst;
	private GameObject clickedSecond;
	/// <summary>
	/// Counts moves by either side: move() increments it, the AI receives it, and tie() uses it for
	/// the odds of the AI accepting a draw.
	/// </summary>
	private int turnCount;
	public int[] player1PiecesIndexes;
	public int[] player2PiecesIndexes;
	public PlayerController player1;
	public PlayerController player2;
	public GetARoom room;
	public Chat chat;
	public PhotonView view; 
	public GameObject turnText;
	public string yourTurnText;
	public string enemyTurnText;
	public string gameOverText;
	/// <summary>
	/// Set by tie() and cleared by the next move(); while it is set, enableButtons leaves the tie
	/// button hidden.
	/// </summary>
	private bool tieOfferedThisTurn;
	public bool tieGame;
	public GameObject tieDialogue;
	public GameObject tutorialImage;
	/// <summary>
	/// Set once a side has no piece left in its home quadrant (0-4 for player 1, 15-19 for player
	/// 2), after which checkForWinner also accepts a line inside that home quadrant.
	/// </summary>
	public bool player1Flag;
	public bool player2Flag;
	private bool singlePlayer;
	/// <summary>
	/// True while player 1 (red, starting on 0-4) is to move; in networked games it means the first
	/// player's turn on every client, and the turn text is worded relative to the local player.
	/// </summary>
	private bool player1Turn;
	/// <summary>
	/// Absolute, not local: true means player 1 won, and Update compares it with
	/// singlePlayerInfo.firstPlayer to pick this client's win or loss screen.
	/// </summary>
	private bool player1Win;
	public bool gameOver;
	public int ShroomCount;
	/// <summary>
	/// Hand-off slot between the AI result and the main thread; Update fills it when the thread
	/// reports and consumes it later in the same Update by clearing notNull before moving.
	/// </summary>
	private futureMove threadedMove;
	/// <summary>
	/// Keeps a second AI thread from starting while one is pending; it is cleared when the result
	/// is picked up.
	/// </summary>
	private bool threadRunning;
	Thread aiThread;
	/// <summary>
	/// From and to board indexes written by the AI thread; the main thread reads them only after
	/// movesSet becomes true, which threadedAI sets after both.
	/// </summary>
	int tempMove1;
	int tempMove2;
	bool movesSet;
	public float waitTimeForBirdChirp;
	AudioSource audioSource;
    AudioSource walkingSound;
	public AudioClip audioClip1;
	public AudioClip audioClip2;
	/// <summary>
	/// Lets the victory or defeat sound play once, although Update shows the end screen every
	/// frame.
	/// </summary>
	bool audioFlag = true;
	public GameObject tree01;
	public GameObject forestSoundsObject;
	public GameObject tieButton;
	public GameObject player1OverlordEvolved;
	public GameObject disconnectMenu;
	public GameObject singlePlayerWinMessage;
    public GameObject singlePlayerLoseMessage;
    public GameObject tieDeclineMessage;
    public GameObject tieMessage;
    public GameObject forfeitButton;
    public GameObject optionsButton;
    public GameObject overlordP1;
    public GameObject overlordP2;
    public GameObject overlordEvolvedP1;
    public GameObject overlordEvolvedP2;
    public BoardManager boardScript;
	public GameObject tieWaitingImage;
    public GameObject chatBackground;
    //Flag sounds
    public AudioSource powerUpSound;
    public AudioSource VictorySound;
    public AudioSource DefeatSound;
	public GameObject internetConnectImage;

    //static instance of GameManager which allows it to be accessed by any other script
    public static GameManager instance = null;

	//basic singleton class set up that guarantees there is only one GameManager and that it is accessible from everywhere
	//a manager kept from an earlier board goes with its object, since its references belong to that board
    void Awake (){
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(instance.gameObject);
            instance = this;
        }
		// Leaves follow the menu's falling-leaves setting, and the found objects are kept so
		// UpdateFallingLeavesState can toggle them later.
		leaves = GameObject.FindGameObjectsWithTag("Leaves");
		foreach (GameObject a in leaves)
		{
			a.SetActive(MenuControlleriTween.fallingLeaves);
		}
		// FindGameObjectWithTag only finds active objects, so the tie dialogue has to be active in
		// the scene when Awake runs; it is hidden right after being found.
		tieDialogue = GameObject.FindGameObjectWithTag("Networked tie dialogue");
		tieDialogue.SetActive(false);
		tieDeclineMessage.SetActive(false);

		internetConnectImage.SetActive(false);
		movesSet = false;
		singlePlayer = singlePlayerInfo.singlePlayer;
		disconnectMenu.SetActive(false);
		if(singlePlayer)
		{
		}
		if(!singlePlayer)
		{
			//These lines ensure that the game manager will have the needed components
			room = gameObject.AddComponent<GetARoom>();
			chat = gameObject.AddComponent<Chat>();
			view = gameObject.AddComponent<PhotonView>();
		}
		tieOfferedThisTurn = false;
		player1 = gameObject.AddComponent<PlayerController>();	//have to add these components at runtime
		player2 = gameObject.AddComponent<PlayerController>();	//since they cannot be set in the editor
		turnCount = 0;
		gameOver = false;




		//Sets which player will go first
		if(singlePlayer)
		{
			// In single player the human always plays player 1, so PlayerGoFirst decides whether
			// the human or the AI opens.
			if(singlePlayerInfo.PlayerGoFirst)
			{
				player1Turn = true;
				turnText.GetComponent<Text>().text = yourTurnText;
			}
			else
			{
				player1Turn = false;
				turnText.GetComponent<Text>().text = enemyTurnText;
			}
		}
		else
		{
			// Online, player 1 always opens; only the wording of the turn text depends on which
			// side this client is.
			player1Turn = true;
			if(singlePlayerInfo.firstPlayer)
			{
				turnText.GetComponent<Text>().text = yourTurnText;
			}
			else
			{
				turnText.GetComponent<Text>().text = enemyTurnText;
			}
		}

		//Initializes some variables to prepare for starting the game. Such as instantiating a threaded move for the ai
		if(singlePlayer)
		{
			// Only single player creates the hand-off object, and Update reads it only inside its
			// singlePlayer branch.
			threadedMove = new futureMove();
		}
		threadRunning = false;
		player1Flag = false;
		player2Flag = false;	


		//This removes the GameManager from being destroyed when a new scene is loaded 
		DontDestroyOnLoad(GameObject.FindGameObjectWithTag("Game Manager"));


		//initializes basic information used through out the scrip that does not change from game to game
		neighboringSpaces =  new int [][]
		{
										   new int[]{1,2,3},					//-6,6 corner upper left
										        new int[]{0,2,4,5},				//-2,6
										     new int[]{0,1,3,4},			//-4,4
										new int[]{0,2,4,10},					//-6,2
										 new int[]{1,2,3,8,11,15},          	//-2,2
										     new int[]{1,6,7,8},			//2,6
										   new int[]{5,7,9},					//6,6 corner upper right
										     new int[]{5,6,8,9},				//4,4
			  new int[]{4,5,7,9,11,15},				//2,2
									       new int[]{6,7,8,16},				//6,2
									   new int[]{3,11,12,13},					//-6,-2
										     new int[]{4,8,10,12,14,15},	//-2,-2
										     new int[]{10,11,13,14},		//-4,-4
										   new int[]{10,12,14},					//-6,-6 corner down left
									       new int[]{11,12,13,18},			//-2,-6
											     new int[]{4,8,11,16,17,18},	//2,-2
										     new int[]{9,15,17,19},			//6,-2
										     new int[]{15,16,18,19},		//4,-4
										    new int[]{14,15,17,19},			//2,-6
										   new int[]{16,17,18},				//6,-6 corner down right

		};

		// Winning lines: eight three-space sets for each five-space quadrant, listed in quadrant
		// order 0-4, 5-9, 10-14, 15-19, so entry i belongs to quadrant i/8 (entry 8, {5,6,7},
		// opens quadrant 5-9); checkForWinner relies on this order and on the count of 32.
		winCombinations = new int [][]
		{
			new int []{0,1,2},
			new int []{0,1,3},
			new int []{0,1,4},
			new int []{0,2,3},
			new int []{0,3,4},
			new int []{1,2,4},
			new int []{1,3,4},
			new int []{2,3,4},
			new int []{5,6,7},
			new int []{5,6,8},
			new int []{5,6,9},
			new int []{5,7,8},
			new int []{5,8,9},
			new int []{6,7,9},
			new int []{6,8,9},
			new int []{7,8,9},
			new int []{10,11,12},
			new int []{10,11,13},
			new int []{10,11,14},
			new int []{10,12,13},
			new int []{10,13,14},
			new int []{11,12,14},
			new int []{11,13,14},
			new int []{12,13,14},
			new int []{15,16,17},
			new int []{15,16,18},
			new int []{15,16,19},
			new int []{15,17,18},
			new int []{15,18,19},
			new int []{16,17,19},
			new int []{16,18,19},
			new int []{17,18,19},
		};
		// BoardManager must sit on this same object, because InitGame builds the board through it
		// and sets the starting index arrays.
		boardScript = GetComponent<BoardManager>();
		//sets the global variable witch will allow us to instantiate pieces to the board.
		InitGame();

		// Pieces are tilted for the second player, whose view is flipped further down.
		if(!singlePlayerInfo.firstPlayer)
		{					
			foreach(GameObject i in player2.Pieces)
			{
				i.transform.eulerAngles = new Vector3(37,0,0);	
			}
			foreach(GameObject i in player1.Pieces)
			{
				i.transform.eulerAngles = new Vector3(37,0,0);	
			}
		}
        
		//sets global varibale to our audioclip
		audioSource = GameObject.FindGameObjectWithTag("Game Manager").GetComponent<AudioSource>();
        // move() plays this sound on every piece step.
        walkingSound = GameObject.FindGameObjectWithTag("Walking noise").GetComponent<AudioSource>();

        audioSource.clip = audioClip1;
		
		//rotates the camera if you are player two
        if(!singlePlayerInfo.firstPlayer)
        {
			// The second player looks from the opposite side: the background turns 180 degrees,
			// and the player-two camera, given the AudioListener, replaces the player-one camera.
			GameObject background = GameObject.FindGameObjectWithTag("Background");
			background.transform.eulerAngles = new Vector3(0,180,0); 
			GameObject overlord = GameObject.FindGameObjectWithTag("Camera P1");
			overlord.SetActive(false);
			GameObject overlord2 = GameObject.FindGameObjectWithTag("Camera P2");
			overlord2.SetActive(true);
            overlord2.AddComponent<AudioListener>();
        }
        else
        {
            GameObject overlord = GameObject.FindGameObjectWithTag("Camera P1");
            overlord.SetActive(true);
            GameObject overlord2 = GameObject.FindGameObjectWithTag("Camera P2");
            overlord2.SetActive(false);
        }
		ShroomCount = 3;
    }
	
	//Set state of the falling leaves to active or non active
	public void UpdateFallingLeavesState(bool b)
	{
		// The static setting is updated too, so a later Awake applies the same choice.
		MenuControlleriTween.fallingLeaves = b;
		foreach (GameObject a in leaves)
		{
			a.SetActive(b);
		}
	}
	//----------------------------------------------------------------------------------------------
    //	SETTER METHODS
    //----------------------------------------------------------------------------------------------
    public void setP1Overlord(GameObject obj)
    {
        overlordP1 = obj;
    }
    public void setP2Overlord(GameObject obj)
    {
        overlordP2 = obj;
    }
    public void setP1EvolvedOverlord(GameObject obj)
    {
        overlordEvolvedP1 = obj;
    }
    public void setP2EvolvedOverlord(GameObject obj)
    {
        overlordEvolvedP2 = obj;
    }

    //----------------------------------------------------------------------------------------------
    //	END GAME METHODS (Displays Menu screens)
    //----------------------------------------------------------------------------------------------
    public void singlePlayerWin()
	{
        // Each call advances the banner by a single easing step through moveWinImage, and Update
        // calls this every frame after a win, which produces the slide.
        singlePlayerWinMessage.SetActive(true);
        StartCoroutine(moveWinImage());
	}
	public void singlePlayerLose()
	{
        // Same per-frame stepping as singlePlayerWin, for the loss banner.
        singlePlayerLoseMessage.SetActive(true);
        StartCoroutine(moveLoseImage());
	}
    //----------------------------------------------------------------------------------------------
    //	END GAME COROUTINES (Used with Iterator to complete tasks at various intervals) //multiplied by 100
    //----------------------------------------------------------------------------------------------
    public void displayLossScreen()
    {
        // Unlike singlePlayerLose, this path plays the sound itself and slides the banner in one
        // coroutine of 100 steps of 5 units, 500 units down in total.
        disableAllPieces();
        disableButtons();
        singlePlayerLoseMessage.SetActive(true);
        DefeatSound.Play();
        StartCoroutine(displayLoseScreen());     
    }
    public void displayWonScreen()
    {
        disableAllPieces();
        disableButtons();
        singlePlayerWinMessage.SetActive(true);
        VictorySound.Play();
        StartCoroutine(displayWinScreen());
    }
	IEnumerator displayWinScreen()
    {
        // Each step waits at least 0.01 seconds, so the steps advance at most once per frame.
        for (int i = 0; i < 100; i++)
        {
            singlePlayerWinMessage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, singlePlayerWinMessage.GetComponent<RectTransform>().anchoredPosition.y - 5f);
            yield return new WaitForSeconds(0.01f);
        }
    }
    IEnumerator displayLoseScreen()
    {
        for (int i = 0; i < 100; i++)
        {
            singlePlayerLoseMessage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, singlePlayerLoseMessage.GetComponent<RectTransform>().anchoredPosition.y - 5f);
            yield return new WaitForSeconds(0.01f);
        }
    }
    public void multiplayerForfeit(bool flag)
    {
        // flag is the absolute player1Win value. When the first player forfeits, forfeit passes
        // !true = false locally, and networkForfeit on the other client passes that client's
        // firstPlayer, also false, so both clients agree that player 2 won.
        gameOver = true;
        player1Win = flag;
        disableAllPieces();
        disableButtons();
    }

    IEnumerator displayTieDecline()
    {
        tieDeclineMessage.SetActive(true);
        yield return new WaitForSeconds(2f);
        tieDeclineMessage.SetActive(false);
    }
    public void singlePlayerTie()
    {
        // tieGame makes Update skip the win and loss branch while still setting the game-over text
        // and disabling input each frame; this path serves both an AI acceptance and a networked
        // agreement.
        gameOver = true;
        tieGame = true;
        disableAllPieces();
        disableButtons();
        tieMessage.SetActive(true);
        StartCoroutine(moveTieImage());
    }
	IEnumerator moveLoseImage()
	{
		// Performs one easing step per call, moving 5% of the remaining distance toward y = 300:
		// from 700 it goes to 700 - 0.05*400 = 680, then to 661. It approaches 300 without
		// reaching it, and does nothing once the banner is at or below 300.
		if(singlePlayerLoseMessage.GetComponent<RectTransform>().anchoredPosition.y > 300)
		{
			singlePlayerLoseMessage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, singlePlayerLoseMessage.GetComponent<RectTransform>().anchoredPosition.y-((float).05 * (singlePlayerLoseMessage.GetComponent<RectTransform>().anchoredPosition.y - 300)));
		}
        yield return new WaitForSeconds(.01f);
	}
	IEnumerator moveWinImage()
	{
		// Same single easing step as moveLoseImage, for the win banner.
		if(singlePlayerWinMessage.GetComponent<RectTransform>().anchoredPosition.y > 300)
		{
            singlePlayerWinMessage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, singlePlayerWinMessage.GetComponent<RectTransform>().anchoredPosition.y - ((float).05 * (singlePlayerWinMessage.GetComponent<RectTransform>().anchoredPosition.y - 300)));
		}
        yield return new WaitForSeconds(.01f);
	}
    IEnumerator moveTieImage()
    {
		// Hides the waiting notice, then slides the tie message down 116 steps of 5 units, 580 in
		// total; singlePlayerTie starts it once, unlike the win and loss steps.
		tieWaitingImage.SetActive(false);
		for(int i = 0; i < 116; i++)
		{
			tieMessage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, tieMessage.GetComponent<RectTransform>().anchoredPosition.y - 5f);
			yield return new WaitForSeconds(.01f);
		}
    }
	public void networkDisconnectImage(bool flag)
	{
		// After the game ends the call changes nothing, so the disconnect menu is neither shown
		// nor hidden then.
		if(!gameOver){
        	disconnectMenu.SetActive(flag);
		}
	}

	//----------------------------------------------------------------------------------------------
	//	Other Methods
	//----------------------------------------------------------------------------------------------


	//Maps a raw int index to the objects respective transform
	Vector3 indexToPosition(int index)
	{
		// Inverse of positionToIndex: returns the world centre of board index 0-19 with y fixed at
		// 0.5, so 7 gives (4, 0.5, 4). Any other index gives (0, 0.5, 0), which is not a board
		// space. Update compares AI piece positions with this vector, so a piece has to rest at y
		// 0.5 to match.
		Vector3 temp = new Vector3();
		if(index == 0)
		{
			temp.x = -6;
			temp.z = 6;
		}
		
		if(index == 1)
		{
			temp.x = -2;
			temp.z = 6;
		}
		
		if(index == 2)
		{
			temp.x = -4;
			temp.z = 4;
		}
		
		if(index == 3)
		{
			temp.x = -6;
			temp.z = 2;
		}
		
		if(index == 4)
		{
			temp.x = -2;
			temp.z = 2;
		}
		
		if(index == 5)
		{
			temp.x = 2;
			temp.z = 6;
		}
		
		if(index == 6)
		{
			temp.x = 6;
			temp.z = 6;
		}
		
		if(index == 7)
		{
			temp.x = 4;
			temp.z = 4;
		}
		
		if(index == 8)
		{
			temp.x = 2;
			temp.z = 2;
		}
		
		if(index == 9)
		{
			temp.x = 6;
			temp.z = 2;
		}
		
		if(index == 10)
		{
			temp.x = -6;
			temp.z = -2;
		}
		
		if(index == 11)
		{
			temp.x = -2;
			temp.z = -2;
		}
		
		if(index == 12)
		{
			temp.x = -4;
			temp.z = -4;
		}
		
		if(index == 13)
		{
			temp.x = -6;
			temp.z = -6;
		}
		
		if(index == 14)
		{
			temp.x = -2;
			temp.z = -6;
		}

		if(index == 15)
		{
			temp.x = 2;
			temp.z = -2;
		}
		
		if(index == 16)
		{
			temp.x = 6;
			temp.z = -2;
		}
		
		if(index == 17)
		{
			temp.x = 4;
			temp.z = -4;
		}
		
		if(index == 18)
		{
			temp.x = 2;
			temp.z = -6;
		}
		
		if(index == 19)
		{
			temp.x = 6;
			temp.z = -6;
		}


		//handles default case
		if(index != 0 && index != 1 && index != 2 && index != 3 && index != 4 && index != 5 && index != 6 && index != 7 && index !=8 && index!=9
		   && index != 10 && index != 11 && index != 12 && index != 13 && index != 14 && index != 15 && index !=16 && index!=17
		   && index!=18 && index!=19)
		{
			temp.x = 0;
			temp.z = 0;
		}

		temp.y = .5f;
		return temp;	
	}
	
	//Maps  world x and z values in the form of a float to a an int to be stored and checked as an index
	int positionToIndex(float xF, float zF)
	{
		// The casts truncate toward zero, so a coordinate just below a whole number misses: x =
		// 1.999 becomes 1 and no space matches. Unmatched pairs give -1; NetworkMove checks for
		// it, while validMove and possibleMovesFromIndex expect a board position.
		int xPosition = (int)xF;
		int zPosition = (int)zF;
		int temp;
		if(xPosition == -6 && zPosition == 6)
		{
			temp = 0;
		}
		else if(xPosition == -2 && zPosition == 6)
		{
			temp = 1;
		}
		else if (xPosition == -4 && zPosition == 4)
		{
			temp = 2;
		}
		else if (xPosition == -6 && zPosition == 2)
		{
			temp = 3;
		}
		else if (xPosition == -2 && zPosition == 2)
		{
			temp = 4;
		}
		else if (xPosition == 2 && zPosition == 6)
		{
			temp = 5;
		}
		else if (xPosition == 6 && zPosition == 6)
		{
			temp = 6;
		}
		else if (xPosition == 4 && zPosition == 4)
		{
			temp = 7;
		}
		else if (xPosition == 2 && zPosition == 2)
		{
			temp = 8;
		}
		else if (xPosition == 6 && zPosition == 2)
		{
			temp = 9;
		}
		else if (xPosition == -6 && zPosition == -2)
		{
			temp = 10;
		}
		else if (xPosition == -2 && zPosition == -2)
		{
			temp = 11;
		}
		else if (xPosition == -4 && zPosition == -4)
		{
			temp = 12;
		}
		else if (xPosition == -6 && zPosition == -6)
		{
			temp = 13;
		}
		else if (xPosition == -2 && zPosition == -6)
		{
			temp = 14;
		}
		else if (xPosition == 2 && zPosition == -2)
		{
			temp = 15;
		}
		else if (xPosition == 6 && zPosition == -2)
		{
			temp = 16;
		}
		else if (xPosition == 4 && zPosition == -4)
		{
			temp = 17;
		}
		else if (xPosition == 2 && zPosition == -6)
		{
			temp = 18;
		}
		else if (xPosition == 6 && zPosition == -6)
		{
			temp = 19;
		}
		else
		{
			temp = -1;			//-1 is default case
		}
		return temp;
	}

	//Checks the current state of player1 and player2 pieces to determine if there is a winner
	void checkForWinner()
	{
		// A line counts when each of its three indexes holds one of the side's five pieces. Player
		// 1 cannot win with entries 0-7 (its home quadrant 0-4) until player1Flag is set, and
		// player 2 likewise with entries 24-31. For example, red on 5, 6 and 7 matches entry 8 and
		// wins at once. Player 2 is checked last, so if both sides have a line, player1Win ends
		// false. The method only sets gameOver; Update shows the result.
		bool flag1, flag2, flag3;
		int player1Piece1 = redPos[0];
		int player1Piece2 = redPos[1];
		int player1Piece3 = redPos[2];
		int player1Piece4 = redPos[3];
		int player1Piece5 = redPos[4];
		for (int i = 0; i < 32; i++) {
			flag1 = false;
			flag2 = false;
			flag3 = false;
			for (int y = 0; y < 3; y++) {
				if (winCombinations [i] [y] == player1Piece1 || winCombinations [i] [y] == player1Piece2 || winCombinations [i] [y] == player1Piece3 || winCombinations [i] [y] == player1Piece4 || winCombinations [i] [y] == player1Piece5) {
					if (y == 0) {
						flag1 = true;
					} else if (y == 1) {
						flag2 = true;
					} else if (y == 2) {
						flag3 = true;
					}
				}
			}
			if (flag1 && flag2 && flag3) {
				if(i >= 8 || player1Flag)
				{ 
					player1Win = true;
					gameOver = true;
				}
			}
		}
		int player2Piece1 = bluPos[0];
		int player2Piece2 = bluPos[1];
		int player2Piece3 = bluPos[2];
		int player2Piece4 = bluPos[3];
		int player2Piece5 = bluPos[4];
		for (int i = 0; i < 32; i++) {
			flag1 = false;
			flag2 = false;
			flag3 = false;
			for (int y = 0; y < 3; y++) {
				if (winCombinations [i] [y] == player2Piece1 || winCombinations [i] [y] == player2Piece2 || winCombinations [i] [y] == player2Piece3 || winCombinations [i] [y] == player2Piece4 || winCombinations [i] [y] == player2Piece5) {
					if (y == 0) {
						flag1 = true;
					} else if (y == 1) {
						flag2 = true;
					} else if (y == 2) {
						flag3 = true;
					}
				}
			}
			if (flag1 && flag2 && flag3) {
				if(i <= 23 || player2Flag)
				{
					player1Win = false;
					gameOver = true;
				}
			}
		}
	}

	//Takes the first and second objects clicked and determines if they are a legal move
	bool validMove(GameObject first, GameObject second)
	{
		bool temp = false;
		// Checks only adjacency through neighboringSpaces, not whether the target is free;
		// setClicked calls it only when the target is tagged Empty Space. Both objects must sit on
		// board positions, because -1 is not a row of the table.
		int tempFirst = positionToIndex (first.transform.position.x, first.transform.position.z);
		int tempSecond = positionToIndex (second.transform.position.x, second.transform.position.z);
		List<int> listTemp = new List<int>(neighboringSpaces[tempFirst]);
		temp = listTemp.Contains(tempSecond);
		return temp;
	}


	//Getter method (Because accessing Player1Turn from another class does not work reliably)
	public bool turn()
	{
		return player1Turn;
	}

	//Accepts an index of a given space and returns all legal locations that a piece there can move to.
	List<int> possibleMovesFromIndex(int index)
	{
		// neighboringSpaces lists each space's adjacent indexes, with each link listed in both
		// rows (4 lists 8 and 8 lists 4); spaces 4, 8, 11 and 15 have six links and join the
		// quadrants. Neighbours held by a piece of either side are dropped. At the start, index 4
		// has neighbours 1, 2, 3, 8, 11 and 15, but 1-3 hold red and 15 holds blue, which leaves 8
		// and 11.
		List<int> firstMovePossibleStarts = new List<int> (neighboringSpaces [index]);
		List<int> possibleMoves = new List<int> ();
		
		
		foreach (int i in firstMovePossibleStarts) {
			bool flag = true;
			for (int x = 0; x < 5; x++) {
				if (redPos [x] == i || bluPos [x] == i) {
					flag = false;
				}
			}
			if (flag) {
				possibleMoves.Add (i);
			}
		}
		return possibleMoves;
	}

	//Checks to see if a player has any pieces which can legally move
	bool canPlayerMove (string player)
	{
		// Gathers the free neighbours of all five pieces of the named side, and an empty result
		// means that side is blocked. Any name other than player1 or player2 returns true.
		bool flag = true;
		List<int> possibleStarts = new List<int>();
		List<int> possibleMoves = new List<int> ();

		if (player == "player1") {
			for (int i = 0; i < 5; i++) {
				possibleStarts = possibleMovesFromIndex (redPos [i]);
				foreach (int x in possibleStarts) {
					possibleMoves.Add (x);
				}
			}
			if (possibleMoves.Count == 0) {
				print ("Red cannot move");
				flag = false;
			}
		} else if (player == "player2") {
			for (int i = 0; i < 5; i++) {
				possibleStarts = possibleMovesFromIndex (bluPos [i]);
				foreach (int x in possibleStarts) {
					possibleMoves.Add (x);
				}
			}
			if (possibleMoves.Count == 0) {
				print ("Blue cannot move");
				flag = false;
			}
		}

		return flag;
		

	}

	//Sets turn to the next player, checking that there is a player that can actually move first.
	void changeTurns ()
	{
		// The turn passes only if the other side can move; if that side is blocked, the current
		// player moves again and the turn text stays as it was.
		if (player1Turn) {
			if(canPlayerMove("player2"))
			{
				player1Turn = false;
				// In single player the human is always player 1; online, the wording is flipped on
				// the second player's client.
				if(singlePlayer)
				{
					turnText.GetComponent<Text>().text = enemyTurnText;
				}
				else
				{
					if(singlePlayerInfo.firstPlayer)
					{
						turnText.GetComponent<Text>().text = enemyTurnText;
					}
					else
					{
						turnText.GetComponent<Text>().text = yourTurnText;
					}
				}
			}

		} else if (!player1Turn) {
			if(canPlayerMove ("player1")){
				player1Turn = true;
				if(singlePlayer)
				{
					turnText.GetComponent<Text>().text = yourTurnText;
				}
				else
				{
					if(singlePlayerInfo.firstPlayer)
					{
						turnText.GetComponent<Text>().text = yourTurnText;
					}
					else
					{
						turnText.GetComponent<Text>().text = enemyTurnText;
					}
				}
			}
		}
	}

    public void muteAudio()
    {
        // Toggles mute on the AudioSource attached to this object.
        bool isMute = GetComponent<AudioSource>().mute;
        if (isMute)
        {
            GetComponent<AudioSource>().mute = false;
        }
        else
        {
            GetComponent<AudioSource>().mute = true;
        }
    }

    public void flipPlayer1Flag()
	{
		// Setting the flag here skips the overlord swap and power-up sound that checkFlags
		// performs, and clearing it lets checkFlags set it again later.
		if(player1Flag)
		{
			player1Flag = false;
		}
		else
		{
			player1Flag = true;
		}
	}
	public void flipPlayer2Flag()
	{
		if(player2Flag)
		{
			player2Flag = false;
		}
		else
		{
			player2Flag = true;
		}
	}

	public bool isItSinglePlayer()
	{
		return singlePlayer;
	}
	void checkFlags()
	{
		// Each side is checked only while its flag is false, so the overlord swap and sound happen
		// once per change. Player 1 qualifies when no redPos entry is in 0-4, for example red on
		// 5, 6, 8, 11 and 15, and player 2 when no bluPos entry is in 15-19. The flag is never
		// cleared here.
		bool temp = true;
		if(!player1Flag)
		{
			for(int i = 0; i <5;i++)
			{
				int x = redPos[i];
				if(x == 0 || x == 1 || x == 2 || x == 3 || x == 4)
				{
					temp = false;
				}
			}
			player1Flag = temp;
            if (player1Flag)
            {
                overlordP1.SetActive(false);
                overlordEvolvedP1.SetActive(true);
                powerUpSound.Play();
            }
		}
		temp = true;
		if(!player2Flag)
		{
			for(int i = 0; i <5;i++)
			{
				int x = bluPos[i];
				if(x == 15 || x == 16 || x == 17 || x == 18 || x == 19)
				{
					temp = false;
				}
			}
			player2Flag = temp;
            if (player2Flag)
            {
                overlordP2.SetActive(false);
                overlordEvolvedP2.SetActive(true);
                powerUpSound.Play();
            }
		}
	}

	void endTurn()
	{
		// Flags are updated before the winner check, so the check already sees a flag earned by
		// this move. The turn changes here only in single player; online, NetworkMove calls
		// changeTurns on every client.
		checkFlags();
		checkForWinner();
		if(singlePlayer)
		{
			changeTurns ();
		}
		if(!player1Turn && singlePlayer)			//do not change turn for the first player in networked games;
		{
		}
	}
	
	//Methods to enable and disable colliders on game pieces (Used after game ends)
	public void enableAllPieces()
	{
		// Turns the pieces' SphereColliders back on after disableAllPieces; a declined networked
		// tie uses this.
		foreach (GameObject i in boardScript.player1Pieces)
        {
            i.GetComponent<SphereCollider>().enabled = true;
        }
        foreach (GameObject i in boardScript.player2Pieces)
        {
            i.GetComponent<SphereCollider>().enabled = true;
        }
	}

	//Thread which is used for the AI move selection
    void threadedAI()
    {
        // Runs on a worker thread started by Update. It passes determineAIMove the last move's
        // start and end indexes (both -1 if the AI opens) and turnCount, stores the two result
        // indexes and sets movesSet after them.
        int[] temp = player2.determineAIMove(startIndexForSmoothMovement,endingIndexForSmoothMovement, turnCount);
        tempMove1 = temp[0];
        tempMove2 = temp[1];
        movesSet = true;
    }


   
    public void disableAllPieces()
    {
        // Update calls this every frame once gameOver is set, and showTieDialogue calls it while
        // the tie question is open.
        foreach (GameObject i in boardScript.player1Pieces)
        {
            i.GetComponent<SphereCollider>().enabled = false;
        }
        foreach (GameObject i in boardScript.player2Pieces)
        {
            i.GetComponent<SphereCollider>().enabled = false;
        }
    }

    public void enableButtons()
    {
		// After a tie offer, the tie button stays hidden until move() clears tieOfferedThisTurn;
		// the other two buttons always come back.
		if(!tieOfferedThisTurn)
		{
			tieButton.SetActive(true);
		}
        forfeitButton.SetActive(true);
        optionsButton.SetActive(true);
        //Sets tie button size
        tieButton.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 100);
        tieButton.GetComponentInChildren<Text>(true).fontSize = 30;	//the tie button may still be hidden after a tie offer

        //Sets forfeit button size
        forfeitButton.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 100);
        forfeitButton.GetComponentInChildren<Text>().fontSize = 30;

        //Sets options button size
        optionsButton.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 100);
        optionsButton.GetComponentInChildren<Text>().fontSize = 30;
    }
	
	//---------------------------------------------------------------------------------------------------------
    //NETWORKED METHODS
	//---------------------------------------------------------------------------------------------------------
	[PunRPC]
	public void DeclineNetworkedTie()
	{
		// Runs on the client that offered the tie: it shows the decline notice, removes the
		// waiting notice and restores the buttons. The tie button stays hidden because
		// tieOfferedThisTurn is still set there.
		StartCoroutine(displayTieDecline());
		tieWaitingImage.SetActive(false);
		enableButtons();
	}
	[PunRPC]
	public void AcceptNetworkedTie()
	{
		singlePlayerTie();
	}
	[PunRPC]
	public void networkedTieManager(bool accepted)
	{
		// Called with the answer on the client that saw the dialogue. It informs the other client
		// first and then applies the same outcome locally, restoring on a decline the pieces and
		// buttons that showTieDialogue turned off.
		if(accepted)
		{
			view.RPC("AcceptNetworkedTie",PhotonTargets.Others);
			singlePlayerTie();
		}
		else
		{
			view.RPC("DeclineNetworkedTie", PhotonTargets.Others);
			tieDialogue.SetActive(false);
			enableAllPieces();
			enableButtons();
		}
	}
	[PunRPC]
	public void showTieDialogue()
	{
		// Runs on the opponent of the offering client and blocks its input until
		// networkedTieManager answers.
		tieDialogue.SetActive(true);
		disableAllPieces();
		disableButtons();
	}
	[PunRPC]
	public void tie()
	{
		// In single player the AI accepts only after more than 39 moves, with odds rising by one
		// value per move. Random.Range(1,100) gives 1 to 99, so at turnCount 50 it accepts for x
		// <= 11 (11 of 99 values), and from 138 on it always accepts. Online, the offer goes to
		// the other client and the answer comes back through DeclineNetworkedTie or
		// AcceptNetworkedTie.
		bool temp = false;
		tieOfferedThisTurn = true;
		if(singlePlayer)	//check game mode and whther or not to let user opt out.
		{
			if(turnCount>39)
			{
				int x = UnityEngine.Random.Range(1,100);
				if(x <= (turnCount - 39))
				{
					temp = true;
					
				}
			}
			if(!temp)
			{
				StartCoroutine(displayTieDecline());

			}	 
		}
		else
		{
			view.RPC("showTieDialogue", PhotonTargets.Others);
			tieWaitingImage.SetActive(true);
        }

		// The button stays hidden until the next move whatever the outcome, since
		// tieOfferedThisTurn keeps enableButtons from showing it.
		tieButton.SetActive(false);
		if(temp)
		{
			singlePlayerTie();
		}
	}
	[PunRPC]
	public void forfeit()
	{
		// In single player the human is player 1, so forfeiting records a player 1 loss for Update
		// to show. Online, the opponent is told first and then multiplayerForfeit records the loss
		// for this side.
		if(singlePlayer)
		{
			player1Win = false;
			gameOver = true;
		}
		else
		{
			view.RPC("networkForfeit",PhotonTargets.Others);
			tieWaitingImage.SetActive(false);
			multiplayerForfeit(!singlePlayerInfo.firstPlayer);
		}
	}
    public void disableButtons()
    {
        tieButton.SetActive(false);
        forfeitButton.SetActive(false);
        optionsButton.SetActive(false);
    }
	[PunRPC]
	public void networkForfeit()
	{
		// Runs on the opponent of the forfeiting client. Passing this client's own firstPlayer
		// makes player1Win name the side that did not forfeit, so this client shows a win.
		tieDialogue.SetActive(false);
		GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>().tieWaitingImage.SetActive(false);
		multiplayerForfeit(singlePlayerInfo.firstPlayer);
	}

    
	//Initializes the game at start
	void InitGame()
	{
		// Sets the starting layout: red (player 1) on 0-4, blue on 15-19, and the ten spaces 5-14
		// empty. move() keeps these three arrays covering all 20 indexes by swapping entries.
		boardScript.createBoard();


		for (int i = 0; i<5; i++) {
			redPos[i] = i;
		}

		for(int i = 5; i <15; i++)
		{
			empty[i-5] = i;
		}
		for (int i = 15; i < 20; i++) {
			bluPos[i-15] = i;
		}
	}

	//Called when user presses the "How to play" button. Toggled the image on and off.
    public void tutorialClicked()
	{
		if(tutorialImage.activeSelf)
		{
			tutorialImage.SetActive(false);
		}
		else
		{
			tutorialImage.SetActive(true);
		}
	}
	void Update()
	{
        // While gameOver is set this block runs every frame: the banner's easing step repeats,
        // audioFlag limits the sound to one play, and pieces and buttons are disabled again.
        // Because player1Win is absolute, the second player's client shows the opposite screen.
        if (gameOver)
        {
            turnText.GetComponent<Text>().text = gameOverText;
            if (!tieGame)
            {
                if (singlePlayer)
                {
                    if (player1Win)
                    {

                        if (audioFlag)
                        {
                            VictorySound.Play();
                            audioFlag = false;
                        }

                        singlePlayerWin();

                    }
                    else
                    {
                        if (audioFlag)
                        {
                            DefeatSound.Play();
                            audioFlag = false;
                        }
                        singlePlayerLose();
                    }
                }
                else
                {
                    if (singlePlayerInfo.firstPlayer)
                    {
                        if (player1Win)
                        {

                            if (audioFlag)
                            {
                                VictorySound.Play();
                                audioFlag = false;
                            }

                            singlePlayerWin();

                        }
                        else
                        {
                            if (audioFlag)
                            {
                                DefeatSound.Play();
                                audioFlag = false;
                            }

                            singlePlayerLose();
                        }
                    }
                    else
                    {
                        if (player1Win)
                        {
                            if (audioFlag)
                            {
                                DefeatSound.Play();
                                audioFlag = false;
                            }
                            singlePlayerLose();

                        }
                        else
                        {
                            singlePlayerWin();
                            if (audioFlag)
                            {
                                VictorySound.Play();
                                audioFlag = false;
                            }

                        }
                    }
                }
            }

			
			disableAllPieces ();
			disableButtons();
		}

		//Triggers the Ai threaded move selection
		if(!player1Turn && singlePlayer && !gameOver && !threadRunning)
		{
			// Starts one AI thread per AI turn; threadRunning stays true until the result is
			// picked up, so no second thread starts in the meantime.
			threadRunning = true;
			aiThread = new System.Threading.Thread(threadedAI);
			aiThread.Start();
		}


		//Once the theaded move has set the two locations that need to be changed
		if(movesSet)
		{
			// Both flags are reset first so that the next AI turn can start a thread.
			movesSet = false;
			threadRunning = false;
			aiThread.Abort();	//closes the thread

			//finds thge piece in the ai array that fits the location and  sets it to the move variable.
			for(int i = 0; i<5; i++)
			{
				
				// The piece on the chosen start index is found by comparing world positions. If
				// none matches, threadedMove stays empty, and since threadRunning is already
				// false, a new thread starts on a later frame.
				Vector3 fromPosition = indexToPosition(tempMove1);
				Vector3 to = indexToPosition(tempMove2);
				if(player2.Pieces[i].transform.position == fromPosition)
				{
					threadedMove.obj = player2.Pieces[i];
					threadedMove.v = to;
					threadedMove.notNull = true;
				}
			}
		}


		//If if a new move has been sent to the threadedMove object it makes that move
		//This is needed because the only thread allowed to call gameobject methods is the main thread so the 
		//thread has to set this flag and allow the main loop to set the object.
		if(singlePlayer)
		{
            if (threadedMove.notNull)
            {
                threadedMove.notNull = false;
                if (!gameOver)
                {
                    move(threadedMove.obj, threadedMove.v);
                }
                endTurn();
            }
		}
		
    }

    public void soundChange()
    {
		// Applies the effects slider value to whichever overlord and evolved-flag objects are
		// found by tag and to every piece's AudioSource. Inactive tagged objects are not found, so
		// they keep their old volume.
		if(GameObject.FindGameObjectWithTag("Player 1 Overlord") != null)
		{
			AudioSource temp11 = GameObject.FindGameObjectWithTag("Player 1 Overlord").GetComponent<AudioSource>();
			float temp = GameObject.FindGameObjectWithTag("Options Effect Slider").GetComponent<Slider>().value;
			temp11.volume = temp;
		}
		if(GameObject.FindGameObjectWithTag("Player 1 evolved flag") != null)

		{
			AudioSource temp11 = GameObject.FindGameObjectWithTag("Player 1 evolved flag").GetComponent<AudioSource>();
			float temp = GameObject.FindGameObjectWithTag("Options Effect Slider").GetComponent<Slider>().value;
			temp11.volume = temp;
		}
		if(GameObject.FindGameObjectWithTag("Player 2 Overlord") != null)

		{
			AudioSource temp11 = GameObject.FindGameObjectWithTag("Player 2 Overlord").GetComponent<AudioSource>();
			float temp = GameObject.FindGameObjectWithTag("Options Effect Slider").GetComponent<Slider>().value;
			temp11.volume = temp;
		}
		if(GameObject.FindGameObjectWithTag("Player 2 evolved flag") != null)

		{
			AudioSource temp11 = GameObject.FindGameObjectWithTag("Player 2 evolved flag").GetComponent<AudioSource>();
			float temp = GameObject.FindGameObjectWithTag("Options Effect Slider").GetComponent<Slider>().value;
			temp11.volume = temp;
		}
		float newVolume = GameObject.FindGameObjectWithTag("Options Effect Slider").GetComponent<Slider>().value;
		foreach(GameObject i in player1.Pieces)
		{
			i.GetComponent<AudioSource>().volume = newVolume;
		}
		foreach(GameObject i in player2.Pieces)
		{
			i.GetComponent<AudioSource>().volume = (newVolume);
		}
    }
	
	 /// <summary>
	 /// Both the source-space match and the start index read obj's position before MoveTo is
	 /// called, so they refer to the square being left. The target space's BoxCollider is switched
	 /// off and the source's back on, so only free spaces keep a collider.
	 /// </summary>
	 void move(GameObject obj, Vector3 newPos)
    {
		foreach(GameObject i in boardScript.gameSpaces)
		{
			if(newPos == i.transform.position)
			{
				i.GetComponent<BoxCollider>().enabled = false;
			}
			
			if(obj.transform.position == i.transform.position)
			{
				i.GetComponent<BoxCollider>().enabled = true;
			}
		}
		// These two indexes also feed the next AI call in threadedAI.
		endingIndexForSmoothMovement = positionToIndex(newPos.x, newPos.z);
		startIndexForSmoothMovement = positionToIndex (obj.transform.position.x, obj.transform.position.z);
		obj.MoveTo(newPos, 0.5f, 0);
		walkingSound.Play();
		turnCount++;
		if(turnCount >= 6000000)
		{
			gameOver = true;
		}

		// Any move ends the current offer window, so the tie button returns.
		if(tieOfferedThisTurn)
		{
			tieOfferedThisTurn = false;
			tieButton.SetActive(true);	
		}
		
		
		// player1Turn must still name the mover here, which is why callers run changeTurns only
		// after move(). The moved piece's slot takes the target index, and the empty slot that
		// held the target takes the source index: when red moves from 4 to 8, redPos entry 4
		// becomes 8 and empty entry 8 becomes 4.
		if(player1Turn)
		{
			for(int i = 0; i<5; i++)
			{
				if(redPos[i] == startIndexForSmoothMovement)
				{
					redPos[i] = endingIndexForSmoothMovement;
				}
			}
			for(int i = 0; i<10; i++)
			{
				if(empty[i] == endingIndexForSmoothMovement)
				{
					empty[i] = startIndexForSmoothMovement;
				}
			}
		}
		else
		{
			for(int i = 0; i<5; i++)
			{
				if(bluPos[i] == startIndexForSmoothMovement)
				{
					bluPos[i] = endingIndexForSmoothMovement;
				}
			}
			for(int i = 0; i<10; i++)
			{
				if(empty[i] == endingIndexForSmoothMovement)
				{
					empty[i] = startIndexForSmoothMovement;
				}
			}
		}
    }

	
	void destroySelectedAnimations()
	{
		foreach(GameObject i in lights)
		{
			Destroy(i);
		}
	}

	void destroyTranslucentImages()
	{
		foreach(GameObject i in translucentPieces)
		{
			Destroy(i);
		}
	}
	
	void setFirstClicked(GameObject obj)
	{
		// Clears the previous highlight, puts a glow under the piece at y 0.2, and places a
		// translucent piece of the current player's colour on each free neighbour. Each neighbour
		// index is matched to a space object by scanning the first 20 entries of
		// boardScript.gameSpaces.
		clickedFirst = obj;
		destroySelectedAnimations();
		destroyTranslucentImages();
		Vector3 temp;
		temp.x = obj.transform.position.x;
		temp.z = obj.transform.position.z;
		temp.y = .2f;

		GameObject light = Instantiate(glowPrefab,temp,Quaternion.identity) as GameObject;
		light.transform.eulerAngles = new Vector3(0,0,0);			//sets the glow effect to view from the top and in right direction
		light.transform.localScale = new Vector3(.85f,.85f,.85f);
		lights.Add(light);											//adds it to the list of glowing things seen on screen at a given time

		foreach(int x in possibleMovesFromIndex(positionToIndex(obj.transform.position.x, obj.transform.position.z)))	//loops through the neighbors of the picce
		{
			for(int i = 0; i<20; i++)
			{
				if(positionToIndex(boardScript.gameSpaces[i].transform.position.x, boardScript.gameSpaces[i].transform.position.z) == x)
				{
					temp.x = boardScript.gameSpaces[i].transform.position.x;
					temp.z = boardScript.gameSpaces[i].transform.position.z;
					temp.y = 0.2f;
					GameObject hologram;
					if(player1Turn)
					{
						hologram = Instantiate(player1TranslucentPiecePrefab, temp, Quaternion.identity) as GameObject;
						hologram.transform.localScale = new Vector3(.85f,.85f,.85f);
						hologram.GetComponent<SpriteRenderer>().sortingOrder = 1;

					}
					else
					{
						hologram = Instantiate(player2TranslucentPiecePrefab, temp, Quaternion.identity) as GameObject;
						hologram.transform.localScale = new Vector3(.85f,.85f,.85f);
						hologram.GetComponent<SpriteRenderer>().sortingOrder = 1;
					}	
					translucentPieces.Add(hologram);//adds it to the list of translucent pictures for the hologram effect
				}
			}
		}


	}
	
	void setSecondClicked(GameObject obj)
	{
		clickedSecond = obj;
	}



	//-----------------------------------------------------------------------------------
	//Networked Methods
	//-----------------------------------------------------------------------------------
	[PunRPC]
	void NetworkMove(String clickedFirstName, String clickedSecondName, PhotonMessageInfo info)
	{
		
		// Runs on every client, the sender included, because setClicked sends it to all. Objects
		// are found by name, so piece and space names must be unique, and each of the two piece
		// lists must hold five entries to fit the ten slots. Any local selection is dropped.
		clickedFirst = null;
		clickedSecond = null;
		GameObject[] allPieces = new GameObject[10];
		boardScript.player1Pieces.CopyTo(allPieces, 0);
		boardScript.player2Pieces.CopyTo(allPieces, 5);
		foreach(GameObject i in allPieces)
		{
			if(i.name == clickedFirstName)
			{
				clickedFirst = i;
				break;
			}
		}
		foreach(GameObject i in boardScript.gameSpaces)
		{
			if(i.name == clickedSecondName)
			{
				clickedSecond = i;
				break;
			}
		}

		// An unknown name leaves the board and the turn unchanged.
		if(clickedFirst == null || clickedSecond == null)
		{
			clickedFirst = null;
			clickedSecond = null;
			return;
		}

		//only a piece of the player whose turn it is may move, and only to a free neighbouring space
		int fromIndex = positionToIndex(clickedFirst.transform.position.x, clickedFirst.transform.position.z);
		int toIndex = positionToIndex(clickedSecond.transform.position.x, clickedSecond.transform.position.z);
		int[] moverPositions = player1Turn ? redPos : bluPos;
		if(fromIndex < 0 || toIndex < 0 || Array.IndexOf(moverPositions, fromIndex) < 0 || !possibleMovesFromIndex(fromIndex).Contains(toIndex))
		{
			clickedFirst = null;
			clickedSecond = null;
			return;
		}
			
			// Every client applies the move, flag update, winner check and turn change itself, so
			// all clients have to start from the same board and turn.
			move(clickedFirst, clickedSecond.transform.position);
			
			clickedFirst = null;
			clickedSecond = null;
			checkFlags();
			checkForWinner();
			changeTurns ();
				
		
		
	}
	
	
	
	[PunRPC]
	public void setClicked(GameObject obj)
	{
		
		// A two-click selection. The first click must be a piece of the side to move, and online
		// only on the client playing that side, once both players are connected. A second click on
		// an empty space tries the move, a click on the same piece cancels, and a click on
		// anything else makes that object the new selection without the first-click checks.
		if(clickedFirst == null)
		{
			if(obj.tag == "Player 1 Piece" && player1Turn)
			{
				
				if(!singlePlayer)
				{
					if(singlePlayerInfo.firstPlayer && singlePlayerInfo.bothPlayersConnected)
					{
						setFirstClicked(obj);
					}
				}
				else
				{
					setFirstClicked(obj);
				}
				
			}
			else if (obj.tag == "Player 2 Piece" && !player1Turn)
			{
				if(!singlePlayerInfo.firstPlayer && singlePlayerInfo.bothPlayersConnected)
				{
					setFirstClicked(obj);				
				}
			}
		}
		else
		{
			setSecondClicked(obj);
			
			if(clickedSecond.tag == "Empty Space")
			{
				if(validMove(clickedFirst, clickedSecond))
				{
					// Online, the move is not applied here; NetworkMove applies it on every
					// client, including this one.
					if(singlePlayer)
					{
						
						move( clickedFirst, clickedSecond.transform.position);
						
					}
					else
					{
						view.RPC ("NetworkMove", PhotonTargets.All,clickedFirst.name, clickedSecond.name);
					}
					
					clickedFirst = null;
					clickedSecond = null;
					destroyTranslucentImages();
					destroySelectedAnimations();
					endTurn();
					
				}
				else
				{
					clickedFirst = null;
					clickedSecond = null;
					destroyTranslucentImages();
					destroySelectedAnimations();
				}
				
			}
			else if(clickedSecond == clickedFirst)
			{
				destroyTranslucentImages();
				destroySelectedAnimations();
				clickedSecond = null;
				clickedFirst = null;
				
			}
			else
			{
				setFirstClicked(clickedSecond);
				clickedSecond = null;
			}
		}
		
	}


	//This is the object that holds the information about the ai's move after it has been calculated by the thread
	//Since only the main thread can alter gameoObjects, this information is is passed to the main thread
	public class futureMove
	{
		/// <summary>
		/// notNull is the ready flag: Update sets it after filling obj and v and clears it before
		/// making the move, so each result is used once.
		/// </summary>
		public GameObject obj;
		public Vector3 v;
		public bool notNull;

		public futureMove()
		{
			notNull=false;
		}
		public futureMove(GameObject tempObj, Vector3 tempV)
		{
			obj = tempObj;
			v = tempV;
			notNull = false;
		}
	}


	//The following variables are related to board state
	public int [][] neighboringSpaces;
	/// <summary>
	/// Board indexes of player 1's five pieces, in no fixed order; bluPos holds player 2's and
	/// empty holds the ten free spaces.
	/// </summary>
	public int [] redPos = new int[5];
	public int [] bluPos = new int[5];
	int [] empty = new int[10];
	public int [][] winCombinations;
	GameObject [] leaves;

	//The following variables are used when instantiating game pieces to snapping locations of the board pieces
	List<GameObject> lights = new List<GameObject>();
	/// <summary>
	/// Highlights created by setFirstClicked, whose objects the two destroy methods remove.
	/// </summary>
	List<GameObject> translucentPieces = new List<GameObject>();


	//The following variables allow us to pass the starting location and ending location of any movement of a piece to a script using a 0-19 index
	int startIndexForSmoothMovement = -1;
	/// <summary>
	/// Start and end index of the latest move, set by move() and passed to the AI; both are -1
	/// until the first move.
	/// </summary>
	int endingIndexForSmoothMovement = -1;

	
}
