using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Actions;

/// <summary>
/// The memory game. Each layer (a digit of the level's "layers") holds that many pairs of face-down cards,
/// the higher layers drawn over the lower ones. A click turns a card over; two cards of the same picture
/// stay open and count as a pair, two different ones turn back. All pairs found wins the level; in the
/// timed mode the level timer running out loses it, as in the pairs levels.
/// </summary>
public static class MemoryGenerator
{
	public class Cell
	{
		public int layer;
		public bool isOpened;
		/// <summary>Name of the picture; the two cards of a pair share it.</summary>
		public string pairID;
		public Sprite backImage;
		private readonly Sprite m_faceImage;

		public Cell(Sprite faceImage)
		{
			m_faceImage = faceImage;
		}

		/// <summary>Shows the picture or the back.</summary>
		public void Turn(bool faceUp)
		{
			if (faceUp)
			{
				m_faceImage.Show();
				backImage.Hide();
			}
			else
			{
				m_faceImage.Hide();
				backImage.Show();
			}
		}
	}

	public class Statistics
	{
		public int hintsUsed;
	}

	private const int COLUMNS = 6;
	private const float CARD_SPACING = 170f;
	private const float LAYER_OFFSET = 20f;
	private const float LAYER_Z = -300f;
	private const float TURN_BACK_TIME = 0.7f;
	private const int POINTS_FOR_PAIR = 5;
	private const int NO_HINT_BONUS = 500;
	private const int POINTS_PER_SECOND_LEFT = 50;

	public static List<Cell> gameCells = new List<Cell>();
	public static Timer levelTimer = null;
	public static Statistics stats = new Statistics();

	private static Cell s_firstOpen;
	private static bool s_turningBack;
	private static int s_pairsTotal;
	private static int s_pairsFound;
	private static bool s_won;

	public static void GenerateMemories(List<int> layers)
	{
		gameCells = new List<Cell>();
		stats = new Statistics();
		s_firstOpen = null;
		s_turningBack = false;
		s_pairsFound = 0;
		s_won = false;
		s_pairsTotal = layers.Sum();

		// The total is read back as the pairs levels do, so a win adds to the saved total.
		if (GameState.Has("score_total")) int.TryParse(GameState.Get("score_total", 0).ToString(), out LevelController.totalScore);
		else LevelController.totalScore = 0;
		if (GameState.Has("hints_count")) int.TryParse(GameState.Get("hints_count", 0).ToString(), out LevelController.hintsCount);
		LevelController.currentScore = 0;

		levelTimer = Scene.CurrentScene.gameObject.AddComponent<Timer>();
		if (Profiles.current.options.gameType > 0) levelTimer.Init(LevelController.memoryAttributes.baseTime, LoseLevel, true);
		else levelTimer.Init();

		Texture2D back = Resources.Load<Texture2D>("memory/back");
		List<Texture2D> pictures = Resources.LoadAll<Texture2D>("memory/pictures").ToList();
		int picture = 0;
		for (int layer = 0; layer < layers.Count; layer++)
		{
			List<Texture2D> faces = new List<Texture2D>();
			for (int pair = 0; pair < layers[layer]; pair++, picture++)
			{
				Texture2D face = pictures[picture % pictures.Count];
				faces.Add(face);
				faces.Add(face);
			}
			// The cards of a layer are dealt in random order.
			for (int i = faces.Count - 1; i > 0; i--)
			{
				int j = Random.Range(0, i + 1);
				Texture2D t = faces[i];
				faces[i] = faces[j];
				faces[j] = t;
			}
			for (int i = 0; i < faces.Count; i++) gameCells.Add(CreateCell(layer, i, faces.Count, faces[i], back));
		}

		IngamePanel.Show();
		if (IngamePanel.instance != null)
		{
			IngamePanel.instance.ShowHideIngamePanelComponents();
			IngamePanel.instance.ChangeFrameTextureBonusLevel();
			IngamePanel.instance.textCurrentScore = 0;
			IngamePanel.instance.textHintsCount = LevelController.hintsCount;
			IngamePanel.instance.textPairsLeft = s_pairsTotal;
		}
	}

