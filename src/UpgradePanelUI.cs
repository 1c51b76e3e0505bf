/*
 * Shows and applies the seat, barber and hair style upgrades for one table on one map, with each
 * upgrade in its own row of the panel. UpdateUpgradeInfo stores the table and map and fills the
 * header. It then starts LoopCheck, which refreshes all three rows and schedules itself again
 * every 0.5 seconds under the key "UpdateUpgradeInfo" until ExitPanel unschedules that key.
 * Current levels live in GameDataUtils flat arrays indexed by table + map * 4, and per-level data
 * lives in nested lists indexed [map][table][level]. Each level-up handler checks money and the
 * top level again, raises the level, subtracts the cost and dispatches "SetMainTableUIMoney" with
 * the money before and after.
 */
using System;
using System.Numerics;
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UpgradePanelUI : BaseView
{
    private Text barberName;

    private Button Exit; //退出按钮

    private Image seatIcon; //椅子样式
    private Text seatValue; //椅子属性
    private Text seatLevelNum; //椅子升级次数
    private Button seatlevelBtn; //椅子升级按钮
    private Text upgradeCost; //椅子升级费用
    private Image barberIcon; //理发师样式
    private Text barberValue; //理发师属性
    private Text barberlevelNum; //理发师升级次数
    private Button barberlevelBtn; //理发师升级按钮
    private Text barberupgradeCost; //理发师升级费用
    private Image hairStyleIcon; //发型样式
    private Text hairStyleValue; //发型属性
    private Text hairStylelNum; //发型升级次数
    private Button hairStyleBtn; //发型升级按钮
    private Text hairStyleCost; //发型升级费用

    private Image BarberEffUpgradeImage;
    private Image SeatUpgradeImage;
    private Image StyleUpgradeImage;

    /// <summary>
    /// Set by UpdateUpgradeInfo, and _tableId is written again by every UIInfo method. The level-up
    /// handlers read only these fields, so a click acts on the last table and map shown.
    /// </summary>
    [SerializeField] private int _tableId;
    [SerializeField] private int _mapId;


    private Animation _barberBtnAnmation;
    private Animation _seatBtnAnimation;
    private Animation _hairstyleAnimation;
    private Text introductText;
    private Image BarberHeadIcon;

    /// <summary>
    /// One event object is reused by all three handlers, and beforeMoney and afterMoney are
    /// overwritten on each successful upgrade.
    /// </summary>
    private CEventObj ceObj = new CEventObj();

    /// <summary>
    /// InitRoot must run first because InitAddListener attaches to the buttons it looks up.
    /// </summary>
    private void Awake()
    {
        InitRoot();
        InitAddListener();
    }

    // Start is called before the first frame update
    private void Start()
    {
    }

    /// <summary>
    /// item1 is the seat row, item2 the barber row and item3 the hair style row, each with icon,
    /// itemPrice, level, Button and cost children. If a path is missing, Find returns null and
    /// GetComponent throws.
    /// </summary>
    public void InitRoot()
    {
        barberName = transform.Find("ItemIcon/title").GetComponent<Text>();
        Exit = transform.Find("Exit").GetComponent<Button>();
        seatIcon = transform.Find("item1/icon").GetComponent<Image>();
        seatValue = transform.Find("item1/itemPrice").GetComponent<Text>();
        seatLevelNum = transform.Find("item1/level").GetComponent<Text>();
        seatlevelBtn = transform.Find("item1/Button").GetComponent<Button>();
        upgradeCost = transform.Find("item1/cost").GetComponent<Text>();
        _seatBtnAnimation = seatlevelBtn.GetComponent<Animation>();

        barberIcon = transform.Find("item2/icon").GetComponent<Image>();
        barberValue = transform.Find("item2/itemPrice").GetComponent<Text>();
        barberlevelNum = transform.Find("item2/level").GetComponent<Text>();
        barberlevelBtn = transform.Find("item2/Button").GetComponent<Button>();
        barberupgradeCost = transform.Find("item2/cost").GetComponent<Text>();
        _barberBtnAnmation = barberlevelBtn.GetComponent<Animation>();

        hairStyleIcon = transform.Find("item3/icon").GetComponent<Image>();
        hairStyleValue = transform.Find("item3/itemPrice").GetComponent<Text>();
        hairStylelNum = transform.Find("item3/level").GetComponent<Text>();
        hairStyleBtn = transform.Find("item3/Button").GetComponent<Button>();
        hairStyleCost = transform.Find("item3/cost").GetComponent<Text>();
        _hairstyleAnimation = hairStyleBtn.GetComponent<Animation>();
        // The ButtonImage under each button is the image that gets greyed or restored when the
        // button is disabled or enabled.
        BarberEffUpgradeImage = barberlevelBtn.transform.Find("ButtonImage").GetComponent<Image>();
        SeatUpgradeImage = seatlevelBtn.transform.Find("ButtonImage").GetComponent<Image>();
        StyleUpgradeImage = hairStyleBtn.transform.Find("ButtonImage").GetComponent<Image>();
        introductText = transform.Find("ItemIcon/introduce").GetComponent<Text>();
        BarberHeadIcon = transform.Find("ItemIcon/headBG/icon").GetComponent<Image>();
    }


    public void InitAddListener()
    {
        Exit.onClick.AddListener(ExitPanel);
        seatlevelBtn.onClick.AddListener(SeatLevelUp);
        barberlevelBtn.onClick.AddListener(BarberLevelUp);
        hairStyleBtn.onClick.AddListener(HairStyleLevelUp);
    }

    public void ExitPanel()
    {
        // The refresh loop is stopped before the panel closes. At guide stage 1, leaving advances
        // the guide to stage 2 and starts its third step.
        GameController._instance.mLogicScheduler.UnSchedule("UpdateUpgradeInfo");
        PanelManager.instance.CloseCurrentPanel();

        if (GameDataUtils.IsFinishNewPlayerGuide == 1)
        {
            GameDataUtils.IsFinishNewPlayerGuide = 2;
            GameController._instance.m_MapRoot.PrePareNewPlayerGuideThirdStep();
            SDKSupervisorDemo.GADesignEvent("Guide_LineLvUp");
        }
    }

    //收到更新界面通知
    public void UpdateUpgradeInfo(int tableId, int mapId)
    {
        // Both ids are stored before LoadBarberInfo and LoopCheck, because those methods read the
        // fields and not the parameters.
        _tableId = tableId;
        _mapId = mapId;
        LoadBarberInfo();
        LoopCheck();
    }

    private void LoadBarberInfo()
    {
        // Text keys use 1-based ids, so map 0 and table 2 give "map1_3_Name". The sprite key joins
        // the raw 0-based ids with no separator, so the same table gives "BarberHairStyle02".
        string nameKey = "map" + (_mapId + 1).ToString() + "_" + (_tableId + 1).ToString() + "_Name";
        string introKey = "map" + (_mapId + 1).ToString() + "_" + (_tableId + 1).ToString() + "_txt";
        barberName.text = TextLanguageMessage.ChangeLanguage(nameKey);
        introductText.text = TextLanguageMessage.ChangeLanguage(introKey);
        BarberHeadIcon.sprite = GameController._instance.BarberHairStyleDic["BarberHairStyle" + _mapId + _tableId];
    }

    /// <summary>
    /// Each pass redraws the rows from current money and levels, so buttons enable or grey out as
    /// money changes, at most 0.5 seconds late.
    /// </summary>
    private void LoopCheck()
    {
        SeatLevelUpUIInfo(_tableId, _mapId);
        BarberLevelUIInfo(_tableId, _mapId);
        HairStyleUIInfo(_tableId, _mapId);
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            LoopCheck();
            return;
        }, 0.5f, "UpdateUpgradeInfo");
    }

    /// <summary>
    /// Number of seat levels for the current table. It is cached here for CheckSeatButtonStage and
    /// SeatLevelUp, so SeatLevelUpUIInfo must run before a seat click.
    /// </summary>
    private int seatLevelCount;

    public void SeatLevelUpUIInfo(int tableId, int mapId)
    {
        // The count and the cost lookups use the mapId parameter in some places and the _mapId
        // field in others. LoopCheck passes the fields, so both refer to the same map.
        seatLevelCount = GameDataUtils.seatLevelInfoList[mapId][tableId].Count;
        _tableId = tableId;
        // Flat index is table + map * 4, four tables a map. For example, map 1 and table 2 give
        // index 6.
        int seatLevel = GameDataUtils.seatLevel[_tableId + mapId * 4];
        BigInteger seatLvupCost = GameDataUtils.seatLevelInfoList[_mapId][tableId][seatLevel].lvUpCost;

        
        seatValue.text = GameDataUtils.seatLevelInfoList[_mapId][tableId][seatLevel].seatNum.ToString();
        // Levels are shown 1-based against the count, so level index 0 of 5 levels shows "1/5".
        seatLevelNum.text = (GameDataUtils.seatLevel[_tableId + mapId * 4] + 1) + "/" + seatLevelCount;
        upgradeCost.text = "$" + GameDataUtils.getUnitOnePointString(seatLvupCost);
        CheckSeatButtonStage(seatLvupCost, seatLevel);
    }

    //检查椅子升级按钮
    private void CheckSeatButtonStage(BigInteger seatLvUpCost, int seatLevel)
    {
        
        // The top level index is count - 1. With 5 levels, index 4 disables the button even when
        // there is money. Setting the material to null removes the grey.
        if (GameDataUtils.CurrentMoney >= seatLvUpCost && seatLevel < seatLevelCount - 1)
        {
            seatlevelBtn.interactable = true;
            SeatUpgradeImage.material = null;
        }
        else
        {
            seatlevelBtn.interactable = false;
            ImageGrey.OnImageGrey(SeatUpgradeImage);

            // Once the top level is reached, the cost text is replaced and stays replaced, because
            // the next refresh rewrites it with the cost and then replaces it again.
            if (seatLevel == seatLevelCount - 1)
            {
                //椅子满级后，只显示满级
                upgradeCost.text = TextLanguageMessage.ChangeLanguage("满级");
            }
        }
    }

    //椅子升级
    public void SeatLevelUp()
    {
        // Level and cost are read again from data rather than taken from the display, because
        // money may have changed since the last 0.5 second refresh.
        int seatLevel = GameDataUtils.seatLevel[_tableId + _mapId * 4];
        BigInteger seatLvUpCost = GameDataUtils.seatLevelInfoList[_mapId][_tableId][seatLevel].lvUpCost;
        if (GameDataUtils.CurrentMoney >= seatLvUpCost && seatLevel < seatLevelCount - 1)
        {
            _seatBtnAnimation.Play();
            // This runs with the level and cost from before the upgrade. The final button state
            // comes from SeatLevelUpUIInfo after the money is deducted.
            CheckSeatButtonStage(seatLvUpCost, seatLevel);
            // Money is captured on both sides of the deduction so the "SetMainTableUIMoney"
            // listener receives both amounts.
            ceObj.beforeMoney = GameDataUtils.CurrentMoney;
            GameDataUtils.seatLevel[_tableId + _mapId * 4]++;
            GameDataUtils.CurrentMoney -= seatLvUpCost;
            ceObj.afterMoney = GameDataUtils.CurrentMoney;
            CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceObj);
            SeatLevelUpUIInfo(_tableId, _mapId);

            // Only the seat upgrade calls UnlockNewTable on this table's barber controller.
            // LineLevelUpCountTime is counted on every successful upgrade in all three handlers.
            GameController._instance.m_MapRoot.mMapGroupItemList[_mapId].mineBarberCtrlList[_tableId].UnlockNewTable();
            GameController._instance.LineLevelUpCountTime++;
        }
        else
        {
            // This branch is reached when the button was still enabled from a refresh that is out
            // of date.
            seatlevelBtn.interactable = false;
            ImageGrey.OnImageGrey(SeatUpgradeImage);

            //椅子满级后，只显示满级
            if (seatLevel == seatLevelCount - 1)
            {
                upgradeCost.text = TextLanguageMessage.ChangeLanguage("满级");
            }
        }
    }

    /// <summary>
    /// Number of barber levels for the current table, cached by BarberLevelUIInfo for
    /// CheckbarberStage and BarberLevelUp.
    /// </summary>
    private int barberLevelCout;

    //理发师属性升级
    public void BarberLevelUIInfo(int tableId, int mapId)
    {
        barberLevelCout = GameDataUtils.barberLevelInfoList[_mapId][tableId].Count;
        _tableId = tableId;
        int barberLevel = GameDataUtils.BarberLevel[_tableId + _mapId * 4];
        BigInteger barberLvUpCost = GameDataUtils.barberLevelInfoList[_mapId][tableId][barberLevel].lvUpCost;
        // The barber value shown is the level's value times (hair style level + 1). For example, a
        // value of 200 at hair style level 2 displays 600, formatted.
        int hairStyleMultiplier = GameDataUtils.hairStyleLevel[_tableId + _mapId * 4] + 1;
        barberValue.text =
            GameDataUtils.getUnitOnePointString(GameDataUtils.barberLevelInfoList[_mapId][tableId][barberLevel].value *
                                                          hairStyleMultiplier);

        barberlevelNum.text = (GameDataUtils.BarberLevel[_tableId + _mapId * 4] + 1) + "/" + barberLevelCout;
        barberupgradeCost.text = "$" + GameDataUtils.getUnitOnePointString(barberLvUpCost);
        CheckbarberStage(barberLvUpCost, barberLevel);
    }

    //检查理发师升级按钮
    private void CheckbarberStage(BigInteger barberCost, int barberLevel)
    {
        if (GameDataUtils.CurrentMoney >= barberCost && barberLevel < barberLevelCout - 1)
        {
            barberlevelBtn.interactable = true;
            BarberEffUpgradeImage.material = null;
        }
        else
        {
            barberlevelBtn.interactable = false;
            ImageGrey.OnImageGrey(BarberEffUpgradeImage);

            if (barberLevel == barberLevelCout - 1)
            {
                //满级后，只显示满级
                barberupgradeCost.text = TextLanguageMessage.ChangeLanguage("满级");
            }
        }
    }

    public void BarberLevelUp()
    {
        // The animation plays on every click, including failed ones. At guide stage 1 the finger
        // moves to Exit, and pressing Exit advances the guide in ExitPanel.
        _barberBtnAnmation.Play();

        if (GameDataUtils.IsFinishNewPlayerGuide == 1)
        {
            GameController._instance.m_MapRoot.SetFingerPos(Exit.transform.position);
        }

        // As with the seat, the check uses data read fresh at click time, and barberLevelCout
        // comes from the last BarberLevelUIInfo call.
        int barberLevelId = GameDataUtils.BarberLevel[_tableId + _mapId * 4];
        BigInteger barberLvUpCost = GameDataUtils.barberLevelInfoList[_mapId][_tableId][barberLevelId].lvUpCost;
        if (GameDataUtils.CurrentMoney >= barberLvUpCost && barberLevelId < barberLevelCout - 1)
        {
            ceObj.beforeMoney = GameDataUtils.CurrentMoney;
            GameDataUtils.BarberLevel[_tableId + _mapId * 4]++;
            GameDataUtils.CurrentMoney -= barberLvUpCost;
            ceObj.afterMoney = GameDataUtils.CurrentMoney;
            CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceObj);
            BarberLevelUIInfo(_tableId, _mapId);
            GameController._instance.LineLevelUpCountTime++;
        }
        else
        {
            barberlevelBtn.interactable = false;
            ImageGrey.OnImageGrey(BarberEffUpgradeImage);
            if (barberLevelId == barberLevelCout - 1)
            {
                barberupgradeCost.text = TextLanguageMessage.ChangeLanguage("满级");
            }
        }

        // Runs after either branch, so the button state follows the level and cost after this click.
        BarberLevelUIInfo(_tableId, _mapId);
    }

    private int hairStyleLevelCount;

    //发型属性升级
    public void HairStyleUIInfo(int tableId, int mapId)
    {
        _tableId = tableId;

        // The count and cost use the mapId parameter while the level index uses _mapId. LoopCheck
        // passes the field, so they match.
        hairStyleLevelCount = GameDataUtils.styleLevelInfoList[mapId][tableId].Count;

        int hairStyleLevel = GameDataUtils.hairStyleLevel[_tableId + _mapId * 4];
        BigInteger hairStyleLvupCost = GameDataUtils.styleLevelInfoList[mapId][tableId][hairStyleLevel].lvUpCost;
        
        // The style row shows the level's ratio with an "x" prefix, while the barber row shows
        // value multiplied by (hair style level + 1).
        hairStyleValue.text = "x" + GameDataUtils.styleLevelInfoList[_mapId][tableId][hairStyleLevel].ratio;


        hairStylelNum.text = (GameDataUtils.hairStyleLevel[_tableId + _mapId * 4] + 1) + "/" + hairStyleLevelCount;

        hairStyleCost.text = "$" + GameDataUtils.getUnitOnePointString(hairStyleLvupCost);
        checkStyleStage(hairStyleLvupCost, hairStyleLevel);
    }

    //检查发型升级按钮
    private void checkStyleStage(BigInteger styleLvUpCost, int styleLevel)
    {
        
        
        if (GameDataUtils.CurrentMoney >= styleLvUpCost && styleLevel < hairStyleLevelCount - 1)
        {
            hairStyleBtn.interactable = true;
            StyleUpgradeImage.material = null;
        }
        else
        {
            hairStyleBtn.interactable = false;
            ImageGrey.OnImageGrey(StyleUpgradeImage);

            if (styleLevel == hairStyleLevelCount - 1)
            {
                //发型满级后，只显示满级
                hairStyleCost.text = TextLanguageMessage.ChangeLanguage("满级");
            }
        }
    }

    //发型升级
    public void HairStyleLevelUp()
    {
        // As in BarberLevelUp, the animation plays before the check, and the row is refreshed
        // again after either branch.
        _hairstyleAnimation.Play();
        int styleLevelId = GameDataUtils.hairStyleLevel[_tableId + _mapId * 4];
        BigInteger styleLvUpCost = GameDataUtils.styleLevelInfoList[_mapId][_tableId][styleLevelId].lvUpCost;
        if (GameDataUtils.CurrentMoney >= styleLvUpCost && styleLevelId < hairStyleLevelCount - 1)
        {
            ceObj.beforeMoney = GameDataUtils.CurrentMoney;
            GameDataUtils.hairStyleLevel[_tableId + _mapId * 4]++;
            GameDataUtils.CurrentMoney -= styleLvUpCost;
            ceObj.afterMoney = GameDataUtils.CurrentMoney;
            CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceObj);
            HairStyleUIInfo(_tableId, _mapId);
            GameController._instance.LineLevelUpCountTime++;
        }
        else
        {
            hairStyleBtn.interactable = false;
            ImageGrey.OnImageGrey(StyleUpgradeImage);

            if (styleLevelId == hairStyleLevelCount - 1)
            {
                hairStyleCost.text = TextLanguageMessage.ChangeLanguage("满级");
            }
        }

        HairStyleUIInfo(_tableId, _mapId);
    }


    /// <summary>
    /// Points the new-player guide finger at the barber upgrade button, which BarberLevelUp then
    /// moves on to Exit.
    /// </summary>
    public void UISetFinger()
    {
        GameController._instance.m_MapRoot.SetFingerPos(barberlevelBtn.transform.position);
    }
}
