/*
 * Drives the zone map screen: it loads eleven zone prefabs, shows one zone at a time, puts stars
 * on level buttons from saved scores, unlocks buttons and bonus entries, and opens the zone door
 * once enough progress is counted. Start reads saved progress from GameState, picks the zone that
 * holds the highest completed level and runs the setup chain; the arrows and the door rebuild the
 * zone through CreateZone. Star objects become button children, and AddMessageToButtons,
 * UnblockNextZone and OZone all read those child counts, so stars must be placed before those
 * calls. Several steps run after a 0.1 s timer on the top screen.
 */
using UnityEngine;
using Actions;
using System.Collections.Generic;
using Asset;
using UnityEngine.SocialPlatforms;
using System;
/// <summary>
/// Derives from Screen, whose Start, RunAction and AddTimer are used here. The new modifier on the
/// OFFSET constants below hides same-named members of the base type.
/// </summary>
public class script_scene_map : Screen
{
    #region MAP variables


    /// <summary>
    /// A click plays the scroll sound and calls NextZone. DoorAction also forwards clicks to it
    /// when the current zone is not the last one.
    /// </summary>
    [SerializeField]
    private Button arrowNext;

    /// <summary>
    /// ShowHidePrevArrow hides this arrow while zone 1 is shown. Its click plays the scroll sound
    /// and calls PrevZone.
    /// </summary>
    [SerializeField]
    private Button arrowPrev;

    /// <summary>
    /// Parent of the instantiated zone. Most methods take its first child as the zone whose buttons
    /// they read, and ShowStarsOverButton walks all of its children.
    /// </summary>
    [SerializeField]
    private GameObject zones;

    /// <summary>
    /// One copy is parented to a level button for each star threshold reached, at posStarOne,
    /// posStarTwo or posStarThree.
    /// </summary>
    [SerializeField]
    private GameObject star; // Prefab of star 

    /// <summary>
    /// CreateZone destroys the previous instance before it makes a new one. GoToMaxCompleteLevel
    /// builds a zone only while this is still null.
    /// </summary>
    GameObject _currentZone; // Need to know current Zone

    /// <summary>
    /// Its TextMesh receives the remaining count that OZone returns through UnblockNextZone. OZone
    /// hides it once the zone's door opens.
    /// </summary>
    [SerializeField]
    private LocalizedText zoneProgresNum; // "OZONE" label
    /// <summary>
    /// OZone switches its frame and its click handler. A click runs DoorAction only after the zone
    /// is complete; otherwise the handler is cleared.
    /// </summary>
    [SerializeField]
    private Sprite s_btnDoor;

    /// <summary>
    /// A single highlight shared by all buttons. MouseEntered moves and sizes it, and MouseExit
    /// parks it at a fixed position.
    /// </summary>
    [SerializeField]
    private Sprite s_highLight;


    /// <summary>
    /// Used by the level unlock in AddMessageToButtons. While it holds a live object, bonus unlocks
    /// in that method are skipped. Unity reports a destroyed object as null, so the check passes
    /// again after the animation's Destroy.
    /// </summary>
    GameObject anim; // Object to play animation of zone complite

    /// <summary>
    /// One-based, in the range 1.._countOfZones for CreateZone. zonePrefabs is indexed with this
    /// value minus one.
    /// </summary>
    int _currentZoneNum; // Chapter number

    /// <summary>
    /// Read from the GameState key "max_level" by GetMaxCompleteLevel. It is 0 when the key is
    /// missing or its value is not a number.
    /// </summary>
    int _currentLevelNum; // Max complete Level 

    JournalPicture animPicture; // Script for aniamtion

    /// <summary>
    /// Local offsets set in Start for the three stars above a button: left, top centre and right.
    /// </summary>
    private Vector3 posStarOne;
    private Vector3 posStarTwo;
    private Vector3 posStarThree;
    /// <summary>
    /// Filled in Start from Resources map/zone_1 through map/zone_11, so element i holds zone i+1.
    /// </summary>
    GameObject[] zonePrefabs; // Prefabs of thous zones

    #endregion  MAP variables

    #region DEMO MAP

    [SerializeField]
    private Vector2 Size = new Vector2(App.ScreenWidth, App.ScreenHeight);
    public new const int OFFSET_LEFT = 300;
    public new const int OFFSET_RIGHT = 300;
    public new const int OFFSET_BOTTOM = 250;
    /// <summary>
    /// Also used as a name offset. Bonus entries are named 200 plus the level plus the variant, and
    /// MouseEntered treats any button name above 200 as a bonus entry.
    /// </summary>
    public new const int OFFSET_TOP = 200;
    /// <summary>
    /// The highest zone recorded in "Max_complete_zone". AddMessageToButtons reveals the next level
    /// only when this equals _currentZoneNum - 1, and OZone refreshes the value after it raises it.
    /// </summary>
    int _maxCompleteZone;

    #endregion DEMO MAP

    #region BONUSE GAME

