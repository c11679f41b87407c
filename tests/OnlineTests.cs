// Online play (the lobby, challenges, the match and the chat) through the start's scenes, with
// PhotonOtherSide playing Bob, the other player. The local player is Alice; Bob is the room's player 2.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The other player's joins, events, RPCs, leaving and failures are scripted through
/// PhotonOtherSide, and what the local side sends is read back from PhotonOtherSide.Sent as strings
/// such as "event 0 (2) to [2]" or "rpc Name(args) to Others". In these tests event 0 is a
/// challenge carrying a character, 1 an acceptance carrying one, 2 a denial and 3 a timeout.
/// </summary>
public class OnlineTests : SceneTest
{
    // The lobby as the program reaches it: the name typed in the main menu, then Go To Lobby.
    void EnterLobby()
    {
        // The menu is loaded only when another scene is current, so a second visit after Go Back
        // reuses the menu scene already running.
        if (Engine.SceneName != Scenes.Menu)
        {
            Load(Scenes.Menu);
        }
        // The waits let the menus finish sliding, and the name is typed before Go To Lobby because
        // an empty name is refused.
        Do("wait 1.5", "press Multiplayer Button", "wait 1.5", "type Name Input Field Alice", "press Go To Lobby Button");
        Engine.Run(0.1f);    // connected and in the lobby's room
        Assert.Equal(Scenes.Lobby, Engine.SceneName);
    }

    // Bob comes into the lobby and Alice challenges him with Bluey (2).
    void Challenge()
    {
        PhotonOtherSide.Join("Bob");
        // Clicking the other player's listed name opens the challenger's character selection;
        // Bluey is sent as 2.
        Do("gui Bob", "toggle P1 Bluey Toggle", "press Send Challenge Button");
    }

    // Bob accepts Alice's challenge with Slimey (3); both go to the board, where Bob joins the match room.
    void StartMatch(bool bobJoins = true)
    {
        EnterLobby();
        Challenge();
        // Player 2 raises event 1, accepting with character 3.
        PhotonOtherSide.RaiseEvent(2, 1, 3);
        Engine.Run(0.1f);
        Assert.Equal(Scenes.Board, Engine.SceneName);
        // With bobJoins false, a test sees the match room before the other player arrives, as
        // MatchWaitsForBothPlayersAndMovesGoByCheckedRpc needs.
        if (bobJoins)
        {
            Assert.NotNull(PhotonOtherSide.Join("Bob"));
            Engine.Frame();
        }
    }

    /// <summary>
    /// Uses activeInHierarchy, unlike the menu tests' canvas check, so an object counts as hidden
    /// when any parent is inactive.
    /// </summary>
    static bool Shown(string name)
    {
        return Find(name).activeInHierarchy;
    }

    void Chat(string line)
    {
        // Types the line into the on-screen GUI field and sends it with Return.
        Do("type gui " + line, "key return");
    }

    [Fact]
    public void LobbyListsOtherPlayersAsButtonsAndBusyOnesGiveThePopup()
    {
        EnterLobby();
        // The lobby is one shared room, and the local player's Photon name comes from the menu's
        // name field.
        Assert.Equal("ChallengeLobby", PhotonNetwork.room.name);
        Assert.Equal("Alice", PhotonNetwork.player.name);

        PhotonOtherSide.Join("Bob");
        Engine.Frame();
        // Each other player in the room appears as a GUI line carrying their name.
        Assert.Contains("Bob", Engine.GuiLines);

        PhotonOtherSide.Rpc(2, "SetPlayerBusy");
        Do("gui Bob");
        Assert.True(Shown("Busy Popup"));
        // Clicking a busy player shows the popup and also marks the local player busy to the
        // others instead of opening the character selection.
        Assert.Contains("rpc SetPlayerBusy() to Others", PhotonOtherSide.Sent);
        Engine.Frame();
        // The busy player drops out of the list on the next frame.
        Assert.DoesNotContain("Bob", Engine.GuiLines);
        Assert.False(Shown("Player 1 Character Selection"));

        Do("press Busy OK Button");
        Assert.False(Shown("Busy Popup"));
        // OK closes the popup, announces the local player as no longer busy, and lists the other
        // player again.
        Assert.Contains("rpc SetPlayerNotBusy() to Others", PhotonOtherSide.Sent);
        Engine.Frame();
        Assert.Contains("Bob", Engine.GuiLines);
    }

