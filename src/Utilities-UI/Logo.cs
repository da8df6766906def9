/*
 * Picks the logo sprite for the current language from an inspector list, then may replace it with
 * gameLogo.png read from the localization folder under the data path. The loaded sprite is kept in
 * a static field, so later Logo instances reuse it without reading the file again.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs a language key with its logo sprite for the inspector list.
/// </summary>
[System.Serializable]
public class LogoObject
{
    public string key;
    public Sprite image;
}

public class Logo : MonoBehaviour
{
    private static Sprite currentLogo;
    [SerializeField]
    private List<LogoObject> logos;
    [SerializeField]
    private Image currentImage;


    // Свойства
    public static Sprite CurrentLogo
    {
        get
        {
            return currentLogo;
        }
        set
        {
            currentLogo = value;
        }
    }
    public List<LogoObject> Logos
    {
        get
        {
            return logos;
        }
        set
        {
            logos = value;
        }
    }
    public Image CurrentImage
    {
        get
        {
            return currentImage;
        }
        set
        {
            currentImage = value;
        }
    }

    private void Start()
    {
        // Получаем логотип для данного языка
        for (int i = 0; i < Logos.Count; i++)
        {
            if (Logos[i].key == Game.Language)
            {
                CurrentImage.sprite = Logos[i].image;
            }
        }
        StartCoroutine(LoadLogo());
    }
    private IEnumerator LoadLogo()
    {
        // A cached sprite overrides the choice Start made from the list.
        if (CurrentLogo != null)
        {
            CurrentImage.sprite = CurrentLogo;
        }
        else if (Directory.Exists(Application.dataPath + "/Resources/Localization/" + Game.Language + "/"))
        {
            string path = Application.dataPath + "/Resources/Localization/" + Game.Language + "/gameLogo.png";
            if (File.Exists(path))
            {
                using WWW www = new WWW("file:///" + path);
                yield return www;
                // The sprite covers the whole texture, with its pivot at the bottom-left corner
                // and 10 pixels per unit.
                CurrentLogo = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0), 10);
                CurrentImage.sprite = CurrentLogo;
            }
        }
    }
}
