/*
 * Controls one barber in a UI scene: Awake finds the four seats, their lock icons, the timer bar,
 * the price text and the body sprites by child path, and Start applies the table's hair and
 * colours. A cut follows a fixed order: Walk turns the body and tweens it to a seat, MoveFinish
 * turns it back and calls BarberMoveFinish, and then Cutiing stores the finish steps in
 * TimeCountOver and starts CountTime. CountTime calls itself every 0.1 s and fills the bar until
 * the count reaches 1, then runs those steps, which free the seat and end with the customer
 * leaving. A tap buff (isAddSpeedBufTime) or the shared "SpeedUp" buff swaps in the values of the
 * map's top level. SetAnimationFrash recomputes the animator speed before every trigger and on
 * each "EventAnimationFrash" event.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using CommonWorkFlow;
using UnityEngine.UI;


public class BarberBase : MonoBehaviour
{
    public bool IsCutting { get { return _isCutting; } }

    public CommonWorkFlow.Callback BarberMoveFinish
    {
        set
        {
            _BarberMoveFinish = value;
        }
        get
        {
            return _BarberMoveFinish;
        }
    }

    public CommonWorkFlow.Callback TimeCountOver
    {
        set
        {
            timeCountOver = value;
        }
        get
        {
            return timeCountOver;
        }
    }


    /// <summary>
    /// One flag per seat, true while the seat is locked; Awake creates four, all locked.
    /// </summary>
    public List<bool> SeatIsLock { get { return seatIsLock; } }
   
    public  float FaceBarAngle;
    private string strId;

    private Vector2 _targetPos;
    private Vector2 _beginPos;
    private bool _isCutting = false;
    private float _moveSpeed;
    private float _cutSpeed;
    private RectTransform selfRectTransform;
    private List<Vector2> seatPosList;

    private string _tableID;
    [SerializeField]
    private int _mapId;

    private float barberPosY;
    [HideInInspector]
    public int NowSeatID = 0;

    private CommonWorkFlow.Callback _BarberMoveFinish;
    private CommonWorkFlow.Callback _CurBeginMove;
    private HCTweenLocalRotation hctRotation;
    private int localSeatIndex = 0;
    private List<bool> _barBerSeat;
    private RectTransform cuthairTimeBarRoot;
    private Vector2 cuthairTimeBarRootVec2;
    private Image cuthairTimeBar;
    private int dretion = 1;
    private float faceTospeed = 0.2f;
    private Animator animator;
    private Transform barberSpriteGroup;
    private List<SpriteRenderer> seatLockIconList;
    [HideInInspector]
    private List<bool> seatIsLock;

    private Text priceText;
    private RectTransform _priceTextRect;
    private Color _priceTexaplha;
    private Color _priceTexaplhaNull;

    private HCTweenTextAlpha priceTextAlpha;
    private HCTweenRectTranPosition priceRectPosition;

    private Transform BarberBodyImage;
    private SpriteRenderer LeftFootImage;
    private SpriteRenderer RightFootImage;
    private SpriteRenderer TummyImage;
    private SpriteRenderer LeftHandImage;
    private SpriteRenderer RightHandImage;
    private SpriteRenderer LeftArmImage;
    private SpriteRenderer RightArmImage;
    private SpriteRenderer ShoulderImage;
    private SpriteRenderer MouthImage;
    private SpriteRenderer HairStyleImage;
    private SpriteRenderer LaceImage;
    private SpriteRenderer faceImage;
    [SerializeField]
    private bool isAddSpeedBufTime;
    Quaternion QuaternionTarget = Quaternion.identity;
    Sprite sitSprite;
    Sprite lockSprite;
    private bool _isWalk = false;
    private bool isCounttimeOver = false;
    private bool _faceBubbleIsOpen = false;


    private Transform RoationPointRoot;
    private int tableNum;
    private int barberIndex;

    private CommonWorkFlow.Callback FaceToOver;
    private Quaternion targetAngle;
    private float _cLoopAngle;
    private float sideDir;
    private float currentAngleToBar;
    private float stepTime = 0.2f;

    void Awake()
    {
        seatPosList = new List<Vector2>();
        seatLockIconList = new List<SpriteRenderer>();
        selfRectTransform = GetComponent<RectTransform>();
        seatIsLock = new List<bool>();
        barberPosY = selfRectTransform.anchoredPosition.y;

        // The parent must hold children BarberSeat1 to BarberSeat4 and tab1/Image to tab4/Image;
        // the four lists share these indices.
        for (int i = 0; i < 4; i++)
        {
            Vector2 pos = transform.parent.Find("BarberSeat" + (i + 1)).GetComponent<RectTransform>().anchoredPosition;
            seatPosList.Add(pos);
            var seatpic = transform.parent.Find("tab" + (i + 1) + "/Image").GetComponent<SpriteRenderer>();
            seatLockIconList.Add(seatpic);
            seatIsLock.Add(true);
        }

        // The object's name goes into scheduler keys, keeping one barber's scheduled calls apart
        // from another's.
        strId = gameObject.name;

        cuthairTimeBar = transform.Find("RoationPoint/bar/patientBar").GetComponent<Image>();
        cuthairTimeBarRoot = transform.Find("RoationPoint/bar").GetComponent<RectTransform>();
        // Saved so that OpenCloseTimeBar can bring the bar back after it is moved far off screen.
        cuthairTimeBarRootVec2 = cuthairTimeBarRoot.anchoredPosition;
        cuthairTimeBar.fillAmount = 0;
        OpenCloseTimeBar(false);
        animator = transform.Find("RoationPoint/barber_01").GetComponent<Animator>();
        barberSpriteGroup = transform.Find("RoationPoint/barber_01");
        hctRotation = GetComponent<HCTweenLocalRotation>();



        priceText = transform.Find("priceTex").GetComponent<Text>();
        priceTextAlpha = priceText.GetComponent<HCTweenTextAlpha>();
        _priceTextRect = priceText.GetComponent<RectTransform>();

        // Two copies of the text colour, opaque and fully clear; the price starts clear until
        // OpenGoldText shows it.
        _priceTexaplha = new Color(priceText.color.r, priceText.color.g, priceText.color.b, 1);
        _priceTexaplhaNull = new Color(priceText.color.r, priceText.color.g, priceText.color.b, 0);

        priceText.color = _priceTexaplhaNull;

        priceRectPosition = priceText.GetComponent<HCTweenRectTranPosition>();

        BarberBodyImage = transform.Find("RoationPoint/barber_01");
        RoationPointRoot = transform.Find("RoationPoint");
        LeftFootImage = transform.Find("RoationPoint/barber_01/zhongkong/L_jiao").GetComponent<SpriteRenderer>();
        RightFootImage = transform.Find("RoationPoint/barber_01/zhongkong/R_jiao").GetComponent<SpriteRenderer>();

        LeftHandImage = transform.Find("RoationPoint/barber_01/zhongkong/jianbang/R_shoubi/shuzishou").GetComponent<SpriteRenderer>();
        RightHandImage = transform.Find("RoationPoint/barber_01/zhongkong/jianbang/L_shoubi/jiandaoshou").GetComponent<SpriteRenderer>();

        LeftArmImage = transform.Find("RoationPoint/barber_01/zhongkong/jianbang/L_shoubi").GetComponent<SpriteRenderer>();
        RightArmImage = transform.Find("RoationPoint/barber_01/zhongkong/jianbang/R_shoubi").GetComponent<SpriteRenderer>();
        ShoulderImage = transform.Find("RoationPoint/barber_01/zhongkong/jianbang").GetComponent<SpriteRenderer>();

        MouthImage = transform.Find("RoationPoint/barber_01/zhongkong/tou/zuiba").GetComponent<SpriteRenderer>();
        HairStyleImage = transform.Find("RoationPoint/barber_01/zhongkong/tou/Hair").GetComponent<SpriteRenderer>();
        faceImage = transform.Find("RoationPoint/barber_01/zhongkong/tou").GetComponent<SpriteRenderer>();
        TummyImage = transform.Find("RoationPoint/barber_01/zhongkong/duzhi").GetComponent<SpriteRenderer>();

        sitSprite = PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.HairCutMainPack), "sit");
        lockSprite = PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.HairCutMainPack), "unlockpos");
        // Removed again in OnDestroy, so the event never reaches a destroyed barber.
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("EventAnimationFrash", EventAnimationFrash);
    }
    void OnDestroy()
    {
        CommonFlowEventMonitor._ins.RemoveDBEventListener("EventAnimationFrash", EventAnimationFrash);
    }
    void Start()
    {
        animator.transform.SetAsFirstSibling();
        Builderbarber();
    }

    public void ControlUnlockSeatIcon()
    {
        
        // The table holds four entries per map, indexed by tableNum + _mapId * 4: map 1, table 2
        // reads index 5. IsLockSeat relocks all four seats first, so a value of 2 leaves seats 0
        // to 2 open and seat 3 locked.
        int maxSeatId = GameDataUtils.seatLevel[tableNum + _mapId * 4];
        IsLockSeat();
        for (int i = 0; i < maxSeatId + 1; i++)
        {
            
            seatLockIconList[i].sprite = sitSprite;
            seatIsLock[i] = false;
        }
    }

    public void IsLockSeat()
    {
        for (int i = 0; i < 4; i++)
        {
            seatLockIconList[i].sprite = lockSprite;
            seatIsLock[i] = true;
        }
    }

    public void BarberBodyImageIsOpen(bool isOpen)
    {
       
        // The look is rebuilt before the body is shown; SetActive is called only when the state
        // actually changes.
        if (isOpen)
        {
            Builderbarber();
        }
        if (BarberBodyImage.gameObject.activeSelf && !isOpen)
        {
            BarberBodyImage.gameObject.SetActive(false);
        }
        if (!BarberBodyImage.gameObject.activeSelf && isOpen)
        {
            BarberBodyImage.gameObject.SetActive(true);
        }
    }

    public void GetTableIdMapId(string tableID,int mapId)
    {
        _tableID = tableID;
        _mapId =mapId;
        // Reads everything after the fifth character as a 1-based table number, so an ID such as
        // "table3" gives tableNum 2.
        tableNum = int.Parse(_tableID.Substring(5)) - 1;
    }

    public void OpenShakeHeadFaceFont() {
        SetAnimation("idleLook");
    }

    public void CheckIdleStage()
    {
        // Runs once per idle period, and only after guide progress reaches 5; the flag is cleared
        // near the end of a cut.
        if (_faceBubbleIsOpen || GameDataUtils.IsFinishNewPlayerGuide < 5)
            return;
        _faceBubbleIsOpen = true;
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            // The head shake plays only if, two seconds later, the animator's base layer is still
            // in the "stop" state.
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("stop")) return;
            OpenShakeHeadFaceFont();
        }, 2f, "CheckIdleStage" + strId + _tableID + _mapId.ToString());
    }

    public void Builderbarber()
    {
        PeopleSkinClothesColorInfo colorInfo = new PeopleSkinClothesColorInfo();
        colorInfo = GameDataUtils.SkinClothesColorInfoList[barberIndex][tableNum + _mapId * 4];
        // The key joins the 1-based map and table numbers: map 0, table 2 gives "13-1". Without a
        // match the current hair sprite stays.
        string key = (_mapId + 1).ToString() + (tableNum + 1).ToString() + "-1";
        if (GameController._instance.m_MapRoot.spriteDic.ContainsKey(key))
        {
            HairStyleImage.sprite = GameController._instance.m_MapRoot.spriteDic[key];
        }
        changeColor(colorInfo);
    }

    public Sprite GetPackSprite(string pictureName)
    {
        return PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.peopleHairStyle), pictureName);
    }

    public void changeColor(PeopleSkinClothesColorInfo colorInfo)
    {
        // The face and both hands share the skin colour; the tummy, lace and hair sprites are not
        // tinted here.
        MouthImage.color = colorInfo.mouthColorStr;
        faceImage.color = colorInfo.skinColorStr;
        LeftHandImage.color = colorInfo.skinColorStr;
        RightHandImage.color = colorInfo.skinColorStr;
        ShoulderImage.color = colorInfo.bodyColorStr;
        LeftArmImage.color = colorInfo.armColorStr;
        RightArmImage.color = colorInfo.armColorStr;
        LeftFootImage.color = colorInfo.pantsAndSkirtColorStr;
        RightFootImage.color = colorInfo.pantsAndSkirtColorStr;
    }

    /// <summary>
    /// 理发师移动
    /// </summary>
    private void BarberMove(Vector2 targetPos)
    {
        _isWalk = true;
        if (isAddSpeedBufTime || GameDataUtils._AllBuffsList["SpeedUp"].isOpen)
        {
            // The tween time falls as the level rises: level 7.25 gives 1 - 0.5 + 0.1 = 0.6 s.
            // Under either buff the map's top level sets it.
            tempMoveSpeed = 1 - GameDataUtils._mapbtnLevelUpInfoList[_mapId][GameDataUtils.GetMapbtnLevelUpInfoListMaxLength(_mapId)].custemerBarberMoveSpeed / 14.5f + 0.1f;
        }
        else
        {
            tempMoveSpeed = _moveSpeed;
        }
        // Tweens the anchored position over tempMoveSpeed seconds, then turns the body back and
        // clears the walking flag.
        DOTween.To(() => selfRectTransform.anchoredPosition, x => selfRectTransform.anchoredPosition = x, targetPos, tempMoveSpeed).OnComplete(() =>
        {
            MoveFinish();
                _isWalk = false;
        });
    }

    /// <summary>
    /// 发送走路指令 targetSeatId 代表目标座位，moveSpeed 为自定义的移动速度(LV)
    /// </summary>
    public void Walk(int targetSeatId,float moveSpeed)
    {
        _targetPos = seatPosList[targetSeatId];
        // Same formula as the buffed case: the first-level 7.65 gives 1 - 0.528 + 0.1, about 0.572
        // s.
        _moveSpeed = 1 - moveSpeed / 14.5f + 0.1f;

        // Both positions are taken with z = 0, so only the z of the cross product is nonzero; its
        // sign picks the side to turn to, and 0 means no turn.
        sideDir = Vector3.Cross(_targetPos, transform.localPosition).z;

        if (sideDir < 0)
        {
            faceToTween(-90);
        }
        else if (sideDir > 0)
        {
            faceToTween(90);
        }
        else if (sideDir == 0)
        {
        }
        SetAnimation("StopToWalk");
        BarberMove(_targetPos);
        // Set as soon as the walk starts, not when it ends.
        NowSeatID = targetSeatId;
    }

    /// <summary>
    /// 理发师到达理发点
    /// </summary>
    public void MoveFinish()
    {
        // localEulerAngles.z reads a -90° turn back as 270, so tweening to 360 undoes it by +90°,
        // while 90 returns to 0.
        if (sideDir < 0)
        {
            faceToTween(360);
        }
        else if (sideDir > 0)
        {
            faceToTween(0);
        }

        if (BarberMoveFinish != null)
        {
            BarberMoveFinish();
        }
    }

    void faceToTween(float angle)
    {
        // Tweens a copy of the current z angle and writes it back every frame, so only the z
        // rotation of RoationPointRoot changes.
        _cLoopAngle = RoationPointRoot.localEulerAngles.z;
        DOTween.To(() => _cLoopAngle, x => _cLoopAngle = x, angle, faceTospeed).OnUpdate(() =>
        {
            RoationPointRoot.localEulerAngles = Vector3.forward * _cLoopAngle;
        }).OnComplete(() =>
        {
            if (FaceToOver != null)
            {
                FaceToOver();
            }
        });
    }

    public void FaceToBar()
    {
        // Atan2(0, 0) is 0, so the rotation is reset to identity, and the method reschedules
        // itself every 0.01 s under a fixed key.
        Vector2 baseVec = new Vector2(0, 0);
        var degree = Mathf.Atan2(baseVec.y, baseVec.x) * Mathf.Rad2Deg;
        transform.localRotation = Quaternion.AngleAxis(degree, Vector3.forward);
        GameController._instance.mLogicScheduler.Schedule(() => { FaceToBar(); }, 0.01f, "FaceToBar" + strId + _tableID + _mapId.ToString()); 
    }

    /// <summary>
    /// 停止所有操作，设置默认视图
    /// </summary>
    public void StopAllAnima(CustomBase _cur)
    {
        _cur.PlayAnimation("idle");
    }

    /// <summary>
    /// 开始理发
    /// </summary>
    public void Cutiing(CustomBase _cur, int Seatindex ,List<bool> _bar, Callback cbfinishCut , float cutSpped)
    {
        // Kept in fields because the TimeCountOver steps use them after the count ends.
        _cutSpeed = cutSpped;
        localSeatIndex = Seatindex;
        _barBerSeat = _bar;
        _isCutting = true;
        // While this is true, SetAnimationFrash uses the buffed cut speed during a buff.
        isCounttimeOver = true;    
        SetAnimation("WalkToCut");
        _cur.PlayCuttingEffects();
        // Called by CountTime when the bar fills. The seat is freed at once; "idleShare2Stop"
        // plays 2 s later, the barber is free again at 3 s, and the customer leaves at 4 s.
        TimeCountOver = () => {
            isCounttimeOver = false;
            if (cbfinishCut != null)
                cbfinishCut();
            _cur.ChangeHairStyle();
            SetAnimation("CutToidleShare");
            _cur.OpenLoveFaceLookMirror();
            _cur.StopCuttingEffect();
            _cur.WalkfinishSeatNUll(_barBerSeat, localSeatIndex);
            GameController._instance.mLogicScheduler.Schedule(() =>
            {
                SetAnimation("idleShare2Stop");
                GameController._instance.mLogicScheduler.Schedule(() =>
                {
                    _faceBubbleIsOpen = false;
                    _isCutting = false;
                    GameController._instance.mLogicScheduler.Schedule(() =>
                    {
                        _cur.Leave();
                    }, 1f, string.Empty);
                }, 1f, string.Empty);
            }, 2f, string.Empty);
            // The first finished cut moves guide progress from 0 to 1 and starts the guide's
            // second step.
            if (GameDataUtils.IsFinishNewPlayerGuide <= 0)
            {

                GameDataUtils.IsFinishNewPlayerGuide = 1;
                SDKSupervisorDemo.GADesignEvent("Guide_click");
                GameController._instance.m_MapRoot.PrePareNewPlayerGuideSecondStep();
            }

        };
        OpenCloseTimeBar(true);
        CountTime(tempStepTimeSpeed);
    }

    /// <summary>
    /// 设置动画状态
    /// </summary>
    public void SetAnimation(string triggerName)
    {
        // The speed is set before the trigger so the new state starts at the current rate.
        SetAnimationFrash();
        animator.SetTrigger(triggerName);
    }

    private float tempMoveSpeed;
    private float tempAnSpeed;
    private float _anSpeed;
    private float _animationAddSpeeed;
    public void SetAnimationFrash()
    {
        _anSpeed = GameDataUtils._mapbtnLevelUpInfoList[_mapId][GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId]].barberAnimationSpeed;
        if (isAddSpeedBufTime)
        {

            // During a cut a buff uses the top level's cutSpeed; otherwise the current level's
            // animation speed applies. The tap buff is checked first, and only the shared buff
            // scales the sprites.
            if (isCounttimeOver)
            {
                tempAnSpeed = GameDataUtils._mapbtnLevelUpInfoList[_mapId][GameDataUtils.GetMapbtnLevelUpInfoListMaxLength(_mapId)].cutSpeed;
            }else
                tempAnSpeed = _anSpeed;

        }
        else if (GameDataUtils._AllBuffsList["SpeedUp"].isOpen)
        {
            if (isCounttimeOver)
            {
                enlargeLocalScale();
                tempAnSpeed = GameDataUtils._mapbtnLevelUpInfoList[_mapId][GameDataUtils.GetMapbtnLevelUpInfoListMaxLength(_mapId)].cutSpeed;
            }
            else
            {
                DislargeLocalScale();
                tempAnSpeed = _anSpeed;
            }
        }
        else
        {
            tempAnSpeed = _anSpeed;
        }
        animator.speed = tempAnSpeed;
    }

    public void CountTime(float time)
    {
        // Each tick adds 0.1 / cutSpeed. With a cutSpeed of 0.25 the count goes 0.4, 0.8, 1.2, so
        // the bar is done on the third call, 0.2 s after the start. The buff check is made on
        // every tick, so a change mid-cut alters the pace of what is left.
        if (isAddSpeedBufTime || GameDataUtils._AllBuffsList["SpeedUp"].isOpen)
        {
            stepTime = 1 / GameDataUtils._mapbtnLevelUpInfoList[_mapId][GameDataUtils.GetMapbtnLevelUpInfoListMaxLength(_mapId)].cutSpeed;
            stepTime *= 0.1f;
        }
        else
        {
            stepTime = 1 / _cutSpeed;
            stepTime *= 0.1f;
        }
        CurrentTime += stepTime;
        float value = CurrentTime / 1f;

        if (CurrentTime >= 1)
        {
            // The count is reset before the callback so the next cut starts from zero; the last
            // tick returns without tweening the bar.
            CurrentTime = 0;
            OpenCloseTimeBar(false);
            if (TimeCountOver != null)
                TimeCountOver();
            return;
        }

        DOTween.To(() => cuthairTimeBar.fillAmount, x => cuthairTimeBar.fillAmount = x, value, 0.1f);

        // The next tick comes 0.1 s later, and the key is built from the table and map IDs.
        GameController._instance.mLogicScheduler.Schedule(() => { CountTime(time); }, 2 * 0.05f, "CountTime" + _tableID + _mapId.ToString());
    }

    private float CurrentTime;
    private CommonWorkFlow.Callback timeCountOver;

    public void OpenCloseTimeBar(bool isOpen)
    {
        if (isOpen)
        {
            cuthairTimeBar.fillAmount = 0;
            cuthairTimeBarRoot.anchoredPosition = cuthairTimeBarRootVec2;
        }
        else
        {
            // Hides the bar by moving it 20000 units away; it stays active.
            cuthairTimeBarRoot.anchoredPosition = Vector2.one * 20000;
        }
    }

    public void OpenGoldText(string goldNum)
    {
        priceText.gameObject.SetActive(true);
        priceText.text = goldNum;
        priceText.color = _priceTexaplha;

        // Replaced on each call: once the text has risen, its alpha tween plays.
        priceRectPosition.OnComplete = () =>
         {
             priceTextAlpha.PlayForward();
         };

        priceRectPosition.PlayForward();
    }

    public void AddSpeed()
    {
        // Ignored while the shared buff is on, since that buff already gives the top speeds.
        if (GameDataUtils._AllBuffsList["SpeedUp"].isOpen)
        {
            return;
        }

        isAddSpeedBufTime = true;
        SetAnimationFrash();
        // While a pulse is pending, further taps do not enlarge again: the sprites grow to 130
        // over 0.2 s and shrink to 100 over 0.3 s once 0.3 s have passed.
        if (!canSetScaleAgain)
        {
            canSetScaleAgain = true;
            enlargeLocalScale();
        }
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            DislargeLocalScale();
            canSetScaleAgain = false;
        }, 1f * 0.3f, "barberScaleReSet" + _tableID + _mapId.ToString());
    }
    bool canSetScaleAgain;
    void DislargeLocalScale()
    {
        DOTween.To(() => barberSpriteGroup.localScale, x => barberSpriteGroup.localScale = x, Vector3.one * 100, 1f * 0.3f);
    }

    void enlargeLocalScale()
    {
        DOTween.To(() => barberSpriteGroup.localScale, x => barberSpriteGroup.localScale = x, Vector3.one * 130, 1f * 0.2f);
    }

    public void ResetSpeed()
    {
        // Clears the tap buff and recomputes the animator speed straight away.
        isAddSpeedBufTime = false;
        SetAnimationFrash();
    }

    [SerializeField]
    private float tempStepTimeSpeed;

    public void EventAnimationFrash(string keyName, CEventObj CEventObj)
    {
        SetAnimationFrash();
    }
}
