/*
 * Dresses a customer figure in a randomly chosen outfit by tinting the sprite renderers of its
 * body parts. Awake runs InitRoot, which finds every part renderer by its child path and stores
 * the default hair colour. BuildClient then picks one of three outfit kinds. Each kind draws a
 * random colour entry from GameDataUtils.SkinClothesColorInfoList, sets the hair, lace and pants
 * itself, and passes the entry to changeColor for the remaining parts. InitRoot must run before
 * any colour method, or the renderer fields are still null.
 */
using CommonWorkFlow;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ClientInit : MonoBehaviour
{
    [HideInInspector]
    public SpriteRenderer LeftFootImage;

    [HideInInspector]
    public SpriteRenderer RightFootImage;

    [HideInInspector]
    public SpriteRenderer PantsSkirtImage;

    [HideInInspector]
    public SpriteRenderer LeftHandImage;

    [HideInInspector]
    public SpriteRenderer RightHandImage;

    [HideInInspector]
    public SpriteRenderer LeftArmImage;

    [HideInInspector]
    public SpriteRenderer RightArmImage;

    [HideInInspector]
    public SpriteRenderer ShoulderImage;

    [HideInInspector]
    public SpriteRenderer MouthImage;

    [HideInInspector]
    public SpriteRenderer HairStyleImage;

    [HideInInspector]
    public SpriteRenderer LaceImage;

    [HideInInspector]
    public SpriteRenderer faceImage;

    [HideInInspector]
    public Animator animatorCtrl;

    /// <summary>
    /// These are row indices into GameDataUtils.SkinClothesColorInfoList for the three outfit
    /// kinds. They are not the same as the 0 to 2 codes that BuildClient rolls.
    /// </summary>
    int manIndex = 1;
    int womanIndex = 2;
    int naturalIndex = 3;

    /// <summary>
    /// Hair tint for the man and neutral kinds; the woman kind resets the hair to white instead.
    /// InitRoot sets this value, so BuildClient must not run before it.
    /// </summary>
    private Color InitHairStyleColor;
    void Awake()
    {

        InitRoot();
    }

    /// <summary>
    /// Every Find path must exist under this object: Find returns null for a missing path, and the
    /// chained GetComponent call then throws.
    /// </summary>
    public void InitRoot()
    {
        animatorCtrl = transform.GetComponent<Animator>();
        LeftFootImage = transform.Find("zhongkong/L_jiao").GetComponent<SpriteRenderer>();
        RightFootImage = transform.Find("zhongkong/R_jiao").GetComponent<SpriteRenderer>();
        LeftHandImage = transform.Find("zhongkong/jianbang/Y_R_shoubi/F_R_shou").GetComponent<SpriteRenderer>();
        RightHandImage = transform.Find("zhongkong/jianbang/Y_L_shoubi/F_L_shou").GetComponent<SpriteRenderer>();
        LeftArmImage = transform.Find("zhongkong/jianbang/Y_L_shoubi").GetComponent<SpriteRenderer>();
        RightArmImage = transform.Find("zhongkong/jianbang/Y_R_shoubi").GetComponent<SpriteRenderer>();
        ShoulderImage = transform.Find("zhongkong/jianbang").GetComponent<SpriteRenderer>();
        MouthImage = transform.Find("zhongkong/F_tou/zuiba").GetComponent<SpriteRenderer>();
        HairStyleImage = transform.Find("zhongkong/F_tou/Hair").GetComponent<SpriteRenderer>();
        PantsSkirtImage = transform.Find("zhongkong/qunzi").GetComponent<SpriteRenderer>();
        LaceImage = transform.Find("zhongkong/huabian").GetComponent<SpriteRenderer>();
        faceImage = transform.Find("zhongkong/F_tou").GetComponent<SpriteRenderer>();
        animatorCtrl.enabled = true;
        InitHairStyleColor = HexColor.HexToColor("33272eff");
    }
    public void BuildClient()
    {
        // The int overload excludes the upper bound, so cCode is 0, 1 or 2. A 0 dresses a man, 1 a
        // neutral figure and 2 a woman, each with one chance in three.
        int cCode = UnityEngine.Random.Range(0, 3);
        if (cCode == 0)
        {
            ManClientChangeColor();
        }
        if (cCode == 1)
        {
            neutralClientChangeColor();
        }
        if (cCode == 2)
        {
            WomanClientChaneColor();
        }
    }

    public void ManClientChangeColor()
    {
       
        // Random.Range(0, count) yields 0 to count - 1, so with count 5 any of the five entries
        // can be chosen. An empty row gives index 0, and the list lookup then throws.
        int count = GameDataUtils.SkinClothesColorInfoList[manIndex].Count;
        // Lace and pants are hidden for this kind, yet changeColor still tints both feet with the
        // entry's pants colour.
        LaceImage.gameObject.SetActive(false);
        PantsSkirtImage.gameObject.SetActive(false);
        PeopleSkinClothesColorInfo colorInfo = new PeopleSkinClothesColorInfo();
        colorInfo = GameDataUtils.SkinClothesColorInfoList[manIndex][UnityEngine.Random.Range(0, count)];
        // The man and neutral kinds share this hair sprite and tint. Only the woman kind uses a
        // different sprite, left untinted.
        HairStyleImage.color = InitHairStyleColor;
        HairStyleImage.sprite = GameController._instance.m_MapRoot.spriteDic["1-1"];
        changeColor(colorInfo);

    }
    public void WomanClientChaneColor()
    {
        int count = GameDataUtils.SkinClothesColorInfoList[womanIndex].Count;
        PeopleSkinClothesColorInfo colorInfo = new PeopleSkinClothesColorInfo();
        colorInfo = GameDataUtils.SkinClothesColorInfoList[womanIndex][UnityEngine.Random.Range(0, count)];
        // Only woman outfits show and colour the lace; the neutral outfit colours its pants too.
        LaceImage.gameObject.SetActive(true);
        LaceImage.color = colorInfo.decorateColorStr;
        PantsSkirtImage.gameObject.SetActive(true);
        PantsSkirtImage.color = colorInfo.pantsAndSkirtColorStr;
        HairStyleImage.color = Color.white;
        HairStyleImage.sprite = GameController._instance.m_MapRoot.spriteDic["1-2"];
        changeColor(colorInfo);
    }
    public void neutralClientChangeColor()
    {
        PeopleSkinClothesColorInfo colorInfo = new PeopleSkinClothesColorInfo();
        int count = GameDataUtils.SkinClothesColorInfoList[naturalIndex].Count;
        colorInfo = GameDataUtils.SkinClothesColorInfoList[naturalIndex][UnityEngine.Random.Range(0, count)];
        HairStyleImage.color = InitHairStyleColor;
        HairStyleImage.sprite = GameController._instance.m_MapRoot.spriteDic["1-1"];
        // Activation is only toggled when the state differs. Either way the figure ends with pants
        // shown and lace hidden, whatever kind it wore before.
        if (LaceImage.gameObject.activeSelf)
        {
            LaceImage.gameObject.SetActive(false);
        }
        if (!PantsSkirtImage.gameObject.activeSelf)
        {
            PantsSkirtImage.gameObject.SetActive(true);
        }
        PantsSkirtImage.color = colorInfo.pantsAndSkirtColorStr;

        changeColor(colorInfo);
    }

    /// <summary>
    /// Colours only the parts that every kind shares: skin on the face and both hands, body colour
    /// on the shoulder, arm colour on both arms and pants colour on both feet. Hair, lace and pants
    /// are left to the calling variant, which sets them before calling here.
    /// </summary>
    public void changeColor(PeopleSkinClothesColorInfo colorInfo)
    {
        SetColor(MouthImage, colorInfo.mouthColorStr);
        SetColor(faceImage, colorInfo.skinColorStr);
        SetColor(LeftHandImage, colorInfo.skinColorStr);
        SetColor(RightHandImage, colorInfo.skinColorStr);

        SetColor(ShoulderImage,colorInfo.bodyColorStr);
        SetColor(LeftArmImage, colorInfo.armColorStr);
        SetColor(RightArmImage, colorInfo.armColorStr);
        SetColor(LeftFootImage, colorInfo.pantsAndSkirtColorStr);  //脚
        SetColor(RightFootImage, colorInfo.pantsAndSkirtColorStr);

       
     
    }
    void SetColor(SpriteRenderer originalSp, Color targetColor)
    {
        
        originalSp.color = targetColor;
    }
}