    /// <summary>
    /// InitBonuseGames instantiates this three times under every BonusLevel button.
    /// </summary>
    [SerializeField]
    GameObject m_bonusGamePrefab;

    /// <summary>
    /// Instantiated for both level and bonus unlock animations. Each copy is destroyed when its
    /// animation finishes.
    /// </summary>
    [SerializeField]
    GameObject m_loackAnim;

    /// <summary>
    /// Maps a bonus level number to its three entries. InitBonuseGames rebuilds it on every
    /// CreateZone, and BonusGameBattonClick reads it.
    /// </summary>
    Dictionary<int, List<GameObject>> m_bonusgames = new Dictionary<int, List<GameObject>>();

    #endregion BONUSE GAME

    protected bool m_enabled = true;

    /// <summary>
    /// Sizes zonePrefabs and bounds NextZone's wraparound, GoToMaxCompleteLevel's default case and
    /// DoorAction's last-zone check.
    /// </summary>
    int _countOfZones = 11; // Count of all zones

    /// <summary>
    /// The order in this method matters. zonePrefabs must be loaded and _maxCompleteZone read
    /// before GoToMaxCompleteLevel builds the zone and wires its buttons, and UnblockNextZone needs
    /// the stars that chain has placed.
    /// </summary>
    public override void Start()
    {
        base.Start();
        LevelController.isInLevel = false;
        IngamePanel.instance.ResetScaleAndPosForLevelCompletePanel();

        App.OverrideCursor(Cursor.Type.Default);
        // Shifts the map by -3000 on z, while main_menu below is pushed by +1000, which keeps the
        // two apart in depth.
        transform.localPosition += new Vector3(0, 0, -3f * 1000f);
        LevelController.levelMode = LevelController.LevelMode.None;

        AudioSystem.PlayMusic("music_map");
        AudioSystem.PlaySound("map/map_open");

        // Изначально зона доступна
        if (!GameState.Has("zone_" + 0 + "_complete"))
        {
            GameState.Set("zone_" + 0 + "_complete");
        }

        // Show the Ingame Panel
        LoadIngamePanel();

        posStarOne = new Vector3(-40, 75, 0);
        posStarTwo = new Vector3(0, 95, 0);
        posStarThree = new Vector3(40, 75, 0);

        GameObject main_menu = GameObject.Find("main_menu");

        // One slot per zone. Resources.Load returns null for a path with no asset, and Instantiate
        // in CreateZone then fails for that zone.
        zonePrefabs = new GameObject[_countOfZones];

        for (int i = 0; i < _countOfZones; i++)
        {
            zonePrefabs[i] = (GameObject)Resources.Load("map/zone_" + (i + 1));
        }

        // Main menu "Bee" and "helperFeed" move down up
        if (main_menu)
        {
            main_menu.transform.position += new Vector3(0, 0, 1000);
        }

        // Buttons for change current active Zone
        arrowNext.onMouseClick += a =>
        {
            AudioSystem.PlaySound("map/map_scroll");
            NextZone();
        };

        arrowPrev.onMouseClick += a =>
        {
            AudioSystem.PlaySound("map/map_scroll");
            PrevZone();
        };

        // TryParse leaves 0 when the stored value is absent or not a number, so a new profile
        // starts with no completed zone.
        int.TryParse(GameState.Get("Max_complete_zone", 0).ToString(), out _maxCompleteZone); // Max complete zone
        GetMaxCompleteLevel(); // Get the max complete Level
        GoToMaxCompleteLevel(); // Go till it
        // Runs after GoToMaxCompleteLevel, so the label counts the stars just placed on the new
        // zone.
        UnblockNextZone();
        ShowHidePrevArrow();

    }//

