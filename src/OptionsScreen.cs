/*
 * Options menu that edits the current profile's settings live and then either saves them or rolls
 * them back. Start copies the profile's values into the sliders and check boxes, takes a snapshot
 * of them, and only then wires the change handlers, so each later change is written to the profile
 * and applied at once. OK saves the profile, while Cancel or Escape restores the snapshot and
 * calls Apply. Both paths end in Close, which pops the screen and disables every control. DoUpdate
 * keeps the full-screen box in step with the real window mode.
 */
using UnityEngine;


public class OptionsScreen : Screen
{
    #region inspector
    [SerializeField] private ColorPlane m_fade;
    [SerializeField] private Button m_buttonOK;
    [SerializeField] private Button m_buttonCancel;
    [SerializeField] private Button m_buttonMode;
    [SerializeField] private LinearSlider m_sliderMusicVolume;
    [SerializeField] private LinearSlider m_sliderSoundVolume;
    [SerializeField] private CheckBox m_fullScreenCheckBox;
    [SerializeField] private CheckBox m_customCursorCheckBox;
    [SerializeField] private Sprite m_redSmok;
    [SerializeField] private Sprite m_graySmok;
    #endregion

    /// <summary>
    /// Snapshot taken in Start that Cancel writes back. It also holds the inter-noise and voice
    /// volumes, which no control here edits, so they are restored as well.
    /// </summary>
    struct OptionValues
    {
        public float   music;
        public float   sound;
        public float   interNoise;
        public float   voice;
        public bool    fullScreen;
        public bool    customCursor;
    }

    /// <summary>
    /// Full-screen state seen on the last frame, which DoUpdate compares against to notice mode
    /// changes made outside this screen.
    /// </summary>
    private bool          m_prevFullscreenState    = false;
    private OptionValues  m_optionValues = default(OptionValues);
    private AudioItem     m_sliderSound;

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();

        PlayAnimationRandom(m_redSmok);
        PlayAnimationRandom(m_graySmok);

        // The profile flag is overwritten with the real window state before the snapshot below, so
        // Cancel restores what the window actually was rather than a stale saved value.
        Profiles.current.options.fullScreen = UnityEngine.Screen.fullScreen;
        m_prevFullscreenState = UnityEngine.Screen.fullScreen;

        m_sliderMusicVolume.Value = Profiles.current.options.musicVolume;
        m_sliderSoundVolume.Value = Profiles.current.options.soundVolume;
        m_fullScreenCheckBox.Value = Profiles.current.options.fullScreen;
        m_customCursorCheckBox.Value = Profiles.current.options.customCursor;

        m_buttonOK.onMouseClick += OnBtnOk;
        m_buttonCancel.onMouseClick += OnBtnCancel;
        m_buttonMode.onMouseClick += OnBtnMode;

        m_optionValues.music = m_sliderMusicVolume.Value;
        m_optionValues.sound = m_sliderSoundVolume.Value;
        m_optionValues.interNoise = Profiles.current.options.interNoiseVolume;
        m_optionValues.voice = Profiles.current.options.voiceVolume;
        m_optionValues.fullScreen = m_fullScreenCheckBox.Value;
        m_optionValues.customCursor = m_customCursorCheckBox.Value;

        // One feedback sound is shared by both sliders; each slider change sets its volume to the
        // new slider value and resumes it.
        m_sliderSound = AudioItem.Create("sounds/common/options_slider", gameObject, () => 1f);

        // Handlers are added after the controls received their initial values, so those
        // assignments can never reach them.
        m_sliderMusicVolume.onChange += (LinearSlider sender) =>
        {
            Profiles.current.options.musicVolume = sender.Value;
            AudioSystem.MusicVolume = sender.Value;

            m_sliderSound.volume = sender.Value;
            m_sliderSound.Continue();
        };

        m_sliderSoundVolume.onChange += (LinearSlider sender) =>
        {
            Profiles.current.options.soundVolume = sender.Value;
            AudioSystem.SoundVolume = sender.Value;

            m_sliderSound.volume = sender.Value;
            m_sliderSound.Continue();
        };

        m_fullScreenCheckBox.onChange += (CheckBox sender) =>
        {
            Profiles.current.options.fullScreen = sender.Value;
            App.SetFullscreen(sender.Value);
        };

        m_customCursorCheckBox.onChange += (CheckBox sender) =>
        {
            Profiles.current.options.customCursor = sender.Value;
            App.useSystemCursor = !sender.Value;
        };
    }

    private void PlayAnimationRandom(Sprite sprite)
    {
        // Waits a random 2 to 4 seconds, shows and plays the sprite once, hides it and schedules
        // itself again, so each smoke sprite keeps looping at irregular intervals.
        this.AddTimer(Randomizer.Float(2f, 4f), callback => {
                sprite.Show();
                sprite.PlayAnimation(ChangeType.StartToEnd).onFinish = () => {
                    sprite.Hide();
                    PlayAnimationRandom(sprite);
                };
            });
    }

    public override void DoUpdate(float timeDelta)
    {
        base.DoUpdate(timeDelta);

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            this.OnBtnCancel(null);
        }

        // Polling catches full-screen toggles made without the check box, and the box and profile
        // follow them. The stored state is updated every frame, so each change is handled only
        // once.
        bool isFullscreen = UnityEngine.Screen.fullScreen;
        if (m_prevFullscreenState != isFullscreen)
        {
            Profiles.current.options.fullScreen = isFullscreen;
            m_fullScreenCheckBox.Value = isFullscreen;
        }
        m_prevFullscreenState = isFullscreen;
    }

    private void PLaySliderSound(ref float p)
    {

    }

    private void CreateText(string idText, float x, float y)
    {
        TextMesh textMesh = TextMeshExtensions.CreateTextMesh(Localization.GetString(idText), "himalaya", 10f, false, 0f, string.Empty);
        textMesh.name = "Text_" + idText;
        textMesh.transform.parent = transform;
        textMesh.transform.localPosition = new Vector3(x, y, -200f);
        textMesh.GetComponent<Renderer>().sharedMaterial.color = new Color(0.5f, 0.76f, 0.67f, 1.0f);
    }

    private void Close(MouseResponder close)
    {
        // ignoreMouse on the fade doubles as a closed flag, so any OK, Cancel or Escape press
        // after the first does nothing.
        if (m_fade.ignoreMouse)
            return;

        if (m_screenStack != null) m_screenStack.Pop(this);

        m_fade.ignoreMouse = true;

        m_buttonOK.Disable();
        m_buttonCancel.Disable();
        m_sliderMusicVolume.Disable();
        m_sliderSoundVolume.Disable();
        m_fullScreenCheckBox.Disable();
        m_customCursorCheckBox.Disable();
    }

    private void OnBtnOk(MouseResponder responder)
    {
        Profiles.current.Save();
        Close(null);
    }

    private void OnBtnMode(MouseResponder responder)
    {
        RequestDialog<int>.DoShow("mode_select", (RequestDialog<int> a) => {});
    }

    private void OnBtnCancel(MouseResponder responder)
    {
        // Live edits have already changed the profile, so every field is put back from the
        // snapshot and Apply pushes the restored values out again.
        Profiles.current.options.musicVolume = m_optionValues.music;
        Profiles.current.options.soundVolume = m_optionValues.sound;
        Profiles.current.options.interNoiseVolume = m_optionValues.interNoise;
        Profiles.current.options.voiceVolume = m_optionValues.voice;
        Profiles.current.options.fullScreen = m_optionValues.fullScreen;
        Profiles.current.options.customCursor = m_optionValues.customCursor;

        Profiles.current.Apply();

        Close(null);
    }
}
