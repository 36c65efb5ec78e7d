/*
 * Builds and runs hidden-object matching levels. Each Generate method first calls InitValues,
 * which loads saved totals, resets counters and stats and starts the level timer. It then draws
 * textures from Resources without replacement and places several same-named pieces per chosen
 * texture, usually among decoys. Click handlers share selectedSprite, activeSprites and the shake
 * coroutine list. Enough same-named picks complete a match, which scores through AddPoints, flies
 * the pieces off and calls WinLevel once pairsFound reaches pairsTotal. Crystals feed the hint
 * count, bombs scatter scene objects, leaves snap to free slots, and WinLevel writes results to
 * GameState before the end-level scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Actions;

/// <summary>
/// Every member is static, so one level's state lives here at a time; each generator resets the
/// counters, timer and stats through InitValues before placing anything.
/// </summary>
public class HOGenerator {
	
	/// <summary>
	/// Screen margins for random placement: x is drawn from [OFFSET_LEFT, ScreenWidth −
	/// OFFSET_RIGHT) and y from [OFFSET_BOTTOM, ScreenHeight − OFFSET_TOP), so on a 1920×1080
	/// screen x runs 300–1619 and y 200–879. PAIRS_INTERVAL is the depth step between texture
	/// groups, PAIRS_Z_OFFSET the heap's base depth, and the HEAP points are the two piles
	/// GenerateHeap uses in double mode.
	/// </summary>
	public const int OFFSET_LEFT = 300,
					OFFSET_RIGHT = 300,
					OFFSET_BOTTOM = 200,
					OFFSET_TOP = 200,
					HALFS_ADDITIONAL_OFFSET = 80,
					PAIRS_INTERVAL = 5,
					PAIRS_Z_OFFSET = -300,
					HEAP_1_X = 450,
					HEAP_1_Y = 350,
					HEAP_2_X = 1450,
					HEAP_2_Y = 800;

	/// <summary>
	/// Smallest gap CheckDistance accepts between copies of one texture; BombShakeItems uses it too
	/// when scattering.
	/// </summary>
	public const int MIN_DISTANCE = 300;
	
	/// <summary>
	/// Piece chosen by the last click that started a selection, or null. Later clicks are compared
	/// with it by full name, and since decoys are named fake_ and matches pair_, a decoy never
	/// matches a pair.
	/// </summary>
	static MouseResponder selectedSprite = null;
	/// <summary>
	/// Pieces of the selection in progress, in click order; its count reaching the group size
	/// completes a match, and staying mode treats its first entry specially.
	/// </summary>
	static List<MouseResponder> activeSprites = new List<MouseResponder>();
	/// <summary>
	/// Pieces MoveRandomPiece may pick; null until a generator runs with isMoving, which is why the
	/// match code checks it for null before removing.
	/// </summary>
	static List<Sprite> piecesForMove = null;
	
	/// <summary>
	/// Every shake coroutine started and not yet stopped; handlers stop all of them before changing
	/// the selection, so only the current pieces keep bouncing.
	/// </summary>
	private static List<IEnumerator> shakeCoroutineList = new List<IEnumerator>();
	/// <summary>
	/// movingCoroutine is kept so WinLevel can stop the random-movement loop.
	/// </summary>
	private static IEnumerator shakeCoroutine, movingCoroutine;
	/// <summary>
	/// Text of the last award, written by AddPoints and shown 0.3 s later by ShowPointsText.
	/// </summary>
	private static string showPointsCeaper;
	
	/// <summary>
	/// Number of matches the level needs; the delayed fly-out timers call WinLevel once pairsFound
	/// equals it.
	/// </summary>
	public static int pairsTotal = 0;
	static int pairsFound = 0;
	/// <summary>
	/// Crystals toward the next hint, back to 0 each time it reaches CRYSTALS_FOR_HINT; saved to
	/// GameState on a win.
	/// </summary>
	static int crystalsCount = 0;
	
	/// <summary>
	/// Shared level timer. WinLevel destroys it, after which Unity's overloaded null comparison is
	/// true and InitValues adds a fresh component.
	/// </summary>
	public static Timer levelTimer = null;
	/// <summary>
	/// Timer reading at the last match; AddPoints measures the gap to the next match from it.
	/// </summary>
	static float lastPairTime = 0;

	private const int DEFAULT_TIME = 600;
	
	/// <summary>
	/// A match less than COMBO_TIME seconds after the previous one is a combo; the combo bonus is
	/// POINTS_FOR_PAIR times the multiplier, capped at MAX_COMBO_POINTS.
	/// </summary>
	private const float COMBO_TIME = 5;
	private const int POINTS_FOR_PAIR = 5;
	private const float POINTS_COMBO_COEFFICIENT = 1;
	private const int MAX_COMBO_POINTS = 20;
	
	/// <summary>
	/// Every tenth crystal grants one hint.
	/// </summary>
	private const int CRYSTALS_FOR_HINT = 10;
	
	/// <summary>
	/// Factor for the next combo bonus; AddPoints raises it after each combo and sets it back to 1
	/// after a slow match.
	/// </summary>
	static int comboMultiplier = 1;
	
	/// <summary>
	/// Seconds between moves in MoveRandomPiece.
	/// </summary>
	private const int MOVING_INTERVAL = 1;
	
	/// <summary>
	/// When true, PairsClick and TripplesClick leave the first-selected piece of a match on the
	/// board with MovingClick instead of flying it away.
	/// </summary>
	public static bool isStaying = false;
	
	static bool getCombo = false;
	
	#region Bomb
	/// <summary>
	/// Scene objects collected by FindAllToolsAtScene; MoveRandomPiece, BombShakeItems and
	/// WhaitForDown read it and skip null entries.
	/// </summary>
	static List<Sprite> _sceneGamingObjects;
	/// <summary>
	/// Objects already given a scatter target during the current bomb shake.
	/// </summary>
	static List<Sprite> newListForTools;
	
	/// <summary>
	/// Parent looked up by name in InitValues; FindAllToolsAtScene scans its children and
	/// explosions are attached to it.
	/// </summary>
	static GameObject scene_pairs;
	
	/// <summary>
	/// Scratch target coordinates shared by MoveRandomPiece and BombShakeItems.
	/// </summary>
	public static int imageXb,imageYb;
	/// <summary>
	/// Explosion sprite sheet, loaded in InitValues and used by BombClick.
	/// </summary>
	static Texture2D bExplTex;
	#endregion
	
	
	/// <summary>
	/// Free leaf slots: InitValues fills it, GenerateLeaves and changeLeaftPos take slots out,
	/// DragLeaft gives one back.
	/// </summary>
	static List<Vector3> defaultPosForLeaves;
	/// <summary>
	/// Bomb position combined with each object's own depth, rewritten per object in BombShakeItems.
	/// </summary>
	static Vector3 explPos;
	
	#region Statistics
	/// <summary>
	/// Per-level figures zeroed in InitValues and written to GameState by WinLevel.
	/// </summary>
	public class HOStatistics
	{
		public int levelScore;
		public int levelTime;
		public int crystalsFound;
		public int crystalsTotal;
		
		public int totalCombos;
		public int longestCombo;
		public int comboScore;
		
		public int hintsUsed;
	}
	
	/// <summary>
	/// One shared instance; InitValues zeroes its fields rather than replacing it.
	/// </summary>
	public static HOStatistics stats = new HOStatistics();
	
	#endregion
	
	#region Generators
	/// <summary>
	/// Builds a two-copy level: picks pairsCount textures and then fakeCount decoys without
	/// replacement from the groups' pool, places decoys, then two copies of each chosen texture,
	/// and optionally starts random movement, bombs and leaves. The pool must hold at least
	/// pairsCount + fakeCount textures; with too few, Random.Range(0, 0) returns 0 and indexing the
	/// empty list throws.
	/// </summary>
	public static void GeneratePairs(List<string> groups, int fakeCount = 100, int pairsCount = 40, bool isMoving = false,bool stay = false, bool createBombs = false, int countOfBombs = 0, bool createLeaves = false, int countOfLeaves = 0)
	{
		// Must come first: it sets pairsTotal, the timer, scene_pairs and the leaf slots that the
		// rest of this method relies on.
		InitValues(pairsCount);
		


		List<Texture2D> allFiles = new List<Texture2D>();
		List<Texture2D> workingFiles = new List<Texture2D>();
		List<Texture2D> fakeFiles = new List<Texture2D>();
		List<Texture2D> crystalsFiles = new List<Texture2D>();
	    List<Texture2D> bombsFiles = new List<Texture2D>();
		List<Texture2D> leavesFiles = new List<Texture2D>();
		
		// A new list per level, so pieces from an earlier level are never picked.
		if (isMoving)
			piecesForMove = new List<Sprite>();
		
		// Set after InitValues, which clears isStaying.
		isStaying = stay;
		
		// All groups' textures go into one pool, so a texture from any group can be chosen.
		foreach (string groupName in groups)
		{
			foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_elements/" + groupName))
			{
				allFiles.Add(tex);
			}
		}
		
		// Each pick is removed from the pool, so chosen textures are distinct, and because decoys
		// are drawn from what remains, no decoy shares a texture with a match.
		for (var i = 0; i < pairsCount; i++)
		{
			var no = Random.Range(0,allFiles.Count);
			Texture2D element = allFiles[no];
			allFiles.Remove(element);
			workingFiles.Add(element);
		}
		
		for (var i = 0; i < fakeCount; i++)
		{
			var no = Random.Range(0,allFiles.Count);
			Texture2D element = allFiles[no];
			allFiles.Remove(element);
			fakeFiles.Add(element);
		}
		
		// Loaded whatever the flags say; GenerateCrystal, GenerateBombs and GenerateLeaves pick
		// randomly from these lists.
		foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_crystals/"))
		{
			crystalsFiles.Add(tex);
		}
		foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_bombs/"))
		{
			bombsFiles.Add(tex);
		}
		
		foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_leaves/"))
		{
			leavesFiles.Add(tex);
		}
		
		
		//generate fake elements
		
		var imageX = UI.leftSide;
		var imageY = UI.bottomSide;
		// Decoys start at depth −1 and step down by one each, so every decoy has its own depth;
		// matched pieces start at −305 and step down by PAIRS_INTERVAL per texture.
		float imageZ = -1;
		
		foreach (Texture2D fakeTexture in fakeFiles)
		{
			// The fake_ or pair_ prefix plus the texture name forms the name the click handlers
			// match on.
			Sprite sprite = Sprite.Create("fake_" + fakeTexture.name, Shader.Find("vexillum/Sprites/Normal"),fakeTexture);
			
			sprite.transform.parent = Scene.CurrentScene.transform;
			
			sprite.HotSpotToCenter();
			
			// The right bound uses OFFSET_LEFT here; both margins are 300, so the range is the
			// same as for the matched pieces.
			imageX = Random.Range(OFFSET_LEFT, App.ScreenWidth - OFFSET_LEFT);
			imageY = Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP);
			
			
			
			sprite.transform.localPosition = new Vector3(imageX,imageY,imageZ);
			sprite.transform.eulerAngles = new Vector3(0,0,Random.Range(0,360));
			
			float scl = 1f;
			sprite.transform.localScale = new Vector3(scl,scl,scl);
			
			sprite.visible = true;
			sprite.ignoreMouse = false;
			sprite.opacity = 1f;
			// Hit data is looked up by texture name; Resources.Load returns null when no such
			// asset exists, and the as-cast leaves null too.
			sprite.hitTestMap = Resources.Load("ho_atc_full/" + fakeTexture.name + ".png.atc", typeof(TextAsset)) as TextAsset;
			
			// Decoys only take part in selection: FakeClick changes selectedSprite but never
			// scores.
			sprite.onMouseClick += FakeClick;
			
			sprite.Show();
			
			sprite.tag = "fake";
			
			if (isMoving)
				piecesForMove.Add(sprite);
			
			imageZ--;
		}
		
		//generate elements pairs
		
		var workingZ = -305;
		
		
		
		// Toggled before each texture, so it is true for the 1st, 3rd, 5th… texture; 40 textures
		// give 20 crystals.
		bool createCristal = false;
		foreach (Texture2D workTexture in workingFiles)
		{
			createCristal = !createCristal;
			// Holds only this texture's copies, so copies of different textures may land close
			// together.
			List<Vector3> vecsCheckPos = new List<Vector3>();
			vecsCheckPos.Clear();
			
			for (int i = 0; i < 2; i++)
			{

				Sprite sprite = Sprite.Create("pair_" + workTexture.name, Shader.Find("vexillum/Sprites/Normal"), workTexture);
				
				sprite.transform.parent = Scene.CurrentScene.transform;
				
				sprite.HotSpotToCenter();
				
				imageX = Random.Range(OFFSET_LEFT,App.ScreenWidth - OFFSET_RIGHT);
				imageY = Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP);
				
				// The candidate is stored before the check and CheckDistance ignores zero
				// distances, so the first copy is placed freely and the second must end at least
				// MIN_DISTANCE from the first.
				vecsCheckPos.Add(new Vector3(imageX,imageY,workingZ));
				// Example: with the first copy at (500, 500), a draw at (700, 600) is 223.6 away
				// and is redrawn; one at (900, 500) is 400 away and kept. The loop has no retry
				// limit.
				if(i != 0 && !CheckDistance(new Vector3(imageX,imageY,workingZ), vecsCheckPos))
				{
					while(!CheckDistance(new Vector3(imageX,imageY,workingZ), vecsCheckPos))
					{
						imageX = Random.Range(OFFSET_LEFT,App.ScreenWidth - OFFSET_RIGHT);
						imageY = Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP);
					}
				}
				
				sprite.transform.localPosition = new Vector3(imageX,imageY,workingZ);
				sprite.transform.eulerAngles = new Vector3(0,0,Random.Range(0,360));
				
				float scl = 1f;
				sprite.transform.localScale = new Vector3(scl,scl,scl);
				
				sprite.visible = true;
				sprite.ignoreMouse = false;
				sprite.opacity = 1f;
				sprite.hitTestMap = Resources.Load("ho_atc_full/" + workTexture.name + ".png.atc", typeof(TextAsset)) as TextAsset;
				sprite.tag = "pair";
				sprite.onMouseClick += PairsClick;
				
				sprite.Show();

				
				if(isMoving)
					piecesForMove.Add(sprite);
				
				
				// The crystal takes the first copy's x and y, so it lies on that copy.
				if (i == 0 && createCristal ) {
					GenerateCrystal (crystalsFiles, imageX, imageY, workingZ);
				}
			}
			// One depth per texture: 40 textures use −305 down to −500 and leave workingZ at −505.
			workingZ -= PAIRS_INTERVAL;
		}
		// Runs before bombs and leaves exist, so they are not in the list until a later call;
		// MoveRandomPiece needs the list before it starts.
		FindAllToolsAtScene() ;
		if (isMoving) {
			// Kept in movingCoroutine so WinLevel can stop it.
			movingCoroutine=MoveRandomPiece(piecesForMove);
			Scene.CurrentScene.StartCoroutine(movingCoroutine);
		}
		
		if(createBombs)
		{
			for (int i =0; i < countOfBombs; i ++)
			{
				// Bombs start from the depth after the last texture and add 0–299, so with 40
				// textures they land between −505 and −206.
				GenerateBombs(bombsFiles, Random.Range(OFFSET_LEFT, App.ScreenWidth - OFFSET_RIGHT), Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP), workingZ);
			}
		}
		
		if(createLeaves)
		{
			for(int i =0; i < countOfLeaves; i ++)
			{
				// The index becomes part of the leaf's name, so every leaf's name is distinct.
				GenerateLeaves(leavesFiles,i);
			}
		}

	}
	
	/// <summary>
	/// Handles two-copy pieces, and heap pieces through HeapDown. A matching click adds the piece
	/// to activeSprites and the second entry completes the match. Any other click stops the shakes
	/// and either makes the clicked piece the new selection or, if it was already selected, clears
	/// the selection.
	/// </summary>
	private static void PairsClick(MouseResponder mr)
	{
		// Random.Range with ints excludes the maximum, so one of three activate sounds plays.
		AudioSystem.PlaySound("ho/activate_" + Random.Range(1,4), false);
		
		// Counts toward a match only when something is selected, the clicked piece has the same
		// name, is not the selected piece itself and is not already in the selection.
		if (selectedSprite != null && selectedSprite.name == mr.name && selectedSprite != mr && !activeSprites.Contains(mr))
		{
			activeSprites.Add(mr);
			
			shakeCoroutine = ShakePiece(mr);
			shakeCoroutineList.Add(shakeCoroutine);
			
			Scene.CurrentScene.StartCoroutine(shakeCoroutine);
			
			// Two entries means the selected piece plus this one.
			if (activeSprites.Count == 2)
			{
				// Dropping the clicked piece's handlers keeps a repeat click during the fly-out
				// from running this again.
				mr.onMouseClick = null;
				mr.onMouseDown = null;
				
				// Stopping the coroutines ends new bounce cycles; RemoveAllActions below clears
				// any cycle already running on each flying piece.
				if(shakeCoroutineList.Count > 0)
				{
					foreach(IEnumerator coroutine in shakeCoroutineList)
					{
						Scene.CurrentScene.StopCoroutine(coroutine);
					}
					shakeCoroutineList.Clear();
				}
				 
				AudioSystem.PlaySound("ho/pair_find_1",false);
				
				// pairsFound rises before AddPoints and before the delayed WinLevel check reads
				// it.
				pairsFound++;
				IngamePanel.instance.textPairsLeft = pairsTotal - pairsFound;
				
				// Also sets showPointsCeaper, which ShowPointsText shows when the timer below
				// fires.
				AddPoints();
				
				// Clearing the selection lets the next click start a new one while these pieces
				// are still flying.
				selectedSprite = null;

				// In staying mode the first entry, the piece selected first, stays put; assigning
				// MovingClick replaces PairsClick, so it no longer joins matches and only jumps to
				// a random spot when clicked.
				bool first = true;
				MouseResponder exeption = null;
				foreach (MouseResponder resp in activeSprites)
				{
					if(first && isStaying)
					{
						first = false;
						exeption = resp;
						
						resp.onMouseClick = MovingClick;
						
						continue;
					}
					
					// Clears running actions such as a shake cycle before the fly-out actions
					// start.
					resp.actionManager.RemoveAllActions();
					
					// Matched pieces leave the moving pool so MoveRandomPiece stops picking them.
					if(piecesForMove!= null && piecesForMove.Contains(resp as Sprite))
						piecesForMove.Remove(resp as Sprite);
					
					// All three actions last 0.2 s, so they finish before the 0.3 s timer below
					// fires.
					resp.RunAction(RotateTo.Create(0.2f, 0));
					resp.RunAction(ScaleTo.Create(0.2f,1));
					resp.RunAction(MoveTo.Create(0.2f, new Vector3(UI.middle.x, UI.middle.y, -800)));
				}
				
				// Removed only after the loop, because a foreach cannot change the list it walks.
				if(exeption != null)
				{
					activeSprites.Remove(exeption);
					exeption = null;
				}
				
				// Input stays blocked while the pieces gather at the centre.
				Scene.CurrentScene.m_inputBlocker.Show();
				// After the gathering, each remaining piece moves down to y 200 and is destroyed
				// 0.3 s later. WinLevel may be called once per piece; its winLevelPending flag
				// lets only the first call through.
				Scene.CurrentScene.AddTimer(0.3f,delegate(Timer t) {
					
					ShowPointsText();
					
					foreach (MouseResponder resp in activeSprites)
					{
						resp.RunAction(MoveTo.Create(0.2f, new Vector3(UI.middle.x, 200, -800)));

						Scene.CurrentScene.AddTimer(0.3f, delegate(Timer t2) {
							if (pairsFound == pairsTotal)
								WinLevel();
							
							// This removal runs inside the later timer, after the loop above has
							// finished walking activeSprites.
							activeSprites.Remove(resp);
							
							resp.Destroy();
						});
					}
					
					// Input opens again as soon as the second moves start, before the pieces are
					// destroyed.
					Scene.CurrentScene.m_inputBlocker.Hide();
				});
			}
		}
		else
		{
			// A click that does not extend the selection stops every shake first.
			if(shakeCoroutineList.Count > 0)
			{
				foreach(IEnumerator coroutine in shakeCoroutineList)
				{
					Scene.CurrentScene.StopCoroutine(coroutine);
				}
				shakeCoroutineList.Clear();
			}
			
			// A different piece becomes the only selected piece and starts shaking.
			if (selectedSprite != mr)
			{
				activeSprites.Clear();
				activeSprites.Add(mr);
				
				selectedSprite = mr;
				
				shakeCoroutine = ShakePiece(mr);
				shakeCoroutineList.Add(shakeCoroutine);
				Scene.CurrentScene.StartCoroutine(shakeCoroutine);
			}
			else
			{
				// Clicking the selected piece again deselects it.
				activeSprites.Clear();
				selectedSprite = null;
			}
		}
	}
	
	/// <summary>
	/// Same flow as GeneratePairs with three copies per texture and TripplesClick. Each decoy
	/// texture is placed twice, so fakeCount textures give 2 × fakeCount decoy sprites.
	/// </summary>
	public static void GenerateTripples(List<string> groups, int fakeCount = 100, int pairsCount = 40, bool isMoving = false,bool stay = false, bool createBombs = false, int countOfBombs = 0, bool createLeaves = false, int countOfLeaves = 0)
	{
		InitValues(pairsCount);

		List<Texture2D> allFiles = new List<Texture2D>();
		List<Texture2D> workingFiles = new List<Texture2D>();
		List<Texture2D> fakeFiles = new List<Texture2D>();
		List<Texture2D> crystalsFiles = new List<Texture2D>();
		List<Texture2D> bombsFiles = new List<Texture2D>();
		List<Texture2D> leavesFiles = new List<Texture2D>();
		
		if (isMoving)
			piecesForMove = new List<Sprite>();
		
		isStaying = stay;
		
		foreach (string groupName in groups)
		{
			foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_elements/" + groupName))
			{
				allFiles.Add(tex);
			}
		}
		
		for (var i = 0; i < pairsCount; i++)
		{
			var no = Random.Range(0,allFiles.Count);
			Texture2D element = allFiles[no];
			allFiles.Remove(element);
			workingFiles.Add(element);
		}
		
		for (var i = 0; i < fakeCount; i++)
		{
			var no = Random.Range(0,allFiles.Count);
			Texture2D element = allFiles[no];
			allFiles.Remove(element);
			fakeFiles.Add(element);
		}
		
		foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_crystals/"))
		{
			crystalsFiles.Add(tex);
		}
		foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_bombs/"))
		{
			bombsFiles.Add(tex);
		}
		
		foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_leaves/"))
		{
			leavesFiles.Add(tex);
		}
		
		//generate fake elements
		
		var imageX = UI.leftSide;
		var imageY = UI.bottomSide;
		float imageZ = -1;
		
		foreach (Texture2D fakeTexture in fakeFiles)
		{
			// Two sprites per decoy texture, each one depth step below the last.
			for (int i =0; i < 2; i ++)
			{
				Sprite sprite = Sprite.Create("fake_" + fakeTexture.name, Shader.Find("vexillum/Sprites/Normal"),fakeTexture);
				
				sprite.transform.parent = Scene.CurrentScene.transform;
				
				sprite.HotSpotToCenter();
				
				imageX = Random.Range(OFFSET_LEFT, App.ScreenWidth - OFFSET_LEFT);
				imageY = Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP);
				
				sprite.transform.localPosition = new Vector3(imageX,imageY,imageZ);
				sprite.transform.eulerAngles = new Vector3(0,0,Random.Range(0,360));
				
				float scl = 1f;
				sprite.transform.localScale = new Vector3(scl,scl,scl);
				
				sprite.visible = true;
				sprite.ignoreMouse = false;
				sprite.opacity = 1f;
				sprite.hitTestMap = Resources.Load("ho_atc_full/" + fakeTexture.name + ".png.atc", typeof(TextAsset)) as TextAsset;
				
				sprite.onMouseClick += FakeClick;
				
				sprite.Show();
				
				sprite.tag ="fake";
				
				if (isMoving)
					piecesForMove.Add(sprite);
				
				
				imageZ--;
			}
		}
		
		//generate elements tripples
		
		var workingZ = -305; 
		
		bool createCristal = false;
		
		foreach (Texture2D workTexture in workingFiles)
		{
			createCristal = !createCristal;
			List<Vector3> vecsCheckPos = new List<Vector3>();
			vecsCheckPos.Clear();
			
			// Three copies per texture, all at this texture's depth.
			for (int i = 0; i < 3; i++)
			{
				
				Sprite sprite = Sprite.Create("pair_" + workTexture.name, Shader.Find("vexillum/Sprites/Normal"), workTexture);
				
				sprite.transform.parent = Scene.CurrentScene.transform;
				
				sprite.HotSpotToCenter();
				
				imageX = Random.Range(OFFSET_LEFT,App.ScreenWidth - OFFSET_RIGHT);
				imageY = Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP);
				
				// Copy 0 is placed freely; copies 1 and 2 are redrawn until CheckDistance accepts
				// them against the copies already placed.
				if(i != 0 && !CheckDistance(new Vector3(imageX,imageY,workingZ), vecsCheckPos))
				{
					while(!CheckDistance(new Vector3(imageX,imageY,workingZ), vecsCheckPos))
					{
						imageX = Random.Range(OFFSET_LEFT,App.ScreenWidth - OFFSET_RIGHT);
						imageY = Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP);
					}
				}
				// Added after acceptance, so copy 2 must clear both copy 0 and copy 1.
				vecsCheckPos.Add(new Vector3(imageX,imageY,workingZ));
				
				
				sprite.transform.localPosition = new Vector3(imageX,imageY,workingZ);
				sprite.transform.eulerAngles = new Vector3(0,0,Random.Range(0,360));
				
				float scl = 1f;
				sprite.transform.localScale = new Vector3(scl,scl,scl);
				
				sprite.visible = true;
				sprite.ignoreMouse = false;
				sprite.opacity = 1f;
				sprite.hitTestMap = Resources.Load("ho_atc_full/" + workTexture.name + ".png.atc", typeof(TextAsset)) as TextAsset;
				sprite.tag = "tripple";
				sprite.onMouseClick += TripplesClick;
				
				sprite.Show();
				
				
				if(isMoving)
					piecesForMove.Add(sprite);
				
				if (i == 0 && createCristal ) {
					GenerateCrystal (crystalsFiles, imageX, imageY, workingZ);
				}
			}
			workingZ -= PAIRS_INTERVAL;
		}
		
		FindAllToolsAtScene() ;
		if (isMoving) {
			movingCoroutine=MoveRandomPiece(piecesForMove);
			Scene.CurrentScene.StartCoroutine(movingCoroutine);
		}
		
		if(createBombs)
		{
			for (int i =0; i < countOfBombs; i ++)
			{
				GenerateBombs(bombsFiles, Random.Range(OFFSET_LEFT, App.ScreenWidth - OFFSET_RIGHT), Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP), workingZ);
			}
		}
		
		if(createLeaves)
		{
			for(int i =0; i < countOfLeaves; i ++)
			{
				GenerateLeaves(leavesFiles,i);
			}
		}

	}
	
	/// <summary>
	/// Like PairsClick, but a match needs three entries: the selected piece plus two more distinct
	/// same-named pieces. A wrong click in between drops the partial selection and starts over from
	/// the clicked piece.
	/// </summary>
	private static void TripplesClick(MouseResponder mr)
	{
		AudioSystem.PlaySound("ho/activate_" + Random.Range(1,4), false);
		
		if (selectedSprite != null && selectedSprite.name == mr.name && selectedSprite != mr && !activeSprites.Contains(mr))
		{
			activeSprites.Add(mr);
			
			shakeCoroutine = ShakePiece(mr);
			shakeCoroutineList.Add(shakeCoroutine);
			
			Scene.CurrentScene.StartCoroutine(shakeCoroutine);
			
			// Three entries means the selected piece and two further copies.
			if (activeSprites.Count == 3)
			{
				mr.onMouseClick = null;
				mr.onMouseDown = null;
				
				if(shakeCoroutineList.Count > 0)
				{
					foreach(IEnumerator coroutine in shakeCoroutineList)
					{
						Scene.CurrentScene.StopCoroutine(coroutine);
					}
					shakeCoroutineList.Clear();
				}
				
				AudioSystem.PlaySound("ho/pair_find_1",false);
				
				pairsFound++;
				IngamePanel.instance.textPairsLeft = pairsTotal - pairsFound;
				
				AddPoints();

				selectedSprite = null;

				bool first = true;
				MouseResponder exeption = null;
				foreach (MouseResponder resp in activeSprites)
				{
					if(first && isStaying)
					{
						first = false;
						exeption = resp;
						resp.onMouseClick = MovingClick; 
						continue;
					}
					
					resp.actionManager.RemoveAllActions();
					
					if(piecesForMove!= null && piecesForMove.Contains(resp as Sprite))
						piecesForMove.Remove(resp as Sprite);
					
					
					
					resp.RunAction(RotateTo.Create(0.2f, 0));
					resp.RunAction(ScaleTo.Create(0.2f,1));
					resp.RunAction(MoveTo.Create(0.2f, new Vector3(UI.middle.x, UI.middle.y, -800)));
				}
				
				if(exeption != null)
				{
					activeSprites.Remove(exeption);
					exeption = null;
				}
				
				Scene.CurrentScene.m_inputBlocker.Show();
				Scene.CurrentScene.AddTimer(0.3f,delegate(Timer t) {
					
					ShowPointsText();
					
					foreach (MouseResponder resp in activeSprites)
					{
						// Matched triples leave towards UI.topSide + 200 instead of the fixed y
						// 200 that PairsClick uses.
						resp.RunAction(MoveTo.Create(0.2f, new Vector3(UI.middle.x, UI.topSide + 200, -800)));

						Scene.CurrentScene.AddTimer(0.3f, delegate(Timer t2) {
							if (pairsFound == pairsTotal)
								WinLevel();
							
							activeSprites.Remove(resp);
							
							resp.Destroy();
						});
					}
					
					Scene.CurrentScene.m_inputBlocker.Hide();
				});
			}
		}
		else
		{
			if(shakeCoroutineList.Count > 0)
			{
				foreach(IEnumerator coroutine in shakeCoroutineList)
				{
					Scene.CurrentScene.StopCoroutine(coroutine);
				}
				shakeCoroutineList.Clear();
			}
			
			// Cleared before both branches here, where PairsClick clears inside each branch; the
			// result is the same.
			activeSprites.Clear();
			if (selectedSprite != mr)
			{
				activeSprites.Add(mr);
				
				selectedSprite = mr;
				
				shakeCoroutine = ShakePiece(mr);
				shakeCoroutineList.Add(shakeCoroutine);
				Scene.CurrentScene.StartCoroutine(shakeCoroutine);
			}
			else
			{
				selectedSprite = null;
			}
		}
	}
	
	/// <summary>
	/// Mixes group sizes: textures alternate between three copies and two, starting with three, and
	/// every copy uses TripplesPairsClick. pairsTotal counts groups, not pieces, so 4 textures give
	/// 3 + 2 + 3 + 2 = 10 pieces and 4 matches. This variant has no staying option.
	/// </summary>
	public static void GenerateTripplePairs(List<string> groups, int fakeCount = 100, int pairsCount = 40, bool isMoving = false,bool createBombs = false, int countOfBombs = 0, bool createLeaves = false, int countOfLeaves = 0)
	{
		
		InitValues(pairsCount);

		List<Texture2D> allFiles = new List<Texture2D>();
		List<Texture2D> workingFiles = new List<Texture2D>();
		List<Texture2D> fakeFiles = new List<Texture2D>();
		List<Texture2D> crystalsFiles = new List<Texture2D>();
		List<Texture2D> bombsFiles = new List<Texture2D>();
		List<Texture2D> leavesFiles = new List<Texture2D>();
		
		if (isMoving)
			piecesForMove = new List<Sprite>();
		
		foreach (string groupName in groups)
		{
			foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_elements/" + groupName))
			{
				allFiles.Add(tex);
			}
		}
		
		for (var i = 0; i < pairsCount; i++)
		{
			var no = Random.Range(0,allFiles.Count);
			Texture2D element = allFiles[no];
			allFiles.Remove(element);
			workingFiles.Add(element);
		}
		
		for (var i = 0; i < fakeCount; i++)
		{
			var no = Random.Range(0,allFiles.Count);
			Texture2D element = allFiles[no];
			allFiles.Remove(element);
			fakeFiles.Add(element);
		}
		
		foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_crystals/"))
		{
			crystalsFiles.Add(tex);
		}
		foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_bombs/"))
		{
			bombsFiles.Add(tex);
		}
		foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_leaves/"))
		{
			leavesFiles.Add(tex);
		}
		
		//generate fake elements
		
		var imageX = UI.leftSide;
		var imageY = UI.bottomSide;
		float imageZ = -1;
		
		foreach (Texture2D fakeTexture in fakeFiles)
		{
			Sprite sprite = Sprite.Create("fake_" + fakeTexture.name, Shader.Find("vexillum/Sprites/Normal"),fakeTexture);
			
			sprite.transform.parent = Scene.CurrentScene.transform;
			
			sprite.HotSpotToCenter();
			
			imageX = Random.Range(OFFSET_LEFT, App.ScreenWidth - OFFSET_LEFT);
			imageY = Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP);
			
			sprite.transform.localPosition = new Vector3(imageX,imageY,imageZ);
			sprite.transform.eulerAngles = new Vector3(0,0,Random.Range(0,360));
			
			float scl = 1f;
			sprite.transform.localScale = new Vector3(scl,scl,scl);
			
			sprite.visible = true;
			sprite.ignoreMouse = false;
			sprite.opacity = 1f;
			sprite.hitTestMap = Resources.Load("ho_atc_full/" + fakeTexture.name + ".png.atc", typeof(TextAsset)) as TextAsset;
			
			sprite.onMouseClick += FakeClick;
			
			sprite.Show();
			
			sprite.tag = "fake";
			
			if (isMoving)
				piecesForMove.Add(sprite);
			
			imageZ--;
		}
		
		//generate elements pairs tripples
		
		var workingZ = -305;
		
		bool createCristal = false;
		bool isTripple = false;
		
		foreach (Texture2D workTexture in workingFiles)
		{
			
			createCristal = !createCristal;
			// Toggled per texture, so the 1st, 3rd, 5th… textures get three copies.
			isTripple = !isTripple;
			int count = isTripple ? 3 : 2;
			
			List<Vector3> vecsCheckPos = new List<Vector3>();
			vecsCheckPos.Clear();
			
			for (int i = 0; i < count; i++)
			{
				
				Sprite sprite = Sprite.Create("pair_" + workTexture.name, Shader.Find("vexillum/Sprites/Normal"), workTexture);
				
				sprite.transform.parent = Scene.CurrentScene.transform;
				
				sprite.HotSpotToCenter();
				
				imageX = Random.Range(OFFSET_LEFT,App.ScreenWidth - OFFSET_RIGHT);
				imageY = Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP);
				
				if(i != 0 && !CheckDistance(new Vector3(imageX,imageY,workingZ), vecsCheckPos))
				{
					while(!CheckDistance(new Vector3(imageX,imageY,workingZ), vecsCheckPos))
					{
						imageX = Random.Range(OFFSET_LEFT,App.ScreenWidth - OFFSET_RIGHT);
						imageY = Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP);
					}
				}
				// Stored once accepted, so the third copy of a triple is checked against the
				// second copy's real place.
				vecsCheckPos.Add(new Vector3(imageX,imageY,workingZ));
				
				sprite.transform.localPosition = new Vector3(imageX,imageY,workingZ);
				sprite.transform.eulerAngles = new Vector3(0,0,Random.Range(0,360));
				
				float scl = 1f;
				sprite.transform.localScale = new Vector3(scl,scl,scl);
				
				sprite.visible = true;
				sprite.ignoreMouse = false;
				sprite.opacity = 1f;
				sprite.hitTestMap = Resources.Load("ho_atc_full/" + workTexture.name + ".png.atc", typeof(TextAsset)) as TextAsset;
				
				// The tag records the group size; TripplesPairsClick reads the clicked piece's tag
				// to know how many copies complete the match.
				sprite.tag = isTripple ? "tripple" : "pair";
				
				sprite.onMouseClick += TripplesPairsClick;
				
				sprite.Show();
				
				if(isMoving)
					piecesForMove.Add(sprite);
				
				if (i == 0 && createCristal) {
					GenerateCrystal (crystalsFiles, imageX, imageY, workingZ);
				}
			}
			workingZ -= PAIRS_INTERVAL;
		}
		FindAllToolsAtScene() ;
		if (isMoving) {
			movingCoroutine=MoveRandomPiece(piecesForMove);
			Scene.CurrentScene.StartCoroutine(movingCoroutine);
		}
		
		if(createBombs)
		{
			for(int i =0; i < countOfBombs; i ++)
			{
				GenerateBombs(bombsFiles, Random.Range(OFFSET_LEFT, App.ScreenWidth - OFFSET_RIGHT), Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP), workingZ);
			}
		}
		
		if(createLeaves)
		{
			for(int i =0; i < countOfLeaves; i ++)
			{
				GenerateLeaves(leavesFiles,i);
			}
		}
		
	}
	
	/// <summary>
	/// Completes a match when activeSprites reaches the group size read from the clicked piece's
	/// tag, 3 for tripple and 2 otherwise. All copies of one texture share a tag, so any of them
	/// gives the same count.
	/// </summary>
	private static void TripplesPairsClick(MouseResponder mr)
	{
		AudioSystem.PlaySound("ho/activate_" + Random.Range(1,4), false);
		
		if (selectedSprite != null && selectedSprite.name == mr.name && selectedSprite != mr && !activeSprites.Contains(mr))
		{
			activeSprites.Add(mr);
			
			shakeCoroutine = ShakePiece(mr);
			shakeCoroutineList.Add(shakeCoroutine);
			
			Scene.CurrentScene.StartCoroutine(shakeCoroutine);
			
			var isTripple = false;
			
			if(mr.tag == "tripple")
				isTripple = true;
			
			int count =  isTripple ? 3 : 2;
			
			if (activeSprites.Count == count)
			{
				mr.onMouseClick = null;
				mr.onMouseDown = null;
				
				
				if(shakeCoroutineList.Count > 0)
				{
					foreach(IEnumerator coroutine in shakeCoroutineList)
					{
						Scene.CurrentScene.StopCoroutine(coroutine);
					}
					shakeCoroutineList.Clear();
				}
				
				AudioSystem.PlaySound("ho/pair_find_1",false);
				
				pairsFound++;
				IngamePanel.instance.textPairsLeft = pairsTotal - pairsFound;
				
				AddPoints();

				selectedSprite = null;

				// No staying mode here: every matched piece flies off.
				foreach (MouseResponder resp in activeSprites)
				{
					resp.actionManager.RemoveAllActions();
					
					if(piecesForMove!= null && piecesForMove.Contains(resp as Sprite))
						piecesForMove.Remove(resp as Sprite);
					
					resp.RunAction(RotateTo.Create(0.2f, 0));
					resp.RunAction(ScaleTo.Create(0.2f,1));
					resp.RunAction(MoveTo.Create(0.2f, new Vector3(UI.middle.x, UI.middle.y, -800)));
				}

				Scene.CurrentScene.m_inputBlocker.Show();
				Scene.CurrentScene.AddTimer(0.3f,delegate(Timer t) {
					
					ShowPointsText();
					
					foreach (MouseResponder resp in activeSprites)
					{
						resp.RunAction(MoveTo.Create(0.2f, new Vector3(UI.middle.x, UI.topSide + 200, -800)));

						Scene.CurrentScene.AddTimer(0.3f, delegate(Timer t2) {
							if (pairsFound == pairsTotal)
								WinLevel();
							
							activeSprites.Remove(resp);
							
							resp.Destroy();
						});
					}
					
					Scene.CurrentScene.m_inputBlocker.Hide();
				});
			}
		}
		else
		{
			if(shakeCoroutineList.Count > 0)
			{
				foreach(IEnumerator coroutine in shakeCoroutineList)
				{
					Scene.CurrentScene.StopCoroutine(coroutine);
				}
				shakeCoroutineList.Clear();
			}
			
			activeSprites.Clear();
			if (selectedSprite != mr)
			{
				activeSprites.Add(mr);
				
				selectedSprite = mr;
				
				shakeCoroutine = ShakePiece(mr);
				shakeCoroutineList.Add(shakeCoroutine);
				Scene.CurrentScene.StartCoroutine(shakeCoroutine);
			}
			else
			{
				selectedSprite = null;
			}
		}
	}
	
	/// <summary>
	/// Splits each chosen picture into left and right halves that must be matched; decoys show only
	/// a left half. Pictures come from the ho_halfs folder. CropTexture needs readable textures and
	/// returns null for a rectangle outside the source.
	/// </summary>
	public static void GenerateHalfs(List<string> groups, int fakeCount = 100, int pairsCount = 40, bool isMoving = false)
	{
		
		InitValues(pairsCount);
		
		if (isMoving)
			piecesForMove = new List<Sprite>();
		
		List<Texture2D> allFiles = new List<Texture2D>();
		List<Texture2D> workingFiles = new List<Texture2D>();
		List<Texture2D> fakeFiles = new List<Texture2D>();
		List<Texture2D> crystalsFiles = new List<Texture2D>();
		
		allFiles.Clear();
		workingFiles.Clear();
		fakeFiles.Clear();
		crystalsFiles.Clear();
		
		foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_halfs"))
		{
			allFiles.Add(tex);
		}
		
		for(int i = 0; i < pairsCount; i ++)
		{
			var no = Random.Range(0,allFiles.Count);
			var picture = allFiles[no];
			
			allFiles.Remove(picture);

			workingFiles.Add(picture);
		}
		
		for (int i=0; i < fakeCount; i++)
		{
			var no = Random.Range(0,allFiles.Count);
			var picture = allFiles[no];
			
			allFiles.Remove(picture);

			fakeFiles.Add(picture);
		}

		foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_crystals/"))
		{
			crystalsFiles.Add(tex);
		}
		
		//generate fakes
		
		var imageX = UI.leftSide;
		var imageY = UI.bottomSide;
		
		float startZ = -1;
		foreach (Texture2D element in fakeFiles)
		{
			
			// Decoys use the left half of their picture; width / 2 is integer division, so a
			// 201-pixel-wide texture gives a 100-pixel half.
			Texture2D tex = CropTexture(element, new Rect(0,0,element.width/2,element.height));
			
			Sprite sprite = Sprite.Create("fake_" + element.name, Shader.Find("vexillum/Sprites/Normal"), tex);
			
			sprite.transform.parent = Scene.CurrentScene.transform;
			
			sprite.HotSpotToCenter();
			
			imageX = Random.Range(OFFSET_LEFT, App.ScreenWidth - OFFSET_LEFT);
			imageY = Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP);
			
			sprite.transform.localPosition = new Vector3(imageX,imageY,startZ);
			sprite.transform.eulerAngles = new Vector3(0,0,Random.Range(0,360));
			
			float scl = 1f;
			sprite.transform.localScale = new Vector3(scl,scl,scl);
			
			sprite.visible = true;
			sprite.ignoreMouse = false;
			sprite.opacity = 1f;
			// Decoy hit data comes from folder 0, the same folder the left halves of matched
			// pictures use.
			sprite.hitTestMap = Resources.Load("ho_atc_half/0/" + element.name + ".png.atc", typeof(TextAsset)) as TextAsset;
			sprite.material.SetFloat("_Cutoff", 0.5f);  //for hit test map texture
			
			sprite.onMouseClick += FakeClick;
			
			sprite.Show();
			
			sprite.tag = "fake";
			
			if (isMoving)
				piecesForMove.Add(sprite);
			
			startZ--;
		}
		
		//generate elements halfs
		
		var workingZ = -305;
		
		bool createCristal = false;
		
		foreach (Texture2D workTexture in workingFiles)
		{
			// Checks the draw-without-replacement step: each pick was removed from allFiles, so
			// this logs only if that removal did not take effect.
			if (allFiles.Contains(workTexture))
				Debug.LogError("ALERT! tex " + workTexture.name + " in ALLFILES too!");
			
			createCristal = !createCristal;
			
			List<Vector3> coordsReserved = new List<Vector3>();
			coordsReserved.Clear();
			
			for (int i = 0; i < 2; i++)
			{
				
				// Half 0 covers columns 0 to w/2 − 1 and half 1 starts at w/2 with the same width;
				// for odd widths the last column is dropped, so w 201 gives halves at x 0 and x
				// 100, each 100 wide.
				Rect leftHalf = new Rect(0,0,workTexture.width / 2,workTexture.height);
				Rect rightHalf = new Rect(workTexture.width / 2,0,workTexture.width / 2,workTexture.height);

				
				Texture2D tex =null;
				
				if(i == 0)
					tex = CropTexture(workTexture, leftHalf);
				else
					tex = CropTexture(workTexture, rightHalf);
				
				Sprite sprite = Sprite.Create("pair_" + workTexture.name, Shader.Find("vexillum/Sprites/Normal"), tex);
				
				sprite.transform.parent = Scene.CurrentScene.transform;
				
				sprite.HotSpotToCenter();

				// Halves get HALFS_ADDITIONAL_OFFSET more margin on each side: x from 380 up to
				// ScreenWidth − 380 (exclusive), y from 280 up to ScreenHeight − 280.
				imageX = Random.Range(OFFSET_LEFT + HALFS_ADDITIONAL_OFFSET
				                      ,App.ScreenWidth - OFFSET_RIGHT  - HALFS_ADDITIONAL_OFFSET);
				imageY = Random.Range(OFFSET_BOTTOM + HALFS_ADDITIONAL_OFFSET
				                      , App.ScreenHeight - OFFSET_TOP - HALFS_ADDITIONAL_OFFSET);
				
				// Stored before the check, so the right half must end at least MIN_DISTANCE from
				// the left half, as in GeneratePairs.
				coordsReserved.Add(new Vector3(imageX,imageY,workingZ));
				if(i != 0 && !CheckDistance(new Vector3(imageX,imageY,workingZ), coordsReserved))
				{
					while(!CheckDistance(new Vector3(imageX,imageY,workingZ), coordsReserved))
					{
						imageX = Random.Range(OFFSET_LEFT + HALFS_ADDITIONAL_OFFSET
						                      ,App.ScreenWidth - OFFSET_RIGHT  - HALFS_ADDITIONAL_OFFSET);
						imageY = Random.Range(OFFSET_BOTTOM + HALFS_ADDITIONAL_OFFSET
						                      , App.ScreenHeight - OFFSET_TOP - HALFS_ADDITIONAL_OFFSET);	
						
						
					}
				}
				
				sprite.transform.localPosition = new Vector3(imageX,imageY,workingZ);
				sprite.transform.eulerAngles = new Vector3(0,0,Random.Range(0,360));
				
				float scl = 1f;
				sprite.transform.localScale = new Vector3(scl,scl,scl);
				
				sprite.visible = true;
				sprite.ignoreMouse = false;
				sprite.opacity = 1f;
				// Hit data per half: folder 0 for the left half, folder 1 for the right.
				sprite.hitTestMap = Resources.Load("ho_atc_half/" + i  +  "/" + workTexture.name + ".png.atc", typeof(TextAsset)) as TextAsset;
				
				// part_0 or part_1 tells HalfsClick which side of the centre the half goes to.
				sprite.tag = "part_"+i;
				
				sprite.onMouseClick += HalfsClick;
				
				sprite.material.SetFloat("_Cutoff", 0.5f); //for hit test map texture
				
				sprite.Show();

				
				if(isMoving)
					piecesForMove.Add(sprite);
				
				if (i == 0 && createCristal ) {
					GenerateCrystal (crystalsFiles, imageX, imageY, workingZ);
				}
			}
			workingZ -= PAIRS_INTERVAL;
		}
		FindAllToolsAtScene() ;
		if (isMoving) {
			movingCoroutine=MoveRandomPiece(piecesForMove);
			Scene.CurrentScene.StartCoroutine(movingCoroutine);
		}
	
	}
	
	/// <summary>
	/// Matches two halves by name like PairsClick, then slides them together at the centre and
	/// sends them up before destroying them. The blocker and timers are set up once per half, so
	/// the points text is shown once for each half.
	/// </summary>
	private static void HalfsClick(MouseResponder mr)
	{
		AudioSystem.PlaySound("ho/activate_" + Random.Range(1,4), false);
		
		if (selectedSprite != null && selectedSprite.name == mr.name && selectedSprite != mr && !activeSprites.Contains(mr))
		{
			
			activeSprites.Add(mr);
			
			shakeCoroutine = ShakePiece(mr);
			shakeCoroutineList.Add(shakeCoroutine);
			Scene.CurrentScene.StartCoroutine(shakeCoroutine);
			
			if (activeSprites.Count == 2)
			{
				mr.onMouseClick = null;
				mr.onMouseDown = null;
				
				if(shakeCoroutineList.Count > 0)
				{
					foreach(IEnumerator coroutine in shakeCoroutineList)
					{
						Scene.CurrentScene.StopCoroutine(coroutine);
	
					}
					shakeCoroutineList.Clear();
				}
				
				AudioSystem.PlaySound("ho/pair_find_1",false);
				
				pairsFound++;
				IngamePanel.instance.textPairsLeft = pairsTotal - pairsFound;
				
				AddPoints();
				
				foreach (MouseResponder resp in activeSprites)
				{
					resp.actionManager.RemoveAllActions();
					
					if(piecesForMove!= null && piecesForMove.Contains(resp as Sprite))
						piecesForMove.Remove(resp as Sprite);
					
					resp.RunAction(RotateTo.Create(0.2f, 0));
					resp.RunAction(ScaleTo.Create(0.2f,1));
					
					// The left half goes to the centre minus half its width and the right half to
					// the centre plus half its width, so their inner edges meet; a 150-wide half
					// lands 75 to the left or right of UI.middle.x.
					float addX = resp.tag == "part_0" ? -(resp as Sprite).width / 2f : (resp as Sprite).width / 2f;
					resp.RunAction(MoveTo.Create(0.2f, new Vector3(UI.middle.x + addX, UI.middle.y, -800)));

					Scene.CurrentScene.m_inputBlocker.Show();
					Scene.CurrentScene.AddTimer(0.3f,delegate(Timer t) {
						
						ShowPointsText();
						
						// Moves straight up from wherever the half now is, keeping the two halves
						// side by side.
						resp.RunAction(MoveTo.Create(0.2f, new Vector3(resp.transform.position.x, UI.topSide + 200, -800)));

						Scene.CurrentScene.AddTimer(0.3f, delegate(Timer t2) {
							if (pairsFound == pairsTotal)
								WinLevel();
							
							activeSprites.Remove(resp);
							
							resp.Destroy();
						});
						Scene.CurrentScene.m_inputBlocker.Hide();
					});
				}
			}
		}
		else
		{
			
			if(shakeCoroutineList.Count > 0)
			{
				foreach(IEnumerator coroutine in shakeCoroutineList)
				{
					Scene.CurrentScene.StopCoroutine(coroutine);
				}
				shakeCoroutineList.Clear();
			}
			
			activeSprites.Clear();
			if (selectedSprite != mr)
			{
				activeSprites.Add(mr);
				
				selectedSprite = mr;
				
				shakeCoroutine = ShakePiece(mr);
				shakeCoroutineList.Add(shakeCoroutine);
				Scene.CurrentScene.StartCoroutine(shakeCoroutine);
			}
			else
			{
				selectedSprite = null;
			}
		}
	}
	
	/// <summary>
	/// Places each match as one grayscale copy on the left half of the screen and one colour copy
	/// on the right, using PairsClick; decoys alternate sides the same way. It has no moving, bombs
	/// or leaves and does not call FindAllToolsAtScene.
	/// </summary>
	public static void GenerateBlackWhite(List<string> groups, int fakeCount = 100, int pairsCount = 40)
	{
		
		InitValues(pairsCount);

		List<Texture2D> allFiles = new List<Texture2D>();
		List<Texture2D> workingFiles = new List<Texture2D>();
		List<Texture2D> fakeFiles = new List<Texture2D>();
		List<Texture2D> crystalsFiles = new List<Texture2D>();
		
		
		foreach (string groupName in groups)
		{
			foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_elements/" + groupName))
			{
				allFiles.Add(tex);
			}
		}
		
		for(int i = 0; i < pairsCount; i ++)
		{
			var no = Random.Range(0,allFiles.Count);
			var picture = allFiles[no];
			
			allFiles.Remove(picture);

			workingFiles.Add(picture);
		}
		
		for (int i=0; i < fakeCount; i++)
		{
			var no = Random.Range(0,allFiles.Count);
			var picture = allFiles[no];
			
			allFiles.Remove(picture);

			fakeFiles.Add(picture);
		}

		foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_crystals/"))
		{
			crystalsFiles.Add(tex);
		}
		
		float imageX = UI.leftSide;
		var imageY = UI.bottomSide;
		
		var fakeOnLeft = false;
		
		float startZ = -1;
		foreach (Texture2D element in fakeFiles)
		{
			// Toggled per decoy, so the 1st, 3rd, 5th… decoys go left and get the black-and-white
			// shader.
			fakeOnLeft = !fakeOnLeft;
			
			Sprite sprite = Sprite.Create("fake_" + element.name, Shader.Find("vexillum/Sprites/Normal"), element);
			
			sprite.transform.parent = Scene.CurrentScene.transform;
			
			sprite.HotSpotToCenter();
			
			// The left band runs from OFFSET_LEFT to UI.middle.x, the right band from UI.middle.x
			// to ScreenWidth − OFFSET_LEFT.
			if(fakeOnLeft)
				imageX = Random.Range(OFFSET_LEFT, UI.middle.x);
			else
				imageX = Random.Range(UI.middle.x, App.ScreenWidth - OFFSET_LEFT);
			
			imageY = Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP);
			
			sprite.transform.localPosition = new Vector3(imageX,imageY,startZ);
			sprite.transform.eulerAngles = new Vector3(0,0,Random.Range(0,360));
			
			float scl = 1f;
			sprite.transform.localScale = new Vector3(scl,scl,scl);
			
			if(fakeOnLeft)
			{
				sprite.GetComponent<Renderer>().material.shader = Shader.Find("vexillum/Sprites/Black and white");
			}
			
			sprite.visible = true;
			sprite.ignoreMouse = false;
			sprite.opacity = 1f;
			sprite.hitTestMap = Resources.Load("ho_atc_full/" + element.name + ".png.atc", typeof(TextAsset)) as TextAsset;
			
			sprite.onMouseClick += FakeClick;
			
			sprite.Show();
			
			sprite.tag = "fake";
			
			startZ--;
		}
		
		var workingZ = -305;
		var createCristal = false;
		var copyOnLeft = false;
		
		foreach (Texture2D workTexture in workingFiles)
		{
			
			createCristal = !createCristal;
			
			for (int i = 0; i < 2 ; i++)
			{
				// Toggled per copy from false with two copies per texture, so copy 0 is always
				// left and grayscale and copy 1 always right and in colour.
				copyOnLeft = !copyOnLeft;
				
				Sprite sprite = Sprite.Create("pair_" + workTexture.name, Shader.Find("vexillum/Sprites/Normal"), workTexture);
				
				sprite.transform.parent = Scene.CurrentScene.transform;
				
				sprite.HotSpotToCenter();
				
				if(copyOnLeft)
					imageX = Random.Range(OFFSET_LEFT, UI.middle.x);
				else
					imageX = Random.Range(UI.middle.x, App.ScreenWidth - OFFSET_LEFT);
				
				imageY = Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP);
				
				sprite.transform.localPosition = new Vector3(imageX,imageY,workingZ);
				sprite.transform.eulerAngles = new Vector3(0,0,Random.Range(0,360));
				
				float scl = 1f;
				sprite.transform.localScale = new Vector3(scl,scl,scl);
				
				if(copyOnLeft)
				{
					sprite.GetComponent<Renderer>().material.shader = Shader.Find("vexillum/Sprites/Black and white");
				}
				
				sprite.visible = true;
				sprite.ignoreMouse = false;
				sprite.opacity = 1f;
				sprite.hitTestMap = Resources.Load("ho_atc_full/" + workTexture.name + ".png.atc", typeof(TextAsset)) as TextAsset;
				
				sprite.tag = "pair";
				
				sprite.onMouseClick += PairsClick;
				
				sprite.Show();
				
				// The crystal goes with the colour copy, on alternate textures.
				if (i == 1 && createCristal) {
					GenerateCrystal (crystalsFiles, imageX, imageY, workingZ);
				}
			}
			workingZ -= PAIRS_INTERVAL;
			
			
		}
	}
	
	/// <summary>
	/// Each chosen texture yields two matches, each made of one full-size and one half-size copy.
	/// All four copies share a name, and BigSmallClick accepts any two of different scale.
	/// </summary>
	public static void GenerateBigSmall(List<string> groups, int fakeCount = 100, int pairsCount = 40, bool isMoving = false, bool createBombs = false, int countOfBombs = 0, bool createLeaves = false, int countOfLeaves = 0)
	{
		// Twice pairsCount matches: 20 textures make 80 sprites and 40 matches.
		InitValues(pairsCount * 2);

		List<Texture2D> allFiles = new List<Texture2D>();
		List<Texture2D> workingFiles = new List<Texture2D>();
		List<Texture2D> fakeFiles = new List<Texture2D>();
		List<Texture2D> crystalsFiles = new List<Texture2D>();
		List<Texture2D> bombsFiles = new List<Texture2D>();
		List<Texture2D> leavesFiles = new List<Texture2D>();
		
		if (isMoving)
			piecesForMove = new List<Sprite>();
		
		foreach (string groupName in groups)
		{
			foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_elements/" + groupName))
			{
				allFiles.Add(tex);
			}
		}
		
		for(int i = 0; i < pairsCount; i ++)
		{
			var no = Random.Range(0,allFiles.Count);
			var picture = allFiles[no];
			
			allFiles.Remove(picture);

			workingFiles.Add(picture);
		}
		
		for (int i=0; i < fakeCount; i++)
		{
			var no = Random.Range(0,allFiles.Count);
			var picture = allFiles[no];
			
			allFiles.Remove(picture);

			fakeFiles.Add(picture);
		}

		foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_crystals/"))
		{
			crystalsFiles.Add(tex);
		}
		foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_bombs/"))
		{
			bombsFiles.Add(tex);
		}
		foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_leaves/"))
		{
			leavesFiles.Add(tex);
		}
		
		var imageX = UI.leftSide;
		var imageY = UI.bottomSide;
		
		
		float startZ = -1;
		foreach (Texture2D element in fakeFiles)
		{
			
			Sprite sprite = Sprite.Create("fake_" + element.name, Shader.Find("vexillum/Sprites/Normal"), element);
			
			sprite.transform.parent = Scene.CurrentScene.transform;
			
			sprite.HotSpotToCenter();
			
			imageX = Random.Range(OFFSET_LEFT, App.ScreenWidth - OFFSET_LEFT);
			imageY = Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP);
			
			sprite.transform.localPosition = new Vector3(imageX,imageY,startZ);
			sprite.transform.eulerAngles = new Vector3(0,0,Random.Range(0,360));
			
			float scl = 1f;
			sprite.transform.localScale = new Vector3(scl,scl,scl);
			
			sprite.visible = true;
			sprite.ignoreMouse = false;
			sprite.opacity = 1f;
			sprite.hitTestMap = Resources.Load("ho_atc_full/" + element.name + ".png.atc", typeof(TextAsset)) as TextAsset;
			
			sprite.onMouseClick += FakeClick;
			
			sprite.Show();
			
			sprite.tag = "fake";
			
			if (isMoving)
				piecesForMove.Add(sprite);
			
			startZ--;
		}
		
		var workingZ = -305;
		
		bool createCristal = false;
		List<Vector3> vecsCheckPos;
		
		foreach (Texture2D workTexture in workingFiles)
		{
			createCristal = !createCristal;
			// One list for all four copies of a texture, so each new copy is kept clear of every
			// earlier copy; the first copy passes against the empty list.
			vecsCheckPos = new List<Vector3>();
			
			for (int i = 0; i < 2 ; i++)
			{
				for(int j = 0; j < 2; j++)
				{
					Sprite sprite = Sprite.Create("pair_" + workTexture.name, Shader.Find("vexillum/Sprites/Normal"), workTexture);
					
					sprite.transform.parent = Scene.CurrentScene.transform;
					
					sprite.HotSpotToCenter();
					
					// The first draw uses OFFSET_LEFT as right margin and retries use
					// OFFSET_RIGHT; both are 300.
					imageX = Random.Range(OFFSET_LEFT, App.ScreenWidth - OFFSET_LEFT);
					imageY = Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP);
					
					if(!CheckDistance(new Vector3(imageX,imageY,workingZ), vecsCheckPos))
					{
						while(!CheckDistance(new Vector3(imageX,imageY,workingZ), vecsCheckPos))
						{
							imageX = Random.Range(OFFSET_LEFT,App.ScreenWidth - OFFSET_RIGHT);
							imageY = Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP);
						}
					}
					vecsCheckPos.Add(new Vector3(imageX,imageY,workingZ));
					
					sprite.transform.localPosition = new Vector3(imageX,imageY,workingZ);
					sprite.transform.eulerAngles = new Vector3(0,0,Random.Range(0,360));
					
					// j 0 is full size and j 1 half size, so each match holds one of each.
					float scl = j == 0 ? 1f : 0.5f;
					sprite.transform.localScale = new Vector3(scl,scl,scl);
					
					sprite.visible = true;
					sprite.ignoreMouse = false;
					sprite.opacity = 1f;
					sprite.hitTestMap = Resources.Load("ho_atc_full/" + workTexture.name + ".png.atc", typeof(TextAsset)) as TextAsset;
					
					sprite.tag = "pair";
					
					sprite.onMouseClick += BigSmallClick;
					
					sprite.Show();
					
					
					if(isMoving)
						piecesForMove.Add(sprite);
					
					// Crystals sit on full-size copies: two per texture, on alternate textures.
					if (j == 0 && createCristal ) {
						GenerateCrystal (crystalsFiles, imageX, imageY, workingZ);
					}
					
				}
				// Each match gets its own depth, so one texture spans two depth steps.
				workingZ -= PAIRS_INTERVAL;
			}
		}
		FindAllToolsAtScene() ;
		if (isMoving) {
			movingCoroutine=MoveRandomPiece(piecesForMove);
			Scene.CurrentScene.StartCoroutine(movingCoroutine);
		}
		
		if(createBombs)
		{
			for (int i =0; i < countOfBombs; i ++)
			{
				GenerateBombs(bombsFiles, Random.Range(OFFSET_LEFT, App.ScreenWidth - OFFSET_RIGHT), Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP), workingZ);
			}
		}
		
		if(createLeaves)
		{
			for (int i =0; i < countOfLeaves; i ++)
			{
				GenerateLeaves(leavesFiles,i);
			}
		}

	}
	
	/// <summary>
	/// Like PairsClick with one more rule: the second piece's Sprite scale must differ from the
	/// selected piece's, so a big copy matches only a small copy of the same texture, and a
	/// same-size click falls through to the reselect branch.
	/// </summary>
	static void BigSmallClick(MouseResponder mr)
	{
		AudioSystem.PlaySound("ho/activate_" + Random.Range(1,4), false);
		
		if (selectedSprite != null && selectedSprite.name == mr.name && selectedSprite != mr && 
		    selectedSprite.GetComponent<Sprite>().scale != mr.GetComponent<Sprite>().scale && !activeSprites.Contains(mr))
		{
			activeSprites.Add(mr);
			
			shakeCoroutine = ShakePiece(mr);
			shakeCoroutineList.Add(shakeCoroutine);
			
			Scene.CurrentScene.StartCoroutine(shakeCoroutine);
			
			if (activeSprites.Count == 2)
			{
				mr.onMouseClick = null;
				mr.onMouseDown = null;
				
				if(shakeCoroutineList.Count > 0)
				{
					foreach(IEnumerator coroutine in shakeCoroutineList)
					{
						Scene.CurrentScene.StopCoroutine(coroutine);
					}
					shakeCoroutineList.Clear();
				}
				
				AudioSystem.PlaySound("ho/pair_find_1",false);
				
				pairsFound++;
				IngamePanel.instance.textPairsLeft = pairsTotal - pairsFound;
				
				AddPoints();

				selectedSprite = null;

				foreach (MouseResponder resp in activeSprites)
				{
					resp.actionManager.RemoveAllActions();
					
					if(piecesForMove!= null && piecesForMove.Contains(resp as Sprite))
						piecesForMove.Remove(resp as Sprite);
					
					resp.RunAction(RotateTo.Create(0.2f, 0));
					// ScaleTo 1 brings the small copy up to full size while it flies in.
					resp.RunAction(ScaleTo.Create(0.2f,1));
					resp.RunAction(MoveTo.Create(0.2f, new Vector3(UI.middle.x, UI.middle.y, -800)));
				}

				Scene.CurrentScene.m_inputBlocker.Show();
				Scene.CurrentScene.AddTimer(0.3f,delegate(Timer t) {
					
					ShowPointsText();
					
					foreach (MouseResponder resp in activeSprites)
					{
						resp.RunAction(MoveTo.Create(0.2f, new Vector3(UI.middle.x, UI.topSide + 200, -800)));

						Scene.CurrentScene.AddTimer(0.3f, delegate(Timer t2) {
							if (pairsFound == pairsTotal)
								WinLevel();
							
							activeSprites.Remove(resp);
							
							resp.Destroy();
						});
					}
					
					Scene.CurrentScene.m_inputBlocker.Hide();
				});
			}
		}
		else
		{
			if(shakeCoroutineList.Count > 0)
			{
				foreach(IEnumerator coroutine in shakeCoroutineList)
				{
					Scene.CurrentScene.StopCoroutine(coroutine);
				}
				shakeCoroutineList.Clear();
			}
			
			activeSprites.Clear();
			if (selectedSprite != mr)
			{
				activeSprites.Add(mr);
				
				selectedSprite = mr;
				
				shakeCoroutine = ShakePiece(mr);
				shakeCoroutineList.Add(shakeCoroutine);
				Scene.CurrentScene.StartCoroutine(shakeCoroutine);
			}
			else
			{
				selectedSprite = null;
			}
		}
	}
	
	/// <summary>
	/// Piles both copies of every chosen texture at the screen centre, or in double mode copy 0 on
	/// the first heap and copy 1 on the second, at random distinct depths. Pieces are handled by
	/// drag through HeapDown instead of clicks; with isBW copy 0 uses the black-and-white shader.
	/// No decoys are created.
	/// </summary>
	public static void GenerateHeap(List<string> groups, int pairsCount = 40, bool isDouble = false, bool isBW = false)
	{
		
		InitValues(pairsCount);
		
		List<Texture2D> allFiles = new List<Texture2D>();
		List<Texture2D> workingFiles = new List<Texture2D>();
		List<Texture2D> crystalsFiles = new List<Texture2D>();
		
		// One depth slot per sprite, 0 to 2 × pairsCount − 1; each sprite takes a random free slot
		// and removes it, so no two sprites share a depth.
		List<int> depthSlots = new List<int>();
		
		for (var i = 0; i < pairsCount * 2; i++)
			depthSlots.Add(i);
		
		foreach (string groupName in groups)
		{
			foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_elements/" + groupName))
			{
				allFiles.Add(tex);
			}
		}
		
		for(int i = 0; i < pairsCount; i ++)
		{
			var no = Random.Range(0,allFiles.Count);
			var picture = allFiles[no];
			
			allFiles.Remove(picture);

			workingFiles.Add(picture);
		}
		
		foreach (Texture2D tex in Resources.LoadAll<Texture2D>("ho_crystals/"))
		{
			crystalsFiles.Add(tex);
		}
		
		var imageX = UI.leftSide;
		var imageY = UI.bottomSide;
		
		
		// Starts true and toggles before use, so crystals go on the 2nd, 4th… textures.
		bool createCristal = true;
		foreach (Texture2D workTexture in workingFiles)
		{
			createCristal = !createCristal;
			
			for (int i = 0; i < 2 ; i++)
			{
				var slot = depthSlots[Random.Range(0,depthSlots.Count)];
				depthSlots.Remove(slot);
				
				// Slot 0 gives depth −300, slot 3 gives −315, and with 40 textures slot 79 gives
				// −695.
				float currentZ = -PAIRS_INTERVAL * slot + PAIRS_Z_OFFSET;
				
				string shaderString = "vexillum/Sprites/Normal";
				
				if(isBW && i == 0)
				{
					shaderString = "vexillum/Sprites/Black and white";
				}
				
				Sprite sprite = Sprite.Create("pair_" + workTexture.name, Shader.Find(shaderString), workTexture);
				
				sprite.transform.parent = Scene.CurrentScene.transform;
				
				sprite.HotSpotToCenter();
				
				if(!isDouble)
				{
					sprite.transform.localPosition = new Vector3(UI.middle.x, UI.middle.y, currentZ);
				}
				else if(i == 0)
				{
					sprite.transform.localPosition = new Vector3(HEAP_1_X, HEAP_1_Y,currentZ);
				}
				else
				{
					sprite.transform.localPosition = new Vector3(HEAP_2_X, HEAP_2_Y, currentZ);
				}
				
				sprite.transform.eulerAngles = new Vector3(0,0,Random.Range(0,360));
				
				float scl = 1f;
				sprite.transform.localScale = new Vector3(scl,scl,scl);
				
				sprite.visible = true;
				sprite.ignoreMouse = false;
				sprite.opacity = 1f;
				sprite.hitTestMap = Resources.Load("ho_atc_full/" + workTexture.name + ".png.atc", typeof(TextAsset)) as TextAsset;
				
				sprite.tag = "pair";
				
				// onMouseDown rather than onMouseClick: HeapDown decides on release whether the
				// press was a click or a drag.
				sprite.onMouseDown += HeapDown;
				
				sprite.Show();
				
				
				if (i == 0 && createCristal) {
					GenerateCrystal (crystalsFiles, sprite.pos.x, sprite.pos.y, currentZ);
				}
			}
		}
	}
	
	/// <summary>
	/// Starts a drag. Once the cursor is more than 2 units from the piece's start, the piece
	/// follows it with the grab offset kept. On release, a piece left within 30 units of its start
	/// counts as a click and goes to PairsClick; a real drag drops the selection instead.
	/// </summary>
	private static void HeapDown(MouseResponder mr)
	{
		AudioSystem.PlaySound("ho/heap_pick",false);
		
		var startPos = mr.transform.position;
		// Offset from cursor to piece at press time, added back on each move so the piece does not
		// jump to the cursor; a piece at (900, 500) pressed at (880, 520) gives (20, −20).
		var cursorDiffPos = (Vector2)startPos - App.mousePosition2D;
		
		App.TrackMouse(delegate(Vector2 mousePos) {
			if (Vector2.Distance(startPos, mousePos) > 2)
			{
				// A real drag stops every shake.
				if(shakeCoroutineList.Count > 0)
				{
					foreach(IEnumerator coroutine in shakeCoroutineList)
					{
						Scene.CurrentScene.StopCoroutine(coroutine);
					}
					shakeCoroutineList.Clear();
				}
				
				var x = mousePos.x;
				var y = mousePos.y;
				
				// Clamping applies to the cursor, not the piece: with the offset above, a cursor
				// pulled to x 100 is clamped to 300 and the piece lands at x 320.
				if (x < OFFSET_LEFT)
					x = OFFSET_LEFT;
				else if (x > App.ScreenWidth - OFFSET_RIGHT)
					x = App.ScreenWidth - OFFSET_RIGHT;
				if (y < OFFSET_BOTTOM)
					y = OFFSET_BOTTOM;
				else if (y > App.ScreenHeight - OFFSET_TOP)
					y = App.ScreenHeight - OFFSET_TOP;
				
				mr.transform.position = new Vector3(x, y, mr.transform.position.z) + (Vector3)cursorDiffPos;
			}
		},delegate(Vector2 mousePos) {
			AudioSystem.PlaySound("ho/heap_put",false);
			
			// The threshold measures the piece's own movement, so small jitters during a press
			// still select it.
			if (Vector2.Distance(startPos, mr.transform.position) < 30)
			{
				PairsClick(mr);
			}
			else
			{
				// After a drag the selection is dropped; the shakes were already stopped once
				// movement began.
				activeSprites.Clear();
				selectedSprite = null;
			}
		});
	}
	
	#endregion
	
	#region Clicks
	/// <summary>
	/// Decoys can be selected and shaken but never match: the next pair click sees a different name
	/// and takes the reselect branch. Clicking the same decoy again deselects it without shaking.
	/// </summary>
	private static void FakeClick(MouseResponder mr)
	{
		AudioSystem.PlaySound("ho/activate_" + Random.Range(1,4), false);
		
		if(shakeCoroutineList.Count > 0)
		{
			foreach(IEnumerator coroutine in shakeCoroutineList)
			{
				Scene.CurrentScene.StopCoroutine(coroutine);
			}
			shakeCoroutineList.Clear();
		}
		
		if (selectedSprite != mr)
		{
			shakeCoroutine = ShakePiece(mr);
			shakeCoroutineList.Add(shakeCoroutine);
			Scene.CurrentScene.StartCoroutine(shakeCoroutine);
			
			selectedSprite = mr;
		}
		else
		{
			selectedSprite = null;
		}
		
	}
	
	/// <summary>
	/// Given to a staying piece after its match; each click sends it to a random spot over 0.5 s at
	/// its own depth.
	/// </summary>
	private static void MovingClick(MouseResponder mr)
	{
		int x = Random.Range(OFFSET_LEFT, App.ScreenWidth - OFFSET_LEFT);
		int y = Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP);

		mr.RunAction(MoveTo.Create(0.5f, new Vector3(x,y,mr.transform.position.z)));
	}
	
	#endregion
	
	#region Crystals
	/// <summary>
	/// Adds a crystal on a matched piece's position and counts it in stats.crystalsTotal when
	/// created, so the total also covers crystals never clicked. An empty crystal list makes the
	/// random index fail.
	/// </summary>
	private static void GenerateCrystal(List<Texture2D> crystals, float imageX,float imageY, float pairZ)
	{
		stats.crystalsTotal++;
		
		Texture2D crystalTexture = crystals[Random.Range(0,crystals.Count)];
		
		Sprite sprite = Sprite.Create("crystal_" + crystalTexture.name, Shader.Find("vexillum/Sprites/Normal"), crystalTexture);
		
		sprite.transform.parent = Scene.CurrentScene.transform;
		
		sprite.HotSpotToCenter();
		
		// x and y equal the piece's; the +1 keeps the crystal off the piece's exact depth.
		sprite.transform.localPosition = new Vector3(imageX,imageY,pairZ + 1);
		sprite.transform.eulerAngles = new Vector3(0,0,Random.Range(0,360));
		sprite.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
		
		sprite.hitTestMap = Resources.Load("ho_crystals/" + crystalTexture.name + ".png.atc", typeof(TextAsset)) as TextAsset;
		
		
		sprite.onMouseClick += CrystalClick;
		
		sprite.Show();
	}
	
	/// <summary>
	/// Counts a crystal toward the next hint and the level stats, then flies it to a fixed point
	/// while scaling it to zero and destroys it 0.3 s later. At 9 crystals this click makes 10, so
	/// hintsCount rises by one and the count restarts at 0, shown as 0 of 10.
	/// </summary>
	private static void CrystalClick(MouseResponder mr)
	{
		// A crystal counts once, even when clicked again while it flies off.
		mr.onMouseClick -= CrystalClick;
		AudioSystem.PlaySound("ho/crystal_find_1",false);
		
		crystalsCount ++;
		stats.crystalsFound ++;
		
		if(crystalsCount == CRYSTALS_FOR_HINT)
		{
			LevelController.hintsCount ++;
			crystalsCount = 0;
			
			// The hint display is updated only while the in-game panel exists.
			if(IngamePanel.instance != null)
			{
				IngamePanel.instance.textHintsCount = LevelController.hintsCount;
				IngamePanel.BlinkHintReady();
			}
		}
		
		IngamePanel.UpdateHintFillCrystals(crystalsCount, CRYSTALS_FOR_HINT);
		
		mr.RunAction(MoveTo.Create(0.2f, new Vector3(1350, 59, -800)));
		mr.RunAction(ScaleBy.Create(0.2f, 0));
		
		Scene.CurrentScene.AddTimer(0.3f,delegate(Timer t) {
			// Unity's null test skips a crystal already destroyed in the meantime.
			if(mr != null)
				mr.Destroy();
		});
	}
	
	#endregion
	
	#region Actions
	/// <summary>
	/// Bounces a piece by MAX_COMBO_POINTS units (20) every 0.4 s until the piece is destroyed or
	/// the coroutine is stopped. Each cycle is a 0.2 s move up and a 0.2 s move back, which cancel
	/// out.
	/// </summary>
	static IEnumerator ShakePiece(MouseResponder mr)
	{
		if (mr != null) {
			
			int shakeDistance = MAX_COMBO_POINTS;
			
			// Unity's null comparison turns true once the piece is destroyed, ending the loop.
			while(mr != null)
			{
				MoveBy moveUp = MoveBy.Create(0.2f, new Vector3(0,shakeDistance,0));
				MoveBy moveDown = MoveBy.Create(0.2f, new Vector3(0,-shakeDistance,0));
				Repeat shakeRepeat = Repeat.Create(Sequence.Create(moveUp,moveDown),1); 
				
				mr.RunAction(shakeRepeat);
				
				yield return new WaitForSeconds(0.4f);
			}
		}
	}
	
	/// <summary>
	/// Runs for the whole level: every MOVING_INTERVAL seconds it picks one random piece and moves
	/// it over 0.4 s to a new spot, redrawing the spot while it is within 700 units of another
	/// collected object with the same name. WinLevel stops it through movingCoroutine.
	/// </summary>
	static IEnumerator MoveRandomPiece(List<Sprite> pieceList)
	{
		while(true)
		{
			// On an empty list Random.Range(0, 0) returns 0; the Count check then leaves piece
			// null and this round only waits.
			int index = Random.Range(0,pieceList.Count);
			Sprite piece = null;
			if(pieceList.Count > 0 && index < pieceList.Count)
			{
				piece = pieceList[index];
			}

			// Destroyed pieces compare equal to null in Unity and are skipped.
			if (piece != null) {
				
				imageXb = Random.Range(OFFSET_LEFT, App.ScreenWidth - OFFSET_RIGHT);
				imageYb = Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP);
				// Only same-named objects other than the piece itself are checked; nulls left by
				// destroyed objects are skipped.
				foreach (Sprite sa in _sceneGamingObjects) {
					
					if(sa != null)
					{
						if(sa.name == piece.name && sa!=piece)
						{
							if (Vector3.Distance(new Vector3(imageXb,imageYb, sa.transform.position.z), sa.transform.position) < 700)
							{
								while (Vector3.Distance(new Vector3(imageXb,imageYb, sa.transform.position.z), sa.transform.position) < 700)
								{
									imageXb = Random.Range(OFFSET_LEFT, App.ScreenWidth - OFFSET_RIGHT);
									imageYb = Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP);
								}
							}
						}
					}
				}
				// The chosen piece moves once, to the target drawn away from its copies.
				piece.spriteEndPos = new Vector3(imageXb, imageYb, piece.transform.position.z);
				piece.RunAction(MoveTo.Create(0.4f, new Vector3(imageXb, imageYb, piece.transform.position.z)));	
			}
			yield return new WaitForSeconds(MOVING_INTERVAL);
		}
	}
	
	#endregion
	
	#region Model
	
	/// <summary>
	/// Prepares shared state for a new level and must run before any placement. It loads saved
	/// score, hints and crystals, sets pairsTotal, creates or reuses the timer and starts it in
	/// timed modes, resets counters and stats, shows the in-game panel, finds scene_pairs, loads
	/// the explosion sheet and rebuilds the fifteen leaf slots.
	/// </summary>
	private static void InitValues(int pairsCount)
	{
		// TryParse on the saved value's text sets totalScore to 0 if the text does not parse.
		if(GameState.Has("score_total"))
		{
			int.TryParse(GameState.Get("score_total", 0).ToString(), out LevelController.totalScore);
		}
		else 
		{
			LevelController.totalScore = 0;
		}
			
		// With no saved value, hintsCount keeps whatever LevelController already holds.
		if(GameState.Has("hints_count"))
		{
			int.TryParse(GameState.Get("hints_count", 0).ToString(), out LevelController.hintsCount);
		}
			
		// A profile with no crystals saved starts from zero; a saved count carries on.
		crystalsCount = 0;
		if(GameState.Has("crystals_count"))
		{
			int.TryParse(GameState.Get("crystals_count", 0).ToString(), out crystalsCount);
		}
			
		pairsTotal = pairsCount;
		isStaying = false;
		// Reused across levels; after WinLevel's Destroy, Unity's == null is true and a new
		// component is added.
		if(levelTimer == null)
		{
			levelTimer = Scene.CurrentScene.gameObject.AddComponent<Timer>();
		}
		// A gameType above 0 runs against the clock: the base time comes from the heap or pairs
		// attributes, and LoseLevel is the timer's callback.
		if (Profiles.current.options.gameType > 0) {

			if (LevelController.levelMode == LevelController.LevelMode.Heap) {
				levelTimer.Init(LevelController.heapAttributes.baseTime, LoseLevel, true);
			} else {
				levelTimer.Init(LevelController.pairsAttributes.baseTime, LoseLevel, true);
			}

			lastPairTime = levelTimer.timeToFire;

		}
		else
			levelTimer.Init();
		
		if(IngamePanel.instance != null)
		{
			Scene.CurrentScene.AddTimer(0.1f, delegate(Timer t) {
				IngamePanel.instance.textCurrentScore = 0;
				IngamePanel.instance.textHintsCount = LevelController.hintsCount;
				IngamePanel.instance.textTotalScore = LevelController.totalScore;
				IngamePanel.instance.textPairsLeft = pairsTotal;
				// Time is shown as minutes:seconds with two-digit seconds, so 605 seconds shows as
				// 10:05.
				IngamePanel.instance.textTimeLeft = string.Format("{0}:{1:00}", (int)levelTimer.timeToFire / 60, (int)levelTimer.timeToFire % 60 );
				
				IngamePanel.UpdateHintFillCrystals(crystalsCount, CRYSTALS_FOR_HINT);
				
			});
			
		}
		// The level score restarts here, while totalScore carries on from the saved value.
		LevelController.currentScore = 0;
		pairsFound = 0;
		// Every level starts the combo clock from the timer, so the first match is a combo only
		// within COMBO_TIME of the start.
		lastPairTime = levelTimer.timeToFire;
		
		comboMultiplier = 1;
		
		stats.levelScore = 0;
		stats.levelTime = 0;
		stats.crystalsFound = 0;
		stats.crystalsTotal = 0;
		stats.totalCombos = 0;
		stats.longestCombo = 0;
		stats.comboScore = 0;
		stats.hintsUsed = 0;
		
		ShowPanel();
		
		IngamePanel.instance.m_levelCompletePanel.transform.position = new Vector3(890, 1130, -5000);
		
		//Bomb
		scene_pairs = GameObject.Find("scene_pairs");
		
		// Sheet used by BombClick's explosion, 6 columns by 7 rows.
		bExplTex = Resources.Load<Texture2D>("ho_bombs/explosion_[00-39]");
		
		// Fifteen leaf slots, five columns by three rows, all at depth −800; rebuilt each level
		// because GenerateLeaves and changeLeaftPos take entries out.
		List<Vector3> vecs = new List<Vector3>();
		vecs.Add(new Vector3(390, 850, -800));
		vecs.Add(new Vector3(670, 850, -800));
		vecs.Add(new Vector3(970, 850, -800));
		vecs.Add(new Vector3(1245, 850, -800));
		vecs.Add(new Vector3(1535, 850, -800));
		vecs.Add(new Vector3(390, 550, -800));
		vecs.Add(new Vector3(670, 550, -800));
		vecs.Add(new Vector3(970, 550, -800));
		vecs.Add(new Vector3(1245, 550, -800));
		vecs.Add(new Vector3(1535, 550, -800));
		vecs.Add(new Vector3(390, 260, -800));
		vecs.Add(new Vector3(670, 260, -800));
		vecs.Add(new Vector3(970, 260, -800));
		vecs.Add(new Vector3(1245, 260, -800));
		vecs.Add(new Vector3(1535, 260, -800));
		
		defaultPosForLeaves = vecs;
	}
	
	/// <summary>
	/// Shows the in-game panel, then toggles its components and frame when the instance exists.
	/// </summary>
	private static void ShowPanel()
	{
		IngamePanel.Show();
		
		if(IngamePanel.instance != null)
		{
			IngamePanel.instance.ShowHideIngamePanelComponents();
			IngamePanel.instance.ChangeFrameTextureBonusLevel();
		}
	}
	
	/// <summary>
	/// Waits two seconds, clears winLevelPending so a later level can win again, then loads the
	/// end-level scene.
	/// </summary>
	public static IEnumerator ShowLevelCompletMassage()
	{
		yield return new WaitForSeconds(2);
		
		winLevelPending = false;
		
		App.LoadLevel("scene_endlevel");
	}

	
	/// <summary>
	/// Rebuilds _sceneGamingObjects from scene_pairs' direct children whose names contain fake,
	/// crystal, pair or bomb, so leaves are included only if their names contain one of those
	/// words. Comparing each Contains with flag, which is true, equals testing it directly, and the
	/// single | evaluates all four tests.
	/// </summary>
	public static void FindAllToolsAtScene()
	{
		bool flag = true;
		_sceneGamingObjects = new List<Sprite>();
		for (int i = 0; i < scene_pairs.transform.childCount; i ++)
		{
			if(scene_pairs.transform.GetChild(i).name.Contains("fake") == flag | scene_pairs.transform.GetChild(i).name.Contains("crystal") == flag |
			   scene_pairs.transform.GetChild(i).name.Contains("pair") == flag | scene_pairs.transform.GetChild(i).name.Contains("bomb") == flag )
			{
				// GetComponent returns null for a child without a Sprite; every reader of the list
				// skips null entries.
				_sceneGamingObjects.Add(scene_pairs.transform.GetChild(i).GetComponent<Sprite>());
			}
		}
	}
	
	/// <summary>
	/// End-of-level sequence: blocks input, sends each collected object to its y mirrored below
	/// zero at depth −900, so y 540 goes to −540, starts the level-complete panel, then after three
	/// seconds clears winLevelPending and loads the end-level scene. ToList copies the list so a
	/// rebuild during the waits cannot disturb the loop.
	/// </summary>
	static IEnumerator WhaitForDown()
	{
		
		Scene.CurrentScene.m_inputBlocker.Show();
		foreach (Sprite sa in _sceneGamingObjects.ToList())
		{
			// A WaitForSeconds this short resumes on a later frame, so the objects start moving
			// one after another.
			yield return new WaitForSeconds(0.001f);

			if (sa != null) {
				sa.RunAction (MoveTo.Create (0.5f, new Vector3 (sa.transform.position.x, sa.transform.position.y * -1, -900f)));	
			}
		}
		
		Scene.CurrentScene.StartCoroutine(IngamePanel.instance.LevelCompletePanelShow());
		
		yield return new WaitForSeconds(3);
		
		winLevelPending = false;
		
		App.LoadLevel("scene_endlevel");
	}
	
	
	
	
	/// <summary>
	/// Adds one bomb with a random texture at the given x and y, at depth pairZ plus 0–299. Its
	/// name is the bare texture name, which BombClick compares with "bomb" to decide on the
	/// explosion.
	/// </summary>
	public static void GenerateBombs(List<Texture2D> bombs, float imageX,float imageY, float pairZ)
	{
		Texture2D bombTexture = bombs[Random.Range(0,bombs.Count)];
		
		Sprite sprite = Sprite.Create(bombTexture.name, Shader.Find("vexillum/Sprites/Normal"), bombTexture);
		
		sprite.transform.parent = Scene.CurrentScene.transform;
		
		sprite.HotSpotToCenter();
		
		sprite.transform.localPosition = new Vector3(imageX,imageY,pairZ + Random.Range(0,300));
		sprite.transform.eulerAngles = new Vector3(0,0,Random.Range(0,360));
		sprite.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
		
		sprite.hitTestMap = Resources.Load("ho_bombs/" + bombTexture.name + ".png.atc", typeof(TextAsset)) as TextAsset;
		
		sprite.onMouseClick += BombClick;
		
		sprite.Show();
	}
	
	/// <summary>
	/// Destroys the clicked bomb, refreshes the object list, stops shakes and starts
	/// BombShakeItems, which pulls every collected object to the bomb and then scatters them. A
	/// bomb named exactly "bomb" with no children also plays an explosion animation.
	/// </summary>
	static void BombClick(MouseResponder mr)
	{
		AudioSystem.PlaySound("ho/bomb_click",false);
		
		mr.Destroy();
		
		FindAllToolsAtScene();
		
		if(shakeCoroutineList.Count > 0)
		{
			foreach(IEnumerator coroutine in shakeCoroutineList)
			{
				Scene.CurrentScene.StopCoroutine(coroutine);
			}
			shakeCoroutineList.Clear();
		}
		
		// StartCoroutine runs the body up to its first yield at once, so the bomb's position is
		// read in this frame, before Unity's end-of-frame Destroy removes the bomb.
		Scene.CurrentScene.StartCoroutine(BombShakeItems(mr));
		
		//Explosion
		if(mr.name == "bomb" & mr.transform.childCount == 0)
		{
			// 42 frames at 24 FPS last about 1.75 s, after which onFinish destroys the animation
			// sprite.
			Sprite bombExplosioniImage = Sprite.Create("bombExplosion", Shader.Find("vexillum/Sprites/Normal"), bExplTex);
			bombExplosioniImage.transform.parent = scene_pairs.transform;
			bombExplosioniImage.transform.position = new Vector3(mr.transform.position.x - 317, mr.transform.position.y - 286, -800);
			bombExplosioniImage.colsCount = 6;
			bombExplosioniImage.rowsCount = 7;
			bombExplosioniImage.framesCount = 42;
			bombExplosioniImage.FPS = 24;
			bombExplosioniImage.scale = new Vector2(0.35f,0.35f);
			AudioSystem.PlaySound("ho/bomb_explode",false);
			bombExplosioniImage.PlayAnimation(ChangeType.StartToEnd).onFinish += () => {
				bombExplosioniImage.Destroy();
			};
		}
	}
	
	/// <summary>
	/// Two stages: every collected object moves over 0.3 s to the bomb's x and y, keeping its own
	/// depth. After 0.3 s each gets a random target at least MIN_DISTANCE from the targets already
	/// given to same-named objects in this scatter, and moves there over 0.4 s.
	/// </summary>
	static IEnumerator BombShakeItems(MouseResponder mr)
	{
		//Shake at start
		foreach (Sprite sa in _sceneGamingObjects)
		{
			if(sa != null)
			{
				explPos = new Vector3(mr.transform.position.x, mr.transform.position.y, sa.transform.position.z);
				sa.RunAction(MoveTo.Create(0.3f, explPos));
			}
			
		}
		
		//Another shaking end
		yield return new WaitForSeconds(0.3f);
		// Starts empty each scatter, so only objects placed earlier in this loop constrain the
		// next one.
		newListForTools = new List<Sprite>();
		foreach (Sprite sa in _sceneGamingObjects)
		{
			if(sa != null)
			{
				
				
				imageXb = Random.Range(OFFSET_LEFT, App.ScreenWidth - OFFSET_RIGHT);
				imageYb = Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP);
				
				
				foreach (Sprite sp in newListForTools.ToList())
				{
					if(sa.name == sp.name && sa!=sp)
					{
						// Compares with spriteEndPos, the target already given to the earlier
						// copy, because that copy is still on its way there.
						if (Vector3.Distance(new Vector3(imageXb,imageYb, sa.transform.position.z), sp.spriteEndPos) < MIN_DISTANCE)
						{
							while (Vector3.Distance(new Vector3(imageXb,imageYb, sa.transform.position.z), sp.spriteEndPos) < MIN_DISTANCE)
							{
								imageXb = Random.Range(OFFSET_LEFT, App.ScreenWidth - OFFSET_RIGHT);
								imageYb = Random.Range(OFFSET_BOTTOM, App.ScreenHeight - OFFSET_TOP);
							}
						}
					}
				}
				
				// Recorded so later same-named objects in this loop keep clear of this target.
				sa.spriteEndPos = new Vector3(imageXb, imageYb, sa.transform.position.z);
				sa.RunAction(MoveTo.Create(0.4f, new Vector3(imageXb, imageYb, sa.transform.position.z)));
				
				
				newListForTools.Add(sa);
			}
		}
	}
	/// <summary>
	/// Places one leaf on a random free slot and removes that slot, so leaves never share a slot;
	/// leaves are dragged, not clicked. nameLeaft is appended so each leaf's name is distinct.
	/// </summary>
	public static void GenerateLeaves(List<Texture2D> leaves, int nameLeaft)
	{
		Texture2D leadsTexture = leaves[Random.Range(0,leaves.Count)];
		
		Sprite sprite = Sprite.Create(leadsTexture.name + nameLeaft, Shader.Find("vexillum/Sprites/Normal"), leadsTexture);
		
		
		sprite.transform.parent = Scene.CurrentScene.transform;
		
		sprite.HotSpotToCenter();
		
		int slotIndex = Random.Range(0,defaultPosForLeaves.Count);
		sprite.transform.localPosition = defaultPosForLeaves[slotIndex];
		
		// spriteEndPos records the slot the leaf owns; DragLeaft gives that slot back when the
		// leaf is picked up.
		if(sprite.spriteEndPos == new Vector3(0,0,0))
			sprite.spriteEndPos = defaultPosForLeaves[slotIndex];
		
		defaultPosForLeaves.RemoveAt(slotIndex);
		
		sprite.transform.eulerAngles = new Vector3(0,0,Random.Range(0,360));
		
		
		sprite.hitTestMap = Resources.Load("ho_leaves/" + leadsTexture.name + ".png.atc", typeof(TextAsset)) as TextAsset;
		
		sprite.onMouseDown += DragLeaft;
		
		sprite.Show();
	}
	
	/// <summary>
	/// Picking a leaf up returns its slot to the free list and clears spriteEndPos. The leaf
	/// follows the clamped cursor with no grab offset, so its centre jumps to the cursor once
	/// movement passes 2 units; on release changeLeaftPos snaps it to the nearest free slot.
	/// </summary>
	public static void DragLeaft(MouseResponder mr)
	{
		AudioSystem.PlaySound("ho/heap_pick",false);

		var startPos = mr.transform.position;
		defaultPosForLeaves.Add(mr.spriteEndPos);
		mr.spriteEndPos = new Vector3();
		
		App.TrackMouse(delegate(Vector2 mousePos) {
			if (Vector2.Distance(startPos, mousePos) > 2)
			{
				var x = mousePos.x;
				var y = mousePos.y;
				
				if (x < OFFSET_LEFT)
					x = OFFSET_LEFT;
				else if (x > App.ScreenWidth - OFFSET_RIGHT)
					x = App.ScreenWidth - OFFSET_RIGHT;
				if (y < OFFSET_BOTTOM)
					y = OFFSET_BOTTOM;
				else if (y > App.ScreenHeight - OFFSET_TOP)
					y = App.ScreenHeight - OFFSET_TOP;
				
				mr.transform.position = new Vector3(x, y, mr.transform.position.z);
			}
		},delegate(Vector2 mousePos) {
			AudioSystem.PlaySound("ho/heap_put",false);
			
			changeLeaftPos(mr);
		});
	}
	
	/// <summary>
	/// Snaps a dropped leaf to the closest free slot and takes that slot out of the list. DragLeaft
	/// returned the leaf's own slot on pickup, so at least one slot is free. All slots share depth
	/// −800, so depth does not change which is nearest: dropped at (700, 600), slot (670, 550) at
	/// 58.3 beats (670, 850) at 251.8.
	/// </summary>
	static void changeLeaftPos(MouseResponder mr)
	{
		float nearestDistance = 2000;
		Vector3 nearestSlot = new Vector3();
		foreach(Vector3 slot in defaultPosForLeaves)
		{
			if(Vector3.Distance(mr.transform.position, slot) < nearestDistance)
			{
				nearestDistance = Vector3.Distance(mr.transform.position, slot);
				
				nearestSlot = slot;
			}
		}
		mr.spriteEndPos = nearestSlot;
		mr.RunAction(MoveTo.Create(0.1f, nearestSlot));
		defaultPosForLeaves.Remove(mr.spriteEndPos);
	}
	
	/// <summary>
	/// Win level action
	/// </summary>
	private static bool winLevelPending = false;
	/// <summary>
	/// Guarded by winLevelPending, so only its first call per level runs, although every flying
	/// piece's timer may call it. It stores time left, adds bonuses, writes totals, hints,
	/// crystals, a completion flag and stats to GameState, stops random movement and starts
	/// WhaitForDown. In timed mode with no hints used and 42 seconds left, currentScore gains 500 +
	/// 2100 and totalScore only 2100.
	/// </summary>
	public static void WinLevel()
	{
		
		if(!winLevelPending)
		{
			
			winLevelPending = true;
			
			LevelController.lastTime = (int)levelTimer.timeToFire;
			
			GameState.Set("stats_hintsused", stats.hintsUsed);
			if(stats.hintsUsed == 0)
				LevelController.currentScore += 500;
			
			if (Profiles.current.options.gameType > 0) {
				LevelController.currentScore += LevelController.lastTime * 50;
				LevelController.totalScore += LevelController.lastTime * 50;
			} else {
				LevelController.currentScore += LevelController.GetThreeStarsScore (int.Parse (Profiles.current.lastLevel), LevelController.LevelMode.None);
			}
			
			LevelController.SaveMaxCompleteLevel();

			if(GameState.Has("sand_watch_count"))
			{
				GameState.Set("sand_watch_count", LevelController.sandWatchCount);
			}
			
			IngamePanel.instance.GetCorrectCountOfSW();
			
			LevelController.SaveLevelScoreForStars();
			
			// Unity's Destroy takes effect at the end of the frame, so levelTimer.timeToFire is
			// still readable for the stats below.
			Object.Destroy(levelTimer);
			
			GameState.Set("score_total", LevelController.totalScore);
			GameState.Set("hints_count", LevelController.hintsCount);
			GameState.Set("crystals_count", crystalsCount);
			
			GameState.Set("level_" + Profiles.current.lastLevel + "_completed");
			
			//Статистика---------------
			if(LevelController.levelMode == LevelController.LevelMode.Heap)
				stats.levelTime = LevelController.heapAttributes.baseTime - (int)levelTimer.timeToFire;
			else
				stats.levelTime = LevelController.pairsAttributes.baseTime - (int)levelTimer.timeToFire;
			
			// levelTime above is base time minus time left, so a 300-second base with 42 seconds
			// left gives 258; the score stored here already includes the bonuses.
			stats.levelScore = LevelController.currentScore;
			
			GameState.Set("stats_levelscore", stats.levelScore);
			GameState.Set("stats_leveltime", stats.levelTime);
			GameState.Set("stats_crystalsfound", stats.crystalsFound);
			GameState.Set("stats_crystalstotal", stats.crystalsTotal);
			GameState.Set("stats_totalcombos", stats.totalCombos);
			GameState.Set("stats_longestcombo", stats.longestCombo);
			GameState.Set("stats_comboscore", stats.comboScore);
			
			if(movingCoroutine!=null)
				Scene.CurrentScene.StopCoroutine(movingCoroutine);
			
			// Refreshes the object list just before WhaitForDown sends those objects off.
			FindAllToolsAtScene();
			Scene.CurrentScene.StartCoroutine(WhaitForDown());
		}
	}
	
	/// <summary>
	/// Timer-callback adapter for the parameterless LoseLevel.
	/// </summary>
	private static void LoseLevel(Timer timer)
	{
		LoseLevel();
	}
	
	/// <summary>
	/// Lose Level action, using by timer, reset the game
	/// </summary>
	private static void LoseLevel()
	{
		// Shows the time-over dialog; its callback restarts the level, passing the first bonus
		// level's index when the current heap or pairs attributes mark a bonus level and −1
		// otherwise.
		MessageDialog.DoShow("message_dialog", Localization.GetString("time_over", "common"), delegate(MessageDialog dialog) {
			
			if (LevelController.levelMode == LevelController.LevelMode.Heap) {
				if (LevelController.heapAttributes.bonusLevelIndex != -1) {
					LevelController.RestartCurrentLevel (((LevelController.HeapAttributes)LevelController.bonuselevels[0]).bonusLevelIndex);
				} else {
					LevelController.RestartCurrentLevel (-1);
				}
			} else {
				if (LevelController.pairsAttributes.bonusLevelIndex != -1) {
					LevelController.RestartCurrentLevel (((LevelController.PairsAttributes)LevelController.bonuselevels[0]).bonusLevelIndex);
				} else {
					LevelController.RestartCurrentLevel (-1);
				}

			}

		}, 14f); 
	}
	
	#endregion

	#region Tools

	/// <summary>
	/// Refreshes the time left text.
	/// </summary>
	public static void Update()
	{
		// Seconds are two digits, so 125 seconds shows as 2:05. The class is not a MonoBehaviour,
		// so callers must invoke this static Update themselves.
		if(levelTimer != null && IngamePanel.instance != null)
		{
			IngamePanel.instance.textTimeLeft = string.Format("{0}:{1:00}", (int)levelTimer.timeToFire / 60, (int)levelTimer.timeToFire % 60 );
		}
	}	
	#endregion
	
	/// <summary>
	/// Scores one match: 5 base points plus a combo bonus when it comes less than COMBO_TIME
	/// seconds after the last match, treating timeToFire as time remaining. Quick matches in a row
	/// earn 10, 15, 20, 25, then 25 again because the bonus is capped at 20; a slow match earns 5
	/// and resets the multiplier to 1.
	/// </summary>
	public static void AddPoints()
	{
		var gainPoints = 0;
		// The timer counts down, so the previous reading minus the current one is the elapsed
		// time: 120 then 117 gives 3 seconds, a combo.
		var sinceLastPair = lastPairTime - levelTimer.timeToFire;
		
		lastPairTime = levelTimer.timeToFire;
		
		if(sinceLastPair < COMBO_TIME)
		{
			stats.totalCombos ++;
			
			Debug.Log("Combo!!");
			// Post-increment: the current multiplier sets this bonus, then rises for the next
			// combo.
			gainPoints = (int)Mathf.Round(POINTS_FOR_PAIR * comboMultiplier ++);
			if(gainPoints > MAX_COMBO_POINTS)
				gainPoints = MAX_COMBO_POINTS;
			
			stats.comboScore += gainPoints;
		
			// longestCombo stores the raised multiplier, so a single quick match already records
			// 2.
			if(comboMultiplier > stats.longestCombo)
				stats.longestCombo = comboMultiplier;
			
			ShowComboText();
		}
		else
		{
			comboMultiplier = 1;
		}
		
		LevelController.currentScore += POINTS_FOR_PAIR + gainPoints;
		LevelController.totalScore += POINTS_FOR_PAIR + gainPoints;
		
		if(IngamePanel.instance != null)
		{
			IngamePanel.instance.textCurrentScore = LevelController.currentScore;
			IngamePanel.instance.textTotalScore = LevelController.totalScore;
		}
		// Saved for ShowPointsText, which the click handlers call 0.3 s later.
		showPointsCeaper = (POINTS_FOR_PAIR + gainPoints).ToString();
		IngamePanel.instance.ProgresBarAction();
	}	
	/// <summary>
	/// Resets the points text's position, then fades it out over 1 s while it rises.
	/// </summary>
	public static void ShowPointsText()
	{
		IngamePanel.instance.m_pointsText.transform.position = new Vector3(1003f, 539f, -900);
		IngamePanel.instance.m_pointsText.GetComponent<TextMesh>().text = showPointsCeaper;
		
		IngamePanel.instance.m_pointsText.RunAction(FadeOut.Create(1));
		IngamePanel.instance.m_pointsText.RunAction(MoveTo.Create(0.75f, new Vector3(UI.middle.x + 100, 620, -900)));
	}
	/// <summary>
	/// Resets the combo text's scale and position, then fades it out over 1.5 s while it rises to y
	/// 620.
	/// </summary>
	public static void ShowComboText()
	{
		IngamePanel.instance.m_comboText.transform.localScale = new Vector3(0.8f,0.8f,1);
		IngamePanel.instance.m_comboText.transform.position = new Vector3(789, 515, -900);
		
		IngamePanel.instance.m_comboText.RunAction(FadeOut.Create(1.5f));
		IngamePanel.instance.m_comboText.RunAction(MoveTo.Create(1.1f, new Vector3(789, 620, -900)));
	}
	
	/// <summary>
	/// Copies a rectangle of pixels into a new texture and returns it, or returns null with a
	/// warning when the rectangle falls outside the source. GetPixels needs a readable source
	/// texture, and Apply uploads the new pixels so the result can be drawn.
	/// </summary>
	public static Texture2D CropTexture(Texture2D _source, Rect _rect)
	{	
		// _rect is within _source
		if (_rect.x < 0 || _rect.y < 0   
		    || _rect.width < 0 || _rect.x + _rect.width > _source.width
		    || _rect.height < 0 || _rect.y + _rect.height > _source.height)
		{
			Debug.LogWarning("Crop is impossible! Crop _rect should be within _source rect");
			return null;
		}
		
		Color[] pixels = _source.GetPixels((int)_rect.x, (int)_rect.y, (int)_rect.width	, (int)_rect.height);
		Texture2D result = new Texture2D((int)_rect.width, (int)_rect.height);
		result.SetPixels(pixels);
		
		result.Apply();
		
		return result;
		
	}
	
	//Проверяем расстояние каждого нового расположения со старыми координатами для избежания наложений.
	static bool CheckDistance(Vector3 candidate, List<Vector3> coordsList )
	{
		// True unless some stored point lies strictly between 0 and MIN_DISTANCE away; zero is
		// skipped so a point already in the list does not reject itself. Stored (500, 500) and
		// candidate (700, 600) are 223.6 apart and fail; (900, 500) is 400 away and passes; an
		// empty list always passes.
		foreach( Vector3 stored in coordsList)
		{
			var distance = Vector3.Distance(candidate,stored);
			
			if (distance > 0 && distance < MIN_DISTANCE)
			{
					return false;
			}
		}
		
		return true;
	}
	
} // class end
