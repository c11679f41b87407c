// The board: set-up, moving, evolving and winning, tie, forfeit and the in-game panel, played through the
// start's board scene, its commands and the scripts' own handlers.
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using SVGImporter;
using Xunit;

/// <summary>
/// Each test loads the board through Load, drives it with Do commands such as "click", "press",
/// "hover" and "slide", lets time pass with Engine.Run or Engine.Frame, and then reads Manager's
/// fields and the scene objects.
/// </summary>
public class BoardTests : SceneTest
{
    /// <summary>
    /// Indexed by a prefab selection minus one, so selection 1 gives "Pinky"; the expected art
    /// names are built from these.
    /// </summary>
    static readonly string[] Characters = { "Pinky", "Bluey", "Slimey", "Yeti" };

    // The computer thinks on its own thread: frames run until it has moved and its piece has arrived.
    internal static void WaitForComputer()
    {
        // Wall clock, not frames, bounds the wait, because the computer's answer comes from
        // another thread and needs real time, not simulated time.
        Stopwatch clock = Stopwatch.StartNew();
        // Stops once the turn is the player's again, once the game is over, or after 20 seconds,
        // whichever comes first.
        while (!Manager.turn() && !Manager.gameOver && clock.Elapsed.TotalSeconds < 20)
        {
            Engine.Frame();
            // Sleeping a millisecond gives the search thread time to run between frames.
            Thread.Sleep(1);
        }
        // A game that ended without the turn coming back fails here as well.
        Assert.True(Manager.turn(), "the computer did not move");
        // Lets the computer's piece finish walking to its square, as Move does for the player's.
        Engine.Run(0.6f);
    }

    // An online match as player 1 with the opponent (ID 2) in the match room.
    void LoadOnline()
    {
        // Clearing both flags before Load starts the board as an online match.
        singlePlayerInfo.singlePlayer = false;
        singlePlayerInfo.joiningLobby = false;
        Load(Scenes.Board);
        // A tenth of a second runs before the other side joins; one frame after the join, both
        // players must count as connected.
        Engine.Run(0.1f);
        PhotonOtherSide.Join("Bob");
        Engine.Frame();
        Assert.True(singlePlayerInfo.bothPlayersConnected);
    }

    /// <summary>
    /// Clicks the piece, then the square, then runs 0.6 s so the walk is over before the next
    /// check.
    /// </summary>
    void Move(string piece, int square)
    {
        Do("click " + piece, "click " + square);
        Engine.Run(0.6f);
    }

    /// <summary>
    /// Sends the opponent's move as coming from player ID 2, with the square as a string, e.g.
    /// ("Player218", "14"), then waits for the walk.
    /// </summary>
    void OpponentMove(string piece, int square)
    {
        PhotonOtherSide.Rpc(2, "NetworkMove", piece, square.ToString());
        Engine.Run(0.6f);
    }

    /// <summary>
    /// Counts by exact name, so spawned copies are asked for by their "(Clone)" names.
    /// </summary>
    static int Count(string name)
    {
        return Engine.Objects.Count(o => o.name == name);
    }

    /// <summary>
    /// True only when every piece of both players has its sphere collider on; a mix of on and off
    /// makes both this and PiecesOff false.
    /// </summary>
    static bool PiecesClickable()
    {
        return Manager.boardScript.player1Pieces.Concat(Manager.boardScript.player2Pieces).All(p => p.GetComponent<SphereCollider>().enabled);
    }

    static bool PiecesOff()
    {
        return Manager.boardScript.player1Pieces.Concat(Manager.boardScript.player2Pieces).All(p => !p.GetComponent<SphereCollider>().enabled);
    }

    static string TurnText()
    {
        return Find("Turn Text").GetComponent<Text>().text;
    }

    /// <summary>
    /// The name of the vector graphic the object draws, such as "Pinky Piece" or "Yeti Overlord".
    /// </summary>
    static string Art(GameObject go)
    {
        return go.GetComponent<SVGRenderer>().vectorGraphics.name;
    }

