/*
 * Runs the loading screen: it starts loading the scene at build index 1 asynchronously, holds back
 * its activation, and moves a slider and percentage text up one point per frame. It preloads four
 * atlases, starts GameAnalytics at 20 percent, and starts the SDK and object pools at 60 percent.
 * It lets the scene activate once the display reaches 100.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CommonWorkFlow;
using GameAnalyticsSDK;
 
public class LoadingScene : MonoBehaviour
{
    AsyncOperation asyncOperation;
    float percentage = 0;
    public Slider mySlider;//此Slider参数为进度条
    Text loadingText;
    Text sliderTex;
    public Image Image;
    public Image Logo2;
    public AnimationCurve m_LerpCurve;
    float loadingSpeed = 1f;//读条速度，速度可调整
    public SDKSupervisorDemo _SDk;
    public GameAnalytics _GA;
    void Awake()
    {
        // The slider must have children named "Persent" and "loading" with Text components, or
        // Awake throws.
        sliderTex = mySlider.transform.Find("Persent").GetComponent<Text>();
        loadingText = mySlider.transform.Find("loading").GetComponent<Text>();
    }

    void Start()
    {
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.Chinese)
        {
            loadingText.text = "加载中...";
        }
        else
        {
            loadingText.text = "loading...";
        }

        LoadButton();
    }

    void LoadButton()
    {
        StartCoroutine(StartLoading());
    }
    IEnumerator StartLoading()
    {
        int displayProgress = 0;
        int toProgress = 0;
        AsyncOperation op = SceneManager.LoadSceneAsync(1);
        PPTextureManage.getInstance().LoadAtlasSprite("TexturesOnLoad/MenuUIPacker");
        PPTextureManage.getInstance().LoadAtlasSprite("TexturesOnLoad/HairCutMainPack");
        PPTextureManage.getInstance().LoadAtlasSprite("TexturesOnLoad/peopleHairStyle");
        PPTextureManage.getInstance().LoadAtlasSprite("TexturesOnLoad/MultipleMode");
        // Set before the first yield, so the scene cannot activate until the bar has finished.
        op.allowSceneActivation = false;

        // While activation is held, Unity stops progress at 0.9, so this loop ends there. The
        // inner loop steps the display one point per frame up to the real progress.
        while (op.progress < 0.9f)
        {
            toProgress = (int)(op.progress * 100);
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                SetLoadingPercentage(displayProgress);
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }
        // After 90, the display climbs the last points to 100 before activation is allowed.
        toProgress = 100;
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            SetLoadingPercentage(displayProgress);
            yield return new WaitForEndOfFrame();
        }
        op.allowSceneActivation = true;
    }

    public void InitPool()
    {
        GameObject streetPeopleInstance = Resources.Load("Prefabs/StreetPeople") as GameObject;
        GameObject CarInstance = Resources.Load("Prefabs/Car") as GameObject;
        GameObject ClientInstance = Resources.Load("Prefabs/Client_01") as GameObject;
        //路人池
        for (int i = 0; i <= GameDataUtils.MaxUnlockMapId; i++)
        {
            PoolManager._ins.CreateNewTypePool("StreetPeopleBase" + i, streetPeopleInstance, 10, Vector3.left * 5000);
            PoolManager._ins.CreateNewTypePool("StreetCar" + i, CarInstance, 2, Vector3.left * 5000);
            PoolManager._ins.CreateNewTypePool("Customer" + i, ClientInstance, 16, Vector3.left * 5000);
        }
    }


    /// <summary>
    /// displayProgress only takes whole values stepped by 1, so the exact checks for 20 and 60 each
    /// fire once per load.
    /// </summary>
    void SetLoadingPercentage(float displayProgress)
    {
        mySlider.value = displayProgress * 0.01f;
        sliderTex.text = displayProgress + "%";
        if (displayProgress == 20f)
        {
            _GA.CustomAwake();
        }
        if (displayProgress == 60f)
        {
            _SDk.InitSDKDemoInLoadingScreen();
            InitPool();
        }
    }
}
