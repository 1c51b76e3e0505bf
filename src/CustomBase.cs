/*
 * Controls one customer seat. It takes a pooled customer body, recolors it, walks it to a seat,
 * shows the hairstyle and emoji bubbles and the cutting particles, then walks it back and returns
 * the body to the pool. Awake reads seatId and the start position, and Start builds the three
 * child effects hidden. GetTableIdMapId must run before SetCurrentCustomer, because pooling,
 * BuildClient and SetTargethairStyle all read _tableID and _mapId. Walking advances one step per
 * scheduled CustomMove call and ends by invoking the finish callback: Wait after Walk, or the
 * seat-release routine that WalkfinishSeatNUll installs before Leave.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;
using CommonWorkFlow;

public class CustomBase : MonoBehaviour
{
    /// <summary>
    /// 顾客转向
    /// </summary>
    public float seatfaceAngle = 0;

    /// <summary>
    /// Z rotations that FaceTo applies: IncomefaceAngle while walking to the seat, OutfaceAngle
    /// while walking back, and seatfaceAngle once seated.
    /// </summary>
    public float IncomefaceAngle = 0;
    public float OutfaceAngle = 0;

    #region Child
    /// <summary>
    /// Step sign for CustomMove: 1 lowers x each step and -1 raises it; Walk and Leave reset it
    /// from the table id.
    /// </summary>
    private int dretion = 1;
    [HideInInspector]
    public Image patientBar;

    /// <summary>
    /// 顾客数据。
    /// </summary>
    BaseCustomerInfo customer;
    /// <summary>
    /// 顾客的矩形Rect组件。
    /// </summary>
    RectTransform selfRect;
    /// <summary>
    /// 顾客目标位置。
    /// </summary>
    Vector2 _targetPos;
    /// <summary>
    /// 开始剪刀等待时间。
    /// </summary>
    float _delayTime;
    /// <summary>
    /// 初始位置。
    /// </summary>
    Vector2 _beginPos;
    /// <summary>
    /// 顾客服务的桌子索引。
    /// </summary>
    string _tableID;
    /// <summary>
    /// 头发剪影
    /// </summary>
    HairParticleSystemCtrl HairSyteEffectCtrl;

    /// <summary>
    /// 初始化头发染色颜色
    /// </summary>
    Color InitHairStyleColor;
    #endregion

    #region DelegateValue
    /// <summary>
    /// CustomMove calls this once the target is reached; Walk sets it to Wait and
    /// WalkfinishSeatNUll replaces it with the seat-release routine.
    /// </summary>
    public Callback Walkfinish
    {
        get
        {
            return _walkfinish;
        }

        set
        {
            _walkfinish = value;
        }
    }
    /// <summary>
    /// 顾客初始位置
    /// </summary>
    public Vector2 BeginPos
    {
        get
        {
            return _beginPos;
        }
    }
    #endregion
    void Awake()
    {
        //1.获取其它组件。
        //获取顾客的矩形组件，保存卸载自己对象的UI上，用于坐标移动。
        selfRect = transform.GetComponent<RectTransform>();
        // The object name from its ninth character on must parse as an int, otherwise Awake
        // throws; eight characters followed by "12" give seat 12.
        seatId = int.Parse(transform.name.Substring(8));

        //2.初始化自己的数据。
        //获取顾客的初始位置。
        _beginPos = selfRect.anchoredPosition;

        //修改初始头发颜色
        InitHairStyleColor = HexColor.HexToColor("33272eff");
    }
   
    void Start()
    {


        // All three prefabs come from the current map root and are parented with
        // worldPositionStays false, so they keep their given local offsets under the customer.
        GameObject goParitle = GameObject.Instantiate(GameController._instance.m_MapRoot.mHairEfectPerObj, Vector3.zero, Quaternion.identity);
        HairSyteEffectCtrl = goParitle.GetComponent<HairParticleSystemCtrl>();
        HairSyteEffectCtrl.transform.SetParent(transform, false);


        // The target-hairstyle bubble sits 100 units below the origin at scale 100 and stays
        // hidden until SetTargethairStyle opens it.
        TargetHairStyleRoot = GameObject.Instantiate(GameController._instance.m_MapRoot.HairStyleTargetPaoPao, TargetHairStyleRootPos, TargetHairStyleQuaternion).transform;
        TargetHairStyleRoot.transform.SetParent(transform, false);
        TargetHairStyleRoot.localScale = TargetHairStyleRootScale;
        TargetHairStyle = TargetHairStyleRoot.Find("HairStyle").GetComponent<SpriteRenderer>();
        if (TargetHairStyleRoot.gameObject.activeSelf)
        {
            TargetHairStyleRoot.gameObject.SetActive(false);
        }

        BubbleRootRoot = GameObject.Instantiate(GameController._instance.m_MapRoot.MHBarberFacePaoPao, BubbleRootPos, Quaternion.identity).transform;
        BubbleRootRoot.transform.SetParent(transform, false);
        // The emoji bubble is turned 180 degrees around z and stays hidden until
        // OpenLoveFaceLookMirror shows it.
        BubbleRootRoot.localEulerAngles = new Vector3(0, 0, 180);

        loveImg = BubbleRootRoot.Find("love").GetComponent<Image>();
        emojiTweenScale = loveImg.GetComponent<HCTweenScale>();

        if (BubbleRootRoot.gameObject.activeSelf)
        {
            BubbleRootRoot.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 1-男 2-女 3-中性
    /// </summary>
    int manIndex = 1;
    /// <summary>
    /// These are indices into SkinClothesColorInfoList and differ from the sexType values that
    /// BuildClient reads: sexType 2 uses manIndex, 3 uses naturalIndex and 4 uses womanIndex.
    /// </summary>
    int womanIndex = 2;
    int naturalIndex = 3;
    public void BuildClient()
    {
        // Table ids carry their number after five characters, so "table3" gives row 2 of this
        // map's unlock config.
        int deskLevel = int.Parse(_tableID.Substring(5)) - 1;
        List<int> sexTypeList = GameDataUtils.barberLevelUnLockInfoList[_mapId][deskLevel].customSexType;
        int sexType = 0;
        // With two or more allowed types, one is picked uniformly; an empty list throws at index
        // 0.
        if (sexTypeList.Count >= 2)
        {
            sexType = sexTypeList[UnityEngine.Random.Range(0, sexTypeList.Count)];
        }
        else
        {
            sexType = sexTypeList[0];
        }

        // Any sexType other than 2, 3 or 4 leaves the pooled body with whatever colors it had
        // last.
        if (sexType == 2)
        {
            ManClientChangeColor();
        }

        if (sexType == 3)
        {
            neutralClientChangeColor();
        }

        if (sexType == 4)
        {
            WomanClientChaneColor();
        }
    }

    float inOutAngle = 135;

    float turnAngle = 1;

    public void OpenLoveFaceLookMirror()
    {
        if (!BubbleRootRoot.gameObject.activeSelf)
        {
            BubbleRootRoot.gameObject.SetActive(true);
        }

        if (!loveImg.gameObject.activeSelf)
        {
            // The index runs from 0 to 5, so RandomEmojiSpriteList needs at least six sprites, and
            // only index 0 pulses with the scale tween. The whole block is skipped while the emoji
            // is visible, so repeated calls keep the first emoji.
            int index = UnityEngine.Random.Range(0, 6);
            if (index == 0)
            {
                emojiTweenScale.enabled = true;
            }
            else
            {
                emojiTweenScale.enabled = false;
            }
            loveImg.gameObject.SetActive(true);
            loveImg.sprite = GameController._instance.RandomEmojiSpriteList[index];
        }
    }

    public void ChangeHairStyle()
    {
        if (HairStyleImage == null)
        {
            // Uses the hairstyle chosen by the last SetTargethairStyle; the white tint shows the
            // sprite in its own colors instead of the dark default hair tint.
            HairStyleImage = client.HairStyleImage;
        }
        HairStyleImage.color = UnityEngine.Color.white;
        HairStyleImage.sprite = tempTargetHairstyle;
    }


    public void SetTargethairStyle()
    {
        int index = int.Parse(_tableID.Substring(5));
        // Each map has four tables, so map 1 with table2 reads hairStyleLevel[5]. Random.Range
        // excludes its max, so a level of 1 yields styleLevel 1 or 2, and the name becomes "22-1"
        // or "22-2".
        int deskLevel = GameDataUtils.hairStyleLevel[index - 1 + _mapId * 4];
        int styleLevel = UnityEngine.Random.Range(1, deskLevel + 2);
        string styleName = (_mapId + 1) + index.ToString() + "-" + styleLevel;
        if (!TargetHairStyleRoot.gameObject.activeSelf)
        {
            TargetHairStyleRoot.gameObject.SetActive(true);
        }
        // An unknown name still shows the bubble but keeps the previous sprite and leaves
        // tempTargetHairstyle unchanged.
        if (GameController._instance.m_MapRoot.spriteDic.ContainsKey(styleName))
        {
            tempTargetHairstyle = GameController._instance.m_MapRoot.spriteDic[styleName];
            TargetHairStyle.sprite = tempTargetHairstyle;
        }
    }



    public void CloseTargetHairRoot()
    {
        if (TargetHairStyleRoot.gameObject.activeSelf)
        {
            TargetHairStyleRoot.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Male look: lace and pants/skirt are hidden, the hair gets the dark tint on sprite "1-1",
    /// then a random male palette colors the skin and clothes.
    /// </summary>
    public void ManClientChangeColor()
    {
        int sexCount = GameDataUtils.SkinClothesColorInfoList[manIndex].Count;

        if (LaceImage == null)
        {
            LaceImage = client.LaceImage;
        }
        if (PantsSkirtImage == null)
        {
            PantsSkirtImage = client.LaceImage;
        }
        LaceImage.gameObject.SetActive(false);
        PantsSkirtImage.gameObject.SetActive(false);

        PeopleSkinClothesColorInfo info = new PeopleSkinClothesColorInfo();
        info = GameDataUtils.SkinClothesColorInfoList[manIndex][UnityEngine.Random.Range(0, sexCount)];

        if (HairStyleImage == null)
        {
            HairStyleImage = client.HairStyleImage;
        }
        HairStyleImage.color = InitHairStyleColor;
        HairStyleImage.sprite = GameController._instance.m_MapRoot.spriteDic["1-1"]; ;
        changeColor(info);

    }

    /// <summary>
    /// Female look: lace and pants/skirt are shown in the palette's decorate and pants colors, and
    /// hair sprite "1-2" is left untinted.
    /// </summary>
    public void WomanClientChaneColor()
    {
        int sexCount = GameDataUtils.SkinClothesColorInfoList[womanIndex].Count;
        PeopleSkinClothesColorInfo info = new PeopleSkinClothesColorInfo();
        info = GameDataUtils.SkinClothesColorInfoList[womanIndex][UnityEngine.Random.Range(0, sexCount)];


        if (LaceImage == null)
        {
            LaceImage = client.LaceImage;
        }
        LaceImage.gameObject.SetActive(true);
        LaceImage.color = info.decorateColorStr;



        if (PantsSkirtImage == null)
        {
            PantsSkirtImage = client.LaceImage;
        }
        PantsSkirtImage.gameObject.SetActive(true);
        PantsSkirtImage.color = info.pantsAndSkirtColorStr;

        if (HairStyleImage == null)
        {
            HairStyleImage = client.HairStyleImage;
        }
        HairStyleImage.color = UnityEngine.Color.white;
        HairStyleImage.sprite = GameController._instance.m_MapRoot.spriteDic["1-2"];
        changeColor(info);

    }
    /// <summary>
    /// Neutral look: male hair sprite and tint, lace hidden and pants/skirt shown; changeColor does
    /// not recolor the pants/skirt renderer itself.
    /// </summary>
    public void neutralClientChangeColor()
    {


        PeopleSkinClothesColorInfo info = new PeopleSkinClothesColorInfo();
        int sexCount = GameDataUtils.SkinClothesColorInfoList[naturalIndex].Count;
        info = GameDataUtils.SkinClothesColorInfoList[naturalIndex][UnityEngine.Random.Range(0, sexCount)];
        if (HairStyleImage == null)
        {
            HairStyleImage = client.HairStyleImage;
        }
        HairStyleImage.color = InitHairStyleColor;
        HairStyleImage.sprite = GameController._instance.m_MapRoot.spriteDic["1-1"];

        // Relies on LaceImage and PantsSkirtImage being cached already by InitClientFormPool,
        // since this method has no fallback to client.
        if (LaceImage.gameObject.activeSelf)
        {
            LaceImage.gameObject.SetActive(false);
        }
        if (!PantsSkirtImage.gameObject.activeSelf)
        {
            PantsSkirtImage.gameObject.SetActive(true);
        }
        changeColor(info);
    }
    /// <summary>
    /// Skin color goes to the face and both hands, body color to the shoulder, arm color to both
    /// arms and the pants/skirt color to both feet.
    /// </summary>
    public void changeColor(PeopleSkinClothesColorInfo colorInfo)
    {

        SetColor(MouthImage, client.MouthImage, colorInfo.mouthColorStr);
        SetColor(faceImage, client.faceImage, colorInfo.skinColorStr);
        SetColor(LeftHandImage, client.LeftHandImage, colorInfo.skinColorStr);
        SetColor(RightHandImage, client.RightHandImage, colorInfo.skinColorStr);

        SetColor(ShoulderImage, client.ShoulderImage, colorInfo.bodyColorStr);


        SetColor(LeftArmImage, client.LeftArmImage, colorInfo.armColorStr);
        SetColor(RightArmImage, client.RightArmImage, colorInfo.armColorStr);

        SetColor(LeftFootImage, client.LeftFootImage, colorInfo.pantsAndSkirtColorStr);
        SetColor(RightFootImage, client.RightFootImage, colorInfo.pantsAndSkirtColorStr);
    }
    /// <summary>
    /// Must be called before SetCurrentCustomer, because the pool key, the config rows and the
    /// hairstyle names are all built from these two values.
    /// </summary>
    public void GetTableIdMapId(string tableID, int mapID)
    {
        _tableID = tableID;
        _mapId = mapID;
    }

    /// <summary>
    /// 播放剪影效果
    /// </summary>
    public void PlayCuttingEffects()
    {
        if (HairStyleImage == null)
        {
            HairStyleImage = client.HairStyleImage;
        }
        // Particles take the current hair tint; a white tint, as left by ChangeHairStyle, is
        // swapped for the controller's c11 color.
        HairSyteEffectCtrl.SetUpParticle(HairStyleImage.color);
        HairSyteEffectCtrl.PlayEffect();

    }
    /// <summary>
    /// 停止剪影效果
    /// </summary>
    public void StopCuttingEffect()
    {

        HairSyteEffectCtrl.StopEffect();
    }

    #region InnerGet
    /// <summary>
    ///  是否能开始剪发。
    /// </summary>
    [HideInInspector]
    public bool isCanCut;

    /// <summary>
    /// 客户座位索引。
    /// </summary>
    public int seatId;
    #endregion
    #region CustomerMove_Control
    /// <summary>
    /// 走路完成后的播放的方法。
    /// </summary>
    Callback _walkfinish;

    /// <summary>
    /// 客户走去左边
    /// </summary>
    public void Walk(Vector2 targetPos)
    {
        // Customers at table3 and table4 enter moving toward larger x, and all others toward
        // smaller x.
        dretion = 1;

        if (_tableID == "table3" || _tableID == "table4")
            dretion = -1;

        FaceTo(false, true);
        _walkfinish = Wait; //等待方式。
        CustomMove(targetPos);
        PlayAnimation("walk");
    }

    /// <summary>
    /// 播放动画。
    /// </summary>
    public void PlayAnimation(string AnName)
    {

        // animatorCtrl is null until the first InitClientFormPool, so calls made before that do
        // nothing.
        if (animatorCtrl != null)
        {
            animatorCtrl.Play(AnName);
        }

    }
    public void SetMoveSpeed(float speed)
    {
        moveSpeed = speed;
    }

    /// <summary>
    /// 客户移动 到达开始位置
    /// </summary>
    public void CustomerMove(Callback OverCb)
    {
        // A tween back to _beginPos that takes 2 seconds regardless of moveSpeed, then runs OverCb
        // if one is given.
        DOTween.To(() => selfRect.anchoredPosition, x => selfRect.anchoredPosition = x, _beginPos, 2f).OnComplete(() =>
        {
            if (OverCb != null)
                OverCb.Invoke();
        });
    }

    /// <summary>
    /// 顾客移动 到达理发位置
    /// </summary>
    public void CustomMove(Vector2 targetPos)
    {

        //游戏帧动画运行完后，调用自身的更新方法。

        //执行移动方法。
        selfRect.anchoredPosition = new Vector2(selfRect.anchoredPosition.x - moveSpeed * dretion, selfRect.anchoredPosition.y);

        // Arrival means x has passed the target in the walking direction; the position then snaps
        // to targetPos, y included. Example: with moveSpeed 5 and dretion 1, walking from x 300 to
        // 100 takes 40 steps.
        if (dretion == 1)
        {
            //判断自己是否已经走到位置了，如果走到，设置目标位置坐标。
            if (selfRect.anchoredPosition.x <= targetPos.x)
            {
                selfRect.anchoredPosition = targetPos;

                //执行走路的结束的方法。
                if (Walkfinish != null)
                    Walkfinish();
                return;
            }
        }
        else if (selfRect.anchoredPosition.x >= targetPos.x)
        {
            selfRect.anchoredPosition = targetPos;

            //执行走路的结束的方法。
            if (Walkfinish != null)
                Walkfinish();
            return;
        }

        // When the target is not reached yet, the method reruns after 0.01 seconds under a key
        // built from seat, table and map, so moveSpeed is distance per step, not per second.
        GameController._instance.mLogicScheduler.Schedule(() => CustomMove(targetPos), 0.01f, "CustomMove" + seatId + _tableID + _mapId);
    }
    /// <summary>
    /// 转向
    /// </summary>
    public void FaceTo(bool isSit = false, bool isCome = false)
    {
        // isSit wins over isCome; with both false, as Leave passes them, the customer faces
        // OutfaceAngle.
        float angle = 1;
        if (isSit)
        {
            angle = seatfaceAngle;
        }
        else if (isCome)
        {
            angle = IncomefaceAngle;
        }
        else
        {
            angle = OutfaceAngle;
        }

        transform.localEulerAngles = new Vector3(0, 0, angle);

    }
    /// <summary>
    /// 等待方法。
    /// </summary>
    public void Wait()
    {
        //播放开始理发动画。
        FaceTo(true);
        PlayAnimation("idle");
        // idleLook follows 2 seconds later, but isCanCut is set at once on arrival.
        GameController._instance.mLogicScheduler.Schedule(() => PlayAnimation("idleLook"), 2f, string.Empty);
        isCanCut = true;
    }

    /// <summary>
    /// 提交后续方法。
    /// </summary>
    public void WalkfinishSeatNUll(List<bool> seats, int index)
    {
        // The seat list is shared with the caller. On arrival back at the start, the entry at
        // index is set to false, isLeave is cleared and the body is pooled. Call this before
        // Leave, which does not change the callback.
        _barBerSeatFormBarber = seats;
        _localSeatIndexFormBarber = index;
        isLeave = true;
        _walkfinish = () =>
        {
            _barBerSeatFormBarber[_localSeatIndexFormBarber] = false;
            isLeave = false;
            CloseClientFormPool();

        };
    }
    public bool isLeave;
    private int localSeatIndex;

    public void Leave()
    {

        // Directions are the reverse of Walk's, so the customer retraces its path to _beginPos.
        dretion = -1;
        if (_tableID == "table3" || _tableID == "table4")
            dretion = 1;
        FaceTo();

        CustomMove(_beginPos);
        PlayAnimation("walk");
    }
    #endregion
    #region Func_Using
    /// <summary>
    /// 走路速度
    /// </summary>
    float moveSpeed;
    Animator animatorCtrl;

    /// <summary>
    /// 设置现在顾客的数据。
    /// </summary>
    /// <param name="stageName">走到的那个舞台名字</param>
    /// <param name="targetPos">走到坐凳子的目标位置</param>
    /// <param name="speed">走到过程的速度</param>
    /// <param name="delayTime">洗完头后的等待时间</param>
    public void SetCurrentCustomer(string stageName, Vector2 targetPos, float speed, float delayTime, int seatId)
    {
        // A body is taken from the pool and recolored first and the flags are reset; only then is
        // the customer snapped to the start and sent walking.
        InitClientFormPool();
        _targetPos = targetPos;
        _delayTime = delayTime;
        isCanCut = false;
        isLeave = false;
        moveSpeed = speed;
        //设置顾客的位置。
        selfRect.anchoredPosition = _beginPos;
        //调用走路方法。
        Walk(targetPos);
    }

    [SerializeField]
    int _mapId;

    private void InitClientFormPool()
    {
        // Bodies come from a per-map pool keyed "Customer" plus _mapId; every dequeued body gets
        // the -90 z turn, zero offset and scale 100.
        _dataNode = PoolManager._ins.DequeueInProducts("Customer" + _mapId);
        _dataNode._objTran.SetParent(transform);
        _dataNode._objTran.localPosition = Vector3.zero;
        _dataNode._objTran.localEulerAngles = new Vector3(0, 0, -90);
        _dataNode._objTran.localScale = Vector3.one * 100;
        client = _dataNode._objTran.GetComponent<ClientInit>();

        animatorCtrl = client.animatorCtrl;
        LeftFootImage = client.LeftFootImage;
        RightFootImage = client.RightFootImage;
        LeftHandImage = client.LeftHandImage;
        RightHandImage = client.RightHandImage;
        LeftArmImage = client.LeftArmImage;
        RightArmImage = client.RightArmImage;
        ShoulderImage = client.ShoulderImage;
        MouthImage = client.MouthImage;
        HairStyleImage = client.HairStyleImage;
        PantsSkirtImage = client.PantsSkirtImage;
        LaceImage = client.LaceImage;
        faceImage = client.faceImage;
        // The animator is enabled again because CloseClientFormPool disables it when the body is
        // returned.
        animatorCtrl.enabled = true;
        BuildClient();
    }
    private SpriteRenderer LeftFootImage;
    private SpriteRenderer RightFootImage;
    private SpriteRenderer PantsSkirtImage;
    private SpriteRenderer LeftHandImage;
    private SpriteRenderer RightHandImage;
    private SpriteRenderer LeftArmImage;
    private SpriteRenderer RightArmImage;
    private SpriteRenderer ShoulderImage;
    private SpriteRenderer MouthImage;
    private SpriteRenderer HairStyleImage;
    private SpriteRenderer LaceImage;
    private SpriteRenderer faceImage;
    private Vector3 TargetHairStyleRootPos = new Vector3(0, -100, 0);
    private Vector3 TargetHairStyleRootScale = new Vector3(100, 100, 1);
    private Quaternion TargetHairStyleQuaternion = new Quaternion(0f, 0f, -180f, 0f);
    private Vector3 BubbleRootPos = new Vector3(0, -100, 0);
    private Transform TargetHairStyleRoot;
    private SpriteRenderer TargetHairStyle;

    private Transform BubbleRootRoot;
    private Image loveImg;

    private HCTweenScale emojiTweenScale;

    /// <summary>
    /// The fallback only changes the local parameter, so a null field stays null and the client
    /// renderer is used again on the next call.
    /// </summary>
    private void SetColor(SpriteRenderer originalSp, SpriteRenderer targetSp, Color targetColor)
    {
        if (originalSp == null)
        {
            originalSp = targetSp;
        }
        originalSp.color = targetColor;
    }

    Sprite tempTargetHairstyle;

    List<bool> _barBerSeatFormBarber;
    int _localSeatIndexFormBarber;
    DataNode _dataNode;
    private ClientInit client;
    private void CloseClientFormPool()
    {
        // Returns the body under the same per-map key it was taken from and stops its animator;
        // the cached renderers still point at that body.
        PoolManager._ins.EnQueueProductToPool("Customer" + _mapId, _dataNode);
        animatorCtrl.enabled = false;

    }
    #endregion
}
