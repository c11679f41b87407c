/// Track Version: 1.02
/// Added declaration for Player 2 evolved overlords.

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the twenty board squares, then places five pieces per side and both sides' overlords,
/// then hands the piece arrays to GameManager.
/// </summary>
public class BoardManager : MonoBehaviour 
{
	//Player prefabs are the game pieces that are spawned on board creation.
	
	[Header("Player 1 Prefabs")]
	public GameObject player1PiecePrefab;
	public GameObject player1Overlord;
	public GameObject player1OverlordEvolved;

	//Number is appended to player 2 piece name when spawned into scene
	//Player 2 prefab is dependent on player 1
	public GameObject player2PiecePrefab;
	public GameObject player2Overlord;
	public GameObject player2OverlordEvolved;

	//Prefabs are base piece. Player 2 is determined by player 1 prefab and "UI Swapper" script.
	public GameObject prefab1;
	/// <summary>
	/// Each prefabN group is picked when a prefabSelection value equals N in createBoard; a value
	/// other than 1, 2 or 3 falls through to group 4.
	/// </summary>
	public GameObject prefab1Overlord;
	public GameObject prefab1OverlordEvolved;
	public GameObject prefab2;
	public GameObject prefab2Overlord;
	public GameObject prefab2OverlordEvolved;
	public GameObject prefab3;
	public GameObject prefab3Overlord;
	public GameObject prefab3OverlordEvolved;
	public GameObject prefab4;
	public GameObject prefab4Overlord;
	public GameObject prefab4OverlordEvolved;

	//Gamespace for regualr game board squares without a player piece.
	public GameObject gameSpacePrefab;

	[Header("Everything else")]
	[Header("Player 2 Prefabs")]
	private GameObject gm; //Alias for GameManager

	//20 square array of gameboard gameobjects, for getting board positions.
	//Example: gameBoardArray[1].transform.x
	public GameObject[] gameSpaces = new GameObject[20];

	//Arrays to hold gamepieces and overlords of both players.
	//Spawned in pieceSetupPlayer1() and pieceSetupPlayer2()
	public GameObject[] player1Pieces = new GameObject[5];
	/// <summary>
	/// Index 0-4 holds the pieces on squares 0-4 for player 1, and on squares 15-19 for player 2.
	/// </summary>
	public GameObject[] player2Pieces = new GameObject[5];
	
	void Awake( )
	{
		
	}//End Awake()

	public void createBoard()
	{
		//make sure you pass in the prefab you want to instantiate into the game

		gm = GameObject.FindWithTag("Game Manager");

		// Must run before piece setup, since both piece setups read positions from gameSpaces.
		boardSetup();
		
		//.prefabSelectionPlayer1 is set in the menu controller script when player clicks new game.
		if ( singlePlayerInfo.prefabSelectionPlayer1 == 1 ) 
		{

			pieceSetupPlayer1(prefab1);

			spawnP1Overlords(prefab1Overlord, prefab1OverlordEvolved);
		}
		else if ( singlePlayerInfo.prefabSelectionPlayer1 == 2 ) 
		{
			pieceSetupPlayer1(prefab2);
			
			spawnP1Overlords(prefab2Overlord, prefab2OverlordEvolved);
		}
		
		else if ( singlePlayerInfo.prefabSelectionPlayer1 == 3 ) 
		{
			pieceSetupPlayer1(prefab3);
			
			spawnP1Overlords(prefab3Overlord, prefab3OverlordEvolved);
		}
		else
		{
			pieceSetupPlayer1 (prefab4);
			
			spawnP1Overlords(prefab4Overlord, prefab4OverlordEvolved);
		}


		if (singlePlayerInfo.singlePlayer == true) {
			// With int arguments the upper bound is exclusive, so this yields 1, 2 or 3.
			singlePlayerInfo.prefabSelectionPlayer2 = Random.Range(1, 4);
		}

		// Rerolls until the two sides differ; this applies online too when both sides picked the
		// same set.
		while ( singlePlayerInfo.prefabSelectionPlayer2 == singlePlayerInfo.prefabSelectionPlayer1 ) 
		{
			singlePlayerInfo.prefabSelectionPlayer2 = Random.Range(1,4);
		}

		if (singlePlayerInfo.prefabSelectionPlayer2 == 1) 
		{
			pieceSetupPlayer2(prefab1);
			
			spawnP2Overlords(prefab1Overlord, prefab1OverlordEvolved);
		} 
		else if (singlePlayerInfo.prefabSelectionPlayer2 == 2) 
		{
			pieceSetupPlayer2(prefab2);
			
			spawnP2Overlords(prefab2Overlord, prefab2OverlordEvolved);
		}

		else if (singlePlayerInfo.prefabSelectionPlayer2 == 3) 
		{
			pieceSetupPlayer2(prefab3);
			
			spawnP2Overlords(prefab3Overlord, prefab3OverlordEvolved);
		}
		
		else
		{
			pieceSetupPlayer2(prefab4);
			
			spawnP2Overlords(prefab4Overlord, prefab4OverlordEvolved);
		}


        // Copy the local arrays which track the pieces into GameManager
        gm.GetComponent<GameManager>().player1.Pieces = player1Pieces;
        // Arrays are reference types, so GameManager shares these same array objects rather than
        // copies.
        gm.GetComponent<GameManager>().player2.Pieces = player2Pieces;
    }//End createBoard()

