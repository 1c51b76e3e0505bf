/*
 * A popup that shows a VIP reward amount, animated into PriceNumText by GatherNumAnimation when
 * InitType is called. Exit and Claim both close it the same way and clear IsOpenVipGetPricePanel,
 * and no reward is granted in this class.
 */
using System;
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class VipPricePanel : BaseView
{
    private Text PanelTitle;
    private Button ExitBtn;
    private Button ClaimBtn;
    private Text PriceNumText;
    private Text ClaimBtnText;
    private Text titleText;
    private int _mapid;
    private int _type;
    private Image buttonColor;

    private CEventObj ceObj = new CEventObj();

    private void Awake()
    {
        PanelTitle = transform.Find("reward").GetComponent<Text>();
        ExitBtn = transform.Find("Exit").GetComponent<Button>();
        ClaimBtn = transform.Find("ClaimBtn").GetComponent<Button>();
        PriceNumText = transform.Find("PriceNumTxt").GetComponent<Text>();
        buttonColor = transform.Find("ClaimBtn/ClaimBtnImage").GetComponent<Image>();
        ClaimBtnText = transform.Find("ClaimBtn/collect").GetComponent<Text>();
        titleText = transform.Find("reward").GetComponent<Text>();
        ExitBtn.onClick.AddListener(ExitPanel);
        ClaimBtn.onClick.AddListener(OnClickClaimBtn);
    }

    public void InitType(System.Numerics.BigInteger AddPriceNum)
    {
        GameController._instance.GatherNumAnimation(AddPriceNum, PriceNumText);
    }


    public void ExitPanel()
    {
        ClosePlane();
        GameController._instance.IsOpenVipGetPricePanel = false;
    }


    private void OnClickClaimBtn()
    {
        ClosePlane();
        GameController._instance.IsOpenVipGetPricePanel = false;
    }


    private void ClosePlane()
    {
        // At guide stage 4, closing also calls LockMainPanel(true) on the map root before the
        // panel closes.
        if (GameDataUtils.IsFinishNewPlayerGuide == 4)
        {
            GameController._instance.m_MapRoot.LockMainPanel(true);
        }

        PanelManager.instance.CloseCurrentPanel();
    }
}
