// The computer opponent (EasyAI, MediumAI, AIScript) on the Board scene as the start builds it, and the
// rules of its search. The search is unseeded (System.Random), so the game tests check that the answer is legal
// and the turn comes back; the rule tests use positions where the rules force the move.
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComputerTests : SceneTest
{
    // Frames until the turn is the player's again, within ten seconds of wall clock (the search runs on a thread).
    static void RunUntilPlayersTurn(GameManager gm)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!gm.turn() && clock.Elapsed.TotalSeconds < 10)
        {
            Engine.Frame();
        }
        Assert.True(gm.turn(), "the computer did not answer within 10 s");
    }

    // The one piece of player 2 that moved went to a free neighbouring square; its piece landed there.
    void AssertOneLegalComputerMove(GameManager gm, int[] blueBefore, int[] redBefore)
    {
        int[] from = blueBefore.Except(gm.bluPos).ToArray();
        int[] to = gm.bluPos.Except(blueBefore).ToArray();
        Assert.Single(from);
        Assert.Single(to);
        Assert.Contains(to[0], gm.neighboringSpaces[from[0]]);
        Assert.DoesNotContain(to[0], redBefore);
        Engine.Run(1);    // the piece walks there in half a second
        Vector3 square = Find(to[0].ToString()).transform.position;
        Assert.Contains(gm.player2.Pieces, p => p.transform.position == square);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void ComputerAnswersWithALegalMoveAndHandsTheTurnBack(int level)
    {
        singlePlayerInfo.aILevel = level;
        Load(Scenes.Board);
        GameManager gm = Manager;
        Text turnText = Find("Turn Text").GetComponent<Text>();
        Assert.Equal("Your turn", turnText.text);
        int[] blue = (int[])gm.bluPos.Clone();

        Do("click Player14", "click 8");

        // the search may finish before the frame that started it checks for it, so the answer is awaited
        // rather than looked for on a particular frame
        Assert.Equal(new[] { 0, 1, 2, 3, 8 }, gm.redPos.OrderBy(i => i));
        RunUntilPlayersTurn(gm);
        Assert.Equal("Your turn", turnText.text);
        AssertOneLegalComputerMove(gm, blue, gm.redPos);
    }

    [Fact]
    public void ComputerOpensWhenThePlayerDoesNotGoFirst()
    {
        singlePlayerInfo.PlayerGoFirst = false;
        Load(Scenes.Board);
        GameManager gm = Manager;
        int[] red = (int[])gm.redPos.Clone();
        int[] blue = { 15, 16, 17, 18, 19 };

        RunUntilPlayersTurn(gm);

        Assert.Equal("Your turn", Find("Turn Text").GetComponent<Text>().text);
        Assert.Equal(red, gm.redPos);
        AssertOneLegalComputerMove(gm, blue, red);
    }

    // Player 2 holds 6, 7 (a pair in the top right group) and 16, 18 (a pair in its own starting group); 11 -> 15
    // makes the home three 15-16-18 and 16 -> 9 makes 6-7-9. Player 1 is nowhere near a three.
    static int[] Search(GameManager gm, int[] red, int[] blue, bool evolved)
    {
        gm.redPos = red;
        gm.bluPos = blue;
        gm.player2Flag = evolved;
        return gm.GetComponent<AIScript>().MCTS(-1, -1, 0);
    }

    [Fact]
    public void HardestLevelTakesTheWinButAHomeThreeOnlyOnceEvolved()
    {
        singlePlayerInfo.aILevel = 3;
        Load(Scenes.Board);
        GameManager gm = Manager;
        Assert.IsType<AIScript>(gm.GetComponent<AIScript>());
        int[] blue = { 6, 7, 11, 16, 18 };

        // not evolved: the home three (tried first) is no win; the only win is 16 -> 9
        Assert.Equal(new[] { 16, 9 }, Search(gm, new[] { 0, 2, 4, 12, 14 }, blue, false));
        // with 9 taken the home three is the only win, and it is one once player 2 has evolved
        Assert.Equal(new[] { 11, 15 }, Search(gm, new[] { 0, 2, 4, 12, 9 }, blue, true));
    }
}
