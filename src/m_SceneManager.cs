/*
 * Loads scenes asynchronously behind a fading loader canvas while back navigation is blocked.
 * LoadScene starts FadingLoadScene, which fades the loader in, feeds load progress to the loader
 * animator and lets the scene activate once loading reaches 0.9. The sceneLoaded handler then
 * hides the loader.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class m_SceneManager : MonoBehaviour
{
    public static m_SceneManager current;
    [SerializeField] private GameObject CanvasLoader;
    [SerializeField] private CanvasGroup LoaderCavasGroup;
    [SerializeField] private mLoaderAnimator loaderAnimator;
    private AsyncOperation SceneLoadingAsyncOperation;
    private AppStatesManager mAppStatesManager;
    
    private float fadeDuration = 0.2f;
#region Init
    private void Awake()
    {
        current = this;
        // Reads m_AppController.current, so that controller's Awake must have run before this one.
        mAppStatesManager = m_AppController.current.gameObject.GetComponent<AppStatesManager>();
    }

    // Start is called before the first frame update
    void Start()
    {
        CanvasLoader.SetActive(false);
        LoaderCavasGroup.alpha = 0f;
        // OnSceneLoaded fires for every scene Unity loads, not only those started here.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
    }

    // Update is called once per frame
    void Update()
    {
    }
#endregion

    public void LoadScene(string sceneToLoad)
    {
        StartCoroutine(FadingLoadScene(sceneToLoad));
    }

    private System.Collections.IEnumerator FadingLoadScene(string sceneToLoad)
    {
        mAppStatesManager.cannotGoToBackState = true;
        LoaderIN();

        // Waiting the fade duration lets the loader reach full opacity before loading starts.
        yield return new WaitForSeconds(fadeDuration);
        SceneLoadingAsyncOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneToLoad);
        // While activation is held back, Unity stops reported progress at 0.9, which is why the
        // loop ends there.
        SceneLoadingAsyncOperation.allowSceneActivation = false;
        while (SceneLoadingAsyncOperation.progress < 0.9f)
        {
            loaderAnimator.progressValue = SceneLoadingAsyncOperation.progress;
            yield return new WaitForSeconds(0.01f);
        }

        // Progress shows 0 to 0.9 during the loop, then is set to 1 and given one end-of-frame
        // wait so the full bar renders before the switch.
        loaderAnimator.progressValue = 1f;
        yield return new WaitForEndOfFrame();
        
        SceneLoadingAsyncOperation.allowSceneActivation = true;
        // Back navigation is re-enabled as soon as activation is allowed, not when the new scene
        // finishes activating.
        mAppStatesManager.cannotGoToBackState = false;
    }

    private void LoaderIN()
    {
        CanvasLoader.SetActive(true);
        LoaderCavasGroup.alpha = 0f;
        DOTween.To(()=> LoaderCavasGroup.alpha,
             x => LoaderCavasGroup.alpha = x, 1, fadeDuration);
    }
    
    private void LoaderOUT()
    {
        LoaderCavasGroup.alpha = 1f;
        DOTween.To(() => LoaderCavasGroup.alpha,
             x => LoaderCavasGroup.alpha = x, 0, fadeDuration).OnComplete(FadeComplete);
    }
    
    private void OnSceneLoaded(Scene loadedScene, LoadSceneMode mode)
    {
        FadeComplete();
    }

    private void FadeComplete()
    {
        // Hides the loader at once, with no fade.
        CanvasLoader.SetActive(false);
        LoaderCavasGroup.alpha = 0f;
    }

}
