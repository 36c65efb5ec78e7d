/*
 * Lists up to six profile names, one label per highlightable text zone, and lets the player
 * create, delete and choose the current profile. Labels and zones share indices: label i sits in
 * zone i, and _selectedIndex names both, with -1 for no selection. Creation goes through the
 * newProfile dialog, deletion through a yes/no dialog followed by moving the remaining labels up,
 * and OK makes the selected name current, saves and closes. When the list is empty at start or
 * after a delete, the new-profile dialog opens with Cancel disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfilesScreen : Screen
{
    public Button m_btnNew = null;
    public Button m_btnOk = null;
    public Button m_btnDelete = null;
    public ColorPlane m_fade = null;
 
    private const int _maxProfiles = 6;
    private List<TextMesh> _lables = new List<TextMesh>();
    private List<Sprite> _textZones = new List<Sprite>();
    private int _selectedIndex = -1;   

    public override void Start()
    {

        base.Start();

        // Zones are collected in the order GetObjects returns them, and that order fixes which
        // zone holds which label.
        foreach (var sprite in this.GetObjects<Sprite>())
        {
            if (sprite.name.Contains("textZone"))
            {
                _textZones.Add(sprite);
                sprite.onMouseClick += (responder) =>
                    {
                        // Only a zone that holds a label can be selected.
                        if (responder.GetObject<TextMesh>() != null)
                            Select(_textZones.IndexOf(responder as Sprite));
                    };
               
            }
        }

        m_btnNew.onMouseClick += (btnNew) =>
        {
            if (_lables.Count < _maxProfiles)
            {
                // With no profiles yet the dialog opens with Cancel disabled, so a name must be
                // given.
                if (_lables.Count == 0)
                {
                    ShowNewProfileScreen(true);
                }
                else
                {
                    ShowNewProfileScreen(false);
                }

            }
            else
            {
                MessageDialog.DoShow("message_dialog", Localization.GetString("profile_many_players"), null);
            }
        };
        m_btnDelete.onMouseClick += (btnDelete) =>
        {
            if (_lables.Count > 0 && _selectedIndex != -1)
            {
                string dialog =  App.isPhone? "yesno_dialog_mobile" : "yesno_dialog";

                RequestDialog<bool>.DoShow(dialog, (d) =>
                {

                    if (d.result)
                    {
                        // Labels after the deleted one then move up one zone each; Select(0) can
                        // still clear the old highlight because the zone list never shrinks.
                        DeleteLabel(_selectedIndex);
                        ResortLables();
                        if (_lables.Count > 0)
                        {
                            Select(0);
                        }
                        else
                        {
                            Unselect();
                            // MainMenuScreen observes this notice and clears its player name.
                            NotificationCenter.Post("LastProfileDelete", this);
                        }
                    }
                    if (_lables.Count == 0)
                    {
                        ShowNewProfileScreen(true);
                    }
                }, Localization.GetString("profile_want_delete"));
            }
        };

        m_btnOk.onMouseClick += (btnOk) =>
        {
            // With no profiles _selectedIndex is -1: there is nothing to choose, so the screen
            // waits for a new profile.
            if (_selectedIndex == -1)
                return;
            Profiles.SetCurrent(_lables[_selectedIndex].text);
            Profiles.ApplyCurrent();
            NotificationCenter.Post("ProfileChoosed", this);
            Profiles.Save();
            Close();
        };
        foreach (var profileName in Profiles.GetProfileNames())
        {
            AddLabel(profileName);
        }
        // AddLabel selected each label as it was added; this moves the highlight to the current
        // profile if it is listed.
        for (int i = 0; i < _lables.Count; i++)
        {
            if (Profiles.current != null && Profiles.current.name == _lables[i].text)
            {
                Select(i);
            }
        }
        if (_lables.Count == 0)
        {
            ShowNewProfileScreen(true);
        }
       
    }

    TextMesh CreateText(string text, int index, string fontName)
    {
        // index must be a valid zone index; the new label becomes a child of that zone at local
        // depth -1.
        var res = TextMeshExtensions.CreateTextMesh(text,fontName,10f);
        res.transform.parent = _textZones[index].transform;
        res.lineSpacing = 0.7f;
        if (App.isPhone)
        {
            res.transform.localScale = Vector3.one;
        }
        res.transform.localPosition = new Vector3(0, 0, -1);
        res.GetComponent<Renderer>().material.color = new Color32(255, 255, 255, 255);

        return res;
    }
    void AddLabel(string text)
    {
        _lables.Add(CreateText(text, _lables.Count, @"nrkis"));
        // Each new label becomes the selection, and its name is also passed to Profiles.
        Select(_lables.Count - 1);
        Profiles.AddProfile(text, false);

    }

    void DeleteLabel(int index)
    {
        // Removes the profile, destroys its label object and drops it from the list, leaving
        // _selectedIndex for the caller to reset.
        Profiles.Remove(_lables[index].text);
        DestroyImmediate(_lables[index].gameObject);
        _lables.RemoveAt(index);
        // The first remaining label becomes the current profile, whichever one was deleted.
        if (_lables.Count > 0)
        {
            Profiles.SetCurrent(_lables[0].text);
        }
    }

    void Select(int index)
    {
        // Clears the previous highlight with opacity 0 and lights the new zone; index must be a
        // valid zone index.
        if (_selectedIndex != -1)
        {
            _textZones[_selectedIndex].opacity = 0;

        }
        _selectedIndex = index;
        _textZones[index].opacity = 1;
    }

    /// <summary>
    /// Case-insensitive comparison of both names trimmed, so "Bob " clashes with "BOB" and with
    /// "Bob "; the name that is added is not trimmed.
    /// </summary>
    bool IsExistName(string name)
    {

        name = name.Trim();
        foreach (var label in _lables)
        {

            if (name.ToUpper() == label.text.Trim().ToUpper())
            {
                return true;
            }
        }
        return false;
    }

    void ShowNewProfileScreen(bool isDisableCancel)
    {
        RequestDialog<string>.DoShow(@"newProfile", (dialog) =>
        {
            // An empty result means the dialog was cancelled, so nothing is added.
            if (dialog.result != string.Empty)
            {
                if (IsExistName(dialog.result))
                {
                    MessageDialog.DoShow("message_dialog", Localization.GetString("profile_name_taken"), null);
                }
                else
                {
                    AddLabel(dialog.result);
                }
            }
        }, null, isDisableCancel);
    }

    void Unselect()
    {
        if (_selectedIndex != -1)
        {
            _textZones[_selectedIndex].opacity = 0;
            _selectedIndex = -1;
        }
    }

    void ResortLables()
    {
        for (int i = 0; i < _textZones.Count; i++)
        {
            // Zones past the last label are left as they are.
            if (_lables.Count <= i)
                break;
            _lables[i].transform.parent = _textZones[i].transform;
            _lables[i].transform.localPosition = new Vector3(0, 0, -1);

        }
    }


    public override void OnResignTop()
    {
        FadeOut();
        base.OnResignTop();
    }

    public override void OnBecameTop()
    {
        FadeIn();
        base.OnBecameTop();
    }

    private void Close()
    {
        // m_fade.ignoreMouse doubles as a closed flag: once it is set below, repeated Close calls
        // return early.
        if (m_fade != null && m_fade.ignoreMouse)
            return;


        if (m_screenStack != null)
            m_screenStack.Pop(this);

        if (m_fade != null)
            m_fade.ignoreMouse = true;
        m_btnDelete.Disable();
        m_btnNew.Disable();
        m_btnOk.Disable();
    }


}
