/*
 * Runs the in-game HUD. A single shared instance, published through a static field in Awake, wires
 * its buttons to the hint, skip, help, restart, menu and hourglass handlers. It shows or hides HUD
 * pieces for each level mode and animates the star progress bar and the level-complete panel. Much
 * of its state sits in static fields of LevelController, HOGenerator, MemoryGenerator and
 * MatchThreeGenerator and in GameState keys. The hint count and the hourglass count are read back
 * from their on-screen text, so those labels must stay in step with the stored values. Static
 * helpers that go through s_instance do nothing until Awake has run.
 */
using Engine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Actions;
using UnityEngine;
using Random = UnityEngine.Random;
using Action = System.Action;

/// <summary>
/// DoUpdate, OnFreeze and OnUnFreeze override hooks inherited through MouseResponder.
/// </summary>
public class IngamePanel : MouseResponder {

	[SerializeField] public Button m_hintButton;
	[SerializeField] public Button m_skipButton;
	[SerializeField] public Button m_helpButton;
	[SerializeField] public Button m_returnButton;
	[SerializeField] public Button m_matchHint;
	[SerializeField] public Sprite m_hintFill;
	/// <summary>
	/// Template for hint markers: ShowHintCircleOnObject clones it for each highlighted object,
	/// while the template itself mostly stays hidden.
	/// </summary>
	[SerializeField]
	private Sprite m_hintCircle;
	[SerializeField]
	private Button m_menuButton;
	[SerializeField] public LocalizedText m_textCurrentScore;
	[SerializeField] public LocalizedText m_textTotalScore;
	[SerializeField] public LocalizedText m_textLevelNumber;
	[SerializeField] public LocalizedText m_textPairsLeft;
	[SerializeField] public LocalizedText m_textTimeLeft;
	[SerializeField] public LocalizedText m_textHintsCount;
	[SerializeField] public LocalizedText m_labelLevelScore;
	[SerializeField] public LocalizedText m_labelTotalScore;
	[SerializeField] public LocalizedText m_labelMathes;
	[SerializeField] public Sprite m_questArrow;
	[SerializeField] public Sprite m_restartArrow;
	[SerializeField] public Sprite m_panel1;
	[SerializeField] public Sprite m_panel2;
	[SerializeField] public Sprite m_panel3;
	[SerializeField] public GameContainer m_panel4;
	[SerializeField] public Sprite m_panel6;
	[SerializeField] public Sprite m_panel7;
	[SerializeField] public Sprite m_panel8;
	[SerializeField] public LocalizedText m_pointsText;
	[SerializeField] public LocalizedText m_comboText;

	[SerializeField]
	private GameObject m_layersParent;

	[SerializeField]
	public LocalizedText m_levelCompleteText;
	[SerializeField]
	public Sprite m_levelCompletePanel;

	[SerializeField]
	public Button m_sandWatch;
	[SerializeField]
	public Sprite m_sandWatchBack;
	[SerializeField]
	public Sprite progresLine;
	[SerializeField]
	public Sprite s_starOne;
	[SerializeField]
	public Sprite s_starTwo;
	[SerializeField]
	public Sprite s_starThree;


	[SerializeField]
	public LocalizedText t_chapter_labe;
	[SerializeField]
	public LocalizedText t_level_labe;
	[SerializeField]
	public LocalizedText t_chapterNumber_labe;

	[SerializeField]
	public LocalizedText t_time_plus;

	[SerializeField]
	public LocalizedText t_moves_Num_matchThree;
	[SerializeField]
	public LocalizedText t_moves_Labe_matchThree;

	// match three attributes sprite and text
	[SerializeField]
	public LocalizedText t_firstCTof_Num;
	[SerializeField]
	public LocalizedText t_secondCTof_Num;
	[SerializeField]
	public LocalizedText t_anchor_Num;
	[SerializeField]
	public Sprite s_firstCToF_Icon;
	[SerializeField]
	public Sprite s_secondCTOf_Icon;
	[SerializeField]
	public Sprite s_anchor_Icon;

	[SerializeField]
	public Sprite s_match_hint_anim;
	[SerializeField]
	public Sprite s_match_highLightBG;
	[SerializeField]
	public Sprite s_chipsCounterAnim_1;
	[SerializeField]
	public Sprite s_chipsCounterAnim_2;

	[SerializeField]
	public Sprite s_Tiles_Icon;
	[SerializeField]
	public LocalizedText t_tiles_num_matchThree;

	[SerializeField]
	public Sprite s_Empty_Tiles_Icon;
	[SerializeField]
	public LocalizedText t_Empty_tiles_num_matchThree;

	[SerializeField]
	public Sprite s_frame_bg;
	[SerializeField]
	public Sprite s_center_bg;
	[SerializeField]
	public Sprite s_small_frame;

	/// <summary>
	/// Shown only in Stars mode by ShowHideIngamePanelComponents.
	/// </summary>
	[SerializeField] public GameContainer m_satarsPanel;
	[SerializeField] public LocalizedText m_starsText;

	[SerializeField]
	public GameObject m_tutorialObj;
	/// <summary>
	/// Holds the Tutorial created by the latest ShowTutorial call and is replaced on each call.
	/// </summary>
	private Tutorial m_tutorialObgect;

	/// <summary>
	/// Set in Awake; the static members read the panel through this field and skip their work while
	/// it is null.
	/// </summary>
	private static IngamePanel s_instance;
	/// <summary>
	/// True while the HUD is on screen; Hide and Show flip it and refuse to act when it already has
	/// the wanted value.
	/// </summary>
	public bool m_visible;
	/// <summary>
	/// Seconds of hint cooldown, seeded in Awake from the GameState key named by
	/// s_hintCooldownState; the cheat key and ValidateHintIfNeeded overwrite it.
	/// </summary>
	private float m_hintCooldown;
	/// <summary>
	/// Destinations for hinted objects in Heap mode or when HOGenerator.isStaying is set: the first
	/// object goes to hintPos1 and the second to hintPos2, each over hintSpeed seconds.
	/// </summary>
	private Vector3 hintPos1 = new Vector3 (380, 570f, -1200);
	private Vector3 hintPos2 = new Vector3 (1520f, 570f, -1200);
	private float hintSpeed = 0.3f;
	/// <summary>
	/// A cloned hint circle stays fully shown for this many seconds before it fades.
	/// </summary>
	private const float s_hintVisibilityTime = 2f;
	private const float c_tipShownTime = 12f;
	public const string s_hintCooldownState = "hint_cooldown";
	private Vector2 m_hintTarget = Vector2.zero;
	/// <summary>
	/// Read once when the component is constructed; with no current profile it falls back to 0, and
	/// the hintCooldownTime property can replace it later.
	/// </summary>
	private float s_HintCooldownTime = (Profiles.current == null) ? 0:Profiles.current.options.hintTime;
	private bool scrollLeftCheck = true;
	/// <summary>
	/// Three-star score of the current level, recomputed on every ProgresBarAction call.
	/// </summary>
	private static float needScore;
	/// <summary>
	/// m_onTutorialShow fires after a tutorial is started; m_onTutorialClose is subscribed to each
	/// tutorial's OK.
	/// </summary>
	public Action m_onTutorialShow;
	public Action m_onTutorialClose;

	public event EventHandler<EventArgs> showHint;

	/// <summary>
	/// These setters format ints into the labels; the text of m_textHintsCount is later parsed back
	/// by OnSkipButton, so it doubles as the hint count.
	/// </summary>
	public int textCurrentScore { set { m_textCurrentScore.Text = value.ToString(); } }
	public int textTotalScore { set { m_textTotalScore.Text = value.ToString(); } }
	public string textLevelNumber { get { return m_textLevelNumber.Text; } set { m_textLevelNumber.Text = value; } }
	public int textPairsLeft { set { m_textPairsLeft.Text = value.ToString(); } }
	public string textTimeLeft { get { return m_textTimeLeft.Text; } set { m_textTimeLeft.Text = value; } }
	public int textHintsCount { set { m_textHintsCount.Text = value.ToString(); } }
	public Sprite hintCircle { get { return m_hintCircle; } }

