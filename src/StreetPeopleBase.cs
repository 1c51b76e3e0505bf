/*
 * Drives a street pedestrian through scripted walks by handing one target point at a time to an
 * AgencyBehaviour and starting the next leg from its OnCompented handler. A street walk crosses
 * from beyond one edge to the other. A shop visit first stores a chain of callbacks (walkStopCb,
 * walkInsideCb, walkOutScreenCb) and then starts the first leg. The VIP route either walks in and
 * idles, or walks back out over four points. When a route ends, the person is parked at initPos,
 * locked, and handed back to the agency queue.
 */
using System;
using UnityEngine;

public class StreetPeopleBase : MonoBehaviour {
	Animator _animator;
	// 逛街走到橫向中間位置
	float mindleX = 0;
	private int walkMaxY = 72;
	private int walkMinY = -163;
	private int InsideTurnToY = -381;
	private int turnInsideMaxX = 75;
	private int turnInsideMinX = -75;
	private int OutSideMaxY = -613;
	private int OutSideMinY = -760;
	private float carY = 288;
	private int walkMaxX = 800;
	private int walkMinX = -800;
	private int checkMaxX = 800;
	private int checkMinX = -800;
	private float MovingSpeed = 400;

	AgencyBehaviour agency;
	Vector2 initPos;
	CommonWorkFlow.DataNode _dataNode;
	private int _mapid;
	private ClientInit client;
	void Start() {
	}

	/// <summary>
	/// Must run before the street walks, which use agency and _animator. It parks the object at x
	/// -2000, scales it by 100 and caches the animator and ClientInit from the "Client_01" child.
	/// The animator stays disabled until a walk enables it.
	/// </summary>
	public void InitTransform(Transform parpent, CommonWorkFlow.DataNode dataNode, int mapid) {
		_mapid = mapid;
		_dataNode = dataNode;
		transform.SetParent(parpent);
		transform.localPosition = new Vector3(-2000, 0);
		transform.localScale = Vector3.one * 100;
		_animator = transform.Find("Client_01").GetComponent<Animator>();
		_animator.enabled = false;
		agency = GetComponent<AgencyBehaviour>();

		client = transform.Find("Client_01").GetComponent<ClientInit>();
		beginPos = new Vector2(0, 0);
		targetPos = new Vector2(0, 0);
		initPos = new Vector2(-2051, -21);
		agency.InitAgency(transform.localPosition, transform.localScale.x, mapid);
		agency.LockAgency(false);

		client.BuildClient();
	}

	/// <summary>
	/// Sets up only the agency and does not touch _animator or client.
	/// </summary>
	public void InitVipCustomerTransform(int mapid) {
		_mapid = mapid;
		agency = GetComponent<AgencyBehaviour>();
		agency.InitAgency(transform.localPosition, transform.localScale.x, mapid);
		agency.LockAgency(false);
	}


	/// <summary>
	/// Shared end of a route: lock the agent, move it to initPos, sync the agent to that spot, stop
	/// animating, and return it under a key such as "StreetPeopleBase3" for map 3.
	/// </summary>
	private void RessetPeopleState() {
		agency.LockAgency(true);
		transform.localPosition = initPos;
		agency.ReSetPos(transform.localPosition);
		_animator.enabled = false;
		agency.EnQueueAndRemoveAgent(_dataNode, "StreetPeopleBase" + _mapid);
	}

