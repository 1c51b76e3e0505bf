/*
 * Drives a car or person object along paths from a crowd-avoidance simulator agent. InitAgency
 * registers the agent or moves it. SetNextTarget gives the agent a goal and starts a loop that
 * runs every 0.02 seconds through the logic scheduler. Each step moves the agent, tweens the
 * transform to the agent's new position and turns it toward the step. The loop ends and fires
 * OnCompented when the transform nears the target, or, for cars, when CheckIsInScreen is true,
 * which also parks and locks the agent.
 */
using DG.Tweening;
using UnityEngine;
using CommonWorkFlow;
using AIPathfinding.RVO;
using AIPathfinding;
/// <summary>
/// 代理人行为
/// 用于替代GameObject的行为，用来操作业务逻辑
/// </summary>
public class AgencyBehaviour : MonoBehaviour
{
    /// <summary>
    /// 哪一种类型的agent
    /// </summary>
    public enum TypeName
    {
        Car,
        People
    }
    public TypeName typeName;

    /// <summary>
    /// Agency代理类是否进行的可视化的Debug
    /// </summary>
    public bool isDebug;
    //寻路实体
    HumanEntity _humanEntity;
    const float RotationSpeed = 5f;
    float angle;
    Quaternion rot;
    Vector2 deltaPosition;
    /// <summary>
    /// 移动停止完成后的回调代理
    /// </summary>
    private Callback onCompented;
    public Callback OnCompented { set { onCompented = value; } get { return onCompented; } }
    /// <summary>
    /// True while a LoopMovingAction chain is scheduled; MovingAction checks it, so a new target
    /// during movement only retargets the agent instead of starting a second chain.
    /// </summary>
    bool isMoveing;

    private StreetPeopleBase peopleBase;
    private StreetCarBase carBase;

    public void LockAgency(bool isLock)
    {
        // Parks the agent at (-5000, 0) before setting its lock state.
        _humanEntity._agent.Position = Vector2.left*5000;
        _humanEntity._agent.Locked = isLock;

    }
    public void SetAgencyRaidus(float priority)
    {
        _humanEntity._agent.Priority = priority;
    }
    public void InitAgency(Vector2 selfPos, float selfScaleX,int layout)
    {
        // The first call creates the simulator agent and caches the car or people component that
        // matches typeName; later calls only move the existing agent.
        if (_humanEntity._agent == null)
        {
            _humanEntity = GameController._instance.m_MapRoot.HumanSimulator.AddAgent(selfPos, selfScaleX, selfPos,ChioseLayout(layout));//添加人类实体

            if (typeName == TypeName.People)
            {
                peopleBase = this.transform.GetComponent<StreetPeopleBase>();
            }
			if (typeName == TypeName.Car) 
			{
                carBase = this.transform.GetComponent<StreetCarBase>();
            }
        }
        else
        {
            _humanEntity._agent.Position = selfPos;
        }
    }

    /// <summary>
    /// Maps an index to an avoidance layer: 0 is DefaultAgent, 1 to 9 give Layer3 to Layer11 (e.g.
    /// 4 gives Layer6), and any other value, including negatives, gives Layer12.
    /// </summary>
    public RVOLayer ChioseLayout(int layout)
    {
        switch (layout)
        {
            case 0:
                return RVOLayer.DefaultAgent;
            case 1:
                return RVOLayer.Layer3;
            case 2:
                return RVOLayer.Layer4;
            case 3:
                return RVOLayer.Layer5;
            case 4:
                return RVOLayer.Layer6;
            case 5:
                return RVOLayer.Layer7;
            case 6:
                return RVOLayer.Layer8;
            case 7:
                return RVOLayer.Layer9;
            case 8:
                return RVOLayer.Layer10;
            case 9:
                return RVOLayer.Layer11;
            default:
                return RVOLayer.Layer12;
        }
    }



    /// <summary>
    /// 重新设定出生点
    /// </summary>
    /// <param name="startPos"></param>
    public void ReSetPos(Vector2 startPos)
    {
        // Writes the spawn position into the avoidance data and unlocks it, then has the simulator
        // refresh the entity from that data.
        _humanEntity._humanAvoid._logicPos = startPos;
        _humanEntity._humanAvoid._locked = false;
        GameController._instance.m_MapRoot.HumanSimulator.ReflashAgent(_humanEntity);
    }