	public static IngamePanel instance { get { return s_instance; } }
	/// <summary>
	/// Invoked with the seconds granted when an hourglass is used in Stars mode.
	/// </summary>
	public System.Action<float> OnStarsWotchClick;

	[SerializeField] public GameObject go_top_smoke;
	[SerializeField] public ColorPlane fadePlane;

	/// <summary>
	/// Publishes this panel as the shared instance first, so static helpers can reach it, then
	/// hides what must start hidden and subscribes the button handlers. It reads
	/// Profiles.current.options directly, so a current profile must exist by then.
	/// </summary>
	private void Awake() {
		s_instance = this;

		m_visible = true;
		transform.position = new Vector3(0, 0, -5000);

		m_skipButton.Hide();

		if (!Profiles.current.options.showHint) {
			m_hintButton.Hide();
		}
		m_satarsPanel.Hide();

		// Pressing the disabled hint button still gives feedback through the no-hint sound.
		m_hintButton.onDisabledClick += (button) => { AudioSystem.PlaySound("common/no_hint"); };
		m_hintButton.onMouseClick += OnHintButton;
		m_menuButton.onMouseClick += OnMenuButton;
		m_returnButton.onMouseClick += OnResetButtonNormal;
		m_skipButton.onMouseClick += OnSkipButton;
		m_helpButton.onMouseClick += OnHelpButton;
		m_sandWatch.onMouseClick += SandWatchFunc;
		m_matchHint.onMouseClick += MatchThreeHint;

		// hint circle should always be on top, no matter what layer it's on
		m_hintCircle.FixedRenderQueue = 25000;
		m_hintCircle.Hide();

		//if hint is not present in state (i.e. it's first time run scene) put it there
		GameState.SetIfNot(s_hintCooldownState, 0f);
		// The unboxing cast needs the stored value to be a float; SetIfNot stores 0f, but a value
		// saved under this key as another numeric type would make the cast throw.
		m_hintCooldown = (float)GameState.Get(s_hintCooldownState);
		UpdateHintFill(0);

		NotificationCenter.AddObserver("ScreenStarted", ScreenStarted);

		m_comboText.opacity = 0;

		ValidateStartState();
	}

	private void ScreenStarted(Notification notify) {
		Screen screen = notify.sender as Screen;
		if (screen != null) {
		}
	}

	void Start() {
		SubstituteHDTextures.SubstituteIfHDDevice(this);
	}

	public void ValidateStartState() {
	}

	/// <summary>
	/// The hint fill advances only while the HUD is shown and no minigame panel covers it. With
	/// cheats on, R or Input.MultiTap(4) clears the minigame skip cooldown or the hint cooldown,
	/// whichever applies, unless the console is open.
	/// </summary>
	public override void DoUpdate(float timeDelta) {
		if (!MinigamePanel.visible && m_visible) {
			UpdateHintFill(timeDelta);
		}

		if (App.CHEATS_ENABLED) {
			if (Input.GetKeyDown(KeyCode.R) || Input.MultiTap(4)) {
				if (!Console.visible) {
					if (MinigamePanel.visible) {
						MinigamePanel.skipCooldown = 0;
					} else {
						m_hintCooldown = 0;
					}
				}
			}
		}
	}

	/// <summary>
	/// The setter moves the template circle only when the target changes; the getter returns the
	/// last target set, not the circle's current position.
	/// </summary>
	public Vector2 hintTarget {
		get {
			return m_hintTarget;
		}

		set {
			if (m_hintTarget == value) return;

			m_hintCircle.pos = value;

			m_hintTarget = value;
		}
	}

	/// <summary>
	/// Raises showHint with this panel as sender; with no subscribers nothing happens.
	/// </summary>
	protected virtual void OnShowHint(EventArgs e) {
		if (showHint != null) {
			showHint(this, e);
		}
	}

	/// <summary>
	/// Hints apply only when the top of App.screenStack is a Scene; on any other screen the press
	/// is ignored.
	/// </summary>
	private void OnHintButton(MouseResponder btn) {
		Debug.Log("hint button pressed");

		Screen screen = App.screenStack.Top();
		if (screen != null && screen is Scene) {
			ActivateHint (screen as Scene);
		}
	}

	/// <summary>
	/// Static z offset, lowered by one for each object moved in Heap or staying mode and not reset
	/// in this class, so each moved object lands at a lower z than the ones moved before it.
	/// </summary>
	public static int hintCountMinus = 0;