    /// <summary>
    /// Spawns the regular and evolved overlord at the same spot and angle; the evolved one is
    /// registered with GameManager and then hidden.
    /// </summary>
    public void spawnP1Overlords( GameObject regularOverlord, GameObject evolvedOverlord )
	{

        Vector3 spawnOverlordPosition = new Vector3( );

        Vector3 eulerAngles = new Vector3( );

        // The spawn spot and angle depend on whether this side is firstPlayer.
        if( !singlePlayerInfo.firstPlayer )
        {
            spawnOverlordPosition = new Vector3( -7.21f, 4.26f, -0.4f );

            eulerAngles = new Vector3( 323.0f, 180.0f, 0.0f );
        }
        else
        {
            spawnOverlordPosition = new Vector3( -8.45f, 2.17f, 4.04f );

            eulerAngles = new Vector3( 26.21f, 214.55f, 15.483f );
        }

        GameObject tempOL = Instantiate
        ( regularOverlord, spawnOverlordPosition, Quaternion.identity ) as GameObject;
        // Rotation is applied after Instantiate, which spawned with identity rotation.
        tempOL.transform.eulerAngles = eulerAngles;
        tempOL.tag = "Player 1 Overlord";
        gm.GetComponent<GameManager>().setP1Overlord( tempOL );

        tempOL = Instantiate
        ( evolvedOverlord, spawnOverlordPosition, Quaternion.identity ) as GameObject;
        tempOL.transform.eulerAngles = eulerAngles;
        tempOL.tag = "Player 1 evolved flag";
        gm.GetComponent<GameManager>().setP1EvolvedOverlord( tempOL );
        // Deactivated only after it is passed to GameManager, so GameManager still holds a
        // reference to the hidden object.
        tempOL.SetActive( false );
        
    }//End spawnP1Overlord( )

    /// <summary>
    /// Mirror of spawnP1Overlords, with player 2 positions, angles and tags.
    /// </summary>
    public void spawnP2Overlords( GameObject regularOverlord, GameObject evolvedOverlord )
	{
        Vector3 spawnOverlordPosition = new Vector3( );

        Vector3 eulerAngles = new Vector3( );

        if( !singlePlayerInfo.firstPlayer )
        {
            spawnOverlordPosition = new Vector3( 8.17f, 1.98f, -4.18f );

            eulerAngles = new Vector3( 31.109f, 38.17f, 20.038f );
        }
        else
        {
            spawnOverlordPosition = new Vector3( 7.25f, 4.05f, 1.02f );

            eulerAngles = new Vector3( 355.4f, 325.69f, 10.924f );
        }
    
        GameObject tempOL = Instantiate
        ( regularOverlord, spawnOverlordPosition, Quaternion.identity ) as GameObject;
        tempOL.transform.eulerAngles = eulerAngles;
        tempOL.tag = "Player 2 Overlord";
        gm.GetComponent<GameManager>().setP2Overlord( tempOL );

        tempOL = Instantiate
        ( evolvedOverlord, spawnOverlordPosition, Quaternion.identity ) as GameObject;
        tempOL.transform.eulerAngles = eulerAngles;
        tempOL.tag = "Player 2 evolved flag";
        gm.GetComponent<GameManager>().setP2EvolvedOverlord( tempOL );
        tempOL.SetActive( false );

    }//End spawnP2Overlord( )

	//Spawns player 1 pieces on the first five game spaces.
	private void pieceSetupPlayer1(GameObject prefabPlayer1)
	{
        // All three fields are set before use, which satisfies definite assignment for the struct.
        Vector3 pos;

        for (int i = 0; i < 5; i++)
        {
            pos.x = gameSpaces[i].transform.position.x;
            pos.z = gameSpaces[i].transform.position.z;
            // Same height as the board squares, which also spawn at y = 0.5.
            pos.y = 0.5f;

            GameObject temp = Instantiate(prefabPlayer1, pos, Quaternion.identity) as GameObject;
            temp.GetComponent<SVGImporter.SVGRenderer>().sortingOrder = 1;

            //Rotation straightens the sprite out in x-axis
            temp.transform.Rotate(337f, 0f, 0f);

            //counter appended to player piece name.
            temp.name = "Player1" + i;

            //assign to array for easier access later.
            player1Pieces[i] = temp;
        }
	}//End pieceSetupPlayer1()

