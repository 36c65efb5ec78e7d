using System.Collections.Generic;
using UnityEngine;
using Actions;

namespace PuzzleSystem
{
	/// <summary>
	/// The sliding picture: the picture of story_pics/&lt;group&gt;/&lt;number&gt; is cut into a square grid of
	/// pieces with one cell left empty, shuffled by legal slides so that it can always be solved. A click on a
	/// piece next to the empty cell slides it there; the solved picture completes the level.
	/// </summary>
	public static class SlidersGame
	{
		private const float CENTER_X = 960f;
		private const float CENTER_Y = 555f;
		private const float PIECE_Z = -10f;
		private const float SLIDE_TIME = 0.15f;
		/// <summary>Random slides per cell when shuffling.</summary>
		private const int SHUFFLE_MOVES = 40;

		private static int s_side;
		/// <summary>Which piece sits in each cell (row by row from the top left); -1 is the empty cell.</summary>
		private static int[] s_cells;
		private static List<Sprite> s_pieces = new List<Sprite>();
		private static Vector2 s_pieceSize;
		private static bool s_sliding;
		private static bool s_solved;

		public static void GenerateSliders(string prefix, int number, int pieces)
		{
			Texture2D[] pictures = Resources.LoadAll<Texture2D>("story_pics/" + prefix + "/" + number);
			Texture2D picture = pictures[0];
			s_side = (int)System.Math.Round(System.Math.Sqrt(pieces + 1));
			s_cells = new int[s_side * s_side];
			for (int i = 0; i < s_cells.Length; i++) s_cells[i] = i;
			s_cells[s_cells.Length - 1] = -1;
			s_pieces = new List<Sprite>();
			s_sliding = false;
			s_solved = false;

			for (int i = 0; i < s_cells.Length - 1; i++)
			{
				Sprite piece = Sprite.Create("slider_" + i, Shader.Find("vexillum/Sprites/Normal"), picture);
				piece.colsCount = s_side;
				piece.rowsCount = s_side;
				piece.framesCount = s_side * s_side;
				piece.frame = i;
				piece.transform.parent = Scene.CurrentScene.transform;
				piece.HotSpotToCenter();
				piece.onMouseClick += PieceClick;
				s_pieces.Add(piece);
			}
			s_pieceSize = s_pieces.Count > 0 ? s_pieces[0].size : Vector2.zero;

			Shuffle();
			for (int cell = 0; cell < s_cells.Length; cell++)
			{
				if (s_cells[cell] >= 0) s_pieces[s_cells[cell]].transform.localPosition = CellPosition(cell);
			}
		}

		/// <summary>Random legal slides from the solved picture, never ending solved.</summary>
		private static void Shuffle()
		{
			int gap = s_cells.Length - 1;
			int previous = -1;
			for (int move = 0; move < SHUFFLE_MOVES * s_cells.Length || IsSolved(); move++)
			{
				List<int> neighbours = Neighbours(gap);
				neighbours.Remove(previous);
				int from = neighbours[Random.Range(0, neighbours.Count)];
				s_cells[gap] = s_cells[from];
				s_cells[from] = -1;
				previous = gap;
				gap = from;
			}
		}

		private static List<int> Neighbours(int cell)
		{
			List<int> result = new List<int>();
			int row = cell / s_side, col = cell % s_side;
			if (row > 0) result.Add(cell - s_side);
			if (row < s_side - 1) result.Add(cell + s_side);
			if (col > 0) result.Add(cell - 1);
			if (col < s_side - 1) result.Add(cell + 1);
			return result;
		}

		private static bool IsSolved()
		{
			for (int i = 0; i < s_cells.Length - 1; i++)
			{
				if (s_cells[i] != i) return false;
			}
			return true;
		}

		private static Vector3 CellPosition(int cell)
		{
			int row = cell / s_side, col = cell % s_side;
			return new Vector3(
				CENTER_X + (col - (s_side - 1) / 2f) * s_pieceSize.x,
				CENTER_Y - (row - (s_side - 1) / 2f) * s_pieceSize.y,
				PIECE_Z);
		}

		private static void PieceClick(MouseResponder responder)
		{
			if (s_sliding || s_solved) return;
			int piece = s_pieces.IndexOf(responder as Sprite);
			int cell = System.Array.IndexOf(s_cells, piece);
			int gap = System.Array.IndexOf(s_cells, -1);
			if (!Neighbours(cell).Contains(gap)) return;

			AudioSystem.PlaySound("common/open_note");
			s_cells[gap] = piece;
			s_cells[cell] = -1;
			s_sliding = true;
			responder.RunAction(Sequence.Create(
				LocalMoveTo.Create(SLIDE_TIME, CellPosition(gap)),
				CallFunc.Create(() =>
				{
					s_sliding = false;
					if (IsSolved()) Complete();
				})));
		}

		/// <summary>Like the in-game panel's skip, but scored in full: progress and score are kept, then the story.</summary>
		private static void Complete()
		{
			s_solved = true;
			LevelController.currentScore = LevelController.GetThreeStarsScore(int.Parse(Profiles.current.lastLevel), LevelController.LevelMode.None);
			GameState.Set("level_" + Profiles.current.lastLevel + "_completed");
			LevelController.SaveMaxCompleteLevel();
			LevelController.SaveLevelScoreForStars();
			App.LoadLevel("scene_story");
		}
	}
}