	/// <summary>
	/// Uses up one hint unless freeHint is set and counts it in the active generator's stats, then
	/// picks the objects to reveal and circles them. Candidates are all objects tagged pair,
	/// tripple, part_0 or part_1. The search walks z depths in steps of pairOffset (5), starting
	/// from the most negative depth in use; how a match is chosen depends on the level mode. With
	/// no hints left and no free hint, it only plays the refusal sound.
	/// </summary>
	public void ActivateHint(Scene currentScene,bool freeHint=false) {

		if (LevelController.hintsCount > 0 || freeHint) {
			if (!freeHint) {
				LevelController.hintsCount--;
				if (LevelController.levelMode != LevelController.LevelMode.Memory) {
					HOGenerator.stats.hintsUsed++;
				} else {
					MemoryGenerator.stats.hintsUsed++;
				}
			}
			AudioSystem.PlaySound("common/hint");
			if (s_instance != null) {
				s_instance.textHintsCount = LevelController.hintsCount;
			}
			// With a null scene the hint is still charged, but nothing is marked.
			if (currentScene != null) {
				List<GameObject> marks = new List<GameObject> ();
				List<GameObject> pairs = new List<GameObject> ();
				foreach (GameObject pair in GameObject.FindGameObjectsWithTag("pair")) {
					marks.Add(pair);
				}
				foreach (GameObject triple in GameObject.FindGameObjectsWithTag("tripple")) {
					marks.Add(triple);
				}
				foreach (GameObject cell in GameObject.FindGameObjectsWithTag("part_0")) {
					marks.Add(cell);
				}
				foreach (GameObject cell in GameObject.FindGameObjectsWithTag("part_1")) {
					marks.Add(cell);
				}
				int pairOffset = 5;
				// In pair-like modes the first depth that holds at least two marks wins, and every
				// mark at that depth is taken. For example, with pairsTotal 10 the loop checks z =
				// -350, -345 and so on through -305. A depth with a single mark is cleared and the
				// search moves on; if no depth has two marks, pairs ends empty and nothing is
				// circled.
				if (LevelController.levelMode != LevelController.LevelMode.Heap && LevelController.levelMode != LevelController.LevelMode.BigSmall && LevelController.levelMode != LevelController.LevelMode.Memory) {
					for (int i = HOGenerator.pairsTotal * pairOffset + 300; i >= (pairOffset + 300); i -= pairOffset) {
						bool foundNext = false;
						foreach (GameObject go in marks) {
							if (go.transform.position.z == -i) {
								pairs.Add(go);
								foundNext = true;
							}
						}

						if (foundNext && pairs.Count > 1) {
							break;
						}
						else {
							pairs.Clear ();
						}
					}
				}
				else if (LevelController.levelMode == LevelController.LevelMode.Heap) {
					// Heap mode scans twice as many depths and takes only the first mark found
					// there. That mark is removed from marks and j is reset to -1, so the inner
					// loop restarts from index 0, this time collecting every other mark with the
					// same name at any depth.
					for (int i = HOGenerator.pairsTotal * 2 * pairOffset + 300; i >= (pairOffset + 300); i -= pairOffset) {
						bool foundNext = false;
						for(int j = 0;j<marks.Count;j++){
							if (!foundNext) {
								if (marks[j].transform.position.z == -i) {
									pairs.Add (marks[j]);
									marks.Remove (marks[j]);
									foundNext = true;
									j = -1;
								}
							} else {
								if(marks[j].name == pairs[0].name){
									pairs.Add (marks[j]);
								}
							}
						}
						if (foundNext) {
							break;
						}

					}
				}
				else if (LevelController.levelMode == LevelController.LevelMode.BigSmall) {
					// BigSmall takes every mark at the first occupied depth. If that yields a
					// single object, its partner is the first mark with the same name but a
					// different Sprite scale; the object itself has an equal scale, so it cannot
					// match itself.
					for (int i = HOGenerator.pairsTotal * pairOffset + 300; i >= (pairOffset + 300); i -= pairOffset) {
						bool foundNext = false;
						foreach (GameObject go in marks) {
							if (go.transform.position.z == -i) {
								pairs.Add(go);
								foundNext = true;
							}
						}

						if (foundNext) {
							break;
						}
					}
					if (pairs.Count == 1) {
						foreach (GameObject mark in marks) {
							if (mark.name == pairs [0].name && mark.GetComponent<Sprite> ().scale != pairs [0].GetComponent<Sprite> ().scale) {
								pairs.Add (mark);
								break;
							}
						}
					}
				}else if(LevelController.levelMode == LevelController.LevelMode.Memory){
					Debug.Log("hint for memories");
					// Memory mode ignores the tagged marks and uses MemoryGenerator.gameCells. It
					// tries layers 2, 1 and 0 in turn and stops once two back images are
					// collected: the first unopened cell on a layer, then a later cell on that
					// layer with the same pairID.
					pairs.Clear();
					for(int i = 2;i>=0;i--){
						bool foundNext = false;
						string pairID= string.Empty;
						// Unopened cells come first, so a partner that is already open is still
						// found after the first cell.
						foreach(MemoryGenerator.Cell cell in MemoryGenerator.gameCells.OrderBy(c => c.isOpened)){
							if (!foundNext) {
								if (cell.layer == i && !cell.isOpened) {
									pairs.Add (cell.backImage.gameObject);
									pairID = cell.pairID;
									foundNext = true;
								}
							} else {
								if (cell.layer == i && cell.pairID==pairID) {
									pairs.Add (cell.backImage.gameObject);
								}
							}
							if (pairs.Count > 1) {
								break;
							}
						}
						if (pairs.Count > 1) {
							break;
						}
					}
				}

				// In Heap mode or when HOGenerator.isStaying is set, the scene's coroutines are
				// stopped and a set of two or three hinted objects is flown to fixed slots; any
				// other count is only circled. The -5 local z given to each circle is overwritten
				// by the fixed world z that ShowHintCircleOnObject sets, so only its x and y
				// offset of zero matter.
				foreach (GameObject go in pairs) {
					if (LevelController.levelMode == LevelController.LevelMode.Heap || HOGenerator.isStaying) {
					
						Scene.CurrentScene.StopAllCoroutines();
						hintCountMinus--;
						if (pairs.Count () == 2) {						
							if (go == pairs.First ()) {
								go.GetComponent<Sprite> ().RunAction (LocalMoveTo.Create (hintSpeed, hintPos1 + new Vector3 (0, 0, hintCountMinus)));
							} else {
								go.GetComponent<Sprite> ().RunAction (LocalMoveTo.Create (hintSpeed, hintPos2 + new Vector3 (0, 0, hintCountMinus)));
							}
						} else if (pairs.Count () == 3) {
							if (go == pairs[0]) {
								go.GetComponent<Sprite> ().RunAction (LocalMoveTo.Create (hintSpeed, hintPos1 + new Vector3 (0, 0, hintCountMinus)));
							} else if (go == pairs[1]) {
								go.GetComponent<Sprite> ().RunAction (LocalMoveTo.Create (hintSpeed, hintPos2 + new Vector3 (0, 0, hintCountMinus)));
							} else if (go == pairs[2]) {
								// The third object of a triple goes to the slot at (1000, 875),
								// which lies between the other two slots on x and above them on y,
								// using the same hint z.
								go.GetComponent<Sprite> ().RunAction (LocalMoveTo.Create (hintSpeed, new Vector3 (1000, 875, -1200 + hintCountMinus)));
							}
						}
					}
					ShowHintCircleOnObject (go, new Vector3 (0, 0, -5));
				}
			}
		} else {
			AudioSystem.PlaySound("common/no_hint");
		}
	}

	/// <summary>
	/// Acts once: only if is_transition_hinted is true in GameState, it clears that flag, sets a
	/// 3-second hint cooldown and points at the portal recorded in is_portal_hinted.
	/// </summary>
	private void ValidateHintIfNeeded(Vector2 hintPos) {
		if ((bool)GameState.Get("is_transition_hinted", false)) {
			GameState.Set("is_transition_hinted", false);
			m_hintCooldown = 3.0f;

			ShowHintCursorOnPortals(hintPos);
		}
	}

	/// <summary>
	/// Does nothing when no portal name is stored; otherwise it clears the name so the cursor is
	/// shown once. A zone whose global y is 180 or less is raised by the shortfall and moved 7
	/// units left while the cursor shows, then put back after 3 seconds; for example, a zone at
	/// global y 150 is moved up 30.
	/// </summary>
	private void ShowHintCursorOnPortals(Vector2 position) {
		string portal = (string)GameState.Get("is_portal_hinted", string.Empty);
		if (portal != string.Empty) {

			GameState.Set("is_portal_hinted", string.Empty);
			ActiveZone zone = App.screenStack.Top().GetObject<ActiveZone>(portal);

			if (zone.globalPos.y <= 180) {
				float dist = 180.0f - zone.globalPos.y;
				Vector2 old_pos = new Vector2(zone.x, zone.y);
				zone.MoveTo(new Vector2(zone.x - 7, zone.y + dist), 0);

				TouchScreenHint.ShowNavigationCursor(zone, 1.5f);

				AddTimer(3, (timer) => {
					if (zone != null) {
						zone.MoveTo(old_pos, 0);
					}
				});
			} else {
				TouchScreenHint.ShowNavigationCursor(zone, 1.5f);
			}
		}
	}

	/// <summary>
	/// Clones the template circle on every call, so several circles can show at once. The clone is
	/// parented to obj at the given local offset, and its world z is then forced to -1700 whatever
	/// depth obj sits at. It plays its animation once and fades after s_hintVisibilityTime (2
	/// seconds); 0.3 seconds later onFinish runs and the clone is destroyed. Nothing happens while
	/// no shared instance exists.
	/// </summary>
	public void ShowHintCircleOnObject(GameObject obj, Vector3 position, Action onFinish = null) {
		if (instance != null) {
			Sprite sp = instance.m_hintCircle.Clone();
			sp.gameObject.layer = LayerMask.NameToLayer("Default");

			sp.transform.parent = obj.transform;
			sp.transform.localPosition = position;

			Vector3 newpos = sp.transform.position;
			newpos.z = -1700;
			sp.transform.position = newpos;
			sp.visible = true;
			sp.ignoreMouse = true;
			sp.opacity = 1;
			sp.autoPlayType = ChangeType.None;
			sp.frame = 0;
			sp.PlayAnimation(ChangeType.StartToEnd);

			AddTimer(s_hintVisibilityTime, (timer) => {
				if (sp != null) {
					sp.FadeOut();
				}

				AddTimer(0.3f, delegate(Timer t) {
					if (onFinish != null) { onFinish(); }
					if (sp != null) {
						Destroy(sp.gameObject);
					}
				});
			});
		}
	}