    // Button to load a level
    public void ButtonLoadLevel(MouseResponder button)
    {
        // The button's name must be the level number, or int.Parse on the next line throws.
        // lastLevel keeps that name as text, and OZone parses it again later.
        Profiles.current.lastLevel = button.name;
        LevelController.StartLevel(int.Parse(button.name));
        // Only z changes: the three panel stars keep their x and y and move to -30.
        // BonusGameBattonClick repeats the same three lines.
        IngamePanel.instance.s_starOne.transform.localPosition = new Vector3(IngamePanel.instance.s_starOne.transform.localPosition.x, IngamePanel.instance.s_starOne.transform.localPosition.y, -30);
        IngamePanel.instance.s_starTwo.transform.localPosition = new Vector3(IngamePanel.instance.s_starTwo.transform.localPosition.x, IngamePanel.instance.s_starTwo.transform.localPosition.y, -30);
        IngamePanel.instance.s_starThree.transform.localPosition = new Vector3(IngamePanel.instance.s_starThree.transform.localPosition.x, IngamePanel.instance.s_starThree.transform.localPosition.y, -30);
    }
    void BonusGameBattonClick(MouseResponder button)
    {
        // int.TryParse overwrites -1 with 0 when the name is not numeric. The dictionary lookup
        // below needs the resulting key, or it throws KeyNotFoundException.
        int number = -1;
        int.TryParse(button.name, out number);
        JournalPicture buttonPicture = button.GetComponent<JournalPicture>();
        Vector3 newPos;

        // i pairs each entry with the slot of the same index in the button's PositionForBonusGame.
        int i = 0;
        foreach (GameObject obj in m_bonusgames[number])
        {
            JournalPicture gamePicture = obj.GetComponent<JournalPicture>();
            // When the button is already open, every entry returns to (0,0,10), where
            // InitBonuseGames placed it. Otherwise each entry spreads out to its slot.
            newPos = buttonPicture.IsCliced ? new Vector3(0, 0, 10) : buttonPicture.PositionForBonusGame[i];
            // Mouse input on the entry is ignored during the 0.4 s move. The CallFunc at the end
            // of the sequence restores it.
            gamePicture.ignoreMouse = true;
            gamePicture.RunAction(

                Sequence.Create(
                    LocalMoveTo.Create(0.4f, newPos),
                    CallFunc.Create(() =>
                    {
                        gamePicture.ignoreMouse = false;
                    })
                )
                );
            i++;
        }
        // Toggled after all moves have started, so the next click reverses them.
        buttonPicture.IsCliced = !buttonPicture.IsCliced;
        IngamePanel.instance.s_starOne.transform.localPosition = new Vector3(IngamePanel.instance.s_starOne.transform.localPosition.x, IngamePanel.instance.s_starOne.transform.localPosition.y, -30);
        IngamePanel.instance.s_starTwo.transform.localPosition = new Vector3(IngamePanel.instance.s_starTwo.transform.localPosition.x, IngamePanel.instance.s_starTwo.transform.localPosition.y, -30);
        IngamePanel.instance.s_starThree.transform.localPosition = new Vector3(IngamePanel.instance.s_starThree.transform.localPosition.x, IngamePanel.instance.s_starThree.transform.localPosition.y, -30);
    }

    // Button for connect current ctive Level and button in map
    public void AddMessageToButtons(int levelNum)
    {
        // Walks the current zone's buttons in child order and sets each one's frame and handlers.
        // levelNum is the highest completed level, and the button named levelNum + 1 is the one
        // that may be newly revealed.
        Transform zone0 = zones.transform.GetChild(0);
        for (int childNumber = 0; childNumber < zones.transform.GetChild(0).childCount; childNumber++)
        {
            Sprite sp = zones.transform.GetChild(0).transform.GetChild(childNumber).GetComponent<Sprite>();
            // Every button starts at frame 2 and keeps it unless a branch below changes it.
            sp.frame = 2;
            // A bonus button unlocks only when the sibling before it has children, meaning stars
            // from ShowStarsOverButton, and no level unlock animation is live. Reading the
            // previous sibling requires that a bonus button is never the first child.
            if (zone0.transform.GetChild(childNumber).tag == "BonusLevel" && zone0.transform.GetChild(childNumber - 1).childCount > 0 && anim == null)
            {
                Sprite bsp = zones.transform.GetChild(0).transform.GetChild(childNumber).GetComponent<Sprite>();
                int numberOfLevel = -1;
                int.TryParse(zone0.transform.GetChild(childNumber).name, out numberOfLevel);
                // This GameState flag makes the unlock animation play once per bonus level. Later
                // visits take the else branch.
                if (!GameState.Has("bonuse_levelNum" + numberOfLevel + "_play_complite"))
                {
                    GameState.Set("bonuse_levelNum" + numberOfLevel + "_play_complite");
                    // Input stays blocked from here until the animation's onFinish hides the
                    // blocker.
                    m_inputBlocker.Show();
                    GameObject bonuseAnim = Instantiate(m_loackAnim);
                    bonuseAnim.transform.parent = zone0.transform.GetChild(childNumber).transform.parent;
                    // The lock animation is made a sibling of the button and placed at an offset
                    // of (7.2, 30, -1) from it.
                    bonuseAnim.transform.localPosition = zone0.transform.GetChild(childNumber).transform.localPosition + new Vector3(7.2f, 30, -1);
                    JournalPicture bonuseTemp = bonuseAnim.GetComponent<JournalPicture>(); // Script for aniamtion

                    // Play animation of unlocking levele
                    RunAction(

                        Sequence.Create(
                        Nop.Create(1f),
                        CallFunc.Create(() =>
                        {
                            bsp.frame = 4;
                            bonuseTemp.PlayAnimation(ChangeType.StartToEnd).onFinish += () =>
                            {
                                Destroy(bonuseAnim);

                                bsp.onMouseClick = BonusGameBattonClick;
                                bsp.onMouseEnter = MouseEntered;
                                bsp.onMouseLeave = MouseExit;
                                m_inputBlocker.Hide();
                            };
                        })
                        )

                        );


                }
                else
                {
                    // When the unlock has played before, the handlers attach at once without
                    // animation.
                    bsp = zone0.transform.GetChild(childNumber).GetComponent<Sprite>();
                    bsp.onMouseClick = BonusGameBattonClick;
                    bsp.onMouseEnter = MouseEntered;
                    bsp.onMouseLeave = MouseExit;
                    bsp.frame = 4;
                    m_inputBlocker.Hide();
                }
            }
            //  Connect level and button
            if (zone0.transform.GetChild(childNumber).transform.childCount != 0 && zone0.transform.GetChild(childNumber).tag != "BonusLevel")
            {
                // A non-bonus button with any child, which here means at least one star, becomes
                // playable at frame 4.
                sp.onMouseClick = ButtonLoadLevel;
                sp.onMouseEnter = MouseEntered;
                sp.onMouseLeave = MouseExit;
                sp.frame = 4;
            }


            // TryParse gives 0 for a non-numeric name, and that matches the check below only when
            // levelNum is -1.
            int levelName = -1;
            int.TryParse(zone0.transform.GetChild(childNumber).name, out levelName);
            //  Play animation of new button apear
            if ((levelNum + 1 == levelName && _maxCompleteZone == _currentZoneNum - 1) && zone0.transform.GetChild(childNumber).tag != "BonusLevel")
            {
                // Like the bonus flag, this key makes the reveal animation play only on the first
                // visit.
                if (!GameState.Has("levelNum" + (levelNum + 1) + "_play_complite"))
                {
                    GameState.Set("levelNum" + (levelNum + 1) + "_play_complite");
                    m_inputBlocker.Show();
                    // Stored in the field anim, so a bonus unlock later in this same loop is
                    // skipped while the animation exists.
                    anim = Instantiate(m_loackAnim);
                    anim.transform.parent = zone0.transform.GetChild(childNumber).transform.parent;
                    anim.transform.localPosition = zone0.transform.GetChild(childNumber).transform.localPosition + new Vector3(7.2f, 30, -1);
                    animPicture = anim.GetComponent<JournalPicture>(); // Script for aniamtion

                    // Play animation of unlocking levele
                    RunAction(

                        Sequence.Create(
                        Nop.Create(1f),
                        CallFunc.Create(() =>
                        {
                            sp.frame = 3;
                            animPicture.PlayAnimation(ChangeType.StartToEnd).onFinish += () =>
                            {
                                Destroy(anim);

                                sp.onMouseClick = ButtonLoadLevel;
                                sp.onMouseEnter = MouseEntered;
                                sp.onMouseLeave = MouseExit;
                                m_inputBlocker.Hide();
                            };
                        })
                        )

                        );
                }


                else
                {
                    sp = zone0.transform.GetChild(childNumber).GetComponent<Sprite>();
                    sp.onMouseClick = ButtonLoadLevel;
                    sp.onMouseEnter = MouseEntered;
                    sp.onMouseLeave = MouseExit;
                    sp.frame = 3;
                    m_inputBlocker.Hide();
                }
            }

            // Every button is shown, whichever branches ran.
            sp.Show();
        }
    } //

