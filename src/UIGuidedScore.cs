/*
 * Runs a rating prompt. OnShow resets the panel and shows five star targets with a pointing-finger
 * animation, and pressing star i fills stars 0 through i. A five-star pick locks the stars and
 * offers the store review page or next time. Any lower pick offers a suggestion form or next time.
 * Sending feedback or opening the review page sets isHasGuidedScore. Closing or choosing next time
 * increments isGuidedScoreClose unless the panel was opened from settings. Every exit goes through
 * RestSetOnly, which closes the panel and clears isShowGuidedScore.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIGuidedScore : CommonWorkFlow.UIBase.BaseView
{
    private Button _btnClose;
    private Button _btn4lessNext;
    private Button _btn4lessSuggest;
    private Button _btn4moreNext;
    private Button _btn4moreGoogle;
    private Button _btnSend;


    private Animation _btnCloseAnim;
    private Animation _btn4lessNextAnim;
    private Animation _btn4lessSuggestAnim;
    private Animation _btn4moreNextAnim;
    private Animation _btn4moreGoogleAnim;
    private Animation _btnSendAnim;


    private Transform _star4less;
    private Transform _star4More;
    private Transform _panelSend;
    private Transform PanelScore;

    private RectTransform shouzhi;

    private RectTransform evaluateTextRectTr;

    /// <summary>
    /// Press targets, one per star, taken from each star's starB child; list index i is star i.
    /// </summary>
    private List<EventTrigger> _trigglers = new List<EventTrigger>();
    /// <summary>
    /// Filled star images from each star's starF child, shown for every star up to the one pressed.
    /// </summary>
    private List<Image> starsImages = new List<Image>();

    private Text _lebel;
    private Text _star4lessTex;
    private Text _star4moreTex;
    private Text _star4lessTexNext;
    private Text _star4lessTexSuggest;
    private Text _star4MoreTexNext;
    private Text _sendLebal;
    private Text _sendBtntex;
    private Text _sendSuggestTex;
    private Text _scoresPlaneTex;

    /// <summary>
    /// When true, closing or choosing next time does not add to GameDataUtils.isGuidedScoreClose.
    /// </summary>
    private bool _isOnSetting;

    private Text sendText;

    private Text googleText;

    private Animation fingerAnimation;
    public UIGuidedScore() { }

    public override void OnEnter()
    {
        base.OnEnter();
    }
    private void Awake()
    {
        PanelScore = transform.Find("Panel_Scores");

        _star4less = transform.Find("Panel_Scores/Star4lest");
        _star4More = transform.Find("Panel_Scores/Star4More");

        _panelSend = transform.Find("Panel_Send");

        shouzhi = transform.Find("shouzhi").GetComponent<RectTransform>();

        evaluateTextRectTr = transform.Find("Panel_Scores/evalute_txt").GetComponent<RectTransform>();

        // Fills exactly five entries in star order; Start and showStars index into these lists and
        // depend on that count and order.
        for (int i = 0; i < 5; i++)
        {
            _trigglers.Add(transform.Find("Panel_Scores/StarsList/stars (" + i + ")/starB").GetComponent<EventTrigger>());
            starsImages.Add(transform.Find("Panel_Scores/StarsList/stars (" + i + ")/starF").GetComponent<Image>());
        }


        _btnClose = transform.Find("BG/Image001/Button_Close").GetComponent<Button>();

        _btn4lessNext = _star4less.transform.Find("Button_nexttime").GetComponent<Button>();
        _btn4lessSuggest = _star4less.transform.Find("Button_Suggest").GetComponent<Button>();

        _btn4moreNext = _star4More.transform.Find("Button_nexttime").GetComponent<Button>();
        // This button is the Star4More child named Button_Suggest; it is wired to moreGoogle, not
        // to the suggestion form.
        _btn4moreGoogle = _star4More.transform.Find("Button_Suggest").GetComponent<Button>();

        _btnSend = _panelSend.transform.Find("Button_Send").GetComponent<Button>();

        sendText = _btnSend.transform.Find("com/Text").GetComponent<Text>();

        sendText.text = "发送";

        _btnCloseAnim = _btnClose.GetComponent<Animation>();
        _btn4lessNextAnim = _btn4lessNext.GetComponent<Animation>();
        _btn4lessSuggestAnim = _btn4lessSuggest.GetComponent<Animation>();
        _btn4moreNextAnim = _btn4moreNext.GetComponent<Animation>();
        _btn4moreGoogleAnim = _btn4moreGoogle.GetComponent<Animation>();
        _btnSendAnim = _btnSend.GetComponent<Animation>();

        fingerAnimation = transform.Find("shouzhi").GetComponent<Animation>();

        _btnClose.onClick.AddListener(closePlane);
        _btn4moreGoogle.onClick.AddListener(moreGoogle);
        _btn4lessSuggest.onClick.AddListener(lessSuggest);
        // Both next-time buttons play their own animation, then share closeNextPlane.
        _btn4moreNext.onClick.AddListener(() =>
       {
           _btn4moreNextAnim.Play();
           closeNextPlane();
       });
        _btn4lessNext.onClick.AddListener(() =>
        {
            _btn4lessNextAnim.Play();
            closeNextPlane();
        });
        _btnSend.onClick.AddListener(OnSend);

        _lebel = transform.Find("BG/Image001/evalute").GetComponent<Text>();
        _star4lessTex = transform.Find("Panel_Scores/Star4lest/TextTips/Text").GetComponent<Text>();
        _star4moreTex = transform.Find("Panel_Scores/Star4More/TextTips/Text").GetComponent<Text>();
        _star4moreTex.text = TextLanguageMessage.ChangeLanguage("evalute_txt_star");
        _star4lessTexNext = transform.Find("Panel_Scores/Star4lest/Button_nexttime/com/Text").GetComponent<Text>();
        _star4lessTexNext.text = TextLanguageMessage.ChangeLanguage("next_time");
        _star4lessTexSuggest = transform.Find("Panel_Scores/Star4lest/Button_Suggest/com/suggestion").GetComponent<Text>();
        googleText = transform.Find("Panel_Scores/Star4More/Button_Suggest/com/Text").GetComponent<Text>();
        googleText.text = TextLanguageMessage.ChangeLanguage("google");
        _star4MoreTexNext = transform.Find("Panel_Scores/Star4More/Button_nexttime/com/Text").GetComponent<Text>();
        _star4MoreTexNext.text = TextLanguageMessage.ChangeLanguage("next_time");
        _sendLebal = transform.Find("Panel_Send/Text").GetComponent<Text>();
        _sendBtntex = transform.Find("Panel_Send/Button_Send/com/Text").GetComponent<Text>();
        _sendSuggestTex = transform.Find("Panel_Send/ImageBg/InputField/Placeholder").GetComponent<Text>();
        _scoresPlaneTex = transform.Find("Panel_Scores/evalute_txt").GetComponent<Text>();
    }
    //接口开户
    public void OnShow(bool isOnSetting = false)
    {
        fingerAnimation.Play();

        _isOnSetting = isOnSetting;
        // Set here and cleared only in RestSetOnly, so it stays true while the prompt is open.
        GameDataUtils.isShowGuidedScore = true;
        for (int i = 0; i < starsImages.Count; i++)
        {
            starsImages[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < _trigglers.Count; i++)
        {
            _trigglers[i].GetComponent<Image>().raycastTarget = true;
        }
        _star4less.gameObject.SetActive(false);
        _star4More.gameObject.SetActive(false);
        _panelSend.gameObject.SetActive(false);
        PanelScore.gameObject.SetActive(true);
        evaluateTextRectTr.gameObject.SetActive(true);

        shouzhi.anchoredPosition = new Vector2(265.7f, -84.8f);
        shouzhi.gameObject.SetActive(true);
    }

    /// <summary>
    /// Marks the prompt as rated and closes it.
    /// </summary>
    private void OnSend()
    {
        _btnSendAnim.Play();
        GameDataUtils.isHasGuidedScore = true;
        RestSetOnly();
    }
    /// <summary>
    /// Switches from the score view to the send form and hides the finger.
    /// </summary>
    private void lessSuggest()
    {
        _btn4lessSuggestAnim.Play();


        _star4less.gameObject.SetActive(false);
        _star4More.gameObject.SetActive(false);
        _panelSend.gameObject.SetActive(true);
        PanelScore.gameObject.SetActive(false);

        shouzhi.gameObject.SetActive(false);
    }
    /// <summary>
    /// Opens the review page, logs the click, marks the prompt as rated, then closes it.
    /// </summary>
    private void moreGoogle()
    {
        _btn4moreGoogleAnim.Play();

        Application.OpenURL(SDKSupervisorDemo._ins.GetReviewUrl());
        SDKSupervisorDemo.GADesignEvent("Judge_GooglePlay_Click");
        GameDataUtils.isHasGuidedScore = true;
        RestSetOnly();
    }

    //关闭界面
    private void closePlane()
    {
        if (!_isOnSetting)
        {
            GameDataUtils.isGuidedScoreClose++;

        }
        RestSetOnly();
        SDKSupervisorDemo.GADesignEvent("Judge_Close_Click");
    }

    //下次提醒
    private void closeNextPlane()
    {
        if (!_isOnSetting)
        {
            GameDataUtils.isGuidedScoreClose++;
        }
        SDKSupervisorDemo.GADesignEvent("Judge_NextTime_Click");
        RestSetOnly();

    }


    /// <summary>
    /// Shared exit for every button: it stops the finger animation, closes the current panel and
    /// clears the showing flag.
    /// </summary>
    private void RestSetOnly()
    {
        fingerAnimation.Stop();
        CommonWorkFlow.UIBase.PanelManager.instance.CloseCurrentPanel();
        GameDataUtils.isShowGuidedScore = false;
    }
    /// <summary>
    /// Registers a PointerDown handler on each of the five targets. Each handler passes its own
    /// literal index to showStars, so fewer than five entries in _trigglers would throw here.
    /// </summary>
    private void Start()
    {
        GameController._instance.AddEventTrigger(_trigglers[0], EventTriggerType.PointerDown, (data) =>
        {
            showStars(0);
        });

        GameController._instance.AddEventTrigger(_trigglers[1], EventTriggerType.PointerDown, (data) =>
        {
            showStars(1);
        });

        GameController._instance.AddEventTrigger(_trigglers[2], EventTriggerType.PointerDown, (data) =>
        {
            showStars(2);
        });

        GameController._instance.AddEventTrigger(_trigglers[3], EventTriggerType.PointerDown, (data) =>
        {
            showStars(3);
        });
        GameController._instance.AddEventTrigger(_trigglers[4], EventTriggerType.PointerDown, (data) =>
        {
            showStars(4);
        });
    }
    /// <summary>
    /// Fills stars 0 through index. For example, index 2 shows stars 0, 1 and 2, hides 3 and 4, and
    /// opens Star4less. It also hides the hint text and moves the finger toward the follow-up
    /// buttons.
    /// </summary>
    private void showStars(int index)
    {

        for (int i = 0; i < starsImages.Count; i++)
        {
            if (i <= index)
            {
                starsImages[i].gameObject.SetActive(true);
            }
            else
            {
                starsImages[i].gameObject.SetActive(false);
            }
        }
        evaluateTextRectTr.gameObject.SetActive(false);
        shouzhi.anchoredPosition = new Vector2(174f, -268.5f);
        // Only a five-star pick turns off every target's raycasts, locking the rating until OnShow
        // runs again; lower picks leave the stars pressable so the choice can change.
        if (index.Equals(4))
        {
            for (int i = 0; i < _trigglers.Count; i++)
            {
                _trigglers[i].GetComponent<Image>().raycastTarget = false;
            }
            _star4More.gameObject.SetActive(true);
            _star4less.gameObject.SetActive(false);
        }
        else
        {

            _star4More.gameObject.SetActive(false);
            _star4less.gameObject.SetActive(true);
        }
    }


}
