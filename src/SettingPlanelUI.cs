/*
 * Shows the settings panel, whose only visible control is a sound toggle; the rate and privacy
 * buttons are looked up but hidden. Start draws the toggle from the saved
 * GameDataUtils.SettingIsMute without animation. Each click flips that flag and slides the knob
 * over 0.2 with DOTween. Only when the tween completes does it stop or reopen all sound and grey
 * or restore the toggle image.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingPlanelUI : CommonWorkFlow.UIBase.BaseView
{
    Button ExitButton;
    private Button loveBtn;

    private Button privacyBtn;

    private Button muteBtn;
    private RectTransform btnItemRectTr;
    private Image muteImg;

    private static UnityEngine.Events.UnityAction gd;

    /// <summary>
    /// Knob position while muted; muteBtnItemInitPos at (-34, 0) is the position with sound on.
    /// </summary>
    private Vector2 muteBtnItemTargetPos = new Vector2(34, 0);
    private Vector2 muteBtnItemInitPos = new Vector2(-34, 0);

    private void Awake()
    {
        loveBtn = transform.Find("likeGame").GetComponent<Button>();
        privacyBtn = transform.Find("privacy").GetComponent<Button>();
        ExitButton = transform.Find("Exit").GetComponent<Button>();
        ExitButton.onClick.AddListener(ExitSetting);
        muteBtn = transform.Find("soundButton/Button").GetComponent<Button>();
        muteImg = transform.Find("soundButton/Button/ButtonImg").GetComponent<Image>();
        btnItemRectTr = muteImg.transform.Find("btnitem").GetComponent<RectTransform>();

        // Opens the review URL from the SDK helper, but the button is deactivated right after, so
        // this runs only if the button is shown again.
        loveBtn.onClick.AddListener(() =>
        {
            Application.OpenURL(SDKSupervisorDemo._ins.GetReviewUrl());
        });
        loveBtn.gameObject.SetActive(false);
        privacyBtn.gameObject.SetActive(false);

        muteBtn.onClick.AddListener(() =>
        {
            ClickMuteBtnBtn();
        });
    }
    private void Start()
    {
        SetMuteButton(GameDataUtils.SettingIsMute);
    }
    public void ExitSetting()
    {
        CommonWorkFlow.UIBase.PanelManager.instance.CloseCurrentPanel();
    }

    /// <summary>
    /// Snaps the knob and grey state instantly, without tweening or touching audio.
    /// </summary>
    public void SetMuteButton(bool isMute)
    {
        if (isMute)
        {
            btnItemRectTr.anchoredPosition = muteBtnItemTargetPos;
            ImageGrey.OnImageGrey(muteImg);
        }
        else
        {
            btnItemRectTr.anchoredPosition = muteBtnItemInitPos;
            muteImg.material = null;
        }
    }

    public void ClickMuteBtnBtn()
    {
        // The flag flips before the tween starts, so the saved state changes at once while the
        // audio changes only on completion.
        GameDataUtils.SettingIsMute = !GameDataUtils.SettingIsMute;
        //关音乐效果
        if (GameDataUtils.SettingIsMute)
        {
            // The getter reads the live position, so the slide starts from wherever the knob
            // currently sits.
            DOTween.To(() =>
            {
                return btnItemRectTr.anchoredPosition;
            }, x =>
            {
                btnItemRectTr.anchoredPosition = x;
            }, muteBtnItemTargetPos, 0.2f).OnComplete(() =>
            {
                CommonWorkFlow.SoundManager.MSoundManager.StopAllSound();
                ImageGrey.OnImageGrey(muteImg);
            });

        }
        //开音乐效果
        else
        {
            DOTween.To(() =>
           {
               return btnItemRectTr.anchoredPosition;
           }, x =>
           {
               btnItemRectTr.anchoredPosition = x;
           }, muteBtnItemInitPos, 0.2f).OnComplete(() =>
           {
               CommonWorkFlow.SoundManager.MSoundManager.OpenAllSound();
               muteImg.material = null;
           });
        }
    }




}
