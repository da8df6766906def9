/*
 * Shows splash screens one after another, each for 3.75 seconds, and lets any key skip to the
 * next. Initialize starts ShowSplashScreens, which may first replace the splash images with
 * numbered picture files from a logo folder next to the data folder or under Resources, then shows
 * the first screen. NextSplash and SetSplash call each other in turn until the last screen has
 * passed; then every screen is hidden, the component disables itself and
 * LoaderController.SplashScreenReady is set.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SplashScreenController : MonoBehaviour
{
    #region Variables

    [SerializeField]
    private List<GameObject> splashScreenObjects;

    [SerializeField]
    private List<Image> splashScreenImages;

    [SerializeField]
    private List<RectTransform> splashScreenTransforms;

    /// <summary>
    /// Number of screens shown; it is replaced by the count of loaded picture files when at least
    /// one is found.
    /// </summary>
    [SerializeField]
    private int splashScreenCount;

    [SerializeField]
    private int currentSplashScreen;

    [SerializeField]
    private bool initialized;
    #endregion

    #region Properties

    public List<GameObject> SplashScreenObjects { get { return splashScreenObjects; } set { splashScreenObjects = value; } }

    public List<Image> SplashScreenImages { get { return splashScreenImages; } set { splashScreenImages = value; } }

    public List<RectTransform> SplashScreenTransforms { get { return splashScreenTransforms; } set { splashScreenTransforms = value; } }

    public int SplashScreenCount { get { return splashScreenCount; } set { splashScreenCount = value; } }

    public int CurrentSplashScreen { get { return currentSplashScreen; } set { currentSplashScreen = value; } }

    public bool Initialized { get { return initialized; } set { initialized = value; } }

    #endregion

    #region Methods

    public void Initialize()
    {
        this.StartCoroutine(ShowSplashScreens());
    }

    private void Update()
    {
        // Initialized is set only after image loading finishes, so key presses before that are
        // ignored; stopping all coroutines cancels the pending 3.75-second wait before advancing.
        if(Input.anyKeyDown && Initialized)
        {
            this.StopAllCoroutines();

            this.StartCoroutine(NextSplash());
        }
    }

    private IEnumerator ShowSplashScreens()
    {
        if(Directory.Exists(Application.dataPath + "/../logo"))
        {
            int count = 0;

            // Files are named 1, 2, 3 and so on, with .png tried before .jpg; a missing number is
            // skipped.
            for (int i = 0; i < SplashScreenImages.Count; i++)
            {
                string pathPng = Application.dataPath + "/../logo/" + (i + 1) + ".png";
                string pathJpg = Application.dataPath + "/../logo/" + (i + 1) + ".jpg";

                string path = File.Exists(pathPng) ? pathPng : File.Exists(pathJpg) ? pathJpg : "";

                if (path != "")
                {
                    using WWW www = new WWW("file:///" + path);
                    yield return www;

                    // count, not i, picks the image, so found files fill the slots in order: with
                    // 1.png and 3.jpg present, slots 0 and 1 are filled and SplashScreenCount
                    // becomes 2.
                    this.SplashScreenImages[count].sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0), 10);
                    this.SplashScreenTransforms[count].sizeDelta = new Vector2(www.texture.width, www.texture.height);

                    count++;
                }
            }

            // With no files found, the serialized SplashScreenCount is kept and the built-in
            // images are shown.
            if(count > 0)
            {
                this.SplashScreenCount = count;
            }
            this.StartCoroutine(SetSplash(this.CurrentSplashScreen));
        }

        else if (Directory.Exists(Application.dataPath + "/Resources/logo/"))
	    {
		    int count = 0;
		
		    for (int i = 0; i < SplashScreenImages.Count; i++)
		    {
			    string pathPng = Application.dataPath + "/Resources/logo/" + (i + 1) + ".png";
			    string pathJpg = Application.dataPath + "/Resources/logo/" + (i + 1) + ".jpg";
			
			    string path = File.Exists(pathPng) ? pathPng : File.Exists(pathJpg) ? pathJpg : "";
			
			    if(path != "")
			    {
			    	using WWW www = new WWW("file:///" + path);
			        yield return www;
			        
        			this.SplashScreenImages[count].sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0), 10);
			        this.SplashScreenTransforms[count].sizeDelta = new Vector2(www.texture.width, www.texture.height);
			        
			        count++;
			    }
		    }
		    
		    if(count > 0)
		    {
		    	this.SplashScreenCount = count;
		    }
		    this.StartCoroutine(SetSplash(this.CurrentSplashScreen));
	    }

        else
	    {
		    this.StartCoroutine(SetSplash(this.CurrentSplashScreen));
	    }

        // Set only after every file has been loaded.
        this.Initialized = true;
    }
    
    private IEnumerator NextSplash()
    {
        this.CurrentSplashScreen++;

        // Past the last screen, all screens are hidden, the component is disabled so Update stops
        // handling keys, and the loader is told the splash phase is done.
        if(this.CurrentSplashScreen < this.SplashScreenCount)
        {
            this.StartCoroutine(SetSplash(this.CurrentSplashScreen));
            yield return null;
        }

        else
        {
            for (int i = 0; i < this.SplashScreenCount; i++)
            {
                this.SplashScreenObjects[i].SetActive(false);
            }

            this.enabled = false;

            LoaderController.Instance.SplashScreenReady = true;
        }
    }

    private IEnumerator SetSplash(int value)
    {
        // Hides every screen before showing the requested one, so only one screen is visible at a
        // time.
        for (int i = 0; i < this.SplashScreenCount; i++)
        {
            this.SplashScreenObjects[i].SetActive(false);
        }

        this.SplashScreenObjects[value].SetActive(true);

        yield return new WaitForSeconds(3.75f);

        this.StartCoroutine(NextSplash());
    }

	#endregion
}
