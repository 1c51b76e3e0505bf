/*
 * Runs one barbershop map: its four barber tables, the booking desk that queues customer orders,
 * the map-unlock button, the pedestrians and cars on the street outside, and the VIP customer
 * visit. The owner sets _mapId and calls initMapId, which finds the scene objects and wires the
 * buttons. Unity's Start then launches self-rescheduling loops on the shared LogicScheduler. These
 * loops refresh the table buttons, hand queued orders to free seats, add walk-in customers, and
 * time the VIP visits. Progress lives in static GameDataUtils arrays indexed by map id, or by the
 * global table index table + 4 * _mapId, so every map instance reads and writes the same save
 * state. Money changes are announced through the "SetMainTableUIMoney" event, using a CEventObj
 * that records the before and after amounts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Numerics;
using DG.Tweening;
using CommonWorkFlow;
using System;
using UnityEngine.EventSystems;

/// <summary>
/// Expects a child hierarchy with "table/table1".."table4", "BookSeat", "vip", "StreetRoot", "bg"
/// and, for maps other than 0, "LockMap"; initMapId looks these up by path, so renaming a child
/// breaks it.
/// </summary>
public class MapGroupItem : MonoBehaviour
{
    [HideInInspector]
    public List<MineBarberCtrl> mineBarberCtrlList;
    /// <summary>
    /// Booking orders waiting for a seat: EnQueueCustomOrderInforQueue adds them, and
    /// LoopCheckBarberSeatMap removes them one at a time through DeQueueCustomOrderInforQueue.
    /// </summary>
    private Queue<CustomOrderInfor> _CustomOrderInforQueue;

    /// <summary>
    /// Shared marker returned by DeQueueCustomOrderInforQueue when there is no order; callers test
    /// the result with Equals against this same field.
    /// </summary>
    private CustomOrderInfor nullOrderInfor;

    /// <summary>
    /// Must be set before initMapId runs; it selects this map's rows in every GameDataUtils table
    /// and offsets table indices, e.g. map 2, table 1 is global table 9.
    /// </summary>
    public int _mapId;
    //升级按钮集合
    private List<Image> _LevelUpBtnImageList;
    private List<Text> _tableleelUpTextList;
    private List<Transform> _tableleelUpLockList;
    private List<Text> _UnlockTipTextList;

    /// <summary>
    /// Multiplying a color by this keeps its RGB and sets alpha to 0, which is how
    /// SetgameObjSetActive hides an Image or Text.
    /// </summary>
    private Color _ColorAplhaZero = new Color(1, 1, 1, 0);
    /// <summary>
    /// Adding this to a color raises alpha by 1 without touching RGB, e.g. (0.2, 0.4, 0.6, 0)
    /// becomes (0.2, 0.4, 0.6, 1).
    /// </summary>
    private Color _ColorAplhaOne = new Color(0, 0, 0, 1);
    //地图解锁按钮
    private Transform LockMapRoot;
    private Image lockMapImg;
    private Button UnLockBtn;
    private Text unLockText;
    //升级按钮
    [HideInInspector]
    public List<Button> LevelUpBtnList;
    [HideInInspector]
    public List<Button> ClickAddSpeedList;

    public float BookerBarDelayTime = 1.0f;

    private List<Animation> AnimlevelBtn;
    private CEventObj ceEobj;
    private Animation _animBookTable;//下班
    [HideInInspector]
    public Transform BookDesk;
    private Text _BookTex;
    private List<Image> _passTipsList;
    private List<Image> _symbolTipsList;
    //理发

    [HideInInspector]
    public Button vipCustomerBtn;
    private ParticleSystem BookSeatUpEffects;
    //桌子升级特效
    private List<ParticleSystem[]> TableUpEffects;
    private CanvasGroup _bookGroupUpEffectAlpha;
    private RectTransform _bookGroupUpEffectPos;
    private Vector2 _bookGroupUpEffectCorePos;

    private Animation _vipCustomerAn;
    private Animation _unlockBtnAn;
    private Animation _vipMachineAnim;
    private Transform VipBubbleRoot;
    private Sprite _VipStyle;

    private SpriteRenderer HairStyleImage;
    private Button VideoUnLockBtn;
    private Text VideolUnLockNumText;
    private string StreetPeopleBasePoolName = string.Empty;
    private string StreetCarPoolName = string.Empty;
    private Transform StreetPeopleRoot;
    private Transform StreetCarRoot;
    private List<PolygonCollider2D> _streetObstacles;
    private float TimeCount = 3.0f;
    private LogicScheduler _scheduler;
    private CommonWorkFlow.DataNode dataNode;
    private int walkStraightDirection = 0;
    private int walkInShopDirection = 0;
    /// <summary>
    /// Indexed by the 0/1 toggles walkStraightDirection and walkInShopDirection to pick a side of
    /// the street.
    /// </summary>
    private string[] leftRight = new string[] { "Left", "Right" };
    /// <summary>
    /// Seconds between LoopNotWalktoShop ticks; each tick spawns at most one street person.
    /// </summary>
    private float CountStreetTime = 1f;
    private Transform BookSeatBubbeRoot;

    /// <summary>
    /// Number of walk-in customers still owed; while it is above zero, each street tick sends a
    /// person into the shop instead of past it.
    /// </summary>
    private int _mustInShoppeopleNum = 0;
    private bool vipCarIsIn = false;
    /// <summary>
    /// Number of watched ads that makes the map unlock free; ControlVideoBtn replaces it with 2 or
    /// 3, so 3 is only the starting value.
    /// </summary>
    private int videoTotalNum = 3;
    /// <summary>
    /// Centre position of the unlock button when no video button is beside it; UnlockBtnVedioPos
    /// moves it 200 units left to make room.
    /// </summary>
    private Vector2 UnlockBtnBeginPos = new Vector2(0f, -1145f);
    private Vector2 UnlockBtnVedioPos = new Vector2(-200f, -1145f);

    private string UnLockCostStr = string.Empty;
    /// <summary>
    /// Scratch flags for one table in CheckTableLockInfo, with index 0 = barber, 1 = hairstyle, 2 =
    /// seat; they are rewritten for each table checked.
    /// </summary>
    private bool[] isEngouMoney = new bool[3];
    private bool[] isMax = new bool[3];
    public Queue<CustomOrderInfor> CustomOrderInforQueue
    {
        get
        {
            return _CustomOrderInforQueue;
        }
    }
    public int MustInShoppeopleNum
    {
        get
        {
            return _mustInShoppeopleNum;
        }

        set
        {
            _mustInShoppeopleNum = value;
        }
    }

    private StreetPeopleBase people;
    private int CurrentPeopleNum = 0;
    /// <summary>
    /// Copied once, when the instance is constructed; later changes to GameDataUtils.MaxUnlockMapId
    /// do not reach it.
    /// </summary>
    private int maxMapId = GameDataUtils.MaxUnlockMapId;
    private bool isActackBookBuff = false;
    private int lastCustomerNum = 0;

    /// <summary>
    /// Seconds between LoopCheckBarberSeatMap steps; one step serves one table, so a pass over all
    /// four takes about 0.08 s.
    /// </summary>
    private float CurCheckSeatSpeed = 0.02f;
    /// <summary>
    /// Table that LoopCheckBarberSeatMap serves next; it counts down 3, 2, 1, 0 and wraps back to
    /// 3.
    /// </summary>
    private int CurCheckTableIndex = 3;
    private Vector2 endPos;
    private bool isPlay;
    private float _GuestDelayTime = 0f;
    private float CurrBookSpeedUpTimes = 0f;
    private int globalTableIndex = 0;
    private bool isLocktable = false;
    private int clickCount = 0;//点击银箱次数
    private int CountClickBookTime = 0;//购买桌位，点击数据
    private bool bookIsCanClick;
    private Transform VipCustomerPos;
    private Vector2 BeginPos = new Vector2(-1200, 0);
    private Vector2 TargetPos = Vector2.zero;
    private Vector3 InAngle = new Vector3(0f, 0f, 180f);
    private Vector3 OutAngle = new Vector3(0f, 0f, -180f);
    private Transform ViPEffectRoot;

    private Animator _vipCustomeAn;
    // true :isFinish
    // false :  不是切换时间执行完成
    // true :  isIn
    // false :  不是切换时间执行完成
    private bool _isFinish = true;
    private bool _isIn = true;
    public Callback cbSit;
    /// <summary>
    /// Next multiple of vipShowTime that CurrentTime must reach before another VIP is due; it goes
    /// up by one per visit started.
    /// </summary>
    private float timeCount = 1f;
    /// <summary>
    /// Tick counter for VipBeginChangeHair; it reaches 7 and is then reset to 0 for the next VIP.
    /// </summary>
    private int VipTimeCount;
    /// <summary>
    /// Event object for the book-buff event and the VIP reward money update, separate from ceEobj,
    /// which carries unlock and purchase money and the VIP tip callback.
    /// </summary>
    CEventObj ceObj = new CEventObj();
    /// <summary>
    /// Must run before Start, because Start uses the scheduler and the lists built here. Calling it
    /// twice would add a second listener to every button.
    /// </summary>
    public void initMapId()
    {
        _scheduler = GameController._instance.mLogicScheduler;
        //初始化默认有一张桌子被解锁
        GameDataUtils.mapIsUnLock[0] = true;
        GameDataUtils.tableIsUnLock[0] = true;


        TextLanguageMessage.Init(transform);
        mineBarberCtrlList = new List<MineBarberCtrl>();
        LevelUpBtnList = new List<Button>();
        ClickAddSpeedList = new List<Button>();
        _LevelUpBtnImageList = new List<Image>();
        _tableleelUpTextList = new List<Text>();
        _tableleelUpLockList = new List<Transform>();
        _UnlockTipTextList = new List<Text>();
        AnimlevelBtn = new List<Animation>();
        _passTipsList = new List<Image>();
        _symbolTipsList = new List<Image>();

        _streetObstacles = new List<PolygonCollider2D>();

        // 初始化 每个地图中的桌位
        for (int i = 0; i < 4; i++)
        {
            // Child "table1".."table4" becomes list index 0..3; the levelUp, ClickAddSpeed, image,
            // text and tip lists below are filled in the same order, so one index addresses the
            // same table in all of them.
            MineBarberCtrl barber = transform.Find("table/table" + (i + 1)).GetComponent<MineBarberCtrl>();
            mineBarberCtrlList.Add(barber);

            LevelUpBtnList.Add(mineBarberCtrlList[i].transform.Find("levelUp").GetComponent<Button>());
            ClickAddSpeedList.Add(transform.Find("table/table" + (i + 1) + "/ClickAddSpeed").GetComponent<Button>());

            _LevelUpBtnImageList.Add(LevelUpBtnList[i].transform.Find("Image").GetComponent<Image>());
            _tableleelUpTextList.Add(LevelUpBtnList[i].transform.Find("upgrade").GetComponent<Text>());

            _tableleelUpLockList.Add(LevelUpBtnList[i].transform.Find("lock"));
            _UnlockTipTextList.Add(LevelUpBtnList[i].transform.Find("tips").GetComponent<Text>());

            _passTipsList.Add(LevelUpBtnList[i].transform.Find("pass").GetComponent<Image>());
            _symbolTipsList.Add(LevelUpBtnList[i].transform.Find("symbol").GetComponent<Image>());
            // The map id is handed to the table before Init, so Init can read the map id already
            // set.
            mineBarberCtrlList[i].SetMapId(_mapId);
            barber.Init();

        }

        // Each lambda captures a literal index; a loop variable captured in a closure would work
        // here only because C# gives each foreach/for-body iteration its own copy when declared
        // inside, so literals keep it explicit.
        ClickAddSpeedList[0].onClick.AddListener(() => { ClickAddSpeed(0); });
        ClickAddSpeedList[1].onClick.AddListener(() => { ClickAddSpeed(1); });
        ClickAddSpeedList[2].onClick.AddListener(() => { ClickAddSpeed(2); });
        ClickAddSpeedList[3].onClick.AddListener(() => { ClickAddSpeed(3); });
        LevelUpBtnList[0].onClick.AddListener(() => { OpenUgradePanel(0); });
        LevelUpBtnList[1].onClick.AddListener(() => { OpenUgradePanel(1); });
        LevelUpBtnList[2].onClick.AddListener(() => { OpenUgradePanel(2); });
        LevelUpBtnList[3].onClick.AddListener(() => { OpenUgradePanel(3); });

        AnimlevelBtn.Add(LevelUpBtnList[0].GetComponent<Animation>());
        AnimlevelBtn.Add(LevelUpBtnList[1].GetComponent<Animation>());
        AnimlevelBtn.Add(LevelUpBtnList[2].GetComponent<Animation>());
        AnimlevelBtn.Add(LevelUpBtnList[3].GetComponent<Animation>());

        ceEobj = new CEventObj();

        //地图解锁按钮
        if (_mapId != 0)
        {
            // The lock overlay exists only on maps other than 0; on map 0 these fields stay null,
            // which is why Start guards CheckUnLockButton with _mapId != 0.
            LockMapRoot = transform.Find("LockMap");
            UnLockBtn = transform.Find("LockMap/Button").GetComponent<Button>();
            _unlockBtnAn = UnLockBtn.GetComponent<Animation>();
            lockMapImg = UnLockBtn.transform.Find("Image").GetComponent<Image>();
            unLockText = UnLockBtn.transform.Find("levelUnLock").GetComponent<Text>();
            UnLockBtn.onClick.AddListener(ClickUnlockMap);

            VideoUnLockBtn = transform.Find("LockMap/VideoUnLockBtn").GetComponent<Button>();
            VideolUnLockNumText = VideoUnLockBtn.transform.Find("levelUnLockvedio").GetComponent<Text>();
            // Starts disabled; loopMapUnLockBtnADS enables it twice a second whenever the SDK
            // reports a video ad is available.
            VideoUnLockBtn.interactable = false;
            VideoUnLockBtn.onClick.AddListener(ShowAdsVideo);
        }

        _CustomOrderInforQueue = new Queue<CustomOrderInfor>();
        nullOrderInfor = new CustomOrderInfor();


        _animBookTable = transform.Find("BookSeat").GetComponent<Animation>();
        BookDesk = transform.Find("BookSeat");


        _BookTex = transform.Find("BookSeat/bookNumBg/bookNum").GetComponent<Text>();
        BookSeatBubbeRoot = _animBookTable.transform.Find("desk/Bubble");
        // Every press on the desk goes to ClickBookSpeedUp, which ignores it until
        // BookSeatCanClick has set bookIsCanClick.
        GameController._instance.AddEventTrigger(BookDesk, EventTriggerType.PointerDown, ClickBookSpeedUp);

        _bookGroupUpEffectAlpha = transform.Find("BookSeat/GroupUpEffect").GetComponent<CanvasGroup>();
        _bookGroupUpEffectPos = transform.Find("BookSeat/GroupUpEffect").GetComponent<RectTransform>();
        // The rest position is stored so BookDeskInCreateEffect can snap the effect back before
        // each rise; endPos is 50 units above it.
        _bookGroupUpEffectCorePos = _bookGroupUpEffectPos.anchoredPosition;
        endPos = _bookGroupUpEffectCorePos + Vector2.up * 50f;
        //vip
        vipCustomerBtn = transform.Find("vip/seat").GetComponent<Button>();
        VipBubbleRoot = vipCustomerBtn.transform.Find("VipBubble");
        ViPEffectRoot = transform.Find("vip/machine/steam");
        _vipMachineAnim = transform.Find("vip/machineAnim").GetComponent<Animation>();
        // The VIP's finished hairstyle sprite is loaded once here; ChangeHairStyle(false) applies
        // it with a random color.
        _VipStyle = PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.HairCutMainPack), "baozhatou");//切换为文盲头
        SetgameObjSetActive(ViPEffectRoot.gameObject, false);
        SetgameObjSetActive(VipBubbleRoot.gameObject, false);


        //桌子升级特效
        BookSeatUpEffects = transform.Find("BookSeat/UpEffect/Upgradeprompt").GetComponent<ParticleSystem>();
        TableUpEffects = new List<ParticleSystem[]>();
        // One particle array per table background, in table order, so TableUpEffects[i] belongs to
        // table i.
        ParticleSystem[] effects1 = transform.Find("bg/tableBg_upgradepromptTab1").GetComponentsInChildren<ParticleSystem>();
        ParticleSystem[] effects2 = transform.Find("bg/tableBg_upgradepromptTab2").GetComponentsInChildren<ParticleSystem>();
        ParticleSystem[] effects3 = transform.Find("bg/tableBg_upgradepromptTab3").GetComponentsInChildren<ParticleSystem>();
        ParticleSystem[] effects4 = transform.Find("bg/tableBg_upgradepromptTab4").GetComponentsInChildren<ParticleSystem>();
        TableUpEffects.Add(effects1);
        TableUpEffects.Add(effects2);
        TableUpEffects.Add(effects3);
        TableUpEffects.Add(effects4);

        // Opens the video tips panel in mode 1 and leaves a callback on ceEobj; when the panel
        // runs it, the VIP button is disabled, the VIP walks off, and CloseVipTipEvent is sent.
        vipCustomerBtn.onClick.AddListener(() =>
        {
            ceEobj.TargetVipMapId = _mapId;
            GameController._instance.OpenVedioTipsPanel(_mapId, 1);
            ceEobj._cb = () =>
            {
                vipCustomerBtn.interactable = false;
                VipCustomerLeave();
                CEventMonitor<CEventObj>.DisPatchEvent("CloseVipTipEvent", ceEobj);
            };
        });


        StreetPeopleRoot = transform.Find("StreetRoot/StreetPeopleRoot");
        StreetCarRoot = transform.Find("StreetRoot/StreetCarRoot");

        _streetObstacles.Add(transform.Find("StreetRoot/doorL").GetComponent<PolygonCollider2D>());
        _streetObstacles.Add(transform.Find("StreetRoot/doorR").GetComponent<PolygonCollider2D>());
        _streetObstacles.Add(transform.Find("StreetRoot/callboxL").GetComponent<PolygonCollider2D>());
        _streetObstacles.Add(transform.Find("StreetRoot/callboxR").GetComponent<PolygonCollider2D>());
        // The VIP seat stays unclickable until VipSit enables it when a VIP sits down.
        vipCustomerBtn.interactable = false;
    }
    public void ClosevipBtn()
    {
        vipCustomerBtn.interactable = false;
    }
    // Use this for initialization
    void Start()
    {

        //设置升级按钮

        for (int i = 0; i < 4; i++)
        {
            string levelText;
            // Every table first gets the level-locked look, showing "Lv" and its unlock level;
            // CheckTableLockInfo, called right after, overwrites this for the map shown on screen.
            BarberLevelUnlockInfo barberUnLockInfo = GameDataUtils.barberLevelUnLockInfoList[_mapId][i];
            levelText = barberUnLockInfo.UnLockLevelNum.ToString();
            lockInLevel(i, levelText);
        }
        CheckTableLockInfo();
        //循环查询为每个座位匹配客户
        LoopCheckBarberSeatMap();

        //地图解锁按钮
        if (_mapId != 0)
        {
            // Only maps other than 0 have the lock overlay.
            CheckUnLockButton();
        }

        CheckVipCustomer();

        // These pool names match the ones AddNewPool creates when a map is unlocked, so they have
        // to stay in the same format.
        StreetPeopleBasePoolName = "StreetPeopleBase" + _mapId;
        StreetCarPoolName = "StreetCar" + _mapId;

        // Runs once after 1 s. Map 0 registers the street obstacles with the crowd simulator. An
        // unlocked map seeds its first walk-ins and starts the street and guest loops; a locked
        // map gets these from UnlockMap instead.
        _scheduler.Schedule(() =>
        {
            if (_mapId == 0)
            {
                CreateStreetObstacles();
                // 障碍物地图
            }

            if (GameDataUtils.mapIsUnLock[_mapId])
            {
                AddCustomerWithBook(GameDataUtils.SundryItemInfo.InitStreetpeopleNum);
                // Any pending tick under this key is cancelled before the chain is restarted, so
                // only one walking loop runs per map.
                GameController._instance.mLogicScheduler.UnSchedule("LoopNotWalktoShop" + _mapId);
                LoopNotWalktoShop();

                loopCutomInComeBooker();
            }
        }
       , 1, "");

    }



    /// <summary>
    /// Takes a pooled street person from this map's pool and parents it under StreetPeopleRoot. The
    /// dataNode field is overwritten on every call.
    /// </summary>
    public StreetPeopleBase AddStreetPeople()
    {
        dataNode = PoolManager._ins.DequeueInProducts(StreetPeopleBasePoolName);
        StreetPeopleBase people = dataNode._objTran.GetComponent<StreetPeopleBase>();

        people.InitTransform(StreetPeopleRoot, dataNode, _mapId);
        return people;
    }

    /// <summary>
    /// Returns without rescheduling on a locked map, which ends the chain; UnlockMap restarts it.
    /// </summary>
    private void LoopNotWalktoShop()
    {
        if (!GameDataUtils.mapIsUnLock[_mapId])
            return;
        OpenWalkToShop();
        _scheduler.Schedule(LoopNotWalktoShop, CountStreetTime, "LoopNotWalktoShop" + _mapId);
    }
    /// <summary>
    /// Spawns at most one person per call, and nothing while the pool already has more than
    /// MaxStreetPeopleNum entities in the world.
    /// </summary>
    private void OpenWalkToShop(int peopleType = 0)
    {
        if (PoolManager._ins.MDipachDir.ContainsKey(StreetPeopleBasePoolName))
        {
            if (PoolManager._ins.MDipachDir[StreetPeopleBasePoolName]._currentEntitysInWorld.Count <= GameDataUtils.SundryItemInfo.MaxStreetPeopleNum)
            {
                if (MustInShoppeopleNum <= 0)
                {
                    // A passer-by appears with probability 1 - (guest level + 1) / 10, e.g. guest
                    // level 3 gives 0.6; from level 9 up it is 0 or less, so no passers-by appear.
                    if (peopleType == 0 && UnityEngine.Random.Range(0f, 1f) < (1 - (GameDataUtils.currenGuestLevelList[_mapId] + 1) / 10f))
                    {
                        // Alternates sides; the counter starts at 0, so the first passer-by uses
                        // "Right".
                        walkStraightDirection++;
                        if (walkStraightDirection > 1)
                        {
                            walkStraightDirection = 0;
                        }
                        StreetPeopleBase people = AddStreetPeople();
                        people.WalkInStreet(leftRight[walkStraightDirection]);
                    }

                    if (peopleType == 1)
                    {
                        StreetPlepleWalkToShopAction();
                    }
                }
                else
                {
                    // Owed walk-ins go ahead of random passers-by: one is paid off per tick, and
                    // the count is clamped at 0.
                    MustInShoppeopleNum--;
                    if (MustInShoppeopleNum <= 0)
                    {
                        MustInShoppeopleNum = 0;
                    }

                    StreetPlepleWalkToShopAction();
                }
            }
        }

    }

    /// <summary>
    /// Alternates the entry side the same way and picks a random exit side.
    /// </summary>
    private void StreetPlepleWalkToShopAction()
    {
        walkInShopDirection++;
        if (walkInShopDirection > 1)
        {
            walkInShopDirection = 0;
        }
        StreetPeopleBase people = AddStreetPeople();


        people.WalkToCutShop(leftRight[walkInShopDirection], leftRight[UnityEngine.Random.Range(0, leftRight.Length)]);
    }

    /// <summary>
    /// Turns the four door and callbox colliders into polygons for the crowd simulator. Each point
    /// is scaled by the collider's localScale and pushed 46 units outward, then moved by its
    /// localPosition.
    /// </summary>
    private void CreateStreetObstacles()
    {

        List<Vector3[]> _streetObstaclesList = new List<Vector3[]>();

        float iocnSize = 46;
        for (int i = 0; i < _streetObstacles.Count; i++)
        {
            Vector2[] vec2 = _streetObstacles[i].GetPath(0);
            Vector3[] vec3 = new Vector3[vec2.Length];
            for (int j = 0; j < vec3.Length; j++)
            {
                // For example, point (10, -5) with scale (2, 1) becomes (20, -5); it lies in the
                // lower-right quadrant, so it moves to (66, -51) before the offset. A point with x
                // or y exactly 0 matches no branch and is not widened.
                vec3[j] = new Vector3(vec2[j].x * _streetObstacles[i].transform.localScale.x, vec2[j].y * _streetObstacles[i].transform.localScale.y);
                if (vec3[j].x > 0 && vec3[j].y > 0)
                {
                    vec3[j].x += iocnSize;
                    vec3[j].y += iocnSize;
                }
                else if (vec3[j].x < 0 && vec3[j].y > 0)
                {
                    vec3[j].x -= iocnSize;
                    vec3[j].y += iocnSize;
                }
                else if (vec3[j].x > 0 && vec3[j].y < 0)
                {
                    vec3[j].x += iocnSize;
                    vec3[j].y -= iocnSize;
                }
                else if (vec3[j].x < 0 && vec3[j].y < 0)
                {
                    vec3[j].x -= iocnSize;
                    vec3[j].y -= iocnSize;
                }
                vec3[j] += _streetObstacles[i].transform.localPosition;
            }


            _streetObstaclesList.Add(vec3);
        }


        // Only the path at index 0 of each collider is used.
        GameController._instance.m_MapRoot.HumanSimulator.AddwallObstacles(_streetObstaclesList);

    }
    /// <summary>
    /// Same pattern as AddStreetPeople, but for this map's car pool; it also overwrites dataNode.
    /// </summary>
    public StreetCarBase AddStreetCar()
    {

        dataNode = PoolManager._ins.DequeueInProducts(StreetCarPoolName);
        StreetCarBase car = dataNode._objTran.GetComponent<StreetCarBase>();

        car.InitTransform(StreetCarRoot, dataNode, _mapId);
        return car;
    }
    /// <summary>
    /// The car drives in from "Left" and, through the one-shot ShowVipCustomer callback, puts the
    /// VIP on the street; the callback clears itself so the VIP is built once per car.
    /// </summary>
    public void OpenVipCar()
    {
        StreetCarBase car = AddStreetCar();

        car.VipCarCrossStreet("Left");
        car.ShowVipCustomer = () =>
        {
            buildevip();
            car.ShowVipCustomer = null;
            vipCarIsIn = false;
        };
    }
    /// <summary>
    /// Uses an ordinary pooled street person as the VIP. It is stored in the people field, which
    /// VipCustomerLeave later uses to walk them away.
    /// </summary>
    public void buildevip()
    {

        people = AddStreetPeople();

        InitVip(people);
        people.InitVipCustomerTransform(_mapId);
        people.VipCustomerWalk(() =>
        {
            VipCustomerSit();
        });

    }
    /// <summary>
    /// Caches the VIP's animator, hair renderer and transform, which VipSit and ChangeHairStyle use
    /// later.
    /// </summary>
    public void InitVip(StreetPeopleBase people)
    {
        _vipCustomeAn = people.transform.Find("Client_01").GetComponent<Animator>();
        _vipCustomeAn.enabled = true;
        HairStyleImage = people.transform.Find("Client_01/zhongkong/F_tou/Hair").GetComponent<SpriteRenderer>();
        VipCustomerPos = people.transform;
    }

    /// <summary>
    /// Only when the walk-away finishes is _isFinish set again, so CheckVipCustomer cannot start a
    /// new VIP while the last one is still leaving.
    /// </summary>
    public void VipCustomerLeave()
    {
        SetgameObjSetActive(VipBubbleRoot.gameObject, false);
        people.VipCustomerWalkToSafa(false, () => { _isFinish = true; });
    }

    /// <summary>
    /// 播放视屏广告
    /// </summary>
    public void ShowAdsVideo()
    {
        // Logs the click with the map id and the current watch count, before the ad.
        SDKSupervisorDemo.GADesignEvent_NoKey("VideoUnlockMap" + _mapId + " _time_ " + GameDataUtils.WatchVideoUnlockMapNum + "_Click");
        // The callback runs after an ad is shown: it logs again and bumps the watch counter, which
        // all maps share. When the counter reaches videoTotalNum, the unlock button turns free.
        SDKSupervisorDemo._ins.ShowADS(2, 0, () =>
        {
            SDKSupervisorDemo.GADesignEvent_NoKey("VideoUnlockMap" + _mapId + " _time_ " + GameDataUtils.WatchVideoUnlockMapNum + "_ADS");

            GameDataUtils.WatchVideoUnlockMapNum++;
            VideolUnLockNumText.text = GameDataUtils.WatchVideoUnlockMapNum + "/" + videoTotalNum;
            if (GameDataUtils.WatchVideoUnlockMapNum >= videoTotalNum)
            {
                unLockText.text = TextLanguageMessage.ChangeLanguage("free");
                SetgameObjSetActive(VideoUnLockBtn.gameObject, false);
                UnLockBtn.transform.localPosition = UnlockBtnBeginPos;
                UnLockBtn.interactable = true;
                lockMapImg.material = null;
            }
            // The full state is worked out again, because the count may also have changed the
            // money-or-level display.
            CheckUnLockButton();
        });
    }
    /// <summary>
    /// 检查解锁按钮状态
    /// </summary>
    public void CheckUnLockButton()
    {
        

        // Decides the lock overlay from three inputs: whether the previous map is unlocked, the
        // player level against UnLockLevelNum, and the money against UnLockCost. An earlier map
        // stays greyed out with a "unlock" + map label.
        int unlocklevelNum = GameDataUtils.MapUnLockInfoList[_mapId].UnLockLevelNum;
        BigInteger unlockPrice = GameDataUtils.MapUnLockInfoList[_mapId].UnLockCost;
        // The overlay is shown first and hidden again right away if the map is already unlocked.
        SetgameObjSetActive(LockMapRoot.gameObject, true);


        if (GameDataUtils.mapIsUnLock[_mapId])
        {
            SetgameObjSetActive(LockMapRoot.gameObject, false);
            return;
        }
        // By default the button shows the level needed, one above UnLockLevelNum, e.g. "lv11" for
        // 10; UnLockCostStr keeps this text unless the price replaces it.
        unLockText.text = TextLanguageMessage.ChangeLanguage("lv") + (unlocklevelNum + 1);
        UnLockCostStr = unLockText.text;
        if (_mapId - 1 >= 0 && GameDataUtils.mapIsUnLock[_mapId - 1])
        {
            // Level reached: the price is shown and two ads make the unlock free. With 10 needed,
            // level 10 or higher lands here.
            if (GameDataUtils.LevelNum >= unlocklevelNum)
            {
                UnLockCostStr = "$" + GameDataUtils.getUnitOnePointString(unlockPrice);
                ControlVideoBtn(2);
                if (GameDataUtils.CurrentMoney >= unlockPrice)
                {
                    unLockText.text = TextLanguageMessage.ChangeLanguage("unlock");
                    lockMapImg.material = null;
                    UnLockBtn.interactable = true;
                }
                else
                {
                    unLockText.text = UnLockCostStr;
                    ImageGrey.OnImageGrey(lockMapImg);
                    UnLockBtn.interactable = false;
                }
            }
            else if (GameDataUtils.MapUnLockInfoList[_mapId].UnLockLevelNum - GameDataUtils.LevelNum <= 1)
            {
                ControlVideoBtn(3);
            }
            else
            {
                // More than one level short: no video option, and the button is centred and grey.
                SetgameObjSetActive(VideoUnLockBtn.gameObject, false); 
                UnLockBtn.transform.localPosition = UnlockBtnBeginPos;
                UnLockBtn.interactable = false;
                ImageGrey.OnImageGrey(lockMapImg);
            }
        }
        else
        {
            unLockText.text = TextLanguageMessage.ChangeLanguage("unlock") + "地图" + _mapId;
            ImageGrey.OnImageGrey(lockMapImg);
            UnLockBtn.interactable = false;
            SetgameObjSetActive(VideoUnLockBtn.gameObject, false);
            UnLockBtn.transform.localPosition = UnlockBtnBeginPos;
        }
        // A completed video count overrides everything above, once the previous map is open.
        if (GameDataUtils.WatchVideoUnlockMapNum >= videoTotalNum && (_mapId - 1 >= 0 && GameDataUtils.mapIsUnLock[_mapId - 1]))
        {
            unLockText.text = TextLanguageMessage.ChangeLanguage("free");
            SetgameObjSetActive(VideoUnLockBtn.gameObject, false);
            UnLockBtn.transform.localPosition = UnlockBtnBeginPos;
            UnLockBtn.interactable = true;
            lockMapImg.material = null;
        }
    }
    /// <summary>
    /// Sets the ad target and either makes the unlock free or shows the video button with its
    /// "watched/target" counter. Indexing _mapId - 1 needs map id 1 or more, which the
    /// CheckUnLockButton path guarantees.
    /// </summary>
    public void ControlVideoBtn(int totalNum)
    {
        videoTotalNum = totalNum;
        if (!GameDataUtils.mapIsUnLock[_mapId - 1])
        {
            SetgameObjSetActive(VideoUnLockBtn.gameObject, false);
            UnLockBtn.transform.localPosition = UnlockBtnBeginPos;
            return;
        }
        // Enough ads watched: the 0.5 s refresh loop is stopped, because the button no longer
        // depends on money.
        if (GameDataUtils.WatchVideoUnlockMapNum >= totalNum)
        {
            unLockText.text = TextLanguageMessage.ChangeLanguage("free");
            lockMapImg.material = null;
            UnLockBtn.interactable = true;
            SetgameObjSetActive(VideoUnLockBtn.gameObject, false);
            UnLockBtn.transform.localPosition = UnlockBtnBeginPos;
            _scheduler.UnSchedule("loopMapUnLockBtnADS");
        }

        else
        {
            SetgameObjSetActive(VideoUnLockBtn.gameObject, true);
            UnLockBtn.transform.localPosition = UnlockBtnVedioPos;
            // The refresh loop is cancelled before it restarts, so repeated calls do not stack
            // loops.
            _scheduler.UnSchedule("loopMapUnLockBtnADS");
            loopMapUnLockBtnADS();
            VideolUnLockNumText.text = GameDataUtils.WatchVideoUnlockMapNum + "/" + videoTotalNum;
        }
    }
    /// <summary>
    /// Every 0.5 s it re-enables the unlock button if the money covers UnLockCost (otherwise it
    /// shows UnLockCostStr greyed out) and enables the video button while an ad is available.
    /// ControlVideoBtn stops it under the key "loopMapUnLockBtnADS".
    /// </summary>
    void loopMapUnLockBtnADS()
    {
        if (GameDataUtils.CurrentMoney >= GameDataUtils.MapUnLockInfoList[_mapId].UnLockCost)
        {
            unLockText.text = TextLanguageMessage.ChangeLanguage("unlock");

            lockMapImg.material = null;
            UnLockBtn.interactable = true;
        }
        else
        {
            unLockText.text = UnLockCostStr;
            ImageGrey.OnImageGrey(lockMapImg);
            UnLockBtn.interactable = false;
        }
        if (SDKSupervisorDemo._ins.HasVideoADS)
        {
            VideoUnLockBtn.interactable = true;
        }
        else
        {
            VideoUnLockBtn.interactable = false;
        }

        _scheduler.Schedule(loopMapUnLockBtnADS, 0.5f, "loopMapUnLockBtnADS");
    }
    /// <summary>
    /// 点击解锁地图按钮
    /// </summary>
    public void ClickUnlockMap()
    {
        // The shown video target (2, or 3 a level early) makes the unlock free. The counter is
        // shared by all maps and is reset on use.
        if (GameDataUtils.WatchVideoUnlockMapNum >= videoTotalNum)
        {
            GameDataUtils.WatchVideoUnlockMapNum = 0;
            UnlockMap();
        }
        else if (GameDataUtils.CurrentMoney >= GameDataUtils.MapUnLockInfoList[_mapId].UnLockCost)
        {
            // Paying: the money before and after the deduction is recorded on ceEobj so the money
            // UI can show the change. If the money is short, the click does nothing.
            ceEobj.beforeMoney = GameDataUtils.CurrentMoney;
            GameDataUtils.CurrentMoney -= GameDataUtils.MapUnLockInfoList[_mapId].UnLockCost;
            ceEobj.afterMoney = GameDataUtils.CurrentMoney;
            CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceEobj);
            UnlockMap();
        }
    }
    /// <summary>
    /// Marks the map unlocked, makes it the highest unlocked map, and starts everything a locked
    /// map skipped in Start: walk-ins, the guest loop, street traffic, pools, the first table and
    /// the VIP check.
    /// </summary>
    private void UnlockMap()
    {
        GameDataUtils.mapIsUnLock[_mapId] = true;
        GameDataUtils.MaxUnlockMapId = _mapId;

        // Any pending guest tick is cancelled before the loop restarts, so only one chain adds
        // walk-ins for this map.
        _scheduler.UnSchedule("loopCutomInComeBooker" + _mapId);
        AddCustomerWithBook(GameDataUtils.SundryItemInfo.InitStreetpeopleNum);
        loopCutomInComeBooker();

        _unlockBtnAn.Play();
        GameController._instance.mLogicScheduler.UnSchedule("LoopNotWalktoShop" + _mapId);
        LoopNotWalktoShop();
        // The street pools are created here, so AddStreetPeople and AddStreetCar can only dequeue
        // after this map has been unlocked or pools with these names exist.
        AddNewPool(_mapId);
        // 这里要走新地图的下一个桌子
        _scheduler.Schedule(() =>
        {
            // Hides the overlay 0.2 s later rather than at once, so it is still shown while
            // _unlockBtnAn plays.
            SetgameObjSetActive(LockMapRoot.gameObject, false);
        }, 0.2f, "");
        // The new map's first table has global index 4 * map id, e.g. map 2 gives 8; analytics
        // finish "Level-8" and start "Level-9".
        int lastTableId = 4 * _mapId;
        if (lastTableId - 1 >= 0)
            Umeng.GA.FinishLevel("Level-" + lastTableId);
        Umeng.GA.StartLevel("Level-" + (lastTableId + 1));
        GameDataUtils.tableIsUnLock[lastTableId] = true;
        GameObject customer = Resources.Load("Prefabs/Client_01") as GameObject;
        // Creates a pool of 16 customer prefabs for this map, placed at x = -5000.
        PoolManager._ins.CreateNewTypePool("Customer" + _mapId, customer, 16, Vector3.left * 5000.0f);
        // mMapGroupItemList[_mapId] is reached through the map root, but it points at this same
        // map's tables.
        GameController._instance.m_MapRoot.mMapGroupItemList[_mapId].mineBarberCtrlList[0].UnlockNewTable();
        mineBarberCtrlList[0].loopBarberCutAction();
        // Restarts the VIP chain, which ended while the map was locked.
        CheckVipCustomer();

        GameController._instance.m_MapRoot.UnLockNextMapState();
    }
    /// <summary>
    /// Creates 10 street people and 10 cars for a map, named to match StreetPeopleBasePoolName and
    /// StreetCarPoolName.
    /// </summary>
    public void AddNewPool(int mapId)
    {
        GameObject peoplePrefab = Resources.Load("Prefabs/StreetPeople") as GameObject;
        GameObject carPrefab = Resources.Load("Prefabs/Car") as GameObject;
        PoolManager._ins.CreateNewTypePool("StreetPeopleBase" + mapId, peoplePrefab, 10, Vector3.left * 5000.0f);
        PoolManager._ins.CreateNewTypePool("StreetCar" + mapId, carPrefab, 10, Vector3.left * 5000.0f);
    }
    //加速
    public void ClickAddSpeed(int tableId)
    {
        // Speeds up the table's current barber and schedules a speed reset 0.5 s later under a key
        // built from the table and map ids, e.g. table 2 on map 1 gives "ClickAddSpeedSP21".
        mineBarberCtrlList[tableId].CurBarber.AddSpeed();
        // 次数
        GameController._instance.CountAddSpeedTimeNum += 1;

        _scheduler.Schedule(() =>
        {
            mineBarberCtrlList[tableId].CurBarber.ResetSpeed();
        }, 0.5f, "ClickAddSpeedSP" + tableId + "" + _mapId);
    }


    /// <summary>
    /// 理发师升级去按钮
    /// </summary>
    /// <param name="tableId"></param>
    public void OpenUgradePanel(int tableId)
    {
        // 动画
        AnimlevelBtn[tableId].Play();

        // The button animation plays whether or not anything is opened or bought.
        OpenBarLevelPanel(tableId, _mapId);
    }
    public void BookSeatUpEffectsPlay()
    {
        BookSeatUpEffects.Play();
    }
    /// <summary>
    /// Plays the background upgrade particles for unlocked tables only; global index i + 4 * map id
    /// picks the unlock flag.
    /// </summary>
    public void TableUpEffectsPlay()
    {
        for (int i = 0; i < 4; i++)
        {
            if (GameDataUtils.tableIsUnLock[i + _mapId * 4])
            {
                for (int j = 0; j < TableUpEffects[i].Length; j++)
                {
                    TableUpEffects[i][j].Play();
                }
            }
        }
    }
    /// <summary>
    /// Shows the upgrade effect object of every seat that is not locked, on each unlocked table.
    /// </summary>
    public void SeatUpEffectsPlay()
    {
        for (int i = 0; i < 4; i++)
        {
            if (GameDataUtils.tableIsUnLock[i + _mapId * 4])
            {
                MineBarberCtrl mine = mineBarberCtrlList[i];
                for (int j = 0; j < mine.SeatUpEffects.Count; j++)
                {
                    if (!mine.CurBarber.SeatIsLock[j])
                    {
                        mine.SeatUpEffects[j].gameObject.SetActive(true);
                    }
                }
            }
        }

    }
    /// <summary>
    /// 点击升级按钮
    /// </summary>
    /// <param name="tableid"></param>
    /// <param name="MapId"></param>
    public void OpenBarLevelPanel(int tableid, int MapId)
    {
        // An unlocked table opens the upgrade panel. A locked table is bought right away if the
        // money covers its UnLockCost; otherwise the click does nothing.
        if (isCanUnlock(tableid, MapId))
        {
            GameController._instance.OpenUgradePanel(tableid, MapId);
        }
        //解锁按钮显示价格
        else
        {
            if (GameDataUtils.CurrentMoney >= GameDataUtils.barberLevelUnLockInfoList[MapId][tableid].UnLockCost)
            {
                // The button switches to the upgrade look before the purchase state is saved; the
                // 0.5 s CheckTableLockInfo loop refines it later.
                LevelUpCanUpgrad(tableid);
                ceEobj.beforeMoney = GameDataUtils.CurrentMoney;

                //解锁桌子消耗
                BigInteger costMoneyNum = GameDataUtils.barberLevelUnLockInfoList[MapId][tableid].UnLockCost;

                GameDataUtils.CurrentMoney -= costMoneyNum;
                ceEobj.afterMoney = GameDataUtils.CurrentMoney;
                CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceEobj);

                //关卡--新增
                int lastTableId = tableid + MapId * 4;
                // Global index, e.g. map 1, table 2 is 6: "Level-6" is finished (skipped for index
                // 0) and "Level-7" starts.
                if (lastTableId - 1 >= 0)
                {
                    Umeng.GA.FinishLevel("Level-" + lastTableId);
                }
                Umeng.GA.StartLevel("Level-" + (lastTableId + 1));

                // The rating prompt can appear only when buying map 0's fourth table, and only if
                // the SDK allows it.
                if (MapId.Equals(0) && tableid.Equals(3) && SDKSupervisorDemo._ins.IsShowReview())
                {
                    GameController._instance.OpenUIGuidedScore();
                }
                GameDataUtils.tableIsUnLock[lastTableId] = true;
                // The unlock is saved before the table unlocks itself and starts its barber loop.
                GameController._instance.m_MapRoot.mMapGroupItemList[_mapId].mineBarberCtrlList[tableid].UnlockNewTable();
                mineBarberCtrlList[tableid].loopBarberCutAction();
            }
        }
    }
    /// <summary>
    /// Unlock-window look: the lock icon shows, and the button is colored and clickable.
    /// CheckTableLockInfo then calls UnlockCostGreen or UnlockCostGrey, which show the price text
    /// again.
    /// </summary>
    public void LevelUpTurnGreenBtn(int table)
    {
        SetgameObjSetActive(_tableleelUpLockList[table].gameObject, true);
        SetgameObjSetActive(_tableleelUpTextList[table], false);

        _LevelUpBtnImageList[table].material = null;
        LevelUpBtnList[table].interactable = true;
        SetgameObjSetActive(_UnlockTipTextList[table], false);
        //pass
        SetgameObjSetActive(_passTipsList[table], false);
        SetgameObjSetActive(_symbolTipsList[table], false);
    }

    /// <summary>
    /// Upgrade-available look: the lock icon is gone, the upgrade text and the symbol mark are
    /// shown, and material = null gives the image back its default material.
    /// </summary>
    public void LevelUpCanUpgrad(int table)
    {
        SetgameObjSetActive(_tableleelUpLockList[table].gameObject, false);
        SetgameObjSetActive(_tableleelUpTextList[table], true);
        _LevelUpBtnImageList[table].material = null;
        LevelUpBtnList[table].interactable = true;
        SetgameObjSetActive(_UnlockTipTextList[table], false);
        //pass
        SetgameObjSetActive(_passTipsList[table], false);

        SetgameObjSetActive(_symbolTipsList[table], true);
    }
    /// <summary>
    /// Nothing affordable: same as LevelUpCanUpgrad but grey and without the symbol, and still
    /// clickable so the upgrade panel can open.
    /// </summary>
    public void LevelUpCanUpgradTurnGrey(int table)
    {
        SetgameObjSetActive(_tableleelUpLockList[table].gameObject, false);
        SetgameObjSetActive(_tableleelUpTextList[table], true);
        ImageGrey.OnImageGrey(_LevelUpBtnImageList[table]);
        LevelUpBtnList[table].interactable = true;
        SetgameObjSetActive(_UnlockTipTextList[table], false);
        SetgameObjSetActive(_passTipsList[table], false);
        SetgameObjSetActive(_symbolTipsList[table], false);
    }

    /// <summary>
    /// Level-locked look: shows "Lv" plus the unlock level, grey and unclickable.
    /// </summary>
    public void lockInLevel(int table, string costTips)
    {
        _UnlockTipTextList[table].text = "Lv" + costTips;
        LevelUpBtnList[table].interactable = false;
        ImageGrey.OnImageGrey(_LevelUpBtnImageList[table]);

        SetgameObjSetActive(_UnlockTipTextList[table], true);
        SetgameObjSetActive(_tableleelUpTextList[table], false);

        SetgameObjSetActive(_passTipsList[table], false);
        SetgameObjSetActive(_symbolTipsList[table], false);
    }
    /// <summary>
    /// Affordable unlock: shows "$" plus the price, colored and clickable. The symbol mark is left
    /// as it was.
    /// </summary>
    public void UnlockCostGreen(int table, string levelTips)
    {
        _LevelUpBtnImageList[table].material = null;
        LevelUpBtnList[table].interactable = true;
        _UnlockTipTextList[table].text = "$" + levelTips;
        SetgameObjSetActive(_UnlockTipTextList[table], true);
        SetgameObjSetActive(_tableleelUpTextList[table], false);
        //pass
        SetgameObjSetActive(_passTipsList[table], false);

    }
    /// <summary>
    /// Unaffordable unlock: shows the price greyed out and unclickable.
    /// </summary>
    public void UnlockCostGrey(int table, string levelTips)
    {
        SetgameObjSetActive(_UnlockTipTextList[table], true);
        SetgameObjSetActive(_tableleelUpTextList[table], false);
        ImageGrey.OnImageGrey(_LevelUpBtnImageList[table]);
        _UnlockTipTextList[table].text = "$" + levelTips;
        LevelUpBtnList[table].interactable = false;

        SetgameObjSetActive(_passTipsList[table], false);
    }
    /// <summary>
    /// Reads the saved unlock flag at global index table + 4 * MapId.
    /// </summary>
    public bool isCanUnlock(int table, int MapId)
    {
        return GameDataUtils.tableIsUnLock[table + MapId * 4];
    }
    /// <summary>
    /// Shows or hides an Image by alpha, not by active state. It acts only when alpha is exactly 0
    /// (to show) or exactly 1 (to hide), so a half-faded image is left as it is.
    /// </summary>
    public void SetgameObjSetActive(Image obj, bool isOpen)
    {
        if (isOpen)
        {
            if (obj.color.a == 0)
            {
                obj.color = obj.color + _ColorAplhaOne;
            }
            else
            {
                return;
            }
        }
        if (!isOpen)
        {
            if (obj.color.a == 1)
            {
                obj.color = obj.color * _ColorAplhaZero;
            }
            else
            {
                return;
            }
        }
    }
    /// <summary>
    /// Same alpha switch as the Image overload, for Text.
    /// </summary>
    public void SetgameObjSetActive(Text obj, bool isOpen)
    {
        if (isOpen)
        {
            if (obj.color.a == 0)
            {
                obj.color = obj.color + _ColorAplhaOne;
            }
            else
            {
                return;
            }
        }
        if (!isOpen)
        {
            if (obj.color.a == 1)
            {
                obj.color = obj.color * _ColorAplhaZero;
            }
            else
            {
                return;
            }
        }
    }
    /// <summary>
    /// Calls SetActive only when the state would change.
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
    /// Refreshes the four table buttons of this map twice a second. The work is skipped unless this
    /// map is the one shown in the canvas, but the next run is scheduled in every case.
    /// </summary>
    public void CheckTableLockInfo()
    {
        if (GameController._instance.m_MapRoot.CurrentMapInCanvas.Equals(_mapId))
        {

            isEngouMoney[0] = false;
            isEngouMoney[1] = false;
            isEngouMoney[2] = false;
            isMax[0] = false;
            isMax[1] = false;
            isMax[2] = false; 
            #region AAAAA
            // Max levels come from table 0's rows and are used for all four tables, so every
            // table's level lists must be the same length.
            int barberMaxlevel = GameDataUtils.barberLevelInfoList[_mapId][0].Count;
            int styleMaxlevel = GameDataUtils.styleLevelInfoList[_mapId][0].Count;
            int seatMaxlevel = GameDataUtils.seatLevelInfoList[_mapId][0].Count;
            #endregion
            for (int i = 0; i < 4; i++)
            {
                // Map 0's first table counts as unlocked even if its flag is false.
                if (GameDataUtils.tableIsUnLock[i + _mapId * 4]||(_mapId == 0 && i == 0))
                {

                    #region aaaa
                    //  理发师
                    // 理发师当前等级
                    int barberCurrentlevel = GameDataUtils.BarberLevel[i + _mapId * 4];
                    // 理发师当前等级所要花费钱
                    BigInteger barberNeedCost = GameDataUtils.barberLevelInfoList[_mapId][i][barberCurrentlevel].lvUpCost;
                    // 发型
                    // 发型当前等级
                    int styleCurrentlevel = GameDataUtils.hairStyleLevel[i + _mapId * 4];
                    // 发型当前等级所要花费钱
                    BigInteger styleNeedCost = GameDataUtils.styleLevelInfoList[_mapId][i][styleCurrentlevel].lvUpCost;
                    // 轮椅
                    // 轮椅当前等级
                    int seatCurrentlevel = GameDataUtils.seatLevel[i + _mapId * 4];
                    // 轮椅当前等级所要花费钱
                    BigInteger seatNeedCost = GameDataUtils.seatLevelInfoList[_mapId][i][seatCurrentlevel].lvUpCost;

                    // 分别判断三项当前是否可升级，且不满级

                    // 理发师
                    if (GameDataUtils.CurrentMoney >= barberNeedCost)
                    {
                        isEngouMoney[0] = true;
                    }
                    else
                    {
                        isEngouMoney[0] = false;
                    }
                    // Maxed means the current level is the last row, e.g. 20 rows and level 19. A
                    // maxed item counts as unaffordable, so it cannot light the upgrade mark.
                    if (barberCurrentlevel < barberMaxlevel - 1)
                    {
                        isMax[0] = false;
                    }
                    else
                    {
                        isMax[0] = true;
                        isEngouMoney[0] = false;
                    }
                    // 发型
                    if (GameDataUtils.CurrentMoney >= styleNeedCost)
                    {
                        isEngouMoney[1] = true;
                    }
                    else
                    {
                        isEngouMoney[1] = false;
                    }
                    if (styleCurrentlevel < styleMaxlevel - 1)
                    {
                        isMax[1] = false;
                    }
                    else
                    {
                        isMax[1] = true;
                        isEngouMoney[1] = false;
                    }
                    // 轮椅
                    if (GameDataUtils.CurrentMoney >= seatNeedCost)
                    {
                        isEngouMoney[2] = true;
                    }
                    else
                    {
                        isEngouMoney[2] = false;
                    }
                    if (seatCurrentlevel < seatMaxlevel - 1)
                    {
                        isMax[2] = false;
                    }
                    else
                    {
                        isMax[2] = true;
                        isEngouMoney[2] = false;
                    }

                    //升级标识 and 桌子升级特效
                    #endregion


                    if (isMax[0] && isMax[1] && isMax[2])
                    {
                        // All three items maxed: grey with the "pass" mark, and the upgrade text
                        // hidden.
                        LevelUpCanUpgradTurnGrey(i);
                        SetgameObjSetActive(_tableleelUpTextList[i], false);

                        SetgameObjSetActive(_passTipsList[i], true);
                    }
                    else
                    {
                        // Colored as long as at least one of the three items is affordable and not
                        // maxed.
                        if (isEngouMoney[0] || isEngouMoney[1] || isEngouMoney[2])
                        {
                            LevelUpCanUpgrad(i);
                        }
                        else
                        {
                            LevelUpCanUpgradTurnGrey(i);
                        }
                    }
                }
                else if (GameDataUtils.LevelNum >= GameDataUtils.barberLevelUnLockInfoList[_mapId][i].UnLockLevelNum - 1)
                {

                    // A locked table shows its price from one level before its unlock level, e.g.
                    // unlock level 5 shows the price at player level 4.
                    LevelUpTurnGreenBtn(i);
                    BigInteger Cost = GameDataUtils.barberLevelUnLockInfoList[_mapId][i].UnLockCost;
                    if (GameDataUtils.CurrentMoney >= Cost)
                    {
                        UnlockCostGreen(i, GameDataUtils.getUnitOnePointString(Cost));
                    }
                    else
                    {
                        UnlockCostGrey(i, GameDataUtils.getUnitOnePointString(Cost));
                    }
                }
                else
                {
                    // Further away, it shows the unlock level instead.
                    string levelText;
                    BarberLevelUnlockInfo barberUnLockInfo = GameDataUtils.barberLevelUnLockInfoList[_mapId][i];
                    levelText = barberUnLockInfo.UnLockLevelNum.ToString();
                    lockInLevel(i, levelText);
                }
            }
        }
        // Scheduled with an empty key, so the loop cannot be cancelled by name and runs for the
        // life of the scheduler.
        _scheduler.Schedule(CheckTableLockInfo, 0.5f, "");
    }

    // 增加客户
    // 由当前获得
    public void AddCustomerWithBook(int AddCustomerNum)
    {
        // Adds owed walk-ins; OpenWalkToShop pays them off one per street tick.
        _mustInShoppeopleNum += AddCustomerNum;
    }
    /// <summary>
    /// 进队创建
    /// </summary>
    public void EnQueueCustomOrderInforQueue()
    {
        // Orders are added only on an unlocked map and while fewer than 99 are waiting. The count
        // label and desk effect update even when nothing was added.
        if (GameDataUtils.mapIsUnLock[_mapId] && _CustomOrderInforQueue.Count < 99)
        {
            CustomOrderInfor _CustomOrderInfor = new CustomOrderInfor();
            _CustomOrderInfor.OrderInfor = "" + _mapId;

            _CustomOrderInforQueue.Enqueue(_CustomOrderInfor);
        }
        _BookTex.text = "" + _CustomOrderInforQueue.Count;

        BookDeskInCreateEffect();
    }
    /// <summary>
    /// 出队创建
    /// </summary>
    public CustomOrderInfor DeQueueCustomOrderInforQueue()
    {

        // Buff rule, on the highest unlocked map after guide step 3: the flag is armed when the
        // queue holds exactly 6 before removal. It fires when the removal leaves 5, which sends
        // the book-buff event and makes the desk clickable.
        lastCustomerNum = _CustomOrderInforQueue.Count;

        if (GameDataUtils.IsFinishNewPlayerGuide > 3)
        {
            if (_mapId == GameDataUtils.MaxUnlockMapId)
            {

                if (_CustomOrderInforQueue.Count == 6)
                {
                    isActackBookBuff = true;
                }
                else
                {
                    isActackBookBuff = false;
                }

            }
        }
        if (GameDataUtils.mapIsUnLock[_mapId] && _CustomOrderInforQueue.Count > 0)
        {
            CustomOrderInfor _CustomOrderInfor = _CustomOrderInforQueue.Dequeue();
            _BookTex.text = "" + _CustomOrderInforQueue.Count;
            if (GameDataUtils.IsFinishNewPlayerGuide > 3)
            {
                if (_mapId == GameDataUtils.MaxUnlockMapId)
                {
                    if (_CustomOrderInforQueue.Count == 5 && isActackBookBuff)
                    {
                        isActackBookBuff = false;
                        BookSeatCanClick();

                        ceObj.MapId = _mapId;

                        SDKSupervisorDemo.GADesignEvent("RandomEvent3_Appear");
                        CEventMonitor<CEventObj>.DisPatchEvent("OpenBookBuffBtnEvent", ceObj);
                    }

                }
            }

            return _CustomOrderInfor;
        }
        else
        {
            // A locked map or an empty queue returns the shared nullOrderInfor, not null.
            return nullOrderInfor;
        }
    }
    /// <summary>
    /// A fade-in of 0.2 s, a 50-unit rise with OutBack over 0.7 s, then a 0.2 s fade-out. isPlay
    /// drops calls made during the rise, and it clears as the fade-out starts.
    /// </summary>
    public void BookDeskInCreateEffect()
    {
        if (isPlay || !GameDataUtils.mapIsUnLock[_mapId])
            return;
        isPlay = true;

        _bookGroupUpEffectPos.anchoredPosition = _bookGroupUpEffectCorePos;

        DOTween.To(() => _bookGroupUpEffectAlpha.alpha, x => _bookGroupUpEffectAlpha.alpha = x, 1, 0.2f)
                .OnComplete(() =>
                {
                    DOTween.To(() => _bookGroupUpEffectPos.anchoredPosition, x => _bookGroupUpEffectPos.anchoredPosition = x, endPos, 0.7f).SetEase(Ease.OutBack)
                     .OnComplete(() =>
                     {
                         DOTween.To(() => _bookGroupUpEffectAlpha.alpha, x => _bookGroupUpEffectAlpha.alpha = x, 0f, 0.2f);
                         isPlay = false;
                     });
                });
    }

    /// <summary>
    /// 固定每秒钟，销售点产生一次客流量增量,不受离线状态下时间关系
    /// </summary>
    private void loopCutomInComeBooker()
    {
        // The interval is read again on each tick from the guest table at the map's current guest
        // level, so an upgrade takes effect on the next cycle. For example, a value of 2.5 adds
        // one owed walk-in every 2.5 s.
        _GuestDelayTime = GameDataUtils._mapbtnLevelUpInfoList[_mapId][GameDataUtils.currenGuestLevelList[_mapId]].guest;
        _mustInShoppeopleNum += 1;

        _scheduler.Schedule(loopCutomInComeBooker, _GuestDelayTime, "loopCutomInComeBooker" + _mapId);
    }

    /// <summary>
    /// Serves one table per call, round-robin from table 3 down to 0. A free seat takes one queued
    /// order; a seat that is not ready advances that table's seat index.
    /// </summary>
    private void LoopCheckBarberSeatMap()
    {
        globalTableIndex = CurCheckTableIndex + _mapId * 4;

        MineBarberCtrl barberCtrl = mineBarberCtrlList[CurCheckTableIndex];

        // Global table 0 is treated as unlocked whatever its flag says.
        isLocktable = globalTableIndex == 0 ? false : !GameDataUtils.tableIsUnLock[globalTableIndex];
        if (!isLocktable)
        {
            if (barberCtrl.isseatReady())
            {
                // The order is removed before the barber is told to check its seat. With no order,
                // the barber runs its idle check instead.
                if (!DeQueueCustomOrderInforQueue().Equals(nullOrderInfor))
                {
                    barberCtrl.LoopCheckBarberSeat();
                }
                else
                {
                    barberCtrl.CurBarber.CheckIdleStage();
                }
            }
            else
            {
                barberCtrl.InCreateCurCheckSeatIndex();
            }
        }


        CurCheckTableIndex--;
        if (CurCheckTableIndex < 0)
        {
            CurCheckTableIndex = 3;
        }

        _scheduler.Schedule(LoopCheckBarberSeatMap, CurCheckSeatSpeed, "");
    }

    /// <summary>
    /// Reverses BookSeatCanClick: desk presses are ignored again and the bubble is hidden.
    /// </summary>
    public void CloseBookBuffBtnEvent()
    {
        bookIsCanClick = false;
        SetgameObjSetActive(BookSeatBubbeRoot.gameObject, false);
    }
    // 可点击
    public void BookSeatCanClick()
    {
        // Cancels the "CountBookGoneTime" timer, enables desk presses and shows the bubble over
        // the desk.
        bookIsCanClick = true;
        GameController._instance.mLogicScheduler.UnSchedule("CountBookGoneTime");
        SetgameObjSetActive(BookSeatBubbeRoot.gameObject, true);
    }
    /// <summary>
    /// 点击加速乱入
    /// 未加速 --- 弹出的加速界面显示 {股魂，和声音3倍加速图片和文字; 按钮中为： 观看广告（收费）}
    /// 已加速 --- 弹出的加速界面显示 {股魂和声音都会弹动，根据时间长短跳动，图片和文字说明加速还没有时间；按钮中为： 重置-2：00-0:00（免费）}
    /// </summary>
    /// <param name="arg1"></param>
    public void ClickBookSpeedUp(BaseEventData arg1)
    {
        // Only after BookSeatCanClick: the desk animates, the camera moves to this map, and the
        // video tips panel opens in mode 2 once the camera move completes.
        if (bookIsCanClick)
        {
            _animBookTable.Play();
            GameController._instance.m_MapRoot.CameraMoveToVipMapPos(() =>
            {
                GameController._instance.OpenVedioTipsPanel(_mapId, 2);
            }, _mapId);
        }
    }

    /// <summary>
    /// isInit sets the starting black "1-1" hair from the map root's sprite dictionary. Otherwise
    /// the VIP sprite gets a random color from _styleColors, where Random.Range with ints excludes
    /// the upper bound.
    /// </summary>
    public void ChangeHairStyle(bool isInit)
    {
        string hairStyleName = string.Empty;
        if (isInit)
        {
            hairStyleName = "1-1";
            HairStyleImage.color = Color.black;
            HairStyleImage.sprite = GameController._instance.m_MapRoot.spriteDic[hairStyleName];
        }
        else
        {
            int styleColorCount = GameDataUtils.SundryItemInfo._styleColors.Count;

            int rndomId = UnityEngine.Random.Range(0, styleColorCount);
            HairStyleImage.color = GameDataUtils.SundryItemInfo._styleColors[rndomId];
            HairStyleImage.sprite = _VipStyle;
        }
    }

    /// <summary>
    /// VIp顾客发型显示动画
    /// </summary>
    public void PlayVipAnimation()
    {
        // Starts the machine clip from its start at normal speed with steam on; VipBeginChangeHair
        // later plays it backwards.
        SetgameObjSetActive(ViPEffectRoot.gameObject, true);
        _vipMachineAnim["machineAnim_Moving"].speed = 1;
        _vipMachineAnim["machineAnim_Moving"].time = 0;
        _vipMachineAnim.Play();
        SetgameObjSetActive(VipBubbleRoot.gameObject, false);
    }
    /// <summary>
    /// Turns the seated VIP, makes the seat clickable, and sends OpenVipTipEvent with a callback
    /// that sends the VIP away.
    /// </summary>
    public void VipSit()
    {
        _vipCustomeAn.Play("idle");
        vipCustomerBtn.interactable = true;
        VipCustomerPos.eulerAngles = OutAngle;
        SetgameObjSetActive(VipBubbleRoot.gameObject, true);


        ceEobj.TargetVipMapId = _mapId;
        ceEobj._cb = () =>
        {
            vipCustomerBtn.interactable = false;
            VipCustomerLeave();
            // This callback sends CloseVipTipEvent with null, while the seat button's callback
            // sends it with ceEobj.
            CEventMonitor<CEventObj>.DisPatchEvent("CloseVipTipEvent", null);
        };
        CEventMonitor<CEventObj>.DisPatchEvent("OpenVipTipEvent", ceEobj);
    }
    public void VipCustomerSit()
    {
        VipSit();
    }
    /// <summary>
    /// Runs every second only on the highest unlocked map. It returns without rescheduling on a
    /// lower map or a locked one, which ends the chain until UnlockMap calls it again.
    /// </summary>
    public void CheckVipCustomer()
    {
        if (_mapId < GameDataUtils.MaxUnlockMapId) return;

        if (!GameDataUtils.mapIsUnLock[_mapId])
        {
            return;
        }

        if (GameDataUtils.IsFinishNewPlayerGuide >= 5)
        {
            // With vipShowTime 300 and timeCount 1, a VIP is due once CurrentTime reaches 300;
            // timeCount then becomes 2, so the next one is due at 600.
            if (GameController._instance.CurrentTime / GameDataUtils.SundryItemInfo.vipShowTime >= timeCount)
            {

                if (_isFinish)
                {
                    SDKSupervisorDemo.GADesignEvent("RandomEvent2_Appear");
                    timeCount++;
                    if (PoolManager._ins.MDipachDir.ContainsKey(StreetCarPoolName))
                    {
                        // The VIP car is sent only if this map has at most one car in the world.
                        // The visit is marked as started either way, so _isFinish stays false
                        // until a VIP leaves.
                        if (PoolManager._ins.MDipachDir[StreetCarPoolName]._currentEntitysInWorld.Count <= 1)
                        {
                            OpenVipCar();
                        }
                    }
                    vipCarIsIn = true;
                    _isFinish = false;
                }

            }
        }
        _scheduler.Schedule(CheckVipCustomer, 1, "");

    }
    /// <summary>
    /// vip顾客成功理发 回调
    /// </summary>
    public void succeedToVip()
    {
        // The reward adds FinishCuntGetExpAndGold over every table of every map in
        // MapUnLockInfoList and multiplies the sum by 10, e.g. 1,500 becomes 15,000. The same
        // amount goes to both money and experience.
        BigInteger earnExper = 0;

        for (int i = 0; i < GameDataUtils.MapUnLockInfoList.Count; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                earnExper += GameController._instance.FinishCuntGetExpAndGold(j, i);
            }
        }
        
        earnExper = earnExper*10;
        ceObj.beforeMoney = GameDataUtils.CurrentMoney;
        GameDataUtils.CurrentMoney += earnExper;
        GameDataUtils.CurrentExperence += earnExper;
        ceObj.afterMoney = GameDataUtils.CurrentMoney;
        CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceObj);
        PlayVipAnimation();
        VipBeginChangeHair(earnExper);
    }
    /// <summary>
    /// Steps once per second, starting with the call from succeedToVip. The hair changes at tick 3,
    /// the VIP leaves at tick 5, and the price panel opens at tick 7, about six seconds after
    /// success; the counter then resets and nothing more is scheduled.
    /// </summary>
    public void VipBeginChangeHair(BigInteger priceNum)
    {
        VipTimeCount++;
        if (VipTimeCount == 3)
        {
            ChangeHairStyle(false);
            // Playing from time 1 at speed -1 runs the machine clip backwards, undoing
            // PlayVipAnimation.
            _vipMachineAnim["machineAnim_Moving"].speed = -1;
            _vipMachineAnim["machineAnim_Moving"].time = 1;
            _vipMachineAnim.Play();
            SetgameObjSetActive(ViPEffectRoot.gameObject, false);

        }
        if (VipTimeCount == 5)
        {
            VipCustomerLeave();
        }
        if (VipTimeCount == 7)
        {
            GameController._instance.OpenVipGetPricePanel(priceNum);
            VipTimeCount = 0;
        }
        else
        {
            _scheduler.Schedule(() => { VipBeginChangeHair(priceNum); }, 1f, "");
        }
    }
}
