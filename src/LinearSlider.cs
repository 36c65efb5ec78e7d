/*
 * Maps a value in 0..1 onto a knob sprite that slides horizontally across range units centred on
 * the object's position. The knob is dragged with the mouse through App.TrackMouse, and optional
 * left and right buttons step the value. Every change goes through Value, which clamps it, moves
 * the knob, rescales the optional progress bar and then raises onChange.
 */
using UnityEngine;
using System;

public class LinearSlider : MonoBehaviourEx
{
   
    public Sprite slider;
    public Sprite progressScale;
    /// <summary>
    /// Track length in units: the value 0 sits range/2 left of centre and 1 sits range/2 right of
    /// it.
    /// </summary>
    public float range = 200;

    public Sprite leftButton;
    public Sprite rightButton;

    public Action<LinearSlider> onChange;

    private bool m_isEnabled = true;
    /// <summary>
    /// Starts outside 0..1, so the first Value assignment always counts as a change and places the
    /// knob.
    /// </summary>
    private float m_value = -1f;

    private const float m_offset = 20.0f;
    float m_prevValue;

    public float Value
    {
        get
        {
            return m_value;
        }

        set
        {
            float newValue = Mathf.Clamp01(value);
            if (m_value != newValue)
            {
                m_value = newValue;
                UpdateKnobPosition();
                RecalcProgressScale();

                if (onChange != null)
                    onChange(this);
            }
        }
    }

    public void Start()
    {
        if (leftButton != null && rightButton != null)
        {
            leftButton.onMouseClick += (click) =>
                {
                    // The setter clamps each step, so a click at either end changes nothing and
                    // raises no onChange.
                    Value -= 0.1f;
                };
            rightButton.onMouseClick += (click) =>
                {
                    Value += 0.1f;
                };
        }

        slider.onMouseDown += (responder) =>
        {
            // Disable blocks only dragging; the step buttons keep working.
            if (!m_isEnabled) return;
            App.OverrideCursor(Cursor.Type.Hand);
            App.TrackMouse(UpdateTracking, FinishTracking);
        };
    }

    void UpdateTracking(Vector2 mousePosition)
    {
        // Example with range 200 and the slider at x 100: a mouse at x 150 gives 50/200 + 0.5 =
        // 0.75, and UpdateKnobPosition then puts the knob at (0.75 - 0.5) * 200 = 50.
        Value = Mathf.Clamp01((mousePosition.x - transform.position.x) / range + 0.5f);
    }

    void FinishTracking(Vector2 mousePosition)
    {
        App.OverrideCursor(null);
    }

    protected virtual void UpdateKnobPosition()
    {
        slider.x = (m_value - 0.5f) * range;
    }

    protected virtual void RecalcProgressScale()
    {
        if (progressScale == null) return;
        float scale = range / (progressScale.width) * Value;
        progressScale.transform.localScale = new Vector3(scale, 1f, 1f);

        var pos = progressScale.transform.localPosition;

        progressScale.transform.localPosition = new Vector3(-progressScale.width - m_offset, pos.y, pos.z);
    }

    public void Enable()
    {
        m_isEnabled = true;
    }
    public void Disable()
    {
        m_isEnabled = false;
    }
}