    // Get max complete level
    void GetMaxCompleteLevel()
    {
        // The value feeds both the zone choice in GoToMaxCompleteLevel and the reveal check in
        // AddMessageToButtons.
        if (GameState.Has("max_level"))
        {
            int.TryParse(GameState.Get("max_level", 0).ToString(), out _currentLevelNum);
        }
        else
        {
            _currentLevelNum = 0;
        }
    } //

    // Go to this level zone
    void GoToMaxCompleteLevel()
    {

        // Only the first build picks a zone from saved progress; later navigation goes through
        // NextZone and PrevZone.
        if (_currentZone == null)
        {
            // Levels 0 to 10 map to zone 1, and each later block of ten maps to the next zone, up
            // to 101-110 for zone 11. For example, 37 gives zone 4. Every case then runs the same
            // three calls in the same order.
            switch (_currentLevelNum)
            {
                case 0: _currentZoneNum = 1; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 1: _currentZoneNum = 1; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 2: _currentZoneNum = 1; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 3: _currentZoneNum = 1; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 4: _currentZoneNum = 1; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 5: _currentZoneNum = 1; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 6: _currentZoneNum = 1; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 7: _currentZoneNum = 1; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 8: _currentZoneNum = 1; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 9: _currentZoneNum = 1; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 10: _currentZoneNum = 1; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 11: _currentZoneNum = 2; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 12: _currentZoneNum = 2; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 13: _currentZoneNum = 2; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 14: _currentZoneNum = 2; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 15: _currentZoneNum = 2; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 16: _currentZoneNum = 2; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 17: _currentZoneNum = 2; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 18: _currentZoneNum = 2; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 19: _currentZoneNum = 2; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 20: _currentZoneNum = 2; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 21: _currentZoneNum = 3; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 22: _currentZoneNum = 3; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 23: _currentZoneNum = 3; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 24: _currentZoneNum = 3; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 25: _currentZoneNum = 3; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 26: _currentZoneNum = 3; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 27: _currentZoneNum = 3; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 28: _currentZoneNum = 3; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 29: _currentZoneNum = 3; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 30: _currentZoneNum = 3; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 31: _currentZoneNum = 4; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 32: _currentZoneNum = 4; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 33: _currentZoneNum = 4; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 34: _currentZoneNum = 4; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 35: _currentZoneNum = 4; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 36: _currentZoneNum = 4; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 37: _currentZoneNum = 4; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 38: _currentZoneNum = 4; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 39: _currentZoneNum = 4; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 40: _currentZoneNum = 4; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 41: _currentZoneNum = 5; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 42: _currentZoneNum = 5; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 43: _currentZoneNum = 5; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 44: _currentZoneNum = 5; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 45: _currentZoneNum = 5; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 46: _currentZoneNum = 5; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 47: _currentZoneNum = 5; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 48: _currentZoneNum = 5; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 49: _currentZoneNum = 5; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 50: _currentZoneNum = 5; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 51: _currentZoneNum = 6; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 52: _currentZoneNum = 6; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 53: _currentZoneNum = 6; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 54: _currentZoneNum = 6; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 55: _currentZoneNum = 6; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 56: _currentZoneNum = 6; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 57: _currentZoneNum = 6; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 58: _currentZoneNum = 6; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 59: _currentZoneNum = 6; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 60: _currentZoneNum = 6; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 61: _currentZoneNum = 7; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 62: _currentZoneNum = 7; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 63: _currentZoneNum = 7; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 64: _currentZoneNum = 7; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 65: _currentZoneNum = 7; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 66: _currentZoneNum = 7; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 67: _currentZoneNum = 7; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 68: _currentZoneNum = 7; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 69: _currentZoneNum = 7; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 70: _currentZoneNum = 7; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 71: _currentZoneNum = 8; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 72: _currentZoneNum = 8; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 73: _currentZoneNum = 8; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 74: _currentZoneNum = 8; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 75: _currentZoneNum = 8; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 76: _currentZoneNum = 8; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 77: _currentZoneNum = 8; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 78: _currentZoneNum = 8; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 79: _currentZoneNum = 8; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 80: _currentZoneNum = 8; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 81: _currentZoneNum = 9; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 82: _currentZoneNum = 9; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 83: _currentZoneNum = 9; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 84: _currentZoneNum = 9; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 85: _currentZoneNum = 9; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 86: _currentZoneNum = 9; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 87: _currentZoneNum = 9; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 88: _currentZoneNum = 9; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 89: _currentZoneNum = 9; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 90: _currentZoneNum = 9; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 91: _currentZoneNum = 10; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 92: _currentZoneNum = 10; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 93: _currentZoneNum = 10; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 94: _currentZoneNum = 10; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 95: _currentZoneNum = 10; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 96: _currentZoneNum = 10; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 97: _currentZoneNum = 10; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 98: _currentZoneNum = 10; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 99: _currentZoneNum = 10; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 100: _currentZoneNum = 10; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 101: _currentZoneNum = 11; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 102: _currentZoneNum = 11; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 103: _currentZoneNum = 11; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 104: _currentZoneNum = 11; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 105: _currentZoneNum = 11; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 106: _currentZoneNum = 11; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 107: _currentZoneNum = 11; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 108: _currentZoneNum = 11; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 109: _currentZoneNum = 11; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                case 110: _currentZoneNum = 11; CreateZone(_currentZoneNum); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
                // Any value outside 0..110, negative ones included, opens the last zone.
                default: Debug.Log(_countOfZones); _currentZoneNum = _countOfZones; CreateZone(_countOfZones); ShowStarsOverButton(); AddMessageToButtons(_currentLevelNum); break;
            }
        }

    } //

