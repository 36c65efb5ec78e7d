/*
 * Loads level definitions from a scenario XML into static per-mode attribute objects that all
 * calls share. StartLevel first resets those objects. LoadLevelData then fills the object for the
 * level's type; for a bonus level, LoadBonuseLevel instead picks one child entry and adds it to
 * bonuselevels. After that, StartLevel records the level number in the profile and loads the
 * matching scene. Other helpers read the XML again for three-star scores, sand-watch counts, bonus
 * child types, bomb ranges, tiles and a test board. Progress helpers write best scores and unlocks
 * to GameState.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System.Linq;
using System.Collections.Generic;

public partial class LevelController
{
    private const int LEVELS_COUNT = 91;
    private const int DEMO_LAST_LEVEL = 20;

    /// <summary>
    /// Set to the number of child nodes under game/levels by LoadLevelData, GetTypeBonuseGames and
    /// GetCountOfSandWatchXML, and 0 until one of them has run. LoadNextLevel treats a last level
    /// equal to this count as the end of the game.
    /// </summary>
    public static int levelsCount = 0;
    /// <summary>
    /// Backing field for currentScore; SaveLevelScoreForStars compares it with the best score
    /// stored for the level.
    /// </summary>
    static int m_currentScore = 0;
    public static int countStarsPictureComplite = 0;
    public static int scoreInStarscomplite = 0;
    public static int totalScore = 0;
    public static int hintsCount = 0;
    public static int sandWatchCount = 0;//колличество доп. времени
    /// <summary>
    /// Filled from the max_level GameState entry at the start of SaveMaxCompleteLevel and only
    /// compared there, so it holds the maximum as it was before that call changed it.
    /// </summary>
    static int playerMaxLevel = 0;
    /// <summary>
    /// Bonus child position passed to LoadLevelData; it stays -1 when a regular level is loaded
    /// through StartLevel(number).
    /// </summary>
    public static int m_index = -1;
    public static int hintsCountBonusLevel = 0;
    public static int lastTime = 0;
    public static float needPointsForThreeStar = 0;
    public static float needProgresForOneStar = 0.1f;
    public static float needProgresForTwoStar = 0.6f;
    public static float needProgresForThreeStar = 0.983f;
    public static float sandWatchGiveTime = 20f;
    public static int sandWatchGiveMove = 2;
    public static bool useSkip = false;

    /// <summary>
    /// Set true by LoadLevelData and LoadBonuseLevel; no method in this class sets it back to
    /// false.
    /// </summary>
    public static bool isInLevel = false;

    /// <summary>
    /// Mode of the level loaded last. StartLevel's resets set it to Pairs and then MatchThree. The
    /// loaders overwrite it only when the XML type string is recognised, so after StartLevel an
    /// unknown type or a missing level number leaves MatchThree in place.
    /// </summary>
    public static LevelMode levelMode;

    /// <summary>
    /// One shared instance per mode. Loaders write into these objects in place, and bonus loads add
    /// the same references to bonuselevels. heapAttributes is a separate object from
    /// pairsAttributes, even though its type derives from PairsAttributes.
    /// </summary>
    public static PairsAttributes pairsAttributes = new PairsAttributes();
    public static HeapAttributes heapAttributes = new HeapAttributes();
    public static PuzzleAttributes puzzleAttributes = new PuzzleAttributes();
    public static SlidersAttributes sliderAttributes = new SlidersAttributes();
    public static MemoryAttributes memoryAttributes = new MemoryAttributes();
    public static MatchThreeAttributes matchThreeAttributes = new MatchThreeAttributes();
    public static StarsAtribute starAtrributes = new StarsAtribute();
    /// <summary>
    /// Holds the entry chosen by LoadBonuseLevel. Both reset methods clear it and LoadBonuseLevel
    /// adds at most one item per load, so when a bonus level starts it holds zero or one entry, and
    /// StartLevel(number, index) reads only element 0.
    /// </summary>
    public static List<ILevelModel> bonuselevels = new List<ILevelModel>();

    /// <summary>
    /// Wrapper over m_currentScore; SaveLevelScoreForStars reads it when deciding whether to
    /// overwrite the stored best.
    /// </summary>
    public static int currentScore
    {
        get { return m_currentScore; }
        set { m_currentScore = value; }
    }

    /// <summary>
    /// SaveLevelScoreForStars stores the integer value of a mode (None is 0, Pairs 1, Heap 6,
    /// Bonuse 13) under levelMode_&lt;level&gt;. Inserting or reordering members therefore changes
    /// what values that were already stored mean.
    /// </summary>
    public enum LevelMode
    {
        None,
        Pairs,
        Tripples,
        TripplesPairs,
        Halfs,
        BlackWhite,
        Heap,
        Puzzle,
        Sliders,
        BigSmall,
        Memory,
        MatchThree,
        Stars,
        Bonuse
    }

    /// <summary>
    /// Settings for the pair-matching family: Pairs, Tripples, TripplesPairs, BigSmall, Halfs and
    /// BlackWhite. They are filled from level attributes with the same names. A field whose
    /// attribute is absent keeps its previous value unless the loader branch resets it explicitly.
    /// </summary>
    public class PairsAttributes : ILevelModel
    {
        public int pairsCount;
        public int fakeCount;
        public int baseTime = 600; //seconds
        public bool isMoving;
        public bool isStaying;
        /// <summary>
        /// Gets one entry per character of the groups attribute, so groups="abd" gives "a", "b",
        /// "d". Loaders only append to it, so ResetLevelDataPairs must clear it first or groups
        /// from earlier levels pile up.
        /// </summary>
        public List<string> groups = new List<string>();

        public int score = 2500;
        /// <summary>
        /// -1 marks a regular level. StartLevel(number, index) writes the bonus child index here
        /// for pairs and heap bonus entries, and StartLevel(number) puts -1 back.
        /// </summary>
        public int bonusLevelIndex = -1;

        public bool createBombs;
        public int countOfBombs;

        public bool createLeaves;
        public int countOfLeaves;

        /// <summary>
        /// These five values start at 1000. SetRatingBots overwrites them only when the level node
        /// has an attribute with the same name, and neither reset method restores them.
        /// </summary>
        public int LordMarcus = 1000;
        public int AdmiralKrigs = 1000;
        public int Nostramus = 1000;
        public int KingEdward = 1000;
        public int Tom = 1000;

    }

    /// <summary>
    /// Heap levels use the pairs fields plus two flags. Because this class derives from
    /// PairsAttributes, StartLevel(number, index) has to test for it before testing for
    /// PairsAttributes.
    /// </summary>
    public class HeapAttributes : PairsAttributes
    {
        public bool isDouble;
        public bool isBW;

    }

    /// <summary>
    /// Only the chapter attribute is read, into number, and StartLevel appends that number to the
    /// puzzle scene name.
    /// </summary>
    public class PuzzleAttributes : ILevelModel
    {
        /// <summary>
        /// 0 after ResetLevelDataPairs; a chapter attribute that is missing or not an integer
        /// leaves it at 0.
        /// </summary>
        public int number;

        public int LordMarcus = 1000;
        public int AdmiralKrigs = 1000;
        public int Nostramus = 1000;
        public int KingEdward = 1000;
        public int Tom = 1000;
    }

    /// <summary>
    /// number comes from the chapter attribute. The loaders here never write pieces from the XML,
    /// so it keeps its initial 15.
    /// </summary>
    public class SlidersAttributes : ILevelModel
    {
        public int number;
        public int pieces = 15;

        public int LordMarcus = 1000;
        public int AdmiralKrigs = 1000;
        public int Nostramus = 1000;
        public int KingEdward = 1000;
        public int Tom = 1000;
    }

    /// <summary>
    /// Filled only through a bonus child entry; the top-level Memory case in LoadLevelData reads
    /// nothing into it.
    /// </summary>
    public class MemoryAttributes : ILevelModel
    {
        /// <summary>
        /// One digit per character of the layers attribute, so "213" gives 2, 1, 3.
        /// ResetLevelDataPairs clears it because loading only appends.
        /// </summary>
        public List<int> layers = new List<int>();
        public int baseTime = 600;

        public int score = 2500;
        public int bonusLevelIndex = -1;

        public int LordMarcus = 1000;
        public int AdmiralKrigs = 1000;
        public int Nostramus = 1000;
        public int KingEdward = 1000;
        public int Tom = 1000;
    }

    /// <summary>
    /// Filled only through bonus child entries in LoadBonuseLevel. ResetLevelDataForMatch sets the
    /// -1 markers and zeroes the chip counts, so the 13 and 12 initial values hold only until the
    /// first reset. After that, a colour attribute missing from the XML leaves that count at 0.
    /// </summary>
    public class MatchThreeAttributes : ILevelModel
    {
        public int number;
        public int moves;
        public bool isAnchor;
        public int anchorsOnLevel;
        public int anchorsOnMoment;
        public int firstCToF; //colour to find
        /// <summary>
        /// Stays -1 unless the countFirstCToF attribute is present; ResetLevelDataForMatch sets -1
        /// again before every level.
        /// </summary>
        public int countFirstCToF = -1;
        public int secondCToF; //colour to find
        public int countSecondCToF = -1;
        public int whiteChipsCount = 13;
        public int blueChipsCount = 13;
        public int redChipsCount = 13;
        public int greenChipsCount = 13;
        public int purpleChipsCount = 13;
        public int yellowChipsCount = 12;
        /// <summary>
        /// No loader reads these two from XML; ResetLevelDataForMatch zeroes both before every
        /// level.
        /// </summary>
        public int matchScore;
        public int matchCombo;
        public int score = 2500;
        /// <summary>
        /// -1 for a regular level; LoadBonuseLevel writes the child position here when a
        /// match-three bonus entry is loaded.
        /// </summary>
        public int bonusLevelIndex = -1;

        public bool isTiles;
        public int tilesLevelNum;
        public bool isTestMatch;
        public bool isEmptyTiles;

        public int LordMarcus = 1000;
        public int AdmiralKrigs = 1000;
        public int Nostramus = 1000;
        public int KingEdward = 1000;
        public int Tom = 1000;
    }

    /// <summary>
    /// Filled only by LoadBonuseLevel's stars branch. Neither reset method touches it, so values
    /// from an earlier stars load stay until attributes replace them.
    /// </summary>
    public class StarsAtribute : ILevelModel
    {
        public int indexFigureFirst;
        public int indexFigureSecond;
        public int baseTime = 600;

        public int score = 2500;
        public int bonusLevelIndex = -1;

        public int LordMarcus = 1000;
        public int AdmiralKrigs = 1000;
        public int Nostramus = 1000;
        public int KingEdward = 1000;
        public int Tom = 1000;
    }


    /// <summary>
    /// Reads the scenario XML and fills the attribute object for the node whose number attribute
    /// equals level. A scenario.xml next to the data folder takes precedence over the built-in
    /// resource. Only the first matching node is used. Afterwards, the profile's game type rescales
    /// times and moves on the shared objects, whether or not this level filled them. A reset method
    /// must run first, because groups lists are appended to and several fields are written only
    /// when their attribute exists.
    /// </summary>
    public static void LoadLevelData(int level, int index = -1)
    {
        // -1, the default, means no bonus child is selected; LoadBonuseLevel loads a child only
        // when its position equals this value.
        m_index = index;
        isInLevel = true;

        XmlDocument xmlDoc = new XmlDocument();
        // A null resolver stops the document from fetching external entities or DTDs that it
        // references.
        xmlDoc.XmlResolver = null;
        // dataPath plus "../" points one folder above the data folder; in the Unity editor that is
        // the project root.
        string filePath = System.IO.Path.Combine(UnityEngine.Application.dataPath, "../scenario.xml");
        if (File.Exists(filePath))
        {
            xmlDoc.Load(filePath);
        }
        else
        {
            // Fallback source: the TextAsset at Resources path scenario/scenario, used when no
            // external file exists.
            TextAsset scenario = (TextAsset)Resources.Load("scenario/scenario");
            xmlDoc.LoadXml(scenario.text);
        }

        XmlNode root = xmlDoc.SelectSingleNode("game");
        XmlNode levelsNode = root.SelectSingleNode("levels");

        if (levelsNode == null)
        {
            Debug.Log("file reading error");
        }

        levelsCount = levelsNode.ChildNodes.Count;

        foreach (XmlNode node in levelsNode.ChildNodes)
        {
            int number = 0;
            // Each level node needs number and type attributes, because both values are read
            // without a null check. A number that does not parse becomes 0, so such a node matches
            // only a request for level 0.
            int.TryParse(node.Attributes.GetNamedItem("number").Value, out number);
            if (number != level)
            {
                continue;
            }

            string levelType = node.Attributes.GetNamedItem("type").Value;
            // Type strings are case-sensitive. An unrecognised one is logged and leaves levelMode
            // unchanged, and the second switch then acts on that unchanged mode.
            switch (levelType)
            {
                case "pairs":
                    levelMode = LevelMode.Pairs;
                    break;
                case "tripples":
                    levelMode = LevelMode.Tripples;
                    break;
                case "tripplespairs":
                    levelMode = LevelMode.TripplesPairs;
                    break;
                case "halfs":
                    levelMode = LevelMode.Halfs;
                    break;
                case "blackwhite":
                    levelMode = LevelMode.BlackWhite;
                    break;
                case "heap":
                    levelMode = LevelMode.Heap;
                    break;
                case "puzzle":
                    levelMode = LevelMode.Puzzle;
                    break;
                case "sliders":
                    levelMode = LevelMode.Sliders;
                    break;
                case "bigsmall":
                    levelMode = LevelMode.BigSmall;
                    break;
                case "memory":
                    levelMode = LevelMode.Memory;
                    break;
                case "matchthree":
                    levelMode = LevelMode.MatchThree;
                    break;
                case "bonuse":
                    levelMode = LevelMode.Bonuse;
                    break;
                default:
                    Debug.LogError("unknown game mode " + levelType);
                    break;
            }

            // Each branch writes the shared object for its mode. int.TryParse and bool.TryParse
            // store 0 or false in the target field when the text does not parse, so a malformed
            // attribute gives 0/false while a missing one keeps the earlier value.
            switch (levelMode)
            {
                case LevelMode.Pairs:
                case LevelMode.Tripples:
                case LevelMode.TripplesPairs:
                case LevelMode.BigSmall:
                    
                    // pairsCount and baseTime have no else branch, so when absent they keep the
                    // values from ResetLevelDataPairs: 0 and 600 seconds.
                    if (node.Attributes.GetNamedItem("pairsCount") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("pairsCount").Value, out pairsAttributes.pairsCount);

                    }
                    // Optional counts and flags fall back to 0 or false when absent, so a previous
                    // level's fakes, movement, bombs or leaves do not carry over.
                    if (node.Attributes.GetNamedItem("fakeCount") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("fakeCount").Value, out pairsAttributes.fakeCount);
                    }
                    else
                    {
                        pairsAttributes.fakeCount = 0;
                    }
                    if (node.Attributes.GetNamedItem("baseTime") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("baseTime").Value, out pairsAttributes.baseTime);
                    }
                    if (node.Attributes.GetNamedItem("isMoving") != null)
                    {
                        bool.TryParse(node.Attributes.GetNamedItem("isMoving").Value, out pairsAttributes.isMoving);
                    }
                    else
                    {
                        pairsAttributes.isMoving = false;
                    }
                    if (node.Attributes.GetNamedItem("isStaying") != null)
                    {
                        bool.TryParse(node.Attributes.GetNamedItem("isStaying").Value, out pairsAttributes.isStaying);
                    }
                    else
                    {
                        pairsAttributes.isStaying = false;
                    }
                    if (node.Attributes.GetNamedItem("groups") != null)
                    {
                        string groupString = node.Attributes.GetNamedItem("groups").Value;
                        // Each character becomes its own group entry; an empty attribute adds
                        // nothing.
                        foreach (char letter in groupString.ToCharArray(0, groupString.Length))
                        {
                            pairsAttributes.groups.Add(letter.ToString());
                        }
                    }
                    if (node.Attributes.GetNamedItem("createBombs") != null)
                    {
                        bool.TryParse(node.Attributes.GetNamedItem("createBombs").Value, out pairsAttributes.createBombs);
                    }
                    else
                    {
                        pairsAttributes.createBombs = false;
                    }
                    if (node.Attributes.GetNamedItem("countOfBombs") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("countOfBombs").Value, out pairsAttributes.countOfBombs);
                    }
                    else
                    {
                        pairsAttributes.countOfBombs = 0;
                    }
                    if (node.Attributes.GetNamedItem("createLeaves") != null)
                    {
                        bool.TryParse(node.Attributes.GetNamedItem("createLeaves").Value, out pairsAttributes.createLeaves);
                    }
                    else
                    {
                        pairsAttributes.createLeaves = false;
                    }
                    if (node.Attributes.GetNamedItem("countOfLeaves") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("countOfLeaves").Value, out pairsAttributes.countOfLeaves);
                    }
                    else
                    {
                        pairsAttributes.countOfLeaves = 0;
                    }
                    // The mode is passed so that SetRatingBots picks pairsAttributes for each of
                    // these four modes.
                    SetRatingBots(node, pairsAttributes, levelMode);
                    break;
                // Same as the pairs family except that isMoving is forced off. isStaying, bombs
                // and leaves are not read, so they keep the values set before this branch.
                case LevelMode.Halfs:
                case LevelMode.BlackWhite:
                    
                    if (node.Attributes.GetNamedItem("pairsCount") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("pairsCount").Value, out pairsAttributes.pairsCount);
                    }
                    if (node.Attributes.GetNamedItem("fakeCount") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("fakeCount").Value, out pairsAttributes.fakeCount);
                    }
                    else
                    {
                        pairsAttributes.fakeCount = 0;
                    }
                    if (node.Attributes.GetNamedItem("baseTime") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("baseTime").Value, out pairsAttributes.baseTime);
                    }
                    // Forced off whatever the XML says, so a Halfs or BlackWhite level never
                    // inherits movement from an earlier pairs level.
                    pairsAttributes.isMoving = false;
                    if (node.Attributes.GetNamedItem("groups") != null)
                    {
                        string groupString = node.Attributes.GetNamedItem("groups").Value;
                        foreach (char letter in groupString.ToCharArray(0, groupString.Length))
                        {
                            pairsAttributes.groups.Add(letter.ToString());
                        }
                    }
                    SetRatingBots(node, pairsAttributes, levelMode);
                    break;
                // Heap writes to heapAttributes, not pairsAttributes. fakeCount and isMoving are
                // forced to 0 and false, then the two heap flags are read with false as their
                // fallback.
                case LevelMode.Heap:

                    if (node.Attributes.GetNamedItem("pairsCount") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("pairsCount").Value, out heapAttributes.pairsCount);
                    }
                    if (node.Attributes.GetNamedItem("baseTime") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("baseTime").Value, out heapAttributes.baseTime);
                    }
                    heapAttributes.fakeCount = 0;
                    heapAttributes.isMoving = false;
                    if (node.Attributes.GetNamedItem("isDouble") != null)
                    {
                        bool.TryParse(node.Attributes.GetNamedItem("isDouble").Value, out heapAttributes.isDouble);
                    }
                    else
                    {
                        heapAttributes.isDouble = false;
                    }
                    if (node.Attributes.GetNamedItem("isBW") != null)
                    {
                        bool.TryParse(node.Attributes.GetNamedItem("isBW").Value, out heapAttributes.isBW);
                    }
                    else
                    {
                        heapAttributes.isBW = false;
                    }
                    if (node.Attributes.GetNamedItem("groups") != null)
                    {
                        string groupString = node.Attributes.GetNamedItem("groups").Value;
                        foreach (char letter in groupString.ToCharArray(0, groupString.Length))
                        {
                            heapAttributes.groups.Add(letter.ToString());
                        }
                    }
                    SetRatingBots(node, heapAttributes, levelMode);
                    break;
                // The chapter attribute picks the scene: chapter 2 makes StartLevel load
                // scene_puzzle_2.
                case LevelMode.Puzzle:
                    if (node.Attributes.GetNamedItem("chapter") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("chapter").Value, out puzzleAttributes.number);
                    }
                    SetRatingBots(node, puzzleAttributes, levelMode);
                    break;
                // Like puzzle, the chapter goes into number, but StartLevel loads the same slider
                // scene for every chapter.
                case LevelMode.Sliders:
                    if (node.Attributes.GetNamedItem("chapter") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("chapter").Value, out sliderAttributes.number);
                    }
                    SetRatingBots(node, sliderAttributes, levelMode);
                    break;
                // At the top level, Memory and MatchThree read nothing here; their settings come
                // only from bonus children through LoadBonuseLevel.
                case LevelMode.Memory:
                    break;
                case LevelMode.MatchThree:
                    break;
                // For bonus levels, index selects which child element of this node is loaded and
                // added to bonuselevels.
                case LevelMode.Bonuse:
                    LoadBonuseLevel(node, index);
                    break;
            }
            // Leaves the loop after the first node whose number matched, so later nodes with the
            // same number are ignored.
            break;
        }

        // Runs on all four objects even when this level filled only one of them; stars, puzzle and
        // slider settings are not changed. b45 sets baseTime to 0 for pairs, heap and memory and
        // sets match-three moves to 0. b30 removes 20 percent rounded to an integer: baseTime 600
        // becomes 600 - 120 = 480, and moves 12 becomes 12 - RoundToInt(2.4) = 10.
        switch (Profiles.current.options.gameType)
        {
            case Profiles.GameType.b45:
                pairsAttributes.baseTime = 0;
                heapAttributes.baseTime = 0;
                memoryAttributes.baseTime = 0;
                matchThreeAttributes.moves = 0;
                break;
            case Profiles.GameType.b30:
                pairsAttributes.baseTime -= Mathf.RoundToInt(pairsAttributes.baseTime * 0.2f);
                heapAttributes.baseTime -= Mathf.RoundToInt(heapAttributes.baseTime * 0.2f);
                memoryAttributes.baseTime -= Mathf.RoundToInt(memoryAttributes.baseTime * 0.2f);
                // A moves value of -1 left by ResetLevelDataForMatch stays -1, since
                // RoundToInt(-0.2) is 0.
                matchThreeAttributes.moves -= Mathf.RoundToInt(matchThreeAttributes.moves * 0.2f);
                break;
        }
    }

    /// <summary>
    /// Returns the modes of the child entries of level levelNumber, in document order. Unlike
    /// LoadLevelData, it does not stop at the first matching node, so children of every node with
    /// that number are collected. Children without a type attribute, and types puzzle, sliders,
    /// bonuse or any unknown string, are skipped. The list is empty when no node matches. It also
    /// refreshes levelsCount.
    /// </summary>
    public static List<LevelMode> GetTypeBonuseGames(int levelNumber)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        List<LevelMode> TypeGame = new List<LevelMode>();
        string filePath = System.IO.Path.Combine(UnityEngine.Application.dataPath, "../scenario.xml");
        if (File.Exists(filePath))
        {
            xmlDoc.Load(filePath);
        }
        else
        {
            TextAsset scenario = (TextAsset)Resources.Load("scenario/scenario");
            xmlDoc.LoadXml(scenario.text);
        }

        XmlNode root = xmlDoc.SelectSingleNode("game");
        XmlNode levelsNode = root.SelectSingleNode("levels");

        if (levelsNode == null)
        {
            Debug.Log("file reading error");
        }

        // Refreshed on every call, so LoadNextLevel sees the count from whichever reader ran last.
        levelsCount = levelsNode.ChildNodes.Count;

        foreach (XmlNode node in levelsNode.ChildNodes)
        {
            int number = 0;
            int.TryParse(node.Attributes.GetNamedItem("number").Value, out number);
            if (number != levelNumber)
            {
                continue;
            }
            // A bonus node with children memory, stars and pairs gives [Memory, Stars, Pairs]; a
            // regular level node without typed children gives an empty list.
            foreach (XmlNode xmlNode in node.ChildNodes)
            {
                if (xmlNode.Attributes.GetNamedItem("type") != null)
                {
                    switch (xmlNode.Attributes.GetNamedItem("type").Value)
                    {
                        case "pairs":
                            TypeGame.Add(LevelMode.Pairs);
                            break;
                        case "tripples":
                            TypeGame.Add(LevelMode.Tripples);
                            break;
                        case "tripplespairs":
                            TypeGame.Add(LevelMode.TripplesPairs);
                            break;
                        case "halfs":
                            TypeGame.Add(LevelMode.Halfs);
                            break;
                        case "blackwhite":
                            TypeGame.Add(LevelMode.BlackWhite);
                            break;
                        case "heap":
                            TypeGame.Add(LevelMode.Heap);
                            break;
                        case "bigsmall":
                            TypeGame.Add(LevelMode.BigSmall);
                            break;
                        case "memory":
                            TypeGame.Add(LevelMode.Memory);
                            break;
                        case "matchthree":
                            TypeGame.Add(LevelMode.MatchThree);
                            break;
                        case "stars":
                            TypeGame.Add(LevelMode.Stars);
                            break;
                    }
                }
            }
        }
        return TypeGame;
    }

    /// <summary>
    /// Loads only the child at zero-based position index of a bonus node. For memory, matchthree,
    /// stars, pairs-family and heap children, it fills the matching static object, adds that same
    /// object to bonuselevels and reads its rating values. Puzzle, sliders and bonuse children only
    /// set levelMode. With index -1, or an index past the last child, nothing is loaded and
    /// bonuselevels stays empty.
    /// </summary>
    private static void LoadBonuseLevel(XmlNode xmlNode, int index)
    {
        int count = 0;
        isInLevel = true;
        foreach (XmlNode node in xmlNode.ChildNodes)
        {
            // Counts positions until index is reached. With index 2, children 0 and 1 are skipped
            // and child 2 is loaded. count then moves past 2, so later children are skipped as
            // well.
            if (count != index)
            {
                count += 1;
                continue;
            }
            count += 1;
            int number = 0;
            int.TryParse(node.Attributes.GetNamedItem("number").Value, out number);
            string levelType = node.Attributes.GetNamedItem("type").Value;
            // This mapping includes stars, which LoadLevelData's top-level mapping does not;
            // unknown strings are logged and leave levelMode unchanged.
            switch (levelType)
            {
                case "pairs":
                    levelMode = LevelMode.Pairs;
                    break;
                case "tripples":
                    levelMode = LevelMode.Tripples;
                    break;
                case "tripplespairs":
                    levelMode = LevelMode.TripplesPairs;
                    break;
                case "halfs":
                    levelMode = LevelMode.Halfs;
                    break;
                case "blackwhite":
                    levelMode = LevelMode.BlackWhite;
                    break;
                case "heap":
                    levelMode = LevelMode.Heap;
                    break;
                case "puzzle":
                    levelMode = LevelMode.Puzzle;
                    break;
                case "sliders":
                    levelMode = LevelMode.Sliders;
                    break;
                case "bigsmall":
                    levelMode = LevelMode.BigSmall;
                    break;
                case "memory":
                    levelMode = LevelMode.Memory;
                    break;
                case "matchthree":
                    levelMode = LevelMode.MatchThree;
                    break;
                case "bonuse":
                    levelMode = LevelMode.Bonuse;
                    break;
                case "stars":
                    levelMode = LevelMode.Stars;
                    break;
                default:
                    Debug.LogError("unknown game mode " + levelType);
                    break;
            }

            // Switching on the raw string rather than levelMode means an unknown type reaches
            // default and adds nothing to bonuselevels.
            switch (levelType)
            {
                case "memory":
                    if (node.Attributes.GetNamedItem("baseTime") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("baseTime").Value, out memoryAttributes.baseTime);
                    }
                    if (node.Attributes.GetNamedItem("layers") != null)
                    {
                        string layersString = node.Attributes.GetNamedItem("layers").Value;
                        // char.GetNumericValue turns '3' into 3.0 and returns -1 for a non-digit
                        // character, so "2x" gives 2 and -1.
                        foreach (char layer in layersString.ToCharArray(0, layersString.Length))
                        {
                            memoryAttributes.layers.Add(((int)char.GetNumericValue(layer)));
                        }
                    }
                    if (node.Attributes.GetNamedItem("score") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("score").Value, out memoryAttributes.score);
                    }
                    // Records the child position on the entry; ResetLevelDataPairs puts -1 back
                    // before the next load.
                    memoryAttributes.bonusLevelIndex = index;
                    bonuselevels.Add(memoryAttributes);
                    // Called after the object was added to bonuselevels; order does not matter
                    // here, since the list holds a reference to the same object.
                    SetRatingBots(node, memoryAttributes, levelMode);
                    break;
                case "matchthree":
                    // Every match-three attribute is optional and has no else branch. Absent
                    // attributes keep what ResetLevelDataForMatch set: moves and anchor counts -1,
                    // the colour-to-find counts -1, colours and chip counts 0, flags false. number
                    // and score keep their earlier values.
                    if (node.Attributes.GetNamedItem("chapter") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("chapter").Value, out matchThreeAttributes.number);
                    }
                    if (node.Attributes.GetNamedItem("moves") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("moves").Value, out matchThreeAttributes.moves);
                    }
                    if (node.Attributes.GetNamedItem("isAnchor") != null)
                    {
                        bool.TryParse(node.Attributes.GetNamedItem("isAnchor").Value, out matchThreeAttributes.isAnchor);
                    }
                    if (node.Attributes.GetNamedItem("anchorsOnLevel") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("anchorsOnLevel").Value, out matchThreeAttributes.anchorsOnLevel);
                    }
                    if (node.Attributes.GetNamedItem("anchorsOnMoment") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("anchorsOnMoment").Value, out matchThreeAttributes.anchorsOnMoment);
                    }
                    if (node.Attributes.GetNamedItem("firstCToF") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("firstCToF").Value, out matchThreeAttributes.firstCToF);
                    }
                    if (node.Attributes.GetNamedItem("countFirstCToF") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("countFirstCToF").Value, out matchThreeAttributes.countFirstCToF);
                    }
                    if (node.Attributes.GetNamedItem("secondCToF") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("secondCToF").Value, out matchThreeAttributes.secondCToF);
                    }
                    if (node.Attributes.GetNamedItem("countSecondCToF") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("countSecondCToF").Value, out matchThreeAttributes.countSecondCToF);
                    }
                    if (node.Attributes.GetNamedItem("whiteChipsCount") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("whiteChipsCount").Value, out matchThreeAttributes.whiteChipsCount);
                    }
                    if (node.Attributes.GetNamedItem("blueChipsCount") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("blueChipsCount").Value, out matchThreeAttributes.blueChipsCount);
                    }
                    if (node.Attributes.GetNamedItem("redChipsCount") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("redChipsCount").Value, out matchThreeAttributes.redChipsCount);
                    }
                    if (node.Attributes.GetNamedItem("greenChipsCount") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("greenChipsCount").Value, out matchThreeAttributes.greenChipsCount);
                    }
                    if (node.Attributes.GetNamedItem("purpleChipsCount") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("purpleChipsCount").Value, out matchThreeAttributes.purpleChipsCount);
                    }
                    if (node.Attributes.GetNamedItem("yellowChipsCount") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("yellowChipsCount").Value, out matchThreeAttributes.yellowChipsCount);
                    }
                    if (node.Attributes.GetNamedItem("isTiles") != null)
                    {
                        bool.TryParse(node.Attributes.GetNamedItem("isTiles").Value, out matchThreeAttributes.isTiles);
                    }
                    if (node.Attributes.GetNamedItem("tilesLevelNum") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("tilesLevelNum").Value, out matchThreeAttributes.tilesLevelNum);
                    }
                    if (node.Attributes.GetNamedItem("isTestMatch") != null)
                    {
                        bool.TryParse(node.Attributes.GetNamedItem("isTestMatch").Value, out matchThreeAttributes.isTestMatch);
                    }
                    if (node.Attributes.GetNamedItem("isEmptyTiles") != null)
                    {
                        bool.TryParse(node.Attributes.GetNamedItem("isEmptyTiles").Value, out matchThreeAttributes.isEmptyTiles);
                    }
                    if (node.Attributes.GetNamedItem("score") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("score").Value, out matchThreeAttributes.score);
                    }
                    // The game type adjustment in LoadLevelData runs after this returns, so a b30
                    // profile turns moves="25" into 20.
                    matchThreeAttributes.bonusLevelIndex = index;
                    bonuselevels.Add(matchThreeAttributes);
                    // Passes the object itself; for this mode SetRatingBots writes through the
                    // argument after casting it.
                    SetRatingBots(node, matchThreeAttributes, levelMode);
                    break;
                // baseTime and score keep their earlier values when absent, because neither reset
                // method restores starAtrributes.
                case "stars":
                    if (node.Attributes.GetNamedItem("indexFigureFirst") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("indexFigureFirst").Value, out starAtrributes.indexFigureFirst);
                    }
                    if (node.Attributes.GetNamedItem("indexFigureSecond") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("indexFigureSecond").Value, out starAtrributes.indexFigureSecond);
                    }
                    if (node.Attributes.GetNamedItem("baseTime") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("baseTime").Value, out starAtrributes.baseTime);
                    }
                    if (node.Attributes.GetNamedItem("score") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("score").Value, out starAtrributes.score);
                    }
                    starAtrributes.bonusLevelIndex = index;
                    bonuselevels.Add(starAtrributes);
                    SetRatingBots(node, starAtrributes, levelMode);
                    break;
                // These entries do not set bonusLevelIndex here; StartLevel(number, index) assigns
                // it after loading.
                case "pairs":
                case "tripples":
                case "tripplespairs":
                case "bigsmall":
                    if (node.Attributes.GetNamedItem("pairsCount") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("pairsCount").Value, out pairsAttributes.pairsCount);

                    }
                    if (node.Attributes.GetNamedItem("fakeCount") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("fakeCount").Value, out pairsAttributes.fakeCount);
                    }
                    else
                    {
                        pairsAttributes.fakeCount = 0;
                    }
                    if (node.Attributes.GetNamedItem("baseTime") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("baseTime").Value, out pairsAttributes.baseTime);
                    }
                    if (node.Attributes.GetNamedItem("isMoving") != null)
                    {
                        bool.TryParse(node.Attributes.GetNamedItem("isMoving").Value, out pairsAttributes.isMoving);
                    }
                    else
                    {
                        pairsAttributes.isMoving = false;
                    }
                    if (node.Attributes.GetNamedItem("isStaying") != null)
                    {
                        bool.TryParse(node.Attributes.GetNamedItem("isStaying").Value, out pairsAttributes.isStaying);
                    }
                    else
                    {
                        pairsAttributes.isStaying = false;
                    }
                    if (node.Attributes.GetNamedItem("groups") != null)
                    {
                        string groupString = node.Attributes.GetNamedItem("groups").Value;
                        foreach (char letter in groupString.ToCharArray(0, groupString.Length))
                        {
                            pairsAttributes.groups.Add(letter.ToString());
                        }
                    }
                    if (node.Attributes.GetNamedItem("createBombs") != null)
                    {
                        bool.TryParse(node.Attributes.GetNamedItem("createBombs").Value, out pairsAttributes.createBombs);
                    }
                    else
                    {
                        pairsAttributes.createBombs = false;
                    }
                    if (node.Attributes.GetNamedItem("countOfBombs") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("countOfBombs").Value, out pairsAttributes.countOfBombs);
                    }
                    else
                    {
                        pairsAttributes.countOfBombs = 0;
                    }
                    if (node.Attributes.GetNamedItem("createLeaves") != null)
                    {
                        bool.TryParse(node.Attributes.GetNamedItem("createLeaves").Value, out pairsAttributes.createLeaves);
                    }
                    else
                    {
                        pairsAttributes.createLeaves = false;
                    }
                    if (node.Attributes.GetNamedItem("countOfLeaves") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("countOfLeaves").Value, out pairsAttributes.countOfLeaves);
                    }
                    else
                    {
                        pairsAttributes.countOfLeaves = 0;
                    }
                    // Adds the static object itself, so any later write to pairsAttributes also
                    // shows in this list entry.
                    bonuselevels.Add(pairsAttributes);
                    SetRatingBots(node, pairsAttributes, levelMode);
                    break;
                case "halfs":
                case "blackwhite":
                    Debug.Log("Load BW !!!!!!!!!!!!!!!");
                    if (node.Attributes.GetNamedItem("pairsCount") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("pairsCount").Value, out pairsAttributes.pairsCount);
                    }
                    if (node.Attributes.GetNamedItem("fakeCount") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("fakeCount").Value, out pairsAttributes.fakeCount);
                    }
                    else
                    {
                        pairsAttributes.fakeCount = 0;
                    }
                    if (node.Attributes.GetNamedItem("baseTime") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("baseTime").Value, out pairsAttributes.baseTime);
                    }
                    // As in LoadLevelData's Halfs and BlackWhite branch, movement is forced off
                    // and bombs, leaves and isStaying are not read.
                    pairsAttributes.isMoving = false;
                    if (node.Attributes.GetNamedItem("groups") != null)
                    {
                        string groupString = node.Attributes.GetNamedItem("groups").Value;
                        foreach (char letter in groupString.ToCharArray(0, groupString.Length))
                        {
                            pairsAttributes.groups.Add(letter.ToString());
                        }
                    }
                    bonuselevels.Add(pairsAttributes);
                    SetRatingBots(node, pairsAttributes, levelMode);
                    break;
                case "heap":

                    if (node.Attributes.GetNamedItem("pairsCount") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("pairsCount").Value, out heapAttributes.pairsCount);
                    }
                    if (node.Attributes.GetNamedItem("baseTime") != null)
                    {
                        int.TryParse(node.Attributes.GetNamedItem("baseTime").Value, out heapAttributes.baseTime);
                    }
                    // Heap bonus entries also get no fakes and no movement, whatever the
                    // attributes say.
                    heapAttributes.fakeCount = 0;
                    heapAttributes.isMoving = false;
                    if (node.Attributes.GetNamedItem("isDouble") != null)
                    {
                        bool.TryParse(node.Attributes.GetNamedItem("isDouble").Value, out heapAttributes.isDouble);
                    }
                    else
                    {
                        heapAttributes.isDouble = false;
                    }
                    if (node.Attributes.GetNamedItem("isBW") != null)
                    {
                        bool.TryParse(node.Attributes.GetNamedItem("isBW").Value, out heapAttributes.isBW);
                    }
                    else
                    {
                        heapAttributes.isBW = false;
                    }
                    if (node.Attributes.GetNamedItem("groups") != null)
                    {
                        string groupString = node.Attributes.GetNamedItem("groups").Value;
                        foreach (char letter in groupString.ToCharArray(0, groupString.Length))
                        {
                            heapAttributes.groups.Add(letter.ToString());
                        }
                    }
                    // Adds heapAttributes; StartLevel(number, index) recognises it as
                    // HeapAttributes and loads the pairs scene with this index.
                    bonuselevels.Add(heapAttributes);
                    SetRatingBots(node, heapAttributes, levelMode);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Restores the pairs, heap and memory objects to their starting values and zeroes the puzzle
    /// and slider chapters. It also sets levelMode to Pairs, which ResetLevelDataForMatch overrides
    /// when both run. isStaying, the heap flags, score values and the five rating values are not
    /// reset here, so they keep whatever an earlier level set.
    /// </summary>
    public static void ResetLevelDataPairs()
    {
        levelMode = LevelMode.Pairs;
        pairsAttributes.groups.Clear();
        pairsAttributes.baseTime = 600;
        pairsAttributes.fakeCount = 0;
        pairsAttributes.isMoving = false;
        pairsAttributes.pairsCount = 0;
        pairsAttributes.createBombs = false;
        pairsAttributes.countOfBombs = 0;
        pairsAttributes.createLeaves = false;
        pairsAttributes.countOfLeaves = 0;
        // heapAttributes is a separate instance, so its groups list needs its own clear.
        heapAttributes.groups.Clear();
        heapAttributes.baseTime = 600;
        heapAttributes.fakeCount = 0;
        heapAttributes.isMoving = false;
        heapAttributes.pairsCount = 0;
        puzzleAttributes.number = 0;
        sliderAttributes.number = 0;

        memoryAttributes.baseTime = 600;
        memoryAttributes.bonusLevelIndex = -1;
        memoryAttributes.layers.Clear();

        // Cleared here and in ResetLevelDataForMatch, so after both resets the list holds only
        // entries from the load that follows.
        bonuselevels.Clear();
    }

    /// <summary>
    /// Puts match-three settings back to fixed starting values before a load. moves, the anchor
    /// counts and the colour-to-find counts become -1; colours, chip counts, score and combo become
    /// 0; the flags become false. It also sets levelMode to MatchThree, which a recognised type
    /// then overwrites.
    /// </summary>
    public static void ResetLevelDataForMatch()
    {
        levelMode = LevelMode.MatchThree;
        matchThreeAttributes.moves = -1;
        matchThreeAttributes.isAnchor = false;
        matchThreeAttributes.anchorsOnLevel = -1;
        matchThreeAttributes.anchorsOnMoment = -1;
        matchThreeAttributes.firstCToF = 0;
        matchThreeAttributes.countFirstCToF = -1;
        matchThreeAttributes.secondCToF = 0;
        matchThreeAttributes.countSecondCToF = -1;
        matchThreeAttributes.whiteChipsCount = 0;
        matchThreeAttributes.blueChipsCount = 0;
        matchThreeAttributes.redChipsCount = 0;
        matchThreeAttributes.greenChipsCount = 0;
        matchThreeAttributes.purpleChipsCount = 0;
        matchThreeAttributes.yellowChipsCount = 0;
        matchThreeAttributes.matchScore = 0;
        matchThreeAttributes.matchCombo = 0;

        matchThreeAttributes.isTiles = false;
        matchThreeAttributes.tilesLevelNum = 0;
        matchThreeAttributes.isTestMatch = false;
        matchThreeAttributes.isEmptyTiles = false;
        matchThreeAttributes.bonusLevelIndex = -1;

        bonuselevels.Clear();
    }

    /// <summary>
    /// Starts a regular level. Both resets run before LoadLevelData, because loaders append to
    /// lists and write only the attributes that are present. The return button is then pointed at
    /// the normal reset handler, and lastLevel is saved as text for LoadNextLevel and
    /// RestartCurrentLevel. A scene is chosen by mode; Stars, Bonuse and None load no scene here.
    /// </summary>
    public static void StartLevel(int number)
    {
        ResetLevelDataPairs();
        ResetLevelDataForMatch();
        LoadLevelData(number);

        if (IngamePanel.instance != null)
        {
            IngamePanel.instance.m_returnButton.onMouseClick = IngamePanel.instance.OnResetButtonNormal;
        }

        Profiles.current.lastLevel = number.ToString();

        // All seven pair-family modes share scene_pairs. Their bonus indices are set to -1 because
        // ResetLevelDataPairs does not clear them, and an earlier bonus start may have left an
        // index there.
        switch (levelMode)
        {
            case LevelMode.Pairs:
            case LevelMode.Tripples:
            case LevelMode.TripplesPairs:
            case LevelMode.Halfs:
            case LevelMode.BlackWhite:
            case LevelMode.Heap:
            case LevelMode.BigSmall:
                pairsAttributes.bonusLevelIndex = -1;
                heapAttributes.bonusLevelIndex = -1;
                App.LoadLevel("scene_pairs");
                break;
            case LevelMode.Puzzle:
                // Chapter 4 loads scene_puzzle_4; a missing chapter attribute leaves 0 from the
                // reset, which gives scene_puzzle_0.
                App.LoadLevel("scene_puzzle_" + puzzleAttributes.number);
                break;
            case LevelMode.Sliders:
                App.LoadLevel("scene_sliders");
                break;
            case LevelMode.Memory:
                App.LoadLevel("scene_memory");
                break;
            case LevelMode.MatchThree:
                App.LoadLevel("scene_match_three");
                break;
        }

        // Creates max_level at 0 on the first start; SaveMaxCompleteLevel does nothing until this
        // entry exists.
        if (!GameState.Has("max_level"))
        {
            GameState.Set("max_level", 0f);
        }
    }

    /// <summary>
    /// Starts child index of the bonus level number. After the resets and load, bonuselevels[0]
    /// must exist, so number must be a bonuse-type level and index must point at a memory,
    /// matchthree, stars, pairs-family or heap child. The return button handler captures index, so
    /// resetting from the panel restarts the same child.
    /// </summary>
    public static void StartLevel(int number, int index)
    {
        ResetLevelDataPairs();
        ResetLevelDataForMatch();
        LoadLevelData(number, index);

        if (IngamePanel.instance != null)
        {
            // The lambda captures index by value at this call, so each bonus start gets a handler
            // bound to its own child.
            IngamePanel.instance.m_returnButton.onMouseClick = (button => IngamePanel.instance.OnResetButtonBonus(IngamePanel.instance.m_returnButton, index));
        }

        Profiles.current.lastLevel = number.ToString();

        // The first three checks cannot both be true, because these classes do not derive from one
        // another; only the pairs and heap checks overlap.
        if (bonuselevels[0] is MemoryAttributes)
        {
            // Points the static field at the chosen entry, which is the same object
            // LoadBonuseLevel filled.
            memoryAttributes = ((MemoryAttributes)bonuselevels[0]);
            App.LoadLevel("scene_memory");
        }

        if (bonuselevels[0] is MatchThreeAttributes)
        {
            matchThreeAttributes = (MatchThreeAttributes)bonuselevels[0];
            App.LoadLevel("scene_match_three");
        }

        if (bonuselevels[0] is StarsAtribute)
        {
            starAtrributes = (StarsAtribute)bonuselevels[0];
            App.LoadLevel("Stars");
        }

        // Checked before PairsAttributes and returns early, because a HeapAttributes object also
        // passes the PairsAttributes test. Without the early return, scene_pairs would load a
        // second time and pairsAttributes would be repointed at the heap object.
        if (bonuselevels[0] is HeapAttributes)
        {
            heapAttributes = (HeapAttributes)bonuselevels[0];
            App.LoadLevel("scene_pairs");
            heapAttributes.bonusLevelIndex = index;
            return;
        }

        if (bonuselevels[0] is PairsAttributes)
        {
            Debug.Log(levelMode);
            pairsAttributes = (PairsAttributes)bonuselevels[0];
            pairsAttributes.bonusLevelIndex = index;
            App.LoadLevel("scene_pairs");
            return;
        }
    }

    /// <summary>
    /// Advances from Profiles.current.lastLevel. When it equals levelsCount, the game is marked
    /// complete, progress resets to level 1 with 10 hints, and the credits load. In demo builds any
    /// level above 14 leads to the demo screen. Otherwise the next number starts, so lastLevel "7"
    /// starts level 8.
    /// </summary>
    public static void LoadNextLevel()
    {
        int level = 0;
        // A lastLevel that does not parse reads as 0, so level 1 starts next unless levelsCount is
        // also 0.
        int.TryParse(Profiles.current.lastLevel, out level);
        // With 91 level nodes, finishing level 91 goes to the credits instead of trying level 92.
        if (level == levelsCount)
        {
            GameState.Set("GAME_COMPLETE");
            Profiles.current.lastLevel = "1";
            GameState.Set("hints_count", 10f);
            App.LoadLevel("credits");
            return;
        }
        else if (App.DEMO && level > 14)
        {
            App.LoadLevel("demo_screen");
        }
        else
        {
            level++;
            StartLevel(level);
        }
    }

    /// <summary>
    /// -1 restarts the last regular level; any other value restarts that bonus child of the last
    /// level through the two-argument StartLevel.
    /// </summary>
    public static void RestartCurrentLevel(int bonusIndex = -1)
    {
        int level = 0;
        int.TryParse(Profiles.current.lastLevel, out level);
        Debug.Log("REstarting level #" + level);
        if (bonusIndex == -1)
        {
            StartLevel(level);
        }
        else
        {
            StartLevel(level, bonusIndex);
        }
    }

    /// <summary>
    /// Raises the stored maximum to the last played level and applies extra unlocks for levels
    /// ending in 4 or 9. Nothing happens until StartLevel has created max_level. playerMaxLevel
    /// keeps the value read before the first update, so the later checks compare against the old
    /// maximum, not the one just written.
    /// </summary>
    public static void SaveMaxCompleteLevel()
    {
        if (GameState.Has("max_level"))
        {
            // The stored value is turned into text and parsed; text that is not a whole number
            // leaves playerMaxLevel at 0.
            int.TryParse(GameState.Get("max_level").ToString(), out playerMaxLevel);
            // int.Parse throws if lastLevel is not an integer string.
            int currentLastLevel = int.Parse(Profiles.current.lastLevel);
            if (playerMaxLevel < currentLastLevel)
            {
                GameState.Set("max_level", Profiles.current.lastLevel);
            }
            Debug.Log("CLL: " + currentLastLevel);
            Debug.Log("PML: " + playerMaxLevel);

            // Levels 4, 14, …, 104: when the level has no completed flag and is beyond the old
            // maximum, the next level is also marked completed with score -1 and becomes the
            // maximum. With an old maximum of 10, finishing 14 sets level_15_completed,
            // level_15_score -1 and max_level 15.
            switch (currentLastLevel)
            {
                case 4:
                case 14:
                case 24:
                case 34:
                case 44:
                case 54:
                case 64:
                case 74:
                case 84:
                case 94:
                case 104:
                    Debug.Log("start case");
                    if (!GameState.Has("level_" + currentLastLevel + "_completed"))
                    {
                        Debug.Log("no state for CLL");
                        if (playerMaxLevel < currentLastLevel)
                        {
                            Debug.Log("setting +1");
                            GameState.Set("level_" + (currentLastLevel + 1) + "_completed");
                            GameState.Set("level_" + (currentLastLevel + 1) + "_score", -1f);
                            GameState.Set("max_level", (float)(currentLastLevel + 1));
                        }
                    }
                    break;
                // Levels 9, 19, …, 109 set the maximum one past the current level, so finishing 19
                // with an old maximum of 18 stores 20.
                case 9:
                case 19:
                case 29:
                case 39:
                case 49:
                case 59:
                case 69:
                case 79:
                case 89:
                case 99:
                case 109:
                    Debug.Log("playerMaxLevel = " + playerMaxLevel);
                    Debug.Log("currentLastLevel = " + currentLastLevel);
                    if (playerMaxLevel < currentLastLevel)
                    {
                        GameState.Set("max_level", (float)(currentLastLevel + 1));
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Keeps the best score per level: with 1200 stored, a currentScore of 1500 stores 1500 and a
    /// currentScore of 900 leaves 1200. The first save for a level stores currentScore
    /// unconditionally.
    /// </summary>
    public static void SaveLevelScoreForStars()
    {
        int score = -1;
        if (GameState.Has("level_" + Profiles.current.lastLevel + "_score"))
        {
            int.TryParse(GameState.Get("level_" + Profiles.current.lastLevel + "_score").ToString(), out score);
            if (score < currentScore)
            {
                GameState.Set("level_" + Profiles.current.lastLevel + "_score", (float)currentScore);
            }
        }
        else
        {
            GameState.Set("level_" + Profiles.current.lastLevel + "_score", (float)currentScore);
        }
        // Written on every call, even when the score did not improve, so it always reflects the
        // mode of the latest play.
        GameState.Set("levelMode_" + Profiles.current.lastLevel, (float)((int)levelMode));
    }

    /// <summary>
    /// Returns the score attribute of level levelNumber and reads the XML again on each call. For
    /// bonus levels, the first child whose type matches either the static levelMode or lvlMode
    /// wins. If no child matches, or the level is not a bonus, the node's own score is used, or 0
    /// when absent. -777 means no node had that number.
    /// </summary>
    public static int GetThreeStarsScore(int levelNumber, LevelMode lvlMode = LevelMode.None)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        string filePath = System.IO.Path.Combine(UnityEngine.Application.dataPath, "../scenario.xml");
        if (File.Exists(filePath))
        {
            xmlDoc.Load(filePath);
        }
        else
        {
            TextAsset scenario = (TextAsset)Resources.Load("scenario/scenario");
            xmlDoc.LoadXml(scenario.text);
        }

        XmlNode root = xmlDoc.SelectSingleNode("game");
        XmlNode levelsNode = root.SelectSingleNode("levels");

        if (levelsNode == null)
        {
            Debug.Log("file reading error");
        }

        foreach (XmlNode node in levelsNode.ChildNodes)
        {
            int number = 0;
            int.TryParse(node.Attributes.GetNamedItem("number").Value, out number);
            if (number != levelNumber)
            {
                continue;
            }
            int score = 0;
            // For a bonus node with children pairs (score 3000) and memory (score 4000), called
            // after a memory bonus start with lvlMode None: the pairs child does not match, and
            // the memory child matches levelMode, so 4000 is returned.
            if (node.Attributes.GetNamedItem("type") != null && node.Attributes.GetNamedItem("type").Value == "bonuse")
            {
                foreach (XmlNode xmlNode in node.ChildNodes)
                {
                    if (xmlNode.Attributes.GetNamedItem("type") != null)
                    {
                        switch (xmlNode.Attributes.GetNamedItem("type").Value)
                        {
                            case "pairs":
                                if (levelMode == LevelMode.Pairs || lvlMode == LevelMode.Pairs)
                                {
                                    int.TryParse(xmlNode.Attributes.GetNamedItem("score").Value, out score);
                                    return score;
                                }
                                break;
                            case "tripples":
                                if (levelMode == LevelMode.Tripples || lvlMode == LevelMode.Tripples)
                                {
                                    int.TryParse(xmlNode.Attributes.GetNamedItem("score").Value, out score);
                                    return score;
                                }
                                break;
                            case "tripplespairs":
                                if (levelMode == LevelMode.TripplesPairs || lvlMode == LevelMode.TripplesPairs)
                                {
                                    int.TryParse(xmlNode.Attributes.GetNamedItem("score").Value, out score);
                                    return score;
                                }
                                break;
                            case "halfs":
                                if (levelMode == LevelMode.Halfs || lvlMode == LevelMode.Halfs)
                                {
                                    int.TryParse(xmlNode.Attributes.GetNamedItem("score").Value, out score);
                                    return score;
                                }
                                break;
                            case "blackwhite":
                                if (levelMode == LevelMode.BlackWhite || lvlMode == LevelMode.BlackWhite)
                                {
                                    int.TryParse(xmlNode.Attributes.GetNamedItem("score").Value, out score);
                                    return score;
                                }
                                break;
                            case "heap":
                                if (levelMode == LevelMode.Heap || lvlMode == LevelMode.Heap)
                                {
                                    int.TryParse(xmlNode.Attributes.GetNamedItem("score").Value, out score);
                                    return score;
                                }
                                break;
                            case "puzzle":
                                if (levelMode == LevelMode.Puzzle || lvlMode == LevelMode.Puzzle)
                                {
                                    int.TryParse(xmlNode.Attributes.GetNamedItem("score").Value, out score);
                                    return score;
                                }
                                break;
                            case "sliders":
                                if (levelMode == LevelMode.Sliders || lvlMode == LevelMode.Sliders)
                                {
                                    int.TryParse(xmlNode.Attributes.GetNamedItem("score").Value, out score);
                                    return score;
                                }
                                break;
                            case "bigsmall":
                                if (levelMode == LevelMode.BigSmall || lvlMode == LevelMode.BigSmall)
                                {
                                    int.TryParse(xmlNode.Attributes.GetNamedItem("score").Value, out score);
                                    return score;
                                }
                                break;
                            case "memory":
                                if (levelMode == LevelMode.Memory || lvlMode == LevelMode.Memory)
                                {
                                    int.TryParse(xmlNode.Attributes.GetNamedItem("score").Value, out score);
                                    return score;
                                }
                                break;
                            case "matchthree":
                                if (levelMode == LevelMode.MatchThree || lvlMode == LevelMode.MatchThree)
                                {
                                    int.TryParse(xmlNode.Attributes.GetNamedItem("score").Value, out score);
                                    return score;
                                }
                                break;
                            case "stars":
                                if (levelMode == LevelMode.Stars || lvlMode == LevelMode.Stars)
                                {
                                    int.TryParse(xmlNode.Attributes.GetNamedItem("score").Value, out score);
                                    return score;
                                }
                                break;
                        }
                    }
                }
            }
            // Reached for regular levels and for bonus levels whose children did not match; a
            // bonus node without its own score attribute returns 0.
            if (node.Attributes.GetNamedItem("score") != null)
            {
                int.TryParse(node.Attributes.GetNamedItem("score").Value, out score);
            }
            return score;
        }
        return -777;
    }

    /// <summary>
    /// Reads the SWcount attribute of level levelNumber. It gives 0 when the attribute is absent or
    /// not an integer, and -776 when no node has that number. Also refreshes levelsCount.
    /// </summary>
    public static int GetCountOfSandWatchXML(int levelNumber)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        string filePath = System.IO.Path.Combine(UnityEngine.Application.dataPath, "../scenario.xml");
        if (File.Exists(filePath))
        {
            xmlDoc.Load(filePath);
        }
        else
        {
            TextAsset scenario = (TextAsset)Resources.Load("scenario/scenario");
            xmlDoc.LoadXml(scenario.text);
        }

        XmlNode root = xmlDoc.SelectSingleNode("game");
        XmlNode levelsNode = root.SelectSingleNode("levels");

        if (levelsNode == null)
        {
            Debug.Log("file reading error");
        }

        levelsCount = levelsNode.ChildNodes.Count;

        foreach (XmlNode node in levelsNode.ChildNodes)
        {
            int number = 0;
            int.TryParse(node.Attributes.GetNamedItem("number").Value, out number);
            if (number != levelNumber)
            {
                continue;
            }
            int countSW = 0;
            if (node.Attributes.GetNamedItem("SWcount") != null)
            {
                int.TryParse(node.Attributes.GetNamedItem("SWcount").Value, out countSW);
            }
            return countSW;
        }
        return -776;
    }

    /// <summary>
    /// Reads game/explosions from the built-in resource only; no external file is checked. Each
    /// child's expl attribute becomes one list of integers, in child order, so "1,0,-1" gives [1,
    /// 0, -1]. int.Parse throws on any entry that is not an integer, including the empty entry a
    /// trailing comma produces.
    /// </summary>
    public static List<List<int>> GetBombExplosionRange()
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset explosionsAsset = (TextAsset)Resources.Load("match_three/bombExplosion/bombExplosion");
        xmlDoc.LoadXml(explosionsAsset.text);

        XmlNode root = xmlDoc.SelectSingleNode("game");
        XmlNode explosionsNode = root.SelectSingleNode("explosions");

        if (explosionsNode == null)
        {
            Debug.Log("file reading error");
        }

        List<List<int>> expl = new List<List<int>>();
        int count = explosionsNode.ChildNodes.Count;
        for (int i = 0; i < count; i++)
        {
            if (explosionsNode.ChildNodes.Item(i) != null)
            {
                string explString = explosionsNode.ChildNodes.Item(i).Attributes.GetNamedItem("expl").Value;
                expl.Add(explString.Split(',').Select(int.Parse).ToList());
            }
        }

        return expl;
    }

    /// <summary>
    /// Looks up the element level_&lt;levelNum&gt; under tiles, so levelNum 3 reads level_3. It
    /// returns one single-item list per child, holding that child's inner XML as text. The level
    /// element must exist, since its children are read directly.
    /// </summary>
    public static List<List<string>> GetMatchTilesLists(int levelNum)
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset tilesAsset = (TextAsset)Resources.Load("match_three/tilesList/matchTiles");
        xmlDoc.LoadXml(tilesAsset.text);

        XmlNode root = xmlDoc.SelectSingleNode("tiles");
        XmlNode levelTiles = root.SelectSingleNode("level_" + levelNum.ToString());
        List<string> col = new List<string>();
        List<List<string>> tiles = new List<List<string>>();
        for (int i = 0; i < levelTiles.ChildNodes.Count; i++)
        {
            // A new list for every child; reusing one list would make every entry refer to the
            // same object.
            col = new List<string>();
            col.Add(levelTiles.ChildNodes.Item(i).InnerXml);
            tiles.Add(col);
        }

        if (root == null)
        {
            Debug.Log("file reading error");
        }

        return tiles;
    }

    /// <summary>
    /// Reads a comma-separated list of integers from the text of game/levels. A testMatch.xml next
    /// to the data folder takes precedence over the resource match_three/testMatch. int.Parse
    /// accepts spaces and line breaks around each number, so "1, 2,\n3" gives [1, 2, 3], but any
    /// other non-integer entry throws.
    /// </summary>
    public static List<int> GetTestMatchField()
    {
        List<int> testMatch = new List<int>();
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        string filePath = System.IO.Path.Combine(UnityEngine.Application.dataPath, "../testMatch.xml");
        if (File.Exists(filePath))
        {
            xmlDoc.Load(filePath);
        }
        else
        {
            TextAsset testMatchAsset = (TextAsset)Resources.Load("match_three/testMatch");
            xmlDoc.LoadXml(testMatchAsset.text);
        }

        XmlNode root = xmlDoc.SelectSingleNode("game");
        XmlNode levelsNode = root.SelectSingleNode("levels");
        string[] values = levelsNode.InnerText.Split(',');
        foreach (var value in values)
        {
            testMatch.Add(int.Parse(value));
        }
        return testMatch;
    }

    /// <summary>
    /// Copies the five optional rating attributes of a level or bonus child into the object for
    /// mode. An absent attribute keeps the current value, which is 1000 unless an earlier load
    /// changed it. A malformed value becomes 0. Bonuse and None have no branch and write nothing.
    /// </summary>
    private static void SetRatingBots(XmlNode xmlNode, ILevelModel levelAttributes, LevelMode mode)
    {
        // Only the MatchThree branch writes through levelAttributes. It is cast, so levelAttributes must be a
        // MatchThreeAttributes or the cast throws. All other branches write to the shared static
        // objects and ignore levelAttributes.
        switch (mode)
        {
            // LoadBonuseLevel's matchthree branch is the only caller that passes this mode, and it
            // passes matchThreeAttributes.
            case LevelMode.MatchThree:
                if (xmlNode.Attributes.GetNamedItem("LordMarcus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("LordMarcus").Value, out ((MatchThreeAttributes) levelAttributes).LordMarcus);
                }
                if (xmlNode.Attributes.GetNamedItem("AdmiralKrigs") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("AdmiralKrigs").Value, out ((MatchThreeAttributes)levelAttributes).AdmiralKrigs);
                }
                if (xmlNode.Attributes.GetNamedItem("Nostramus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Nostramus").Value, out ((MatchThreeAttributes)levelAttributes).Nostramus);
                }
                if (xmlNode.Attributes.GetNamedItem("KingEdward") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("KingEdward").Value, out ((MatchThreeAttributes)levelAttributes).KingEdward);
                }
                if (xmlNode.Attributes.GetNamedItem("Tom") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Tom").Value, out ((MatchThreeAttributes)levelAttributes).Tom);
                }
                break;
            case LevelMode.Memory:
                if (xmlNode.Attributes.GetNamedItem("LordMarcus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("LordMarcus").Value, out memoryAttributes.LordMarcus);
                }
                if (xmlNode.Attributes.GetNamedItem("AdmiralKrigs") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("AdmiralKrigs").Value, out memoryAttributes.AdmiralKrigs);
                }
                if (xmlNode.Attributes.GetNamedItem("Nostramus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Nostramus").Value, out memoryAttributes.Nostramus);
                }
                if (xmlNode.Attributes.GetNamedItem("KingEdward") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("KingEdward").Value, out memoryAttributes.KingEdward);
                }
                if (xmlNode.Attributes.GetNamedItem("Tom") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Tom").Value, out memoryAttributes.Tom);
                }
                break;
            case LevelMode.Puzzle:

                if (xmlNode.Attributes.GetNamedItem("LordMarcus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("LordMarcus").Value, out puzzleAttributes.LordMarcus);
                }
                if (xmlNode.Attributes.GetNamedItem("AdmiralKrigs") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("AdmiralKrigs").Value, out puzzleAttributes.AdmiralKrigs);
                }
                if (xmlNode.Attributes.GetNamedItem("Nostramus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Nostramus").Value, out puzzleAttributes.Nostramus);
                }
                if (xmlNode.Attributes.GetNamedItem("KingEdward") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("KingEdward").Value, out puzzleAttributes.KingEdward);
                }
                if (xmlNode.Attributes.GetNamedItem("Tom") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Tom").Value, out puzzleAttributes.Tom);
                }

                break;
            case LevelMode.Sliders:

                if (xmlNode.Attributes.GetNamedItem("LordMarcus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("LordMarcus").Value, out sliderAttributes.LordMarcus);
                }
                if (xmlNode.Attributes.GetNamedItem("AdmiralKrigs") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("AdmiralKrigs").Value, out sliderAttributes.AdmiralKrigs);
                }
                if (xmlNode.Attributes.GetNamedItem("Nostramus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Nostramus").Value, out sliderAttributes.Nostramus);
                }
                if (xmlNode.Attributes.GetNamedItem("KingEdward") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("KingEdward").Value, out sliderAttributes.KingEdward);
                }
                if (xmlNode.Attributes.GetNamedItem("Tom") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Tom").Value, out sliderAttributes.Tom);
                }

                break;

            // Reached only from LoadBonuseLevel, since LoadLevelData does not map the stars type
            // to a mode.
            case LevelMode.Stars:

                if (xmlNode.Attributes.GetNamedItem("LordMarcus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("LordMarcus").Value, out starAtrributes.LordMarcus);
                }
                if (xmlNode.Attributes.GetNamedItem("AdmiralKrigs") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("AdmiralKrigs").Value, out starAtrributes.AdmiralKrigs);
                }
                if (xmlNode.Attributes.GetNamedItem("Nostramus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Nostramus").Value, out starAtrributes.Nostramus);
                }
                if (xmlNode.Attributes.GetNamedItem("KingEdward") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("KingEdward").Value, out starAtrributes.KingEdward);
                }
                if (xmlNode.Attributes.GetNamedItem("Tom") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Tom").Value, out starAtrributes.Tom);
                }

                break;

            // Pairs, Tripples, TripplesPairs, BigSmall, BlackWhite and Halfs all write
            // pairsAttributes; only Heap writes heapAttributes.
            case LevelMode.Pairs:
                if (xmlNode.Attributes.GetNamedItem("LordMarcus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("LordMarcus").Value, out pairsAttributes.LordMarcus);
                }
                if (xmlNode.Attributes.GetNamedItem("AdmiralKrigs") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("AdmiralKrigs").Value, out pairsAttributes.AdmiralKrigs);
                }
                if (xmlNode.Attributes.GetNamedItem("Nostramus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Nostramus").Value, out pairsAttributes.Nostramus);
                }
                if (xmlNode.Attributes.GetNamedItem("KingEdward") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("KingEdward").Value, out pairsAttributes.KingEdward);
                }
                if (xmlNode.Attributes.GetNamedItem("Tom") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Tom").Value, out pairsAttributes.Tom);
                }
                break;
            case LevelMode.Tripples:
                if (xmlNode.Attributes.GetNamedItem("LordMarcus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("LordMarcus").Value, out pairsAttributes.LordMarcus);
                }
                if (xmlNode.Attributes.GetNamedItem("AdmiralKrigs") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("AdmiralKrigs").Value, out pairsAttributes.AdmiralKrigs);
                }
                if (xmlNode.Attributes.GetNamedItem("Nostramus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Nostramus").Value, out pairsAttributes.Nostramus);
                }
                if (xmlNode.Attributes.GetNamedItem("KingEdward") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("KingEdward").Value, out pairsAttributes.KingEdward);
                }
                if (xmlNode.Attributes.GetNamedItem("Tom") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Tom").Value, out pairsAttributes.Tom);
                }
                break;
            case LevelMode.TripplesPairs:

                if (xmlNode.Attributes.GetNamedItem("LordMarcus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("LordMarcus").Value, out pairsAttributes.LordMarcus);
                }
                if (xmlNode.Attributes.GetNamedItem("AdmiralKrigs") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("AdmiralKrigs").Value, out pairsAttributes.AdmiralKrigs);
                }
                if (xmlNode.Attributes.GetNamedItem("Nostramus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Nostramus").Value, out pairsAttributes.Nostramus);
                }
                if (xmlNode.Attributes.GetNamedItem("KingEdward") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("KingEdward").Value, out pairsAttributes.KingEdward);
                }
                if (xmlNode.Attributes.GetNamedItem("Tom") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Tom").Value, out pairsAttributes.Tom);
                }
                break;
            case LevelMode.BigSmall:

                if (xmlNode.Attributes.GetNamedItem("LordMarcus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("LordMarcus").Value, out pairsAttributes.LordMarcus);
                }
                if (xmlNode.Attributes.GetNamedItem("AdmiralKrigs") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("AdmiralKrigs").Value, out pairsAttributes.AdmiralKrigs);
                }
                if (xmlNode.Attributes.GetNamedItem("Nostramus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Nostramus").Value, out pairsAttributes.Nostramus);
                }
                if (xmlNode.Attributes.GetNamedItem("KingEdward") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("KingEdward").Value, out pairsAttributes.KingEdward);
                }
                if (xmlNode.Attributes.GetNamedItem("Tom") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Tom").Value, out pairsAttributes.Tom);
                }
                break;
            case LevelMode.BlackWhite:
                if (xmlNode.Attributes.GetNamedItem("LordMarcus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("LordMarcus").Value, out pairsAttributes.LordMarcus);
                }
                if (xmlNode.Attributes.GetNamedItem("AdmiralKrigs") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("AdmiralKrigs").Value, out pairsAttributes.AdmiralKrigs);
                }
                if (xmlNode.Attributes.GetNamedItem("Nostramus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Nostramus").Value, out pairsAttributes.Nostramus);
                }
                if (xmlNode.Attributes.GetNamedItem("KingEdward") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("KingEdward").Value, out pairsAttributes.KingEdward);
                }
                if (xmlNode.Attributes.GetNamedItem("Tom") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Tom").Value, out pairsAttributes.Tom);
                }
                break;
            case LevelMode.Halfs:

                if (xmlNode.Attributes.GetNamedItem("LordMarcus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("LordMarcus").Value, out pairsAttributes.LordMarcus);
                }
                if (xmlNode.Attributes.GetNamedItem("AdmiralKrigs") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("AdmiralKrigs").Value, out pairsAttributes.AdmiralKrigs);
                }
                if (xmlNode.Attributes.GetNamedItem("Nostramus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Nostramus").Value, out pairsAttributes.Nostramus);
                }
                if (xmlNode.Attributes.GetNamedItem("KingEdward") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("KingEdward").Value, out pairsAttributes.KingEdward);
                }
                if (xmlNode.Attributes.GetNamedItem("Tom") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Tom").Value, out pairsAttributes.Tom);
                }
                break;
            // In a heap bonus start this is the same object that StartLevel later takes from
            // bonuselevels[0].
            case LevelMode.Heap:

                if (xmlNode.Attributes.GetNamedItem("LordMarcus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("LordMarcus").Value, out heapAttributes.LordMarcus);
                }
                if (xmlNode.Attributes.GetNamedItem("AdmiralKrigs") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("AdmiralKrigs").Value, out heapAttributes.AdmiralKrigs);
                }
                if (xmlNode.Attributes.GetNamedItem("Nostramus") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Nostramus").Value, out heapAttributes.Nostramus);
                }
                if (xmlNode.Attributes.GetNamedItem("KingEdward") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("KingEdward").Value, out heapAttributes.KingEdward);
                }
                if (xmlNode.Attributes.GetNamedItem("Tom") != null)
                {
                    int.TryParse(xmlNode.Attributes.GetNamedItem("Tom").Value, out heapAttributes.Tom);
                }

                break;
        }
    }

}