	private void UpdateHintFill(float timeDelta) {
	}

	public static void UpdateHintFillCrystals(int crystalsCount, int maxCount) {
		// Turns the count into a fraction; for example, 3 of 12 crystals gives 0.25.
		float progress = (float)crystalsCount / maxCount;
		UpdateHintFillProgress(progress);
	}

	public static void UpdateHintFillProgress(float progress) {
		if (s_instance != null) {
			// Picks a frame in proportion to progress. With 21 frames, 0.5 gives frame floor(20 ×
			// 0.5) = 10 and 1.0 gives the last frame, 20.
			s_instance.m_hintFill.frame = Mathf.FloorToInt((s_instance.m_hintFill.framesCount - 1) * progress);
		}
	}

	public static void BlinkHintReady() {
		// The sound plays only once the shared instance exists.
		if (s_instance != null) {
			AudioSystem.PlaySound("common/hint_ready");
		}
	}

	public float hintCooldown { get { return m_hintCooldown; } set { m_hintCooldown = value; } }
	public float hintCooldownTime { get { return s_HintCooldownTime; } set { s_HintCooldownTime = value; } }

	public void HideHint() {
		m_hintCircle.Hide();
		UpdateHintFill(0);
	}

	/// <summary>
	/// Fades the template circle, then hides it fully 0.75 seconds later; Invoke finds HideHint by
	/// its name, so that method must keep this name.
	/// </summary>
	public void HideHintDynamically() {
		m_hintCircle.FadeOut();

		Invoke("HideHint", 0.75f);
	}

	public void HideHintIfNeeded() {
		// Starts the fade only when the circle is visible, so a hidden circle does not get another
		// delayed HideHint queued.
		if (m_hintCircle.visible) {
			HideHintDynamically();
		}
	}

	/// <summary>
	/// Cancels any running LocalMoveTo first, so two moves never compete for the object; a time of
	/// zero or less jumps straight to the position. A null object is ignored.
	/// </summary>
	private void MoveObject(GameElement obj, float time, Vector3 position) {
		if (obj != null) {
			obj.actionManager.RemoveAllActionByType<LocalMoveTo>();
			if (time > 0) {
				obj.RunAction(Actions.LocalMoveTo.Create(time, position));
			} else {
				obj.transform.localPosition = position;
			}
		}
	}

	private void MoveButtons(float time, Vector3 offset) {
		Scene.MoveArrowScroll(Scene.ZoneScrollType.Bottom, time, offset);
	}

	/// <summary>
	/// Hides the HUD by moving m_layersParent to (2000, 2000), disabling the component and blocking
	/// the menu button, rather than deactivating objects. Returns true only when the panel was
	/// visible and is now hidden; Show mirrors this and restores the origin position.
	/// </summary>
	public static bool Hide() {
		if (s_instance != null && s_instance.m_visible) {
			s_instance.enabled = false;			

			s_instance.m_visible = false;

			s_instance.m_menuButton.ignoreMouse = true;

			s_instance.m_layersParent.transform.localPosition = new Vector3(2000, 2000, 0);

			return true;
		}

		return false;
	}

	public static bool Show() {
		if (s_instance != null && !s_instance.m_visible) {
			s_instance.enabled = true;

			s_instance.m_visible = true;

			s_instance.m_menuButton.ignoreMouse = false;

			s_instance.m_layersParent.transform.localPosition = new Vector3(0, 0, 0);

			return true;
		}

		return false;
	}

	public static bool HideDynamically() {
		if (s_instance != null && s_instance.m_visible) {
			return true;
		}

		return false;
	}

	public static bool ShowDynamically() {
		if (s_instance != null && !s_instance.m_visible) {
			return true;
		}
		return false;
	}

	public static void MovieFadeIn() {
		if (s_instance != null) {
		}
	}

	public static void MovieFadeOut() {
		if (s_instance != null) {
		}
	}


	/// <summary>
	/// Outlines the App screen area from (0, 0) to (ScreenWidth, ScreenHeight) in the editor's
	/// Scene view.
	/// </summary>
	void OnDrawGizmos() {
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(Vector2.zero, new Vector3(App.ScreenWidth, 0));
		Gizmos.DrawLine(new Vector3(App.ScreenWidth, 0), new Vector3(App.ScreenWidth, App.ScreenHeight));
		Gizmos.DrawLine(new Vector3(App.ScreenWidth, App.ScreenHeight), new Vector3(0, App.ScreenHeight));
		Gizmos.DrawLine(new Vector3(0, App.ScreenHeight), Vector2.zero);
	}

	/// <summary>
	/// Freezes the panel when the application loses focus and unfreezes it when focus returns.
	/// </summary>
	void OnApplicationFocus(bool focus) {
		if (!focus) {
			Freeze();
		}
		else {
			UnFreeze();
		}
	}

	public override void OnFreeze() {
		base.OnFreeze();
		// Passes the freeze on to every MonoBehaviourEx on this object and its children;
		// GetComponentsInChildren without arguments skips inactive objects, so those are not
		// frozen.
		MonoBehaviourEx[] behaviours = GetComponentsInChildren<MonoBehaviourEx>();
		foreach(MonoBehaviourEx behaviour in behaviours) {
			behaviour.Freeze();
		}
	}

	public override void OnUnFreeze() {
		base.OnUnFreeze();
		MonoBehaviourEx[] behaviours = GetComponentsInChildren<MonoBehaviourEx>();
		foreach (MonoBehaviourEx behaviour in behaviours) {
			behaviour.UnFreeze();
		}
	}

	private void OnStrategyGuideButton(MouseResponder sgButton) {
		App.LoadScreen("achievements_screen");
	}

	private void OnMenuButton(MouseResponder btn) {
		// Hides the template circle, if it is showing, before IngameMenuScreen opens.
		if (m_hintCircle.visible) {
			m_hintCircle.Hide();
		}

		IngameMenuScreen.DoShow();
	}

	public void OnResetButtonNormal(MouseResponder btn) {
		// Resets the level-complete panel and Time.timeScale before restarting; a normal restart
		// passes -1, while OnResetButtonBonus passes the caller's index.
		ResetScaleAndPosForLevelCompletePanel ();
		LevelController.RestartCurrentLevel(-1);
	}

	public void OnResetButtonBonus(MouseResponder btn,int index) {
		ResetScaleAndPosForLevelCompletePanel ();
		LevelController.RestartCurrentLevel(index);
	}

	private void OnSkipButton(MouseResponder btn) {
		Debug.Log("Use Skip");

		// Takes the hint count from the on-screen label, not from LevelController.hintsCount; text
		// that does not parse counts as 0, and then the skip does nothing.
		int hintsCount = 0;
		int.TryParse(m_textHintsCount.Text, out hintsCount);

		if (hintsCount > 0) {
			// A hint is charged only the first time a level is skipped: the level_<n>_completed
			// key is set right after, so skipping a level already marked completed costs nothing.
			if (!GameState.Has ("level_" + Profiles.current.lastLevel + "_completed")) {
				hintsCount--;
				GameState.Set ("hints_count", hintsCount);
				s_instance.textHintsCount = hintsCount;
				LevelController.hintsCount = hintsCount;
				GameState.Set ("level_" + Profiles.current.lastLevel + "_completed");
			}
			App.LoadLevel ("scene_story");
			LevelController.SaveMaxCompleteLevel ();
            // A skipped level scores 1 and sets useSkip when gameType is above 0, otherwise it
            // scores 3; the stars are then saved from that score.
            if (Profiles.current.options.gameType > 0)
            {
                LevelController.useSkip = true;
                LevelController.currentScore = 1;
            }
            else {
                LevelController.currentScore = 3;
            }
            LevelController.SaveLevelScoreForStars();
		}
	}


