/*
 * Runs a lobby challenge flow over Photon: OnGUI lists the other players as buttons, one player
 * picks a character and sends a ReceiveChallenge event to another, who answers with StartGame or
 * ChallengeDenied, and an unanswered challenge ends with ChallengeTimedOut after fifteen seconds.
 * Players announce themselves busy or free by RPC, and each client keeps the busy IDs in
 * disabledPlayers to refuse challenges to them. Popups, buttons and toggles are found by tag into
 * static fields in Start and are shown or hidden as the flow moves on. Handling StartGame stores
 * the pair and characters in singlePlayerInfo and leaves the room, and OnLeftRoom then loads the
 * Board scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class Multiplayer : Photon.MonoBehaviour
{
    public GetARoom room;
    public Chat chat;

    /// <summary>
    /// Created in Start and used to send the busy and not-busy RPCs.
    /// </summary>
    public PhotonView view;

    public Button challengeAccept;
    public Button challengeDeny;
    
    /// <summary>
    /// Static, so every instance shares these objects; Start fills each one by tag while it is
    /// still null.
    /// </summary>
    public static GameObject challengeMenu;
    public static GameObject ChallengeText;
    public static GameObject denyChallengeText;
    public static GameObject challengeSent;
    public static GameObject challengeTimedOut;
    public static GameObject goBack;
    public static GameObject characterSelection;
    public static GameObject characterSelectionP1;

    public Canvas canvas;
    public static GameObject pinkyCheckboxP2;
    public static GameObject blueyCheckboxP2;
    public static GameObject slimeyCheckboxP2;
    public static GameObject yetiCheckboxP2;

    /// <summary>
    /// True while this player is picking a character to challenge with or is handling a challenge;
    /// incoming ReceiveChallenge events are dropped while it is set, apart from the busy broadcast.
    /// </summary>
    public bool ActiveChallenge = false;

    public static GameObject p2YesButton;
    public static GameObject p2NoButton;
    public static GameObject challengeButton;
    public static GameObject busyPopup;
    public static GameObject internetConnectImage;

    /// <summary>
    /// Countdown in seconds that Update runs only while it is between 0 and 15, so -1 means idle
    /// and 20 parks it without sending a timeout.
    /// </summary>
    float IssueChallengeTimer = -1f;
    public bool firstPlayer = false;
    /// <summary>
    /// When true, OnGUI draws no player buttons.
    /// </summary>
    bool playerButtonsDisabled = false;
    /// <summary>
    /// Holds a boxed character index, sent as event content.
    /// </summary>
    public object selectedCharacter;
    public object enemySelectedCharacter;
    /// <summary>
    /// True while an incoming challenge prompt is open; DisableBusyPopup does nothing then.
    /// </summary>
    bool windowUp = false;

    /// <summary>
    /// Photon IDs of other players that announced themselves busy; the list holds boxed ints, and
    /// Contains compares them by value.
    /// </summary>
    public System.Collections.ArrayList disabledPlayers = new System.Collections.ArrayList();
    /// <summary>
    /// Both IDs use -1 for none and are reset together once StartGame is handled.
    /// </summary>
    public int challengedPlayerID = -1;
    public int challengerID = -1;

    private RaiseEventOptions raiseEventOptions;
    bool reliable = true;

    /// <summary>
    /// Event codes sent over the network as bytes, so every client must use the same values.
    /// </summary>
    enum eventList : byte
    {
        ReceiveChallenge = 0,
        StartGame = 1,
        ChallengeDenied = 2,
        ChallengeTimedOut = 3
    }

    void Awake ()
    {
	}

    // Use this for initialization
    void Start()
    {
        // Tag lookups only find active objects, so these popups must be active in the scene when
        // Start runs; they are hidden further down once found.
        if (internetConnectImage == null)
        {
            internetConnectImage = GameObject.FindGameObjectWithTag("internetConnectImage2");
        }
        else if (internetConnectImage != this)
        {
            Destroy(internetConnectImage);
        }
        internetConnectImage.SetActive(false);

        if (challengeButton == null)
        {
            challengeButton = GameObject.FindGameObjectWithTag("challengeButton");
        }
        else if (challengeButton != this)
        {
            Destroy(challengeButton);
        }

        if (p2NoButton == null)
        {
            p2NoButton = GameObject.FindGameObjectWithTag("ChallengeMenuNo");
        }
        else if(p2NoButton != this)
        {
            Destroy(p2NoButton);
        }

        if (p2YesButton == null)
        {
            p2YesButton = GameObject.FindGameObjectWithTag("ChallengeMenuYes");
        }
        else if (p2YesButton != this)
        {
            Destroy(p2YesButton);
        }

        if (characterSelection == null)
        {
            characterSelection = GameObject.FindGameObjectWithTag("characterSelection");
        }
        else if (characterSelection != this)
        {
            Destroy(characterSelection);
        }

        if (characterSelectionP1 == null)
        {
            characterSelectionP1 = GameObject.FindGameObjectWithTag("characterSelectionP1");
        }
        else if (characterSelectionP1 != this)
        {
            Destroy(characterSelectionP1);
        }

        if (ChallengeText == null)
        {
            ChallengeText = GameObject.FindGameObjectWithTag("ChallengeMenuText");
        }
        else if (ChallengeText != this)
        {
            Destroy(ChallengeText);
        }

        if (challengeMenu == null)
        {
            challengeMenu = GameObject.FindGameObjectWithTag("ChallengeMenu");
        }
        else if (challengeMenu != this)
        {
            Destroy(challengeMenu);
        }

        if (denyChallengeText == null)
        {
            denyChallengeText = GameObject.FindGameObjectWithTag("ChallengeDenyBox");
        }
        else if (denyChallengeText != this)
        {
            Destroy(denyChallengeText);
        }

        if (challengeSent == null)
        {
            challengeSent = GameObject.FindGameObjectWithTag("ChallengeSent");
        }
        else if (challengeSent != this)
        {
            Destroy(challengeSent);
        }

        if (challengeTimedOut == null)
        {
            challengeTimedOut = GameObject.FindGameObjectWithTag("ChallengeTimedOut");
        }
        else if (challengeTimedOut != this)
        {
            Destroy(challengeTimedOut);
        }

        if (goBack == null)
        {
            goBack = GameObject.FindGameObjectWithTag("GoBackButtonChallengeLobby");
        }
        else if (goBack != this)
        {
            Destroy(goBack);
        }

        if (busyPopup == null)
        {
            busyPopup = GameObject.FindGameObjectWithTag("BusyPopUp");
        }
        else if (busyPopup != this)
        {
            Destroy(busyPopup);
        }

        if (pinkyCheckboxP2 == null)
        {
            pinkyCheckboxP2 = GameObject.FindGameObjectWithTag("PinkyToggle");
        }
        else if (pinkyCheckboxP2 != this)
        {
            Destroy(pinkyCheckboxP2);
        }

        if (blueyCheckboxP2 == null)
        {
            blueyCheckboxP2 = GameObject.FindGameObjectWithTag("BlueyToggle");
        }
        else if (blueyCheckboxP2 != this)
        {
            Destroy(blueyCheckboxP2);
        }

        if (slimeyCheckboxP2 == null)
        {
            slimeyCheckboxP2 = GameObject.FindGameObjectWithTag("SlimeyToggle");
        }
        else if (slimeyCheckboxP2 != this)
        {
            Destroy(slimeyCheckboxP2);
        }

        if (yetiCheckboxP2 == null)
        {
            yetiCheckboxP2 = GameObject.FindGameObjectWithTag("YetiToggle");
        }
        else if (yetiCheckboxP2 != this)
        {
            Destroy(yetiCheckboxP2);
        }

        // The room, chat and PhotonView components are added at runtime; OnLeftRoom destroys the
        // room and chat components again.
        room = gameObject.AddComponent<GetARoom>();
        chat = gameObject.AddComponent<Chat>();
        // Setting a component's tag retags the whole GameObject this script sits on.
        chat.tag = "MultiplayerChat";
        view = gameObject.AddComponent<PhotonView>();

        characterSelectionP1.SetActive(false);
        characterSelection.SetActive(false);
        denyChallengeText.SetActive(false);
        challengeMenu.SetActive(false);
        challengeSent.SetActive(false);
        challengeTimedOut.SetActive(false);
        busyPopup.SetActive(false);
        goBack.SetActive(false);

        // OnEvent receives every custom Photon event and branches on its event code.
        PhotonNetwork.OnEventCall += OnEvent;
    }

    void OnDestroy()
    {
        // A lobby that is gone answers no more events.
        PhotonNetwork.OnEventCall -= OnEvent;
    }

    void OnJoinedRoom()
    {
        // Without a stored name the player is shown as Player plus their Photon ID, e.g. Player 3.
        if (singlePlayerInfo.playerName == string.Empty)
        {
            PhotonNetwork.player.name = "Player " + PhotonNetwork.player.ID;
        }
        else
        {
            PhotonNetwork.player.name = singlePlayerInfo.playerName;
        }

        // The back button appears only once a room has been joined.
        if (goBack != null)
        {
            goBack.SetActive(true);
        }
    }


    void OnGUI()
    {
        // Buttons sit in columns of eight, 55 pixels apart from y=150, and each new column starts
        // 205 pixels further right; the ninth player lands at (705, 150) and the tenth at (705,
        // 205).
        int firstColumn = 500;
        int row = 150;
        Rect buttonPosition = new Rect(firstColumn, row, 200, 50);

        int iterator = 0;
        // otherPlayers leaves out the local player, so nobody gets a button for themselves.
        foreach (PhotonPlayer player in PhotonNetwork.otherPlayers)
        {
            if (iterator == 8)
            {
                iterator = 0;
                firstColumn += 205;
            }
            buttonPosition.position = new Vector2(firstColumn, row + (iterator * 55));
            if(!playerButtonsDisabled)
                {
                    if (GUI.Button(buttonPosition, player.name))
                        {
                            // The local player is announced busy before the target is checked; if
                            // the target is busy, closing the popup through DisableBusyPopup
                            // announces the player free again.
                            BroadcastBusy();
                            if (disabledPlayers.Contains(player.ID))
                            {
                                DisableButtons();
                                busyPopup.SetActive(true);
                            }
                            else
                            {
                                // The target is stored now and checked again in IssueChallenge
                                // after the character is chosen, since it may have turned busy or
                                // left meanwhile.
                                challengedPlayerID = player.ID;
                                p1Select();
                            }
                        }
                }
            
            

            iterator++;
        }
    }

    public void BroadcastBusy()
    {
        // Each receiver adds this player's ID to its own disabledPlayers list.
        view.RPC("SetPlayerBusy", PhotonTargets.Others);
    }

    public void BroadcastNotBusy()
    {
        view.RPC("SetPlayerNotBusy", PhotonTargets.Others);
    }

    [PunRPC]
    public void SetPlayerBusy(PhotonMessageInfo info)
    {
        // The Contains check keeps each ID in the list at most once.
        if (!disabledPlayers.Contains(info.sender.ID))
        {
            disabledPlayers.Add(info.sender.ID);
        }
    }

    [PunRPC]
    public void SetPlayerNotBusy(PhotonMessageInfo info)
    {
        print("info: " + info.sender.ID);

        if (disabledPlayers.Contains(info.sender.ID))
        {
            disabledPlayers.Remove(info.sender.ID);
        }
    }

    public void DisableBusyPopup()
    {
        // Skipped while an incoming prompt is open, so that prompt keeps the player busy and the
        // buttons disabled; otherwise the player is freed, the countdown parked and the buttons
        // restored.
        if (!windowUp)
        {
            busyPopup.SetActive(false);
            BroadcastNotBusy();
            ActiveChallenge = false;
            IssueChallengeTimer = 20f;
            EnableButtons();
        }
    }

    public void p1Select()
    {
        // Incoming challenges are dropped while the character is chosen, and the challenge button
        // stays hidden until changeCharacterPlayer1 records a pick.
        ActiveChallenge = true;
        characterSelectionP1.SetActive(true);
        challengeButton.SetActive(false);
        DisableButtons();
    }

    public void p1SelectConfirm()
    {
        characterSelectionP1.SetActive(false);
        // Starts the fifteen-second countdown that Update turns into a ChallengeTimedOut event
        // unless a reply parks it first.
        IssueChallengeTimer = 15f;
        IssueChallenge();
    }

    public void shrinkGoBackButton(Button button)
    {
        string curTag = button.tag;
        // Shrinking by 10 pixels each way and 6 font points is exactly undone by
        // enlargeGoBackButton, e.g. 160x30 at size 20 becomes 150x20 at 14 and back; the Text
        // comes from the first object found with the button's tag.
        button.GetComponent<RectTransform>().sizeDelta = new Vector2(button.GetComponent<RectTransform>().sizeDelta.x - 10, button.GetComponent<RectTransform>().sizeDelta.y - 10);
        GameObject.FindGameObjectWithTag(curTag).GetComponent<Text>().fontSize = GameObject.FindGameObjectWithTag(curTag).GetComponent<Text>().fontSize - 6;
    }

    public void enlargeGoBackButton(Button button)
    {
        string curTag = button.tag;
        button.GetComponent<RectTransform>().sizeDelta = new Vector2(button.GetComponent<RectTransform>().sizeDelta.x + 10, button.GetComponent<RectTransform>().sizeDelta.y + 10);
        GameObject.FindGameObjectWithTag(curTag).GetComponent<Text>().fontSize = GameObject.FindGameObjectWithTag(curTag).GetComponent<Text>().fontSize + 6;
    }

    public void buttonHardResize(Button button)
    {
        string curTag = button.tag;
        // Sets fixed values, whatever earlier shrink or enlarge calls left behind.
        button.GetComponent<RectTransform>().sizeDelta = new Vector2(160, 30);
        GameObject.FindGameObjectWithTag(curTag).GetComponent<Text>().fontSize = 20;
    }

    public void IssueChallenge()
    {
        // The target must still be in the room and not marked busy; otherwise the busy popup is
        // shown and nothing is sent.
        if (PhotonPlayer.Find(challengedPlayerID) != null && !disabledPlayers.Contains(challengedPlayerID))
        {
            challengerID = PhotonNetwork.player.ID;
            raiseEventOptions = new RaiseEventOptions();
            // Only the challenged player receives ReceiveChallenge, carrying this player's
            // character index.
            raiseEventOptions.TargetActors = new int[] { challengedPlayerID };
            challengeSent.SetActive(true);
            // Marks this side as the challenger; ChallengeAccepted sets it false on the accepting
            // side.
            singlePlayerInfo.firstPlayer = true;
            selectedCharacter = singlePlayerInfo.prefabSelectionPlayer1;
            if (!disabledPlayers.Contains(challengedPlayerID) && PhotonPlayer.Find(challengedPlayerID) != null)
            {
                PhotonNetwork.RaiseEvent((byte)eventList.ReceiveChallenge, selectedCharacter, reliable, raiseEventOptions);
            }
        }
        else
        {
            // Stops the countdown started in p1SelectConfirm.
            IssueChallengeTimer = 20f;
            busyPopup.SetActive(true);
        }
    }

    public void OnEvent(byte eventID, object o, int senderID)
    {
        switch(eventID)
        {
            case (byte)eventList.ReceiveChallenge:
                // The challenged player announces busy even when a challenge is already active and
                // this one is dropped.
                BroadcastBusy();
                if (!ActiveChallenge)
                {
                    // The challenger's character is stored as player 1 before the prompt opens,
                    // because AskPlayerToAcceptChallenge reads it from there.
                    singlePlayerInfo.prefabSelectionPlayer1 = (int) o;
                    ActiveChallenge = true;
                    challengerID = senderID;
                    challengeTimedOut.SetActive(false);
                    AskPlayerToAcceptChallenge();
                }
                break;

            // ChallengeAccepted targets both the challenger and the accepting player, so both
            // clients run this case.
            case (byte)eventList.StartGame:
                IssueChallengeTimer = 20f;
                challengeSent.SetActive(false);
                ActiveChallenge = false;
                BroadcastNotBusy();
                DisableButtons();
                // Only the challenger needs the accepting player's character; the acceptor already
                // set prefabSelectionPlayer2 itself.
                if (PhotonNetwork.player.ID == challengerID)
                {
                    singlePlayerInfo.prefabSelectionPlayer2 = (int)o;
                }
                // The pair is built before challengerID is reset below: slot 0 holds the
                // challenger, slot 1 the sender, which is the accepting player.
                singlePlayerInfo.playerPair = new int[2];
                singlePlayerInfo.playerPair[1] = senderID;
                singlePlayerInfo.playerPair[0] = challengerID;
                challengerID = -1;
                challengedPlayerID = -1;
                // With joiningLobby false, OnLeftRoom loads the Board scene once LeaveRoom
                // completes.
                singlePlayerInfo.joiningLobby = false;
                PhotonNetwork.LeaveRoom();
                break;

            case (byte)eventList.ChallengeDenied:
                // Only the challenger receives this; the countdown is parked, and closing the deny
                // popup later frees the player.
                IssueChallengeTimer = 20f;
                challengeSent.SetActive(false);
                denyChallengeText.SetActive(true);
                break;

            case (byte)eventList.ChallengeTimedOut:
                // Update sends this event to both the challenger and the challenged player; the
                // challenger is the sender and only hides its waiting box, while the challenged
                // side closes its prompt.
                if (PhotonNetwork.player.ID == senderID)
                {
                    challengeSent.SetActive(false);
                }
                else
                {
                    windowUp = false;
                    characterSelection.SetActive(false);
                    challengeMenu.SetActive(false);
                }
                challengeTimedOut.SetActive(true);
                break;
        }
            
    }

    public void changeCharacterPlayer1(int x)
    {
        singlePlayerInfo.prefabSelectionPlayer1 = x;
        // The challenge button is shown again only once a character has been picked.
        challengeButton.SetActive(true);
    }

    public void changeCharacterPlayer2(int x)
    {
        singlePlayerInfo.prefabSelectionPlayer2 = x;
        // Yes and No are shown only after player 2 has picked a character.
        p2YesButton.SetActive(true);
        p2NoButton.SetActive(true);
    }
    
    public void DisableChallengeTimedOut()
    {
        // Closing the timeout popup frees this player for everyone and restores the buttons.
        challengeTimedOut.SetActive(false);
        BroadcastNotBusy();
        ActiveChallenge = false;
        EnableButtons();
    }

    public void DisableChallengeBox()
    {
        // Hides the prompt without changing the busy state or ActiveChallenge.
        challengeMenu.SetActive(false);
        characterSelection.SetActive(false);
    }
    
    public void DisableDenyPopup()
    {
        denyChallengeText.SetActive(false);
        BroadcastNotBusy();
        ActiveChallenge = false;
        IssueChallengeTimer = 20f;
        EnableButtons();
    }

    public void enableP2Checkboxes()
    {
        pinkyCheckboxP2.GetComponent<Toggle>().interactable = true;
        blueyCheckboxP2.GetComponent<Toggle>().interactable = true;
        slimeyCheckboxP2.GetComponent<Toggle>().interactable = true;
        yetiCheckboxP2.GetComponent<Toggle>().interactable = true;
    }

    public void AskPlayerToAcceptChallenge()
    {
        windowUp = true;
        // The challenger is looked up by the ID taken from the event sender.
        ChallengeText.GetComponentInChildren<Text>().text = PhotonPlayer.Find(challengerID).name + " has challenged you, do you accept?";
        challengeMenu.SetActive(true);
        // Yes and No stay hidden until changeCharacterPlayer2 records a pick.
        p2YesButton.SetActive(false);
        p2NoButton.SetActive(false);
        characterSelection.SetActive(true);
        // All four toggles are enabled, then the one matching the challenger's character is locked
        // and preset as player 2; 1 to 3 map to Pinky, Bluey and Slimey, and any other value, e.g.
        // 7, falls through to Yeti with 4.
        enableP2Checkboxes();
        enemySelectedCharacter = singlePlayerInfo.prefabSelectionPlayer1;
        if ((int)enemySelectedCharacter == 1)
        {
            singlePlayerInfo.prefabSelectionPlayer2 = 1;
            pinkyCheckboxP2.GetComponent<Toggle>().interactable = false;
        }
        else if((int)enemySelectedCharacter == 2)
        {
            singlePlayerInfo.prefabSelectionPlayer2 = 2;
            blueyCheckboxP2.GetComponent<Toggle>().interactable = false;
        }
        else if((int)enemySelectedCharacter == 3)
        {
            singlePlayerInfo.prefabSelectionPlayer2 = 3;
            slimeyCheckboxP2.GetComponent<Toggle>().interactable = false;
        }
        else
        {
            singlePlayerInfo.prefabSelectionPlayer2 = 4;
            yetiCheckboxP2.GetComponent<Toggle>().interactable = false;
        }

        DisableButtons();
    }

    public void ChallengeAccepted()
    {
        windowUp = false;
        selectedCharacter = singlePlayerInfo.prefabSelectionPlayer2;
        IssueChallengeTimer = 20f;
        singlePlayerInfo.firstPlayer = false;
        raiseEventOptions = new RaiseEventOptions();
        // The targets include this player too, so both sides handle StartGame in OnEvent;
        // playerPair lists the challenger first and the acceptor second, the order OnEvent also
        // uses.
        raiseEventOptions.TargetActors = new int[] { challengerID, PhotonNetwork.player.ID };
        singlePlayerInfo.playerPair = raiseEventOptions.TargetActors;
        PhotonNetwork.RaiseEvent((byte)eventList.StartGame, selectedCharacter, reliable, raiseEventOptions);
    }

    public void ChallengeDenied()
    {
        windowUp = false;
        ActiveChallenge = false;
        IssueChallengeTimer = 20f;
        EnableButtons();
        BroadcastNotBusy();
        raiseEventOptions = new RaiseEventOptions();
        // Only the challenger is told, with no content; this side has already freed itself above.
        raiseEventOptions.TargetActors = new int[] { challengerID };
        ChallengeText.GetComponentInChildren<Text>().text = string.Empty;
        PhotonNetwork.RaiseEvent((byte)eventList.ChallengeDenied, null, reliable, raiseEventOptions);
    }

    void OnLeftRoom()
    {
        // Player buttons stay hidden after leaving, and the room and chat components added in
        // Start are removed.
        playerButtonsDisabled = true;

        Destroy(room);
        Destroy(chat);
        // In this class only the StartGame case clears joiningLobby, so other departures do not
        // load the board.
        if (!singlePlayerInfo.joiningLobby)
        {
            PhotonNetwork.LoadLevel("Board");
        }
    }

    void Update()
    {
        // The flag is cleared every frame after being read, so each failure shows the image and
        // prints once.
        if (singlePlayerInfo.connectionFailed)
        {
            internetConnectImage.SetActive(true);
            print("failed to connect");
        }
        singlePlayerInfo.connectionFailed = false;
        // The countdown runs only between 0 and 15, skipping a timer parked at 20 or left at -1;
        // the display rounds to the nearest second, e.g. 14.6 shows 15 and 14.4 shows 14.
        if (IssueChallengeTimer >= 0 && IssueChallengeTimer <= 15f)
        {
            IssueChallengeTimer -= Time.deltaTime;
            challengeSent.GetComponentInChildren<Text>().text = "Your challenge has been sent. Waiting for a reply...\n" + (int)(IssueChallengeTimer + 0.5);
            // Once below zero the timer leaves the range, so the timeout event goes out once, to
            // this player and the challenged one, reusing the options object set in
            // IssueChallenge.
            if (IssueChallengeTimer < 0f)
            {
                raiseEventOptions.TargetActors = new int[] { PhotonNetwork.player.ID, challengedPlayerID };
                challengeSent.SetActive(false);
                PhotonNetwork.RaiseEvent((byte)eventList.ChallengeTimedOut, null, reliable, raiseEventOptions);
            }
        }
    }

    /// <summary>
    /// Hides the OnGUI player buttons and the back button together; EnableButtons restores both.
    /// </summary>
    void DisableButtons()
    {
        playerButtonsDisabled = true;
        if (goBack != null)
        {
            goBack.SetActive(false);
        }
    }

    void EnableButtons()
    {
        playerButtonsDisabled = false;
        if (goBack != null)
        {
            goBack.SetActive(true);
        }
    }
}