	private static Cell CreateCell(int layer, int index, int count, Texture2D face, Texture2D back)
	{
		int columns = System.Math.Min(COLUMNS, count);
		int rows = (count + columns - 1) / columns;
		Vector3 position = new Vector3(
			UI.middle.x + (index % columns - (columns - 1) / 2f) * CARD_SPACING + layer * LAYER_OFFSET,
			UI.middle.y - (index / columns - (rows - 1) / 2f) * CARD_SPACING + layer * LAYER_OFFSET,
			LAYER_Z - layer * 10f);

		Sprite faceImage = Sprite.Create("memory_face_" + face.name, Shader.Find("vexillum/Sprites/Normal"), face);
		Cell cell = new Cell(faceImage) { layer = layer, pairID = face.name };
		cell.backImage = Sprite.Create("memory_" + layer + "_" + index, Shader.Find("vexillum/Sprites/Normal"), back);
		foreach (Sprite sprite in new[] { faceImage, cell.backImage })
		{
			sprite.transform.parent = Scene.CurrentScene.transform;
			sprite.HotSpotToCenter();
			sprite.transform.localPosition = position;
		}
		faceImage.transform.localPosition = position + new Vector3(0, 0, 1);
		faceImage.ignoreMouse = true;
		faceImage.Hide();
		cell.backImage.onMouseClick += (responder) => Open(cell);
		return cell;
	}

	private static void Open(Cell cell)
	{
		if (s_turningBack || cell.isOpened || s_won) return;
		AudioSystem.PlaySound("common/open_note");
		cell.isOpened = true;
		cell.Turn(true);
		if (s_firstOpen == null)
		{
			s_firstOpen = cell;
			return;
		}

		Cell first = s_firstOpen;
		s_firstOpen = null;
		if (first.pairID == cell.pairID)
		{
			s_pairsFound++;
			LevelController.currentScore += POINTS_FOR_PAIR;
			LevelController.totalScore += POINTS_FOR_PAIR;
			if (IngamePanel.instance != null)
			{
				IngamePanel.instance.textPairsLeft = s_pairsTotal - s_pairsFound;
				IngamePanel.instance.textCurrentScore = LevelController.currentScore;
			}
			if (s_pairsFound == s_pairsTotal) WinLevel();
			return;
		}

		s_turningBack = true;
		Scene.CurrentScene.AddTimer(TURN_BACK_TIME, (timer) =>
		{
			first.isOpened = false;
			cell.isOpened = false;
			first.Turn(false);
			cell.Turn(false);
			s_turningBack = false;
		});
	}

	/// <summary>Refreshes the time left text.</summary>
	public static void Update()
	{
		if (levelTimer != null && IngamePanel.instance != null)
		{
			IngamePanel.instance.textTimeLeft = string.Format("{0}:{1:00}", (int)levelTimer.timeToFire / 60, (int)levelTimer.timeToFire % 60);
		}
	}

	/// <summary>Scores the level as the pairs levels do, saves the progress and goes to the end of level.</summary>
	private static void WinLevel()
	{
		s_won = true;
		LevelController.lastTime = (int)levelTimer.timeToFire;
		if (stats.hintsUsed == 0) LevelController.currentScore += NO_HINT_BONUS;
		if (Profiles.current.options.gameType > 0)
		{
			LevelController.currentScore += LevelController.lastTime * POINTS_PER_SECOND_LEFT;
			LevelController.totalScore += LevelController.lastTime * POINTS_PER_SECOND_LEFT;
		}
		else
		{
			LevelController.currentScore += LevelController.GetThreeStarsScore(int.Parse(Profiles.current.lastLevel), LevelController.LevelMode.None);
		}
		Object.Destroy(levelTimer);

		LevelController.SaveMaxCompleteLevel();
		// Sand watches used in this level are saved before the reward is added to the saved count.
		if (GameState.Has("sand_watch_count")) GameState.Set("sand_watch_count", LevelController.sandWatchCount);
		IngamePanel.instance.GetCorrectCountOfSW();
		LevelController.SaveLevelScoreForStars();
		GameState.Set("score_total", LevelController.totalScore);
		GameState.Set("hints_count", LevelController.hintsCount);
		GameState.Set("level_" + Profiles.current.lastLevel + "_completed");
		GameState.Set("stats_hintsused", stats.hintsUsed);
		GameState.Set("stats_levelscore", LevelController.currentScore);
		GameState.Set("stats_leveltime", LevelController.memoryAttributes.baseTime - LevelController.lastTime);
		GameState.Set("stats_totalcombos", 0);
		GameState.Set("stats_longestcombo", 0);
		GameState.Set("stats_comboscore", 0);

		Scene.CurrentScene.StartCoroutine(IngamePanel.instance.LevelCompletePanelShow());
		Scene.CurrentScene.StartCoroutine(GoToEndLevel());
	}

	private static IEnumerator GoToEndLevel()
	{
		yield return new WaitForSeconds(3);
		App.LoadLevel("scene_endlevel");
	}

	private static void LoseLevel(Timer timer)
	{
		MessageDialog.DoShow("message_dialog", Localization.GetString("time_over", "common"), (dialog) =>
		{
			LevelController.RestartCurrentLevel(LevelController.memoryAttributes.bonusLevelIndex);
		}, 14f);
	}
}