	public void OnHelpButton (MouseResponder btn) {

		// Picks a help text key from the level mode and its attributes. MatchThree and Stars open
		// a tutorial instead and return early. Every other mode shows the text in a dialog whose
		// callback grants a free hint in the modes listed there; Puzzle and Sliders are not
		// listed, so they get text only.
		string message = string.Empty;
		switch(LevelController.levelMode){
		case LevelController.LevelMode.Pairs:
			if (LevelController.pairsAttributes.isStaying) {
				message = "help_pairs_stay";
			}else if (LevelController.pairsAttributes.createBombs) {
				message = "help_pairs_bombs";
			}else{
				message = "help_pairs";
			}
			break;
		case LevelController.LevelMode.Tripples:
			if (LevelController.pairsAttributes.isStaying) {
				message = "help_tripples_stay";
			}else if (LevelController.pairsAttributes.createBombs) {
				message = "help_tripples_bombs";
			}else{
				message = "help_tripples";
			}
			break;
		case LevelController.LevelMode.TripplesPairs:
			if (LevelController.pairsAttributes.createBombs) {
				message = "help_tripples_pairs_bombs";
			}else{
				message = "help_tripples_pairs";
			}
			break;
		case LevelController.LevelMode.Halfs:
			message = "help_halfs";
			break;
		case LevelController.LevelMode.BlackWhite:
			message = "help_pairs";
			break;
		case LevelController.LevelMode.Heap:
			message = "help_heap";
			break;
		case LevelController.LevelMode.Puzzle:
			message = "help_puzzle";
			break;
		case LevelController.LevelMode.Sliders:
			message = "help_sliders";
			break;
		case LevelController.LevelMode.BigSmall:
			message = "help_bigsmall";
			break;
		case LevelController.LevelMode.Memory:
			message = "help_memory";
			break;
		case LevelController.LevelMode.MatchThree:
			
			// The four tutorial pages have indexes 0 to 3. A level with empty tiles, before the
			// Show_all_tuttorial_matchtree flag exists, gets start and end indexes 3 and 3; once
			// the flag exists it gets 0 and 3; otherwise 0 and 2.
			List<string> helpPages = new List<string>();
			helpPages.Add(Localization.GetString("Help_match_tutorial_1", "help"));
			helpPages.Add(Localization.GetString("Help_match_tutorial_2", "help"));
			helpPages.Add(Localization.GetString("Help_match_tutorial_3", "help"));
			helpPages.Add(Localization.GetString("Help_match_tutorial_4", "help"));

			if (LevelController.matchThreeAttributes.isEmptyTiles && !GameState.Has("Show_all_tuttorial_matchtree")) {
				ShowTutorial(LevelController.LevelMode.MatchThree, helpPages, null, 3,3);
			} else if (GameState.Has("Show_all_tuttorial_matchtree")) {
				ShowTutorial(LevelController.LevelMode.MatchThree, helpPages, null, 0, 3);
			} else {
				ShowTutorial (LevelController.LevelMode.MatchThree, helpPages,null,0,2);
			}
			return;
		case LevelController.LevelMode.Stars:
			message = "help_stars";

			helpPages = new List<string>();
			helpPages.Add (Localization.GetString(message, "help"));

			ShowTutorial (LevelController.LevelMode.Stars, helpPages);

			return;
		}

		MessageDialog.DoShow("message_dialog", Localization.GetString(message, "help"), delegate(MessageDialog dialog) {
			switch (LevelController.levelMode) {
			case LevelController.LevelMode.Pairs:
				s_instance.ActivateHint (Scene.CurrentScene, true);
				break;
			case LevelController.LevelMode.Tripples:
				s_instance.ActivateHint (Scene.CurrentScene, true);
				break;
			case LevelController.LevelMode.TripplesPairs:
				s_instance.ActivateHint (Scene.CurrentScene, true);
				break;
			case LevelController.LevelMode.Halfs:
				s_instance.ActivateHint (Scene.CurrentScene, true);
				break;
			case LevelController.LevelMode.BlackWhite:
				s_instance.ActivateHint (Scene.CurrentScene, true);
				break;
			case LevelController.LevelMode.BigSmall:
				s_instance.ActivateHint (Scene.CurrentScene, true);
				break;
			case LevelController.LevelMode.Heap:
				s_instance.ActivateHint (Scene.CurrentScene, true);
				break;
			case LevelController.LevelMode.Memory:
				s_instance.ActivateHint (Scene.CurrentScene, true);
				break;
			case LevelController.LevelMode.Stars:
				break;
			}
		}, 10);
	}

	public static void BacklightObject(GameElement element) {
		// Pulses the element with no end condition: it scales by 1.2 over 0.3 seconds, then plays
		// the reverse, and Cyclic repeats the pair.
		ScaleBy scaleUp = ScaleBy.Create(0.3f, 1.2f);
		SingleAction pulse = Sequence.Create(scaleUp, scaleUp.Reverse());
		element.RunAction(Cyclic.Create(pulse as ActionInterval));
	}

	private static void BacklightObjectUntilClick(MouseResponder responder) {
		// Pulses to absolute scales 1.2 and then 1.0, and after each pulse starts the next only
		// while no click has arrived and the responder still accepts the mouse. The click handler
		// captures the cycle flag, so a click lets the running pulse finish and then stops the
		// chain.
		bool cycle = true;
		responder.onMouseClick += delegate(MouseResponder clicked) {
			cycle = false;
		};
		ScaleTo scaleUp = ScaleTo.Create(0.3f, 1.2f);
		ScaleTo scaleDown = ScaleTo.Create(0.3f, 1.0f);
		SingleAction pulse = Sequence.Create(scaleUp, scaleDown, CallFunc.Create(delegate() {
			if (cycle && !responder.ignoreMouse) {
				BacklightObjectUntilClick(responder);
			}
		}));
		responder.RunAction(pulse);
	}