    // Create the particular zone
    void CreateZone(int zoneNum)
    {
        if (_currentZone != null)
        {
            // Destroy takes effect at the end of the frame, so the old zone remains a child of
            // zones for the rest of this call.
            Destroy(_currentZone);
        }
        // zoneNum must be 1.._countOfZones, since the prefab index is zoneNum - 1.
        _currentZone = Instantiate(zonePrefabs[zoneNum - 1]);
        _currentZone.transform.parent = zones.transform;
        _currentZone.transform.localPosition = new Vector3(-4, 16, -1.2f * 100f);
        _currentZone.name = "zone_" + zoneNum;

        // Resets every button of the first child of zones to frame 2 before AddMessageToButtons
        // assigns frames again.
        for (int childNumber = 0; childNumber < zones.transform.GetChild(0).childCount; childNumber++)
        {
            zones.transform.GetChild(0).transform.GetChild(childNumber).GetComponent<Sprite>().frame = 2;
        }
        // Need to have some delay for setting the numer of chapter, badle look at next function call
        App.screenStack.Top().AddTimer(0.1f, t =>
        {
            // The label is skipped when the panel has not created it.
            if (IngamePanel.instance.t_chapterNumber_labe != null)
            {
                IngamePanel.instance.t_chapterNumber_labe.GetComponent<TextMesh>().text = zoneNum.ToString();
            }


        });
        // Bonus entries are rebuilt for the new zone each time it is created.
        InitBonuseGames();
    } //

