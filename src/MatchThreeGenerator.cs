/*
 * Runs an 11-column by 7-row match-three level entirely through static state, with
 * _completedMatchesArray as the board that nearly every method reads and writes and each chip's
 * Chips component holding its own Row and Column. FillInField must run first: it resets the goal
 * counters, loads level settings and textures, shuffles a colour pool until no three in a line
 * remain, spawns chips and top-row anchors, places them, and starts the idle hint timer and the
 * bleak wave. Dragging a chip onto a neighbour, a hint erase, a double-clicked bomb and the sweep
 * after a win each start the TotalSwapCollapse coroutine. That coroutine swaps, gathers lines and
 * bomb ranges, clears them through MakeMatching, drops chips with Collapse, refills with
 * CreateNewChips and rescans in rounds until nothing is left. At the end CheckWin reopens input,
 * shows the loss dialog, or starts the final bomb sweep that leads into WinLevel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Actions;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class MatchThreeGenerator
{
    #region Variables
    //THE GRID 
    private static int _columnsNum = 11;
    /// <summary>
    /// Row count of the board; row 0 is the top row on screen and row 6 the bottom, because y falls
    /// by one pitch per row.
    /// </summary>
    private static int _rowsNum = 7;
    /// <summary>
    /// Edge length in pixels of a chip, bomb or anchor sprite; the cell pitch below is two pixels
    /// larger, which leaves a gap between neighbours.
    /// </summary>
    private static int _chipSize = 120;
    /// <summary>
    /// Distance between neighbouring cell centres on both axes. GetCurrentPos and
    /// GetCurrentPosForTiles multiply Row and Column by it, so a chip in column 3 sits at x = 351 +
    /// 3 * 122 = 717.
    /// </summary>
    private static int _chipSizeAndBorder = 122;
    /// <summary>
    /// Starting y of the first new chip in a column: 122 + 922 = 1044, one pitch above the top
    /// row's y of 922. CreateNewChips stacks further new chips 122 higher each, so they fall in
    /// from above the board.
    /// </summary>
    private static int _newChipsStartY = _chipSizeAndBorder + OFFSET_TOP;

    /// <summary>
    /// x of column 0's centre in local space; GetCurrentPos, GetCurrentPosForTiles, CreateAnchor
    /// and the falling target in TotalSwapCollapse all start from it.
    /// </summary>
    public const int OFFSET_LEFT = 351;
    public const int OFFSET_RIGHT = 300;
    public const int OFFSET_BOTTOM = 200;
    /// <summary>
    /// y of row 0's centre; lower rows sit 122 lower each, so row 6 is at 922 - 6 * 122 = 190,
    /// which is the 190 used as the falling target base in TotalSwapCollapse.
    /// </summary>
    public const int OFFSET_TOP = 922;
    //END THE GRID


    public static int moves;
    /// <summary>
    /// Whether the level shows an anchor counter at all; read from the level attributes in
    /// InitValues.
    /// </summary>
    private static bool _isAnchor;
    /// <summary>
    /// Anchors still to collect. DecreaseAnchorCount lowers it for each anchor cleared, and
    /// CheckWin wins when it reaches 0; ResetData parks it at -1 so an anchor-free level never
    /// meets that test.
    /// </summary>
    private static int _anchorOnLevel;
    /// <summary>
    /// Largest number of anchors allowed on the board at once; GenerateAnchors places this many in
    /// row 0 at start and TotalSwapCollapse only spawns more while fewer are present.
    /// </summary>
    private static int _anchorOnMoment;

    /// <summary>
    /// First goal colour as a 1-based index, so 0 means the level has no first goal; InitValues
    /// subtracts 1 to reach the texture and tag.
    /// </summary>
    private static int _firstCToF;
    /// <summary>
    /// Chips of the first goal colour still to clear. ResetData sets -1, which keeps MakeMatching
    /// and GetPotentialMathes from treating an unused goal as active; CheckWin wins when it reaches
    /// 0.
    /// </summary>
    private static int _countFirstCToF; // count first chip to find
    private static int _secondCToF;
    private static int _countSecondCToF;//count second chip to find
    public static Timer levelTimer = null;
    /// <summary>
    /// Per-colour chip counts from the level, copied into _countOfChipsByColor to build the
    /// starting pool.
    /// </summary>
    private static int _whiteChipsCount, _blueChipsCount, _redChipsCsount, _greenChipsCount, _purpleChipsCount, _yellowChipsCount;

    /// <summary>
    /// Chip counts in texture order (white, blue, red, green, purple, yellow); InitMatchesArray
    /// writes that many entries of each colour into _matchesArray, so together they should fill the
    /// 77 cells.
    /// </summary>
    private static int[] _countOfChipsByColor;

    /// <summary>
    /// Chip picked as the bomb spot by MatchingChipsAfterEverythingIsDown for a group larger than
    /// three; TotalSwapCollapse only checks that it is set before building a bomb group.
    /// </summary>
    private static MouseResponder goForBombPlase = new MouseResponder();

    /// <summary>
    /// Parent transform of every chip, bomb, anchor and most effects; the clean-up at the end of
    /// TotalSwapCollapse walks its children to destroy hidden chips.
    /// </summary>
    private static Transform _chipsParent;

    /// <summary>
    /// Chip textures indexed by colour 0..5. Their names must parse as integers, because
    /// InitMatchesArray stores the name minus 1 as the colour value.
    /// </summary>
    private static List<Texture> _chipsTexture; //[6]
    private static List<GameObject> _createdChips;//Creating of chips

    public static bool matchHintPush = false;//Player use hint or not
    //Util things
    private static int[] _matchesArray;
    /// <summary>
    /// The live board, indexed [row, column]. A null cell means the chip there was cleared and not
    /// yet refilled, which Collapse and CreateNewChips look for.
    /// </summary>
    private static Sprite[,] _completedMatchesArray;
    /// <summary>
    /// Starting colour of each cell, indexed [row, column]; CreateChipSprite and GetRandomChip turn
    /// these numbers into textures and tags.
    /// </summary>
    private static int[,] _catsArray;

    /// <summary>
    /// First chip the player pressed; null when nothing is selected. MouseDownFunc and
    /// MouseEnteredFunc use it with _BGOject to form a swap.
    /// </summary>
    private static GameObject _AGOject;
    private static GameObject _BGOject;
    /// <summary>
    /// Set once a swapped or hint-cleared chip has joined _totalMatches; TotalSwapCollapse only
    /// sends plain _totalMatches to MakeMatching when this or a deferred bomb is present.
    /// </summary>
    private static bool _commonTotalMatch = false;
    /// <summary>
    /// Matches of more than three found on the first swapped chip; TotalSwapCollapse turns their
    /// count into a bomb at that chip's cell and then clears the list.
    /// </summary>
    private static List<GameObject> _matchListA = new List<GameObject>();
    private static List<GameObject> _matchListB = new List<GameObject>();

    /// <summary>
    /// Coroutine handles kept so StopCheckForPotentialMatches can stop exactly the running hint
    /// loop, nudge and bleak display.
    /// </summary>
    private static IEnumerator CheckPotentialMatchesCoroutine;
    private static IEnumerator AnimatePotentialMatchesCoroutine;
    private static IEnumerator MovePotentialMatchesCoroutine;
    /// <summary>
    /// Last hint candidate; holds the chips to nudge and highlight, and
    /// ResetPositionForPotentialMatches puts them back on their cells.
    /// </summary>
    private static List<GameObject> _potentialMatches;

    /// <summary>
    /// Per-column anchor plan for row 0 built by GenerateAnchors: 1 places an anchor, -1 blocks a
    /// neighbour so two anchors never sit side by side, 0 is free.
    /// </summary>
    private static int[] _anchorArr;
    private static List<Texture> _animDestroy;
    private static List<Texture> _bombsTexture; //[4]
    private static List<Texture> _bombExplosion; //[4]
    private static Texture _anchorTexture;
    /// <summary>
    /// Anchors that fell inside the last bomb range; GetBombsNeihbers replaces the list on every
    /// call and never adds anchors to the hit list itself.
    /// </summary>
    private static List<GameObject> _anchorCollapse;
    public static int yArr;//for test       
    public static int xArr; //for test
    private static Texture _hintAnimDestroyTexture;
    private static GameObject gridMatchHighLight;
    /// <summary>
    /// Bombs caught inside another bomb's range. TotalSwapCollapse explodes them in a loop after
    /// the first bomb, and that loop clears the list when it finishes.
    /// </summary>
    private static List<GameObject> _deferredExplosion;
    private static List<Texture> _emersionBombAnim;
    /// <summary>
    /// Bomb clicked once; a second click on the same object fires it through BombClick.
    /// </summary>
    private static GameObject _currentBomb;//bomb for two clicks explosion 
    private static List<Texture> _bleakList;
    /// <summary>
    /// Groups of three or more found after chips settle; each entry is one merged group. A
    /// non-empty list keeps the TotalSwapCollapse loop running for another round.
    /// </summary>
    private static List<IEnumerable<GameObject>> _totalResultList;
    /// <summary>
    /// Chips to clear in the current round. Each round ends by replacing it with an empty list, so
    /// only anchors or last-bombing hits carry into the next check.
    /// </summary>
    private static IEnumerable<GameObject> _totalMatches;
    private static List<GameObject> _highLightFild;
    /// <summary>
    /// Board phase that gates input: MouseDownFunc only starts a selection in None, the collapse
    /// loop keeps running in EraseMatch, BombExplosion or AnchorMatch, and CheckWin returns it to
    /// None.
    /// </summary>
    private static GameActiosState _state;

    /// <summary>
    /// The last two objects passed to Swap; UndoSwap swaps them again to restore the board or the
    /// copy.
    /// </summary>
    static GameObject _backupGA; //Backup
    static GameObject _backupGB;
    private static int _hintDestroyAnimSize = 146;

    /// <summary>
    /// Seconds for a swap tween; TotalSwapCollapse waits this long before checking matches.
    /// </summary>
    private static float _moveChipSpeed = 0.2f;
    private static float _showTimeNewBomb = 0.1f;
    private static float _emersionBombAnimTime = 0.6f;
    private static int _matchScore = 0;

    /// <summary>
    /// Raised on every press and lowered after one move is counted, so a cascade of many rounds
    /// costs one move.
    /// </summary>
    private static bool _decreaseMoveFlag = false; //flag for control level mode
    /// <summary>
    /// Set three seconds after a win; the collapse loop then fires every bomb left on the board,
    /// and the next CheckWin goes on to WinLevel.
    /// </summary>
    private static bool _lastBombing = false;

    private static bool _isTiles = false;//init by match tool config
    private static bool _isEmptyTiles = false;//init by match tool config
    /// <summary>
    /// Total grass hits still needed in empty-tiles mode, the sum of the numeric names of the grass
    /// objects; CheckWin wins at 0 and -1 means unused.
    /// </summary>
    private static int _amountOfTiles = -1;
    /// <summary>
    /// Raw tile title of each cell from the level data; DestroyGrassCollectTiles splits it into
    /// tile codes.
    /// </summary>
    private static string[,] _levelTilesTitles;
    /// <summary>
    /// Hidden tile model under each cell, filled by CreateTilesModel and looked up by the x and y
    /// left in a finished tile entry.
    /// </summary>
    private static GameObject[,] _hidenTilesArr;
    private static int _tilesLevelNum = 0;
    /// <summary>
    /// Picture tiles still to uncover; DecreaseTilesAmount lowers it, CheckWin wins at 0, and -1
    /// means the level has none.
    /// </summary>
    private static int _tilesCountToFind = -1;
    private static List<Texture>
        _tilesTexture; //[6] hide list tiles unlock on level level 
    private static List<Texture> _tilesGrassTexture; //[42] tiles grass unlock on level on when witch tile collected

    /// <summary>
    /// Grass object per cell or null. Each object's name holds its remaining hits as "1", "2" or
    /// "3", which DestroyGrassCollectTiles steps down.
    /// </summary>
    private static GameObject[,]
        _tilesGrassArr; // tilas with score value or empty on it ( 3 bonus tiles) + grass model array
    private static List<GameObject> _grassListDestroy;
    private static Transform _chipsPointsStorage;
    /// <summary>
    /// Parsed tile lists: entry 0 holds the cell titles, entry 1 the grass id per cell, and later
    /// entries hold one picture tile each, whose codes are removed as collected until only x and y
    /// remain.
    /// </summary>
    private static List<List<string>> _tiles;
    /// <summary>
    /// Seconds of idle time before CheckPotentialMatches starts showing a hint.
    /// </summary>
    private static float _checkPotentionalMatchCooldown = 5f;

    /// <summary>
    /// True when the level has a colour goal; GetPotentialMathes then prefers hints for goal
    /// colours.
    /// </summary>
    private static bool _isCollectingMatch = false; //flag for control match limit
    private static GameObject _tileCollectAnim;

    private static List<GameObject> _emptyTilesList;
    private static Transform _grassParent;
    private static float _explosionMoveDistance = 24f;
    private static List<List<GameObject>> _matches;
    private static string[] _codeParts = new string[0];

    private static List<Texture> _batteryLightes;
    /// <summary>
    /// Chips already claimed by a group during a scan. GetMatchesHorizontally and
    /// GetMatchesVertically skip any chip in it, and it keeps its contents after a scan until
    /// MatchingChipsAfterEverythingIsDown resets it.
    /// </summary>
    private static List<GameObject> dellLost;

    private static float _autoHintMoveSpeed = 0.22f;
    /// <summary>
    /// Seconds between repeats of the nudge and bleak hint.
    /// </summary>
    private static float _whaitForAutoHintReplay = 2f;
    private static List<GameObject> _forGrassDestroy;



    #endregion

    #region Statistics
    /// <summary>
    /// Per-level numbers that WinLevel writes into GameState for the end-level scene.
    /// </summary>
    public class HOStatistics
    {
        public int levelScore;
        public int levelTime;
        public int totalCombos;
        public int longestCombo;
        public int comboScore;
        public int hintsUsed;
    }


    /// <summary>
    /// One shared instance for the whole session; InitValues resets hintsUsed, while longestCombo
    /// is only raised by TotalSwapCollapse.
    /// </summary>
    public static HOStatistics stats = new HOStatistics();
    #endregion

    //_columnsNum=11,_rowsNum=7 create 77 chips
    #region API
    public enum BombsType
    {
        None,
        /// <summary>
        /// These names are stored as strings in Chips.Type by CreateBombs and compared as literals
        /// in BombCollaps and CreateBleakAnim, so renaming a member breaks both lookups.
        /// </summary>
        FourDestroy,
        FiveDestroy,
        SixDestroy,
        SevenDestroy,

    }

    /// <summary>
    /// Phases of the board; see _state for which methods test each one.
    /// </summary>
    public enum GameActiosState
    {
        None,
        SelectionStarted,
        Animating,
        EraseMatch,
        AnchorMatch,
        BombExplosion,
    }

    /// <summary>
    /// Entry point for a level. The order matters: InitValues loads the textures and counts that
    /// InitMatchesArray needs, GenerateMatch needs the pool, and the anchor loop needs the plan
    /// GenerateAnchors builds inside InitValues.
    /// </summary>
    public static void FillInField()
    {

        // Puts the goal counters at -1 before InitValues, so counters that stay unconfigured, such
        // as tiles on a level without them, can never meet CheckWin's "== 0" tests.
        ResetData();

        InitValues();

        InitMatchesArray();

        GenerateMatch();

        // Anchors go only into row 0, one for each column that GenerateAnchors marked 1; a start
        // height of 0 puts them at the top row's y.
        for (int i = 0; i < 1; i++) //create anchor
        {
            for (int j = 0; j < _columnsNum; j++)
            {
                if (_anchorArr[j] == 1)
                {
                    _completedMatchesArray[i, j] = CreateAnchor(i, j, 0);
                }
            }
        }

        for (int i = 0; i < _rowsNum; i++) //create chips 
        {
            for (int j = 0; j < _columnsNum; j++)
            {
                // Cells already holding an anchor are skipped, so the colour _catsArray had for
                // that cell is never shown.
                if (_completedMatchesArray[i, j] == null)
                {
                    _completedMatchesArray[i, j] = CreateChipSprite(i, j);
                }
            }
        }

        // Cell [0, 0] sits at (351, 922); z -500 is the depth every resting chip returns to.
        Vector3 gridOrigin = new Vector3(OFFSET_LEFT, OFFSET_TOP, -500);
        int row = 0;// для задачи координат при создании
        int column = 0;

        //Goal generation 
        foreach (Sprite item in _completedMatchesArray)
        {
            // foreach over a 2D array visits it row by row, so the column counter wraps after 10
            // and the row counter steps. Example: the 13th item is row 1, column 1, placed at (351
            // + 122, 922 - 122) = (473, 800).
            item.transform.localPosition = gridOrigin + new Vector3(column * _chipSizeAndBorder,
                -(row * _chipSizeAndBorder), 0);
            item.GetComponent<Chips>().Row = row;
            item.GetComponent<Chips>().Column = column;

            column++;
            if (column > 10)
            {
                column = 0;
                row++;
            }

        }
        // Starts the idle timer that shows a hint after _checkPotentionalMatchCooldown seconds
        // without a selection.
        StartCheckForPotentialMatches();
        // Starts the repeating diagonal glint wave across the board.
        StartBleaksWave();
        // initialize tiles
        if (_isTiles || _isEmptyTiles)
            InitTiles();
        // The result is thrown away; the call matters because, on a board with no possible move,
        // FindMaxAmountPotentionalMatch falls through to NoMorePotentionalMatches, which shows the
        // restart dialog.
        GetPotentialMathes();
    }
    #endregion
    #region Methods
    #region Init
    /// <summary>
    /// Loads level settings, textures and scene references and resets the panel and counters.
    /// Everything later in FillInField depends on the lists built here.
    /// </summary>
    private static void InitValues()
    {
        ShowPanel();
        // Moves come from the level attributes; the rest of this block copies anchor, goal and
        // per-colour counts the same way.
        moves = LevelController.matchThreeAttributes.moves; //getMonvesFromLevel

        _isAnchor = LevelController.matchThreeAttributes.isAnchor;
        _anchorOnLevel = LevelController.matchThreeAttributes.anchorsOnLevel;
        _anchorOnMoment = LevelController.matchThreeAttributes.anchorsOnMoment;
        _firstCToF = LevelController.matchThreeAttributes.firstCToF;
        _countFirstCToF = LevelController.matchThreeAttributes.countFirstCToF;
        _secondCToF = LevelController.matchThreeAttributes.secondCToF;
        _countSecondCToF = LevelController.matchThreeAttributes.countSecondCToF;

        _whiteChipsCount = LevelController.matchThreeAttributes.whiteChipsCount;
        _blueChipsCount = LevelController.matchThreeAttributes.blueChipsCount;
        _redChipsCsount = LevelController.matchThreeAttributes.redChipsCount;
        _greenChipsCount = LevelController.matchThreeAttributes.greenChipsCount;
        _purpleChipsCount = LevelController.matchThreeAttributes.purpleChipsCount;
        _yellowChipsCount = LevelController.matchThreeAttributes.yellowChipsCount;
        _tilesLevelNum = LevelController.matchThreeAttributes.tilesLevelNum;

        // Saved hints replace the level's count only when the save has a value; TryParse leaves 0
        // when it is not a number.
        if (GameState.Has("hints_count"))
            int.TryParse(GameState.Get("hints_count", 0).ToString(), out LevelController.hintsCount);

        // The order here must match _chipsTexture, because InitMatchesArray pairs entry i with
        // texture i.
        _countOfChipsByColor = new[]
        {
            _whiteChipsCount, _blueChipsCount, _redChipsCsount, _greenChipsCount, _purpleChipsCount, _yellowChipsCount
        };

        _deferredExplosion = new List<GameObject>();
        _highLightFild = new List<GameObject>();

        // Highlight prefabs for bomb ranges; AddAndPlayHighLightAnimation picks one by range minus
        // one, so four are expected.
        GameObject[] highLights =
            Resources.LoadAll<GameObject>(
                "match_three/texture/highLightBoard/prefabs/"); //loading hilight for bome chain reaction

        foreach (var item in highLights)
        {
            _highLightFild.Add(item);
        }

        // Colour textures in load order; index 0..5 must correspond to white, blue, red, green,
        // purple and yellow, as CreateChipSprite and CreateFlyingChip assume.
        _chipsTexture = new List<Texture>();
        foreach (
            var item in Resources.LoadAll<Texture>(
                "match_three/texture/"))
        {
            _chipsTexture.Add(item);
        }

        // Bomb textures; CreateBombs uses index 0..3 for matches of 4..7.
        _bombsTexture = new List<Texture>();
        foreach (
            var item in Resources.LoadAll<Texture>(
                "match_three/texture/bombs/"))
        {
            _bombsTexture.Add(item);
        }

        // Destroy flashes, indexed by a chip's numeric name prefix minus one in
        // CreateChipsDestroyAnim.
        _animDestroy = new List<Texture>();
        foreach (
            var item in Resources.LoadAll<Texture>(
                "match_three/texture/animDestroy/"))
        {
            _animDestroy.Add(item);
        }

        // Only the first explosion texture is used, by CreateBombExplosion.
        _bombExplosion = new List<Texture>();
        foreach (
            var item in Resources.LoadAll<Texture>(
                "match_three/texture/bombExplos/"))
        {
            _bombExplosion.Add(item);
        }

        // Bomb appearance effects, index 0..3 for matches of 4..7 in RiseUpBombAnim.
        _emersionBombAnim = new List<Texture>();
        foreach (
            var item in Resources.LoadAll<Texture>(
                "match_three/texture/emersionBombAnim/"))
        {
            _emersionBombAnim.Add(item);
        }

        // Glint textures: CreateBleakAnim reads index 0..5 for colours, 6..9 for bomb types and 10
        // for the anchor, so at least 11 are needed.
        _bleakList = new List<Texture>();
        foreach (Texture item in
            Resources.LoadAll<Texture>(
                "match_three/texture/bleaks/"))
        {
            _bleakList.Add(item);
        }

        // Hidden picture textures; CreateTilesModel finds one by the name after '/' in a cell
        // title.
        _tilesTexture = new List<Texture>();
        foreach (
            var item in Resources.LoadAll<Texture>(
                "match_three/tilesPictures/"))
        {
            _tilesTexture.Add(item);
        }

        // Grass textures: InitTiles uses id minus one to pick one, and DestroyGrassCollectTiles
        // swaps in index 0 or 1 as a grass cell loses hits.
        _tilesGrassTexture = new List<Texture>();
        foreach (
            var item in
            Resources.LoadAll<Texture>(
                "match_three/tilesGrass/"))
        {
            _tilesGrassTexture.Add(item);
        }

        if (_isAnchor)
            IngamePanel.instance.t_anchor_Num.Text = _anchorOnLevel.ToString();

        // The goal colour is stored 1-based. Example: _firstCToF = 3 gives colour 2, so the icon
        // shows _chipsTexture[2] and gets the tag "MatchRed", which MakeMatching later compares
        // with each cleared chip's tag.
        if (_firstCToF > 0)
        {
            int colour = _firstCToF - 1;
            IngamePanel.instance.s_firstCToF_Icon.texture = _chipsTexture[colour];
            IngamePanel.instance.t_firstCTof_Num.Text = _countFirstCToF.ToString();
            SetTagToIngamePanelNeedToFindOnMatchTools(IngamePanel.instance.s_firstCToF_Icon.gameObject, colour);
            // Any colour goal turns on goal-first hints in GetPotentialMathes.
            _isCollectingMatch = true;
        }

        if (_secondCToF > 0)
        {
            int colour = _secondCToF - 1;
            IngamePanel.instance.s_secondCTOf_Icon.texture = _chipsTexture[colour];
            IngamePanel.instance.t_secondCTof_Num.Text = _countSecondCToF.ToString();
            SetTagToIngamePanelNeedToFindOnMatchTools(IngamePanel.instance.s_secondCTOf_Icon.gameObject, colour);
            _isCollectingMatch = true;
        }

        // Tile flags are read only after the rest of the setup, but before FillInField tests them
        // to call InitTiles.
        _isTiles = LevelController.matchThreeAttributes.isTiles;
        _isEmptyTiles = LevelController.matchThreeAttributes.isEmptyTiles;

        IngamePanel.instance.t_moves_Num_matchThree.Text = moves.ToString();
        _anchorTexture = Resources.Load<Texture>("match_three/texture/anchor/anchor");
        // These three scene objects must exist by name, or the Find calls return null and the
        // transform lookups throw.
        _chipsParent = GameObject.Find("chips").transform;
        _emptyTilesList = new List<GameObject>();
        _hintAnimDestroyTexture = Resources.Load<Texture>("match_three/hintDestroyAnim/hintDestroyAnim");
        _chipsPointsStorage = GameObject.Find("chipsPointsStorage").transform;
        _grassParent = GameObject.Find("grassParent").transform;
        _anchorCollapse = new List<GameObject>();
        // The anchors counted as on the board start at the per-moment limit, matching the anchors
        // GenerateAnchors plans for row 0.
        _curentCountAnchorOnMoment = _anchorOnMoment;
        _state = GameActiosState.None;
        gridMatchHighLight = GameObject.Find("gridMatchHighLight");
        // The score and hint texts are set a tenth of a second later through a scene timer rather
        // than at once.
        if (IngamePanel.instance != null) //different way to init score text
            Scene.CurrentScene.AddTimer(0.1f, t =>
            {
                IngamePanel.instance.textCurrentScore = 0;
                IngamePanel.instance.textHintsCount = LevelController.hintsCount;
            });

        // Each star keeps its x and y and is moved to z -90; the same is done for the other two
        // stars.
        IngamePanel.instance.s_starOne.transform.localPosition = new Vector3(
            IngamePanel.instance.s_starOne
                .transform
                .localPosition
                .x, IngamePanel.instance.s_starOne.transform.localPosition.y, -90);

        IngamePanel.instance.s_starTwo.transform.localPosition = new Vector3(
            IngamePanel.instance.s_starTwo
                .transform
                .localPosition
                .x, IngamePanel.instance.s_starTwo.transform.localPosition.y, -90);

        IngamePanel.instance.s_starThree.transform.localPosition = new Vector3(
            IngamePanel.instance.s_starThree
                .transform
                .localPosition
                .x, IngamePanel.instance.s_starThree.transform.localPosition.y, -90);

        // The level score restarts at 0 and any earlier win flag is cleared.
        LevelController.currentScore = 0;
        _getWin = false;

        // The blocker moves 5000 further toward negative z on every call, so repeated level starts
        // add up.
        Scene.CurrentScene.m_inputBlocker.transform.localPosition += new Vector3(0, 0, -5000);
        IngamePanel.instance.m_matchHint.GetComponent<MeshCollider>().enabled = true;

        // Builds _anchorArr, which FillInField reads right after InitMatchesArray and
        // GenerateMatch.
        GenerateAnchors();

        _matches = new List<List<GameObject>>();
        // One flattened pattern list per bomb range 1..4; GetBombsNeihbers reads entry range minus
        // one.
        _exploisonsArr = LevelController.GetBombExplosionRange();

        App.OverrideCursor(Cursor.Type.Default);

        stats.hintsUsed = 0;

        // dellLost must exist before any GetAllMatches call, including the hint scan started in
        // FillInField.
        dellLost = new List<GameObject>();
        _forGrassDestroy = new List<GameObject>();
        IngamePanel.instance.ChangeFrameTextureBonusLevel();
    }

    private static void InitMatchesArray()
    {
        // 11 * 7 = 77 slots; any slots the colour counts leave unfilled keep the default 0.
        _matchesArray = new int[(_columnsNum) * (_rowsNum)];
        // The board starts empty; FillInField fills every cell with an anchor or a chip.
        _completedMatchesArray = new Sprite[_rowsNum, _columnsNum];
        int poolIndex = 0;
        // _isTestMatch was read once when the class was initialized, not per level.
        if (!_isTestMatch)
            for (int i = 0; i < _countOfChipsByColor.Length; i++)
            {
                // Writes each colour's count of copies in order. Example: counts 13, 13, 13, 13,
                // 13, 12 fill all 77 slots, white first, yellow last.
                for (int j = 0; j < _countOfChipsByColor[i]; j++)
                {
                    // The stored colour is the texture's numeric name minus one, so a texture
                    // named "1" becomes colour 0.
                    _matchesArray[poolIndex] = int.Parse(_chipsTexture[i].name) - 1;
                    poolIndex++;
                }
            }
        else
        {
            // Test levels take a fixed layout; its entries go into the pool in order and
            // GenerateMatch does not shuffle them.
            List<int> testField = LevelController.GetTestMatchField();

            foreach (int item in testField)
            {
                _matchesArray[poolIndex] = item;
                poolIndex++;
            }
        }
    } // создаение квадратов

    private static void GenerateMatch()
    {
        // Sized [row, column] like the board, so CreateChipSprite can read colours by cell.
        _catsArray = new int[_rowsNum, _columnsNum];

        // Seeded from the current millisecond, 0..999.
        System.Random randomNum = new System.Random(DateTime.Now.Millisecond);

        if (!_isTestMatch)
        {
            // Ordering by fresh random keys shuffles the pool.
            _matchesArray = _matchesArray.OrderBy(x => randomNum.Next()).ToArray();

            // The outer loop restarts the scan from index 0 after every repair, because each inner
            // loop ends with break. It only stops once a full pass reaches the last index without
            // finding a triple.
            for (bool cheker = false; !cheker;)
                for (int i = 0; i < _matchesArray.Length; i++)
                {
                    // Checks index i and the same column one and two rows below. Example: i = 3
                    // compares indices 3, 14 and 25, which are column 3 of rows 0, 1 and 2.
                    if (i + _columnsNum * 2 < _matchesArray.Length
                        && _matchesArray[i] == _matchesArray[i + _columnsNum]
                        && _matchesArray[i] == _matchesArray[i + _columnsNum * 2])
                    {
                        // The middle chip of the triple is traded with a random chip of a
                        // different colour, which breaks this triple; any new triple it makes is
                        // caught on the restarted pass.
                        int chipHolder = _matchesArray[i + _columnsNum];
                        int swapIndex = ChangeRandomChip(i);
                        _matchesArray[i + _columnsNum] = _matchesArray[swapIndex];
                        _matchesArray[swapIndex] = chipHolder;
                        break;
                    }
                    // Checks three consecutive entries of the flat pool; the same middle-chip
                    // trade repairs a hit.
                    if (i + 2 < _matchesArray.Length
                        && _matchesArray[i] == _matchesArray[i + 1]
                        && _matchesArray[i] == _matchesArray[i + 2])
                    {
                        int chipHolder = _matchesArray[i + 1];
                        int swapIndex = ChangeRandomChip(i);
                        _matchesArray[i + 1] = _matchesArray[swapIndex];
                        _matchesArray[swapIndex] = chipHolder;
                        break;
                    }
                    // Only a pass that reaches the final index without a repair ends the loop.
                    if (i == _matchesArray.Length - 1)
                        cheker = true;
                }
        }

        // Row-major fill: _catsArray[row, column] = _matchesArray[row * 11 + column].
        int row = 0;
        int index = 0;
        for (; row < _rowsNum; row++)
        {
            for (int column = 0; column < _columnsNum; column++)
            {
                _catsArray[row, column] = _matchesArray[index++];
            }
        }
    }

    /// <summary>
    /// Returns a random index whose colour differs from the chip at chipIndex. This loops forever if all
    /// 77 entries share one colour.
    /// </summary>
    private static int ChangeRandomChip(int chipIndex)
    {
        // Integer Random.Range excludes its upper bound, so 0..76 covers every slot of the pool.
        int newRnd = Random.Range(0, 77);
        while (_matchesArray[chipIndex] == _matchesArray[newRnd])
            newRnd = Random.Range(0, 77);
        return newRnd;
    }
    #endregion

    #region Actions
    private static IEnumerator TotalSwapCollapse(MouseResponder goOne, MouseResponder goTwo)
    {
        // Input stays blocked for the whole cascade; only CheckWin hides the blocker again.
        Scene.CurrentScene.m_inputBlocker.Show();

        // goOne is null only for the last-bombing call from CheckWin; that call skips the swap and
        // relies on _lastBombing to keep the loop alive.
        if (goOne != null)
        {
            // Both chips stop animating until the clean-up at the end re-enables canAnimate on
            // every board chip.
            DisableCanAnimFunc(goOne.GetComponent<Chips>());
            DisableCanAnimFunc(goTwo.GetComponent<Chips>());

            IngamePanel.instance.m_matchHint.GetComponent<MeshCollider>().enabled = false;
            // Read by anchorDrugDown, which loops only while this is false.
            collapsIsRun = true;
            StopCheckForPotentialMatches();
            _totalResultList = new List<IEnumerable<GameObject>>();
            _totalMatches = new List<GameObject>();
            _grassListDestroy = new List<GameObject>();

            // Swaps the two cells and their Row/Column, then tweens both sprites to their new cell
            // centres. For a hint erase or a bomb click both arguments are the same chip, so the
            // swap leaves the board unchanged.
            Swap(goOne.gameObject, goTwo.gameObject, _completedMatchesArray);
            MoveChip(goOne, _moveChipSpeed);
            MoveChip(goTwo, _moveChipSpeed);
        }

        // Waits out the swap tween before looking for lines.
        yield return new WaitForSeconds(_moveChipSpeed);

        // Only colour chips (tags containing "Match") form lines; bombs and anchors are handled
        // further down.
        if (goOne != null && goOne.tag.Contains("Match"))
        {
            // Distinct is needed because GetAllMatches lists the chip once for its row and once
            // for its column. Example: an L of three across and three down gives six entries and
            // five distinct chips.
            var swapMatches = GetAllMatches(goOne.gameObject, _completedMatchesArray).Distinct();
            _totalMatches = _totalMatches.Union(swapMatches).Distinct();

            // More than three chips earn a bomb later in the loop; CrushingChips slides them onto
            // the swapped chip first.
            if (swapMatches.Count() > 3)
            {
                _matchListA.AddRange(swapMatches);
                CrushingChips(goOne.gameObject, swapMatches.ToList());
                yield return new WaitForSeconds(0.15f);
            }

            _commonTotalMatch = true;
        }

        if (goTwo != null && goTwo.tag.Contains("Match"))
        {
            var swapMatches = GetAllMatches(goTwo.gameObject, _completedMatchesArray).Distinct();
            _totalMatches = _totalMatches.Union(swapMatches).Distinct();

            if (swapMatches.Count() > 3)
            {
                _matchListB.AddRange(swapMatches);
                CrushingChips(goTwo.gameObject, swapMatches.ToList());
                yield return new WaitForSeconds(0.15f);
            }

            _commonTotalMatch = true;
        }

        // && binds tighter than ||, so this reads as "goOne is a bomb, or goTwo is a bomb". When
        // both are bombs, goTwo's explosion is the one fired.
        if (goOne != null && goOne.tag == "Bomb" || goTwo != null && goTwo.tag == "Bomb") //for bomb totalMatches++
        {
            MouseResponder hitGo = goOne;
            if (goTwo != null && goTwo.tag == "Bomb")
                hitGo = goTwo;

            IEnumerable<GameObject> bombRange = BombCollaps(hitGo);
            List<GameObject> bombHits = new List<GameObject>();
            bombHits.AddRange(bombRange);

            // Explodes chained bombs until a pass adds none. Example: bomb A reaches B, so the
            // list is [B]; pass one fires B, which reaches C, giving [B, C]; pass two fires both
            // and adds nothing, so the counts match and the loop stops.
            if (_deferredExplosion.Count() > 0)
            {
                int queuedCount = 0;

                for (; queuedCount != _deferredExplosion.Count();)
                {
                    queuedCount = _deferredExplosion.Count();
                    foreach (var item in _deferredExplosion.ToList())
                    {
                        // Every pass fires all queued bombs again, so hits repeat; the Distinct
                        // below keeps each chip once.
                        List<GameObject> chainedRange = BombCollaps(item.GetComponent<MouseResponder>()).ToList();

                        bombHits.AddRange(chainedRange);
                    }
                }
                // Cleared so the next bomb starts with no queue.
                _deferredExplosion = new List<GameObject>();
            }

            List<GameObject> listWithBomb = _totalMatches.ToList();
            listWithBomb.AddRange(bombHits);


            // A chip in the range of several bombs is cleared once.
            _totalMatches = ListToEnumarable(listWithBomb).Distinct();

            // Keeps the collapse loop running even if the bomb range was small.
            _state = GameActiosState.BombExplosion;
            Debug.Log(_totalMatches.Count() + @" Bomb Boom _______" + bombRange.Count());

        }
        //swap back in case there are no matches at all
        if (goOne != null && goOne.tag != "Bomb"
            && goTwo != null && goTwo.tag != "Bomb"
                && _totalMatches.Count() < 3)
        {
            // Neither chip is a bomb and fewer than three chips matched, so the swap is reversed
            // and the chips tween back. For a hint erase this swaps a chip with itself and changes
            // nothing.
            UndoSwap(_completedMatchesArray);
            MoveChip(goOne, _moveChipSpeed);
            MoveChip(goTwo, _moveChipSpeed);
        }

        // used for combo reaction
        chainReactionPoints = pointNum;
        // Reset per player action; the end-of-round code counts rounds with it for longestCombo.
        comboMaxCount = 0;

        // Runs one clearing round per pass: while chips are queued, a special state is active,
        // groups are waiting, or bombs remain during the last bombing.
        while ((_totalMatches.Count() >= 3 // if all these...
                || _state == GameActiosState.EraseMatch
                || _state == GameActiosState.BombExplosion
                || _state == GameActiosState.AnchorMatch
                || _totalResultList.Count() > 0
                || _lastBombing && !_allBombDestroyed))// and lastBombing is still work
        {
            // Counts one move per player action, in the first round only; a hint erase costs no
            // move.
            if (_decreaseMoveFlag && _state != GameActiosState.EraseMatch)
            {
                Debug.Log(_state);

                if (Profiles.current.options.gameType > 0)
                {
                    DecreaseMoves();
                }
                else if (Profiles.current.options.gameType == 0)
                {
                    IncreaseMoves();
                }
                _decreaseMoveFlag = false;

            }

            // A hint erase removes just the clicked chip and spends a hint. The rounds it sets off
            // go on as after a swap, with no second erase and no move counted.
            if (_state == GameActiosState.EraseMatch)
            {
                _totalMatches = OneMatch(goOne.gameObject);

                DecreaseHintCount();

                _commonTotalMatch = true;
                _state = GameActiosState.Animating;
                _decreaseMoveFlag = false;
            }


            // Groups found after the previous round's fall. A group of three is cleared directly,
            // and a larger one becomes a bomb at its flagged chip.
            if (_totalResultList.Count() > 0)
            {
                for (int i = 0; i < _totalResultList.Count(); i++) //check all lists in _totalResult
                {
                    IEnumerable<GameObject> localTotalMatch = _totalResultList[i];
                    int cTotal = localTotalMatch.Count();
                    if (cTotal == 3)
                    {
                        MakeMatching(localTotalMatch.ToList());
                        _totalMatches = _totalMatches.Union(localTotalMatch);
                    }
                    else
                        if (goForBombPlase != null)
                    {
                        // bombSpot ends as the last chip in the group whose AObject flag is set.
                        MouseResponder bombSpot = new MouseResponder();
                        foreach (var item in localTotalMatch)
                        {
                            if (item.GetComponent<Chips>().AObject)
                            {
                                bombSpot = item.GetComponent<MouseResponder>();
                            }
                        }

                        // Bomb sizes stop at seven, the largest type CreateBombs knows.
                        if (cTotal > 7)
                            cTotal = 7;

                        // Leaves the loop over groups, so groups after this one are not handled in
                        // this round.
                        if (bombSpot == null)
                            break;

                        // The group slides onto the bomb spot, and the wait lets that slide finish
                        // before the chips are cleared.
                        CrushingChips(bombSpot.gameObject, localTotalMatch.ToList());
                        yield return new WaitForSeconds(_crushingChipsSpeed);
                        // Clearing the group first empties its cells; CreateBombs then writes the
                        // bomb into the flagged chip's cell, so Collapse finds that cell occupied.
                        MakeMatching(localTotalMatch.ToList());

                        // Turns the first flagged chip into a bomb and clears every flag in the
                        // group, so each group yields at most one bomb.
                        foreach (var item in localTotalMatch)
                        {
                            if (item.GetComponent<Chips>().AObject)
                            {
                                CreateBombs(item.GetComponent<Sprite>(), cTotal);
                                item.GetComponent<Chips>().AObject = false;

                                foreach (var member in localTotalMatch)
                                {
                                    if (member.GetComponent<Chips>().AObject)
                                    {
                                        member.GetComponent<Chips>().AObject = false;
                                    }
                                }

                                yield return new WaitForSeconds(0.1f);
                            }
                        }

                        // Adds the group to this round's cleared chips so Collapse and
                        // CreateNewChips refill its columns.
                        _totalMatches = _totalMatches.Union(localTotalMatch);
                    }

                }
            }
            else if (_totalMatches.Count() > 0)
            {
                // Plain swap or chain results are cleared only when a swapped chip matched or
                // bombs were queued.
                if (_commonTotalMatch || _deferredExplosion.Count() > 0)
                {
                    // Anchors that reached the bottom row are collected together with any
                    // clearing.
                    if (_anchorOnLevel > 0)
                    {
                        var anchors = CollectAllAnchorsFromField();
                        if (anchors.Count() > 0)
                        {
                            _state = GameActiosState.AnchorMatch;
                            _totalMatches = _totalMatches.Union(anchors.Distinct());
                        }
                    }

                    MakeMatching(_totalMatches.ToList());
                }
            }

            // Runs after MakeMatching has emptied the swapped chip's cell, so the bomb fills that
            // cell. Example: a swap that makes five in a row gives _matchListA five chips and a
            // FiveDestroy bomb where goOne now sits.
            if (_matchListA.Count() > 3)
            {
                CreateBombs(goOne.GetComponent<Sprite>(), _matchListA.Count());
                _matchListA.Clear();
            }
            if (_matchListB.Count() > 3)
            {
                CreateBombs(goTwo.GetComponent<Sprite>(), _matchListB.Count());
                _matchListB.Clear();
            }

            // A new anchor may spawn only while below both anchor limits and right after a counted
            // move; CreateNewChips uses up _makeAnchor on the first empty cell it fills.
            if (_curentCountAnchorOnMoment < _anchorOnLevel
                && _curentCountAnchorOnMoment < _anchorOnMoment
                && _anchorMove)
            {
                _makeAnchor = true;
                _anchorMove = false;
            }

            // Collapse must run before CreateNewChips: chips fall first, and only the cells left
            // empty at the top of each column are refilled.
            var newCollapseList = Collapse(_totalMatches);

            var newCreatedChips = CreateNewChips(_totalMatches);

            // Emptied for the next round; only anchors or last-bombing hits can be added back
            // before the loop check.
            _totalMatches = new List<GameObject>(); //cleaning total list for next move

            // Swapped chips return to normal scale and resting depth after the selection pop.
            if (goOne != null && goTwo != null)
            {
                goOne.transform.localScale = new Vector3(1f, 1f, 1f);
                goOne.transform.localPosition = new Vector3(goOne.transform.localPosition.x,
                    goOne.transform.localPosition.y,
                    -500f);
                goTwo.transform.localScale = new Vector3(1f, 1f, 1f);
                goTwo.transform.localPosition = new Vector3(goTwo.transform.localPosition.x,
                    goTwo.transform.localPosition.y,
                    -500f);

            }

            // The explosion delay grows by 0.025 s per chip pushed by a bomb and is capped at one
            // second. Example: 20 pushed chips wait 0.5 s, and 40 or more wait 1 s.
            if (_whaitMoveExplosion > 1f)
            {
                _whaitMoveExplosion = 1f;
            }


            yield return new WaitForSeconds(_whaitMoveExplosion);

            // Reset so the next round's bombs start counting from zero.
            _whaitMoveExplosion = 0f; //reset explosion waiting time!


            if (_anchorCollapse.Count() > 0)
            {
                List<GameObject> tempCollapse = newCollapseList.Union(_anchorCollapse).Distinct().ToList();
            }

            // Chips that slid down plus new chips; both need a fall tween.
            List<GameObject> fallingChips =
                new List<GameObject>(newCollapseList);

            fallingChips.AddRange(newCreatedChips);

            // Seconds each falling chip takes to reach its cell.
            float dur = 0.25f; //duration - скорость падения чипсов
            if (fallingChips.FirstOrDefault() != null)
            {
                // Animates row by row from the bottom, 0.05 s apart, so lower chips land first;
                // the loop ends when every falling chip has been started.
                int currRow = _rowsNum - 1;
                while (fallingChips.Count() > 0)
                {
                    foreach (GameObject item in fallingChips.ToList())
                    {
                        if (item != null)
                        {
                            Chips chip = item.GetComponent<Chips>();
                            DisableCanAnimFunc(chip);
                            if (chip.Row == currRow)
                            {
                                float duration = (dur) * chip.moveDistance;
                                if (duration <= 0)
                                {
                                    duration = dur;
                                }
                                // Target y counts up from the bottom row: 190 + (6 - Row) * 122.
                                // For Row 0 that is 190 + 732 = 922, the same as GetCurrentPos.
                                MoveDownChip(item, dur,
                                    new Vector3(OFFSET_LEFT + chip.Column * _chipSizeAndBorder,
                                        190 + (_rowsNum - 1 - chip.Row) * _chipSizeAndBorder,

                                        -500f));

                                fallingChips.Remove(item);
                            }
                        }
                    }
                    yield return new WaitForSeconds(0.05f);
                    currRow--;
                }
            }

            // Lets the last row's fall finish before rescanning the board.
            yield return new WaitForSeconds(dur);


            // Matching
            MatchingChipsAfterEverythingIsDown();

            // full field bombing
            if (_lastBombing)
            {
                // Once the goal is met, every bomb still on the board is fired each round, and the
                // hint button stays disabled meanwhile.
                List<MouseResponder> bombs = new List<MouseResponder>();
                IngamePanel.instance.m_matchHint.GetComponent<MeshCollider>().enabled = false;
                foreach (var item in _completedMatchesArray)
                {
                    if (item != null && item.tag == "Bomb")
                    {
                        bombs.Add(item);
                    }
                }
                foreach (var item in bombs)
                {
                    var bombRange = BombCollaps(item);
                    MakeMatching(bombRange.ToList());
                    _totalMatches = _totalMatches.Union(bombRange);
                }
            }

            // prepair for a new combo match, add reactionPoints
            if (chainReactionPoints >= maxCombo)
                chainReactionPoints = maxCombo + pointNum;
            else chainReactionPoints += pointNum * coef;

            // Nothing left to clear, so the board would go idle unless an anchor sits in the
            // bottom row; anchors found here are queued and keep the loop going.
            if (_totalMatches.Count() == 0 && _totalResultList.Count() == 0)
            {
                _state = GameActiosState.None;

                var anchors = CollectAllAnchorsFromField();
                if (anchors.Count() > 0)
                {
                    _state = GameActiosState.AnchorMatch;
                }
                _totalMatches = _totalMatches.Union(anchors.Distinct()); // anchor
                _anchorMove = false;
            }

            //Fix longestCombo for stats
            if (stats.longestCombo <= comboMaxCount)
            {
                // The post-increment stores the old count, so each later round raises longestCombo
                // by one while it stays at or below the count. comboMaxCount restarts at 0 per
                // action, so a shorter chain later leaves the record alone.
                stats.longestCombo = comboMaxCount++;
            }
            // Once any combo is recorded, each waiting group's size is added to the level's combo
            // total.
            if (stats.longestCombo > 0)
            {
                foreach (var item in _totalResultList)
                {
                    LevelController.matchThreeAttributes.matchCombo += item.Count();
                }
            }
            // Lets the last-bombing loop stop once no bomb remains on the board.
            _allBombDestroyed = true;
            foreach (var item in _completedMatchesArray)
            {
                if (item != null && item.tag == "Bomb")
                {
                    _allBombDestroyed = false;
                    break;
                }
            }
        }

        // Destroys chips that MakeMatching hid but left parented under the chips root.
        // Object.Destroy takes effect after the current frame's updates, so removing children does
        // not shift the indices used in this loop.
        for (int i = 0; i < _chipsParent.transform.childCount; i++)
        {
            GameObject chip = (_chipsParent.transform.GetChild(i).gameObject);
            if (chip.GetComponent<MeshRenderer>() != null && !chip.GetComponent<MeshRenderer>().enabled)
                GameObject.Destroy(chip);
        }

        // Every chip still on the board can be dragged again.
        foreach (var item in _completedMatchesArray) //make it can be drug after swap
        {
            if (item != null)
            {
                item.GetComponent<Chips>().canAnimate = true;
            }
        }

        // A half-finished bomb double-click does not carry over past a cascade.
        _oneClick = false;

        if (_AGOject != null)
        {
            _AGOject.transform.localScale = new Vector3(1f, 1f, 1f);
            _AGOject.transform.localPosition += new Vector3(0, 0, -500f);
        }
        if (_BGOject != null)
        {
            _BGOject.transform.localScale = new Vector3(1f, 1f, 1f);
            _BGOject.transform.localPosition += new Vector3(0, 0, -500f);
        }

        // Selection is cleared so the next press starts a fresh pair.
        _AGOject = null;
        _BGOject = null;
        _whaitMoveExplosion = 0f;
        collapsIsRun = false;

        // The last-bombing pass ends in a win, so CheckWin goes straight to WinLevel.
        if (_lastBombing)
        {
            _getWin = true;

        }
        // Decides whether the level is won, lost or goes on; only this call hides the input
        // blocker after a normal cascade.
        CheckWin(); //call _getWin = true;

        // The hint button is re-enabled unless the level has been won.
        if (_getWin)
        {
            IngamePanel.instance.m_matchHint.GetComponent<MeshCollider>().enabled = false;
        }
        else IngamePanel.instance.m_matchHint.GetComponent<MeshCollider>().enabled = true;

        Debug.Log("Collapse done");
    }

    private static GameObject CreateTilesGrass(int grassType, int row, int column)
    {
        // The sprite is named after its texture, and that name is later parsed as the cell's
        // remaining hits, so grass textures must have numeric names.
        Sprite tile = Sprite.Create(_tilesGrassTexture[grassType].name, Shader.Find("evnodor/Sprites/Normal"),
            _tilesGrassTexture[grassType],
            new Vector2(_chipSizeAndBorder, _chipSizeAndBorder));
        // Sits 60 closer than the tile layer, which is itself at z -20.
        tile.transform.localPosition = GetCurrentPosForTiles(row, column) + new Vector3(0, 0, -60f);
        tile.transform.parent = _grassParent;
        return tile.gameObject;
    }

    private static void DestroyGrassCollectTiles(GameObject item)
    {
        int _collectibleTilesCode = -1;
        bool collect = false;

        string[] containers =
            _levelTilesTitles[item.GetComponent<Chips>().Row, item.GetComponent<Chips>().Column].Split(new[] { '_' },
                StringSplitOptions.RemoveEmptyEntries);

        // The cell's grass takes one hit a match, however many parts its title has.
        bool grassHit = false;
        // A title like "a_b" holds several parts; each part is either a plain code or
        // "code/picture", and only the code is kept.
        foreach (var container in containers)
        {
            if (container.Contains('/'))
            {
                _codeParts = container.Split('/');
                _collectibleTilesCode = Int32.Parse(_codeParts[0]);
            }
            else
            {
                _collectibleTilesCode =
                    Int32.Parse(container);
            }


            // Only the first part can damage grass, so a cell loses at most one layer per
            // clearing.
            if (!grassHit && _tilesGrassArr[item.GetComponent<Chips>().Row, item.GetComponent<Chips>().Column]
                != null)
            {
                grassHit = true;
                GameObject go = _tilesGrassArr[item.GetComponent<Chips>().Row, item.GetComponent<Chips>().Column];

                // A bomb set off by another bomb strips an extra layer. Example: grass "3" becomes
                // "2" here and "1" in the switch; grass "1" stays "1" and is removed.
                if (item.GetComponent<Chips>().destroyMeTwice) // two times destory
                {
                    int hitsLeft = Int32.Parse(go.name);
                    go.name = (hitsLeft == 1 ? hitsLeft : hitsLeft - 1).ToString();
                }

                // "1" removes the grass and marks the cell as collected; "2" and "3" step down one
                // layer and change texture.
                switch (go.name)
                {
                    case "1":
                        collect = true;
                        GameObject.Destroy(go);
                        _tilesGrassArr[item.GetComponent<Chips>().Row, item.GetComponent<Chips>().Column]
                            = null;
                        break;
                    case "2":
                        go.GetComponent<Sprite>().texture = _tilesGrassTexture[0];
                        go.name = "1";
                        break;
                    case "3":
                        go.GetComponent<Sprite>().texture = _tilesGrassTexture[1];
                        go.name = "2";
                        break;

                    default:
                        break;
                }

                // In empty-tiles mode the remaining total is recounted by summing every grass
                // name. Example: grass left with 2, 3 and 1 hits gives 6.
                if (_isEmptyTiles && _amountOfTiles > 0) // при эмпти тайлах
                {
                    int counter = 0;

                    foreach (var grass in _tilesGrassArr)
                    {
                        if (grass != null)
                        {
                            counter += Int32.Parse(grass.name);
                        }
                    }
                    _amountOfTiles = counter;
                    IngamePanel.instance.t_Empty_tiles_num_matchThree.Text = _amountOfTiles.ToString();
                }
            }
        }

        // Tile codes are only consumed when this clearing removed the last grass layer of the
        // cell.
        if (_collectibleTilesCode > 0 && collect)
        {
            // Entry 0 holds the cell titles, so scanning starts at entry 1; each remaining entry
            // is one picture tile's list of codes.
            for (int i = 1; i < _tiles.Count(); i++)
            {
                for (int j = 0; j < _tiles[i].Count(); j++)
                {
                    // A "code/picture" entry is cut down to its code in place, so later
                    // comparisons work on the plain number.
                    if (_tiles[i][j].Contains('/'))
                    {
                        _codeParts = _tiles[i][j].Split('/');
                        _tiles[i][j] = _codeParts[0];
                    }
                    if (_tiles[i][j] == _collectibleTilesCode.ToString())
                    {
                        // Removes the matched code from this tile's list; the list shrinks as its
                        // cells are cleared.
                        _tiles[i].RemoveAt(j); //erase item from matrix

                        // When only two items remain they are the tile's x and y on the board,
                        // which means every code of the tile has been uncovered.
                        if (_tiles[i].Count() == 2)
                        {
                            DecreaseTilesAmount();
                            // переменные x и у на поле
                            int x = Int32.Parse(_tiles[i][0]);
                            // The two remaining items index the hidden model array.
                            int y = Int32.Parse(_tiles[i][1]);

                            // find tile on board and collect it

                            Sprite tileToCollecting = _hidenTilesArr[x, y].GetComponent<Sprite>();

                            // The tile is centred, lifted to z -5200, scaled to 1.2 and
                            // straightened, then after 0.71 s flies to the panel icon while
                            // shrinking, and is destroyed at 1.31 s.
                            tileToCollecting.HotSpotToCenter();

                            tileToCollecting.RunAction(MoveBy.Create(0.1f, new Vector3(0f, 0f, -5200f)));
                            tileToCollecting.RunAction(ScaleTo.Create(0.3f, 1.2f));
                            tileToCollecting.RunAction(RotateTo.Create(0.3f, 0));

                            tileToCollecting.AddTimer(0.31f, t =>
                            {
                                tileToCollecting.AddTimer(0.4f, st =>
                                {
                                    tileToCollecting.RunAction(MoveTo.Create(0.5f, IngamePanel.instance.s_Tiles_Icon
                                        .gameObject.transform
                                        .position));
                                    tileToCollecting.RunAction(ScaleTo.Create(0.4f, 0.2f));

                                });
                                tileToCollecting.AddTimer(1f, rt =>
                                {
                                    Object.Destroy(tileToCollecting.gameObject);
                                });
                            });
                        }
                    }
                }
            }
        }

        collect = false;
    }

    private static void CreateTilesModel(string tileTitle, int row, int column)
    {
        // A title containing '_' marks a turned tile: the model is rotated 90 degrees and only the
        // last part of the title is used.
        float tileRotationAngle = 0;
        if (tileTitle.Contains('_'))
        {
            tileRotationAngle = 90;
            string[] containers = tileTitle.Split('_');
            foreach (var container in containers)
            {
                // After the loop tileTitle holds the last part. Example: "12_34/2" becomes "34/2"
                // with a 90-degree turn.
                tileTitle = container;
            }
        }

        // The part after '/' names the picture texture; a title without '/' makes no model.
        string[] titleParts = tileTitle.Split('/'); //return pack1
        if (titleParts.Count() > 1)
        {
            for (int i = 0; i < _tilesTexture.Count(); i++)
            {
                if (_tilesTexture[i].name == titleParts[1])
                {
                    // A holder object carries the model and its animation; it is placed 20 nearer
                    // than the tile layer, at z -40.
                    GameObject tileHolder = new GameObject();
                    tileHolder.name = "praTile";
                    tileHolder.transform.parent = _chipsPointsStorage;
                    tileHolder.transform.localPosition = GetCurrentPosForTiles(row, column) + new Vector3(0, 0, -20f);

                    Sprite tilemodel = Sprite.Create("tileMatchThree", Shader.Find("evnodor/Sprites/Normal"),
                        _tilesTexture[i],
                        new Vector2(_chipSizeAndBorder, _chipSizeAndBorder));
                    tilemodel.transform.localPosition = GetCurrentPosForTiles(row, column);
                    tilemodel.transform.parent = tileHolder.transform;

                    if (tileRotationAngle != 0)
                    {
                        tilemodel.transform.localEulerAngles = new Vector3(0, 0, tileRotationAngle);
                    }

                    // Stored by cell so DestroyGrassCollectTiles can find it from the x and y left
                    // in a finished tile entry.
                    _hidenTilesArr[row, column] = tilemodel.gameObject;

                    tileHolder.gameObject.AddComponent<Animation>();
                    Animation tileAnimation = tileHolder.GetComponent<Animation>();
                    // The collect animation clip is copied from a prefab and registered under
                    // "tileMatchAnim".
                    _tileCollectAnim =
                        Resources.Load("match_three/tilesBacks/praTile", typeof(GameObject)) as GameObject;

                    tileAnimation.clip = _tileCollectAnim.GetComponent<Animation>()
                             .clip;

                    tileAnimation.AddClip(_tileCollectAnim.GetComponent<Animation>()
                        .clip, "tileMatchAnim");
                    // Only pictures "1" and "2" get sheet settings: "1" spans 122 x 244 (one cell
                    // by two), "2" spans 244 x 366 (two cells by three).
                    switch (_tilesTexture[i].name)
                    {
                        case "1":
                            tilemodel.size = new Vector2(122, 244);
                            tilemodel.hotSpot = new Vector2(61, 183);
                            tilemodel.frame = 0;
                            tilemodel.colsCount = 10;
                            tilemodel.rowsCount = 5;
                            tilemodel.FPS = 16;
                            tilemodel.framesCount = 48;
                            tilemodel.autoPlayType = ChangeType.StartToEndCycled;

                            break;
                        case "2":
                            tilemodel.size = new Vector2(244, 366);
                            tilemodel.hotSpot = new Vector2(61, 305);
                            tilemodel.frame = 0;
                            tilemodel.colsCount = 9;
                            tilemodel.rowsCount = 6;
                            tilemodel.FPS = 16;
                            tilemodel.framesCount = 48;
                            tilemodel.autoPlayType = ChangeType.StartToEndCycled;

                            break;
                    }
                    // After resizing, the model is moved to the holder's origin, so its board
                    // position comes from the holder alone.
                    tilemodel.Resize();
                    tilemodel.transform.localPosition = Vector3.zero;
                    // The tile takes no clicks, so presses reach the chip in the cell.
                    tilemodel.GetComponent<MeshCollider>().enabled = false;
                }
            }
        }
    }

    private static Vector3 GetCurrentPosForTiles(int row, int column)
    {
        Vector3 currentPos = new Vector3();
        // Same grid as GetCurrentPos but at tile depth. Example: row 2, column 4 gives (351 + 488,
        // 922 - 244, -20) = (839, 678, -20).
        float X = OFFSET_LEFT + _chipSizeAndBorder * column;
        float Y = OFFSET_TOP - _chipSizeAndBorder * row;

        currentPos = new Vector3(X, Y, -20f);
        return currentPos;
    }

    private static void DecreaseTilesAmount()
    {
        // Counts down only while positive, so -1 (no tiles) stays untouched.
        if (_tilesCountToFind > 0)
        {
            _tilesCountToFind--;
            IngamePanel.instance.t_tiles_num_matchThree.Text = _tilesCountToFind.ToString();
            Debug.Log("Counter_1= " + _tilesCountToFind);
        }
    }

    private static void InitTiles()
    {
        // Entry 0 holds the titles, entry 1 the grass ids, and each later entry one picture tile.
        List<List<string>> tilesContainer = LevelController.GetMatchTilesLists(_tilesLevelNum);
        if (_isTiles)
        {
            // The number of picture tiles is everything after the first two entries. Example: 5
            // entries give 3 tiles to find.
            _tilesCountToFind = tilesContainer.Count - 2;
        }

        IngamePanel.instance.t_tiles_num_matchThree.Text = _tilesCountToFind.ToString();

        _levelTilesTitles = new string[_rowsNum, _columnsNum];
        _hidenTilesArr = new GameObject[_rowsNum, _columnsNum];
        List<string> entries = new List<string>();
        _tiles = new List<List<string>>();

        // Must hold 77 comma-separated titles in row-major order, one per cell.
        string[] titles = tilesContainer[0].FirstOrDefault().Split(',');
        int rowCounter = 0;
        int titleIndex = 0;

        for (; rowCounter < _rowsNum; rowCounter++)
        {
            for (int j = 0; j < _columnsNum; j++)
            {
                // Keeps the raw title for DestroyGrassCollectTiles and builds the hidden model for
                // the cell.
                _levelTilesTitles[rowCounter, j] = titles[titleIndex];
                string tileTitle = titles[titleIndex++];
                CreateTilesModel(tileTitle, rowCounter, j);
            }
        }

        string[] idParts = new string[0];

        // Every entry is split on commas; an item "a_b" keeps only "b".
        for (int i = 0; i < tilesContainer.Count(); i++)
        {
            entries = new List<string>();
            foreach (
                var container in tilesContainer[i].FirstOrDefault().Split(','))
            {
                string id = container;
                if (id.Contains('_'))
                {
                    idParts = id.Split('_');
                    id = idParts[1];
                }
                entries.Add(id);
            }
            _tiles.Add(entries);
        }

        // Create grass tiles
        _tilesGrassArr = new GameObject[_rowsNum, _columnsNum];
        int row = 0;
        int grassIndex = 0;

        for (; row < _rowsNum; row++)
        {
            for (int j = 0; j < _columnsNum; j++)
            {
                // Grass id 0 leaves the cell bare; any other id picks texture id minus 1.
                int id = int.Parse(_tiles[1][grassIndex++]);
                if (id == 0)
                    continue;

                _tilesGrassArr[row, j] = CreateTilesGrass(id - 1, row, j);
            }
        }
        // In empty-tiles mode the goal is the total of all grass hits, read back from the grass
        // object names.
        if (_isEmptyTiles)
        {
            int empTileCounter = 0;
            for (int i = 0; i < _grassParent.childCount; i++)
            {
                empTileCounter += int.Parse(_grassParent.GetChild(i).name);
            }
            _amountOfTiles = empTileCounter;
            IngamePanel.instance.t_Empty_tiles_num_matchThree.Text = empTileCounter.ToString();
        }
    }

    /// <summary>
    /// Child overlay on a chip, using texture _batteryLightes[lightType]. The caller must fill
    /// _batteryLightes before this is used.
    /// </summary>
    private static void CreateBatteryAnim(
        Sprite go, int lightType)
    {
        // The overlay is the chip's own size, parented to it and drawn one unit in front.
        Sprite bullsEyeBatteryLigts = Sprite.Create("batteryAnim", Shader.Find("evnodor/Sprites/Normal"),
            _batteryLightes[lightType],
            new Vector2(go.width, go.height));
        bullsEyeBatteryLigts.transform.parent = go.transform;
        bullsEyeBatteryLigts.transform.localPosition = new Vector3(0, 0, -1f);
        bullsEyeBatteryLigts.transform.localEulerAngles =
            new Vector3(0f, 0f, go.transform.rotation.z);
    }
    #endregion

    #region MouseFunctionality
    // ClickToDrag
    // This is the easiest implementation.
    private static void MouseDownFunc(MouseResponder mrA)
    {
        // Raised on every press; TotalSwapCollapse counts one move against it and then lowers it.
        _decreaseMoveFlag = true;

        AudioSystem.PlaySound("matchthree/klik_po_fishke", false);
        // If a hint is armed this starts an erase or bomb blast, and the selection code below
        // needs state None, so it does not select the same chip.
        HintUse(mrA);
        // Pressing anything other than a bomb drops a pending bomb double-click.
        if (mrA.tag != "Bomb") //clear bomb
        {
            _oneClick = false;
        }
        // First press selects the chip and stops the hint timer; scale 1.2 and z -510 draw it
        // above resting chips at -500.
        if (_AGOject == null && _state == GameActiosState.None)
        {
            StopCheckForPotentialMatches();
            _state = GameActiosState.SelectionStarted;
            _AGOject = mrA.gameObject;
            _AGOject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            _AGOject.transform.localPosition = new Vector3(_AGOject.transform.localPosition.x,
                _AGOject.transform.localPosition.y,
                -510f);

            return;
        }
        // Pressing the selected chip again cancels the selection and restarts the idle hint timer.
        if (_AGOject != null && _AGOject == mrA.gameObject && _state == GameActiosState.SelectionStarted)
        {
            StartCheckForPotentialMatches();
            if (_AGOject.transform.localScale.x > 1f)
            {
                _AGOject.transform.localScale = new Vector3(1f, 1f, 1f);
                _AGOject.transform.localPosition = new Vector3(_AGOject.transform.localPosition.x,
                    _AGOject.transform.localPosition.y, -500f);
            }
            _state = GameActiosState.None;
            _AGOject = null;
        }
    }

    private static void MouseUpFunc(MouseResponder mrB)
    {
        if (_AGOject != null && _AGOject != mrB.gameObject && _BGOject == null)
        {
            _BGOject = mrB.gameObject;
            _BGOject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            _BGOject.transform.localPosition = new Vector3(_BGOject.transform.localPosition.x,
                _BGOject.transform.localPosition.y,
                -510f);
        }

        if (_AGOject != null && _BGOject != null && _AGOject != _BGOject && _state == GameActiosState.SelectionStarted)
        {
            if (!AreVerticalOrHorizontalNeighbors(_AGOject.GetComponent<Chips>(), _BGOject.GetComponent<Chips>()))
            {
                _state = GameActiosState.None;
                _AGOject.transform.localScale = new Vector3(1f, 1f, 1f);
                _AGOject.transform.localPosition = new Vector3(_AGOject.transform.localPosition.x,
                    _AGOject.transform.localPosition.y, -500f);

                _BGOject.transform.localScale = new Vector3(1f, 1f, 1f);
                _BGOject.transform.localPosition = new Vector3(_BGOject.transform.localPosition.x,
                    _BGOject.transform.localPosition.y, -500f);
                _AGOject = null;
                _BGOject = null;
                return;
            }

            _state = GameActiosState.Animating;
            Scene.CurrentScene.StartCoroutine(TotalSwapCollapse(_AGOject.GetComponent<MouseResponder>(),
                _BGOject.GetComponent<MouseResponder>()));
        }
    }
    private static void MouseEnteredFunc(MouseResponder mrB)
    {
        // While the first chip is held, entering any other chip makes it the swap partner and pops
        // it the same way.
        if (_AGOject != null && _AGOject != mrB.gameObject && _BGOject == null)
        {
            _BGOject = mrB.gameObject;

            _BGOject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            _BGOject.transform.localPosition = new Vector3(_BGOject.transform.localPosition.x,
                _BGOject.transform.localPosition.y,
                -510f);
        }

        if (_AGOject != null && _BGOject != null && _AGOject != _BGOject && _state == GameActiosState.SelectionStarted)
        {
            // A non-adjacent partner cancels both selections.
            if (!AreVerticalOrHorizontalNeighbors(_AGOject.GetComponent<Chips>(), _BGOject.GetComponent<Chips>()))
            {
                _state = GameActiosState.None;
                _AGOject.transform.localScale = new Vector3(1f, 1f, 1f);
                _AGOject.transform.localPosition = new Vector3(_AGOject.transform.localPosition.x,
                    _AGOject.transform.localPosition.y, -500f);
                _BGOject.transform.localScale = new Vector3(1f, 1f, 1f);
                _BGOject.transform.localPosition = new Vector3(_BGOject.transform.localPosition.x,
                    _BGOject.transform.localPosition.y, -500f);
                _AGOject = null;
                _BGOject = null;
                return;
            }

            // Animating blocks new selections until CheckWin sets None after the cascade.
            _state = GameActiosState.Animating;
            Scene.CurrentScene.StartCoroutine(TotalSwapCollapse(_AGOject.GetComponent<MouseResponder>(),
                _BGOject.GetComponent<MouseResponder>()));
        }
    }
    private static void MouseLeaveFunc(MouseResponder mrB)
    {
    }
    #endregion

    #region otherFunctionality
    private static Sprite CreateChipSprite(
        int row, int column)
    {
        // Named "<texture name>_<row>_<column>"; CreateChipsDestroyAnim later reads the part
        // before the first '_' as a number.
        Sprite chip = Sprite.Create(_chipsTexture[_catsArray[row, column]].name + "_" + row + "_" + column,
            Shader.Find("evnodor/Sprites/Normal"),
            _chipsTexture[_catsArray[row, column]],
            new Vector2(_chipSize, _chipSize));
        // The colour index sets the tag that all line checks compare; only tags containing "Match"
        // can form lines.
        switch (_catsArray[row, column])
        {
            case 0:
                chip.tag = "MatchWhite";
                break;
            case 1:
                chip.tag = "MatchBlue";
                break;
            case 2:
                chip.tag = "MatchRed";
                break;
            case 3:
                {
                    chip.tag = "MatchGreen";
                }

                break;
            case 4:
                chip.tag = "MatchPurple";
                break;
            case 5:
                chip.tag = "MatchYellow";
                break;
            default:
                Debug.Log("Tag error");
                break;
        }
        chip.transform.parent = _chipsParent;
        chip.HotSpotToCenter();
        // Presses replace any earlier handler, while entering adds to the handler list.
        chip.onMouseDown = MouseDownFunc;
        chip.onMouseEnter += MouseEnteredFunc;
        // Type starts as the colour tag; CreateBombs sets bomb types by name instead.
        chip.gameObject.AddComponent<Chips>();
        chip.GetComponent<Chips>().Type = chip.tag;

        return chip;
    }

    private static void MoveChip(
        MouseResponder forMove, float duration)
    {
        // Tweens the chip to the centre of the cell its Row/Column now name.
        if (forMove != null)
            forMove.RunAction(MoveTo.Create(duration, GetCurrentPos(forMove.GetComponent<Chips>())));
    }

    private static void MoveDownChip(
        GameObject forMove, float duration,
        Vector3 endPos)
    {
        if (forMove != null)
        {
            // Falling chips use their own tween toward the given cell position.
            forMove.GetComponent<MouseResponder>()
                                  .RunAction(MoveAndBounce.Create(duration, endPos));
        }
    }

    private static List<GameObject> CreateNewChips(
        IEnumerable<GameObject> l_totalMatches)
    {
        AudioSystem.PlaySound("matchthree/sobrali_match", false);
        List<GameObject> newChips = new List<GameObject>();
        // Only the returned list carries the new chips to the caller.
        _createdChips = new List<GameObject>();

        l_totalMatches.Reverse();
        // Each cleared chip's column is refilled; a column seen twice finds no empty cells the
        // second time.
        foreach (GameObject go in l_totalMatches)
        {
            if (go != null)
            {
                int column = go.GetComponent<Chips>().Column;
                int newInColumn = 0;
                // Empty cells are filled from the bottom up, each new chip starting one pitch
                // higher. Example: with rows 0 and 1 empty, row 1's chip starts at y 1044 and row
                // 0's at 1166.
                for (int i = _rowsNum - 1; i >= 0; i--)
                {
                    if (_completedMatchesArray[i, column] == null) //make new chips
                    {
                        int posY = _newChipsStartY + newInColumn * _chipSizeAndBorder;
                        // A pending anchor takes the first empty cell filled and does not raise
                        // the new-chip counter.
                        if (_makeAnchor)
                        {
                            Debug.Log("Hello_Anchor");
                            // An anchor's start height is added to OFFSET_TOP. Example: posY 1044
                            // starts it at y 1966.
                            Sprite anchor = CreateAnchor(i, column, posY);
                            _completedMatchesArray[i, column] = anchor;
                            newChips.Add(anchor.gameObject);
                            _curentCountAnchorOnMoment++;
                            _makeAnchor = false;

                        }
                        else
                        {
                            Sprite randomChip = GetRandomChip(i, column, posY);
                            _completedMatchesArray[i, column] = randomChip;
                            // moveDistance records how many new chips were stacked below it in
                            // this column.
                            _completedMatchesArray[i, column].GetComponent<Chips>().moveDistance = newInColumn;
                            newChips.Add(randomChip.gameObject);
                            newInColumn++;
                        }
                    }
                }
            }
        }
        return newChips;
    }

    private static Sprite GetRandomChip(
        int row, int column, int posY)
    {
        int rngINT = Random.Range(0, (_columnsNum * _rowsNum));

        // The colour comes from a random cell of the starting layout, and the sprite's name
        // carries that cell, but Row, Column and position are then set for the real target cell.
        Sprite chip = CreateChipSprite(Random.Range(0, _rowsNum - 1), Random.Range(0, _columnsNum - 1));
        chip.GetComponent<Chips>().Row = row;
        chip.GetComponent<Chips>().Column = column;
        chip.transform.localPosition = new Vector3(OFFSET_LEFT + column * _chipSizeAndBorder, posY, -500);
        return chip;
    }

    private static void CreateChipsDestroyAnim(
        GameObject go)
    {
        // The chip name's first part is its texture number. Example: "3_2_5" picks
        // _animDestroy[2].
        string[] nameParts = go.name.Split('_');
        Sprite animDestr = Sprite.Create(go.name + "_animDestr",
            Shader.Find("evnodor/Sprites/Additive"),
            _animDestroy[int.Parse(nameParts[0]) - 1],
            new Vector2(_chipSize, _chipSize));
        animDestr.width = _chipSize;
        animDestr.height = _chipSize;
        // A 4 x 4 sheet of 16 frames at 30 fps lasts about 0.53 s; the timer removes it at 0.5 s.
        animDestr.rowsCount = 4;
        animDestr.colsCount = 4;
        animDestr.frame = 0;
        animDestr.framesCount = 16;
        animDestr.FPS = 30f;
        animDestr.autoPlayType = ChangeType.StartToEnd;
        // Drawn 520 in front of the chip's cell so it shows over the resting chips.
        animDestr.transform.localPosition = GetCurrentPos(go.GetComponent<Chips>()) + new Vector3(0, 0, -520);
        animDestr.transform.parent = _chipsPointsStorage;
        animDestr.AddTimer(0.5f, t =>
        {
            Object.Destroy(animDestr.gameObject);
        });
    }
    private static void CreateBombs(
        Sprite hitGoCache, int countOfMatches)
    {
        // Keeps the last-bombing loop running while this bomb exists.
        _allBombDestroyed = false;
        AudioSystem.PlaySound("matchthree/poyavlenie_bomby", false);
        Texture _requiredBomb = new Texture();
        Chips oldChip = hitGoCache.GetComponent<Chips>();
        // Sizes above seven all become the seven-match bomb.
        if (countOfMatches > 7)
            countOfMatches = 7;

        // The appearance effect plays at the old chip's spot while the bomb is built.
        RiseUpBombAnim(hitGoCache, countOfMatches);

        switch (countOfMatches)
        {
            case 4:
                _requiredBomb = _bombsTexture[0];
                break;
            case 5:
                _requiredBomb = _bombsTexture[1];
                break;
            case 6:
                _requiredBomb = _bombsTexture[2];
                break;
            case 7:
                _requiredBomb = _bombsTexture[3];
                break;
            default:
                Debug.Log("texture error");
                break;
        }
        // The bomb object is named after its texture.
        Sprite bomb = Sprite.Create("bomb_" + _requiredBomb.name, Shader.Find("evnodor/Sprites/Normal"),
            _requiredBomb,
            new Vector2(_chipSize, _chipSize));

        // The bomb takes over the old chip's cell on the board.
        _completedMatchesArray[oldChip.Row, oldChip.Column] = bomb;

        bomb.tag = "Bomb";

        // The six-match texture has a different sheet layout: 12 x 13 cells holding 150 frames;
        // the others use 5 x 6 cells holding 30.
        if (countOfMatches == 6) //num of frame incompliance in texture 
        {
            bomb.colsCount = 12;
            bomb.rowsCount = 13;
            bomb.framesCount = 150;
            bomb.FPS = 30;
        }
        else
        {
            bomb.colsCount = 5;
            bomb.rowsCount = 6;
            bomb.framesCount = 30;
            bomb.FPS = 30;
        }
        bomb.autoPlayType = ChangeType.StartToEndCycled;

        bomb.HotSpotToCenter();

        bomb.transform.parent = _chipsParent;
        // The bomb gets its own Chips component with the old chip's cell, so moves and range
        // checks find it.
        bomb.gameObject.AddComponent<Chips>();
        bomb.GetComponent<Chips>().Row = oldChip.Row;
        bomb.GetComponent<Chips>().Column = oldChip.Column;
        bomb.transform.localPosition = GetCurrentPos(bomb.GetComponent<Chips>());
        bomb.HotSpotToCenter();

        // Bombs can be swapped like chips and also fired by a double click.
        bomb.onMouseEnter += MouseEnteredFunc;
        bomb.onMouseDown = MouseDownFunc;
        bomb.onMouseClick += BombClick;
        // Stores the bomb type as a string; BombCollaps and CreateBleakAnim switch on these exact
        // names.
        switch (countOfMatches)
        {
            case 4:
                bomb.GetComponent<Chips>().Type = BombsType.FourDestroy.ToString();
                break;
            case 5:
                bomb.GetComponent<Chips>().Type = BombsType.FiveDestroy.ToString();
                break;
            case 6:
                bomb.GetComponent<Chips>().Type = BombsType.SixDestroy.ToString();
                break;
            case 7:
                bomb.GetComponent<Chips>().Type = BombsType.SevenDestroy.ToString();
                break;
            default:
                Debug.Log("Type Error");
                break;
        }
        // Hidden for _showTimeNewBomb seconds so the appearance effect shows first.
        bomb.Hide();
        bomb.AddTimer(_showTimeNewBomb, t =>
        {
            bomb.Show();
        });
    }
    private static IEnumerable<GameObject> BombCollaps(MouseResponder goOne)
    {
        AudioSystem.PlaySound("matchthree/vzryv_bomby", false);
        IEnumerable<GameObject> bombRange = new List<GameObject>();

        // Type picks the range: FourDestroy 1, FiveDestroy 2, SixDestroy 3, SevenDestroy 4 cells
        // out. The explosion grows by 0, 240, 480 and 720 pixels, and the highlight uses range
        // minus one. Any other type returns an empty list.
        switch (goOne.GetComponent<Chips>().Type)
        {
            case "FourDestroy":
                Debug.Log(1 + " " + goOne);
                bombRange = GetBombsNeihbers(goOne.gameObject, 1);
                CreateBombExplosion(goOne.gameObject, 0);
                AddAndPlayHighLightAnimation(goOne.gameObject, 0);
                break;
            case "FiveDestroy":
                Debug.Log(2 + " " + goOne);
                bombRange = GetBombsNeihbers(goOne.gameObject, 2);
                CreateBombExplosion(goOne.gameObject, _chipSize * 2);
                AddAndPlayHighLightAnimation(goOne.gameObject, 1);
                break;
            case "SixDestroy":
                Debug.Log(3 + " " + goOne);
                bombRange = GetBombsNeihbers(goOne.gameObject, 3);
                CreateBombExplosion(goOne.gameObject, _chipSize * 2 * 2);
                AddAndPlayHighLightAnimation(goOne.gameObject, 2);
                break;
            case "SevenDestroy":
                Debug.Log(4 + " " + goOne);
                bombRange = GetBombsNeihbers(goOne.gameObject, 4);
                CreateBombExplosion(goOne.gameObject, _chipSize * 3 * 2);
                AddAndPlayHighLightAnimation(goOne.gameObject, 3);
                break;
        }

        // Any hit keeps the collapse loop running in BombExplosion state.
        if (bombRange.Count() > 0)
            _state = GameActiosState.BombExplosion;

        return bombRange;
    }

    private static void RiseUpBombAnim(Sprite hitGoCache, int countOfMatches)
    {
        Texture _requiredBomb = new Texture();
        // Index 0..3 matches bombs of 4..7.
        switch (countOfMatches)
        {
            case 4:
                _requiredBomb = _emersionBombAnim[0];
                break;
            case 5:
                _requiredBomb = _emersionBombAnim[1];
                break;
            case 6:
                _requiredBomb = _emersionBombAnim[2];
                break;
            case 7:
                _requiredBomb = _emersionBombAnim[3];
                break;
            default:
                Debug.Log("texture error");
                break;
        }
        Sprite emersionBombAnim =
            Sprite.Create("emersionBombAnim_" + coef, Shader.Find("evnodor/Sprites/Normal"), _requiredBomb,
                new Vector2(230, 212));
        emersionBombAnim.colsCount = 6;
        emersionBombAnim.rowsCount = 7;
        emersionBombAnim.framesCount = 40;
        emersionBombAnim.FPS = 40;
        emersionBombAnim.autoPlayType = ChangeType.StartToEnd;
        emersionBombAnim.transform.parent = _chipsParent;
        emersionBombAnim.HotSpotToCenter();
        // Placed 6 to the right of the chip and 50 in front, and destroyed after
        // _emersionBombAnimTime.
        emersionBombAnim.transform.localPosition = hitGoCache.transform.localPosition + new Vector3(6, 0, -50);
        emersionBombAnim.AddTimer(_emersionBombAnimTime, t =>
        {
            Object.Destroy(emersionBombAnim.gameObject);
        });
    }

    public static void BombClick(MouseResponder mr)
    {
        // Only a second click on the same bomb fires it, through the same coroutine as a swap with
        // both arguments set to that bomb.
        if (_oneClick && _currentBomb == mr.gameObject)
        {
            mr.StopAllCoroutines();
            Scene.CurrentScene.StartCoroutine(TotalSwapCollapse(mr, mr));
            _oneClick = false;
        }
        else
        {
            // The first click only remembers the bomb and arms the double click.
            _currentBomb = mr.gameObject;
            _oneClick = true;
            return;
        }
    }

    private static List<GameObject> GetBombsNeihbers(GameObject bomb, int coef)
    {
        List<GameObject> hitChips = new List<GameObject>();
        // Replaced on every call, so it holds only anchors inside this bomb's range.
        _anchorCollapse = new List<GameObject>(); //refresh list for bomb 
        int rowBomb = bomb.GetComponent<Chips>().Row;
        int columBomb = bomb.GetComponent<Chips>().Column;

        // The range is a square centred on the bomb, coef cells in every direction.
        int toColumStart = columBomb;
        toColumStart -= coef;
        int toRowStart = rowBomb;
        toRowStart -= coef;
        int toColumEnd = columBomb;
        toColumEnd += coef;
        int toRoWEnd = rowBomb;
        toRoWEnd += coef;

        // Example: coef 2 gives a side of 5, so the pattern reads 25 entries.
        int side = coef * 2 + 1;
        // The pattern list must have at least side*side entries.
        int[,] pattern = new int[side, side]; //formule for exploison

        List<int> exploisonArr = _exploisonsArr[coef - 1]; //what bomb explosie form in level config
        // Fills the pattern row by row from the flat list.
        int patternRow = 0;
        int patternIndex = 0;
        for (; patternRow < side; patternRow++)
        {
            for (int j = 0; j < side; j++)
            {
                pattern[patternRow, j] =
                    exploisonArr[patternIndex++];
            }
        }

        // x walks board rows and z the matching pattern row; y and k do the same for columns.
        int x = toRowStart;
        int z = 0;
        while (x <= toRoWEnd)
        {
            int y = toColumStart;
            int k = 0;
            for (; y <= toColumEnd; y++, k++)
            {
                // Cells off the board are skipped, but k still advances, so the pattern stays
                // aligned with the board.
                if (x < 0 || y < 0
                    || x > _rowsNum - 1 || y > _columnsNum - 1)
                    continue;
                // Only pattern cells above 0 are hit.
                if (pattern[z, k] > 0)
                {
                    Sprite tempChip = _completedMatchesArray[x, y];
                    // Anchors are never destroyed by a bomb; they are only recorded.
                    if (tempChip != null && tempChip.tag == "Anchor")
                    {
                        _anchorCollapse.Add(tempChip.gameObject);
                    }
                    if (tempChip != null && tempChip.tag != "Anchor")
                    {
                        // Other bombs are not added as hits; the bomb itself is, so it is cleared
                        // with its range.
                        if (tempChip.tag != "Bomb" || tempChip.gameObject == bomb)
                        {
                            hitChips.Add(tempChip.gameObject);
                            // Every hit chip except the bomb is pushed outward and given a hide
                            // delay.
                            if (bomb != (tempChip.gameObject))
                                MoveChipsOnExplosion(bomb, tempChip.gameObject);
                        }
                    }
                    // Each bomb inside the range is queued once for a chained explosion and marked
                    // to strip two grass layers.
                    if (tempChip != null
                        && tempChip.tag == "Bomb"
                        && tempChip.gameObject != bomb
                        && !_deferredExplosion.Contains(tempChip.gameObject))
                    {
                        tempChip.GetComponent<Chips>().destroyMeTwice = true;
                        _deferredExplosion.Add(tempChip.gameObject);
                    }
                }
            }
            x++;
            z++;
        }
        return hitChips;
    }

    private static void CreateBombExplosion(GameObject go, int extraSize)
    {
        // Drawn additively at the bomb's spot, at z -5140, and removed after 0.7 s.
        Sprite bombExplois = Sprite.Create(go.name + "_bombExplos", Shader.Find("evnodor/Sprites/Additive"),
            _bombExplosion[0], new Vector2(436 + extraSize, 410 + extraSize));
        bombExplois.width = _chipSize;
        bombExplois.height = _chipSize;
        bombExplois.rowsCount = 5;
        bombExplois.colsCount = 4;
        bombExplois.frame = 0;
        bombExplois.framesCount = 20;
        bombExplois.FPS = 30;
        bombExplois.autoPlayType = ChangeType.StartToEnd;
        bombExplois.transform.localPosition = new Vector3(go.transform.localPosition.x,
            go.transform.localPosition.y,
            -5140);
        bombExplois.transform.parent = _chipsPointsStorage;
        bombExplois.AddTimer(0.7f, t =>
        {
            Object.Destroy(bombExplois.gameObject);
        });
    }

    private static void AddAndPlayHighLightAnimation(GameObject go, int coef)
    {
        // Highlight prefab index is range minus one; the copy takes the bomb's parent and position
        // and is destroyed after 0.8 s.
        GameObject highLightGo = Object.Instantiate(_highLightFild[coef]);
        highLightGo.transform.parent = go.transform.parent;
        highLightGo.transform.localPosition = go.transform.localPosition;

        Scene.CurrentScene.AddTimer(0.8f, t =>
        {
            Object.Destroy(highLightGo);
        });
    }

    private static void MoveChipsOnExplosion(GameObject bomb, GameObject goForMove)
    {
        // Pushes a chip 24 pixels directly away from the bomb and delays its hiding by its
        // distance.
        int rowOne = bomb.GetComponent<Chips>().Row;
        int columnOne = bomb.GetComponent<Chips>().Column;
        int rowTwo = goForMove.GetComponent<Chips>().Row;
        int columnTwo = goForMove.GetComponent<Chips>().Column;
        float wait = 0;
        float waitX = 0;
        float moveX = 0;
        float moveY = 0;

        //predicting delay
        if (rowOne != rowTwo)
        {
            // The delay grows by 0.2 s per row of distance; only a chip in the bomb's row uses its
            // column distance instead. Example: three rows away waits 0.6 s, two columns away in
            // the same row waits 0.4 s.
            wait = System.Math.Abs(rowOne - rowTwo) / 5f;
        }
        else if (columnOne != columnTwo) waitX = System.Math.Abs(columnOne - columnTwo) / 5f;

        //predicting axis
        if (rowOne < rowTwo)
        {
            // Rows grow downward on screen, so a chip in a higher-numbered row moves down (-y) and
            // one above moves up.
            moveY -= _explosionMoveDistance;
        }
        else if (rowOne == rowTwo)
        {
            moveY = 0;
        }
        else moveY += _explosionMoveDistance;
        // A chip to the bomb's left moves further left, one to the right further right.
        if (columnOne > columnTwo)
        {
            moveX -= _explosionMoveDistance;
        }
        else if (columnOne == columnTwo)
        {
            moveX = 0;
        }
        else moveX += _explosionMoveDistance;

        //MOVE
        float timeToHide = wait + waitX;
        // A chip with no distance still gets a 0.1 s delay.
        if (timeToHide == 0)
        {
            timeToHide = 0.1f;
        }
        // MakeMatching waits timerToHide before hiding the chip, which makes the blast spread
        // outward.
        goForMove.GetComponent<Chips>().timerToHide = timeToHide;
        goForMove.GetComponent<Sprite>().RunAction(MoveBy.Create(0.15f, new Vector3(moveX, moveY, 0)));

        // Adds to the round's wait before chips fall; TotalSwapCollapse caps the total at one
        // second.
        _whaitMoveExplosion += 0.025f; //<< Speed explosion
    }

    private static void CrushingChips(
        GameObject go, List<GameObject> goList)
    {
        // Chips in the same row or column as go slide onto its position in _crushingChipsSpeed
        // seconds; others are left alone.
        int rowOne = go.GetComponent<Chips>().Row;
        int columnOne = go.GetComponent<Chips>().Column;
        foreach (GameObject item in goList)
        {
            int rowTwo = item.GetComponent<Chips>().Row;
            int columnTwo = item.GetComponent<Chips>().Column;
            int y = 0;

            if (rowOne == rowTwo) //crush in the row
            {
                y = columnOne - columnTwo;
                item.GetComponent<MouseResponder>()
                    .RunAction(MoveTo.Create(_crushingChipsSpeed, go.transform.localPosition));
            }
            else if (columnOne == columnTwo) //crush in the column
            {
                y = rowOne - rowTwo;
                item.GetComponent<MouseResponder>()
                    .RunAction(MoveTo.Create(_crushingChipsSpeed, go.transform.localPosition));
            }
        }
    }

    private static Sprite CreateAnchor(
        int row, int column, int startHeight)
    {
        // Anchors are named "anchor_<row>_<column>" and tagged "Anchor", so line checks ignore
        // them.
        Sprite anchor = Sprite.Create("anchor_" + row + "_" + column, Shader.Find("evnodor/Sprites/Normal"),
            _anchorTexture,
            new Vector2(_chipSize, _chipSize));

        anchor.transform.parent = _chipsParent;
        anchor.HotSpotToCenter();
        anchor.onMouseEnter += MouseEnteredFunc;
        anchor.onMouseDown = MouseDownFunc;
        anchor.gameObject.AddComponent<Chips>();
        anchor.tag = "Anchor";
        anchor.GetComponent<Chips>().Row = row;
        anchor.GetComponent<Chips>().Column = column;
        // Start height 0 places the anchor on the top row; any other height places it that far
        // above.
        if (startHeight == 0)
        {
            anchor.transform.localPosition = new Vector3(OFFSET_LEFT + column * _chipSizeAndBorder,
                OFFSET_TOP, -500);
        }
        else
        {
            anchor.transform.localPosition = new Vector3(OFFSET_LEFT + column * _chipSizeAndBorder,
                                                         OFFSET_TOP + startHeight, -500);
        }

        return anchor;
    }

    private static IEnumerable<GameObject> CollectAllAnchorsFromField()
    {
        List<GameObject> goList = new List<GameObject>();
        for (int i = 6; i < _rowsNum; i++) // anchors only spawn in the 7 row
        {
            for (int j = 0; j < _columnsNum; j++)
            {
                if (_completedMatchesArray[i, j] != null && _completedMatchesArray[i, j].tag == "Anchor")
                {
                    goList.Add(_completedMatchesArray[i, j].gameObject);
                }
            }
        }
        // The collect sound plays only when at least one anchor sits in the bottom row.
        if (goList.Count() > 0)
        {
            AudioSystem.PlaySound("matchthree/sobrali_yakor", false);
        }

        return goList;
    }

    private static void DecreaseAnchorCount()
    {
        // Counts down only while positive; reaching 0 wins the level in CheckWin.
        if (_anchorOnLevel > 0)
        {
            _anchorOnLevel--;
            IngamePanel.instance.t_anchor_Num.Text = _anchorOnLevel.ToString();
            _curentCountAnchorOnMoment--;
        }
    }

    public static void GenerateAnchors()
    {

        // Starts with every column free (0).
        _anchorArr = new int[_columnsNum];
        int _anchorInt = 0;

        // Only 1 to 4 anchors are placed; cases 1, 2 and 3 fall through to 4 and share its code.
        switch (_anchorOnMoment)
        {
            case 1:

            case 2:

            case 3:
            case 4:
                Debug.Log(_anchorOnMoment);
                for (int i = 0; i < _anchorOnMoment; i++)
                {
                    // Draws a column 0..10 for each anchor.
                    _anchorInt = Random.Range(0, _columnsNum);
                    Debug.Log(_anchorInt + " i " + i);

                    // Column 0 has no left neighbour: a free column takes the anchor and blocks
                    // column 1; a taken one walks right to the first free column.
                    if (_anchorInt == 0)
                    {
                        if (_anchorArr[_anchorInt] == 0)
                        {
                            Debug.Log(_anchorInt);
                            _anchorArr[_anchorInt] = 1;
                            _anchorArr[_anchorInt + 1] = -1;
                        }
                        else
                        {
                            int c = 0;
                            while (_anchorArr[_anchorInt] != 0)
                            {
                                c++;
                                _anchorInt++;

                                // After more than 100 steps the walk gives up and pauses the
                                // editor through Debug.Break.
                                if (c > 100)
                                {
                                    DebugUtils.Log(" eto 0");
                                    Debug.Break();
                                    break;
                                }
                            }

                            Debug.Log(_anchorInt);
                            _anchorArr[_anchorInt] = 1;
                            if (_anchorArr[_anchorInt + 1] == 0)
                                _anchorArr[_anchorInt + 1] = -1;
                            // -1 keeps the middle-column branch below from placing a second anchor
                            // in the same pass.
                            _anchorInt = -1;
                        }
                    }
                    // The right edge mirrors the left: anchor in column 10 and block column 9, or
                    // walk left to the first free column.
                    if (_anchorInt == _columnsNum - 1)
                    {
                        if (_anchorArr[_anchorInt] == 0)
                        {
                            _anchorArr[_anchorInt] = 1;
                            _anchorArr[_anchorInt - 1] = -1;
                        }
                        else
                        {
                            int c = 0;
                            while (_anchorArr[_anchorInt] != 0)
                            {
                                c++;
                                _anchorInt--;

                                if (c > 100)
                                {
                                    DebugUtils.Log(" eto 10");
                                    Debug.Break();
                                    break;
                                }
                            }
                            Debug.Log(_anchorInt);
                            _anchorArr[_anchorInt] = 1;


                            if (_anchorArr[_anchorInt - 1] == 0)
                                _anchorArr[_anchorInt - 1] = -1;
                            _anchorInt = -1;
                        }
                    }
                    // A middle column redraws randomly until it lands on a free one, up to 100
                    // tries; blocked neighbours (-1) count as taken.
                    if (_anchorInt > 0 && _anchorInt < _columnsNum - 1)
                    {
                        int column = _anchorInt;
                        int c = 0;
                        Debug.Log(column);
                        while (_anchorArr[column] != 0)
                        {
                            c++;
                            column = Random.Range(0, _columnsNum);
                            Debug.Log(column);

                            if (c > 100)
                            {
                                DebugUtils.Log(" eto asdasdasd");
                                Debug.Break();
                                break;
                            }
                        }

                        // Both neighbours are blocked. Example: on an empty plan, drawing 5 sets
                        // columns 4 and 6 to -1 and column 5 to 1.
                        if (column - 1 >= 0
                            && _anchorArr[column - 1] == 0)
                        {
                            Debug.Log(-1);
                            _anchorArr[column - 1] = -1;
                        }
                        Debug.Log(column + "zzz");
                        _anchorArr[column] = 1;
                        if (column + 1 <= _columnsNum - 1 && _anchorArr[column + 1] == 0)
                        {
                            Debug.Log(1);
                            _anchorArr[column + 1] = -1;
                        }
                    }
                }
                Debug.Log("END");

                break;
            case 5:
                break;
            case 6:
                break;
            default:
                break;
        }
    }

    private static IEnumerator anchorDrugDown(Sprite anchorGO)
    {
        Debug.Log("Startssss");
        while (!collapsIsRun)
        {
            Vector3 oldPos = anchorGO.transform.localPosition;
            Vector3 posMove =
                new Vector3(anchorGO.transform.localPosition.x, anchorGO.transform.localPosition.y - 10f,
                    anchorGO.transform.localPosition.z);
            anchorGO.StartCoroutine(animAnchorDrugDown(anchorGO, oldPos, posMove));
            yield return new WaitForSeconds(3);
        }
    }

    private static IEnumerator animAnchorDrugDown(Sprite anchorGO, Vector3 oldPos, Vector3 posMove)
    {
        Debug.Log(anchorGO);
        if (anchorGO != null)
        {
            anchorGO.RunAction(MoveTo.Create(0.1f, posMove));
            yield return new WaitForSeconds(0.1f);
            anchorGO.RunAction(MoveTo.Create(0.1f, oldPos));
            yield return new WaitForSeconds(0.1f);
            anchorGO.RunAction(MoveTo.Create(0.1f, posMove));
            yield return new WaitForSeconds(0.1f);
            anchorGO.RunAction(MoveTo.Create(0.1f, oldPos));
        }
    }

    private static void CreateBleakAnim(GameObject go, int mode)
    {
        // Only a chip without children gets a glint, so a chip already carrying an overlay is
        // skipped.
        if (go.transform.childCount == 0)
        {
            Texture _bleakAnim = new Texture();
            // Texture by tag: colours 0..5, bomb types 6..9, anchor 10.
            switch (go.tag)
            {
                case "MatchWhite":
                    _bleakAnim = _bleakList[0];
                    break;
                case "MatchBlue":
                    _bleakAnim = _bleakList[1];
                    break;
                case "MatchRed":
                    _bleakAnim = _bleakList[2];
                    break;
                case "MatchGreen":
                    _bleakAnim = _bleakList[3];
                    break;
                case "MatchPurple":
                    _bleakAnim = _bleakList[4];
                    break;
                case "MatchYellow":
                    _bleakAnim = _bleakList[5];
                    break;
                case "Bomb":
                    switch (go.GetComponent<Chips>().Type)
                    {
                        case "FourDestroy":
                            _bleakAnim = _bleakList[6];
                            break;
                        case "FiveDestroy":
                            _bleakAnim = _bleakList[7];
                            break;
                        case "SixDestroy":
                            _bleakAnim = _bleakList[8];
                            break;
                        case "SevenDestroy":
                            _bleakAnim = _bleakList[9];
                            break;
                        default:
                            break;

                    }
                    break;
                case "Anchor":
                    _bleakAnim = _bleakList[10];
                    break;


                default:
                    new Exception("Bad tag");
                    break;
            }

            // Every glint is a 4 x 4 sheet of 16 frames laid over the chip.
            Sprite bleakAnim = Sprite.Create("bleakAnim_" + go.name, Shader.Find("evnodor/Sprites/Normal"), _bleakAnim,
                new Vector2(_chipSize, _chipSize));
            bleakAnim.colsCount = 4;
            bleakAnim.rowsCount = 4;
            bleakAnim.framesCount = 16;
            // Mode 1 is the board wave at 40 fps, removed after 0.35 s; mode 2 is the hint glint
            // at 16 fps, removed after 0.98 s, about one full pass.
            if (mode == 1) bleakAnim.FPS = 40;
            if (mode == 2) bleakAnim.FPS = 16;
            bleakAnim.autoPlayType = ChangeType.StartToEndCycled;
            bleakAnim.HotSpotToCenter();
            bleakAnim.transform.parent = go.transform;
            bleakAnim.transform.localPosition = new Vector3(0, 0, -1f);
            // The glint takes no clicks, so the chip under it stays pressable.
            bleakAnim.GetComponent<MeshCollider>().enabled = false;
            bleakAnim.HotSpotToCenter();

            if (mode == 1)
                bleakAnim.AddTimer(0.35f, t =>
                {
                    Object.Destroy(bleakAnim.gameObject);
                });

            if (mode == 2)
            {
                bleakAnim.AddTimer(0.98f, t =>
                {
                    Object.Destroy(bleakAnim.gameObject);
                });
            }
        }
    }

    private static void StartBleaksWave()
    {
        // Starts the endless wave loop on the scene.
        Scene.CurrentScene.StartCoroutine(MakeBleaksWave());
    }

    private static void StopBleaksWave()
    {
        Debug.Log("StopBleaksWave");
        Scene.CurrentScene.StopCoroutine(MakeBleaksWave());
        Scene.CurrentScene.StopCoroutine(makeBleaksWaveAnim());
    }
    private static IEnumerator MakeBleaksWave()
    {
        while (true)
        {
            // Waits _bleakTimeWait seconds (30) between waves.
            yield return new WaitForSeconds(_bleakTimeWait);

            Scene.CurrentScene.StartCoroutine(makeBleaksWaveAnim());
        }
    }
    private static IEnumerator makeBleaksWaveAnim()
    {
        // The wave spreads from the top-left cell to the right and below, one diagonal per 0.1 s
        // step. Example: step 0 is [0,0], step 1 is [0,1] and [1,0], step 2 is [0,2], [1,1] and
        // [2,0].
        List<GameObject> chipsToHighLight = new List<GameObject>();
        List<GameObject> nextChips = new List<GameObject>();

        if (_completedMatchesArray[0, 0].gameObject != null)
            chipsToHighLight.Add(_completedMatchesArray[0, 0].gameObject);
        bool stop = false;
        while (!stop)
        {
            // Each chip in the current front glints and adds its right and lower neighbours;
            // Distinct keeps a chip reached from two sides once.
            foreach (var item in chipsToHighLight.ToList())
            {
                CreateBleakAnim(item.gameObject, 1);

                var chip = item.GetComponent<Chips>();
                if (chip.Column + 1 < _columnsNum && _completedMatchesArray[chip.Row, chip.Column + 1] != null)
                {
                    nextChips.Add(_completedMatchesArray[chip.Row, chip.Column + 1].gameObject);
                }
                if (chip.Row + 1 < _rowsNum && _completedMatchesArray[chip.Row + 1, chip.Column] != null)
                {
                    nextChips.Add(_completedMatchesArray[chip.Row + 1, chip.Column].gameObject);
                }
                chipsToHighLight.Clear();
                chipsToHighLight.AddRange(nextChips);
                chipsToHighLight = chipsToHighLight.Distinct().ToList();


                // The wave ends once the bottom-right cell has glinted.
                if (chip.Row == _rowsNum - 1 && chip.Column == _columnsNum - 1)
                    stop = true;
            }
            nextChips.Clear();
            yield return new WaitForSeconds(0.1f);
        }
    }

    private static Vector3 GetCurrentPos(
        Chips chip)
    {
        Vector3 currentPos = new Vector3();
        // Screen centre of a chip's cell at resting depth. Example: row 3, column 0 gives (351,
        // 922 - 366, -500) = (351, 556, -500).
        float X = OFFSET_LEFT + _chipSizeAndBorder * chip.Column;
        float Y = OFFSET_TOP - _chipSizeAndBorder * chip.Row;
        currentPos = new Vector3(X, Y, -500);
        return currentPos;
    }

    private static void DisableCanAnimFunc(Chips chip)
    {
        // Turned back on for every board chip at the end of TotalSwapCollapse.
        chip.canAnimate = false;
    }

    private static IEnumerable<GameObject> ListToEnumarable(List<GameObject> listGO)
    {
        // Returns a new list holding the same objects.
        List<GameObject> list = new List<GameObject>();
        list.AddRange(listGO);
        return list;
    }

    private static void MakeMatching(List<GameObject> matches)
    {
        // Clears each chip: damages grass, counts goals, starts the hide and flash effects, adds
        // score, counts anchors and empties its cell.
        foreach (var item in matches)
        {
            if (item != null)
            {
                // Grass and tile codes are only tracked on tile levels.
                if (_isTiles || _isEmptyTiles)
                {
                    DestroyGrassCollectTiles(item);
                }

                // The chip counts toward the first goal when its tag equals that goal icon's tag
                // and the count is still positive; a chip counts toward one goal at most.
                if (item.tag == IngamePanel.instance.s_firstCToF_Icon.tag
                    && _countFirstCToF > 0)
                {
                    DecreaseCountChipsToWin(1, 0);
                    // The flying copy leaves after the chip's hide delay, so it matches the blast
                    // wave.
                    item.GetComponent<Sprite>()
                        .AddTimer(item.GetComponent<Chips>().timerToHide,
                            t =>
                            {
                                CreateFlyingChip(item, IngamePanel.instance.s_firstCToF_Icon.gameObject,
                                    IngamePanel.instance.s_chipsCounterAnim_1);
                            });
                }
                else if (item.tag == IngamePanel.instance.s_secondCTOf_Icon.tag
                         && _countSecondCToF > 0)
                {
                    DecreaseCountChipsToWin(0, 1);
                    item.GetComponent<Sprite>()
                        .AddTimer(item.GetComponent<Chips>().timerToHide,
                            t =>
                            {
                                CreateFlyingChip(item, IngamePanel.instance.s_secondCTOf_Icon.gameObject,
                                    IngamePanel.instance.s_chipsCounterAnim_2);
                            });
                }
                else if (item.tag.Contains("Match"))
                {
                    // Chips that count toward no goal only play the destroy flash.
                    item.GetComponent<Sprite>()
                        .AddTimer(item.GetComponent<Chips>().timerToHide,
                            t =>
                            {
                                CreateChipsDestroyAnim(item);
                            });
                }

                // Bombs vanish at once; other chips and their first child hide after their delay.
                if (item.tag == "Bomb")
                {
                    item.GetComponent<MeshRenderer>().enabled = false;
                }
                else
                {
                    if (item.transform.childCount > 0)
                    {
                        item.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                    }
                    item.GetComponent<Sprite>()
                        .AddTimer(item.GetComponent<Chips>().timerToHide,
                            t =>
                            {
                                item.GetComponent<MeshRenderer>().enabled = false;
                                if (item.transform.childCount > 0)
                                {
                                    item.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                                }
                            });
                }

                // Each chip scores the current chain value truncated to an int. Example: 15 points
                // per chip in the second round of a cascade.
                IncreaseScore(item, chainReactionPoints);
                // Anchors fly to the anchor icon and lower the remaining anchor count.
                if (item.tag.Contains("Anchor"))
                {
                    CreateFlyingChip(item, IngamePanel.instance.s_anchor_Icon.gameObject,
                        IngamePanel.instance.s_anchor_Icon);
                    DecreaseAnchorCount();
                }
                // An empty cell is what Collapse and CreateNewChips look for.
                _completedMatchesArray[item.GetComponent<Chips>().Row, item.GetComponent<Chips>().Column] = null;
            }
        }
    }
    private static void CreateFlyingChip(GameObject go, GameObject target, Sprite counterAnim)
    {
        Texture flyingChip = new Texture();
        // Anchors fly with the anchor texture; bombs fall to the default case.
        switch (go.tag)
        {
            case "MatchWhite":
                flyingChip = _chipsTexture[0];
                break;
            case "MatchBlue":
                flyingChip = _chipsTexture[1];
                break;
            case "MatchRed":
                flyingChip = _chipsTexture[2];
                break;
            case "MatchGreen":
                flyingChip = _chipsTexture[3];
                break;
            case "MatchPurple":
                flyingChip = _chipsTexture[4];
                break;
            case "MatchYellow":
                flyingChip = _chipsTexture[5];
                break;
            case "Anchor":
                flyingChip = _anchorTexture;
                break;
            default:
                Debug.Log("Tag error");
                break;
        }

        Sprite chipFly = Sprite.Create(go.name + "_fly", Shader.Find("evnodor/Sprites/Normal"), flyingChip,
            new Vector2(_chipSize, _chipSize));

        // Starts at the chip's spot at z -6000, grows to 1.3 and rises 50, then after 0.2 s flies
        // to the target while shrinking, and is destroyed at 1 s.
        chipFly.transform.parent = _chipsParent;
        chipFly.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y,
            -6000f);
        chipFly.RunAction(ScaleTo.Create(0.2f, 1.3f));
        chipFly.RunAction(MoveTo.Create(0.1f, new Vector3(chipFly.transform.localPosition.x,
            chipFly.transform.localPosition.y + 50f, -6000f)));

        chipFly.AddTimer(0.2f, act =>
        {
            chipFly.RunAction(MoveTo.Create(0.5f, target.transform.position));
            chipFly.RunAction(ScaleTo.Create(0.6f, 0.4f));
        });

        Scene.CurrentScene.AddTimer(1f, act =>
        {
            Object.Destroy(chipFly.gameObject);
        });
        // The counter animation shows from 0.7 s to 1.2 s, unless it is already visible.
        if (!counterAnim.visible)
        {
            Scene.CurrentScene.AddTimer(0.7f, act =>
            {
                counterAnim.PlayAnimation(ChangeType.StartToEnd);
                counterAnim.Show();
            });
            Scene.CurrentScene.AddTimer(1.2f, act =>
            {
                counterAnim.Hide();
            });
        }
    }

    private static IEnumerable<IEnumerable<GameObject>> MatchingChipsAfterEverythingIsDown()
    {
        // Fills _totalResultList, which drives the next round of TotalSwapCollapse.
        _totalResultList = new List<IEnumerable<GameObject>>();
        IEnumerable<GameObject> combMatch = new List<GameObject>();
        // Starts the scan with no chips claimed.
        dellLost = new List<GameObject>();

        // Проверка поля на дубликаты при падении общих матчей
        for (int row = _rowsNum - 1; row >= 0; row--)
        {
            // Scans from the bottom-right cell toward the top-left; chips claimed by an earlier
            // group are skipped.
            for (int colum = _columnsNum - 1; colum >= 0; colum--)
            {
                if (_completedMatchesArray[row, colum].gameObject != null &&
                    !dellLost.Contains(_completedMatchesArray[row, colum].gameObject))
                {
                    List<GameObject> allMatch = GetAllMatches(_completedMatchesArray[row, colum].gameObject,
                        _completedMatchesArray);

                    List<GameObject> groupMatches = new List<GameObject>();
                    // Each chip of the first line is claimed and its own lines added, so an L or T
                    // joins one group. Example: three across with two more stacked above the
                    // middle chip merges into one group of five.
                    foreach (var item in allMatch)
                    {
                        dellLost.Add(item.gameObject);

                        var memberMatches = GetAllMatches(item.gameObject, _completedMatchesArray);

                        groupMatches.AddRange(memberMatches);
                    }
                    combMatch = ListToEnumarable(groupMatches).Distinct();
                    // Groups of three or more are kept for the next round.
                    if (combMatch.Count() >= 3)
                    {
                        // A group larger than three is fully claimed and its third chip is flagged
                        // as the bomb spot.
                        if (combMatch.Count() > 3)
                        {
                            List<GameObject> bombGroup = combMatch.ToList();
                            dellLost.AddRange(bombGroup);
                            goForBombPlase = bombGroup[2].GetComponent<MouseResponder>();
                            goForBombPlase.GetComponent<Chips>().AObject = true;
                        }

                        _totalResultList.Add(combMatch.Distinct());
                    }



                }
            }
        }
        // The return value is not used by TotalSwapCollapse, which reads _totalResultList
        // directly.
        return _totalResultList.Distinct();
    }

    public static List<GameObject> GetAllMatches(GameObject go, Sprite[,] currentArray)
    {
        // Combines the row line and the column line; each non-empty list starts with go, so go can
        // appear twice. Callers remove the repeat with Distinct.
        List<GameObject> horizontalMathes = GetMatchesHorizontally(go, currentArray);
        List<GameObject> verticalMathes = GetMatchesVertically(go, currentArray);

        List<GameObject> completedMatches = new List<GameObject>(horizontalMathes);
        completedMatches.AddRange(verticalMathes);
        return completedMatches;
    }

    private static List<GameObject> GetMatchesHorizontally(GameObject go, Sprite[,] currentArray)
    {
        // The chip counts itself, then the scan walks left and right until the first cell that
        // differs.
        List<GameObject> arrayToReturn = new List<GameObject>();
        arrayToReturn.Add(go);

        Chips chipGoClean = go.GetComponent<Chips>();

        if (chipGoClean.Column != 0) //skip first column
        {
            for (int i = chipGoClean.Column - 1; i >= 0; i--)
            {
                Sprite chipCache = currentArray[chipGoClean.Row, i];

                // A neighbour joins only if it has the same tag, is a colour chip and has not been
                // claimed in the current scan.
                if ( //ment to deleet anomal dublicates in column
                    chipCache != null &&
                    chipCache.tag == chipGoClean.tag &&
                    chipCache.tag.Contains("Match")
                    && !dellLost.Contains(chipCache.gameObject)
                )
                {
                    arrayToReturn.Add(chipCache.gameObject);
                }
                else
                {
                    break;
                }
            }
        }

        if (chipGoClean.Column != _columnsNum - 1) //skip last colum
        {
            for (int i = chipGoClean.Column + 1; i < _columnsNum; i++)
            {
                Sprite chipCache = currentArray[chipGoClean.Row, i];
                if (chipCache != null
                    && chipCache.tag == chipGoClean.tag
                    && chipCache.tag.Contains("Match")
                    && !dellLost.Contains(chipCache.gameObject)

                )
                {
                    arrayToReturn.Add(chipCache.gameObject);
                }
                else
                {
                    break;
                }
            }
        }
        // A run shorter than three yields an empty list. Example: red, red, [red], blue returns
        // the three reds; red, [red], blue returns nothing.
        if (arrayToReturn.Count < 3)
        {
            arrayToReturn.Clear();
        }

        return arrayToReturn;
    }

    private static List<GameObject> GetMatchesVertically(GameObject go, Sprite[,] currentArray)
    {
        // Same scan as the horizontal one, walking up and down the column.
        List<GameObject> arrayToReturn = new List<GameObject>();
        arrayToReturn.Add(go);
        Chips chipGoClean = go.GetComponent<Chips>();

        if (chipGoClean.Row != 0)
        {
            for (int j = chipGoClean.Row - 1; j >= 0; j--)
            {
                Sprite chipCache = currentArray[j, chipGoClean.Column];

                if (chipCache != null && chipCache.tag == chipGoClean.tag && chipCache.tag.Contains("Match")
                    && !dellLost.Contains(chipCache.gameObject)
                )
                {
                    arrayToReturn.Add(chipCache.gameObject);
                }
                else
                {
                    break;
                }
            }
        }
        if (chipGoClean.Row != _rowsNum - 1)
        {
            for (int j = chipGoClean.Row + 1; j < _rowsNum; j++)
            {
                Sprite chipCache = currentArray[j, chipGoClean.Column];
                if (chipCache != null && chipCache.tag == chipGoClean.tag && chipCache.tag.Contains("Match")
                    && !dellLost.Contains(chipCache.gameObject)
                )
                {
                    arrayToReturn.Add(chipCache.gameObject);
                }
                else
                {
                    break;
                }
            }
        }
        // Fewer than three in the column yields an empty list.
        if (arrayToReturn.Count < 3)
        {
            arrayToReturn.Clear();
        }
        return arrayToReturn;
    }

    private static bool AreVerticalOrHorizontalNeighbors(Chips a, Chips b)
    {
        // True for cells sharing a row or column and at most one step apart. Example: (2,3) and
        // (2,4) are neighbours; (2,3) and (3,4) are not.
        return ((a.Column == b.Column || a.Row == b.Row)
                && Mathf.Abs(a.Column - b.Column) <= 1
                && Mathf.Abs(a.Row - b.Row) <= 1);
    }

    private static List<GameObject> Collapse(IEnumerable<GameObject> totalmatches)
    {
        List<GameObject> affectedGameObjects = new List<GameObject>();
        // Each cleared chip still carries its old cell, so its column is known; a column seen
        // twice finds nothing left to move.
        foreach (GameObject go in totalmatches) //find nearest column
        {
            if (go != null)
            {
                int column = go.GetComponent<Chips>().Column;
                // Each empty cell from the bottom pulls down the nearest chip above it. Example:
                // rows 5 and 6 empty, rows 0-4 full: each chip drops two rows, and rows 0-1 stay
                // empty for CreateNewChips.
                for (int row = _rowsNum - 1; row >= 0; row--) //backward
                {
                    if (_completedMatchesArray[row, column] == null) //if found =) 
                        for (int j = row - 1; j >= 0; j--) // look neighbor
                        {
                            if (_completedMatchesArray[j, column] != null) //if found =)
                            {
                                _completedMatchesArray[row, column] = _completedMatchesArray[j, column];
                                _completedMatchesArray[j, column] = null;

                                Chips fallenChip = _completedMatchesArray[row, column].GetComponent<Chips>();
                                // moveDistance records how many rows the chip fell.
                                fallenChip.moveDistance = row - j;
                                fallenChip.Row = row;
                                fallenChip.Column = column;

                                if (!affectedGameObjects.Contains(_completedMatchesArray[row, column].gameObject))
                                {
                                    affectedGameObjects.Add(_completedMatchesArray[row, column].gameObject);
                                }
                                break;
                            }
                        }
                }
            }
        }
        // Only chips that actually moved are returned for the fall tween.
        return affectedGameObjects.Distinct().ToList();
    }

    public static void Swap(GameObject a, GameObject b, Sprite[,] currentArray)
    {
        // Only a swap on the board itself is heard, not one tried on a copy.
        if (currentArray == _completedMatchesArray)
            AudioSystem.PlaySound("matchthree/swap_fishek", false);
        // Remembers the pair so UndoSwap can swap them back.
        _backupGA = a; //save our GameObjects to back up variables
        _backupGB = b;
        // The copy used by GetPotentialMathes holds the same sprites as the board, so both share
        // these Chips components.
        Chips chipA = a.GetComponent<Chips>();
        Chips chipB = b.GetComponent<Chips>();

        int aRow = chipA.Row;
        int aColumn = chipA.Column;

        int bRow = chipB.Row;
        int bColumn = chipB.Column;

        // The cells are swapped using the Row/Column read before the call.
        Sprite spriteA = currentArray[aRow, aColumn];
        currentArray[aRow, aColumn] = currentArray[bRow, bColumn];
        currentArray[bRow, bColumn] = spriteA;
        Chips.SwapColumnRow(chipA, chipB);
    }

    public static void UndoSwap(Sprite[,] currentArray)
    {
        // UndoSwap throws when no swap has happened yet.
        if (_backupGA == null || _backupGB == null)
        {
            throw new Exception("Backup is null");
        }

        // Swapping the same pair again restores the cells.
        Swap(_backupGA, _backupGB, currentArray);
    }

    // Wait _checkPotentionalMatchCooldown seconds 
    // Find potential match matches
    // Execute an action
    // Start the action from scratch
    private static void StopCheckForPotentialMatches()
    {
        // Stops the nudge, the glint and the idle loop, then puts the nudged chips back on their
        // cells.
        if (AnimatePotentialMatchesCoroutine != null)
            Scene.CurrentScene.StopCoroutine(AnimatePotentialMatchesCoroutine);

        if (CheckPotentialMatchesCoroutine != null) Scene.CurrentScene.StopCoroutine(CheckPotentialMatchesCoroutine);

        if (MovePotentialMatchesCoroutine != null) Scene.CurrentScene.StopCoroutine(MovePotentialMatchesCoroutine);

        ResetPositionForPotentialMatches();
    }

    private static void StartCheckForPotentialMatches()
    {
        // Stopping first ensures only one idle loop runs.
        StopCheckForPotentialMatches();

        CheckPotentialMatchesCoroutine = CheckPotentialMatches();

        Scene.CurrentScene.StartCoroutine(CheckPotentialMatchesCoroutine);
    }
    private static IEnumerator CheckPotentialMatches()
    {
        // A hint appears only after this many idle seconds.
        yield return new WaitForSeconds(_checkPotentionalMatchCooldown);

        // The candidate is chosen once and then repeated.
        _potentialMatches = GetPotentialMathes();

        // Null means NoMorePotentialMatches found neither a move nor a bomb and showed the restart
        // dialog.
        if (_potentialMatches != null)
        {
            while (true)
            {
                // A list of two or more holds the chip to move first and its swap partner last;
                // the first is nudged toward the last.
                if (_potentialMatches.Count > 1)
                {
                    MovePotentialMatchesCoroutine =
                        ActionMoveHintChip(_potentialMatches.First(), _potentialMatches.Last());
                    Scene.CurrentScene.StartCoroutine(MovePotentialMatchesCoroutine);
                }

                AnimatePotentialMatchesCoroutine = ShowBleaksForPotentialMatches(_potentialMatches);
                Scene.CurrentScene.StartCoroutine(AnimatePotentialMatchesCoroutine);

                // The glint and nudge repeat every _whaitForAutoHintReplay seconds until
                // StopCheckForPotentialMatches ends the loop.
                yield return new WaitForSeconds(_whaitForAutoHintReplay);

                if (_potentialMatches.Count > 1)
                {
                    Scene.CurrentScene.StopCoroutine(MovePotentialMatchesCoroutine);
                }

                Scene.CurrentScene.StopCoroutine(AnimatePotentialMatchesCoroutine);
            }
        }
    }

    private static IEnumerator ActionMoveHintChip(GameObject moveMe, GameObject moveToMe)
    {
        // Nudges the chip toward its partner and back twice.
        Chips moveMeChip = moveMe.GetComponent<Chips>();
        Chips moveMeToChip = moveToMe.GetComponent<Chips>();
        MouseResponder moveMeResponder = moveMe.GetComponent<MouseResponder>();

        Vector3 moveMeCurentPos = GetCurrentPos(moveMe.GetComponent<Chips>());
        Vector3 finishPos = new Vector3();

        // Offsets are fractions of the cell pitch, truncated: 122 * 0.15 = 18.3 gives 18, and 122
        // * 0.08 = 9.76 gives 9.
        int finishDist = (int)(_chipSizeAndBorder * .15f);
        int midleDist = (int)(_chipSizeAndBorder * .08f);
        Vector3 midlePos = new Vector3();

        // In a row the nudge goes toward the partner's column.
        if (moveMeChip.Row == moveMeToChip.Row) // match in a row
        {
            if (moveMeChip.Column > moveMeToChip.Column)
            {
                finishPos = moveMeCurentPos - new Vector3(finishDist, 0, 0);

                midlePos = moveMeCurentPos - new Vector3(midleDist, 0, 0);
            }
            else
            {
                finishPos = moveMeCurentPos + new Vector3(finishDist, 0, 0);

                midlePos = moveMeCurentPos + new Vector3(midleDist, 0, 0);
            }
        }
        else if (moveMeChip.Column == moveMeToChip.Column) // match in a column
        {
            // y grows upward, so a partner in a lower-numbered row (higher on screen) means a +y
            // nudge.
            if (moveMeChip.Row > moveMeToChip.Row)
            {
                finishPos = moveMeCurentPos + new Vector3(0, finishDist, 0);

                midlePos = moveMeCurentPos + new Vector3(0, midleDist, 0);
            }
            else
            {
                finishPos = moveMeCurentPos - new Vector3(0, finishDist, 0);

                midlePos = moveMeCurentPos - new Vector3(0, midleDist, 0);
            }
        }

        // Out to 18, back to 9, out to 18, then home, each step 0.22 s plus 0.01 s.
        moveMeResponder.RunAction(LocalMoveTo.Create(_autoHintMoveSpeed, finishPos));

        yield return new WaitForSeconds(_autoHintMoveSpeed + 0.01f);

        moveMeResponder.RunAction(LocalMoveTo.Create(_autoHintMoveSpeed, midlePos));

        yield return new WaitForSeconds(_autoHintMoveSpeed + 0.01f);

        moveMeResponder.RunAction(LocalMoveTo.Create(_autoHintMoveSpeed, finishPos));

        yield return new WaitForSeconds(_autoHintMoveSpeed + 0.01f);

        moveMeResponder.RunAction(LocalMoveTo.Create(_autoHintMoveSpeed, moveMeCurentPos));
    }
    public static IEnumerator ShowBleaksForPotentialMatches(List<GameObject> potentialMatches)
    {
        // show potential match bleaks
        if (potentialMatches.Count == 1)
        {
            // A single-chip hint is a bomb from NoMorePotentialMatches; it glints alone.
            CreateBleakAnim(potentialMatches.First().gameObject, 2);
        }
        else
        {
            // The last entry is the swap partner, not part of the line, so it gets no glint.
            for (int i = 0; i < potentialMatches.Count - 1; i++)
                CreateBleakAnim(potentialMatches[i].gameObject, 2);
        }

        yield return new WaitForSeconds(_whaitForAutoHintReplay);
    }

    private static void ResetPositionForPotentialMatches()
    {
        // Puts nudged chips back on their cells when the hint stops.
        if (_potentialMatches != null)
        {
            foreach (var go in _potentialMatches)
            {
                if (go != null)
                {
                    go.transform.localPosition = GetCurrentPos(go.GetComponent<Chips>());
                }
            }
        }
    }

    private static List<GameObject> GetPotentialMathes()
    {
        List<List<GameObject>> listOfpotentionalMatchesLists = new List<List<GameObject>>();
        List<GameObject> potentialMatchesList = new List<GameObject>();

        // A copy of the board, so trial swaps do not change the live board.
        Sprite[,] currentArrayCoiped = new Sprite[_rowsNum, _columnsNum];
        // Array.Copy on two 2D arrays of the same shape copies the cells in row-major order.
        System.Array.Copy(_completedMatchesArray, currentArrayCoiped, _completedMatchesArray.Length);

        // Tries swapping every cell with each neighbour that has a different tag; a pair is tried
        // from both sides.
        for (int i = 0; i < _rowsNum; i++)
        {
            for (int j = 0; j < _columnsNum; j++)
            {
                // check up
                if (i > 0)
                {
                    // After the swap the moved chip sits in the neighbour cell, so its lines are
                    // checked there.
                    if (currentArrayCoiped[i, j].tag != currentArrayCoiped[i - 1, j].tag)
                    {
                        Swap(currentArrayCoiped[i, j].gameObject, currentArrayCoiped[i - 1, j].gameObject,
                            currentArrayCoiped);

                        List<GameObject> pieceMatches =
                            GetAllMatches(currentArrayCoiped[i - 1, j].gameObject, currentArrayCoiped);

                        if (pieceMatches.Count > 0)
                        {
                            // A candidate is the line found plus the swap partner at the end; the
                            // first item is the chip to move.
                            List<GameObject> pieceMatchesCopied = new List<GameObject>(pieceMatches);
                            pieceMatchesCopied.Add(currentArrayCoiped[i, j].gameObject);
                            listOfpotentionalMatchesLists.Add(pieceMatchesCopied);
                        }

                        // The trial swap is undone before the next direction is tried.
                        UndoSwap(currentArrayCoiped);
                    }
                }

                // check down
                if (i != _rowsNum - 1)
                {
                    if (currentArrayCoiped[i, j].tag != currentArrayCoiped[i + 1, j].tag)
                    {
                        Swap(currentArrayCoiped[i, j].gameObject, currentArrayCoiped[i + 1, j].gameObject,
                            currentArrayCoiped);

                        List<GameObject> pieceMatches =
                            GetAllMatches(currentArrayCoiped[i + 1, j].gameObject, currentArrayCoiped);

                        if (pieceMatches.Count > 0)
                        {
                            List<GameObject> pieceMatchesCopied = new List<GameObject>(pieceMatches);
                            pieceMatchesCopied.Add(currentArrayCoiped[i, j].gameObject);
                            listOfpotentionalMatchesLists.Add(pieceMatchesCopied);
                        }

                        UndoSwap(currentArrayCoiped);
                    }
                }

                // check left
                if (j > 0)
                {
                    if (currentArrayCoiped[i, j].tag != currentArrayCoiped[i, j - 1].tag)
                    {
                        Swap(currentArrayCoiped[i, j].gameObject, currentArrayCoiped[i, j - 1].gameObject,
                            currentArrayCoiped);

                        List<GameObject> pieceMatches =
                            GetAllMatches(currentArrayCoiped[i, j - 1].gameObject, currentArrayCoiped);

                        if (pieceMatches.Count > 0)
                        {
                            List<GameObject> pieceMatchesCopied = new List<GameObject>(pieceMatches);
                            pieceMatchesCopied.Add(currentArrayCoiped[i, j].gameObject);
                            listOfpotentionalMatchesLists.Add(pieceMatchesCopied);
                        }

                        UndoSwap(currentArrayCoiped);
                    }
                }

                // check right
                if (j != _columnsNum - 1)
                {
                    if (currentArrayCoiped[i, j].tag != currentArrayCoiped[i, j + 1].tag)
                    {
                        Swap(currentArrayCoiped[i, j].gameObject, currentArrayCoiped[i, j + 1].gameObject,
                            currentArrayCoiped);

                        List<GameObject> pieceMatches =
                            GetAllMatches(currentArrayCoiped[i, j + 1].gameObject, currentArrayCoiped);

                        if (pieceMatches.Count > 0)
                        {
                            List<GameObject> pieceMatchesCopied = new List<GameObject>(pieceMatches);
                            pieceMatchesCopied.Add(currentArrayCoiped[i, j].gameObject);
                            listOfpotentionalMatchesLists.Add(pieceMatchesCopied);
                        }

                        UndoSwap(currentArrayCoiped);
                    }
                }
            }
        }

        // On goal levels, goal-colour moves win when any exist.
        if (_isCollectingMatch)
        {
            bool goalMoveFound = false;
            foreach (var item in listOfpotentionalMatchesLists.ToList())
            {
                // A counter of -1 means no goal, so the >= 0 tests leave unused goals out.
                if (item.First().tag == IngamePanel.instance.s_firstCToF_Icon.tag && _countFirstCToF >= 0 ||
                    item.First().tag == IngamePanel.instance.s_secondCTOf_Icon.tag && _countSecondCToF >= 0
                )
                {
                    goalMoveFound = true;
                    break;
                }
            }
            // Keeps only candidates whose moving chip has a goal colour.
            if (goalMoveFound)
            {
                foreach (var item in listOfpotentionalMatchesLists.ToList())
                {
                    if (item.First().tag == IngamePanel.instance.s_firstCToF_Icon.tag && _countFirstCToF >= 0 ||
                        item.First().tag == IngamePanel.instance.s_secondCTOf_Icon.tag && _countSecondCToF >= 0
                    )
                    {
                        continue;
                    }
                    listOfpotentionalMatchesLists.Remove(item);
                }
            }
            potentialMatchesList = FindMaxAmountPotentionalMatch(listOfpotentionalMatchesLists);
        }

        else
        {
            potentialMatchesList = FindMaxAmountPotentionalMatch(listOfpotentionalMatchesLists);
        }

        return potentialMatchesList;
    }
    private static List<GameObject> FindMaxAmountPotentionalMatch(
        List<List<GameObject>> allPotentionalMatchesList)
    {
        List<GameObject> returnedGameObject = new List<GameObject>();
        // A plain three-line plus its partner has four entries, so 4 is the base size.
        int maxAmount = 4;
        // Raises the running maximum and drops lists shorter than it as it goes; lists before a
        // later larger one survive this pass.
        foreach (var item in allPotentionalMatchesList.ToList())
        {
            if (item.Count() > maxAmount)
            {
                maxAmount = item.Count();
            }
            if (item.Count() < maxAmount)
            {
                allPotentionalMatchesList.Remove(item);
            }
        }
        // When a larger candidate exists, a second pass drops every shorter one and the first
        // survivor is used. Example: sizes 4, 6, 4, 5 leave only the 6.
        if (maxAmount > 4)
        {
            foreach (var item in allPotentionalMatchesList.ToList())
            {
                if (item.Count() < maxAmount)
                {
                    allPotentionalMatchesList.Remove(item);
                }
            }
            returnedGameObject = allPotentionalMatchesList.First();
        }
        else if (allPotentionalMatchesList.Count != 0)
        {
            // Otherwise a random four-entry candidate is picked.
            int index = Random.Range(0, allPotentionalMatchesList.Count());
            returnedGameObject = allPotentionalMatchesList[index];
        }
        else
        {
            // With no candidates left the search turns to bombs or the restart dialog.
            returnedGameObject = NoMorePotentionalMatches(allPotentionalMatchesList.Count());
            return returnedGameObject;
        }
        return returnedGameObject;
    }

    private static List<GameObject> NoMorePotentionalMatches(int matchCount)
    {
        List<List<GameObject>> bombsList = new List<List<GameObject>>();

        for (int i = 0; i < _rowsNum; i++)
        {
            for (int j = 0; j < _columnsNum; j++)
            {
                // Returns a list holding the first bomb found, scanning row by row;
                // Random.Range(0, 0) returns 0 here.
                if (_completedMatchesArray[i, j] != null && _completedMatchesArray[i, j].tag == "Bomb")
                {
                    bombsList.Add(new List<GameObject>() { _completedMatchesArray[i, j].gameObject });
                    if (bombsList.Count() > 0)
                    {
                        List<GameObject> returnedGameObject = bombsList[Random.Range(0, bombsList.Count() - 1)];
                        Debug.Log(returnedGameObject.Count());
                        return returnedGameObject;
                    }
                }
            }
        }
        Debug.Log("No more matches!");
        // No move and no bomb: a dialog offers to restart the current level, and null is returned.
        MessageDialog.DoShow("message_dialog", Localization.GetString("no_more_potential_matches", "common"),
         dialog =>
        {
            LevelController.RestartCurrentLevel(LevelController.matchThreeAttributes.bonusLevelIndex);
        }, 14f);



        return null;
    }

    private static void IncreaseScore(GameObject go, float addScore)
    {
        // Adds the truncated points to both the level score and the total.
        LevelController.currentScore += (int)addScore;
        LevelController.totalScore += (int)addScore;

        if (IngamePanel.instance != null)
        {
            IngamePanel.instance.textCurrentScore = LevelController.currentScore;
            IngamePanel.instance.textTotalScore = LevelController.totalScore;
        }

        // Refreshes the panel's progress bar after each scored chip.
        IngamePanel.instance.ProgresBarAction();
    }

    private static void SetTagToIngamePanelNeedToFindOnMatchTools(GameObject go, int colour)
    {
        // Same colour-to-tag mapping as CreateChipSprite, so goal icon tags compare directly with
        // chip tags.
        switch (colour)
        {
            case 0:
                go.tag = "MatchWhite";
                break;
            case 1:
                go.tag = "MatchBlue";
                break;
            case 2:
                go.tag = "MatchRed";
                break;
            case 3:
                {
                    go.tag = "MatchGreen";
                }

                break;
            case 4:
                go.tag = "MatchPurple";
                break;
            case 5:
                go.tag = "MatchYellow";
                break;
            default:
                Debug.Log("Tag error");
                break;
        }
    }

    private static void DecreaseMoves()
    {
        // Stops at 0; CheckWin then loses the level in countdown mode.
        if (moves > 0)
        {
            moves--;
            IngamePanel.instance.t_moves_Num_matchThree.Text = moves.ToString();
            // A counted move lets TotalSwapCollapse spawn an anchor.
            _anchorMove = true;
        }
    }

    private static void IncreaseMoves()
    {
        // Counting up has no limit.
        moves++;
        IngamePanel.instance.t_moves_Num_matchThree.Text = moves.ToString();
        _anchorMove = true;
    }

    //for bombs convert one model in list <IEnumerable<GameObject>>
    private static IEnumerable<GameObject> OneMatch(GameObject go)
    {
        // Wraps one chip as a list of its own.
        List<GameObject> match = new List<GameObject>();
        match.Add(go);
        return match;
    }

    //upgrade para hints
    public static void HintUse(MouseResponder mr)
    {
        // Acts only while the hint is armed, shown by the hint animation's renderer being on.
        if (mr.tag.Contains("Match"))
        {
            if (IngamePanel.instance.s_match_hint_anim.GetComponent<MeshRenderer>().enabled)
            {
                AudioSystem.PlaySound("matchthree/use_hint", false);
                App.OverrideCursor(Cursor.Type.Default);
                CreateHintDestroyAnim(mr);
                // A colour chip is erased by TotalSwapCollapse, which spends the hint there.
                _state = GameActiosState.EraseMatch;
                Scene.CurrentScene.StartCoroutine(TotalSwapCollapse(mr, mr));
            }
        }
        else if (mr.tag.Contains("Bomb"))
        {
            // A bomb spends the hint at once and is fired through the same coroutine with itself
            // as both chips.
            if (IngamePanel.instance.s_match_hint_anim.GetComponent<MeshRenderer>().enabled)
            {
                App.OverrideCursor(Cursor.Type.Default);
                CreateHintDestroyAnim(mr);

                DecreaseHintCount();

                _commonTotalMatch = true;

                Scene.CurrentScene.StartCoroutine(TotalSwapCollapse(mr, mr));
            }
        }
    }

    private static void DecreaseHintCount()
    {
        // The hint is spent only while the count is positive, and the disarmed animation stops
        // further erases.
        if (LevelController.hintsCount > 0)
        {
            LevelController.hintsCount--;
            IngamePanel.instance.textHintsCount = LevelController.hintsCount;
            IngamePanel.instance.s_match_hint_anim.GetComponent<MeshRenderer>().enabled = false;
            stats.hintsUsed++;
        }
    }

    private static void CreateHintDestroyAnim(MouseResponder mr)
    {
        // Drawn over the clicked chip, 10 nearer, as a 4 x 4 sheet at 16 fps, and removed after 1
        // s.
        Sprite hintDestroyAnim = Sprite.Create("HintDestroyAnim", Shader.Find("evnodor/Sprites/Additive"),
            _hintAnimDestroyTexture,
            new Vector2(_hintDestroyAnimSize, _hintDestroyAnimSize));
        hintDestroyAnim.transform.parent = _chipsParent;
        hintDestroyAnim.HotSpotToCenter();
        hintDestroyAnim.transform.localPosition = new Vector3(mr.transform.localPosition.x, mr.transform.localPosition.y,
            mr.transform.localPosition.z - 10);
        hintDestroyAnim.colsCount = 4;
        hintDestroyAnim.rowsCount = 4;
        hintDestroyAnim.framesCount = 16;
        hintDestroyAnim.FPS = 16f;
        hintDestroyAnim.Resize();
        hintDestroyAnim.autoPlayType = ChangeType.StartToEnd;
        Scene.CurrentScene.AddTimer(1f, x =>
        {
            Object.Destroy(hintDestroyAnim.gameObject);
        });
    }
    private static void DecreaseCountChipsToWin(int fctCount, int sctCount)
    {
        // fctCount and sctCount choose which goal falls; only positive counts change, so a
        // finished goal stays at 0.
        if (_countFirstCToF > 0)
        {
            _countFirstCToF -= fctCount;
            IngamePanel.instance.t_firstCTof_Num.Text = _countFirstCToF.ToString();
        }

        if (_countSecondCToF > 0)
        {
            _countSecondCToF -= sctCount;
            IngamePanel.instance.t_secondCTof_Num.Text = _countSecondCToF.ToString();
        }
    }
    #endregion

    #region LevelTerminate (Win and Lose)
    private static void ResetData()
    {
        // -1 marks a goal as unused, which keeps it from meeting CheckWin's "== 0" tests.
        _countFirstCToF = -1;
        _countSecondCToF = -1;
        _anchorOnLevel = -1;
        _tilesCountToFind = -1;
        _amountOfTiles = -1;
        _lastBombing = false;
        // No bomb is tracked at the start.
        _allBombDestroyed = true;
    }
    private static void CheckWin()
    {
        // The normal path after a cascade: win, lose or continue.
        if (!_getWin)
        {
            // The level is won when the first goal is done and there is no second goal, both goals
            // are done, or the anchor, tile or grass count has reached 0.
            if (_countFirstCToF == 0 && _countSecondCToF < 0
                || _countFirstCToF == 0 && _countSecondCToF == 0
                || _anchorOnLevel == 0
                || _tilesCountToFind == 0
                || _amountOfTiles == 0
            )
            {
                // On a win input stays blocked, the level data is reset and the complete panel is
                // shown.
                Scene.CurrentScene.m_inputBlocker.Show();
                LevelController.ResetLevelDataForMatch();
                Scene.CurrentScene.StartCoroutine(IngamePanel.instance.LevelCompletePanelShow());


                // Three seconds later the game runs at 1.2 speed and starts the sweep that fires
                // every bomb left; that run's CheckWin then takes the branch that calls WinLevel.
                Scene.CurrentScene.AddTimer(3f, t =>
                {
                    Debug.Log("We start lastBombing!");
                    Time.timeScale = 1.2f;
                    _lastBombing = true;
                    Scene.CurrentScene.StartCoroutine(TotalSwapCollapse(null, null));
                });
            }
            else if (moves == 0 && Profiles.current.options.gameType > 0)
            {
                // Out of moves in countdown mode: counters reset and the loss dialog shows.
                ResetData(); //return values;
                LoseLevel();
            }
            else
            {
                // Play goes on: input reopens, the hint timer restarts and the board is idle.
                Scene.CurrentScene.m_inputBlocker.Hide();
                StartCheckForPotentialMatches();
                _state = GameActiosState.None;
            }
        }
        else if (_getWin)
        {
            // Reached after the last bombing: input reopens, the data resets and the win is
            // recorded.
            Scene.CurrentScene.m_inputBlocker.Hide();
            ResetData(); //return values;
            WinLevel();
        }
    }
    private static void ShowPanel()
    {
        // The panel's child parts are only toggled when the instance exists.
        IngamePanel.Show();
        if (IngamePanel.instance != null)
        {
            IngamePanel.instance.ShowHideIngamePanelComponents();
        }
    }

    private static void LoseLevel()
    {
        Debug.Log("Lose!");
        // The dialog's callback restarts the current level.
        MessageDialog.DoShow("message_dialog", Localization.GetString("moves_over", "common"),
         dialog =>
         {
             LevelController.RestartCurrentLevel(LevelController.matchThreeAttributes.bonusLevelIndex);
         }, 14f);
    }

    public static void WinLevel()
    {
        // The match score is saved before any bonuses are added.
        LevelController.matchThreeAttributes.matchScore = LevelController.currentScore;
        _getWin = true;
        // Saves the hint count, then adds 500 points when no hint was used.
        GameState.Set("stats_hintsused", (float)stats.hintsUsed);

        if (stats.hintsUsed == 0)
        {
            LevelController.currentScore += 500;
        }
        int moletLeftBonus = 0;
        // Countdown mode pays 250 per move left; count-up mode adds the three-star score of the
        // last level instead.
        if (Profiles.current.options.gameType > 0)
        {
            moletLeftBonus = moves * moveLeftBonusNum;
        }
        else
        {
            LevelController.currentScore += LevelController.GetThreeStarsScore(Int32.Parse(Profiles.current.lastLevel),
                LevelController.LevelMode.None);
            moletLeftBonus = 0;
        }
        // Saves progress, the totals, the hint count, the level's completion and the move bonus to
        // GameState.
        LevelController.SaveMaxCompleteLevel(); // save maxLevel

        GameState.Set("score_total", LevelController.totalScore);
        GameState.Set("hints_count", LevelController.hintsCount);
        GameState.Set("level_" + Profiles.current.lastLevel + "_completed");
        GameState.Set("moves_left_bonus", moletLeftBonus);

        // Example: 3000 points with no hints gives 3500; 4 moves left adds 1000; a longestCombo of
        // 2 adds 2, for 4502.
        stats.levelScore = LevelController.currentScore + moletLeftBonus + stats.longestCombo;

        /* Saving it in current score. Since data it takes from current score */
        LevelController.currentScore = stats.levelScore;

        // Star counts are worked out from currentScore, which now holds the final score.
        IngamePanel.instance.GetCorrectCountOfSW();
        LevelController.SaveLevelScoreForStars();

        GameState.Set("stats_levelscore", stats.levelScore);
        GameState.Set("stats_totalcombos", stats.totalCombos);
        GameState.Set("stats_longestcombo", stats.longestCombo);
        // The combo score slot stores the last cascade's round count.
        GameState.Set("stats_comboscore", comboMaxCount);

        // Leaves the level for the end scene.
        App.LoadLevel("scene_endlevel");
        Debug.Log("win!");
    }
    #endregion
    #endregion













    // Cache
    public static int MaxDistance { get; set; }
    /// <summary>
    /// A static initializer, so the test flag is read once when the class is first used, not on
    /// every level.
    /// </summary>
    private static bool _isTestMatch = LevelController.matchThreeAttributes.isTestMatch;
    /// <summary>
    /// True between the first and second click on the same bomb.
    /// </summary>
    private static bool _oneClick = false;
    /// <summary>
    /// Points per cleared chip in the current round. It starts at pointNum, grows by pointNum *
    /// coef each round, and once it reaches maxCombo it is set to maxCombo + pointNum. Example: 10,
    /// 15, 20, ..., 40, then 50 for every later round.
    /// </summary>
    private static float chainReactionPoints = 0f;
    private static bool _getWin = false;
    /// <summary>
    /// Base points per chip in a cascade's first round.
    /// </summary>
    private static int pointNum = 10;
    /// <summary>
    /// Fraction of pointNum added per extra round: 10 * 0.5 = 5.
    /// </summary>
    private static float coef = 0.5f;
    /// <summary>
    /// Points per move left, paid in WinLevel in countdown mode.
    /// </summary>
    private static int moveLeftBonusNum = 250;

    /// <summary>
    /// Chain value at which the per-chip points jump to maxCombo + pointNum and stop growing.
    /// </summary>
    private static int maxCombo = 40;
    /// <summary>
    /// Rounds counted in the current cascade; feeds longestCombo and the saved combo score.
    /// </summary>
    private static int comboMaxCount = 0;
    private static int longestCombo = 0;
    /// <summary>
    /// Seconds for matched chips to slide onto the swap or bomb spot; TotalSwapCollapse waits the
    /// same time before clearing.
    /// </summary>
    private static float _crushingChipsSpeed = 0.05f;

    /// <summary>
    /// Anchors believed to be on the board now; CreateNewChips raises it and DecreaseAnchorCount
    /// lowers it.
    /// </summary>
    private static int _curentCountAnchorOnMoment = 0;
    /// <summary>
    /// Set by TotalSwapCollapse and used up by the first empty cell CreateNewChips fills.
    /// </summary>
    private static bool _makeAnchor = false;
    /// <summary>
    /// Set by a counted move and cleared when an anchor is scheduled or the board goes idle.
    /// </summary>
    private static bool _anchorMove = false;
    private static bool _stopCor = false;
    /// <summary>
    /// True while TotalSwapCollapse runs a cascade.
    /// </summary>
    private static bool collapsIsRun = false;
    /// <summary>
    /// Explosion patterns per bomb range, filled in InitValues from the level controller.
    /// </summary>
    private static List<List<int>> _exploisonsArr = new List<List<int>>();

    /// <summary>
    /// Seconds between glint waves across the board.
    /// </summary>
    private static int _bleakTimeWait = 30; //Bleak wave time to wait before wave animation
    /// <summary>
    /// Extra wait before chips fall, built up by bomb pushes and reset each round.
    /// </summary>
    private static float _whaitMoveExplosion = 0f;
    /// <summary>
    /// False while any bomb is on the board; the last-bombing loop runs until it becomes true.
    /// </summary>
    private static bool _allBombDestroyed = true;
}