	readonly string[] leftRight = { "Left", "Right" };
	public CommonWorkFlow.Callback OverCb;
	private Vector2 beginPos;
	private Vector2 targetPos;
	private Vector2 insidePos;
	private Vector2 outScreenPos;
	/// <summary>
	/// Starts 400 units past the near edge. For example, "Left" begins at x -1200 and targets x
	/// 800, each with its own random y in [-163, 72). Any other string keeps the previous beginPos
	/// and targetPos.
	/// </summary>
	public void WalkInStreet(string LeftOrRight = "Left") {
		agency.SetAgencyRaidus(0.4f);
		_animator.enabled = true;
		_animator.Play("walk");
		if (LeftOrRight == "Left") {
			beginPos = new Vector2(walkMinX - 400, UnityEngine.Random.Range(walkMinY, walkMaxY));
			targetPos = new Vector2(walkMaxX, UnityEngine.Random.Range(walkMinY, walkMaxY));
		}
		if (LeftOrRight == "Right") {
			beginPos = new Vector2(walkMaxX + 400, UnityEngine.Random.Range(walkMinY, walkMaxY));
			targetPos = new Vector2(walkMinX, UnityEngine.Random.Range(walkMinY, walkMaxY));
		}
		transform.localPosition = beginPos;
		agency.ReSetPos(beginPos);
		agency.OnCompented = delegate () { RessetPeopleState(); };
		agency.SetNextTarget(targetPos, MovingSpeed);
	}

	public void WalkToCutShop(string BeginPosInLeftOrRight = "Left", string TargetPosInLeftOrRight = "Right") {
		_animator.enabled = true;
		_animator.Play("walk");
		if (BeginPosInLeftOrRight == "Left") {
			beginPos = new Vector2(walkMinX - 400, UnityEngine.Random.Range(walkMinY, walkMaxY));
		}
		if (BeginPosInLeftOrRight == "Right") {
			beginPos = new Vector2(walkMaxX + 400, UnityEngine.Random.Range(walkMinY, walkMaxY));
		}
		targetPos = new Vector2(UnityEngine.Random.Range(turnInsideMaxX, turnInsideMinX), UnityEngine.Random.Range(walkMinY, walkMaxY));
		transform.localPosition = beginPos;
		agency.ReSetPos(beginPos);
		// The exit side is drawn independently of the entry side. The route is targetPos, then
		// insidePos, then outScreenPos.
		PeopleWalkInSideShop(leftRight[UnityEngine.Random.Range(0, leftRight.Length)]);
	}

	/// <summary>
	/// Order matters: WalkInside sets insidePos, which WalkOutScreen reads for its y range. Each
	/// setup stores the callback the previous leg fires, so WalkStop goes last because it starts
	/// the movement.
	/// </summary>
	public void PeopleWalkInSideShop(string direction) {
		WalkInside();
		WalkOutScreen(direction);
		WalkFinish();
		WalkStop();
	}

	private CommonWorkFlow.Callback walkStopCb;
	public void WalkStop() {
		agency.OnCompented = delegate () {
			if (walkStopCb != null) {
				walkStopCb();
			}
		};
		agency.SetNextTarget(targetPos, MovingSpeed);
	}

	private CommonWorkFlow.Callback walkInsideCb;
	public void WalkInside() {
		// x is widened by 60 on each side, to the range -135 to 135. y lies between -760 and -613.
		insidePos = new Vector2(UnityEngine.Random.Range(turnInsideMinX - 60, turnInsideMaxX + 60), UnityEngine.Random.Range(OutSideMinY, OutSideMaxY));
		walkStopCb = delegate () {
			agency.OnCompented = delegate () {
				if (walkInsideCb != null) {
					walkInsideCb();
				}
				// On arrival inside, the order info for this map's group item is enqueued.
				GameController._instance.m_MapRoot.mMapGroupItemList[_mapid].EnQueueCustomOrderInforQueue();
			};
			agency.SetNextTarget(insidePos, MovingSpeed);
		};
	}

	private CommonWorkFlow.Callback walkOutScreenCb;
	public void WalkOutScreen(string direction) {
		// y is drawn between the inside point's y and -613. The exit x is ±800.
		float outSideY = UnityEngine.Random.Range(insidePos.y, OutSideMaxY);
		if (direction == "Left") {
			outScreenPos = new Vector2(checkMinX, outSideY);
		}
		if (direction == "Right") {
			outScreenPos = new Vector2(checkMaxX, outSideY);
		}
		walkInsideCb = delegate () {
			agency.OnCompented = delegate () {
				if (walkOutScreenCb != null) {
					walkOutScreenCb();
				}
			};
			agency.SetNextTarget(outScreenPos, MovingSpeed);
		};
	}