	/// <summary>
	/// Reuses the player 1 piece prefab family but swaps in player 2 click handling; pieces go on
	/// squares 15-19.
	/// </summary>
	private void pieceSetupPlayer2(GameObject prefabPlayer2)
	{
        Vector3 pos;

        for (int i = 15; i < 20; i++)
        {
            pos.x = gameSpaces[i].transform.position.x;
            pos.z = gameSpaces[i].transform.position.z;
            pos.y = 0.5f;

            GameObject temp = Instantiate(prefabPlayer2, pos, Quaternion.identity) as GameObject;

            // Destroy is deferred to the end of the frame, so the old handler is still attached
            // for the rest of this frame.
            Destroy(temp.GetComponent<player1PieceClicked>());

            temp.AddComponent<player2PieceClicked>();
            temp.tag = "Player 2 Piece";
            // The new handler plays sound through the piece's own AudioSource.
            temp.GetComponent<player2PieceClicked>().audioSource = temp.GetComponent<AudioSource>();
            temp.GetComponent<SVGImporter.SVGRenderer>().sortingOrder = 1;

            //Rotation straightens the sprite out in x-axis
            temp.transform.Rotate(337f, 0f, 0f);

            //counter appended to player piece name.
            temp.name = "Player2" + i;

            //assign to array for easier access later.
            player2Pieces[i - 15] = temp;
        }
	}//End pieceSetupPlayer2()

	/// <summary>
	/// Lays out four groups of five squares; group g fills gameSpaces[g*5] to [g*5+4].
	/// </summary>
	private void boardSetup()
	{	
        float adjustX = 0;
        float adjustY = 0;

        int gameSpaceCounter = 0;

        /* Set the game pieces in the proper place.
        Spawns bottom left 5 squares, then top left, top right, then bottom right. */
        for (int pieceSet = 0; pieceSet < 4; pieceSet++)
        {
            // Each group is a five-dot pattern: four corners plus a centre, two units apart.
            for (int square = 0; square < 5; square++)
            {
                if (pieceSet == 0)
                {
                    adjustX = 0;
                    adjustY = 0;
                }
                else if (pieceSet == 1)
                {
                    adjustX = 8;
                    adjustY = 0;
                }
                else if (pieceSet == 2)
                {
                    adjustX = 0;
                    adjustY = -8;
                }
                else if (pieceSet == 3)
                {
                    adjustX = 8;
                    adjustY = -8;
                }

                Vector3 spawnPos;
                spawnPos.y = 0.5f;
                // These defaults are always replaced below, since square only runs 0 to 4; they
                // give spawnPos definite assignment.
                spawnPos.x = (square * 2);
                spawnPos.z = 0;

                if (square == 0 || square == 1)
                {
                    spawnPos.x = (square * 2);
                    spawnPos.z = 0;
                }

                if (square == 0)
                {
                    spawnPos.x = -6f + adjustX; spawnPos.z = 6f + adjustY;
                }

                if (square == 1)
                {
                    spawnPos.x = -2f + adjustX; spawnPos.z = 6f + adjustY;
                }

                if (square == 2)
                {
                    spawnPos.x = -4f + adjustX; spawnPos.z = 4f + adjustY;
                }

                if (square == 3)
                {
                    spawnPos.x = -6f + adjustX; spawnPos.z = 2f + adjustY;
                }

                if (square == 4)
                {
                    spawnPos.x = -2f + adjustX; spawnPos.z = 2f + adjustY;
                }

                // Example: index 17 is group 3, square 2, giving x = -4 + 8 = 4 and z = 4 - 8 =
                // -4.
                GameObject temp = Instantiate(gameSpacePrefab, spawnPos, Quaternion.identity) as GameObject;
                // Square objects are named by their index, e.g. "17".
                temp.name = gameSpaceCounter.ToString();
                gameSpaces[gameSpaceCounter] = temp;

                //Disable characters not on location.
                if (gameSpaceCounter < 5 || gameSpaceCounter > 14)
                {
                    // Only squares 5 to 14 keep an enabled BoxCollider; the starting squares of
                    // both sides stay disabled.
                    gameSpaces[gameSpaceCounter].GetComponent<BoxCollider>().enabled = false;
                }

                gameSpaceCounter++;
            }
        }
	}//end boardSetup()
}//end class
