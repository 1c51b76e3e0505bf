/*
 * Acts as the main scene's central controller, reached through the static _instance. Awake
 * registers the instance, tunes frame and input settings, hands the preloaded UI views to
 * WindowSwitch, builds the map and main table UI, and loads the emoji and barber hairstyle
 * sprites. Each Update drives LogicScheduler with a growing frame index, and LateUpdate counts
 * seconds of play that time the rating prompt. On pause it saves the exit time and data and sends
 * analytics buckets; on start and on regaining focus it measures the offline span from that saved
 * time. Panel openers, animation and time-format helpers, count-up label tweens and the
 * per-haircut price round it out.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.iOS;
using DG.Tweening;
using GameAnalyticsSDK;
using UnityEngine.Purchasing;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Assigned first thing in Awake, so it is null before then, and the instance that ran Awake
    /// last is the one kept.
    /// </summary>
    public static GameController _instance;

    #region 变量
    //服务器当前时间
    private DateTime m_nowdatetime;
    //协调器
    public LogicScheduler mLogicScheduler = new LogicScheduler();

    [Header("Editor Test")] public bool EditorTest = false;//Test 开关
    //内购组件
    [HideInInspector] public Purchaser m_Purchaser;
    //随机emoji表情集合
    [HideInInspector] public List<Sprite> RandomEmojiSpriteList;
    //理发样式集合
    [HideInInspector] public Dictionary<string, Sprite> BarberHairStyleDic;
    /// <summary>
    /// Passed to the scheduler before being incremented, so the first Update hands it 0.
    /// </summary>
    private int mLogicLoopIndex = 0;
    //面板管理
    [HideInInspector] public PanelManager m_Pm;
    //当前界面
    [HideInInspector] public BaseView currentView;


    [HideInInspector] public AudioSource m_AudioSource;
    public MapRoot m_MapRoot;
    [HideInInspector] public WebRequestMonitor _webRequestMonitor;
    private CommonFlowEventMonitor _eventMonitor;
    private long speedDuration;
    private long doubleDuration;
    #region 变量已经实例化初始化
    #endregion

    #endregion

    #region 属性
    public DateTime m_NowDateTime
    {
        get { return m_nowdatetime; }
    }
    /// <summary>
    /// 返回当前时间片
    /// </summary>
    public int logicLoopIndex
    {
        get { return mLogicLoopIndex; }
    }
    #endregion

    #region MonoBehaviour 系统函数
    /// <summary>
    /// _instance is set before InitGameCtrl so that code run during map and panel setup can already
    /// reach this controller. vSyncCount must be 0 for Unity to honour targetFrameRate, and
    /// LateUpdate relies on that rate, since it counts one second for every TimeHelper.GameIndex
    /// frames.
    /// </summary>
    private void Awake()
    {
        _instance = this;
        m_Purchaser = GetComponent<Purchaser>();
        m_AudioSource = GetComponent<AudioSource>();
        _webRequestMonitor = GetComponent<WebRequestMonitor>();
        Application.targetFrameRate = TimeHelper.GameIndex;
        QualitySettings.vSyncCount = 0;
        Input.multiTouchEnabled = false;

        InitGameCtrl();

        //emoji
        RandomEmojiSpriteList = new List<Sprite>();
        // Index 0 holds "aixin" and the loop adds emoji1 to emoji5, so the list has six sprites.
        RandomEmojiSpriteList.Add(PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.HairCutMainPack), "aixin"));
        for (int i = 0; i < 5; i++)
        {
            RandomEmojiSpriteList.Add(PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.HairCutMainPack), "emoji" + (i + 1)));
        }

        //理发样式
        BarberHairStyleDic = new Dictionary<string, Sprite>();
        // Each unlockable map gets four styles. The sprite name is the running number a*4+i+1, and
        // the key joins the two indices, so a=1, i=2 stores sprite "7" under "BarberHairStyle12".
        for (int a = 0; a < GameDataUtils.MapUnLockInfoList.Count; ++a)
        {
            for (int i = 0; i < 4; i++)
            {
                string BarbinerStyleName = ((a * 4) + (i + 1)) + "";
                Sprite BarbinerStyle = PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.HairCutMainPack), BarbinerStyleName);
                BarberHairStyleDic.Add("BarberHairStyle" + a + i, BarbinerStyle);
            }
        }
    }

    /// <summary>
    /// Collects every BaseView under the child "UICanvasPerLoadPool", including inactive ones,
    /// keyed by GameObject name. When names repeat, the first view found is kept. If that child is
    /// missing, Find returns null and GetComponentsInChildren throws.
    /// </summary>
    private void InitUIPerPool()
    {
        Transform perloadTr = transform.Find("UICanvasPerLoadPool");
        Dictionary<string, BaseView> uiPerfabPool = new Dictionary<string, BaseView>();
        BaseView[] basevewArray = perloadTr.GetComponentsInChildren<BaseView>(true);
        for (int i = 0; i < basevewArray.Length; ++i)
        {
            if (!uiPerfabPool.ContainsKey(basevewArray[i].name))
            {
                uiPerfabPool.Add(basevewArray[i].name, basevewArray[i]);
            }
        }
        WindowSwitch.instance.UIPerfabPool = uiPerfabPool;
    }

    /// <summary>
    /// The panel manager, the view pool and the map root are all set up before the main table panel
    /// is opened, which is the last step.
    /// </summary>
    private void InitGameCtrl()
    {
        m_Pm = PanelManager.instance;
       
        InitUIPerPool();
        _eventMonitor = new CommonFlowEventMonitor();
        
        m_MapRoot.initMapRoot();
        OpenMainTableUI();
    }
    int countAddSpeedTime;
    public int CountAddSpeedTimeNum
    {
        get { return countAddSpeedTime;}
        set { countAddSpeedTime = value;}
    }

    //玩家点击加速时间次数统计
    public void CountAddSpeedTime()
    {
        // Puts the speed-up click count into buckets: 0 or below gives 0, 1–5 gives 1, 6–10 gives
        // 2, 11–30 gives 3, 31–60 gives 4, above 60 gives 5. For example, 25 clicks send
        // "WhenKill_click_Num:3".
        int values = 0;
        if(countAddSpeedTime == 0){
            values = 0;
        }
        if (countAddSpeedTime >= 1 && countAddSpeedTime <=5)
        {
            values = 1;
        }
        if (countAddSpeedTime >= 6 && countAddSpeedTime <= 10)
        {
            values = 2;
        }
        if (countAddSpeedTime >= 11 && countAddSpeedTime <= 30)
        {
            values = 3;
        }
        if (countAddSpeedTime >= 31 && countAddSpeedTime <= 60)
        {
            values = 4;
        }
        if (countAddSpeedTime > 60)
        {
            values = 5;
        }

        SDKSupervisorDemo.GADesignEvent_NoKey("WhenKill_click_Num:" + values);


    }

    int _lineLevelUpCountTime;
    public int LineLevelUpCountTime {
        get { return _lineLevelUpCountTime;}
        set {_lineLevelUpCountTime= value;}
    }
    //玩家升级生意线路次数统计
    public void ClicklevelUpTimeCount()
    {
        // Uses the same buckets as CountAddSpeedTime, applied to line upgrades. For example, 7
        // upgrades send "WhenKill__LineLvUp_Num:2".
        int values = 0;
        if (_lineLevelUpCountTime == 0) {
            values = 0;
        }
        if (_lineLevelUpCountTime >= 1 && _lineLevelUpCountTime <=5)
        {
            values = 1;
        }
        if (_lineLevelUpCountTime >= 6 && _lineLevelUpCountTime <= 10)
        {
            values = 2;
        }
        if (_lineLevelUpCountTime >= 11 && _lineLevelUpCountTime <= 30)
        {
            values = 3;
        }
        if (_lineLevelUpCountTime >= 31 && _lineLevelUpCountTime <= 60)
        {
            values = 4;
        }
        if (_lineLevelUpCountTime > 60)
        {
            values = 5;
        }

        SDKSupervisorDemo.GADesignEvent_NoKey("WhenKill__LineLvUp_Num:" + values);

    }

    //玩家提成buff状态统计
    public void IsBuffStage()
    {
        int values = 0;
        bool nowStage = false;

        // Indexing the dictionary throws KeyNotFoundException if no "SpeedUp" entry exists. An
        // open buff reports 1 and a closed one reports 0.
        nowStage = GameDataUtils._AllBuffsList["SpeedUp"].isOpen;
        if (nowStage == false) {
            values = 0;
        }
        if (nowStage == true) {
            values = 1;
        }

        SDKSupervisorDemo.GADesignEvent_NoKey("WhenKill_IsBuff:"  + values);
    }


    int CountClickBookTime;
    public int CountClickBookTimeNum {
        get { return CountClickBookTime; }
        set { CountClickBookTime = value;}
    }
    //用户点击Book次数统计
    public void ClickBookTimeCount()
    {
        // Uses the same buckets as the other counters. Zero or negative counts leave values at 0,
        // and 61 clicks send "WhenKill_book_Num:5".
        int values = 0;
        if (CountClickBookTime == 0)
        {
            CountClickBookTime = 0;
        }
        if (CountClickBookTime >= 1 && CountClickBookTime <= 5)
        {
            values = 1;
        }
        if (CountClickBookTime >= 6 && CountClickBookTime <= 10)
        {
            values = 2;
        }
        if (CountClickBookTime >= 11 && CountClickBookTime <= 30)
        {
            values = 3;
        }
        if (CountClickBookTime >= 31 && CountClickBookTime <= 60)
        {
            values = 4;
        }
        if (CountClickBookTime > 60)
        {
            values = 5;
        }

        SDKSupervisorDemo.GADesignEvent_NoKey("WhenKill_book_Num:" + values);

    }
    /// <summary>
    /// Checks the offline span on launch as well as in OnApplicationFocus.
    /// </summary>
    private void Start()
    {
        CheckGatherShow();
    }

    private void Update()
    {
        OnLocalLoop();
        ++mLogicLoopIndex;
    }

    private void OnLocalLoop()
    {
        mLogicScheduler.OnLoginLoop(mLogicLoopIndex);
    }

    //为UI绑定事件
    public void AddEventTrigger(EventTrigger eventTri ,EventTriggerType eventType, Callback<BaseEventData> myFunction)
    {
        // Each call appends a new entry, so binding the same event twice makes the callback run
        // twice.
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = eventType;
        UnityEngine.Events.UnityAction<BaseEventData> callback = new UnityEngine.Events.UnityAction<BaseEventData>(myFunction);
        entry.callback.AddListener(callback);
        eventTri.triggers.Add(entry);
    }
    /// <summary>
    /// The transform must already carry an EventTrigger. Otherwise GetComponent returns null and
    /// the overload throws when it reaches triggers.
    /// </summary>
    public void AddEventTrigger(Transform insObject,EventTriggerType eventType,Callback<BaseEventData> myFunction)
    {
        EventTrigger eventTri = insObject.GetComponent<EventTrigger>();
        AddEventTrigger(eventTri, eventType, myFunction);
    }

    //播放正向动画
    public void PlayForwardAnimation(Animation animation, string animationName,Callback _callBack = null)
    {
        // A missing Animation still invokes the callback, so callers that chain on it keep going.
        if (animation == null)
        {
            if (_callBack != null)
            {
                _callBack();
            }
            return;
        }
        animation[animationName].speed = 1;
        animation[animationName].time = 0;
        animation.Play(animationName);
        // Unlike PlayBackwardAnimation, the callback runs as soon as playback starts, not when the
        // clip ends.
        if (_callBack!= null)
        {
            _callBack();

        }
    }
    //播放反向动画
    public void PlayBackwardAnimation(Animation animation , string animationName,Callback _callBack = null)
    {
        // A null Animation or an empty clip name skips playback but still runs the callback right
        // away.
        if (animation == null || animationName.Equals(string.Empty))
        {
            if (_callBack != null)
            {
                _callBack();

            }
            return;
        }
        // The clip length is both the start time and the scheduler delay: speed -1 from the end
        // runs the clip back to 0, and the callback is scheduled with that same length as its
        // delay.
        float timeValue = animation[animationName].length;

        animation[animationName].speed = -1;
        animation[animationName].time = timeValue;
        animation.Play(animationName);
        mLogicScheduler.Schedule(() =>
        {
            if (_callBack != null)
            {
                _callBack();
            }
        }, timeValue);
    }

    //停止播放动画
   public void StopAnimation(Animation animation,string animationName)
    {
        // Rewinds the named state to 0 and freezes it at speed 0. Play() without a name then
        // starts the component's default clip.
        if(animation == null || animationName.Equals(string.Empty))
        {
            return;
        }
        animation[animationName].time = 0;
        animation[animationName].speed = 0;
        animation.Play();
    }

    //按钮反馈动效
    public void ButtonFeedback(Transform insObject,bool IsDown)
    {
        // Only a press plays anything, and the object must have an Animation component.
        if (IsDown)
        {
            insObject.GetComponent<Animation>().Play();
        }
    }

    TimeSpan tempTimeSpan;
    /// <summary>
    /// Each part is padded to two digits. TimeSpan.Hours leaves out whole days, so 90000 seconds
    /// gives "01:00:00" here.
    /// </summary>
    public string NumToHMS(int time)
    {
        tempTimeSpan = TimeSpan.FromSeconds(time);
        return string.Format("{0}:{1}:{2}", (tempTimeSpan.Hours < 10 ? "0" + tempTimeSpan.Hours.ToString():tempTimeSpan.Hours.ToString()), (tempTimeSpan.Minutes < 10 ? "0" + tempTimeSpan.Minutes.ToString() : tempTimeSpan.Minutes.ToString()), (tempTimeSpan.Seconds < 10 ? "0" + tempTimeSpan.Seconds.ToString() : tempTimeSpan.Seconds.ToString()));
    }
    /// <summary>
    /// Days are folded into the hours, so 90000 seconds gives "25:00:00". Fractional seconds are
    /// dropped: 3725.7 gives "01:02:05".
    /// </summary>
    public string NumToHMS(float time)
    {
        tempTimeSpan = TimeSpan.FromSeconds(time);
        int h = tempTimeSpan.Hours + tempTimeSpan.Days*24;
        return string.Format("{0}:{1}:{2}", (h < 10 ? "0" + h.ToString() : h.ToString()), (tempTimeSpan.Minutes < 10 ? "0" + tempTimeSpan.Minutes.ToString() : tempTimeSpan.Minutes.ToString()), (tempTimeSpan.Seconds < 10 ? "0" + tempTimeSpan.Seconds.ToString() : tempTimeSpan.Seconds.ToString()));
    }
    public string NumToHMS(double time)
    {
        tempTimeSpan = TimeSpan.FromSeconds(time);
        int h = tempTimeSpan.Hours + tempTimeSpan.Days * 24;
        return string.Format("{0}:{1}:{2}", (h < 10 ? "0" + h.ToString() : h.ToString()), (tempTimeSpan.Minutes < 10 ? "0" + tempTimeSpan.Minutes.ToString() : tempTimeSpan.Minutes.ToString()), (tempTimeSpan.Seconds < 10 ? "0" + tempTimeSpan.Seconds.ToString() : tempTimeSpan.Seconds.ToString()));
    }
    string Hstr;
    string Mstr;
    string Sstr;
    /// <summary>
    /// Any part equal to zero is left out, not just leading ones, and days are dropped. For
    /// example, 125 gives "02:05" and 3605 gives "01:05".
    /// </summary>
    public string NumToHMS_NotZore(long time)
    {
        tempTimeSpan = TimeSpan.FromSeconds(time);

        Hstr = tempTimeSpan.Hours < 10 ? "0" + tempTimeSpan.Hours.ToString() : tempTimeSpan.Hours.ToString();
        Hstr += ":";
        Mstr = tempTimeSpan.Minutes < 10 ? "0" + tempTimeSpan.Minutes.ToString() : tempTimeSpan.Minutes.ToString();
        Mstr += ":";
        Sstr = tempTimeSpan.Seconds < 10 ? "0" + tempTimeSpan.Seconds.ToString() : tempTimeSpan.Seconds.ToString();
        return (tempTimeSpan.Hours < 1 ? string.Empty : Hstr) + (tempTimeSpan.Minutes < 1 ? string.Empty : Mstr) + (tempTimeSpan.Seconds < 1 ? string.Empty : Sstr);
    }
    public bool NotNetWork() {
        return Application.internetReachability == NetworkReachability.NotReachable;
    }

    //---------------------------------------UI Logic------------------------------------------------------
    public void OpenMainTableUI()
    {
        // The panel name and the Resources path both come from the type name, giving
        // "Prefabs/UI/MainTableUI".
        string uiName = nameof(MainTableUI);
        m_Pm.OpenPanel<MainTableUI>(uiName, "Prefabs/UI/" + uiName, OpenPanelType.Open_NotDisable,true);
    }


    public void OpenSettingPannel()
    {
        // Does nothing until the new-player guide stage reaches 3.
        if (GameDataUtils.IsFinishNewPlayerGuide >= 3)
        {
            string uiName = nameof(SettingPlanelUI);
            m_Pm.OpenPanel<SettingPlanelUI>(uiName, "Prefabs/UI/" + uiName);
        }
    }


    UpgradePanelUI upgradePanelUI;
    public UpgradePanelUI UpgradePanelUI
    {
        get { return upgradePanelUI; }
    }

    public void OpenUgradePanel(int tableId,int mapId)
    {
        // The panel is stored before its info is filled in, so the UpgradePanelUI property returns
        // it. When the guide stage is below 1, the property keeps whatever it held before.
        if (GameDataUtils.IsFinishNewPlayerGuide >= 1)
        {
            string uiName = nameof(UpgradePanelUI);
            upgradePanelUI = m_Pm.OpenPanel<UpgradePanelUI>(uiName, "Prefabs/UI/" + uiName);
            upgradePanelUI.UpdateUpgradeInfo(tableId, mapId);

        }
    }

    public void OpenPriceGiftPanel()
    {
        PriceGiftPanelUI _PriceGiftPanelUI = m_Pm.OpenPanel<PriceGiftPanelUI>(nameof(PriceGiftPanelUI), "Prefabs/UI/" + nameof(PriceGiftPanelUI));
        _PriceGiftPanelUI.SetLevelPricePanel();
    }
    bool isOpenVipGetPricePanel;
    public bool IsOpenVipGetPricePanel
    {
        get { return isOpenVipGetPricePanel; }
        set { isOpenVipGetPricePanel =value;}
    }

    #region 初级会员面板


    public void OpenVipGetPricePanel( BigInteger num)
    {
        VipPricePanel _VipPricePanel = m_Pm.OpenPanel<VipPricePanel>(nameof(VipPricePanel), "Prefabs/UI/" + nameof(VipPricePanel));
        _VipPricePanel.InitType(num);    
        
    }

    #endregion

    public void OpenVedioTipsPanel(int mapId=0,int type=0)
    {
        VideoTipsWindows _VideoTipsWindows = m_Pm.OpenPanel<VideoTipsWindows>(nameof(VideoTipsWindows), "Prefabs/UI/" + nameof(VideoTipsWindows));
        _VideoTipsWindows.InitType(mapId, type);
    }

    public void OpenOutLinePanel()
    {
        OutLinePanelUI _OutLinePanel = m_Pm.OpenPanel<OutLinePanelUI>(nameof(OutLinePanelUI), "Prefabs/UI/" + nameof(OutLinePanelUI));
        _OutLinePanel.SetLevelPricePanel();
    }

    public void OpenEUAgreePanel()
    {
        EUAgreement _EUAgreePanel = m_Pm.OpenPanel<EUAgreement>(nameof(EUAgreement), "Prefabs/UI/" + nameof(EUAgreement));
    }

    /// <summary>
    /// Returns if a rating was already given or the prompt is showing. Once 120 seconds of play
    /// have passed it opens the prompt now. Otherwise it schedules the prompt for the time left,
    /// e.g. a delay of 75 at CurrentTime 45. Unscheduling the same key first keeps only one pending
    /// call.
    /// </summary>
    public void OpenUIGuidedScore()
    {
        if (GameDataUtils.isHasGuidedScore)
        {
            return;
        }

        if (GameDataUtils.isShowGuidedScore)
        {
            return;
        }
        if (isTwomine)
        {
            mCheckOpenUIGuidedScoreState();
        }
        else
        {
            mLogicScheduler.UnSchedule("mCheckOpenUIGuidedScoreState");
            mLogicScheduler.Schedule(mCheckOpenUIGuidedScoreState, 120 - CurrentTime, "mCheckOpenUIGuidedScoreState");
        }
    }


    public void OpenGuidanceMask(RectTransform _tarRect, Callback hasClick,Canvas _curCanvas =null)
    {
        // The panel is loaded under the GuidanceMaskUI name and path but handled as a
        // CircleGuidanceController. HasClick is set before the target is sized.
        CircleGuidanceController _CircleGuidanceController = m_Pm.OpenPanel<CircleGuidanceController>(nameof(GuidanceMaskUI), "Prefabs/UI/" + nameof(GuidanceMaskUI));
        _CircleGuidanceController.HasClick = hasClick;
        _CircleGuidanceController.InitTargetSize(_tarRect,_curCanvas);       
    }
    #endregion--------------------------------------UI logi end ------------------------------------

    #region 玩家活跃

    /// <summary>
    /// Counted up in LateUpdate. isTwomine turns true when CurrentTime reaches 120 and is never
    /// cleared in this class.
    /// </summary>
    int currentTime;
    bool isTwomine;
    public int CurrentTime
    {
        get { return currentTime ;}
        set {currentTime =value;}
    }


    /// <summary>
    /// Stops if isGuidedScoreClose is above 6 or there is no connection. Otherwise it logs
    /// "Judge_Appear" and then opens the panel.
    /// </summary>
    private void mCheckOpenUIGuidedScoreState()
    {
        if (GameDataUtils.isGuidedScoreClose > 6)
        {
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        SDKSupervisorDemo.GADesignEvent("Judge_Appear");

        UIGuidedScore guidedWindow = m_Pm.OpenPanel<UIGuidedScore>("UIGuidedScore", "Prefabs/UI/UIGuidedScore");
        guidedWindow.OnShow(false);

    }


    /// <summary>
    /// On launch, Start and this handler can both run CheckGatherShow. When the first run passes
    /// its gate it saves a fresh exit time, so the second sees almost no offline span.
    /// </summary>
    private void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            //再次进入游戏 判断有没有离线时间
            CheckGatherShow();
        }
    }
    //应用挂起还是恢复都会走
    private void OnApplicationPause(bool pauseStatus)
    {
        // The exit time and the database are saved before the analytics events are sent, and the
        // same gate as CheckGatherShow guards the final call.
        if (pauseStatus)
        {
            //应用挂起  保存系统退出时间
            SaveGatherTime();
            SDKSupervisorDemo._ins._dBManager.SaveData();
            //buff状态 / 点击次数统计
            IsBuffStage();
            CountAddSpeedTime();
            ClickBookTimeCount();
            ClicklevelUpTimeCount();

            if (!SDKSupervisorDemo._ins.ADSPlaying && !GameDataUtils.isShowStop && !GameDataUtils.IsinGuidance && !GameDataUtils.isShowGuidedScore)
            {
                WhenKillSendMesg();
            }
        }

    }
    /// <summary>
    /// With targetFrameRate set to GameIndex, every GameIndex-th frame counts as one second. For
    /// example, at 60 the frames 60 and 120 make CurrentTime 1 and 2. The 120 and 600 marks use
    /// Equals, so each fires once unless the setter moves the count back.
    /// </summary>
    void LateUpdate()
    {
        if (Time.frameCount % TimeHelper.GameIndex == 0)
        {
            CurrentTime++;

            if (CurrentTime.Equals(600) && SDKSupervisorDemo._ins.IsShowReview())
            {
                OpenUIGuidedScore();
            }
            if (CurrentTime.Equals(120))
            {
                isTwomine = true;
            }
        }

    }
    void WhenKillSendMesg()
    {
    }
   
    private DateTime tempser;
    /// <summary>
    /// Reads the exit time saved by SaveGatherTime. A missing key returns an empty string and ends
    /// the check. long.Parse throws if the stored text is not numeric.
    /// </summary>
    private void CheckGatherShow()
    {
        //没有值会出现这个值  可能是因为手机上线之类的
        if (PlayerPrefs.GetString("GatherImdex").Equals(string.Empty) || PlayerPrefs.GetString("GatherImdex") == null)
        {
            return;
        }

        long nowTime = NowTimeIndex();
        //上次退出时间
        long lastTime = long.Parse(PlayerPrefs.GetString("GatherImdex"));
        if (lastTime <= 0)
        {
            return;
        }
        //离线时间
        long costTime = nowTime - lastTime;
        // The raw offline seconds are stored before the cap below; buff timers are reduced by
        // them only where the exit time is refreshed, so no span is taken off twice.
        GameDataUtils.timeD_value = costTime;

        if (!SDKSupervisorDemo._ins.ADSPlaying && !GameDataUtils.isShowStop && !GameDataUtils.IsinGuidance && !GameDataUtils.isShowGuidedScore)
        {
            // ReduceAllBuffTime runs before the cap, so timeD_value is still the raw span at that
            // point. After the cap, 8000 seconds offline becomes 7200.
            m_MapRoot.ReduceAllBuffTime();
            if (GameDataUtils.timeD_value >= 7200)
            {
                GameDataUtils.timeD_value = 7200;
            }
            BigInteger courValue = 0;
            //离线时间足够
            if (costTime >= 60)
            {
                // The offline panel needs at least 60 offline, an open current panel and guide
                // stage 5 or more.
                if (WindowSwitch.instance.CurPanel != null && GameDataUtils.IsFinishNewPlayerGuide >= 5)
                {
                    SDKSupervisorDemo.GADesignEvent("OffLine_Appear");

                    OpenOutLinePanel();
                }
            }
            // Resets the baseline so the next focus measures only the time from now.
            SaveGatherTime();
        }
    }


    /// <summary>
    /// PlayerPrefs has no long setter, so the value is stored as a string and parsed back in
    /// CheckGatherShow.
    /// </summary>
    private void SaveGatherTime()
    {
        //保存退出游戏时间 退出游戏离开游戏返回时时间
        long nowTime = NowTimeIndex();
        PlayerPrefs.SetString("GatherImdex", nowTime + "");
    }


    //动态的修改个数
   public void GatherNumAnimation(BigInteger money, Text _mGlodLabel)
    {
        // A zero amount returns without touching the label. The unit suffix is one or two
        // characters. For a string like "12.5K", parsing all but the last character succeeds and
        // the unit is "K". For "3.2aa", "3.2a" fails, so "3.2" is parsed and the unit is "aa".
        if (money == 0)
            return;
        endUnit = string.Empty;

        string n = GameDataUtils.getUnitOnePointString(money);
        reslutA = 0;

        if(!float.TryParse(n.Substring(0, n.Length - 1),out reslutB))
        {
            reslutB = float.Parse(n.Substring(0, n.Length - 2));
            endUnit = n.Substring(n.Length - 2, 2);
        }
        else
        {
            endUnit = n.Substring(n.Length - 1, 1);
        }
        // The label counts up from 0 to the target over 0.8 seconds, on its own copies so that
        // another label's count running at the same time cannot change it.
        float shown = 0;
        string unit = endUnit == " " ? string.Empty : endUnit; // a space unit means no suffix
        DOTween.To(() => shown, x => shown = x, reslutB, 0.8f).OnUpdate(() =>
        {
            _mGlodLabel.text = "$" + shown.ToString("0.0") + unit;
        });
    }
    /// <summary>
    /// Hold the last parsed start value, target value and unit, and are overwritten by each call of
    /// either overload.
    /// </summary>
    float reslutA;
    float reslutB;
    string endUnit = string.Empty;
    /// <summary>
    /// Counts the label from money's value up to Amoney's, parsing both with the same
    /// one-or-two-character suffix rule. A zero Amoney returns at once, and a start string of "0"
    /// starts the count at 0.
    /// </summary>
    public void GatherNumAnimation(BigInteger money, BigInteger Amoney, Text _mGlodLabel)
    {
        if (Amoney == 0)
            return;
        endUnit = string.Empty;

        string Moneyn = GameDataUtils.getUnitOnePointString(money);
        string n = GameDataUtils.getUnitOnePointString(Amoney);

        //起越数
        if (Moneyn == ("0"))
        {
            reslutA = 0;
        }
        else
        {
            if (float.TryParse(Moneyn.Substring(0, Moneyn.Length - 1), out reslutA))
            {
                endUnit = n.Substring(n.Length - 1, 1);
            }
            else
            {
                reslutA = float.Parse(Moneyn.Substring(0, Moneyn.Length - 2));
                endUnit = n.Substring(n.Length - 2, 2);
            }
        }


        //终越数
        endUnit = n.Substring(n.Length - 1, 1);
        if (!float.TryParse(n.Substring(0, n.Length - 1), out reslutB))
        {
            reslutB = float.Parse(n.Substring(0, n.Length - 2));
            endUnit = n.Substring(n.Length - 2, 2);
        }

        float shown = reslutA;
        string unit = endUnit;
        DOTween.To(() => shown, x => shown = x, reslutB, 0.8f).OnUpdate(() =>
        {
            _mGlodLabel.text = "$" + shown.ToString("0.0") + unit;
        });
    }

    /// <summary>
    /// Differences between two of these values are what CheckGatherShow compares with 60 and 7200.
    /// </summary>
    private long NowTimeIndex()
    {
        DateTime date = DateTime.Now;
        return TimeHelper.ConvertDateTimeInt(date);
    }
    /// <summary>
    /// Gives the seconds left until midnight: at 23:00:00 it returns 86400 - 82800 = 3600.
    /// </summary>
    private long NetTimeIndex(DateTime datetime)
    {
        return 86400 - (datetime.Hour * 60 * 60 + datetime.Minute * 60 + datetime.Second);
    }
    #endregion


    //一次理发的价格
    public BigInteger FinishCuntGetExpAndGold(int tableId,int _mapId)
    {
        // A locked map returns 0. Table 0 skips the table lock check, and other tables are looked
        // up at tableId + mapId*4.
        int Type = 0;
        //判断房子是否锁了
        if (!GameDataUtils.mapIsUnLock[_mapId])
            return 0;

        //判断理发位置是否锁了
        if (tableId != 0)
        {
            if (!GameDataUtils.tableIsUnLock[tableId + _mapId * 4])
                return 0;
        }
       


        Type = tableId-1;


        //获取价格
        BigInteger Value;

        //理发等级
        var barberLevel = GameDataUtils.BarberLevel[tableId + _mapId * 4];
        // The barber level is read from the flat per-table array at tableId + mapId*4, then used
        // to index that map and table's level table.
        BigInteger barberValue = GameDataUtils.barberLevelInfoList[_mapId][tableId][barberLevel].value;
        //发型等级
        var hairStyleLevel = GameDataUtils.hairStyleLevel[tableId + _mapId * GameDataUtils.styleLevelInfoList[_mapId].Count] + 1;
        //收费升级等级
        BigInteger priceMultiplier = GameDataUtils._mapbtnLevelUpInfoList[_mapId][GameDataUtils.currenMoneyLevelList[_mapId]].money;
        // A zero or negative multiplier is replaced by 1, so the price never drops to 0 here.
        if(priceMultiplier <=0)
        priceMultiplier = 1;

        Value = GameDataUtils.MultiplyBigInteger(barberValue * hairStyleLevel, priceMultiplier);
        return Value;
    }

    public void InitPlayerDate()
    {
    }

   
}