    [Fact]
    public void SecondLobbyVisitHasOneLobbyThatChallengesWithTheNewPick()
    {
        EnterLobby();
        PhotonOtherSide.Join("Bob");
        Do("press Go Back Button");
        Engine.Run(0.1f);
        Assert.Equal(Scenes.Menu, Engine.SceneName);
        // Leaving the lobby takes its player list with it.
        Assert.DoesNotContain("Bob", Engine.GuiLines);

        EnterLobby();
        PhotonOtherSide.Join("Bob");
        Engine.Frame();
        // Assert.Single proves the list holds the other player's name exactly once, so only one
        // lobby is drawing it.
        Assert.Single(Engine.GuiLines, "Bob");
        Do("gui Bob", "toggle P1 Slimey Toggle", "press Send Challenge Button");
        // The new pick, Slimey, goes out as 3 in event 0 to player 2 only.
        Assert.Contains("event 0 (3) to [2]", PhotonOtherSide.Sent);

        // Bob accepts with Yeti: only this visit's lobby answers
        PhotonOtherSide.RaiseEvent(2, 1, 4);
        Engine.Run(0.1f);
        Assert.Equal(Scenes.Board, Engine.SceneName);
        // The challenger's pair is [1, 2], and the acceptor's Yeti is stored as 4 in the second
        // slot; the log holds no exception or room error.
        Assert.Equal(new[] { 1, 2 }, singlePlayerInfo.playerPair);
        Assert.Equal(4, singlePlayerInfo.prefabSelectionPlayer2);
        Assert.DoesNotContain(Log, l => l.Contains("Exception") || l.Contains("in a room"));
    }

    [Fact]
    public void BusyPopupClosesAfterAnIncomingChallengeTimedOut()
    {
        EnterLobby();
        PhotonOtherSide.Join("Bob");
        PhotonOtherSide.Join("Carol");
        // An incoming challenge with 1, then its timeout event 3, opens the timed-out dialog,
        // which OK closes before a third player turns busy.
        PhotonOtherSide.RaiseEvent(2, 0, 1);
        PhotonOtherSide.RaiseEvent(2, 3, null);
        Do("press Timed Out OK Button");
        PhotonOtherSide.Rpc(3, "SetPlayerBusy");
        Do("gui Carol", "press Busy OK Button");
        // OK on the busy popup leaves the lobby usable, with its Go Back button shown.
        Assert.False(Shown("Busy Popup"));
        Assert.True(Shown("Go Back Button"));
    }

