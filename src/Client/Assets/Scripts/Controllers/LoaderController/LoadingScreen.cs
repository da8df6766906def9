/*
 * Persistent loading overlay that loads a scene asynchronously behind a progress bar. Initialize
 * must be called once: it keeps the object across scene changes, registers it as
 * ScenesController.LoadingScreen and subscribes to sceneLoaded. Load starts a load with activation
 * held back; Update fills the bar and, once the animation time has run out and the load has
 * reached 0.9, schedules Activate, which lets the scene switch; OnSceneLoaded then hides the
 * overlay.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
    #region Variables

    private AsyncOperation asyncLoading;

    [SerializeField]
    private float animationTime = 2.5f;

    [SerializeField]
    private float destroyTime = 0.25f;

    [SerializeField]
    private bool loading;

    [SerializeField]
    private Image progressImage;

    #endregion

    #region Properties

    public AsyncOperation AsyncLoading { get { return asyncLoading; } set { asyncLoading = value; } }

    public float AnimationTime { get { return animationTime; } set { animationTime = value; } }

    public float DestroyTime { get { return destroyTime; } set { destroyTime = value; } }

    public bool Loading { get { return loading; } set { loading = value; } }

    public Image ProgressImage { get { return progressImage; } set { progressImage = value; } }

    #endregion

    #region Methods

    public void Initialize()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;

        ScenesController.LoadingScreen = this;
        
        DontDestroyOnLoad(this.gameObject);

        LoaderController.Instance.LoadingScreenReady = true;
    }

    private void Update()
    {
        // fillAmount is capped at 1, so the bar is full after one second while the remaining
        // animation time keeps the overlay up.
        if (this.AnimationTime > 0)
        {
            this.ProgressImage.fillAmount += Time.deltaTime;

            this.AnimationTime -= Time.deltaTime;
        }

        else
        {
            // With activation held back, Unity's load progress stops at 0.9, so this threshold
            // means the scene is ready to switch.
            if(this.AsyncLoading.progress >= 0.9f && this.Loading)
            {
                this.Invoke("Activate", this.DestroyTime);
            }
        }
    }

    public void Load(string value = null)
    {
        // A call while a load is running is ignored.
        if (!this.Loading)
        {
            this.Loading = true;

            this.ProgressImage.fillAmount = 0;

            this.gameObject.SetActive(true);
            
            this.AsyncLoading = SceneManager.LoadSceneAsync(value, LoadSceneMode.Single);

            this.AsyncLoading.allowSceneActivation = false;

            ScenesController.LastActiveScene = ScenesController.GetActiveSceneName();
        }
    }

    private void Activate()
    {
        // Resets the bar animation to 1.5 seconds for the next load.
        this.AnimationTime = 1.5f;

        this.AsyncLoading.allowSceneActivation = true;

        this.Loading = false;
    }

    /// <summary>
    /// Hides the overlay after any scene load and then frees assets the new scene no longer
    /// references.
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        this.gameObject.SetActive(false);
        
        Resources.UnloadUnusedAssets();
    }
    #endregion
}
