/*
 * Applies a configured sorting order to the assigned trail renderer once at Start.
 */
using UnityEngine;
/// <summary>
/// 尾巴层排序
/// </summary>
public class TrailSortingOrder : MonoBehaviour
{
    public TrailRenderer m_TrailRanderer;
    public int m_SortingOrder;

    private void Start()
    {
        m_TrailRanderer.sortingOrder = m_SortingOrder; 
    }
}
