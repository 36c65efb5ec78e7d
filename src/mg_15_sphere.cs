/*
 * Runs a puzzle in which the player drags a sphere of scattered stars until they line up into a
 * figure. Figures are drawn at random from the range given to SetFigures. GenerateFigure builds
 * each one from a point path into star sprites joined by a line renderer, then turns the sphere to
 * a random start angle. DoUpdate turns the sphere with eased mouse drags and lights indicators as
 * it nears a solved angle. Once the button is up inside the snap window, AutoCorrect tweens it
 * home and OnFigureDone moves on. After the last figure the sphere scales up, fades out and fires
 * onWin; no input is handled until EnableMinigame has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class mg_15_sphere : GameElement
{

    [SerializeField]
    private List<Sprite> m_stars;
    [SerializeField]
    private Sprite m_starMain;
    [SerializeField]
    private Sprite sprt2;
    [SerializeField]
    private MG_Tools.PathVector3[] m_starPoses;

    /// <summary>
    /// CheckIndicator drives entries 0 to 3 and AutoCorrect also shows entry 4, so at least five
    /// entries are indexed.
    /// </summary>
    [SerializeField]
    private JournalPicture[] m_indicator;

    private List<Sprite> stars { get { return m_stars; } }
    private LineRenderer lineRenderer;
    private const int MAX_ROTATE_ANGLE = 1;
    private const int CORRECT_RANGE = 50;
    // Текущий паттерн(соглашение) = текущей фигуре
    private int m_currentFigure;

    /// <summary>
    /// Figure numbers this minigame may show, filled by SetFigures.
    /// </summary>
    private List<int> m_currentFigures = new List<int>();
    /// <summary>
    /// Positions in m_currentFigures already chosen, not figure numbers; ChangeFigure adds the
    /// current one as soon as it is picked, so the figure on screen already counts here.
    /// </summary>
    private List<int> m_compliteFigures = new List<int>();
    public List<int> CurrentFigures
    {
        get
        {
            return m_currentFigures;
        }
    }
    /// <summary>
    /// Appends every number from first to last inclusive, so SetFigures(2, 4) adds 2, 3 and 4;
    /// Start picks the first figure from this list, so it has to be filled before then.
    /// </summary>
    public void SetFigures(int first, int last)
    {
        for (int i = first; i <= last; i++) 
        {
            m_currentFigures.Add(i);
        }
    }
    /// <summary>
    /// Draws a random position and retries by recursion until it hits one not yet recorded, then
    /// records that position and takes its figure number. Callers reach it only while a position is
    /// still free: Start on the first pick, and OnFigureDone only when the two counts differ.
    /// </summary>
    private void ChangeFigure()
    {
        var randomIndex = UnityEngine.Random.Range(0, m_currentFigures.Count);
        if(m_compliteFigures.Contains(randomIndex))
        {
            ChangeFigure();
            return;
        }
        m_currentFigure = m_currentFigures[randomIndex];
        m_compliteFigures.Add(randomIndex);
    }

    private float m_radius;

    bool m_win;
    bool m_gameActivated;
    bool m_isDrag;
    /// <summary>
    /// Cleared while a figure is being built and set once it is ready; DoUpdate does nothing until
    /// both this and m_boolCanStart are true.
    /// </summary>
    bool ReadyToRotate = false;

    /// <summary>
    /// Holds the drag offset and then the last easing step; DoUpdate keeps easing while it is
    /// non-zero, so the sphere settles after release.
    /// </summary>
    Vector2 delta = Vector2.zero;
    /// <summary>
    /// Euler angles applied to the sphere each frame; DoUpdate eases them toward
    /// m_containerTargetRotation and folds them back once they pass ±360.
    /// </summary>
    Vector3 m_containerRotation = new Vector3(0.0f, 0.0f, 0.0f);
    Vector3 m_earlyContainerAngle;
    /// <summary>
    /// Sphere rotation when the current drag began; the drag offset is added to it to form the
    /// target.
    /// </summary>
    Vector2? m_startContainerRotation = Vector2.zero;
    Vector2 m_containerTargetRotation = new Vector2(0.0f, 0.0f);

    private bool m_isBuild = false;
    private bool m_boolCanStart = false;
    /// <summary>
    /// True from the moment AutoCorrect starts a snap until the next figure is built, which makes
    /// AutoCorrect return true without starting another tween.
    /// </summary>
    private bool isRunAction = false;
    /// <summary>
    /// Non-zero only during a drag that began on the sphere; the hold branch in DoUpdate checks it.
    /// </summary>
    Vector3 m_prevAngl = Vector3.zero;
    Vector3? m_startDragPoint = Vector3.zero;

    public Action onWin;
    public Action onLampMove;
    
    public override void Awake()
    {
        base.Awake();
    }
    public int FigureCompliteCount { get; set; }
    /// <summary>
    /// The fade actions refer to this property by the string "starsOpacity", so it has to keep that
    /// name. The getter reads the line material's alpha, and the setter writes the line alpha and
    /// every star's opacity.
    /// </summary>
    public float starsOpacity
    {
        get
        {
            if (lineRenderer != null)
            {
                return lineRenderer.sharedMaterial.color.a;
            }
            else
            {
                return m_starMain.GetComponent<Renderer>().sharedMaterial.color.a;
            }
        }
        set
        {
            if (lineRenderer != null)
            {
                Color color = lineRenderer.sharedMaterial.color;
                color.a = value;
                lineRenderer.sharedMaterial.color = color;
            }

            if (m_stars != null)
            {
                foreach (Sprite it in m_stars)
                {
                    it.opacity = value;
                }
            }
        }
    }


	#region start
	public virtual void Start()
	{
		// Must be read before GenerateFigure, which scatters the stars in depth by up to a third
		// of this radius.
		m_radius = GetComponent<SphereCollider>().radius;

		

        ChangeFigure();
		GenerateFigure(m_starPoses[m_currentFigure]);

        // Progress is shown out of a fixed 3, independent of how many figures SetFigures added.
        IngamePanel.instance.m_starsText.Text = string.Format("{0}/{1}", FigureCompliteCount, 3);

        for (int i = 0; i < m_indicator.Length; i++)
        {
            m_indicator[i].Hide();
        }
    }

    /// <summary>
    /// Input stays blocked until this runs: half a second later m_boolCanStart is set and
    /// onLampMove fires.
    /// </summary>
    public void EnableMinigame()
    {
        AddTimer(0.5f, (t) => { m_boolCanStart = true; PlayLampMoving(m_currentFigure); });
    }
    /// <summary>
    /// Fires onLampMove and waits one second. If every figure has been chosen, the sphere grows to
    /// 1.2 scale, fades out and onWin runs; otherwise the next figure is picked at once and the
    /// same grow and fade play before it is built.
    /// </summary>
    private void OnFigureDone()
    {
        PlayLampMoving(m_currentFigure, () =>
        {
            if (m_currentFigures.Count == m_compliteFigures.Count)
            {
                float timeWin = 0.5f;

                Actions.ScaleTo sizeUp = Actions.ScaleTo.Create(timeWin, 1.2f);
                Actions.FloatAction hideElements = Actions.FloatAction.Create("starsOpacity", this, timeWin, starsOpacity, 0f);

                Actions.SingleAction action = Actions.Sequence.Create(sizeUp,
                                                                        hideElements,
                                                                        Actions.CallFunc.Create(() =>
                                                                        {
                                                                            if (onWin != null)
                                                                            {
                                                                                onWin();
                                                                            }
                                                                        }));
                RunAction(action);
            }
            else
            {
                // Picked before the fade so the build callback below uses the new m_currentFigure.
                ChangeFigure();
                float time = 0.5f;

                Actions.ScaleTo sizeUp = Actions.ScaleTo.Create(time, 1.2f);
                Actions.FloatAction hideElements = Actions.FloatAction.Create("starsOpacity", this, time, starsOpacity, 0f);

                Actions.SingleAction action = Actions.Sequence.Create(sizeUp,
                                                                        hideElements,
                                                                        Actions.CallFunc.Create(() =>
                                                                        {
                                                                            GenerateFigure(m_starPoses[m_currentFigure]);
                                                                            // Cleared only after GenerateFigure, so AutoCorrect
                                                                            // keeps returning true without acting until the new
                                                                            // figure exists.
                                                                            isRunAction = false;
                                                                        }));


                RunAction(action);
            }
        });
    }

    /// <summary>
    /// The index argument is not read; onLampMove fires at once and onFinish one second later.
    /// </summary>
    private void PlayLampMoving(int index, Action onFinish = null)
    {
        if (onLampMove != null)
        {
            onLampMove();
        }

        AddTimer(1.0f, (t) =>
        {
            if (onFinish != null)
            {
                onFinish();
            }
        });
        
    }
    #endregion start



    public override void DoUpdate(float timeDelta)
	{
		base.DoUpdate(timeDelta);

        if (ReadyToRotate && m_boolCanStart)
			{
				// Stars are first shown on the first frame input is allowed; later figures show
				// them from GenerateFigure.
				if (!m_gameActivated) 
				{ 
					m_gameActivated = true;
					ActivateStars();
				}
				if (Input.GetMouseButtonDown (0) && !m_win) {


					// A press counts only if it hits this sphere's mesh. The offset from the
					// centre is scaled by half the collider size, so a press at the edge gives
					// about ±1, and stored as (-y, x), which is non-zero for any press off the
					// centre.
					if (MG_Tools.MG_Tool_Functions.MeshCast (this.gameObject, App.mousePosition)) {

                        Vector3 dif = (App.mousePosition - transform.position);
                        float scaleX = 1.0f / (GetComponent<Collider>().bounds.size.x * 0.5f);
                        float scaleY = 1.0f / (GetComponent<Collider>().bounds.size.y * 0.5f);

                        dif = new Vector3(dif.x * scaleX, dif.y * scaleY, 0.0f);
                        m_prevAngl =new Vector3 (-dif.y,dif.x,0.0f);

						m_isDrag = true;
						m_startDragPoint = App.mousePosition;
						// Start values for the target: the total mouse movement since this point
						// is added to this rotation.
						m_startContainerRotation = new Vector2(m_containerRotation.x, m_containerRotation.y);
					}
				}

			if (Input.GetMouseButton (0) && !m_win && m_prevAngl != Vector3.zero) {


					if (m_isDrag) {
                        Vector3 dif = (App.mousePosition - transform.position);
                        float scaleX = 1.0f / (GetComponent<Collider>().bounds.size.x * 0.5f);
                        float scaleY = 1.0f / (GetComponent<Collider>().bounds.size.y * 0.5f);
                        dif = new Vector3(dif.x * scaleX, dif.y * scaleY, 0.0f);

                        m_prevAngl = new Vector3(-dif.y, dif.x, 0.0f);

                    // Each star's world rotation is reset so the sprites keep the same orientation
                    // while the sphere turns.
                    foreach (Sprite it in m_stars)
                        it.transform.eulerAngles = Vector3.zero;
                    }

                }

                // A figure is solved only after the button is released, when AutoCorrect tests the
                // actual angles and starts the snap tween. Setting m_win in the same frame stops
                // the drag branch below from overwriting that tween, and m_isBuild blocks this
                // check until GenerateFigure finishes the next figure.
                if (!Input.GetMouseButton(0) && !m_isBuild && AutoCorrect(this.gameObject) && !m_win)
                {
                    m_win = true;
                    FigureCompliteCount++;
                    IngamePanel.instance.m_starsText.Text = string.Format("{0}/{1}", FigureCompliteCount, 3);
                    if ( m_currentFigure < m_starPoses.Length && ReadyToRotate)
                    {
                        actionManager.RemoveAllActionByType<Actions.LocalRotateTo>();
                        AddTimer(1.5f, timer => { });
                        m_isBuild = true;
                        OnFigureDone();
                    }
                }

                // Moves the line's vertices to the stars' world positions each frame;
                // GenerateFigure set the vertex count to m_stars.Count.
                for (int i = 0; i < m_stars.Count; i++)
                {
                    lineRenderer.SetPosition(i, new Vector3(m_stars[i].transform.position.x, m_stars[i].transform.position.y, m_stars[i].transform.position.z));
                }

			// Clearing the start point and rotation stops the target from being recomputed, so the
			// easing below finishes toward the last target.
			if(Input.GetMouseButtonUp(0))
			{
                m_isDrag = false;
                m_prevAngl = Vector3.zero;
                m_startDragPoint = null;
                m_startContainerRotation = null;
			}



            // Runs while dragging or while the previous easing step is non-zero. Vertical mouse
            // movement turns about x and horizontal about y: dragging down by 30 units from the
            // start point raises the x target by 30 degrees.
            if (Input.GetMouseButton(0) && m_isDrag || delta != Vector2.zero)
            {
                if (!m_win)
                {
                    if (m_startDragPoint != null && m_startDragPoint.Value != new Vector3(0.0f, 0.0f, 0.0f))
                    {
                        delta = m_startDragPoint.Value - App.mousePosition;

                        m_containerTargetRotation = new Vector2(m_startContainerRotation.Value.x + delta.y, m_startContainerRotation.Value.y + delta.x);
                    }

                    // The step is written back into delta, which keeps this branch running after
                    // release until the step reaches zero.
                    delta = easeDegrees(m_containerRotation, m_containerTargetRotation);
                    m_containerRotation += new Vector3(delta.x, delta.y);
                    transform.eulerAngles = m_containerRotation;
                    foreach (var it in m_stars)
                    {
                        it.transform.eulerAngles = Vector3.zero;
                    }
                }
            }

            // Folds the angles back by one turn when they pass ±360, so 365 becomes 5 and -370
            // becomes -10.
            if (m_containerRotation.x > 360.0f)
            {
                m_containerRotation -= new Vector3(360, 0.0f, 0.0f);
            }
            else if (m_containerRotation.x < -360.0f)
            {
                m_containerRotation += new Vector3(360, 0.0f, 0.0f);
            }

            if (m_containerRotation.y > 360.0f)
            {
                m_containerRotation -= new Vector3(0.0f, 360.0f, 0.0f);
            }
            else if (m_containerRotation.y < -360.0f)
            {
                m_containerRotation += new Vector3(0.0f, 360.0f, 0.0f);
            }
            // Indicators are refreshed every frame from the transform's actual local angles,
            // including during the snap tween.
            CheckIndicator();
        }
    }

    /// <summary>
    /// Removes the sphere collider and plays the solution of each remaining figure; with three
    /// figures and only the first shown, 3 - 1 + 1 = 3 passes run.
    /// </summary>
    public void SkipMinigame()
    {
        Destroy(GetComponent<SphereCollider>());
        Actions.SingleAction rotateToZero = Actions.Vector3Action.Create("localEulerAngles", transform, 1.0f, transform.localEulerAngles, Vector3.zero);

        Actions.SingleAction finishFigure = Actions.CallFunc.Create(() =>
        {
            // The snap in DoUpdate has already finished the figure (m_isBuild) when the sphere
            // came within its window on the way to zero; a second call would skip a figure.
            if (!m_isBuild) OnFigureDone();
        });
        
        Actions.SingleAction wait = Actions.Nop.Create(2.0f);

        Actions.SingleAction skipFigure = Actions.Sequence.Create(rotateToZero, finishFigure, wait);

        // Rotate to zero, finish the figure, then wait 2 s. This repeats for the current figure
        // and each one not chosen yet (figures are chosen at random, not in index order).
        Actions.SingleAction repeat = Actions.Repeat.Create(skipFigure, m_currentFigures.Count - m_compliteFigures.Count + 1);

        RunAction(repeat);
    }

    /// <summary>
    /// The destroy loop stops before index 0, which holds m_starMain after a build, so the main
    /// star is reused while its clones are destroyed. It is moved back to the local origin first.
    /// </summary>
    private void GenerateStras(MG_Tools.PathVector3 t_poses)
    {
        m_starMain.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);


        if (m_stars != null)
        {
            if (m_stars.Count > 0)
            {
                for (int i = (m_stars.Count - 1); i > 0; i--)
                {
                    Destroy(m_stars[i].gameObject);
                }
            }
            m_stars.Clear();
        }

        // The main star stands on the first point and a clone on each other point.
        if (t_poses.path.Count > 1)
        {
            m_stars = new List<Sprite>();
            // Path points give world x and y; every star takes the main star's z, and
            // GenerateFigure adds depth afterwards.
            m_starMain.transform.position = new Vector3(t_poses[0].x, t_poses[0].y, m_starMain.transform.position.z);
            m_stars.Add(m_starMain);
            if (t_poses.path.Count > 1)
            {
                for (int i = 1; i < t_poses.path.Count; i++)
                {

                    m_stars.Add(m_starMain.Clone());
                    m_stars[m_stars.Count - 1].transform.position = new Vector3(t_poses[i].x, t_poses[i].y, m_starMain.transform.position.z);

                }
            }
        }
        // Stars are set to ignore the mouse; presses are tested only against the sphere's mesh.
        foreach(Sprite it in m_stars)
        {
            it.ignoreMouse = true;
        }
    }


    /// <summary>
    /// Returns one frame's easing step from current toward target. A target beyond ±720 loses its
    /// whole turns, so 900 becomes 900 - 2 * 360 = 180. The difference is then wrapped
    /// into ±180 so the turn takes the short way. Going from 350 to 10 gives -340, which wraps to
    /// +20, and the step is 2.
    /// </summary>
    private Vector3 easeDegrees(Vector2 current, Vector2 target)
    {
        Vector3 step; 
        if (target.x > 720.0f)
        {
            int turns = (int)(target.x / 360.0f);
            target.x = target.x - turns * 360.0f;
        }

        if ((target.y > 720.0f))
        {
            int turns = (int)(target.y / 360.0f);
            target.y = target.y - turns * 360.0f;

        }

        // Negative targets mirror this: -900 becomes -(900 - 2 * 360) = -180.
        if (target.x < -720.0f)
        {
            int turns = (int)(Mathf.Abs(target.x) / 360.0f);
            target.x = -(Mathf.Abs(target.x) - turns * 360.0f);
        }

        if (target.y < -720.0f)
        {
            int turns = (int)(Mathf.Abs(target.y) / 360.0f); 
            target.y = -(Mathf.Abs(target.y) - turns * 360.0f);
        }
        var delta = target - current;
        if (delta.x > 180.0f)
        {
            delta -= new Vector2(360.0f, 0.0f);

        }
        else if (delta.x < -180.0f)
        {

            delta += new Vector2(360.0f, 0.0f);
        }

        if (delta.y > 180.0f)
        {
            delta -= new Vector2(0.0f, 360.0f);

        }
        else if (delta.y < -180.0f)
        {
            delta += new Vector2(0.0f, 360.0f);
        }

            step = delta * 0.1f;

        return new Vector3(step.x,step.y,0.0f);
    }

        

    /// <summary>
    /// Shows every star and fades the line and stars from their current opacity to 0.8 over half a
    /// second.
    /// </summary>
    private void ActivateStars()
    {
        if (stars != null)
        {
            foreach (Sprite star in stars)
            {
                star.Show();
            }
        }
        RunAction(Actions.FloatAction.Create("starsOpacity", this, 0.5f, starsOpacity, 0.8f));
    }

    private void GenerateFigure(MG_Tools.PathVector3 t_Dots)
    {
        // Scale and rotation are reset before the stars are placed, so the world positions taken
        // from the path line up with the sphere's own axes; this also undoes the 1.2 scale-up from
        // OnFigureDone.
        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        m_win = false;
        m_isDrag = false;
        ReadyToRotate = false;
        m_prevAngl = Vector3.zero;
        transform.eulerAngles = Vector3.zero;

        GenerateStras(t_Dots);

        foreach (Sprite star in m_stars)
        {

            // Each star gets a random depth of up to a third of the radius either way, on top of
            // the path's x and y.
            star.transform.localPosition = new Vector3(star.transform.localPosition.x, star.transform.localPosition.y, star.transform.localPosition.z + Randomizer.Float(-(m_radius / 3.0f), (m_radius / 3.0f)));

        }

        if (sprt2.GetComponent<LineRenderer>() == null)
        {
            sprt2.gameObject.AddComponent<LineRenderer>();
        }
        lineRenderer = sprt2.GetComponent<LineRenderer>();
        // A new material is made for each figure, and its alpha starts at 0 so the line stays
        // hidden until ActivateStars fades it in.
        lineRenderer.material = new Material(Shader.Find("vexillum/Sprites/Normal"));
        lineRenderer.SetColors(Color.red, Color.red);
lineRenderer.SetWidth(4.0f, 4.0f);
        lineRenderer.SetVertexCount(m_stars.Count);

        Color color = lineRenderer.sharedMaterial.color;
        color.a = 0.0f;
        lineRenderer.sharedMaterial.color = color;

        // Start angles are x 150 to 270 and y 46 to 134; that y range lies outside every indicator
        // window and both snap windows, so a new figure does not start lit or solved.
        m_earlyContainerAngle = new Vector3(Randomizer.Float(150.0f, 270.0f), Randomizer.Float(46.0f, 134.0f), 0.0f);

        transform.rotation = Quaternion.Euler(m_earlyContainerAngle);
        // All four rotation fields take the start angle, so no easing step is pending and the next
        // drag begins from it.
        m_startContainerRotation = m_earlyContainerAngle;
        m_containerTargetRotation = m_earlyContainerAngle;
        m_containerRotation = m_earlyContainerAngle;

        foreach (Sprite star in m_stars)
        {
            star.transform.eulerAngles = Vector3.zero;
            star.opacity = 0.0f;
        }


        ReadyToRotate = true;

        // DoUpdate activates stars only once, so later figures are shown here.
        if (m_gameActivated)
        {
            ActivateStars();
        }


        ScipIndicator();
        // Cleared last so DoUpdate's solve check waits for the finished figure.
        m_isBuild = false;
    }

    /// <summary>
    /// Lights indicators 0 to 3 as x nears 0 (within 90, 60, 30 and 15 degrees) and y nears 0 or
    /// 180 (within 45, 35, 25 and 15); the last also needs z not exactly 180. With x = 20 and y =
    /// 170, indicators 0 to 2 light but 3 does not, since 20 is not under 15.
    /// </summary>
    void CheckIndicator()
    {
        var obj = this.gameObject;
        
        if (obj.transform.localEulerAngles.x < 90.0f || obj.transform.localEulerAngles.x > 270.0f)
        {
            if (obj.transform.localEulerAngles.y < 45.0f || obj.transform.localEulerAngles.y > 315.0f || (obj.transform.localEulerAngles.y > 135.0f && obj.transform.localEulerAngles.y < 225.0f))
            {
                m_indicator[0].Show();
            }
            else
            {
                m_indicator[0].Hide();
            }
        }
        else
        {
            m_indicator[0].Hide();
        }
               
        if (obj.transform.localEulerAngles.x < 60.0f || obj.transform.localEulerAngles.x > 300.0f)
        {
            if (obj.transform.localEulerAngles.y < 35.0f || obj.transform.localEulerAngles.y > 325.0f || (obj.transform.localEulerAngles.y > 145.0f && obj.transform.localEulerAngles.y < 215.0f))
            {
                m_indicator[1].Show();
            }
            else
            {
                m_indicator[1].Hide();
            }
        }
        else
        {
            m_indicator[1].Hide();
        }

        if (obj.transform.localEulerAngles.x < 30.0f || obj.transform.localEulerAngles.x > 330.0f)
        {
            if (obj.transform.localEulerAngles.y < 25.0f || obj.transform.localEulerAngles.y > 335.0f || (obj.transform.localEulerAngles.y > 155.0f && obj.transform.localEulerAngles.y < 205.0f))
            {
                m_indicator[2].Show();
            }
            else
            {
                m_indicator[2].Hide();
            }
        }
        else
        {
            m_indicator[2].Hide();
        }

        if (obj.transform.localEulerAngles.x < 15.0f || obj.transform.localEulerAngles.x > 345.0f)
        {
            if (obj.transform.localEulerAngles.y < 15.0f || obj.transform.localEulerAngles.y > 345.0f || (obj.transform.localEulerAngles.y > 165.0f && obj.transform.localEulerAngles.y < 195.0f))
            {
                if (obj.transform.localEulerAngles.z != 180.0f)
                {
                    m_indicator[3].Show();
                }
                else
                {
                    m_indicator[3].Hide();
                }
            }
            else
            {
                m_indicator[3].Hide();
            }
        }
        else
        {
            m_indicator[3].Hide();
        }
    }
    /// <summary>
    /// Tests the sphere's local angles against the same windows as indicator 3; on a hit it shows
    /// indicators 3 and 4, starts a half-second tween to the solved angle and returns true.
    /// </summary>
    private bool AutoCorrect(GameObject obj)
    {
        if (isRunAction)
            return true;


        if ((obj.transform.localEulerAngles.x < 15.0f || obj.transform.localEulerAngles.x > 345.0f) && obj.transform.localEulerAngles.z != 180.0f)
        {
            if (obj.transform.localEulerAngles.y < 15.0f || obj.transform.localEulerAngles.y > 345.0f)
            {
                    isRunAction = true;
                    Vector3 startRotation = obj.transform.localEulerAngles;
                    // Aiming at 360 for angles above 180 keeps the tween short: x = 350 moves 10
                    // degrees up to 360 instead of 350 degrees down to 0.
                    int xOffset = startRotation.x > 180 ? 360 : 0;
                    int yOffset = startRotation.y > 180 ? 360 : 0;
                
                    m_indicator[3].Show();
                    m_indicator[4].Show();

                    {
                    
                    RunAction(Actions.Vector3Action.Create("localEulerAngles", obj.transform, 0.5f, startRotation, new Vector3(xOffset, yOffset, 0.0f)));
                    Debug.Log("ToZerro !!!!" + startRotation + " X = " + xOffset);
                }
                return true; 
            }
            else if (obj.transform.localEulerAngles.y > 165.0f && obj.transform.localEulerAngles.y < 195.0f)
            {
                    // In the y-near-180 case the tween ends at y = 180, keeping x at the nearer of
                    // 0 or 360.
                    isRunAction = true;

                    Vector3 startRotation = obj.transform.localEulerAngles;
                    int xOffset = startRotation.x > 180 ? 360 : 0;
                    m_indicator[3].Show();
                    m_indicator[4].Show();
                    Debug.Log("to180 !!!!");
                    {
                    RunAction(Actions.Vector3Action.Create("localEulerAngles", obj.transform, 0.5f, startRotation, new Vector3(xOffset, 180.0f, 0.0f)));

                }

				return true;


            }
        }
        return false;
    }
    /// <summary>
    /// Hides every indicator, including entry 4, which only AutoCorrect shows.
    /// </summary>
    private void ScipIndicator()
    {
        foreach(JournalPicture indicator in m_indicator)
        {
            indicator.Hide();
        }
    }
}
