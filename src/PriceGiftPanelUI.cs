/*
 * Shows a level-up gift panel whose reward is the current level's GiftMoney entry.
 * SetLevelPricePanel loads and animates that amount, starts the ad-button check and logs the
 * panel's appearance. Exiting credits the amount once; the claim button plays a rewarded video
 * whose callback doubles the amount and then credits it. Every credit path updates CurrentMoney,
 * dispatches SetMainTableUIMoney with before and after values, and closes the panel.
 */
using DG.Tweening;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class PriceGiftPanelUI : CommonWorkFlow.UIBase.BaseView
{
    private Text PanelTitle;
    private Button ExitBtn;
    private Button ClaimBtn;
    private Text PriceNumText;
    private Image buttonColor;
    private Text ClaimBtnText;
    private BigInteger AddPriceNum = 0;

    CommonWorkFlow.CEventObj ceObj = new CommonWorkFlow.CEventObj();
    private void Awake()
    {
        PanelTitle = transform.Find("level_up").GetComponent<Text>();
        ExitBtn = transform.Find("Exit").GetComponent<Button>();
        ClaimBtn = transform.Find("ClaimBtn").GetComponent<Button>();
        PriceNumText = transform.Find("PriceNumTxt").GetComponent<Text>();
        // The greyed image is a child also named ClaimBtn under the claim button.
        buttonColor = transform.Find("ClaimBtn/ClaimBtn").GetComponent<Image>();
        ClaimBtnText = transform.Find("ClaimBtn/loading").GetComponent<Text>();
        ExitBtn.onClick.AddListener(ExitPanel);
        ClaimBtn.onClick.AddListener(OnClickClaimBtn);
    }
    /// <summary> 界面设置
    public void SetLevelPricePanel()
    { // 设置每个等级的价格界面

        // GameDataUtils.LevelNum must be a valid index into levelCost, or this lookup fails before
        // the amount is shown.
        AddPriceNum = GameDataUtils.levelCost[GameDataUtils.LevelNum].GiftMoney;
        GameController._instance.GatherNumAnimation(AddPriceNum, PriceNumText);
        loopCheckOutlineoffAdsBtn();
        SDKSupervisorDemo.GADesignEvent("PlayerLvUp_Appear");
    }
    /// <summary>
    /// 退出界面，将界面消除直接获金币
    public void ExitPanel()
    {
        // Credits and closes first, then logs the close event.
        CollectNormal();
        SDKSupervisorDemo.GADesignEvent("PlayerLvUp_close");
    }
    //领取一倍的金币
    public void CollectNormal()
    {
        // Before and after values are captured around the add for SetMainTableUIMoney listeners.
        ceObj.beforeMoney = GameDataUtils.CurrentMoney;
        GameDataUtils.CurrentMoney += AddPriceNum;

        ceObj.afterMoney = GameDataUtils.CurrentMoney;
        CommonWorkFlow.CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceObj);
        // ClosePlane also stops the "loopCheckOutlineoffAdsBtnPriceGiftPanel" poll.
        ClosePlane();
    }
    /// <summary>
    /// 领取双倍的时候
    private void OnClickClaimBtn()
    {
        // Inside the callback, the _NoKey event is logged before doubling. The PlayerLvUp_x2Click
        // event is logged on every click once ShowADS returns.
        SDKSupervisorDemo._ins.ShowADS(2, 0, () =>
        {
            SDKSupervisorDemo.GADesignEvent_NoKey("PlayerLvUp_x2Click_Ads:2");
            CollectDouble();
        });
        SDKSupervisorDemo.GADesignEvent("PlayerLvUp_x2Click");
    }
    public void CollectDouble()
    {
        // Doubling is done in place, so CollectNormal credits the doubled value, e.g. 500 becomes
        // 1000.
        AddPriceNum *= 2;
        CollectNormal();
    }
    /// <summary>
    /// 关闭界面
    private void ClosePlane()
    {
        GameController._instance.mLogicScheduler.UnSchedule("loopCheckOutlineoffAdsBtnPriceGiftPanel");
        CommonWorkFlow.UIBase.PanelManager.instance.CloseCurrentPanel();
    }

    private void loopCheckOutlineoffAdsBtn()
    {
        // If no video is ready, the button is greyed and disabled, and this check reschedules
        // itself after 0.1 under this panel's own key, which differs from the offline panel's key.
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
            GameController._instance.mLogicScheduler.Schedule(loopCheckOutlineoffAdsBtn, 0.1f, "loopCheckOutlineoffAdsBtnPriceGiftPanel");
        }
    }
}
