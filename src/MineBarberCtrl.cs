/*
 * Runs one barber table with four seats: customers are walked into free seats, and a single barber
 * cycles over the seats cutting hair and paying out. Init builds the parallel per-seat lists and
 * must run before Start, which shows or hides the table by its unlock state and, when unlocked,
 * starts the barber loop. The loop reschedules itself through the shared LogicScheduler, pauses
 * while the barber walks and cuts, and resumes from the cut's completion callback. Seating and
 * cutting each keep their own seat cursor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Numerics;


public class MineBarberCtrl : MonoBehaviour
{
    private List<CustomBase> _customsList;
    /// <summary>
    /// A seat's flag is true while the seat is taken. LoopCheckBarberSeat sets it, and the whole
    /// list is handed to the barber's Cutiing call.
    /// </summary>
    private List<bool> _barBerSeat;
    private BarberBase _curBarber;
    private List<Vector2> _seatPosList;
    private string strTableID;
    private int tableId;
    [SerializeField]
    private int _mapId;
    /// <summary>
    /// Delay passed to the scheduler between passes of the barber loop.
    /// </summary>
    private float BarberCutActionSpeed = 0.2f;
    public int DelayTime;
    [HideInInspector]
    public bool isUnLockTable;
    private CommonWorkFlow.LogicScheduler _mScheduler;
    private int Indexdir = 1;   //座椅顺序，1为正序。-1为倒叙
    public BarberBase CurBarber { get { return _curBarber; } }  //理发师
    public List<Vector2> SeatPosList { get { return _seatPosList; } }  //座位坐标
 
    private List<Transform> _SeatUpEffects;
    public List<Transform> SeatUpEffects { get { return _SeatUpEffects; } }

    private RectTransform guidePointRectTr;
    private RectTransform guidePointRectTr2;

    public RectTransform GuidePointRectTr { get {return guidePointRectTr;}}
    public List<CustomBase> CustomsList { get { return _customsList; } }
    public RectTransform GuidePointRectTr2 { get { return guidePointRectTr2; } }
    private Button guidePointRectTrBtn;
    [SerializeField]
    private int CurCheckSeatIndex;//当前检查顾客座位的index
    private float customerSpeed; //让顾客从一开始站立地点移动到第一个座证出现的速度
    private float custommoveAddSpeed; //从第一个站立地点到第二个站立地点之类的速度
    [SerializeField]
    private int CurSeatIndex;
    private float currentCutHairSpeed;      //理发师现在的理发时间
    private float currentBarberMoveSpeed;   //理发师从当前点移动到下一点到速度 
    private int table;
    /// <summary>
    /// A single event object is reused for every payout, and its before and after amounts are
    /// overwritten each time.
    /// </summary>
    private CommonWorkFlow.CEventObj ceObj = new CommonWorkFlow.CEventObj();
    public void Init()
    {
       _mScheduler= GameController._instance.mLogicScheduler;
        _barBerSeat = new List<bool>();
        _seatPosList = new List<Vector2>();
        _customsList = new List<CustomBase>();
        // Four entries, one per seat. Every list built here is indexed by the same seat number, 0
        // to 3.
        _barBerSeat.Add(false);
        _barBerSeat.Add(false);
        _barBerSeat.Add(false);
        _barBerSeat.Add(false);
        _seatPosList.Add(transform.Find("tableRoot/tab1").GetComponent<RectTransform>().anchoredPosition);
        _seatPosList.Add(transform.Find("tableRoot/tab2").GetComponent<RectTransform>().anchoredPosition);
        _seatPosList.Add(transform.Find("tableRoot/tab3").GetComponent<RectTransform>().anchoredPosition);
        _seatPosList.Add(transform.Find("tableRoot/tab4").GetComponent<RectTransform>().anchoredPosition);
        _curBarber = transform.Find("tableRoot/Barber1").GetComponent<BarberBase>();
        _customsList.Add(transform.Find("tableRoot/Customer1").GetComponent<CustomBase>());
        _customsList.Add(transform.Find("tableRoot/Customer2").GetComponent<CustomBase>());
        _customsList.Add(transform.Find("tableRoot/Customer3").GetComponent<CustomBase>());
        _customsList.Add(transform.Find("tableRoot/Customer4").GetComponent<CustomBase>());
        _SeatUpEffects = new List<Transform>();
        _SeatUpEffects.Add(this.transform.Find("tableRoot/tab1/aeat_upgradeglow"));
        _SeatUpEffects.Add(this.transform.Find("tableRoot/tab2/aeat_upgradeglow"));
        _SeatUpEffects.Add(this.transform.Find("tableRoot/tab3/aeat_upgradeglow"));
        _SeatUpEffects.Add(this.transform.Find("tableRoot/tab4/aeat_upgradeglow"));

        strTableID = transform.name;
        // The characters from index 5 of the object's name must parse as an int. A five-character
        // prefix followed by "3" gives tableId 3; any other form makes int.Parse throw.
        tableId = int.Parse(strTableID.Substring(5));
        for (int i = 0; i < _customsList.Count; i++)
        {
            _customsList[i].GetTableIdMapId(strTableID, _mapId); //获取桌子ID 和 地图ID
        }
        _curBarber.GetTableIdMapId(strTableID,_mapId);
        CommonWorkFlow.CommonFlowEventMonitor._ins.AddDBKeyEventListener("SeatLevelUp" + strTableID, SeatLevelUp);

        // The guide point is looked up only for table 1 of map 0; elsewhere GuidePointRectTr2
        // stays null.
        if (_mapId == 0 && tableId == 1)
        {
            guidePointRectTr2 = transform.Find("levelUp").GetComponent<RectTransform>();
        }
    }
    void Start()
    {
        // Relies on Init having set _curBarber and tableId. Locked tables never start the barber
        // loop here.
        if (UnlockReady())
        {
            UnlockNewTable();
            loopBarberCutAction();
        }
        else
        {
            lockNewTable();
        }

    }
    public void SetMapId(int mapId)
    {
        _mapId = mapId;
    }
    private void SeatLevelUp(string keyName, CommonWorkFlow.CEventObj CEventObj)
    {
    }
    /// <summary>
    /// Advances the seating cursor with wrap-around: 3 becomes 4 and then 0.
    /// </summary>
    public void InCreateCurCheckSeatIndex()
    {
        CurCheckSeatIndex += 1;
        if(CurCheckSeatIndex >= 4)
        {
            CurCheckSeatIndex = 0;
        }
    }
    public bool isseatReady()
    {
        if (!_barBerSeat[CurCheckSeatIndex] && !_curBarber.SeatIsLock[CurCheckSeatIndex])//当前检查座椅是空的，并且该桌子座位已解锁，这时候进入当前检查界面
        {
            return true;
        }
        return false;
    }

    public void LoopCheckBarberSeat()
    {

        // The seat is marked taken without checking isseatReady, so that check must come before
        // this call.
        _barBerSeat[CurCheckSeatIndex] = true;
        //顾客走向座椅的动画
        customerSpeed = GameDataUtils._mapbtnLevelUpInfoList[_mapId][GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId]].custemerBarberMoveSpeed; //把顾客理发速度当成顾客行进速度
        _customsList[CurCheckSeatIndex].SetCurrentCustomer("Walk", _seatPosList[CurCheckSeatIndex],customerSpeed, 0.2f, CurCheckSeatIndex);
        // The cursor moves on right after dispatch, so the next call targets the following seat.
        InCreateCurCheckSeatIndex();
    }
    public void loopBarberCutAction()//调度理发师理发
    {
        // Each pass has three outcomes. An empty seat or a leaving customer moves the cursor on. A
        // seated customer who cannot be cut yet, or a busy barber, makes the same seat retry after
        // the delay. Otherwise the barber walks over, and this branch schedules nothing, so the
        // loop pauses until the cut completes.
        if (_barBerSeat[CurSeatIndex] && !_customsList[CurSeatIndex].isLeave)
        {
            if (_customsList[CurSeatIndex].isCanCut//顾客理发完，可理发时进行。；顾客是否离开颜值控制通过离开contrl去控制
                && !_curBarber.IsCutting)
            {
                currentCutHairSpeed = GameDataUtils._mapbtnLevelUpInfoList[_mapId][GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId]].cutSpeed;
                currentBarberMoveSpeed = GameDataUtils._mapbtnLevelUpInfoList[_mapId][GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId]].custemerBarberMoveSpeed;
                _curBarber.StopAllAnima(_customsList[CurSeatIndex]);
                // The callbacks read the CurSeatIndex field when they run, not a captured copy.
                // Within this class only AgainLoopBarberCutAction changes that field, and on this
                // path it first runs from the completion callback.
                _curBarber.BarberMoveFinish = () => //当理发师移动到顾客身边时执行以下操作
                {
                    _customsList[CurSeatIndex].SetTargethairStyle();
                    // The target style stays shown for a 0.8 delay before it is closed and the cut
                    // begins.
                    GameController._instance.mLogicScheduler.Schedule(() =>
                    {
                        _customsList[CurSeatIndex].CloseTargetHairRoot();
                        _curBarber.Cutiing(_customsList[CurSeatIndex], CurSeatIndex, _barBerSeat, () =>
                              {

                                  FinishCuntGetExpAndGold();
                                  AgainLoopBarberCutAction();

                              }, currentCutHairSpeed);//理发师理发，理发完成获得经验和金币
                         },0.8f,string.Empty
                         );
                     };

                // BarberMoveFinish is assigned before the walk starts, so the callback is in place
                // when the barber arrives.
                _curBarber.Walk(CurSeatIndex,currentBarberMoveSpeed);

            }
            else
            {
                AgainLoopBarberCutActionNotIndex();
            }
        }
        else
        {
            AgainLoopBarberCutAction();
        }
    }

    /// <summary>
    /// Retries the same seat without moving the cursor.
    /// </summary>
    private void AgainLoopBarberCutActionNotIndex()
    {
        _mScheduler.Schedule(loopBarberCutAction, BarberCutActionSpeed, "loopBarberCutAction" + strTableID+_mapId);

    }
    private void AgainLoopBarberCutAction()
    {
        // Trace: from 2 going forward the cursor reaches 3 and turns, giving 0, 1, 2, 3, 2, 1, 0,
        // 1 and so on. Both ends are clamped and flip the direction.
        CurSeatIndex += Indexdir;   //先正序
        if (CurSeatIndex >= 3)  //再倒叙
        {
            CurSeatIndex = 3;
            Indexdir = -1;
        }
        if (CurSeatIndex <= 0)
        {
            CurSeatIndex = 0;
            Indexdir = 1;
        }

        _mScheduler.Schedule(loopBarberCutAction, BarberCutActionSpeed, "loopBarberCutAction" + strTableID + _mapId);

    }
    public void FinishCuntGetExpAndGold()
    {
        // tableId counts from 1, while the game controller takes a zero-based table index.
        table = (tableId - 1);  //第几桌
        BigInteger money = GameController._instance.FinishCuntGetExpAndGold(table, _mapId);
        ceObj.beforeMoney = GameDataUtils.CurrentMoney;
        // The same amount is credited to both experience and money. The before and after money
        // values let the UI listener see the change.
        GameDataUtils.CurrentExperence += money;
        GameDataUtils.CurrentMoney += money;
        ceObj.afterMoney = GameDataUtils.CurrentMoney;
        CommonWorkFlow.CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceObj);
        _curBarber.OpenGoldText("+" + GameDataUtils.getUnitOnePointString(money));
    }
    public bool UnlockReady()
    {
        int table = tableId - 1;
        // && binds tighter than ||, so table 1 of map 0 is unlocked without reading tableIsUnLock.
        // Other tables use the flat index table + mapId * 4; for example, map 1 with tableId 3
        // gives 2 + 4 = 6.
        if (table == 0 && _mapId == 0 || GameDataUtils.tableIsUnLock[table + _mapId * 4])//第一个桌子为初始化解锁 和 table 满足game DataTable中的id
        {
            return true;
        }
        return false;
    }
    public void UnlockNewTable()
    {
        _curBarber.BarberBodyImageIsOpen(true);
        _curBarber.ControlUnlockSeatIcon();

    }
    public void lockNewTable()
    {
        _curBarber.IsLockSeat();
        _curBarber.BarberBodyImageIsOpen(false);
    }

}
