/*
 * Runs the main scrolling map screen. It finds one MapGroupItem per map, loads hairstyle sprites
 * and effect prefabs, and runs self-rescheduling timers through the game's LogicScheduler:
 * background music rotation, the book buff countdown, the speed buff button and tracking which map
 * is in view from the scroll position. It also steps through the new-player guide, tweening the
 * content with DOTween, placing a finger marker and opening guidance masks whose callbacks lead
 * into the next step. Awake reads ContentRoot and MapGroupItemList, which only initMapRoot
 * assigns, so initMapRoot has to run before Awake.
 */
using System;
using System.Collections.Generic;
using AIPathfinding;
using CommonWorkFlow;
using CommonWorkFlow.SoundManager;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class MapRoot:MonoBehaviour
	{
		private HumanSimulator humanSimulator;

		private LogicScheduler _mScheduler;

		private List<MapGroupItem> MapGroupItemList;

		private List<List<Button>> LevelUpBtnList;

		private CEventObj ceObj = new CEventObj();

		public Dictionary<string, Sprite> spriteDic;

		private RectTransform ContentRoot;

		/// <summary>
		/// Content anchored positions indexed by map ID 0 to 5. Start uses MaxUnlockMapId as the
		/// index, and CameraMoveToVipMapPos uses targetId.
		/// </summary>
		private Vector2[] MapPosInitPos = new Vector2[]
		{
			new Vector2(0f, 18925f),
			new Vector2(0f, 15818f),
			new Vector2(0f, 12593f),
			new Vector2(0f, 9365f),
			new Vector2(0f, 6127f),
			new Vector2(0f, 2866f)
		};

		private ScrollRect scrollRectContent;

		/// <summary>
		/// Next threshold multiple for the speed buff button. With AddSpeedBuffBeginTime 300, the
		/// button opens once CurrentTime reaches 300, then 600, then 900, and so on.
		/// </summary>
		private int timeNum = 1;

		private Vector2[] VIpPosInitPos = new Vector2[]
		{
			new Vector2(0f, 15000f),
			new Vector2(0f, 12513f),
			new Vector2(0f, 10018f),
			new Vector2(0f, 2511f),
			new Vector2(0f, 5040f),
			new Vector2(0f, 2511f)
		};

		private GameObject HairEfectPerObj;

		private GameObject mHairStyleTargetPaoPao;

		private GameObject mHBarberFacePaoPao;

		private Canvas mapRootCanvas;

		private int _CurrentMapInCanvas;

		/// <summary>
		/// Seconds left before the book seat opens. CountBookShowTime takes one off per tick.
		/// </summary>
		private float CurrentBookBuffTime;

		/// <summary>
		/// Seconds of the current track counted so far, in steps of 5.
		/// </summary>
		private float currentMusicPlayLength;

		/// <summary>
		/// Index of the current music track. It is turned into the IDs "BGM00" to "BGM02".
		/// </summary>
		private float currentMusicPlayIndex;

		private BaseBuff baseBuffItem;

		private Callback FinishCb;

		private float mapHeight;

		private float fixHeight;

		private MineBarberCtrl mineBarberCtrl;

		private CustomBase custom;

		private BarberBase barber;

		private Transform fingerRoot;

		private Callback guideCB;

		private Vector3 leavePos;

		private RectTransform guidePointRectTr3;

		[HideInInspector]
		public RectTransform BuffBtnRectTr;

		public HumanSimulator HumanSimulator
		{
			get
			{
				return this.humanSimulator;
			}
		}

		public List<MapGroupItem> mMapGroupItemList
		{
			get
			{
				return this.MapGroupItemList;
			}
		}

		public void initMapRoot()
		{
			this.MapGroupItemList = new List<MapGroupItem>();
			this.LevelUpBtnList = new List<List<Button>>();
			this._mScheduler = GameController._instance.mLogicScheduler;
			// Each map is found by child name with the index appended (MapGroupItem0,
			// MapGroupItem1, and so on); a missing child makes GetComponent throw.
			for (int i = 0; i < GameDataUtils.MapUnLockInfoList.Count; i++)
			{
				MapGroupItem mapGroupItem = base.transform.Find("MapRroup/CyttingMapsScrollGroup/Viewport/Content/MapGroupItem" + i).GetComponent<MapGroupItem>();
				mapGroupItem.initMapId();
				this.MapGroupItemList.Add(mapGroupItem);
				this.LevelUpBtnList.Add(this.MapGroupItemList[i].LevelUpBtnList);
			}
			this.ContentRoot = base.transform.Find("MapRroup/CyttingMapsScrollGroup/Viewport/Content").GetComponent<RectTransform>();
			this.mapHeight = this.MapGroupItemList[0].transform.GetComponent<RectTransform>().sizeDelta.y;
			this.fixHeight = this.mapHeight / 5f * 4f;
			// The index starts at 0 and is pre-incremented, so the first track played is "BGM01".
			// LoopCheckMusicPlay then starts polling.
			MSoundManager.PlayMusic("BGM0" + (this.currentMusicPlayIndex += 1f), 1f, false);
			this.LoopCheckMusicPlay();
		}

		public int CurrentMapInCanvas
		{
			get
			{
				return this._CurrentMapInCanvas;
			}
		}

		public GameObject mHairEfectPerObj
		{
			get
			{
				return this.HairEfectPerObj;
			}
		}

		public GameObject HairStyleTargetPaoPao
		{
			get
			{
				return this.mHairStyleTargetPaoPao;
			}
		}

		public GameObject MHBarberFacePaoPao
		{
			get
			{
				return this.mHBarberFacePaoPao;
			}
		}

		private void Awake()
		{
			this.humanSimulator = base.GetComponent<HumanSimulator>();
			this.SetMapIdButton();
			this.LoadSprite();
			this.HairEfectPerObj = Resources.Load<GameObject>("Prefabs/PerEffects/hair_some");
			this.mHairStyleTargetPaoPao = Resources.Load<GameObject>("Prefabs/PerEffects/TargetRoot");
			this.mHBarberFacePaoPao = Resources.Load<GameObject>("Prefabs/PerEffects/bubbleRoot");
			this.mapRootCanvas = base.transform.Find("MapRroup").GetComponent<Canvas>();
			this.guidePointRectTr3 = this.MapGroupItemList[0].transform.Find("BookSeat").GetComponent<RectTransform>();
			this.scrollRectContent = base.transform.Find("MapRroup/CyttingMapsScrollGroup").GetComponent<ScrollRect>();
			this.mineBarberCtrl = this.MapGroupItemList[0].mineBarberCtrlList[0];
			this.custom = this.mineBarberCtrl.CustomsList[0];
			this.fingerRoot = this.MapGroupItemList[0].transform.Find("bg/shouzhi");
			this.barber = this.mineBarberCtrl.CurBarber;
			// The book countdown starts at the full configured time.
			this.CurrentBookBuffTime = GameDataUtils.SundryItemInfo.bookbuffShowTime;
		}

		private void Start()
		{
			this.OpenAddSpeedBuffUIBtn();
			CommonFlowEventMonitor._ins.DispatchDBEvent("CloseBuffBtn", this.ceObj);
			// The view opens on the highest unlocked map.
			this.ContentRoot.anchoredPosition = this.MapPosInitPos[GameDataUtils.MaxUnlockMapId];
			// Guide progress below 3 restarts the guide at step one, and 3 or 4 resume at the VIP
			// step. At 5 or more the guide is done, and only then does the book countdown start.
			if (GameDataUtils.IsFinishNewPlayerGuide < 3)
			{
				this.PrePareNewPlayerGuideFirstStep();
			}
			else if (GameDataUtils.IsFinishNewPlayerGuide < 5)
			{
				this.BeginGuideVip();
			}
			if (GameDataUtils.SettingIsMute)
			{
				MSoundManager.StopAllSound();
			}
			else
			{
				MSoundManager.OpenAllSound();
			}
			CommonFlowEventMonitor._ins.AddDBKeyEventListener("ClickBookBuffBtnAddCustomer", this.ClickBookBuffBtnAddCustomer);
			if (GameDataUtils.IsFinishNewPlayerGuide >= 5)
			{
				this.CountBookShowTime();
			}
		}

		private void ClickBookBuffBtnAddCustomer(string keyName, CEventObj CEventObj)
		{
			// The event's MapId chooses which map receives the extra customers.
			this.MapGroupItemList[CEventObj.MapId].MustInShoppeopleNum = GameDataUtils.SundryItemInfo.AddCustomerWithBookNum;
		}

		public void CountBookShowTime()
		{
			int maxUnlockMapId = GameDataUtils.MaxUnlockMapId;
			int count = this.MapGroupItemList[GameDataUtils.MaxUnlockMapId].CustomOrderInforQueue.Count;
			// The countdown only ticks while the highest unlocked map has fewer than 3 queued
			// orders, and it resets at 3 or more. With bookbuffShowTime 30 and a queue staying at
			// 2, the seat opens after 30 one-second ticks.
			if (count < 3)
			{
				this.CurrentBookBuffTime -= 1f;
			}
			else
			{
				this.CurrentBookBuffTime = GameDataUtils.SundryItemInfo.bookbuffShowTime;
			}
			if (this.CurrentBookBuffTime <= 0f)
			{
				this.CurrentBookBuffTime = GameDataUtils.SundryItemInfo.bookbuffShowTime;
				this.MapGroupItemList[maxUnlockMapId].BookSeatCanClick();
				this.ceObj.MapId = maxUnlockMapId;
				SDKSupervisorDemo.GADesignEvent("RandomEvent3_Appear");
				CEventMonitor<CEventObj>.DisPatchEvent("OpenBookBuffBtnEvent", this.ceObj);
			}
			// Reschedules itself every second whether or not the seat opened.
			this._mScheduler.Schedule(this.CountBookShowTime, 1f, "CountBookBuffShowTime");
		}

		private void LoopCheckMusicPlay()
		{
			// Polled every 5 s, so a track change can come up to 5 s after the clip ends; a 62 s
			// clip switches at the 65 s check.
			this.currentMusicPlayLength += 5f;
			if (this.currentMusicPlayLength >= MSoundManager.getAudioPlayIndex("BGM0" + this.currentMusicPlayIndex))
			{
				this.currentMusicPlayIndex += 1f;
				// The index runs 1, 2, 0, 1 and so on, matching the three BGM IDs that
				// MSoundManager registers.
				if (this.currentMusicPlayIndex >= 3f)
				{
					this.currentMusicPlayIndex = 0f;
				}
				MSoundManager.PlayMusic("BGM0" + this.currentMusicPlayIndex, 1f, false);
				this.currentMusicPlayLength = 0f;
			}
			this._mScheduler.Schedule(this.LoopCheckMusicPlay, 5f, string.Empty);
		}

		public void LoopCountTime()
		{
			this.baseBuffItem = GameDataUtils._AllBuffsList["SpeedUp"];
			// Called once a second, so duration counts down in seconds while the buff is marked
			// open.
			this.baseBuffItem.duration -= 1L;
			this.baseBuffItem.isOpen = true;
			GameDataUtils._AllBuffsList["SpeedUp"] = this.baseBuffItem;
			if (this.baseBuffItem.duration <= 0L)
			{
				CommonFlowEventMonitor._ins.DispatchDBEvent("OverShowTimeCount", null);
				this.baseBuffItem.duration = 60L;
				this.baseBuffItem.isOpen = false;
				GameDataUtils._AllBuffsList["SpeedUp"] = this.baseBuffItem;
				CommonFlowEventMonitor._ins.DispatchDBEvent("EventAnimationFrash", null);
				return;
			}
			GameController._instance.mLogicScheduler.Schedule(delegate()
			{
				this.LoopCountTime();
			}, 1f, "OpenAddSpeedBuffLoopCountTime");
		}

		public void OpenAddSpeedBuffUIBtn()
		{
			// The button only appears after the guide is finished and while the speed buff is
			// closed. Each opening raises timeNum, so it appears at most once per threshold.
			if (GameDataUtils.IsFinishNewPlayerGuide >= 5 && !GameDataUtils._AllBuffsList["SpeedUp"].isOpen && GameController._instance.CurrentTime / GameDataUtils.SundryItemInfo.AddSpeedBuffBeginTime >= this.timeNum)
			{
				this.timeNum++;
				CommonFlowEventMonitor._ins.DispatchDBEvent("OpenAddSpeedBuffUIBtn", this.ceObj);
				SDKSupervisorDemo.GADesignEvent("RandomEvent1_Appear");
			}
			GameController._instance.mLogicScheduler.Schedule(this.OpenAddSpeedBuffUIBtn, 1f, string.Empty);
		}

		public void SetMapIdButton()
		{
			// Each lower threshold overrides the one above. At y 12000, the second test sets 1,
			// the third sets 2 and the rest fail, so the ID is 2. At exactly 16848 no test matches
			// and MapId keeps its previous value.
			if (this.ContentRoot.anchoredPosition.y > 16848f)
			{
				this.ceObj.MapId = 0;
			}
			if (this.ContentRoot.anchoredPosition.y < 16848f)
			{
				this.ceObj.MapId = 1;
			}
			if (this.ContentRoot.anchoredPosition.y < 13516f)
			{
				this.ceObj.MapId = 2;
			}
			if (this.ContentRoot.anchoredPosition.y < 10498f)
			{
				this.ceObj.MapId = 3;
			}
			if (this.ContentRoot.anchoredPosition.y < 7279f)
			{
				this.ceObj.MapId = 4;
			}
			if (this.ContentRoot.anchoredPosition.y < 4103f)
			{
				this.ceObj.MapId = 5;
			}
			this._CurrentMapInCanvas = this.ceObj.MapId;
			CommonFlowEventMonitor._ins.DispatchDBEvent("SetMapIdEvent", this.ceObj);
			// Re-runs every 0.5 s, so CurrentMapInCanvas follows scrolling with that delay.
			GameController._instance.mLogicScheduler.Schedule(delegate()
			{
				this.SetMapIdButton();
			}, 0.5f, "SetMapIdEventSchedule");
		}

		public void ReduceAllBuffTime()
		{
			// The keys are copied first so the loop can assign back into the dictionary while
			// iterating.
			foreach (string key in new List<string>(GameDataUtils._AllBuffsList.Keys))
			{
				BaseBuff buff = GameDataUtils._AllBuffsList[key];
				if (buff.isOpen)
				{
					// Only open buffs lose time, each by the same timeD_value.
					buff.duration -= GameDataUtils.timeD_value;
					GameDataUtils._AllBuffsList[key] = buff;
				}
			}
		}

		public void LoadSprite()
		{
			this.spriteDic = new Dictionary<string, Sprite>();
			List<string> keys = new List<string>();
			// Keys join the map number and barber number with no separator, then "-" and the style
			// number; map 1, barber 2, style 3 gives "12-3".
			for (int i = 1; i <= GameDataUtils.MapUnLockInfoList.Count; i++)
			{
				for (int j = 1; j <= GameDataUtils.barberLevelUnLockInfoList[i - 1].Count; j++)
				{
					for (int k = 1; k <= GameDataUtils.styleLevelInfoList[i - 1][j - 1].Count; k++)
					{
						string key = string.Concat(new string[]
						{
							i.ToString(),
							j.ToString(),
							"-",
							k.ToString()
						});
						keys.Add(key);
					}
				}
			}
			for (int l = 0; l < keys.Count; l++)
			{
				this.spriteDic.Add(keys[l], PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.peopleHairStyle), keys[l]));
			}
			// Loop keys always have at least two digits before "-", so these two extra keys cannot
			// collide with them in Add.
			this.spriteDic.Add("1-1", PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.peopleHairStyle), "1-1"));
			this.spriteDic.Add("1-2", PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.peopleHairStyle), "1-2"));
		}

		public void UnLockNextMapState()
		{
			int nextMapId = GameDataUtils.MaxUnlockMapId + 1;
			// On the last map the clamp makes it re-check that same map; with 6 maps and
			// MaxUnlockMapId 5, nextMapId 6 becomes 5.
			if (nextMapId >= GameDataUtils.MapUnLockInfoList.Count)
			{
				nextMapId = GameDataUtils.MapUnLockInfoList.Count - 1;
			}
			// MapGroupItem is a Component, so this comparison uses Unity's null check, which is
			// also true for destroyed objects.
			if (this.mMapGroupItemList[nextMapId] != null)
			{
				this.mMapGroupItemList[nextMapId].CheckUnLockButton();
			}
		}

		public void PrePareNewPlayerGuideFirstStep()
		{
			this.ContentRoot.anchoredPosition = new Vector2(0f, 18891f);
			this.SetFingerPos(this.barber.transform.position);
			this.LockMainPanel(false);
			Umeng.GA.StartLevel("Level-1");
			this.MapGroupItemList[0].EnQueueCustomOrderInforQueue();
		}

		public void PrePareNewPlayerGuideSecondStep()
		{
			this.ceObj.beforeMoney = 0;
			// beforeMoney 0 and afterMoney 20000 let the money UI show the guide's grant as a
			// change from zero.
			GameDataUtils.CurrentMoney = 20000;
			this.ceObj.afterMoney = GameDataUtils.CurrentMoney;
			CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", this.ceObj);
			this.SetFingerPos(this.mineBarberCtrl.GuidePointRectTr2.transform.position);
			// Tapping the step-two mask closes the panel, opens the upgrade panel with its own
			// finger and re-enables scrolling.
			this.guideCB = delegate()
			{
				CommonWorkFlow.UIBase.PanelManager.instance.CloseCurrentPanel();
				GameController._instance.OpenUgradePanel(0, 0);
				GameController._instance.UpgradePanelUI.UISetFinger();
				this.LockMainPanel(true);
			};
			GameController._instance.OpenGuidanceMask(this.mineBarberCtrl.GuidePointRectTr2, this.guideCB, this.mapRootCanvas);
		}

		public void PrePareNewPlayerGuideThirdStep()
		{
			// Saving progress 3 makes a restart resume at the VIP step in Start instead of step
			// one.
			GameDataUtils.IsFinishNewPlayerGuide = 3;
			this.SetFingerPos(this.guidePointRectTr3.transform.position);
			this.ceObj.MapId = 0;
			CEventMonitor<CEventObj>.DisPatchEvent("OpenBookBuffBtnEvent", this.ceObj);
			this.guideCB = delegate()
			{
				CommonWorkFlow.UIBase.PanelManager.instance.CloseCurrentPanel();
				SDKSupervisorDemo.GADesignEvent("Guide_book");
				this.BeginGuideVip();
				this.CloseFinger();
				GameController._instance.OpenVedioTipsPanel(0, 2);
			};
			// The mask opens only after the 0.3 s tween completes, so it highlights the seat at
			// its final position.
			DOTween.To(delegate()
			{
				return this.ContentRoot.anchoredPosition;
			}, delegate(Vector2 x)
			{
				this.ContentRoot.anchoredPosition = x;
			}, new Vector2(0f, 18141.96f), 0.3f).OnComplete(delegate()
			{
				GameController._instance.OpenGuidanceMask(this.guidePointRectTr3, this.guideCB, this.mapRootCanvas);
				this.LockMainPanel(true);
			});
		}

		public void BeginGuideVip()
		{
			// Waits NewGuideVipShowTime, then hands over to the check that waits for the main
			// panel.
			GameController._instance.mLogicScheduler.Schedule(delegate()
			{
				this.CheckTimeAndIsInMainPanel(0);
			}, GameDataUtils.SundryItemInfo.NewGuideVipShowTime, string.Empty);
		}

		public void CheckTimeAndIsInMainPanel(int type = 0)
		{
			// Retries every 0.5 s until MainTableUI is the current panel. Type 0 runs the VIP
			// guide and 1 the buff guide; any other value only freezes scrolling.
			if (CommonWorkFlow.UIBase.WindowSwitch.instance.CurPanel.name == "MainTableUI")
			{
				this.LockMainPanel(false);
				if (type == 0)
				{
					this.NewPlayerGuideVip();
				}
				if (type == 1)
				{
					this.NewPlayerGuideBuff();
				}
				return;
			}
			GameController._instance.mLogicScheduler.Schedule(delegate()
			{
				this.CheckTimeAndIsInMainPanel(type);
			}, 0.5f, string.Empty);
		}

		public void NewPlayerGuideVip()
		{
			DOTween.To(delegate()
			{
				return this.ContentRoot.anchoredPosition;
			}, delegate(Vector2 x)
			{
				this.ContentRoot.anchoredPosition = x;
			}, new Vector2(0f, 17582.4f), 0.3f).OnComplete(delegate()
			{
				this.MapGroupItemList[0].OpenVipCar();
			});
		}

		public void OpenVipChuide(RectTransform btnTr)
		{
			this.SetFingerPos(btnTr.position);
			this.guideCB = delegate()
			{
				CommonWorkFlow.UIBase.PanelManager.instance.CloseCurrentPanel();
				this.CloseFinger();
				this.LockMainPanel(true);
			};
			GameController._instance.OpenGuidanceMask(btnTr, this.guideCB, this.mapRootCanvas);
		}

		public void BeginGuideAddSpeedBuff()
		{
			this.CheckTimeAndIsInMainPanel(1);
		}

		public void NewPlayerGuideBuff()
		{
			CommonFlowEventMonitor._ins.DispatchDBEvent("OpenAddSpeedBuffUIBtn", this.ceObj);
			this.guideCB = delegate()
			{
				CommonWorkFlow.UIBase.PanelManager.instance.CloseCurrentPanel();
				this.LockMainPanel(true);
				this.CloseFinger();
			};
			DOTween.To(delegate()
			{
				return this.ContentRoot.anchoredPosition;
			}, delegate(Vector2 x)
			{
				this.ContentRoot.anchoredPosition = x;
			}, this.MapPosInitPos[0], 0.3f).OnComplete(delegate()
			{
				// BuffBtnRectTr has to be assigned from outside before this callback runs.
				GameController._instance.OpenGuidanceMask(this.BuffBtnRectTr, this.guideCB, this.mapRootCanvas);
				this.SetFingerPos(this.BuffBtnRectTr.position);
			});
		}

		public void LockMainPanel(bool isLock)
		{
			// true enables the ScrollRect and false disables it, so LockMainPanel(false) freezes
			// scrolling during guide steps.
			this.scrollRectContent.enabled = isLock;
		}

		public void SetFingerPos(Vector3 targetPos)
		{
			// Shows the finger if it is hidden, so every guide step can call this without
			// checking.
			if (!this.fingerRoot.gameObject.activeSelf)
			{
				this.fingerRoot.gameObject.SetActive(true);
			}
			this.fingerRoot.position = targetPos;
		}

		public void CloseFinger()
		{
			if (this.fingerRoot.gameObject.activeSelf)
			{
				this.fingerRoot.gameObject.SetActive(false);
			}
		}

		public void CameraMoveToVipMapPos(Callback moveOverCb, int targetId)
		{
			// The target sits 1000 below the stored position for that map; for map 0 that is y
			// 17925.
			Vector2 targetPos = new Vector2(0f, this.MapPosInitPos[targetId].y - 1000f);
			DOTween.To(delegate()
			{
				return this.ContentRoot.anchoredPosition;
			}, delegate(Vector2 x)
			{
				this.ContentRoot.anchoredPosition = x;
			}, targetPos, 0.3f).OnComplete(delegate()
			{
				// The callback is optional and fires only after the tween completes.
				if (moveOverCb != null)
				{
					moveOverCb();
				}
			});
		}
	}