    // show stars over the complite levels
    void ShowStarsOverButton()
    {
        Transform zone = null; // current zone
        Transform mybutton = null;  // actual button chack the complite posibility
        int level = 0;  // name of the current levele
        float score = 0;  // score of the certain level
        float progress = 0; // see ho meny stars gets
        // Adds star children to the level buttons of every zone under zones by comparing the saved
        // score with the level's three-star score. These children are what later methods count as
        // progress.
        for (int i = 0; i < zones.transform.childCount; i++)
        {
            zone = zones.transform.GetChild(i); // Get zone
            for (int j = 0; j < zone.childCount; j++)
            {
                mybutton = zone.transform.GetChild(j); // Get button
                // int.Parse throws if a child's name is not a number, so every child of a zone
                // must be named by its level.
                level = int.Parse(mybutton.name); // Get level

                // Have we something to do with this button, or not
                if (GameState.Has("level_" + level + "_score"))
                {
                    float.TryParse(GameState.Get("level_" + level + "_score", 0).ToString(), out score);
                    LevelController.LevelMode type = LevelController.LevelMode.None;
                    // Without a saved mode, the three-star score is looked up for LevelMode.None.
                    if (GameState.Has("levelMode_" + level))
                    {
                        int mode = -1;
                        int.TryParse(GameState.Get("levelMode_" + level, -1).ToString(), out mode);
                        type = (LevelController.LevelMode)mode;
                    }
                    progress = LevelController.GetThreeStarsScore(level, type); // Get progress from the levelcontroller

                    // Example: a score of 1500 against a three-star score of 2000 gives 0.75,
                    // which is then tested against each threshold. Float division by a zero
                    // three-star score yields Infinity or NaN rather than an exception.
                    progress = score / progress;
                    // Check
                    if (progress >= LevelController.needProgresForOneStar)
                    {
                        GameObject star1 = Instantiate(star);
                        star1.transform.parent = mybutton;
                        star1.name = "StarOne";
                        star1.transform.localPosition = posStarOne;
                    }
                    if (progress >= LevelController.needProgresForTwoStar)
                    {
                        GameObject star2 = Instantiate(star);
                        star2.transform.parent = mybutton;
                        star2.name = "StarTwo";
                        star2.transform.localPosition = posStarTwo;
                    }
                    if (progress >= LevelController.needProgresForThreeStar)
                    {
                        GameObject star3 = Instantiate(star);
                        star3.transform.parent = mybutton;
                        star3.name = "StarThree";
                        star3.transform.localPosition = posStarThree;
                    }
                }
                else
                {
                    break;
                }
            }
        }
        // Updates the panel's map frame for the zone now shown.
        IngamePanel.instance.ChangeFrameTextureMap(_currentZoneNum);
    } //


    //  Mouse is over the button
    public void MouseEntered(MouseResponder button)
    {
        AudioSystem.PlaySound("map/map_level_btn_over");

        // button.name must parse as an integer, or int.Parse throws. Bonus entries are named
        // OFFSET_TOP + level + variant, so level 45 variant 1 gives 246, which is above 200 and
        // gets the smaller highlight. A level button named 37 gets the full-size centred one.
        if (int.Parse(button.name) > OFFSET_TOP) //If Bonuse LEVEL different High Light Tip
        {
            s_highLight.transform.localScale = new Vector3(0.6f, 0.6f, 1);
            s_highLight.m_hotSpot = new Vector2(64f, 56f);
            s_highLight.Resize();
        }
        else
        {
            s_highLight.transform.localScale = new Vector3(1, 1, 1);
            s_highLight.HotSpotToCenter();
        }

        // Uses the button's world x and y as local coordinates, with a fixed z of -1000.
        s_highLight.transform.localPosition = new Vector3(button.transform.position.x, button.transform.position.y, -1.0f * 1000f);
    }  //

    // Mouse is not over the button
    public void MouseExit(MouseResponder button)
    {
        // Moves the shared highlight to a fixed position rather than hiding it.
        s_highLight.transform.localPosition = new Vector3(-600, 780, -1.0f * 1000f);
    } //


    // Go to the next zone
    public void NextZone()
    {
        // In demo builds, navigation stops at zone 2. Past the last zone it wraps: zone 11 becomes
        // 12, fails the bound check below and is reset to 1.
        if (_currentZoneNum == 2 && App.DEMO)
            return;

        _currentZoneNum++;
        if (_currentZoneNum <= _countOfZones)
        {
            CreateZone(_currentZoneNum);
        }
        else
        {
            _currentZoneNum = 1;
            CreateZone(_currentZoneNum);
        }
        ShowStarsOverButton();
        // Re-reads max_level so the delayed AddMessageToButtons uses the current value.
        GetMaxCompleteLevel();

        // AddMessageToButtons and UnblockNextZone read the first child of zones, and the 0.1 s
        // delay lets the destroyed previous zone leave the hierarchy first. UnblockNextZone runs
        // second, so a zone it marks complete affects the reveal check only on the next build.
        App.screenStack.Top().AddTimer(0.1f, t =>
        {
            AddMessageToButtons(_currentLevelNum);
            UnblockNextZone();
        });
        ShowHidePrevArrow();

    } //

