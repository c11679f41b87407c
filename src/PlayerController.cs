/*
 * Adds one AI component when the object wakes, chosen by singlePlayerInfo.aILevel (1 EasyAI, 2
 * MediumAI, any other value AIScript), and forwards move requests to that component's MCTS.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public GameObject[] Pieces;
    private EasyAI easyScript;
    private MediumAI mediumScript;
    private AIScript script;

    void Awake()
    {
        if (singlePlayerInfo.aILevel == 1)
        {
            easyScript = gameObject.AddComponent<EasyAI>();
        }
        else if (singlePlayerInfo.aILevel == 2)
        {
            mediumScript = gameObject.AddComponent<MediumAI>();
        }
        else
        {
            script = gameObject.AddComponent<AIScript>();
        }
    }

    /// <summary>
    /// Repeats the level test from Awake, so aILevel must keep its Awake value, since only the
    /// matching component field is set.
    /// </summary>
    public int[] determineAIMove(int start, int end, int turnCount)
    {
        print("Calling AI");
        if (singlePlayerInfo.aILevel == 1)
        {
            return easyScript.MCTS(start, end, turnCount);
        }
        else if (singlePlayerInfo.aILevel == 2)
        {
            return mediumScript.MCTS(start, end, turnCount);
        }
        else
        {
            return script.MCTS(start, end, turnCount);
        }
    }
}
