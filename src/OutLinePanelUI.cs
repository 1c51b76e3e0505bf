/*
 * Shows an offline-earnings reward panel. SetLevelPricePanel adds up earnings across every
 * unlocked map and four machine indices, scales the total, stores it in AddPriceNum and animates
 * it into the price text. Exiting credits that amount once. The claim button plays a rewarded
 * video whose callback doubles the amount before crediting it. Each credit updates
 * GameDataUtils.CurrentMoney, dispatches a before/after money event and closes the panel. While no
 * video is ready, the claim button stays greyed and a scheduled check keeps rechecking until
 * ClosePlane cancels it.
 */
using DG.Tweening;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class OutLinePanelUI : CommonWorkFlow.UIBase.BaseView
{
    private Text PanelTitle;
    private Button ExitBtn;
    private Button ClaimBtn;
    private Text PriceNumText;
    private Text ClaimBtnText;
    /// <summary>
    /// Holds the reward set by SetLevelPricePanel; it starts at zero, so collecting before that
    /// call credits nothing.
    /// </summary>
    private BigInteger AddPriceNum = 0;
    private Image buttonColor;

    /// <summary>
    /// A single event object reused for every money event; its before and after values are
    /// overwritten on each collect.
    /// </summary>
    CommonWorkFlow.CEventObj ceObj = new CommonWorkFlow.CEventObj();
    private void Awake()
    {
        PanelTitle = transform.Find("offline").GetComponent<Text>();
        ExitBtn = transform.Find("Exit").GetComponent<Button>();
        ClaimBtn = transform.Find("ClaimBtn").GetComponent<Button>();
        PriceNumText = transform.Find("PriceNumTxt").GetComponent<Text>();
        buttonColor = transform.Find("ClaimBtn/ClaimBtnImage").GetComponent<Image>();
        ClaimBtnText = transform.Find("ClaimBtn/loading").GetComponent<Text>();
        ExitBtn.onClick.AddListener(ExitPanel);
        ClaimBtn.onClick.AddListener(OnClickClaimBtn);
    }
    /// <summary> 界面设置
    public void SetLevelPricePanel()
    { // 设置每个等级的价格界面
      //在这里控制按钮的状态
        loopCheckOutlineoffAdsBtn();
        BigInteger CurrentAllMoney = 0;
        for (int j = 0; j < GameDataUtils.MapUnLockInfoList.Count; j++)
        { //{0,0}代表加速机，1 代表搅拌机， 2代表旋转机，3代表压榨机
            for (int i = 0; i < 4; i++)
            {
                CurrentAllMoney += GameController._instance.FinishCuntGetExpAndGold(i, j);
            }
        }//这里出来的是总价
        // Multiplying first keeps precision until the single truncating BigInteger division, e.g.
        // a total of 900 with timeD_value 360 gives 324000, and 324000 / 180 = 1800.
        CurrentAllMoney *= GameDataUtils.timeD_value;
        CurrentAllMoney /= 180;
        AddPriceNum = CurrentAllMoney;
        GameController._instance.GatherNumAnimation(AddPriceNum, PriceNumText);
    }
    /// <summary>
    /// 退出界面，将界面消除直接获金币
    public void ExitPanel()
    {
        SDKSupervisorDemo.GADesignEvent("OffLine_close");
        CollectNormal();
    }
    //领取一倍的金币
    public void CollectNormal()
    {
        // Money is read before and after the add, so SetMainTableUIMoney listeners receive both
        // values.
        ceObj.beforeMoney = GameDataUtils.CurrentMoney;
        GameDataUtils.CurrentMoney += AddPriceNum;
        ceObj.afterMoney = GameDataUtils.CurrentMoney;
        CommonWorkFlow.CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceObj);
        ClosePlane();
    }
    /// <summary>
    /// 合法的广告的调用函数
    private void OnClickClaimBtn()
    {
        // The callback credits double. The event logged below runs on every click right after
        // ShowADS returns, whether or not the callback has run yet.
        SDKSupervisorDemo._ins.ShowADS(2, 0, () =>
        {
            SDKSupervisorDemo.GADesignEvent("OffLine_x2Click");
            CollectDouble();
        });
        SDKSupervisorDemo.GADesignEvent_NoKey("OffLine_x2Click_Ads:2");
    }
    /// <summary>
    /// 领取双倍的时候
    public void CollectDouble()
    {
        // Doubles the stored reward in place, e.g. 1800 becomes 3600, then reuses the
        // single-credit path.
        AddPriceNum *= 2;
        CollectNormal();
    }
    /// <summary>
    /// 关闭界面
    private void ClosePlane()
    {
        // Uses the same key that loopCheckOutlineoffAdsBtn schedules under, so the pending ad
        // check is cancelled.
        GameController._instance.mLogicScheduler.UnSchedule("loopCheckOutlineoffAdsBtnOutLinePanel");
        CommonWorkFlow.UIBase.PanelManager.instance.CloseCurrentPanel();
    }
    private void loopCheckOutlineoffAdsBtn()
    {
        // With a video ready, the grey material is removed and the button is enabled. Otherwise
        // the button is greyed, disabled and labelled loading, and this method is scheduled to run
        // again after 0.1 under this panel's key.
        if (SDKSupervisorDemo._ins.HasVideoADS)
        {
            buttonColor.material = null;
            ClaimBtn.interactable = true;
            ClaimBtnText.text = TextLanguageMessage.ChangeLanguage("watchAD");
        }
        else
        {
            ImageGrey.OnImageGrey(buttonColor);
            ClaimBtn.interactable = false;
            ClaimBtnText.text = TextLanguageMessage.ChangeLanguage("loading") + "...";
            GameController._instance.mLogicScheduler.Schedule(loopCheckOutlineoffAdsBtn, 0.1f, "loopCheckOutlineoffAdsBtnOutLinePanel");
        }

    }


}