    [Fact]
    public void BoardSetUpPlacesSquaresPiecesOfTwoCharactersAndOverlords()
    {
        // the computer's first draw equals player 1's character, so it must draw again
        Random.InitState(7);
        // The int overload's upper bound is exclusive, so player 1 is 1, 2 or 3.
        int player1 = Random.Range(1, 4);
        singlePlayerInfo.prefabSelectionPlayer1 = player1;
        // Reseeding with the same value replays the draw above, so the scene's first pick for the
        // computer lands on player 1's character.
        Random.InitState(7);
        Load(Scenes.Board);

        int player2 = singlePlayerInfo.prefabSelectionPlayer2;
        Assert.NotEqual(player1, player2);
        // The five squares of one group; square i takes slot i % 5, moves 8 right in groups 1 and
        // 3, and 8 down in groups 2 and 3. Square 8: slot 3 gives (-6, 2), and group 1 adds 8 to
        // x, so (2, 0.5, 2).
        float[] x = { -6, -2, -4, -6, -2 }, z = { 6, 6, 4, 2, 2 };
        for (int i = 0; i < 20; i++)
        {
            GameObject square = Find(i.ToString());
            Assert.Equal("Empty Space", square.tag);
            Assert.Equal(new Vector3(x[i % 5] + (i / 5 % 2) * 8, 0.5f, z[i % 5] - (i / 10) * 8), square.transform.position);
            // Only the ten middle squares, 5 to 14, start empty and so take clicks.
            Assert.Equal(i >= 5 && i < 15, square.GetComponent<BoxCollider>().enabled);
        }
        for (int i = 0; i < 5; i++)
        {
            // Pieces are named by their starting square: player 1's by 0 to 4, player 2's by 15 to
            // 19, and they keep the name after moving.
            GameObject mine = Find("Player1" + i), theirs = Find("Player2" + (15 + i));
            Assert.Equal(Find(i.ToString()).transform.position, mine.transform.position);
            Assert.Equal(Find((15 + i).ToString()).transform.position, theirs.transform.position);
            Assert.Equal(Characters[player1 - 1] + " Piece", Art(mine));
            Assert.Equal(Characters[player2 - 1] + " Piece", Art(theirs));
            Assert.Equal("Player 2 Piece", theirs.tag);
            // Player 2's pieces carry only player 2's click handler.
            Assert.Null(theirs.GetComponent<player1PieceClicked>());
            Assert.NotNull(theirs.GetComponent<player2PieceClicked>());
        }
        Assert.Equal(Characters[player1 - 1] + " Overlord", Art(Manager.overlordP1));
        Assert.Equal(Characters[player2 - 1] + " Overlord", Art(Manager.overlordP2));
        Assert.True(Manager.overlordP1.activeSelf && Manager.overlordP2.activeSelf);
        Assert.False(Manager.overlordEvolvedP1.activeSelf || Manager.overlordEvolvedP2.activeSelf);
        Assert.True(Find("Camera P1").activeSelf);
        Assert.Equal("Your turn", TurnText());

        // a manager kept from an earlier board gives way to the new board's
        Load(Scenes.Board);
        // Only one object tagged as the manager survives, and it is the static instance.
        Assert.Single(Engine.Objects, o => o.tag == "Game Manager");
        Assert.Same(GameManager.instance, Manager);
    }

    [Fact]
    public void Player2SeesTheBoardFromTheOtherSide()
    {
        singlePlayerInfo.singlePlayer = false;
        // Not going first makes the local player player 2, seen through the other camera.
        singlePlayerInfo.firstPlayer = false;
        Load(Scenes.Board);

        Assert.True(Find("Camera P2").activeSelf);
        Assert.False(Find("Camera P1").activeSelf);
        // Compared to two decimal places, since rotations come back as floats.
        Assert.Equal(180f, Find("Background").transform.eulerAngles.y, 2);
        Assert.Equal(37f, Find("Player215").transform.eulerAngles.x, 2);
        Assert.Equal(new Vector3(-7.21f, 4.26f, -0.4f), Manager.overlordP1.transform.position);
        Assert.Equal("Opponent's turn", TurnText());
    }