	/*
	 * sand watch function
	 * 
	 */
	public int GetSandWatchCount(){		
		// The label on the button's first child is the count itself; int.Parse throws if that text
		// is not a whole number.
		return int.Parse(m_sandWatch.transform.GetChild(0).GetComponent<TextMesh>().text);
	}
	/* 
	 * set count of sand watch in win level  
	 */
	public void SetSWCountInWinLevel(){
		// The first call only creates the key with 0; later calls store
		// LevelController.sandWatchCount.
		if (!GameState.Has("sand_watch_count")) {
			GameState.Set("sand_watch_count", 0);
		}else{
			GameState.Set("sand_watch_count", LevelController.sandWatchCount);
		}
	}
	/*
	 * get count of sand watch in win level
	 * */
	public void GetCorrectCountOfSW(){
		// Awards hourglasses by how close the score came to the three-star score: the level's full
		// count at 100 percent or more, 70 percent of it from 60 percent, 35 percent from 10
		// percent, and none below that, each truncated to an int. Only the amount above the best
		// earlier award for this level, kept under level_<n>_count_of_get_SW, is added. For
		// example, with a count of 10 and a score above three stars, extra is 10; if 4 were
		// awarded before, the total rises by 6 and 10 is recorded. A result that is not higher
		// changes nothing.
		float levelSandWatchCount = LevelController.GetCountOfSandWatchXML (int.Parse (Profiles.current.lastLevel));
		float threeStarScore = LevelController.GetThreeStarsScore (int.Parse (Profiles.current.lastLevel),LevelController.LevelMode.None);
		int extraSWCount = 0;
		float sand_watch_count = 0;
		// Going through ToString and TryParse accepts a stored int or float alike, and leaves 0
		// when parsing fails.
		float.TryParse (GameState.Get ("sand_watch_count", 0).ToString (),out sand_watch_count);
		
		float gscore = 0;
		float old_count = 0;
		float.TryParse (GameState.Get ("level_" + Profiles.current.lastLevel + "_count_of_get_SW", 0).ToString (),out old_count);
		
		gscore = LevelController.currentScore;
		float scoreRatio = gscore / threeStarScore;
		
		if (scoreRatio >= 1) {
			extraSWCount = (int)levelSandWatchCount;
		}else if (scoreRatio >= 0.6) {
			extraSWCount = (int)(levelSandWatchCount * 0.7f);
		}else if (scoreRatio >= 0.1) {
			extraSWCount = (int)(levelSandWatchCount * 0.35f);
		}
		
		if (extraSWCount > old_count) {
			LevelController.sandWatchCount = (int)(sand_watch_count + extraSWCount-old_count);
			GameState.Set("sand_watch_count", LevelController.sandWatchCount);
			GameState.Set ("level_" + Profiles.current.lastLevel + "_count_of_get_SW", extraSWCount);
		} 
	}
	/* 
	 * check having use_swatch_count or not  
	 */
	public void CheckedHavingSWTrue(){
		// Acts only when gameType is above 0 and a saved count exists. It shows the hourglass and
		// copies the saved count into LevelController.sandWatchCount and into the label, so
		// GetSandWatchCount reads the same value; TryParse writes straight into the static field
		// and leaves 0 if parsing fails.
		if (Profiles.current.options.gameType > 0) {
			if (GameState.Has ("sand_watch_count")) {
				m_sandWatch.Show();
				m_sandWatchBack.Show();
				int.TryParse(GameState.Get("sand_watch_count", 0).ToString(),out LevelController.sandWatchCount);
				m_sandWatch.transform.GetChild(0).GetComponent<TextMesh>().text = LevelController.sandWatchCount.ToString();
			}
		}
	}
	private int DecreaseSandWatchCount(int amount){
		// Returns the label count minus amount, or 0 when the count is already 0; for example, 1
		// and 1 give 0, and a count of 0 stays 0.
		if (GetSandWatchCount() > 0) {
			return (GetSandWatchCount() - amount);
		}
		return 0;
	}
	/* 
	 * when you buy sand_watch you get + time  
	 */
	private void AddTimeWhenUseSandWatch(){
		// Counts every use under send_woch_used. Outside MatchThree it adds sandWatchGiveTime
		// seconds to whichever generator timers exist (a missing Unity object tests false) and
		// notifies Stars mode through OnStarsWotchClick; MatchThree gets sandWatchGiveMove extra
		// moves instead. t_time_plus receives the granted amount as +N for SandWatchFunc to
		// animate.
		int send_woch_used = 0;
		if (GameState.Has ("send_woch_used")) {
			int.TryParse (GameState.Get ("send_woch_used", 0).ToString (), out send_woch_used);
		}
		send_woch_used++;
		if (LevelController.levelMode != LevelController.LevelMode.MatchThree) {
			if (HOGenerator.levelTimer) {
				HOGenerator.levelTimer.timeToFire = HOGenerator.levelTimer.timeToFire + LevelController.sandWatchGiveTime;
			}
			if (MemoryGenerator.levelTimer) {
				MemoryGenerator.levelTimer.timeToFire = MemoryGenerator.levelTimer.timeToFire + LevelController.sandWatchGiveTime;
			}
			if(LevelController.levelMode == LevelController.LevelMode.Stars){
				if(OnStarsWotchClick!=null)
				OnStarsWotchClick(LevelController.sandWatchGiveTime);
			}
			t_time_plus.Text="+"+LevelController.sandWatchGiveTime.ToString();
		} else {
			Debug.Log ("AddMoves");
			MatchThreeGenerator.moves = MatchThreeGenerator.moves + LevelController.sandWatchGiveMove;
			t_moves_Num_matchThree.Text = MatchThreeGenerator.moves.ToString ();
			t_time_plus.Text="+"+LevelController.sandWatchGiveMove.ToString();
		}
		GameState.Set ("send_woch_used", send_woch_used);
	}

	public void MatchThreeHint(MouseResponder mr){
		// Toggles hint mode while at least one hint remains: the first press shows the animation
		// and switches to the hint cursor, and the next press turns both off. No hint is charged
		// here.
		if (LevelController.hintsCount > 0) {
			if (!s_match_hint_anim.GetComponent<MeshRenderer> ().enabled) {
				s_match_hint_anim.GetComponent<MeshRenderer> ().enabled = true;
				AudioSystem.PlaySound ("matchthree/active_hint");
				App.OverrideCursor (Cursor.Type.lightningHintAnim);
			} else if (s_match_hint_anim.GetComponent<MeshRenderer> ().enabled) {
				App.OverrideCursor (Cursor.Type.Default);
				s_match_hint_anim.GetComponent<MeshRenderer> ().enabled = false;
			}
		}
	}
	
	public void SandWatchFunc(MouseResponder btn)
	{
		Timer timer = new Timer ();
		
		Debug.Log("!! sandWatchCount = "+LevelController.sandWatchCount.ToString());
		// Time or moves are added when there was an hourglass to use, the last one included.
		bool hadSandWatch = GetSandWatchCount() > 0;
		// The label is lowered first, and LevelController.sandWatchCount is then read back from it
		// so both stay equal; at 0 the label stays 0.
		m_sandWatch.transform.GetChild(0)
			.GetComponent<TextMesh>().text = DecreaseSandWatchCount(1).ToString();
		LevelController.sandWatchCount = GetSandWatchCount();
		if (hadSandWatch) {
			AudioSystem.PlaySound ("common/use_sw");
			AddTimeWhenUseSandWatch ();
			
			// Restarts the floating +N text: it is moved back to its start and earlier actions are
			// cancelled, so repeated presses don't stack; it then rises over 2 seconds while
			// fading over 4.5.
			t_time_plus.transform.localPosition=new Vector3 (530,50,-130);
			t_time_plus.Show ();
			t_time_plus.actionManager.RemoveAllActions ();
			t_time_plus.RunAction(MoveTo.Create(2f, new Vector3(530,100,-5130)));
			t_time_plus.RunAction(FadeOut.Create(4.5f));
		}
	}

