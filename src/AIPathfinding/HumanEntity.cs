/*
 * Plain data types for steering agents: a byte-sized Side enum, HumanAvoid with one agent's
 * position, size, speed, neighbour, horizon and layer settings, and HumanEntity pairing those with
 * an RVO.Sampled.Agent, id, behaviour and target position.
 */
using UnityEngine;

namespace AIPathfinding
{
    /// <summary>
    /// Colinear is the zero value, so a default Side reads as Colinear.
    /// </summary>
    public enum Side : byte
    {
        Colinear,
        Left,
        Right


    }
    public struct HumanAvoid
    {
            public Vector3 _logicPos;
            public float _radius;
            public float _maxSpeed;
            public float _height;
            public int _maxNeighbours;
            public int _obstacleTimeHorizon;
            public float _priority;
            public bool _locked;
            public float _agentTimeHorizon;   
            public RVO.RVOLayer _layer;
            public RVO.RVOLayer _collidesWith;
    }
    public struct HumanEntity
    {
        public HumanAvoid _humanAvoid;
        public RVO.Sampled.Agent _agent;
        public string _Strid;
        public AgencyBehaviour agencyBehaviour;
        public Vector3 _targetPos;
    }
}