    [Fact]
    public void SelectingShowsGlowAndFreeNeighboursThenAMovePassesTheTurn()
    {
        Load(Scenes.Board);

        Do("click Player14");
        Assert.Equal(1, Count("Glow(Clone)"));
        // square 4's neighbours 1, 2, 3 (own) and 15 (the computer's) are taken: 8 and 11 are free
        Vector3[] shown = Engine.Objects.Where(o => o.name == "Player 1 Translucent Piece(Clone)").Select(o => o.transform.position).ToArray();
        // Previews sit at height 0.2 and squares at 0.5: (2, 2) is square 8 and (-2, -2) is square
        // 11.
        Assert.Equal(new[] { new Vector3(2, 0.2f, 2), new Vector3(-2, 0.2f, -2) }, shown);
        // A second click on the selected piece deselects it and clears the glow and the previews.
        Do("click Player14");
        Assert.Equal(0, Count("Glow(Clone)") + Count("Player 1 Translucent Piece(Clone)"));
        Do("click Player13", "click Player14");
        // Selecting another piece moves the single glow there, to square 4 at (-2, 2).
        Assert.Equal(new Vector3(-2, 0.2f, 2), Engine.Objects.Single(o => o.name == "Glow(Clone)").transform.position);

        Do("click 8");    // the computer may answer in this very frame: its thread starts at once
        // redPos holds player 1's squares.
        Assert.Contains(8, Manager.redPos);
        // An occupied square stops taking clicks.
        Assert.False(Find("8").GetComponent<BoxCollider>().enabled);
        Assert.True(Find("Walking Noise").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0, Count("Glow(Clone)") + Count("Player 1 Translucent Piece(Clone)"));
        Engine.Run(0.6f);
        Assert.Equal(new Vector3(2, 0.5f, 2), Find("Player14").transform.position);
        WaitForComputer();
        Assert.Equal("Your turn", TurnText());
    }

