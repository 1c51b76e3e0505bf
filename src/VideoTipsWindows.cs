/*
 * A popup for one of three map events, chosen by _type 0, 1 or 2, that the player claims by
 * watching a video ad from guide stage 5 onward, or for free before that. InitType sets the title
 * and body text, logs a click event, shows or hides the video icon and ribbon, and starts
 * loopCheckOutlineoffAdsBtn. While no video ad is ready, that loop greys the claim button and
 * polls every 0.1 seconds under a key that ClosePlane unschedules. OnClickClaimBtn and ExitPanel
 * both branch on _type, and below stage 5 they also move the guide stage forward and schedule
 * later guide steps.
 */
using System;
using System.Numerics;
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class VideoTipsWindows : BaseView
{
    private Text PanelTitle;
    private Button ExitBtn;
    private Button ClaimBtn;
    private Text PriceNumText;
    private Text ClaimBtnText;
    private Text titleText;
    private int _mapid;
    private RectTransform _ClaimBtnSuidai;

    private Image buttonColor;
    /// <summary>
    /// 0, 1 and 2 select the "faster", "vip" and "booking" text keys along with the matching claim
    /// and exit behaviour.
    /// </summary>
    private int _type;

    private CEventObj ceObj = new CEventObj();
    private Transform VideoImageIcon;
    /// <summary>
    /// Anchored positions for the claim label: shifted 57 to the right when the video icon is
    /// visible, and at 0 when it is hidden, with y at 16 in both.
    /// </summary>
    private Vector2 HasVideoPos = new Vector2(57, 16);
    private Vector2 noVideoPos = new Vector2(0, 16);
    private RectTransform ClaimBtnTextRectTr;

    private void Awake()
    {
        // PanelTitle and titleText both resolve to the same "faster" text, and only titleText is
        // written.
        PanelTitle = transform.Find("faster").GetComponent<Text>();
        ExitBtn = transform.Find("Exit").GetComponent<Button>();
        ClaimBtn = transform.Find("ClaimBtn").GetComponent<Button>();
        PriceNumText = transform.Find("faster_txt").GetComponent<Text>();
        buttonColor = transform.Find("ClaimBtn/ClaimBtnImage").GetComponent<Image>();
        ClaimBtnText = transform.Find("ClaimBtn/loading").GetComponent<Text>();
        titleText = transform.Find("faster").GetComponent<Text>();
        _ClaimBtnSuidai = transform.Find("ClaimBtn/suidai").GetComponent<RectTransform>();
        VideoImageIcon = ClaimBtn.transform.Find("camimage");
        ClaimBtnTextRectTr = ClaimBtnText.GetComponent<RectTransform>();

        ExitBtn.onClick.AddListener(ExitPanel);
        ClaimBtn.onClick.AddListener(OnClickClaimBtn);
    }

    /// <summary>
    /// Must be called after the panel opens and before any click, because _mapid indexes
    /// mMapGroupItemList and _type drives every branch.
    /// </summary>
    public void InitType(int mapid, int type)
    {
        _mapid = mapid;
        _type = type;

        if (type == 0)
        {
            SDKSupervisorDemo.GADesignEvent("RandomEvent1_Click");
            titleText.text = TextLanguageMessage.ChangeLanguage("faster");
            // From stage 5 the normal text keys are used; below it, the "_free" keys are used,
            // matching the free claim path.
            if (GameDataUtils.IsFinishNewPlayerGuide >= 5)
            {
                PriceNumText.text = TextLanguageMessage.ChangeLanguage("faster_txt");
            }
            else
            {
                PriceNumText.text = TextLanguageMessage.ChangeLanguage("faster_txt_free");
            }
        }

        if (_type == 1)
        {
            // Opening the VIP offer stops the "CountVipBtnGoneTime" timer. Types 1 and 2 mark
            // IsOpenVipGetPricePanel, and ExitPanel clears it for those types.
            GameController._instance.mLogicScheduler.UnSchedule("CountVipBtnGoneTime");
            SDKSupervisorDemo.GADesignEvent("RandomEvent2_Click");
            GameController._instance.IsOpenVipGetPricePanel = true;
            titleText.text = TextLanguageMessage.ChangeLanguage("vip");
            if (GameDataUtils.IsFinishNewPlayerGuide >= 5)
            {
                PriceNumText.text = TextLanguageMessage.ChangeLanguage("vip_txt");
            }
            else
            {
                PriceNumText.text = TextLanguageMessage.ChangeLanguage("vip_txt_free");
            }
        }

        if (_type == 2)
        {
            SDKSupervisorDemo.GADesignEvent("RandomEvent3_Click");
            GameController._instance.IsOpenVipGetPricePanel = true;
            titleText.text = TextLanguageMessage.ChangeLanguage("booking");
            if (GameDataUtils.IsFinishNewPlayerGuide >= 5)
            {
                PriceNumText.text = TextLanguageMessage.ChangeLanguage("booking_txt");
            }
            else
            {
                PriceNumText.text = TextLanguageMessage.ChangeLanguage("booking_txt_free");
            }
        }

        // The ribbon and the video icon appear only when claiming requires an ad.
        if (GameDataUtils.IsFinishNewPlayerGuide >= 5)
        {
            _ClaimBtnSuidai.gameObject.SetActive(true);
            SetVideoImgOpenClose(true);
        }
        else
        {
            _ClaimBtnSuidai.gameObject.SetActive(false);
            SetVideoImgOpenClose(false);
        }

        loopCheckOutlineoffAdsBtn();
    }


    public void ExitPanel()
    {
        if (_type == 0)
        {
            // Closing the type 0 offer below stage 5 skips it: the buff button closes, the guide
            // jumps to stage 5 and the book show timer restarts.
            if (GameDataUtils.IsFinishNewPlayerGuide < 5)
            {
                CEventMonitor<CEventObj>.DisPatchEvent("CloseBuffBtn", null);
                GameController._instance.mLogicScheduler.UnSchedule("CountBookBuffShowTime");
                GameDataUtils.IsFinishNewPlayerGuide = 5;
                GameController._instance.mLogicScheduler.UnSchedule("CountBookBuffShowTime");
                GameController._instance.m_MapRoot.CountBookShowTime();
            }
        }

        if (_type == 1)
        {
            // Closing the VIP offer removes the VIP button and sends the VIP customer away. Below
            // stage 5 it also locks the main panel, sets the guide to stage 4 and schedules
            // BeginGuideAddSpeedBuff after NewGuideAddSpeedBuffBeginTime.
            GameController._instance.m_MapRoot.mMapGroupItemList[_mapid].ClosevipBtn();
            GameController._instance.IsOpenVipGetPricePanel = false;
            GameController._instance.m_MapRoot.mMapGroupItemList[_mapid].VipCustomerLeave();

            CEventMonitor<CEventObj>.DisPatchEvent("CloseVipTipEvent", null);

            if (GameDataUtils.IsFinishNewPlayerGuide < 5)
            {
                GameController._instance.m_MapRoot.LockMainPanel(true);
                if (GameDataUtils.IsFinishNewPlayerGuide < 5)
                {
                    GameDataUtils.IsFinishNewPlayerGuide = 4;
                }
                GameController._instance.mLogicScheduler.Schedule(
                    GameController._instance.m_MapRoot.BeginGuideAddSpeedBuff,
                    GameDataUtils.SundryItemInfo.NewGuideAddSpeedBuffBeginTime);
            }
        }

        if (_type == 2)
        {
            GameController._instance.IsOpenVipGetPricePanel = false;
        }

        ClosePlane();
    }

    public void CollectNormal()
    {
        ClosePlane();
    }

    /// <summary>
    /// From stage 5, the reward for types 0 and 1, and closing the panel, run only inside the
    /// callback passed to ShowADS. Below stage 5 they run at once.
    /// </summary>
    private void OnClickClaimBtn()
    {
        if (_type == 0)
        {
            if (GameDataUtils.IsFinishNewPlayerGuide >= 5)
            {
                SDKSupervisorDemo._ins.ShowADS(2, 0, () =>
                {
                    CommonFlowEventMonitor._ins.DispatchDBEvent("AutoOpenAddSpeedBuffBtn", ceObj);
                    ClosePlane();
                    SDKSupervisorDemo.GADesignEvent_NoKey("RandomEvent1_Ads:2");
                });
            }
            else
            {
                GameDataUtils.IsFinishNewPlayerGuide = 5;
                GameController._instance.m_MapRoot.CountBookShowTime();
                CommonFlowEventMonitor._ins.DispatchDBEvent("AutoOpenAddSpeedBuffBtn", ceObj);
                ClosePlane();
            }
        }

        if (_type == 1)
        {
            // For VIP, the tip and button are closed before the ad is requested, so they close
            // whether or not the callback runs.
            CEventMonitor<CEventObj>.DisPatchEvent("CloseVipTipEvent", null);
            GameController._instance.m_MapRoot.mMapGroupItemList[_mapid].ClosevipBtn();
            if (GameDataUtils.IsFinishNewPlayerGuide >= 5)
            {
                SDKSupervisorDemo._ins.ShowADS(2, 0, () =>
                {
                    GameController._instance.m_MapRoot.mMapGroupItemList[_mapid].succeedToVip();
                    ClosePlane();
                    SDKSupervisorDemo.GADesignEvent_NoKey("RandomEvent2_Ads:2");
                });
            }
            else
            {
                GameDataUtils.IsFinishNewPlayerGuide = 4;
                GameController._instance.m_MapRoot.mMapGroupItemList[_mapid].succeedToVip();
                GameController._instance.mLogicScheduler.Schedule(
                    GameController._instance.m_MapRoot.BeginGuideAddSpeedBuff,
                    GameDataUtils.SundryItemInfo.NewGuideAddSpeedBuffBeginTime);
                ClosePlane();
            }
        }

        if (_type == 2)
        {
            // For booking, the panel closes right after the ad is requested, outside the callback.
            // The map id is set on ceObj just before the add-customer event is dispatched.
            CEventMonitor<CEventObj>.DisPatchEvent("CloseBookBuffBtnEvent", null);
            GameController._instance.m_MapRoot.mMapGroupItemList[_mapid].CloseBookBuffBtnEvent();
            if (GameDataUtils.IsFinishNewPlayerGuide >= 5)
            {
                SDKSupervisorDemo._ins.ShowADS(2, 0, () =>
                {
                    SDKSupervisorDemo.GADesignEvent_NoKey("RandomEvent3_Ads:2");
                    ceObj.MapId = _mapid;
                    CEventMonitor<CEventObj>.DisPatchEvent("ClickBookBuffBtnAddCustomer", ceObj);
                });
            }
            else
            {
                ceObj.MapId = _mapid;
                CEventMonitor<CEventObj>.DisPatchEvent("ClickBookBuffBtnAddCustomer", ceObj);
            }

            ClosePlane();
        }
    }

    private void ClosePlane()
    {
        // The ad polling is stopped first, so the loop does not keep updating a panel that has
        // closed.
        GameController._instance.mLogicScheduler.UnSchedule("loopCheckOutlineoffAdsBtnVideoTipsWindows");
        PanelManager.instance.CloseCurrentPanel();
    }

    private void SetVideoImgOpenClose(bool isOpen)
    {
        // The icon is changed only when its state differs from the one requested, and the label
        // moves with it so the text stays clear of the icon.
        if (VideoImageIcon.gameObject.activeSelf == true && isOpen == false)
        {
            VideoImageIcon.gameObject.SetActive(false);
            ClaimBtnTextRectTr.anchoredPosition = noVideoPos;
        }

        if (VideoImageIcon.gameObject.activeSelf == false && isOpen == true)
        {
            VideoImageIcon.gameObject.SetActive(true);
            ClaimBtnTextRectTr.anchoredPosition = HasVideoPos;
        }
    }

    /// <summary>
    /// The loop reschedules itself only while no ad is ready. Once one is ready it enables the
    /// button and stops. Below stage 5 the button is always enabled and shows "free".
    /// </summary>
    private void loopCheckOutlineoffAdsBtn()
    {
        if (GameDataUtils.IsFinishNewPlayerGuide >= 5)
        {
            if (SDKSupervisorDemo._ins.HasVideoADS == true)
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
                GameController._instance.mLogicScheduler.Schedule(loopCheckOutlineoffAdsBtn, 0.1f,
                    "loopCheckOutlineoffAdsBtnVideoTipsWindows");
            }
        }
        else
        {
            ClaimBtn.interactable = true;
            ClaimBtnText.text = TextLanguageMessage.ChangeLanguage("free");
        }
    }
}
