using System.Collections.Generic;
using UnityEngine;

//The computer opponent (player 2): a Monte Carlo tree search over the rules as GameManager holds them.
//This is the hardest level; EasyAI and MediumAI run the same search with less effort.
//MCTS runs on GameManager's worker thread, so the search touches no GameObject.
public class AIScript : MonoBehaviour
{
	GameManager manager;
	int[][] neighboringSpaces;
	int[][] winCombinations;

	//Effort: playouts per move, and moves per playout before it counts as a draw
	protected virtual int Playouts { get { return 3000; } }
	protected virtual int PlayoutDepth { get { return 60; } }

	//A position of the search
	class State
	{
		public int[] board = new int[20];	//0 free, 1 a piece of player 1, 2 a piece of player 2
		public bool player1Flag;
		public bool player2Flag;
		public bool player1Turn;
		public int winner;					//0 none yet, else the player who won

		public State Copy()
		{
			State s = (State)MemberwiseClone();
			s.board = (int[])board.Clone();
			return s;
		}
	}

	//A node of the search tree
	class Node
	{
		public Node parent;
		public int move;					//from * 20 + to, the move that led here
		public int mover;					//the player who made it
		public List<int> untried;			//moves from here not in the tree yet
		public List<Node> children = new List<Node>();
		public double score;				//playout results for the mover (win 1, draw 0.5)
		public int visits;
	}

	//The GameManager of the same GameObject (PlayerController adds this during GameManager's Awake)
	protected void Awake()
	{
		manager = GetComponent<GameManager>();
	}

	//Returns player 2's move as {from, to} board indexes. start, end and turnCount (the last move and
	//the number of moves so far) are not needed: the position is read from GameManager.
	public int[] MCTS(int start, int end, int turnCount)
	{
		//the tables do not change once GameManager's Awake has set them
		neighboringSpaces = manager.neighboringSpaces;
		winCombinations = manager.winCombinations;

		//copy the position so that the search does not depend on GameManager's state changing underneath it
		State root = new State();
		for (int i = 0; i < 5; i++)
		{
			root.board[manager.redPos[i]] = 1;
			root.board[manager.bluPos[i]] = 2;
		}
		root.player1Flag = manager.player1Flag;
		root.player2Flag = manager.player2Flag;
		root.player1Turn = false;
		System.Random random = new System.Random();

		List<int> moves = Moves(root, 2);
		if (moves.Count == 0)
		{
			return new int[] { -1, -1 };	//no move: matches no piece, so GameManager plays nothing
		}

		//an immediate win is taken
		foreach (int m in moves)
		{
			State s = root.Copy();
			Play(s, m);
			if (s.winner == 2)
			{
				return new int[] { m / 20, m % 20 };
			}
		}

		Node top = new Node();
		top.mover = 1;
		top.untried = moves;
		for (int i = 0; i < Playouts; i++)
		{
			State s = root.Copy();
			Node node = top;

			//selection: down the tree while every move of the node is in it
			while (node.untried.Count == 0 && node.children.Count > 0)
			{
				node = Select(node);
				Play(s, node.move);
			}

			//expansion: one untried move, unless the game is over here
			if (node.untried.Count > 0)
			{
				int k = random.Next(node.untried.Count);
				Node child = new Node();
				child.parent = node;
				child.move = node.untried[k];
				child.mover = s.player1Turn ? 1 : 2;
				node.untried.RemoveAt(k);
				Play(s, child.move);
				child.untried = s.winner == 0 ? Moves(s, s.player1Turn ? 1 : 2) : new List<int>();
				node.children.Add(child);
				node = child;
			}

			//playout: random moves until someone wins or the depth runs out (a draw)
			for (int depth = 0; s.winner == 0 && depth < PlayoutDepth; depth++)
			{
				List<int> next = Moves(s, s.player1Turn ? 1 : 2);
				if (next.Count == 0)
				{
					break;
				}
				Play(s, next[random.Next(next.Count)]);
			}
			double result = s.winner == 2 ? 1 : s.winner == 1 ? 0 : 0.5;

			//backpropagation
			for (; node != null; node = node.parent)
			{
				node.visits++;
				node.score += node.mover == 2 ? result : 1 - result;
			}
		}

		//the most visited move
		Node best = top.children[0];
		foreach (Node child in top.children)
		{
			if (child.visits > best.visits)
			{
				best = child;
			}
		}
		return new int[] { best.move / 20, best.move % 20 };
	}

	//The child with the best upper confidence bound (UCT)
	Node Select(Node node)
	{
		Node best = null;
		double bestValue = double.MinValue;
		double logVisits = System.Math.Log(node.visits);
		foreach (Node child in node.children)
		{
			double value = child.score / child.visits + System.Math.Sqrt(2 * logVisits / child.visits);
			if (value > bestValue)
			{
				bestValue = value;
				best = child;
			}
		}
		return best;
	}

	//Every move of the player: a piece steps to a free neighbouring space
	List<int> Moves(State s, int player)
	{
		List<int> moves = new List<int>();
		for (int from = 0; from < 20; from++)
		{
			if (s.board[from] == player)
			{
				foreach (int to in neighboringSpaces[from])
				{
					if (s.board[to] == 0)
					{
						moves.Add(from * 20 + to);
					}
				}
			}
		}
		return moves;
	}

	//Plays a move as GameManager's endTurn does: move, checkFlags, checkForWinner, changeTurns
	void Play(State s, int move)
	{
		int player = s.board[move / 20];
		s.board[move / 20] = 0;
		s.board[move % 20] = player;

		//a side evolves once none of its pieces is left in its starting group, and stays evolved
		if (!s.player1Flag)
		{
			s.player1Flag = s.board[0] != 1 && s.board[1] != 1 && s.board[2] != 1 && s.board[3] != 1 && s.board[4] != 1;
		}
		if (!s.player2Flag)
		{
			s.player2Flag = s.board[15] != 2 && s.board[16] != 2 && s.board[17] != 2 && s.board[18] != 2 && s.board[19] != 2;
		}

		//player 1 is checked first, and a win of player 2 found after it overrides it, as in checkForWinner;
		//a three in a side's own starting group counts only once it has evolved
		for (int i = 0; i < winCombinations.Length; i++)
		{
			if (Three(s, i, 1) && (i >= 8 || s.player1Flag))
			{
				s.winner = 1;
			}
		}
		for (int i = 0; i < winCombinations.Length; i++)
		{
			if (Three(s, i, 2) && (i <= 23 || s.player2Flag))
			{
				s.winner = 2;
			}
		}

		//the other side moves next, unless it has no move
		int other = player == 1 ? 2 : 1;
		s.player1Turn = Moves(s, other).Count > 0 ? other == 1 : player == 1;
	}

	//Whether the player holds all three spaces of the win combination
	bool Three(State s, int combination, int player)
	{
		int[] c = winCombinations[combination];
		return s.board[c[0]] == player && s.board[c[1]] == player && s.board[c[2]] == player;
	}
}
