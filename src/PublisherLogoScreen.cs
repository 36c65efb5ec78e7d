using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;


#if UNITY_EDITOR
using UnityEditor;
#endif

public class PublisherLogoScreen : LogoScreen
{
    private Queue<Texture> m_logoTextures = new Queue<Texture>();

    public override void Start()
    {
        base.Start();
        PrepareLogoInfo();
        Finish();
    }

    #region Protected Methods

    protected override void Finish(MouseResponder mrsp = null)
    {
        if (m_finishing)
        {
            return;
        }
        if (m_logoTextures.Count > 0)
        {
            m_logo.texture = m_logoTextures.Dequeue();
            if (m_endTimer == null)
            {
                InitTimer();
            }
            else
            {
                m_endTimer.timeToFire = m_duration;
            }
        }
        else
        {
            base.Finish(mrsp);
        }
    }

    #endregion

    private void PrepareLogoInfo()
    {
        if (App.PUBLISHER == App.Publisher.TeldeNor)
        {
            m_logoTextures.Enqueue(Resources.Load("logo/teldenor") as Texture2D);
        }
        else
        {
            string folder = (Application.isEditor) ? Path.Combine(Directory.GetCurrentDirectory(), "build" + (App.COLLECTORS_EDITION ? "_CE" : string.Empty)) : (Application.dataPath + "/..");
            string path = folder + "/splash.ini";
            if (File.Exists(path))
            {
                StringTable st = new StringTable();
                try
                {
                    st.Load(path);
                }
                catch (System.Exception e)
                {
                    Debug.LogError("error parsing splash.ini");
                    Debug.LogError(e);
                }
                foreach(var key in st.keys)
                {
                    if (key.IndexOf("logo") == 0)
                    {
                        var image = st[key];
                        string fullPath = Path.Combine(folder, image);
                        if (File.Exists(fullPath))
                        {
                            var tex = new Texture2D(App.ScreenWidth, App.ScreenHeight);
                            var fs = File.Open(fullPath, FileMode.Open);
                            var br = new BinaryReader(fs);
                            tex.LoadImage(br.ReadBytes((int)fs.Length));
                            m_logoTextures.Enqueue(tex);
                            br.Close();
                            fs.Close();
                        }
                    }
                }
            }
        }
    }

}