    // Go to the previous zone
    public void PrevZone()
    {
        // ShowHidePrevArrow hides the back arrow on zone 1, the lowest zone number CreateZone
        // accepts.
        if (_currentZoneNum > 0)
        {
            _currentZoneNum--;
            CreateZone(_currentZoneNum);
            ShowStarsOverButton();
            GetMaxCompleteLevel();
            App.screenStack.Top().AddTimer(0.1f, t =>
            {
                AddMessageToButtons(_currentLevelNum);
                UnblockNextZone();
            });
        }
        // Runs even when no step was taken, so the arrow's visibility always follows the current
        // zone.
        ShowHidePrevArrow();
    } //

    // Activate Ingame Panel
    void LoadIngamePanel()
    {
        // Loads the panel scene additively only when no instance exists; otherwise the existing
        // panel is reused.
        if (IngamePanel.instance == null)
        {
            Application.LoadLevelAdditive(App.GetLevelName("ingame_panel"));
            IngamePanel.Show();
        }
        else
        {
            IngamePanel.Show();
            // A loaded panel shows the map's components at once, so that the level's buttons (return,
            // help) are not left on the map for the delay below.
            IngamePanel.instance.ShowHideIngamePanelComponents();
        }

        App.screenStack.Top().AddTimer(0.1f, t =>
        {
            IngamePanel.instance.ShowHideIngamePanelComponents();

        }); // Delay need because of ingamePanel Instance
    } //

    // Count of complete levels in this zone
    void UnblockNextZone()
    {
        int countOfActiveLevels = 0;
        int CurrentComleteLevels = 0;

        // countOfActiveLevels sums every child under every button, stars and a bonus button's
        // three entries alike. CurrentComleteLevels counts the non-bonus buttons that have at
        // least one child.
        for (int i = 0; i < zones.transform.GetChild(0).childCount; i++)
        {
            if (zones.transform.GetChild(0).gameObject.transform.GetChild(i).transform.childCount != 0)
            {
                countOfActiveLevels += zones.transform.GetChild(0).gameObject.transform.GetChild(i).transform.childCount;
            }

            if (zones.transform.GetChild(0).gameObject.transform.GetChild(i).transform.childCount != 0 && zones.transform.GetChild(0).gameObject.transform.GetChild(i).tag != "BonusLevel")
            {
                CurrentComleteLevels++;
            }
        }
        // The first argument is the count the zone needs, from 25 for zones 1-2 up to 31 for zone
        // 11. Example: zone 3 with 20 children counted shows 6. A zone number outside 1..11 leaves
        // the label as it was.
        switch (_currentZoneNum)
        {
            case 1: zoneProgresNum.GetComponent<TextMesh>().text = OZone(25, countOfActiveLevels, CurrentComleteLevels); break;
            case 2: zoneProgresNum.GetComponent<TextMesh>().text = OZone(25, countOfActiveLevels, CurrentComleteLevels); break;
            case 3: zoneProgresNum.GetComponent<TextMesh>().text = OZone(26, countOfActiveLevels, CurrentComleteLevels); break;
            case 4: zoneProgresNum.GetComponent<TextMesh>().text = OZone(26, countOfActiveLevels, CurrentComleteLevels); break;
            case 5: zoneProgresNum.GetComponent<TextMesh>().text = OZone(27, countOfActiveLevels, CurrentComleteLevels); break;
            case 6: zoneProgresNum.GetComponent<TextMesh>().text = OZone(28, countOfActiveLevels, CurrentComleteLevels); break;
            case 7: zoneProgresNum.GetComponent<TextMesh>().text = OZone(29, countOfActiveLevels, CurrentComleteLevels); break;
            case 8: zoneProgresNum.GetComponent<TextMesh>().text = OZone(29, countOfActiveLevels, CurrentComleteLevels); break;
            case 9: zoneProgresNum.GetComponent<TextMesh>().text = OZone(30, countOfActiveLevels, CurrentComleteLevels); break;
            case 10: zoneProgresNum.GetComponent<TextMesh>().text = OZone(30, countOfActiveLevels, CurrentComleteLevels); break;
            case 11: zoneProgresNum.GetComponent<TextMesh>().text = OZone(31, countOfActiveLevels, CurrentComleteLevels); break;
        }
    } //

    // When in the start hide "<"
    void ShowHidePrevArrow()
    {
        if (_currentZoneNum == 1)
        {
            arrowPrev.Hide();
        }
        else
        {
            arrowPrev.Show();
        }
    } //

    // Enter to the last door
    public void DoorAction()
    {
        // If it is not last was - go to the next
        if (_currentZoneNum == _countOfZones)
        {
            // OZone installs DoorAction as the door's click handler once a zone is complete. Level
            // 111 lies past the 0..110 range that GoToMaxCompleteLevel maps to zones.
            LevelController.StartLevel(111);
        }
        else
        {
            // Otherwise a click at the zero position is forwarded to the next arrow, so it takes
            // the same path as pressing that arrow.
            arrowNext.LeftMouseClick(Vector2.zero);
        }
    } //