	private void WalkFinish() {
		// Final leg: reset the person first, then notify OverCb.
		walkOutScreenCb = delegate () {
			RessetPeopleState();
			if (OverCb != null) {
				OverCb();
			}
		};
	}

	public void VipCustomerWalk(CommonWorkFlow.Callback VipCustomerWalkToSafaOverCb) {
		_animator.Play("walk");
		// Uses radius 1, where the street walk uses 0.4.
		agency.SetAgencyRaidus(1f);
		targetPos = new Vector2(mindleX, UnityEngine.Random.Range(walkMinY, walkMaxY));
		transform.localPosition = new Vector2(mindleX, 300);
		agency.ReSetPos(transform.localPosition);
		VipCustomerWalkToSafa(true, VipCustomerWalkToSafaOverCb);
	}



	public void VipCustomerWalkToSafa(bool IsIn, CommonWorkFlow.Callback VipCustomerWalkToSafaOverCb) {
		// Only ForthPos is initialised, and only the outward route uses it.
		Vector2 BeginPos, SecondPos, ThirdPos, ForthPos = Vector2.zero;
		if (IsIn) {
			BeginPos = new Vector2(0, 300);
			SecondPos = new Vector2(0, -485);
			ThirdPos = new Vector2(368, -485);
		}
		else {
			// Walking out starts at (368, -485). It passes a random point near the shop front with
			// y in -480..-380, then a street point, then about 300 units beyond an edge.
			BeginPos = new Vector2(368, -485);
			SecondPos = new Vector2(UnityEngine.Random.Range(turnInsideMinX, turnInsideMaxX), UnityEngine.Random.Range(-480f, -380f));
			ThirdPos = new Vector2(UnityEngine.Random.Range(turnInsideMinX, turnInsideMaxX), UnityEngine.Random.Range(walkMinY, walkMaxY));
			string forthDiretion = leftRight[UnityEngine.Random.Range(0, leftRight.Length)];
			if (forthDiretion == "Left") {
				ForthPos = new Vector2(walkMaxX + 300, UnityEngine.Random.Range(walkMinY, walkMaxY));
			}
			else {
				ForthPos = new Vector2(walkMinX - 300, UnityEngine.Random.Range(walkMinY, walkMaxY));
			}
		}

		_animator.Play("walk");
		CommonWorkFlow.Callback SecondCB = null;
		CommonWorkFlow.Callback ThirdCb = null;
		transform.localPosition = BeginPos;
		if (IsIn) {
			agency.ReSetPos(transform.localPosition);
		}
		ThirdCb = delegate () {
			agency.OnCompented = delegate () {
				if (!IsIn) {
					if (VipCustomerWalkToSafaOverCb != null) {
						VipCustomerWalkToSafaOverCb();
					}
					RessetPeopleState();
				}
			};
			agency.SetNextTarget(ForthPos, MovingSpeed);
		};
		// Walking in ends at ThirdPos, playing idle and firing the callback without a reset.
		// Walking out continues to ForthPos.
		SecondCB = delegate () {
			agency.OnCompented = delegate () {
				if (IsIn) {
					_animator.Play("idle");
					if (VipCustomerWalkToSafaOverCb != null) {
						VipCustomerWalkToSafaOverCb();
					}
				}
				else {
					if (ThirdCb != null) {
						ThirdCb();
					}
				}
			};
			agency.SetNextTarget(ThirdPos, MovingSpeed);
		};
		// Each handler replaces OnCompented before issuing the next target, so only the current
		// leg's continuation is active.
		agency.OnCompented = delegate () {
			if (SecondCB != null) {
				SecondCB();
			}
		};
		agency.SetNextTarget(SecondPos, MovingSpeed);
	}
}