    /// <summary>
    /// 设定下一阶段的移动目标
    /// </summary>
    /// <param name="targetPos"></param>
    /// <param name="speed"></param>
    public void SetNextTarget(Vector2 targetPos, float speed)
    {
        if (isDebug)
        {
            _humanEntity._agent.DebugDraw = isDebug;
        }
       
        _humanEntity._targetPos = targetPos; // 获取目标点
        _humanEntity._agent.SetTarget(_humanEntity._targetPos, speed, _humanEntity._humanAvoid._maxSpeed);
        MovingAction();
    }
    /// <summary>
    /// 人物移动
    /// </summary>
    void MovingAction()
    {
        if (!isMoveing)
        {
            LoopMovingAction();
        }
    }
    /// <summary>
    /// 将自己添加到对象池
    /// </summary>
    /// <param name="_dataNode"></param>
    /// <param name="poolName"></param>
    public void EnQueueAndRemoveAgent(DataNode _dataNode, string poolName)
    {
        PoolManager._ins.EnQueueProductToPool(poolName, _dataNode);
    }
    /// <summary>
    /// 循环移动
    /// </summary>
    void LoopMovingAction()
    {
        isMoveing = true;
        // The tween lasts 0.02 seconds, the same as the scheduling interval, so each tween
        // finishes as the next step starts.
        var nextPos = (Vector3)CalculatedAgencyPos();

        DOTween.To(() => transform.localPosition, x => transform.localPosition = x, nextPos, 0.02f);//添加移动动画效果
        DoRotate();

        if (typeName == TypeName.Car)
        {
            // Cars end their trip as soon as they report being in screen; the agent is then moved
            // off-map and locked.
            if (carBase.CheckIsInScreen())
            {
                isMoveing = false;
                LockAgency(true);
                if (onCompented != null)
                {
                    onCompented();
                }
                return;
            }
        }
        // Distance is measured from the transform, not the agent; 150 squared units is about 12.2
        // units.
        if ((_humanEntity._targetPos - this.transform.localPosition).sqrMagnitude <= 150f)
        {
            isMoveing = false;
            if (onCompented != null)
            {
                onCompented();
            }
			return;
		}
		GameController._instance.mLogicScheduler.Schedule(LoopMovingAction, 0.02f, string.Empty);
	}
	/// <summary>
	/// 计算移动位置
	/// </summary>
	/// <returns></returns>
	Vector2 CalculatedAgencyPos()
	{
		Vector2 currentPosition = _humanEntity._agent.Position;

		// Steps toward the simulator's computed point by at most CalculatedSpeed times the frame
		// time, e.g. 10 units away with speed 100 and deltaTime 0.02 gives a 2-unit step;
		// deltaPosition is kept for DoRotate.
		deltaPosition = Vector2.ClampMagnitude(_humanEntity._agent.CalculatedTargetPoint - currentPosition, _humanEntity._agent.CalculatedSpeed * Time.deltaTime);
		currentPosition += deltaPosition;

		_humanEntity._agent.Position = currentPosition;
		return currentPosition;
	}
	/// <summary>
	/// 旋转
	/// </summary>
	void DoRotate()
	{
		rot = this.transform.rotation;
		angle = VectorAngle(deltaPosition, Vector2.right);
		Quaternion rotNext = Quaternion.Euler(0, 0, angle);
		// Turns only part of the way each step, e.g. deltaTime 0.02 times 5 moves 10 percent
		// toward the new heading.
		this.transform.rotation = Quaternion.Slerp(rot, rotNext, Time.deltaTime * RotationSpeed);
	}
	/// <summary>
	/// 计算角度
	/// </summary>
	/// <param name="from"></param>
	/// <param name="to"></param>
	/// <returns></returns>
	float VectorAngle(Vector2 from, Vector2 to)
	{
		float angle;
		Vector3 cross = Vector3.Cross(from, to);
		angle = Vector2.Angle(from, to);
		// Vector2.Angle is unsigned, so the cross product sign picks the side: a step of (0,1)
		// gives 90 and (0,-1) gives -90, the heading counterclockwise from +x.
		return cross.z > 0 ? -angle : angle;
	}
}
