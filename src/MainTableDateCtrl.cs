/*
 * Holds the first-level customer and barber move speeds. NewPlayer zeroes experience and money,
 * sets the level to 1, then calls AddNewBarberInfo, whose body is empty.
 */
using DG.Tweening;
using UnityEngine;
using System.Numerics;

public class MainTableDateCtrl : MonoBehaviour
{
    private MainTableDateCtrl _ins;
    public const float FirstLevelCustomerMoveSpeed = 5;
    public const float FirstLevelBarberMoveSpeed = 7.65f;
    void Awake ()
    {
       
        _ins = this;
    }

    void Start ()
    {
    }

    public void Init()
    {

    }

    public void  NewPlayer()
     {
        // 初始化等级
        GameDataUtils.CurrentExperence = 0;
        GameDataUtils.CurrentMoney = 0;
        GameDataUtils.LevelNum = 1;
        AddNewBarberInfo();
    }
	

    public void AddNewBarberInfo()
    {
    }
}