    [Fact]
    public void MoveToOccupiedOrDistantSquareIsRefused()
    {
        Load(Scenes.Board);

        // Clicks on an occupied square, on an own piece's square and on an opponent's piece all
        // leave the selection in place.
        Do("click Player14", "click 15", "click 1", "click Player215");
        Assert.Equal(1, Count("Glow(Clone)"));
        // Square 12 is not next to 4, so this click drops the selection without moving.
        Do("click 12");
        Engine.Run(0.6f);
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Manager.redPos);
        Assert.Equal(new Vector3(-2, 0.5f, 2), Find("Player14").transform.position);
        Assert.Equal(0, Count("Glow(Clone)"));
        Assert.True(Manager.turn());
    }

    [Fact]
    public void LeavingTheHomeGroupEvolvesTheOverlordAndAWinEndsTheGame()
    {
        LoadOnline();
        // The opponent shuttles Player218 between 13 and 14 to hand the turn back, while player 1
        // walks its pieces out of 0 to 4, with Player12 and Player10 passing through 4 on the way.
        Move("Player14", 8);
        OpponentMove("Player218", 14);
        Move("Player13", 10);
        OpponentMove("Player215", 18);
        Move("Player11", 5);
        OpponentMove("Player218", 13);
        Move("Player12", 4);
        OpponentMove("Player218", 14);
        Move("Player12", 11);
        OpponentMove("Player218", 13);
        Move("Player10", 3);
        OpponentMove("Player218", 14);
        Move("Player10", 4);
        OpponentMove("Player218", 13);
        // Player10 still stands on 4, so player 1 still has a piece at home and has not evolved.
        Assert.True(Manager.overlordP1.activeSelf);
        Assert.False(Manager.powerUpSound.isPlaying);
        Assert.Equal("Your turn", TurnText());

        // Moving from 4 to 15 leaves no piece of player 1 in its starting group, which sets
        // player1Flag and swaps in the evolved overlord.
        Move("Player10", 15);
        Assert.Equal(new[] { 5, 8, 10, 11, 15 }, Manager.redPos.OrderBy(i => i));
        Assert.True(Manager.player1Flag);
        Assert.False(Manager.overlordP1.activeSelf);
        Assert.True(Manager.overlordEvolvedP1.activeSelf);
        Assert.True(Manager.powerUpSound.isPlaying);
        Assert.Equal("Opponent's turn", TurnText());

        // back home: 1, 3 and 4 are a combination of the starting group, which now counts
        OpponentMove("Player218", 14);
        Move("Player11", 1);
        OpponentMove("Player218", 13);
        Move("Player14", 4);
        Assert.False(Manager.gameOver);
        OpponentMove("Player218", 14);
        // With the move from 10 to 3, player 1 holds 1, 3 and 4 at home, after 1 and 4 alone did
        // not end the game.
        Move("Player13", 3);
        Assert.True(Manager.gameOver);
        Assert.True(Find("Win Message").activeSelf);
        // The message has slid down into view.
        Assert.True(Find("Win Message").GetComponent<RectTransform>().anchoredPosition.y < 800);
        Assert.True(Manager.VictorySound.isPlaying);
        Assert.False(Manager.DefeatSound.isPlaying);
        Assert.True(PiecesOff());
        Assert.False(Manager.tieButton.activeSelf || Manager.forfeitButton.activeSelf || Manager.optionsButton.activeSelf);
        Assert.Equal("Game over", TurnText());
    }

    [Fact]
    public void AWinInTheOwnStartingGroupCountsOnlyOnceEvolved()
    {
        LoadOnline();
        // Player 1's 0, 1, 2 is no win while player1Flag stays false.
        Move("Player14", 8);              // player 1 keeps 0, 1, 2
        OpponentMove("Player218", 14);    // player 2 keeps 15, 16, 17
        Assert.False(Manager.gameOver);

        Do("press Player 2 Flag");        // player 2 counts as evolved
        Assert.True(Manager.player2Flag);
        Move("Player13", 10);
        // Player 2's 15, 16, 17 now counts as a win, found after player 1's move and shown as a
        // loss.
        Assert.True(Manager.gameOver);
        Assert.True(Find("Lose Message").activeSelf);
        Assert.False(Find("Win Message").activeSelf);
        Assert.True(Manager.DefeatSound.isPlaying);
    }

    [Fact]
    public void FlagButtonsFlipTheEvolutionFlagsAndTheirColours()
    {
        Load(Scenes.Board);
        Renderer flag1 = Find("Player 1 Flag").GetComponent<Renderer>(), flag2 = Find("Player 2 Flag").GetComponent<Renderer>();

        // Each press flips its flag; set flags turn yellow, and cleared ones go back to red for
        // player 1 and blue for player 2.
        Do("press Player 1 Flag", "press Player 2 Flag");
        Assert.True(Manager.player1Flag && Manager.player2Flag);
        Assert.Equal(Color.yellow, flag1.material.color);
        Assert.Equal(Color.yellow, flag2.material.color);
        Do("press Player 1 Flag", "press Player 2 Flag");
        Assert.False(Manager.player1Flag || Manager.player2Flag);
        Assert.Equal(Color.red, flag1.material.color);
        Assert.Equal(Color.blue, flag2.material.color);
    }

    [Fact]
    public void TieOfferBeforeTurn40IsDeclined()
    {
        Load(Scenes.Board);

        // No tie is accepted before turn 40: the refusal shows at once and the button is gone for
        // this turn.
        Do("press Tie Button");
        Assert.True(Find("Tie Declined Message").activeSelf);
        Assert.False(Manager.tieButton.activeSelf);
        // The refusal hides itself within about two seconds.
        Engine.Run(2.1f);
        Assert.False(Find("Tie Declined Message").activeSelf);
        Assert.False(Manager.gameOver || Manager.tieGame);

        Move("Player14", 8);
        // The button is back once the player has moved.
        Assert.True(Manager.tieButton.activeSelf);
        WaitForComputer();
        Do("press Tie Button");
        Assert.True(Find("Tie Declined Message").activeSelf);
        Assert.False(Find("Tie Message").activeSelf);
        Assert.False(Manager.gameOver);
    }

    [Fact]
    public void ForfeitAsksFirstAndCancellingAfterATieOfferLeavesPiecesClickable()
    {
        Load(Scenes.Board);
        Canvas confirm = Find("Forfeit Panel").GetComponent<Canvas>();

        // Asking to forfeit shows the confirmation panel and switches every piece off, while a tie
        // has already been offered this turn.
        Do("press Tie Button", "press Forfeit Button");
        Assert.True(confirm.enabled);
        Assert.True(PiecesOff());
        Assert.False(Manager.forfeitButton.activeSelf || Manager.optionsButton.activeSelf);
        // Declining hides the panel, logs no exception, and brings back the pieces and the forfeit
        // and options buttons.
        Do("press Forfeit No Button");
        Assert.False(confirm.enabled);
        Assert.DoesNotContain(Log, line => line.Contains("Exception"));
        Assert.True(PiecesClickable());
        Assert.True(Manager.forfeitButton.activeSelf && Manager.optionsButton.activeSelf);
        Assert.False(Manager.tieButton.activeSelf);    // offered this turn already
        Do("click Player14");
        Assert.Equal(1, Count("Glow(Clone)"));

        // Confirming ends the game as a loss for the local player.
        Do("press Forfeit Button", "press Forfeit Yes Button");
        Engine.Run(0.5f);
        Assert.True(Manager.gameOver);
        Assert.True(Find("Lose Message").activeSelf);
        Assert.True(Find("Lose Message").GetComponent<RectTransform>().anchoredPosition.y < 800);
        Assert.True(Manager.DefeatSound.isPlaying);
        Assert.True(PiecesOff());
        Assert.False(Manager.forfeitButton.activeSelf || Manager.optionsButton.activeSelf);
        Assert.Equal("Game over", TurnText());
    }

    [Fact]
    public void PanelOptionsHoverMuteHowToPlayAndBackToTheMenu()
    {
        Load(Scenes.Board);
        RectTransform tie = Find("Tie Button").GetComponent<RectTransform>();
        Text tieLabel = Find("Tie Button Text").GetComponent<Text>();
        AudioSource music = Find("Game Manager").GetComponent<AudioSource>();
        Text muteLabel = Find("Mute Button Text").GetComponent<Text>();

        // Hovering grows the button from 300 by 100 to 400 by 133 and its label from 30 to 35
        // points; "hover none" undoes both.
        Do("hover Tie Button");
        Assert.Equal(new Vector2(400, 133), tie.sizeDelta);
        Assert.Equal(35, tieLabel.fontSize);
        Do("hover none");
        Assert.Equal(new Vector2(300, 100), tie.sizeDelta);
        Assert.Equal(30, tieLabel.fontSize);

        Do("press Board Options Button");
        Assert.True(Find("Options Panel").GetComponent<Canvas>().enabled);
        Assert.False(Find("Board Panel").GetComponent<Canvas>().enabled);
        Assert.True(PiecesOff());
        Do("press Mute Button");
        Assert.True(music.mute);
        Assert.Equal("Un-Mute", muteLabel.text);
        // Moving the music slider ends the mute, relabels the button and sets the volume.
        Do("slide Music Slider 0.5");
        Assert.False(music.mute);
        Assert.Equal("Mute", muteLabel.text);
        Assert.Equal(0.5f, music.volume);
        // The how-to-play button toggles its image.
        Do("press How To Play Button");
        Assert.True(Find("How To Play Image").activeSelf);
        Do("press How To Play Button");
        Assert.False(Find("How To Play Image").activeSelf);
        Do("press Close Options Button");
        Assert.False(Find("Options Panel").GetComponent<Canvas>().enabled);
        Assert.True(Find("Board Panel").GetComponent<Canvas>().enabled);
        Assert.True(PiecesClickable());

        // Going to the menu leaves no "Game Manager" object behind.
        Do("press Board Options Button", "press Main Menu Button");
        Assert.Equal(Scenes.Menu, Engine.SceneName);
        Assert.Null(Engine.Find("Game Manager"));
    }

    [Fact]
    public void EffectsSettingsReachPiecesOverlordsAndSteps()
    {
        // Set before Load, the stored effects volume reaches the walking noise.
        soundOptions.effectValue = 0.3f;
        Load(Scenes.Board);
        AudioSource steps = Find("Walking Noise").GetComponent<AudioSource>();
        Assert.Equal(0.3f, steps.volume);

        Do("press Board Options Button", "slide Options Effect Slider 0.4");
        // The effects slider sets every piece's and both overlords' audio volume.
        Assert.All(Manager.player1.Pieces.Concat(Manager.player2.Pieces), p => Assert.Equal(0.4f, p.GetComponent<AudioSource>().volume));
        Assert.Equal(0.4f, Manager.overlordP1.GetComponent<AudioSource>().volume);
        Assert.Equal(0.4f, Manager.overlordP2.GetComponent<AudioSource>().volume);
        // The switch mutes effects and stores 0 as their volume; sliding again unmutes them and
        // shows "Effects On".
        Do("click Effects Switch");
        Assert.True(steps.mute);
        Assert.Equal(0f, soundOptions.effectValue);
        Do("slide Options Effect Slider 0.6");
        Assert.False(steps.mute);
        Assert.True(Find("Effects On").activeSelf);
    }
}