    // Complite or not the zone
    string OZone(int need, int have, int countLevelComplete)
    {
        // need is the zone's target, have the counted children and countLevelComplete the
        // non-bonus buttons with stars. The method returns the remaining count as text, floored at
        // 0, and as a side effect it opens or closes the door and records the zone's completion.
        // Example: need 25 and have 28 give -3, which is clamped to 0.
        int remaining = need - have;
        if (remaining < 0)
            remaining = 0;
        // The door opens only when nothing remains and exactly eight non-bonus buttons have stars;
        // seven or nine keep it closed.
        if (remaining == 0 && countLevelComplete == 8)
        {
            // Entered only before the zone is marked complete and only when SetIfNot returns true
            // for the completed key of the level after lastLevel. That level's saved score then
            // becomes -8, and lastLevel must be numeric for int.Parse.
            if (!GameState.Has("zone_" + _currentZoneNum + "_complete") && GameState.SetIfNot("level_" + (int.Parse(Profiles.current.lastLevel) + 1) + "_completed"))
            {
                Debug.Log("lastLevel= " + Profiles.current.lastLevel);
                Debug.Log("_currentZoneNum= " + _currentZoneNum);
                Debug.Log("_currentLevelNum= " + _currentLevelNum);
                GameState.Set("level_" + (int.Parse(Profiles.current.lastLevel) + 1) + "_score", -8);
            }
            zoneProgresNum.Hide();
            s_btnDoor.GetComponent<Sprite>().frame = 2;
            s_btnDoor.onMouseClick = (a) => { DoorAction(); };

            // Save complite zone
            GameState.Set("zone_" + _currentZoneNum + "_complete");

            // Remember of Complited Zone
            int savedMaxZone = 0;
            int.TryParse(GameState.Get("Max_complete_zone", 0).ToString(), out savedMaxZone);
            // The stored maximum only rises, so revisiting an earlier complete zone leaves it
            // unchanged.
            if (_currentZoneNum > savedMaxZone)
                GameState.Set("Max_complete_zone", _currentZoneNum);
            // Re-read so that AddMessageToButtons sees the new value the next time a zone is
            // built.
            int.TryParse(GameState.Get("Max_complete_zone", 0).ToString(), out _maxCompleteZone);
        }
        else
        {
            // When the zone is not complete, the label returns and the door has no click handler.
            zoneProgresNum.Show();
            s_btnDoor.onMouseClick = null;
            s_btnDoor.GetComponent<Sprite>().frame = 4;
        }

        return remaining.ToString();
    } //
    /// <summary>
    /// Rebuilds m_bonusgames for _currentZone. Each BonusLevel child gets three entries stacked at
    /// (0,0,10), one per mode from GetTypeBonuseGames, so that call must return at least three
    /// modes.
    /// </summary>
    void InitBonuseGames()
    {
        m_bonusgames.Clear();
        for (int i = 0; i < _currentZone.transform.childCount; i++)
        {
            if (_currentZone.transform.GetChild(i).tag == "BonusLevel")
            {
                int levelNumber = -1;
                int.TryParse(_currentZone.transform.GetChild(i).name, out levelNumber);

                // Type of each levels
                List<LevelController.LevelMode> modes = LevelController.GetTypeBonuseGames(levelNumber);
                // Dictionary.Add throws if two bonus buttons in the zone share a name. The value 0
                // left by a failed TryParse would also become a key.
                m_bonusgames.Add(levelNumber, new List<GameObject>());

                for (int j = 0; j < 3; j++)
                {
                    // A for loop's variable is shared by all the closures created in it, so this
                    // copy gives each click handler its own variant index. Without it, every entry
                    // would start variant 3.
                    int index = j;
                    GameObject go = Instantiate(m_bonusGamePrefab, _currentZone.transform.GetChild(i));
                    go.transform.localPosition = new Vector3(0, 0, 10);
                    // For level 45, the entries are named 245, 246 and 247, which MouseEntered
                    // recognises as bonus entries because they exceed OFFSET_TOP.
                    go.name = (OFFSET_TOP + levelNumber + j).ToString(); // Little offset for convinint name corection
                    go.GetComponent<JournalPicture>().SetTextureForBonuseGame(modes[index]);
                    go.GetComponent<JournalPicture>().onMouseClick = delegate (MouseResponder obj)
                    {

                        // Stored as text, as ButtonLoadLevel does, before the level starts in the
                        // chosen variant.
                        Profiles.current.lastLevel = levelNumber.ToString();
                        LevelController.StartLevel(levelNumber, index);
                    };
                    go.GetComponent<JournalPicture>().onMouseEnter = MouseEntered;
                    go.GetComponent<JournalPicture>().onMouseLeave = MouseExit;
                    m_bonusgames[levelNumber].Add(go);
                }
            }
        }
    }
} //