    [Fact]
    public void ChosenPlayerTurningBusyDuringThePickGivesThePopupAndNoCountdown()
    {
        EnterLobby();
        PhotonOtherSide.Join("Bob");
        Do("gui Bob");
        // The busy notice arrives after the selection is already open.
        PhotonOtherSide.Rpc(2, "SetPlayerBusy");
        Do("toggle P1 Slimey Toggle", "press Send Challenge Button");
        // Sixteen seconds runs past the 15-second challenge countdown, yet the busy popup stays
        // and no event of any kind was sent.
        Engine.Run(16);
        Assert.True(Shown("Busy Popup"));
        Assert.DoesNotContain(PhotonOtherSide.Sent, s => s.StartsWith("event"));
        Assert.DoesNotContain(Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void NamelessPlayerIsCalledByItsNumber()
    {
        // Loading the lobby directly leaves the name empty, and the player is named after its
        // number.
        Load(Scenes.Lobby);
        Engine.Run(0.1f);
        Assert.True(PhotonNetwork.inRoom);
        Assert.Equal("Player 1", PhotonNetwork.player.name);
    }

    [Fact]
    public void ChallengeCarriesTheCharacterAndTimesOutAfter15SecondsOrIsDenied()
    {
        EnterLobby();
        Challenge();
        // The challenge carries Bluey as 2 and is sent to player 2 alone.
        Assert.Contains("event 0 (2) to [2]", PhotonOtherSide.Sent);
        Assert.True(Shown("Challenge Sent"));

        // The timeout falls between 14.5 and 15.5 seconds; it swaps Challenge Sent for Challenge
        // Timed Out and sends event 3 with no data.
        Engine.Run(14.5f);
        Assert.True(Shown("Challenge Sent"));
        Assert.False(Shown("Challenge Timed Out"));
        Engine.Run(1);
        Assert.False(Shown("Challenge Sent"));
        Assert.True(Shown("Challenge Timed Out"));
        Assert.Contains("event 3 (null) to [2]", PhotonOtherSide.Sent);

        Do("press Timed Out OK Button", "gui Bob", "toggle P1 Pinky Toggle", "press Send Challenge Button");
        Assert.Contains("event 0 (1) to [2]", PhotonOtherSide.Sent);
        // A denial (event 2) on the next challenge, sent with Pinky as 1, shows Challenge Denied
        // in place of Challenge Sent.
        PhotonOtherSide.RaiseEvent(2, 2, null);
        Engine.Frame();
        Assert.False(Shown("Challenge Sent"));
        Assert.True(Shown("Challenge Denied"));

        // the denial ends the countdown: no timeout follows, no error
        Engine.Run(15);
        Assert.False(Shown("Challenge Timed Out"));
        // Exactly one timeout was ever sent: the first challenge's.
        Assert.Equal(1, PhotonOtherSide.Sent.Count(s => s.StartsWith("event 3")));
        Assert.DoesNotContain(Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void AcceptedChallengeTakesTheChallengerToTheMatchRoomWithThePair()
    {
        StartMatch(bobJoins: false);

        // As challenger the local player is first in the pair and moves first, its pick 2 in slot
        // 1 and the acceptor's 3 in slot 2; the room is named Match 1-2 from the pair.
        Assert.Equal(new[] { 1, 2 }, singlePlayerInfo.playerPair);
        Assert.True(singlePlayerInfo.firstPlayer);
        Assert.Equal(2, singlePlayerInfo.prefabSelectionPlayer1);
        Assert.Equal(3, singlePlayerInfo.prefabSelectionPlayer2);
        Assert.Equal("Match 1-2", PhotonNetwork.room.name);
        Assert.Equal("Your turn", Find("Turn Text").GetComponent<Text>().text);
    }

    [Fact]
    public void ReceivedChallengeIsAcceptedWithAnotherCharacter()
    {
        EnterLobby();
        PhotonOtherSide.Join("Bob");
        PhotonOtherSide.RaiseEvent(2, 0, 2);    // Bob challenges with Bluey
        Engine.Frame();
        // The accept button stays hidden until a character is picked, and the toggle for the
        // challenger's character 2 cannot be chosen.
        Assert.Equal("Bob has challenged you, do you accept?", Find("Challenge Text").GetComponent<Text>().text);
        Assert.True(Shown("Challenge Menu"));
        Assert.False(Shown("Accept Challenge Button"));
        Assert.False(Find("P2 Bluey Toggle").GetComponent<Toggle>().interactable);

        Do("toggle P2 Slimey Toggle", "press Accept Challenge Button");
        // Accepting sends event 1 with the local pick 3 back to the challenger.
        Assert.Contains("event 1 (3) to [2]", PhotonOtherSide.Sent);
        Engine.Run(0.1f);

        Assert.Equal(Scenes.Board, Engine.SceneName);
        // Here the pair is reversed to [2, 1] and the match opens on the opponent's turn, while
        // slot 1 still holds the challenger's 2; the prefab slots follow the pair's order rather
        // than which player is local.
        Assert.Equal(new[] { 2, 1 }, singlePlayerInfo.playerPair);
        Assert.False(singlePlayerInfo.firstPlayer);
        Assert.Equal(2, singlePlayerInfo.prefabSelectionPlayer1);
        Assert.Equal(3, singlePlayerInfo.prefabSelectionPlayer2);
        Assert.Equal("Match 2-1", PhotonNetwork.room.name);
        Assert.Equal("Opponent's turn", Find("Turn Text").GetComponent<Text>().text);
    }

    [Fact]
    public void ReceivedChallengeCanBeDenied()
    {
        EnterLobby();
        PhotonOtherSide.Join("Bob");
        PhotonOtherSide.RaiseEvent(2, 0, 2);
        Do("toggle P2 Pinky Toggle", "press Deny Challenge Button");

        // Denying sends event 2 with no data, hides the challenge menu and clears its text; the
        // local player stays in the lobby with the challenger listed.
        Assert.Contains("event 2 (null) to [2]", PhotonOtherSide.Sent);
        Assert.False(Shown("Challenge Menu"));
        Assert.Equal("", Find("Challenge Text").GetComponent<Text>().text);
        Engine.Frame();
        Assert.Equal(Scenes.Lobby, Engine.SceneName);
        Assert.Contains("Bob", Engine.GuiLines);
    }

    [Fact]
    public void MatchWaitsForBothPlayersAndMovesGoByCheckedRpc()
    {
        StartMatch(bobJoins: false);
        GameManager gm = Manager;
        Do("click Player14", "click 8");
        // Before the second player is in the room a move click changes nothing and sends no
        // NetworkMove.
        Assert.DoesNotContain(8, gm.redPos);
        Assert.DoesNotContain(PhotonOtherSide.Sent, s => s.Contains("NetworkMove"));

        PhotonOtherSide.Join("Bob");
        Do("click Player14", "click 8");
        // Once both are in, a move goes out as an RPC to All, is applied locally, and passes the
        // turn.
        Assert.Contains("rpc NetworkMove(Player14, 8) to All", PhotonOtherSide.Sent);
        Assert.Contains(8, gm.redPos);
        Assert.False(gm.turn());
        Text turnText = Find("Turn Text").GetComponent<Text>();
        Assert.Equal("Opponent's turn", turnText.text);

        // Bob's moves: not to a neighbour, then with Alice's piece; both are ignored
        int[] blue = (int[])gm.bluPos.Clone();
        PhotonOtherSide.Rpc(2, "NetworkMove", "Player215", "14");
        PhotonOtherSide.Rpc(2, "NetworkMove", "Player10", "5");
        Engine.Frame();
        // The comparison is with the copy taken before these moves, so any in-place change to
        // bluPos would show.
        Assert.Equal(blue, gm.bluPos);
        Assert.DoesNotContain(5, gm.redPos);
        Assert.False(gm.turn());

        PhotonOtherSide.Rpc(2, "NetworkMove", "Player218", "14");
        // A legal move by the other player's own piece is applied, returns the turn, and after a
        // second the piece stands on cell 14's position.
        Engine.Run(1);
        Assert.Contains(14, gm.bluPos);
        Assert.True(gm.turn());
        Assert.Equal("Your turn", turnText.text);
        Assert.Equal(Find("14").transform.position, Find("Player218").transform.position);
    }

    [Fact]
    public void TieOffersAreDeclinedAndAcceptedByRpc()
    {
        StartMatch();
        GameManager gm = Manager;
        Do("press Tie Button");
        // Offering a tie asks the other side by RPC and shows the waiting image.
        Assert.Contains("rpc showTieDialogue() to Others", PhotonOtherSide.Sent);
        Assert.True(Shown("Tie Waiting Image"));

        PhotonOtherSide.Rpc(2, "DeclineNetworkedTie");
        Engine.Frame();
        Assert.False(Shown("Tie Waiting Image"));
        // A declined offer swaps the waiting image for the declined message and leaves the game
        // running.
        Assert.True(Shown("Tie Declined Message"));
        Assert.False(gm.gameOver);

        PhotonOtherSide.Rpc(2, "showTieDialogue");
        Engine.Frame();
        Assert.True(Shown("Networked Tie Dialogue"));
        Do("press Decline Tie Button");
        // Declining an incoming offer answers by RPC and closes the dialog, and the game goes on.
        Assert.Contains("rpc DeclineNetworkedTie() to Others", PhotonOtherSide.Sent);
        Assert.False(Shown("Networked Tie Dialogue"));
        Assert.False(gm.gameOver);

        PhotonOtherSide.Rpc(2, "showTieDialogue");
        Do("press Accept Tie Button");
        Assert.Contains("rpc AcceptNetworkedTie() to Others", PhotonOtherSide.Sent);
        // Accepting ends the game on the local side as soon as the RPC is sent.
        Assert.True(gm.gameOver);
        Assert.True(Shown("Tie Message"));
    }

    [Fact]
    public void ForfeitReachesTheOtherSideAndEndsTheGame()
    {
        StartMatch();
        Do("press Forfeit Button", "press Forfeit Yes Button");
        // Confirming the forfeit tells the other side by RPC, shows the loss, hides the forfeit
        // button and sets the turn text to Game over.
        Assert.Contains("rpc networkForfeit() to Others", PhotonOtherSide.Sent);
        Assert.True(Shown("Lose Message"));
        Assert.False(Shown("Win Message"));
        Assert.False(Shown("Forfeit Button"));
        Assert.Equal("Game over", Find("Turn Text").GetComponent<Text>().text);

        // the other player then goes back to the lobby: no dialogue opens over the end screen
        PhotonOtherSide.Leave(2);
        Engine.Frame();
        // After the game is over, the other player leaving opens no dialog.
        Assert.False(Shown("Opponent Left Message"));
    }

    [Fact]
    public void OpponentsForfeitWinsTheMatch()
    {
        StartMatch();
        PhotonOtherSide.Rpc(2, "networkForfeit");
        Engine.Frame();
        // The other side's forfeit RPC gives the local player the win and ends the game.
        Assert.True(Shown("Win Message"));
        Assert.False(Shown("Lose Message"));
        Assert.Equal("Game over", Find("Turn Text").GetComponent<Text>().text);
    }

    [Fact]
    public void OpponentLeavingShowsTheDialogueThatLeadsBackToTheLobby()
    {
        StartMatch();
        PhotonOtherSide.Leave(2);
        Engine.Frame();
        Assert.True(Shown("Opponent Left Message"));
        // A departure shows its dialog and clears bothPlayersConnected.
        Assert.False(singlePlayerInfo.bothPlayersConnected);

        Do("press Opponent Left Button");
        Engine.Run(0.1f);
        Assert.Equal(Scenes.Lobby, Engine.SceneName);
        // The dialog's button returns to the shared lobby room.
        Assert.Equal("ChallengeLobby", PhotonNetwork.room.name);
        // the lobby is back as on the first visit, its popups hidden
        foreach (string popup in new[] { "Challenge Sent", "Challenge Menu", "Busy Popup", "Lobby Connection Lost" })
        {
            Assert.False(Shown(popup), popup + " is shown");
        }
    }

    [Fact]
    public void LobbyThatCannotConnectShowsTheConnectionImage()
    {
        // The failure is set before the lobby loads, so the connection never completes; EnterLobby
        // still reaches the lobby scene.
        PhotonOtherSide.Fail();
        EnterLobby();
        Assert.False(PhotonNetwork.inRoom);
        Assert.True(Shown("Lobby Connection Lost"));
        Assert.False(Shown("Challenge Sent"));

        Do("press Lobby Connection Lost Button");
        // The button returns to the menu within the frame that Do runs.
        Assert.Equal(Scenes.Menu, Engine.SceneName);
    }

    [Fact]
    public void LostConnectionInTheMatchShowsTheImageThenTheMenu()
    {
        StartMatch();
        // A failure in the middle of the match shows the match's own connection-lost image, whose
        // button leads to the menu.
        PhotonOtherSide.Fail();
        Engine.Frame();
        Assert.True(Shown("Connection Lost Message"));

        Do("press Connection Lost Button");
        Assert.Equal(Scenes.Menu, Engine.SceneName);
    }

    [Fact]
    public void ChatShowsLinesSentAndReceivedInTheLobbyAndTheMatch()
    {
        EnterLobby();
        Chat("hi");
        // A chat line is sent to All as an RPC prefixed with the sender's name.
        Assert.Contains("rpc ReceiveChat(Alice: hi) to All", PhotonOtherSide.Sent);
        PhotonOtherSide.Join("Bob");
        PhotonOtherSide.Rpc(2, "ReceiveChat", "Bob: hello");
        Engine.Frame();
        Assert.Contains("Alice: hi", Engine.GuiLines);
        Assert.Contains("Bob: hello", Engine.GuiLines);

        Do("gui Bob", "toggle P1 Bluey Toggle", "press Send Challenge Button");
        PhotonOtherSide.RaiseEvent(2, 1, 3);
        Engine.Run(0.1f);
        // The other player joins the match room before the chat there.
        PhotonOtherSide.Join("Bob");
        Chat("gg");
        PhotonOtherSide.Rpc(2, "ReceiveChat", "Bob: good luck");
        Engine.Frame();
        Assert.Equal(Scenes.Board, Engine.SceneName);
        Assert.Contains("Alice: gg", Engine.GuiLines);
        Assert.Contains("Bob: good luck", Engine.GuiLines);
        // The match chat starts without the lobby's lines.
        Assert.DoesNotContain("Alice: hi", Engine.GuiLines);
    }
}
