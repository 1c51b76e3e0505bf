/*
 * An empty component: Start and Update have no body.
 */
using UnityEngine;

public class CuttingTableGroupCtrl : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
