/*
 * Drives the main in-game HUD. It finds its child widgets, wires up buttons and named events, and
 * polls game data every quarter second to refresh money, experience and three upgrade buttons for
 * the current area. It also runs three timed buff buttons: speed, VIP and booking. Awake must run
 * InitRoot before InitAddListener, because the listeners attach to the buttons InitRoot finds.
 * Upgrades read and write GameDataUtils lists indexed by the current area id, which the
 * SetMapIdEvent handler changes. Each buff button counts down through a method that reschedules
 * itself on the logic scheduler under its own key, draining a fill image until the button shrinks
 * and hides.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using CommonWorkFlow.UIBase;
using CommonWorkFlow;
using System.Numerics;
using DG.Tweening;

public class MainTableUI : BaseView
{
    Button SettingBtn;
    Text MoneyText;
    Text LevelText;
    Slider experenceBar;
    /// <summary>
    /// Seconds between booking-buff countdown ticks; each tick also sets the fill tween's duration,
    /// so the image drains smoothly between ticks.
    /// </summary>
    float BookBuffStepTime = 1;
    /// <summary>
    /// Seconds between VIP countdown ticks, used both as the decrement per tick and as the fill
    /// tween's duration.
    /// </summary>
    float VipstepTime = 1;
    /// <summary>
    /// Seconds left on the VIP button, reset to the configured VipGoneTime each time the button
    /// opens or expires.
    /// </summary>
    float VipCurrentTime = GameDataUtils.SundryItemInfo.VipGoneTime;
    /// <summary>
    /// Tick length for the speed-buff button countdown. It is ten times finer than the VIP and
    /// booking ticks, so that fill image updates in smaller steps.
    /// </summary>
    float stepTime = 0.1f;
    /// <summary>
    /// Seconds left before the speed-buff button closes, started from the configured
    /// AddSpeedBuffGoneTime.
    /// </summary>
    float CurrentTime = GameDataUtils.SundryItemInfo.AddSpeedBuffGoneTime;


    Button GuestBtn;
    Button CustomerCutHairSpeedBtn;
    Button MoneyBtn;
    Text gusetLevel;
    Text customerCutHairLevel;
    Text moneyLevel;
    Text gusetCost;
    Text customerCutHairCost;
    Text moneyCost;
    /// <summary>
    /// Index of the area whose upgrades the three main buttons show and buy. It is set only by the
    /// SetMapIdEvent handler and indexes every per-area list below.
    /// </summary>
    int _mapId;
    /// <summary>
    /// Area id captured when the booking button was opened; the camera moves there when that button
    /// is clicked.
    /// </summary>
    int _bookMapId;
    /// <summary>
    /// Number of levels per upgrade track. A level index of _listCout - 1 (9 here) is treated as
    /// the maximum, so buying stops there.
    /// </summary>
    int _listCout = 10;

    Button LevelUpBtn;

    /// <summary>
    /// One event payload reused for every money-change dispatch; it also carries the speed buff set
    /// in InitAddSpeedBuff.
    /// </summary>
    CEventObj ceObj = new CEventObj();
    /// <summary>
    /// Area id for which the level and cost labels last pulsed. Starting at -1 makes the first
    /// refresh always pulse.
    /// </summary>
    int tempMapId = -1;

    Image serviceImage;
    Image speedImage;
    Image profitImage;
    Sprite greyBtnImage;
    Sprite normalBtnImage;
    Image serviceBtnLockImg;
    Image speedBtnLockImg;
    Image profitBtnLockImg;

    [HideInInspector]
    public Button addSpeedBuffBtn;
    [HideInInspector]
    public Button vipTipBtn;
    [HideInInspector]
    public Button BookAddCustomBuffBtn;
   
    Image greenTimeCountImg;

    Color greyColor;
    Image ClockTimeCountImg;
    Image VipTimeCountImg;
    Image BookBuffTimeCountImg;
    Text timeNum;
    Transform timeNumRoot;


    /// <summary>
    /// Duration in seconds of each half of the label pulse in DoDweenBtn, first growing and then
    /// shrinking.
    /// </summary>
    float timeCount = 0.1f;

    Animation _setingAnim;
    Animation _levelUpAnim;
    Animation _serviceAnim;
    Animation _speedAnim;
    Animation _profitAnim;
    Animation _buffAnimation;
    Animation _vipAnimation;
    Animation _bookBuffAnimation;
    bool isMaxLevel = false;
    /// <summary>
    /// Peak scale of the label pulse; DoDweenBtn tweens from one to this and back.
    /// </summary>
    Vector3 targetScale = new Vector3(1.2f, 1.2f, 0);
    /// <summary>
    /// Seconds left on the booking-buff button, reset from bookBuffGoneTime when the button opens
    /// or expires.
    /// </summary>
    float BookBuffCurrentTime;
    /// <summary>
    /// Area the camera moves to when the VIP button is clicked, taken from the event that opened
    /// it.
    /// </summary>
    int targetVipMapid;
    /// <summary>
    /// Callback supplied by the event that opened the VIP button; it runs only when the VIP
    /// countdown reaches zero, not when the button is clicked.
    /// </summary>
    Callback _VipCountTimeOver;
    float targetValue;
    static Callback fk;

    void Awake()
    {
        // Widgets must be found before listeners are added, because InitAddListener dereferences
        // the button fields.
        InitRoot();
        InitAddListener();
    }

    void Start()
    {
        // Starts the quarter-second refresh loop, since UpdatUIData reschedules itself on every
        // call.
        UpdatUIData();
        MoneyText.text = "$" + GameDataUtils.getUnitOnePointString(GameDataUtils.CurrentMoney);
        // Restores the speed buff's remaining duration before the button countdown starts.
        InitAddSpeedBuff();
        CountAddSpeedbtnGoneTime();
        addSpeedBuffBtn.onClick.AddListener(() =>
        {
            OnClickAddSpeedBuffBtn();
        });
        
        // Hands the speed-buff button's RectTransform to the map root so map code can locate the
        // button on screen.
        GameController._instance.m_MapRoot.BuffBtnRectTr = addSpeedBuffBtn.GetComponent<RectTransform>();
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("OpenAddSpeedBuffUIBtn", OpenAddSpeedBuffUIBtn);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("OverShowTimeCount", OverShowTimeCount);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("AutoOpenAddSpeedBuffBtn", AutoOpenAddSpeedBuffBtn);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("CloseBuffBtn", CloseBuffBtn);
    }

    /// <summary>
    /// Event handler that disables the speed-buff button at once and then lets the shared close
    /// routine shrink and hide it.
    /// </summary>
    private void CloseBuffBtn(string keyName, CEventObj CEventObj)
    {
        addSpeedBuffBtn.interactable = false;
        CloseBuffBtnWithChangeSmall(addSpeedBuffBtn,0);
    }

 

    // 初始化root
    public void InitRoot()
    {
        // Parses a hex RGBA string into the text color used for greyed-out upgrade buttons.
        greyColor = HexColor.HexToColor("5E747Bff");
        SettingBtn = transform.Find("top/setting").GetComponent<Button>();
        _setingAnim = SettingBtn.GetComponent<Animation>();
        MoneyText = transform.Find("top/money").GetComponent<Text>();
        LevelText = transform.Find("top/level").GetComponent<Text>();
        experenceBar = transform.Find("top/experenceBar").GetComponent<Slider>();

        GuestBtn = transform.Find("mainButton/service").GetComponent<Button>();
        _serviceAnim = GuestBtn.GetComponent<Animation>();
        CustomerCutHairSpeedBtn = transform.Find("mainButton/speed").GetComponent<Button>();
        _speedAnim = CustomerCutHairSpeedBtn.GetComponent<Animation>();
        MoneyBtn = transform.Find("mainButton/profit").GetComponent<Button>();
        _profitAnim = MoneyBtn.GetComponent<Animation>();
        gusetLevel = GuestBtn.transform.Find("LV").GetComponent<Text>();
        customerCutHairLevel = CustomerCutHairSpeedBtn.transform.Find("LV").GetComponent<Text>();
        moneyLevel = MoneyBtn.transform.Find("LV").GetComponent<Text>();
        gusetCost = GuestBtn.transform.Find("cost").GetComponent<Text>();
        customerCutHairCost = CustomerCutHairSpeedBtn.transform.Find("cost").GetComponent<Text>();
        moneyCost = MoneyBtn.transform.Find("cost").GetComponent<Text>();
        LevelUpBtn = transform.Find("top/LevelBtn").GetComponent<Button>();
        _levelUpAnim = LevelUpBtn.GetComponent<Animation>();

        serviceImage = GuestBtn.transform.Find("serviceImage").GetComponent<Image>();
        speedImage = CustomerCutHairSpeedBtn.transform.Find("speedImage").GetComponent<Image>();
        profitImage = MoneyBtn.transform.Find("profitImage").GetComponent<Image>();
        // Both upgrade-button sprites come from the same atlas, and ButtonTurnToGrey and
        // ButtonTurnNormal swap between them.
        greyBtnImage = PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.MultipleMode), "lvup2");
        normalBtnImage = PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.MultipleMode), "lvUp1");

        serviceBtnLockImg = GuestBtn.transform.Find("lock").GetComponent<Image>();
        speedBtnLockImg = CustomerCutHairSpeedBtn.transform.Find("lock").GetComponent<Image>();
        profitBtnLockImg = MoneyBtn.transform.Find("lock").GetComponent<Image>();

        addSpeedBuffBtn = transform.Find("top/BuffRoot/BuffBtnRoot/AddSpeedBuff").GetComponent<Button>();
        _buffAnimation = addSpeedBuffBtn.GetComponent<Animation>();
        vipTipBtn = transform.Find("top/BuffRoot/BuffBtnRoot/VipTipBtn").GetComponent<Button>();
        VipTimeCountImg = vipTipBtn.transform.Find("greenTimeCount").GetComponent<Image>();
        _vipAnimation = vipTipBtn.GetComponent<Animation>();

        ClockTimeCountImg = transform.Find("top/BuffRoot/BuffBtnRoot/AddSpeedBuff/greenTimeCount").GetComponent<Image>();

        timeNum = transform.Find("top/BuffRoot/TimeCount/clockTimeNumText").GetComponent<Text>();
        timeNumRoot = transform.Find("top/BuffRoot/TimeCount");

        BookAddCustomBuffBtn = transform.Find("top/BuffRoot/BuffBtnRoot/BookAddCustomBuffBtn").GetComponent<Button>();
        BookBuffTimeCountImg = BookAddCustomBuffBtn.transform.Find("greenTimeCount").GetComponent<Image>();
        _bookBuffAnimation = BookAddCustomBuffBtn.transform.GetComponent<Animation>();
        
        // All three buff buttons and the level-up button start hidden; events or the refresh loop
        // show them later.
        SetgameObjSetActive(vipTipBtn.gameObject, false);
        SetgameObjSetActive(addSpeedBuffBtn.gameObject, false);
        SetgameObjSetActive(BookAddCustomBuffBtn.gameObject, false);
        SetgameObjSetActive(LevelUpBtn.gameObject, false);
        // The VIP fill starts full, matching a countdown that has not yet begun.
        VipTimeCountImg.fillAmount = 1;
    }
    // 初始化添加点击事件
    public void InitAddListener()
    {
        SettingBtn.onClick.AddListener(OpenSetting);
        GuestBtn.onClick.AddListener(GuestLvUp);
        CustomerCutHairSpeedBtn.onClick.AddListener(CustomCutHairSpeedLvUp);
        MoneyBtn.onClick.AddListener(MoneyLvUp);
        LevelUpBtn.onClick.AddListener(LevelUp);
        vipTipBtn.onClick.AddListener(MoveToVipCustomer);
        BookAddCustomBuffBtn.onClick.AddListener(() => {
            ClickBookBuffBtn();
        });

        // Named events other components dispatch to update money, change the shown area and open
        // or close the VIP and booking buttons.
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("SetMainTableUIMoney", SetMoney);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("SetMapIdEvent", SetMapId);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("OpenVipTipEvent", OpenVipTipBtn);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("CloseVipTipEvent", ClosetVipTipBtn);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("OpenBookBuffBtnEvent", ShowBookSeatBuffBtn);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("CloseBookBuffBtnEvent", CloseBookBuffBtn);
    }

    /// <summary>
    /// Event handler that plays the booking button's close animation, with 2 selecting that
    /// button's animation.
    /// </summary>
    private void CloseBookBuffBtn(string keyName, CEventObj CEventObj)
    {
        CloseBuffBtnWithChangeSmall(BookAddCustomBuffBtn, 2);
    }

    /// <summary>
    /// Moves the camera to the area saved when the booking button opened, then opens the video tips
    /// panel with type 2 for the highest unlocked area.
    /// </summary>
    private void ClickBookBuffBtn()
    {
        GameController._instance.m_MapRoot.CameraMoveToVipMapPos(() =>
        {
            GameController._instance.OpenVedioTipsPanel(GameDataUtils.MaxUnlockMapId,2);
        }, _bookMapId);
    }

    /// <summary>
    /// Opens the booking-buff button for the area in the event, restarting its countdown from full.
    /// The keyed UnSchedule cancels any countdown still pending, so reopening never runs two timers
    /// at once.
    /// </summary>
    public void ShowBookSeatBuffBtn(string keyName, CEventObj CEventObj)
    {
        _bookMapId = CEventObj.MapId;
        SetgameObjSetActive(BookAddCustomBuffBtn.gameObject, true);
        BookAddCustomBuffBtn.interactable = true;
        _bookBuffAnimation.Play("AddSpeedBuff_Scale");
        // Passing the child count moves the button to the end of its parent's children, so it is
        // drawn after the other buff buttons.
        BookAddCustomBuffBtn.transform.SetSiblingIndex(BookAddCustomBuffBtn.transform.parent.childCount);
        BookBuffCurrentTime = GameDataUtils.SundryItemInfo.bookBuffGoneTime;
        BookBuffTimeCountImg.fillAmount = 1;
        GameController._instance.mLogicScheduler.UnSchedule("CountBookGoneTime");
        CountBookGoneTime();
    }

    /// <summary>
    /// Advances the booking countdown by one step and tweens the fill toward remaining / total. For
    /// example, with a total of 30 the first tick tweens to 29/30 ≈ 0.97 over one second. At zero
    /// it closes the button, resets the timer, dispatches CloseBookBuffBtnEvent and notifies the
    /// saved area. Otherwise it schedules itself again under its key so it can be cancelled.
    /// </summary>
    public void CountBookGoneTime()
    {
        BookBuffCurrentTime -= BookBuffStepTime;
        float BookBuff = BookBuffCurrentTime / GameDataUtils.SundryItemInfo.bookBuffGoneTime;
        DOTween.To(() => BookBuffTimeCountImg.fillAmount, x => BookBuffTimeCountImg.fillAmount = x, BookBuff, BookBuffStepTime);
        if (BookBuffCurrentTime <= 0)
        {
            BookBuffTimeCountImg.fillAmount = 0;
            CloseBuffBtnWithChangeSmall(BookAddCustomBuffBtn, 2);
            BookBuffCurrentTime = GameDataUtils.SundryItemInfo.bookBuffGoneTime;
            CEventMonitor<CEventObj>.DisPatchEvent("CloseBookBuffBtnEvent", null);

            // _bookMapId is the area captured when the booking button was opened, not necessarily
            // the area currently on screen.
            GameController._instance.m_MapRoot.mMapGroupItemList[_bookMapId].CloseBookBuffBtnEvent();
            return;
        }
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            CountBookGoneTime();

        }, BookBuffStepTime, "CountBookGoneTime");
    }

    /// <summary>
    /// Closes the VIP button only if it is showing, so a repeated close event does not replay the
    /// shrink animation.
    /// </summary>
    private void ClosetVipTipBtn(string keyName, CEventObj CEventObj)
    {
        if (vipTipBtn.gameObject.activeSelf)
        {
            CloseBuffBtnWithChangeSmall(vipTipBtn, 1);
        }

    }
    /// <summary>
    /// Shows the VIP button, stores its target area and expiry callback, and resets its countdown.
    /// While the new-player guide progress is below 5, the guide is opened instead of starting the
    /// countdown.
    /// </summary>
    private void OpenVipTipBtn(string keyName, CEventObj CEventObj)
    {
        targetVipMapid = CEventObj.TargetVipMapId;
        _VipCountTimeOver = CEventObj._cb;
        SetgameObjSetActive(vipTipBtn.gameObject, true);
        vipTipBtn.interactable = true;
        _vipAnimation.Play("AddSpeedBuff_Scale");
        vipTipBtn.transform.SetSiblingIndex(vipTipBtn.transform.parent.childCount);
        VipCurrentTime = GameDataUtils.SundryItemInfo.VipGoneTime;
        VipTimeCountImg.fillAmount = 1;
        GameController._instance.mLogicScheduler.UnSchedule("CountVipBtnGoneTime");
        if (GameDataUtils.IsFinishNewPlayerGuide < 5)
        {
            GameController._instance.m_MapRoot.OpenVipChuide(vipTipBtn.transform.GetComponent<RectTransform>());
        }
        else
    {
            CountVipBtnGoneTime();
        }
        
    }
    /// <summary>
    /// Shared close routine. buffType picks the animation: 0 for speed, 1 for VIP, 2 for booking,
    /// and any other value plays none. The button is made non-interactable at once and is
    /// deactivated a second later.
    /// </summary>
    private void CloseBuffBtnWithChangeSmall(Button btn,int buffType)
    {
        switch (buffType)
        {
            case 0:
                _buffAnimation.Play("CloseBuffBtn");
                break;
            case 1:
                _vipAnimation.Play("CloseBuffBtn");
                break;
            case 2:
                _bookBuffAnimation.Play("CloseBuffBtn");
                break;
            default:
                break;
        }
        btn.interactable = false;
        // A button reopened within that second is interactable again and stays shown.
        GameController._instance.mLogicScheduler.Schedule(() => {
            SetgameObjSetActive(btn.gameObject, btn.interactable);
        }, 1);
    }

    /// <summary>
    /// VIP countdown tick. Each second it tweens the fill to remaining / VipGoneTime; at zero it
    /// closes the button, resets the time and invokes the stored expiry callback if one was given.
    /// </summary>
    public void CountVipBtnGoneTime()
    {
        VipCurrentTime -= VipstepTime;
        float vip = VipCurrentTime / GameDataUtils.SundryItemInfo.VipGoneTime;
        DOTween.To(() => VipTimeCountImg.fillAmount, x => VipTimeCountImg.fillAmount = x, vip, VipstepTime);
        if (VipCurrentTime <= 0)
        {
            VipTimeCountImg.fillAmount = 0;
            CloseBuffBtnWithChangeSmall(vipTipBtn,1);
            VipCurrentTime = GameDataUtils.SundryItemInfo.VipGoneTime;
            if (_VipCountTimeOver != null)
            {
                _VipCountTimeOver();
            }
            return;
        }
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            CountVipBtnGoneTime();

        }, VipstepTime, "CountVipBtnGoneTime");
    }

    /// <summary>
    /// Plays the click effect, schedules the button to close after 0.3 seconds, and moves the
    /// camera to the target area before opening the video tips panel with type 1. During the guide
    /// the target is forced to area 0.
    /// </summary>
    public void MoveToVipCustomer()
    {
        _vipAnimation.Play("CustomMeunBtEffect");
        GameController._instance.mLogicScheduler.Schedule(() => {
            CloseBuffBtnWithChangeSmall(vipTipBtn,1);
        }, 0.3f);
        if (GameDataUtils.IsFinishNewPlayerGuide < 5) {
            targetVipMapid = 0;
        }
        GameController._instance.m_MapRoot.CameraMoveToVipMapPos(() =>
        {
            GameController._instance.OpenVedioTipsPanel(_mapId,1);
        }, targetVipMapid);

    }

    /// <summary>
    /// Resumes the speed buff after load. A duration below 60 means the buff was running, so
    /// GameDataUtils.timeD_value is subtracted. For example, 40 minus 15 leaves 25, and the
    /// countdown display resumes. A result of zero or less resets the duration to 60 and marks the
    /// buff closed.
    /// </summary>
    public void InitAddSpeedBuff()
    {
        BaseBuff addSpeedBuff = GameDataUtils._AllBuffsList["SpeedUp"];

        if (addSpeedBuff.duration < 60)
        {
            addSpeedBuff.duration -= GameDataUtils.timeD_value;
            if (addSpeedBuff.duration <= 0)
            {
                addSpeedBuff.duration = 60;
                SetgameObjSetActive(timeNumRoot.gameObject, false);
                addSpeedBuff.isOpen = false;
            }
            else
            {
                AutoOpenAddSpeedBuffBtn();
            }
        }
        else
        {
            SetgameObjSetActive(timeNumRoot.gameObject, false);
        }
        // Writes the adjusted buff back under the same key and shares it through the reused event
        // payload.
        GameDataUtils._AllBuffsList["SpeedUp"] = addSpeedBuff;
        ceObj.AddSpeedbuff = GameDataUtils._AllBuffsList["SpeedUp"];
    }



    /// <summary>
    /// Event handler that shows the speed-buff button at full scale and full fill. The countdown is
    /// not started while the new-player guide progress is exactly 4.
    /// </summary>
    void OpenAddSpeedBuffUIBtn(string keyName, CEventObj CEventObj)
    {
        SetgameObjSetActive(addSpeedBuffBtn.gameObject, true);
        addSpeedBuffBtn.interactable = true;
        _buffAnimation.Play("AddSpeedBuff_Scale");
        addSpeedBuffBtn.transform.localScale = Vector3.one;
        addSpeedBuffBtn.transform.SetSiblingIndex(addSpeedBuffBtn.transform.parent.childCount);
        CurrentTime = GameDataUtils.SundryItemInfo.AddSpeedBuffGoneTime;
        ClockTimeCountImg.fillAmount = 1;

        if (GameDataUtils.IsFinishNewPlayerGuide == 4)
        {
            return;
        }
        CountAddSpeedbtnGoneTime();
    }

    /// <summary>
    /// 倒计时时间
    /// </summary>
    public void CountAddSpeedbtnGoneTime()
    {
        // Each 0.1-second tick lowers the remaining time and tweens the fill. For example, with a
        // total of 10 the first tick targets 9.9/10 = 0.99. At zero the button closes, the time
        // resets and the keyed schedule is cancelled.
        CurrentTime -= stepTime;
        float addSpeedFill = CurrentTime / GameDataUtils.SundryItemInfo.AddSpeedBuffGoneTime;
        DOTween.To(()=> ClockTimeCountImg.fillAmount, x=> ClockTimeCountImg.fillAmount = x, addSpeedFill, stepTime);
        if (CurrentTime <= 0)
        {
            CloseBuffBtnWithChangeSmall(addSpeedBuffBtn,0);
            CurrentTime = GameDataUtils.SundryItemInfo.AddSpeedBuffGoneTime;
            GameController._instance.mLogicScheduler.UnSchedule("CountAddSpeedbtnGoneTime");
            return;
        }
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            CountAddSpeedbtnGoneTime();

        }, stepTime, "CountAddSpeedbtnGoneTime");
    }


    /// <summary>
    /// Plays the click effect and opens the video tips panel with area 0 and type 0, the speed-buff
    /// variant of the call.
    /// </summary>
    public void OnClickAddSpeedBuffBtn()
    {
        _buffAnimation.Play("CustomMeunBtEffect");

        GameController._instance.OpenVedioTipsPanel(0, 0);
        
    }



    /// <summary>
    /// Starts the running-buff state: closes the offer button, starts the mm:ss display and the map
    /// root's time loop, and dispatches EventAnimationFrash. The event-handler overload below does
    /// the same except for that dispatch.
    /// </summary>
    public void AutoOpenAddSpeedBuffBtn()
    {
        CloseBuffBtnWithChangeSmall(addSpeedBuffBtn,0);
        OpenTimeCountText();
        GameController._instance.m_MapRoot.LoopCountTime();
        CommonFlowEventMonitor._ins.DispatchDBEvent("EventAnimationFrash", null);

    }
    public void AutoOpenAddSpeedBuffBtn(string keyName, CEventObj CEventObj)
    {
        CloseBuffBtnWithChangeSmall(addSpeedBuffBtn,0);
        OpenTimeCountText();
        GameController._instance.m_MapRoot.LoopCountTime();

    }

    int TimeCountCurrentTime;

    /// <summary>
    /// Shows the buff's remaining duration as minutes:seconds without zero padding, so 125 seconds
    /// shows as 2:5. It only reads the duration, so the text changes only when the duration is
    /// changed. It repeats every second under the OpenTimeCountText key until the duration reaches
    /// zero or OverShowTimeCount cancels it.
    /// </summary>
    public void OpenTimeCountText()
    {
        SetgameObjSetActive(timeNumRoot.gameObject, true);


        BaseBuff addSpeedBuff = GameDataUtils._AllBuffsList["SpeedUp"];
        TimeCountCurrentTime = int.Parse(addSpeedBuff.duration.ToString());

        int minute = TimeCountCurrentTime / 60;
        int seconds = TimeCountCurrentTime - minute * 60;

        timeNum.text = minute + ":" + seconds;

        if (TimeCountCurrentTime <= 0)
        {
            timeNum.text = 0 + ":" + 0;
            return;
        }

        GameController._instance.mLogicScheduler.Schedule(OpenTimeCountText, 1, "OpenTimeCountText");


    }

    /// <summary>
    /// Hides the countdown text and cancels its keyed one-second repeat.
    /// </summary>
    public void OverShowTimeCount(string keyName, CEventObj CEventObj)
    {
        SetgameObjSetActive(timeNumRoot.gameObject, false);
        GameController._instance.mLogicScheduler.UnSchedule("OpenTimeCountText");
    }

    /// <summary>
    /// Animates the money label from the before value to the after value carried by the event,
    /// which every upgrade purchase dispatches.
    /// </summary>
    void SetMoney(string keyName, CEventObj CEventObj)
    {
        GameController._instance.GatherNumAnimation(CEventObj.beforeMoney, CEventObj.afterMoney, MoneyText);
    }

    /// <summary>
    /// Refresh loop, rescheduled every 0.25 seconds. It updates the experience bar and level label,
    /// and shows the level-up button once the bar fills. It then pulses the labels on an area
    /// change and refreshes the three upgrade buttons. At the last entry of levelCost, the bar is
    /// hidden and the max-level label is shown.
    /// </summary>
    public void UpdatUIData()
    {
        BigInteger experenceValue = GameDataUtils.CurrentExperence;
        BigInteger currentLevelCost = GameDataUtils.levelCost[GameDataUtils.LevelNum].exp;
        if (GameDataUtils.LevelNum < GameDataUtils.levelCost.Count -1)
        {
            // Both values shrink by the same factor until the cost is at most one million, keeping
            // the ratio while making the float casts exact. For example, 5,000,000,000 exp needed
            // with 2,500,000,000 earned becomes 5,000 and 2,500, giving 0.5.
            while (currentLevelCost > 1000000)
            {
                currentLevelCost /= 1000000;
                experenceValue /= 1000000;
            }
            float fillRatio = (float)experenceValue / (float)currentLevelCost;
            DOTween.To(() => experenceBar.value, x => experenceBar.value = x, fillRatio, 0.5f).SetEase(Ease.InOutBack);
            // The button-not-active test makes this run once per filled bar, not on every tick
            // while the bar stays full.
            if (fillRatio >= 1 && !LevelUpBtn.gameObject.activeSelf == true)
            {
                // LevelNum is zero-based, so this fires when the displayed level is a multiple of
                // five (LevelNum 4 shows level 5), and only if the SDK allows a review prompt.
                if (GameDataUtils.LevelNum != 0 && ((GameDataUtils.LevelNum + 1) % 5 == 0) && SDKSupervisorDemo._ins.IsShowReview())
                {
                    GameController._instance.OpenUIGuidedScore();
                }
                LevelUpBtn.gameObject.SetActive(true);
            }
            LevelText.text = (GameDataUtils.LevelNum + 1).ToString();
            if (experenceBar.gameObject.activeSelf == false)
            {
                experenceBar.gameObject.SetActive(true);
            }
        }
        else
        {
            if (experenceBar.gameObject.activeSelf == true)
            {
                experenceBar.gameObject.SetActive(false);
            }
            LevelText.text = TextLanguageMessage.ChangeLanguage("满级");
        }
        SetDoDweenUi(gusetLevel, gusetCost, serviceBtnLockImg, customerCutHairLevel, customerCutHairCost, speedBtnLockImg,
                                      moneyLevel, moneyCost, profitBtnLockImg);
        GuestCheckInfo();
        moneyCheckInfo();
        CustomerCutSpeedCheckInfo();

        GameController._instance.mLogicScheduler.Schedule(UpdatUIData, 0.25f);
    }

    /// <summary>
    /// Raises the zero-based level, clears experience and hides the button, so the next refresh
    /// shows an empty bar. It then opens the gift panel and unlocks the next map state.
    /// </summary>
    public void LevelUp()
    {
        _levelUpAnim.Play();
        GameDataUtils.LevelNum++;
        GameDataUtils.CurrentExperence = 0;
        LevelUpBtn.gameObject.SetActive(false);
        GameController._instance.OpenPriceGiftPanel();
        GameController._instance.m_MapRoot.UnLockNextMapState();
    }
    /// <summary>
    /// When the SDK check passes, money is multiplied by 9999 and the level is raised by five,
    /// capped at the last levelCost index. For example, level 18 with 20 entries becomes 19. Unlock
    /// buttons are rechecked for every area from index 1 on.
    /// </summary>
    public void OpenSetting()
    {
        _setingAnim.Play();
        if(SDKSupervisorDemo._ins.IsShowBT())
        {
            GameDataUtils.CurrentMoney *= BigInteger.Parse("9999");
            GameDataUtils.LevelNum = Mathf.Min(GameDataUtils.LevelNum + 5, GameDataUtils.levelCost.Count - 1);
            for (int i = 1; i < GameDataUtils.MapUnLockInfoList.Count; i++)
            {
                GameController._instance.m_MapRoot.mMapGroupItemList[i].CheckUnLockButton();
            }
        }

        GameController._instance.OpenSettingPannel();
    }
    /// <summary>
    /// If the current area is unlocked, it only enables the button and hides the lock. Otherwise it
    /// disables the button, shows the lock, blanks the cost, shows "-" as the level and greys the
    /// button. The check methods below then skip their unlocked-only branch.
    /// </summary>
    public void BtnIsLock(Button btn, Image btnBgImg, Image lockImg, Text costText, Text levelTex)
    {
        if (GameDataUtils.mapIsUnLock[_mapId])
        {
            btn.interactable = true;
            lockImg.gameObject.SetActive(false);
        }
        else
        {
            btn.interactable = false;
            lockImg.gameObject.SetActive(true);
            costText.text = string.Empty;
            levelTex.text = "-";
            ButtonTurnToGrey(btnBgImg, levelTex);
            return;
        }
    }

    /// <summary>
    /// Pulses the level, cost and lock widgets together, tweening a shared scale from one up to
    /// targetScale and back. Each half takes timeCount seconds, so the whole pulse lasts 0.2
    /// seconds.
    /// </summary>
    public void DoDweenBtn(Text levelText,Text costText,Image lockImg)
    {
        Vector3 starvec3 = Vector3.one;
        Tween scaleUpTween = DOTween.To(() => starvec3, x => starvec3 = x, targetScale, timeCount).OnUpdate(() =>
        {
            levelText.transform.localScale = starvec3;
            costText.transform.localScale = starvec3;
            lockImg.transform.localScale = starvec3; ;

        });
        scaleUpTween.OnComplete(() =>
        {
            starvec3 = targetScale;
            DOTween.To(() => starvec3, x => starvec3 = x, Vector3.one, timeCount).OnUpdate(() =>
            {
                levelText.transform.localScale = starvec3;
                costText.transform.localScale = starvec3;
                lockImg.transform.localScale = starvec3;
            });
        });
    }

    /// <summary>
    /// Pulses all three buttons' widgets only when the area differs from the last pulsed one, so
    /// the quarter-second refresh does not pulse them repeatedly.
    /// </summary>
    public void SetDoDweenUi(Text levelText1, Text costText1, Image lockImg1, Text levelText2, Text costText2, Image lockImg2, Text levelText3, Text costText3, Image lockImg3)
    {
        if (tempMapId != _mapId)
        {
            DoDweenBtn(levelText1, costText1, lockImg1);
            DoDweenBtn(levelText2, costText2, lockImg2);
            DoDweenBtn(levelText3, costText3, lockImg3);
            tempMapId = _mapId;
        }
    }

    /// <summary>
    /// 迎宾兔判断
    /// </summary>
    public void GuestCheckInfo()
    {
        BtnIsLock(GuestBtn, serviceImage, serviceBtnLockImg, gusetCost, gusetLevel);
        if (GameDataUtils.mapIsUnLock[_mapId])
        {
            BigInteger currentMoney = GameDataUtils.CurrentMoney;
            int currentGuestLevel = GameDataUtils.currenGuestLevelList[_mapId];
            BigInteger gusetPriceList = GameDataUtils._mapbtnLevelUpInfoList[_mapId][GameDataUtils.currenGuestLevelList[_mapId]].guestLvUpCost;
            int currentGuestIndex = GameDataUtils.currenGuestLevelList[_mapId];
            gusetLevel.text = "/" + GameDataUtils._mapbtnLevelUpInfoList[_mapId][GameDataUtils.currenGuestLevelList[_mapId]].guest.ToString() + "s";
            gusetCost.text = "$" + GameDataUtils.getUnitOnePointString(gusetPriceList);

            if (currentMoney >= gusetPriceList && currentGuestIndex < (_listCout - 1))
            {
                GuestBtn.interactable = true;
                ButtonTurnNormal(serviceImage, gusetCost);
            }
            else
            {
                if (currentGuestIndex >= (_listCout - 1))
                {
                    gusetCost.text = TextLanguageMessage.ChangeLanguage("满级");
                }
                GuestBtn.interactable = false;
                ButtonTurnToGrey(serviceImage, gusetCost);
                return;
            }
        }
    }
    /// <summary>
    /// Buys one guest level for the current area. The price is read before the level increments, so
    /// it is the current level's cost. The money is captured before and after the purchase and
    /// dispatched so SetMoney can animate the change. The button is disabled, and the closing
    /// GuestCheckInfo re-enables it if the next level is affordable.
    /// </summary>
    public void GuestLvUp()
    {
        int currenGuestLevel = GameDataUtils.currenGuestLevelList[_mapId];
        BigInteger guestPrice = GameDataUtils._mapbtnLevelUpInfoList[_mapId][GameDataUtils.currenGuestLevelList[_mapId]].guestLvUpCost;
        if (currenGuestLevel > _listCout - 1)
        {
            return;
        }
        if (GameDataUtils.CurrentMoney >= guestPrice && currenGuestLevel < (_listCout - 1))
        {
            _serviceAnim.Play();
            ceObj.beforeMoney = GameDataUtils.CurrentMoney;
            GameDataUtils.currenGuestLevelList[_mapId] += 1;
            GameDataUtils.CurrentMoney -= guestPrice;
            ceObj.afterMoney = GameDataUtils.CurrentMoney;
            CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceObj);
            GuestBtn.interactable = false;
            GameController._instance.m_MapRoot.mMapGroupItemList[_mapId].BookSeatUpEffectsPlay();

            GameController._instance.LineLevelUpCountTime++;
        }
        GuestCheckInfo();
    }
    /// <summary>
    /// Greyed look shared by locked, unaffordable and maxed buttons: grey sprite plus grey cost
    /// text.
    /// </summary>
    public void ButtonTurnToGrey(Image img, Text Tex)
    {
        img.sprite = greyBtnImage;
        Tex.color = greyColor;
    }
    public void ButtonTurnNormal(Image img, Text Tex)
    {
        img.sprite = normalBtnImage;
        Tex.color = Color.white;
    }

    /// <summary>
    /// 速剪兔判断
    /// </summary>
    public void CustomerCutSpeedCheckInfo()
    {
        BtnIsLock(CustomerCutHairSpeedBtn, speedImage, speedBtnLockImg, customerCutHairCost, customerCutHairLevel);
        if (GameDataUtils.mapIsUnLock[_mapId])
        {
            BigInteger currentMoney = GameDataUtils.CurrentMoney;
            BigInteger customCutHairSpeedPriceList = GameDataUtils._mapbtnLevelUpInfoList[_mapId][GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId]].cutSpeedLvCost;
            int currenCustomCutHairSpeedLevel = GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId];
            customerCutHairLevel.text = TextLanguageMessage.ChangeLanguage("lv") + (GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId] + 1).ToString();
            customerCutHairCost.text = "$" + GameDataUtils.getUnitOnePointString(customCutHairSpeedPriceList);

            if (currentMoney >= customCutHairSpeedPriceList && currenCustomCutHairSpeedLevel < (_listCout - 1))
            {
                CustomerCutHairSpeedBtn.interactable = true;
                ButtonTurnNormal(speedImage, customerCutHairCost);
            }
            else
            {
                if (currenCustomCutHairSpeedLevel >= (_listCout - 1))
                {
                    customerCutHairCost.text = TextLanguageMessage.ChangeLanguage("满级");
                }
                CustomerCutHairSpeedBtn.interactable = false;
                ButtonTurnToGrey(speedImage, customerCutHairCost);
                return;
            }
        }
    }
    /// <summary>
    /// Buys one cut-speed level at the current level's price and dispatches the money change. It
    /// plays the seat effect for the area and re-runs the check inside the purchase branch, so a
    /// failed purchase leaves the button as the last refresh set it.
    /// </summary>
    public void CustomCutHairSpeedLvUp()
    {
        int custonCutHairSpeedLevel = GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId];
        BigInteger customCutHairPrice = GameDataUtils._mapbtnLevelUpInfoList[_mapId][GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId]].cutSpeedLvCost;
        if (custonCutHairSpeedLevel > _listCout - 1 && GameDataUtils.CurrentMoney >= customCutHairPrice)
        {
            return;
        }

        if (GameDataUtils.CurrentMoney >= customCutHairPrice && custonCutHairSpeedLevel < (_listCout - 1))
        {
            _speedAnim.Play();
            ceObj.beforeMoney = GameDataUtils.CurrentMoney;
            GameDataUtils.CurrentMoney -= customCutHairPrice;
            ceObj.afterMoney = GameDataUtils.CurrentMoney;
            CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceObj);
            GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId] += 1;
            CustomerCutHairSpeedBtn.interactable = false;
            GameController._instance.m_MapRoot.mMapGroupItemList[_mapId].SeatUpEffectsPlay();
            CustomerCutSpeedCheckInfo();
            GameController._instance.LineLevelUpCountTime++;
        }
    }


    /// <summary>
    /// 钱袋兔判断
    /// </summary>
    public void moneyCheckInfo()
    {
        BtnIsLock(MoneyBtn, profitImage, profitBtnLockImg, moneyCost, moneyLevel);
        if (GameDataUtils.mapIsUnLock[_mapId])
        {
            BigInteger currentMoney = GameDataUtils.CurrentMoney;
            BigInteger moneyBtnPriceList = GameDataUtils._mapbtnLevelUpInfoList[_mapId][GameDataUtils.currenMoneyLevelList[_mapId]].moneyLvUpCost;
            int currenMoneyLevel = GameDataUtils.currenMoneyLevelList[_mapId];

            moneyLevel.text = "$ x" + GameDataUtils.getUnitOnePointString(GameDataUtils._mapbtnLevelUpInfoList[_mapId][GameDataUtils.currenMoneyLevelList[_mapId]].money);
            moneyCost.text = "$" + GameDataUtils.getUnitOnePointString(moneyBtnPriceList);

            if (currentMoney >= moneyBtnPriceList && currenMoneyLevel < (_listCout - 1))
            {
                MoneyBtn.interactable = true;
                ButtonTurnNormal(profitImage, moneyCost);
            }
            else
            {
                if (currenMoneyLevel >= (_listCout - 1))
                {
                    moneyCost.text = TextLanguageMessage.ChangeLanguage("满级");
                }
                MoneyBtn.interactable = false;
                ButtonTurnToGrey(profitImage, moneyCost);
                return;
            }
        }
    }
    /// <summary>
    /// Buys one money level. Money is subtracted before the level increments, and the before and
    /// after amounts are dispatched for the label animation. The table effect plays, and
    /// moneyCheckInfo then re-evaluates the button.
    /// </summary>
    public void MoneyLvUp()
    {
        int currenMoneyLevel = GameDataUtils.currenMoneyLevelList[_mapId];
        BigInteger moneyBtnPrice = GameDataUtils._mapbtnLevelUpInfoList[_mapId][GameDataUtils.currenMoneyLevelList[_mapId]].moneyLvUpCost;
        if (currenMoneyLevel > _listCout - 1)
        {
            return;
        }

        if (GameDataUtils.CurrentMoney >= moneyBtnPrice && currenMoneyLevel < (_listCout - 1))
        {
            _profitAnim.Play();
            ceObj.beforeMoney = GameDataUtils.CurrentMoney;
            GameDataUtils.CurrentMoney -= moneyBtnPrice;
            GameDataUtils.currenMoneyLevelList[_mapId] += 1;
            ceObj.afterMoney = GameDataUtils.CurrentMoney;
            CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceObj);

            MoneyBtn.interactable = false;
            GameController._instance.m_MapRoot.mMapGroupItemList[_mapId].TableUpEffectsPlay();
            GameController._instance.LineLevelUpCountTime++;
        }
        moneyCheckInfo();
    }
    /// <summary>
    /// Calls SetActive only when the object's own active flag differs from the requested state, so
    /// repeated calls leave an already matching object untouched.
    /// </summary>
    public void SetgameObjSetActive(GameObject obj, bool isOpen)
    {
        if (isOpen)
        {
            if (!obj.gameObject.activeSelf)
            {
                obj.gameObject.SetActive(isOpen);
            }
            else
            {
                return;
            }
        }
        if (!isOpen)
        {
            if (obj.gameObject.activeSelf)
            {
                obj.gameObject.SetActive(isOpen);
            }
            else
            {
                return;
            }
        }

    }

    /// <summary>
    /// Switches the shown area and refreshes all three upgrade buttons at once, without waiting for
    /// the next refresh tick. The label pulse runs on that next tick, when SetDoDweenUi sees the
    /// new id.
    /// </summary>
    void SetMapId(string keyName, CEventObj CEventObj)
    {
        _mapId = CEventObj.MapId;
        GuestCheckInfo();
        moneyCheckInfo();
        CustomerCutSpeedCheckInfo();
    }
}
