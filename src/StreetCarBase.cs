/*
 * Moves a pooled street car along the road at y 413 through its AgencyBehaviour. InitTransform
 * must run first, because it caches the agency, sprite and pool node. A normal crossing drives
 * from one side past the other edge, then parks the car at initPos and returns it to its map's
 * "StreetCar" pool. A VIP crossing stops mid-road, fires ShowVipCustomer and drives on two seconds
 * later.
 */
using UnityEngine;

public class StreetCarBase : MonoBehaviour
{
    float mindleX;
    bool isOpen;
    AgencyBehaviour agency;
    Vector2 initPos;
    CommonWorkFlow.DataNode _dataNode;
    SpriteRenderer carImg;
    int _mapid;
    public void InitTransform(Transform parpent, CommonWorkFlow.DataNode dataNode, int mapid)
    {
        _mapid = mapid;
        _dataNode = dataNode;
        transform.SetParent(parpent);
        // The car waits off to the left at x -2000 and scale 100 until a crossing starts.
        transform.localPosition = new Vector3(-2000, 0);
        transform.localScale = Vector3.one * 100;
        beginPos = new Vector2();
        targetPos = new Vector2();
        initPos = new Vector2(-2051, -21);
        carImg = transform.Find("Image").GetComponent<SpriteRenderer>();
        agency = GetComponent<AgencyBehaviour>();
        agency.InitAgency(transform.localPosition, transform.localScale.x, mapid);
    }

    /// <summary>
    /// 路过观赏
    /// </summary>
    Vector2 beginPos;
    Vector2 targetPos;
    float carY = 413;
    float walkMaxX = 900;
    float walkMinX = -900;
    float checkMaxX = 1200;
    float checkMinX = -1200;

    float MovingSpeed = 400;

    public CommonWorkFlow.Callback ShowVipCustomer;
    public void CarCrossStreet(string LeftOrRight = "Left")
    {
        // Left starts at x -900 and ends at 1200; Right starts at 900 and ends at -1200. Any other
        // string keeps the previous positions.
        if (LeftOrRight == "Left")
        {
            beginPos = new Vector2(walkMinX, carY);
            targetPos = new Vector2(checkMaxX, carY);
        }
        if (LeftOrRight == "Right")
        {
            beginPos = new Vector2(walkMaxX, carY);
            targetPos = new Vector2(checkMinX, carY);
        }
        SetCarScale(LeftOrRight);
        transform.localPosition = beginPos;
        agency.ReSetPos(beginPos);
        agency.OnCompented = () =>
        {
            transform.localPosition = initPos;
            agency.EnQueueAndRemoveAgent(_dataNode, "StreetCar" + _mapid);
        };
        agency.SetNextTarget(targetPos, MovingSpeed);
    }

    public void VipCarCrossStreet(string LeftOrRight = "Left")
    {
        if (LeftOrRight == "Left")
        {
            beginPos = new Vector2(walkMinX, carY);
        }
        if (LeftOrRight == "Right")
        {
            beginPos = new Vector2(walkMaxX, carY);
        }
        SetCarScale(LeftOrRight);
        // mindleX is never assigned in this class, so VIP cars stop at x 0.
        targetPos = new Vector2(mindleX, carY);

        transform.localPosition = beginPos;
        agency.ReSetPos(beginPos);
        agency.OnCompented = () =>
        {
            VipCarStop();
        };
        agency.SetNextTarget(targetPos, MovingSpeed);
    }

    public void VipCarStop()
    {
        // The drive off ends at the edge, where CheckIsInScreen alone returns the car to the pool.
        agency.OnCompented = null;
        targetPos = new Vector2(checkMaxX, carY);
        if (ShowVipCustomer != null)
        {
            ShowVipCustomer();
        }
        // The car waits 2 seconds at the stop before heading for x 1200.
        GameController._instance.mLogicScheduler.Schedule(() => { agency.SetNextTarget(targetPos, MovingSpeed); }, 2, string.Empty);
    }

    public void SetCarScale(string leftRight = "Left")
    {
        if (leftRight == "Left")
        {
            // Left mirrors the y scale to -100, Right uses 100, and any other string leaves the
            // scale unchanged.
            transform.localScale = new Vector2(100, -100);
        }
        if (leftRight == "Right")
        {
            transform.localScale = new Vector2(100, 100);
        }
    }

    public bool CheckIsInScreen()
    {
        // Returns true once x is above 1000 or at most -1000, which is 200 inside the crossing end
        // points; the car is pooled before true is returned.
        if (transform.localPosition.x > checkMaxX - 200 || transform.localPosition.x <= checkMinX + 200)
        {
            agency.EnQueueAndRemoveAgent(_dataNode,"StreetCar"+_mapid);
            return true;
        }
        else
        {
            return false;
        }
    }
}