	/* top progress bar*/
	public void ProgresBarAction(){
		// Stars are marked at fixed fractions of the three-star score. Each star covers 30 frames:
		// frames 0 to 30 up to one star, 30 to 60 up to two, and 60 onward up to three, counted
		// from the score of the last star. For example, with a one-star score of 300, a score of
		// 150 gives frame 150/(300/30) = 15.
		needScore = LevelController.GetThreeStarsScore(int.Parse(Profiles.current.lastLevel),LevelController.LevelMode.None);
		float totalProgrTime = LevelController.currentScore / needScore;
		// Publishes the three-star score through LevelController for other code to read.
		LevelController.needPointsForThreeStar = needScore;
		float oneStarScore = needScore * LevelController.needProgresForOneStar;
		float twoStarScore = needScore * LevelController.needProgresForTwoStar;
		float threeStarScore = needScore * LevelController.needProgresForThreeStar;
		int progres = 0;
		float scorePerFrame = 0;
		float lastStarScore = 0;

		scorePerFrame = oneStarScore/30;

		// For example, with needScore 1000 and star fractions 0.3, 0.6 and 1.0, a score of 450
		// passes only the first star: progres is 30, scorePerFrame is (600 - 300) / 30 = 10, and
		// the frame is 30 + (450 - 300) / 10 = 45.
		if (oneStarScore <= LevelController.currentScore) {
			s_starOne.visible = true;
			progres = 30;
			lastStarScore = oneStarScore;
			scorePerFrame = (twoStarScore - oneStarScore) / 30;
		}
		if (twoStarScore <= LevelController.currentScore) {
			s_starTwo.visible = true;
			progres = 60;
			lastStarScore = twoStarScore;
			scorePerFrame = (threeStarScore - twoStarScore) / 30;
		}
		// Past three stars the bar stays full.
		if (threeStarScore <= LevelController.currentScore) {
			s_starThree.visible = true;
			progresLine.frame = 95;
		} else {
			progresLine.frame = progres + (int)((LevelController.currentScore - lastStarScore)/scorePerFrame);
		}

	}
	public void StarsResetValue(){
		// Hides the three star markers; ProgresBarAction shows them again as each threshold is
		// reached.
		s_starOne.visible = false;
		s_starTwo.visible = false;
		s_starThree.visible = false;
	}
	public void ResetProgresBar(){
		progresLine.frame = 0;
	}
	/*
	 * reset  ShowHide  
	 */
	public void ShowHideIngamePanelComponents(){
		// Sets HUD visibility for LevelController.levelMode in passes, where later blocks override
		// earlier ones. None and Stars hide the level HUD and show the chapter labels, then Stars
		// brings back its own subset; every other mode shows the level HUD and clears the stars
		// and progress. Later passes handle the hint block, the Puzzle and Sliders skip button,
		// the MatchThree counters and gameType 0.
		if (LevelController.levelMode == LevelController.LevelMode.None || LevelController.levelMode == LevelController.LevelMode.Stars) {
			m_panel1.Hide ();
			m_panel4.Hide ();
			m_panel6.Hide ();
			m_panel7.Hide ();
			m_panel8.Hide ();
			m_helpButton.Hide ();
			m_questArrow.Hide ();
			m_returnButton.Hide ();
			m_restartArrow.Hide ();
			m_textHintsCount.Hide ();
			m_textCurrentScore.Hide ();
			m_textTotalScore.Hide ();
			progresLine.Hide ();
			s_starOne.Hide ();
			s_starTwo.Hide ();
			s_starThree.Hide ();
			t_level_labe.Hide ();
			m_textLevelNumber.Hide ();
			
			t_chapter_labe.Show ();
			t_chapterNumber_labe.Show ();
			m_sandWatch.Hide ();
			m_sandWatchBack.Hide ();
			m_hintFill.Hide ();
			// Stops coroutines started on this panel, such as LevelCompletePanelShow if it was
			// started here.
			StopAllCoroutines ();

			s_Tiles_Icon.Hide ();
			t_tiles_num_matchThree.Hide ();
			s_Empty_Tiles_Icon.Hide ();
			t_Empty_tiles_num_matchThree.Hide ();
			if(LevelController.levelMode == LevelController.LevelMode.Stars){
				m_sandWatch.Show();
				m_sandWatchBack.Show();
				m_panel1.Show ();
				m_panel8.Show ();
				m_helpButton.Show ();
				m_questArrow.Show ();
				m_hintButton.Hide ();
				m_labelMathes.Hide ();
				m_returnButton.Show ();
				m_restartArrow.Show ();
				m_panel6.Show ();
				t_level_labe.Show();
				m_textLevelNumber.Show();
				
				t_chapter_labe.Hide ();
				t_chapterNumber_labe.Hide ();
			}
		}else {
			m_panel1.Show ();
			m_panel8.Show ();
			m_panel4.Show ();
			m_panel6.Show ();
			m_panel7.Show ();
			m_helpButton.Show ();
			m_questArrow.Show ();
			m_returnButton.Show ();
			m_restartArrow.Show ();
			m_textHintsCount.Show ();
			progresLine.Show ();
			s_starOne.Show ();
			s_starTwo.Show ();
			s_starThree.Show ();
			t_level_labe.Show ();
			m_textLevelNumber.Show ();

			t_chapter_labe.Hide ();
			t_chapterNumber_labe.Hide ();
			
			StarsResetValue ();
			ResetProgresBar ();

			CheckedHavingSWTrue();
		}

		// The hint button, fill, pairs count and time label belong only to modes that use hints;
		// Stars keeps the time label alone.
		if (LevelController.levelMode != LevelController.LevelMode.Puzzle && LevelController.levelMode != LevelController.LevelMode.Sliders &&
		    LevelController.levelMode != LevelController.LevelMode.MatchThree && LevelController.levelMode != LevelController.LevelMode.None && LevelController.levelMode!=LevelController.LevelMode.Stars) {
			m_hintButton.Show ();
			m_hintFill.Show ();
			m_textPairsLeft.Show ();
			m_textTimeLeft.Show ();
			m_labelMathes.Show();
		} else {
			m_hintButton.Hide ();
			m_hintFill.Hide ();
			m_textPairsLeft.Hide ();
			m_textTimeLeft.Hide ();
			if(LevelController.levelMode == LevelController.LevelMode.Stars){
				m_textTimeLeft.Show();
			}
			m_labelMathes.Hide();
		}
		// Puzzle and Sliders swap the hint button for the skip button, which charges from the hint
		// count. The hourglass that CheckedHavingSWTrue may show is hidden again below. The count
		// comes from the hints_count key and is written to the label, together with the level
		// number, by a timer 0.1 seconds later.
		if (LevelController.levelMode == LevelController.LevelMode.Puzzle || LevelController.levelMode == LevelController.LevelMode.Sliders) {
			CheckedHavingSWTrue ();
			m_skipButton.Show ();
			
			m_panel4.Hide ();
			m_panel6.Hide ();
			
			m_sandWatch.Hide ();
			m_sandWatchBack.Hide ();
			int hintsCount = 0;
			if (GameState.Has ("hints_count")) {
				int.TryParse (GameState.Get ("hints_count", 0).ToString (),out hintsCount);
			}
			
			AddTimer (0.1f, delegate(Timer timer) {
				textHintsCount = hintsCount;
				textLevelNumber = Profiles.current.lastLevel;
			});
		} else {
			m_skipButton.Hide ();
		}
		
		if (LevelController.levelMode == LevelController.LevelMode.MatchThree) {
			m_hintButton.Hide ();
			m_hintFill.Hide ();
			
			t_moves_Num_matchThree.Show ();
			t_moves_Labe_matchThree.Show ();
			
			s_small_frame.Hide();
			
			if (LevelController.matchThreeAttributes.isAnchor) {
				s_anchor_Icon.Show ();
				t_anchor_Num.Show ();
			} else {
				s_anchor_Icon.Hide ();
				t_anchor_Num.Hide ();
			}
			
			if (LevelController.matchThreeAttributes.isTiles) {
				s_Tiles_Icon.Show ();
				t_tiles_num_matchThree.Show ();
			} else {
				s_Tiles_Icon.Hide ();
				t_tiles_num_matchThree.Hide ();
			}
			
			if (LevelController.matchThreeAttributes.isEmptyTiles) {
				s_Empty_Tiles_Icon.Show ();
				t_Empty_tiles_num_matchThree.Show ();
			} else {
				s_Empty_Tiles_Icon.Hide ();
				t_Empty_tiles_num_matchThree.Hide ();
			}
			
			// secondCToF is looked at only when firstCToF is above 0.
			if (LevelController.matchThreeAttributes.firstCToF > 0) {
				t_firstCTof_Num.Show ();
				s_firstCToF_Icon.Show ();
				
				if (LevelController.matchThreeAttributes.secondCToF > 0) {
					t_secondCTof_Num.Show ();
					s_secondCTOf_Icon.Show ();
				} else {
					t_secondCTof_Num.Hide ();
					s_secondCTOf_Icon.Hide ();
				}
			} else {
				t_firstCTof_Num.Hide ();
				s_firstCToF_Icon.Hide ();
			}
			
			// The hint animation is switched off on entry, so the toggle in MatchThreeHint starts
			// from its off state.
			m_matchHint.Show ();
			if (s_match_hint_anim.GetComponent<MeshRenderer> ().enabled) {
				s_match_hint_anim.GetComponent<MeshRenderer> ().enabled = false;
			}
		} else {
			m_matchHint.Hide ();
			s_match_hint_anim.Hide ();
			s_anchor_Icon.Hide ();
			t_anchor_Num.Hide ();
			t_firstCTof_Num.Hide ();
			s_firstCToF_Icon.Hide ();
			t_secondCTof_Num.Hide ();
			s_secondCTOf_Icon.Hide ();
			t_moves_Num_matchThree.Hide ();
			t_moves_Labe_matchThree.Hide ();
			s_small_frame.Show();
		}
		
		// Runs after every show above, so with gameType 0 the hourglass ends hidden; the later
		// Stars call to CheckedHavingSWTrue also requires gameType above 0.
		if (Profiles.current.options.gameType == 0) {
			m_sandWatch.Hide ();
			m_sandWatchBack.Hide ();
		}

		if(LevelController.levelMode == LevelController.LevelMode.Stars){
			m_satarsPanel.Show();
			CheckedHavingSWTrue ();
		}else{
			m_satarsPanel.Hide();
		}

		if (!m_panel3.visible) {
			m_panel3.Show();
		}
	
	}
	/*
	 * Level complete 
	 */
	public IEnumerator LevelCompletePanelShow(){
		// A coroutine, so it must be started with StartCoroutine. It dims fadePlane to 0.5 over
		// 0.4 seconds and shows smoke outside MatchThree. After 0.2 seconds it plays the sound and
		// slides the panel, at 0.7 scale, to (890, 550) over 0.5 seconds, then bounces it 20 units
		// up and back. After a 1.5-second hold it slides the panel to (890, 1130), and 0.5 seconds
		// later shrinks it to zero and lifts the dimming, about 2.9 seconds of waits in all.
		// WaitForSeconds follows Time.timeScale, so a time scale of 0 stalls it.
		fadePlane.RunAction(FadeTo.Create(0.4f, 0.5f));
		if (LevelController.levelMode != LevelController.LevelMode.MatchThree) {
			go_top_smoke.SetActive (true);
		}
		yield return new WaitForSeconds (0.2f);
		AudioSystem.PlaySound ("common/level_complete");
		m_levelCompletePanel.transform.localScale = new Vector3 (0.7f, 0.7f, 1);
		m_levelCompletePanel.RunAction (MoveTo.Create(0.5f, new Vector3(890,550,-2000)));
		
		yield return new WaitForSeconds(0.51f);
		
		m_levelCompletePanel.RunAction (MoveBy.Create(0.15f, new Vector3(0,20,0)));
		yield return new WaitForSeconds(0.15f);
		m_levelCompletePanel.RunAction (MoveBy.Create(0.1f, new Vector3(0,-20,0)));

		yield return new WaitForSeconds(1.5f);
		
		m_levelCompletePanel.RunAction (MoveTo.Create(0.4f, new Vector3(890,1130,-2000)));
		
		yield return new WaitForSeconds(0.5f);				
		m_levelCompletePanel.transform.localScale = Vector3.zero;

		fadePlane.RunAction(FadeTo.Create(0.4f, 0f));
		go_top_smoke.SetActive (false);
	}
	/*
	 * set startscale pos and timescale for level complete panel
	 */
	public void ResetScaleAndPosForLevelCompletePanel(){
		// Puts the panel back in the pose LevelCompletePanelShow ends with (zero scale at (890,
		// 1130)), removes the dimming at once and restores normal time, so a restart during the
		// animation still begins from the hidden pose at normal speed.
		m_levelCompletePanel.transform.localScale = Vector3.zero;
		m_levelCompletePanel.transform.position = new Vector3 (890, 1130, -2000);
		fadePlane.RunAction(FadeOut.Create(0f));
		Time.timeScale = 1;
	}
	/*
	 * set frame texture for bonus level
	 */
	public void ChangeFrameTextureBonusLevel(){
		// Bonus levels get their own frame set: levels 5, 20 and so on up to 110, 15 apart, use
		// set 1; levels 10 to 100 use set 2; levels 15 to 105 use set 3. Other levels keep their
		// current textures, and lastLevel must be numeric because int.Parse throws otherwise.
		switch(int.Parse(Profiles.current.lastLevel)){
		case 5:case 20:case 35:case 50:case 65:case 80:case 95:case 110:
			s_frame_bg.texture = Resources.Load<Texture>("ingame_panel/texture/frames/bonus/1_1");
			s_center_bg.texture = Resources.Load<Texture>("ingame_panel/texture/frames/bonus/1_2");
			break;
		case 10:case 25:case 40:case 55:case 70:case 85:case 100:
			s_frame_bg.texture = Resources.Load<Texture>("ingame_panel/texture/frames/bonus/2_1");
			s_center_bg.texture = Resources.Load<Texture>("ingame_panel/texture/frames/bonus/2_2");
			break;
		case 15:case 30:case 45:case 60:case 75:case 90:case 105:
			s_frame_bg.texture = Resources.Load<Texture>("ingame_panel/texture/frames/bonus/3_1");
			s_center_bg.texture = Resources.Load<Texture>("ingame_panel/texture/frames/bonus/3_2");
			break;
		default:
			break;
		}
	}
	/*
	 * set frane texture for all maps
	 */
	public void ChangeFrameTextureMap(int chapterNum){
		// Chapters 1 to 12 cycle through three frame sets: 1, 4, 7 and 10 use set 1; 2, 5, 8 and
		// 11 use set 2; 3, 6, 9 and 12 use set 3. Any other chapter keeps the current textures.
		switch(chapterNum){
		case 1:
		case 4:
		case 7:
		case 10:
			s_frame_bg.texture = Resources.Load<Texture>("ingame_panel/texture/frames/ho/1_1");
			s_center_bg.texture = Resources.Load<Texture>("ingame_panel/texture/frames/ho/1_2");
			break;
		case 2:
		case 5:
		case 8:
		case 11:
			s_frame_bg.texture = Resources.Load<Texture>("ingame_panel/texture/frames/ho/2_1");
			s_center_bg.texture = Resources.Load<Texture>("ingame_panel/texture/frames/ho/2_2");
			break;
		case 3:
		case 6:
		case 9:
		case 12:
			s_frame_bg.texture = Resources.Load<Texture>("ingame_panel/texture/frames/ho/3_1");
			s_center_bg.texture = Resources.Load<Texture>("ingame_panel/texture/frames/ho/3_2");
			break;
		default:
			break;
		}
	}
	/*
	 * Show tutorial function
	 */
	public void ShowTutorial(LevelController.LevelMode levelMode, List<string> texts, Action onOk = null, int startIndex = -1, int endIndex = -1)
	{
		// Creates a fresh Tutorial from the prefab on every call. m_onTutorialClose and then the
		// optional onOk are added to its m_onOk, m_onTutorialClose is also passed to its
		// ShowTutorial, and m_onTutorialShow fires once the tutorial has been started. The default
		// indexes of -1 are passed on unchanged.
		m_tutorialObgect = Instantiate(m_tutorialObj).GetComponent<Tutorial>();
		m_tutorialObgect.m_onOk += m_onTutorialClose;
		if(onOk != null)
		{
			m_tutorialObgect.m_onOk += onOk;
		}
		m_tutorialObgect.ShowTutorial(levelMode, texts, m_onTutorialClose, startIndex, endIndex);
		
		if(m_onTutorialShow != null)
		{
			m_onTutorialShow();
		}
	}
}
