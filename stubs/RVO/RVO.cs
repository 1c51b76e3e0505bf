// Stand-in for the A* Pathfinding RVO local avoidance (AIPathfinding.RVO): agents head straight for their targets, obstacles are kept; no avoidance.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AIPathfinding.RVO
{
    [Flags]
    public enum RVOLayer
    {
        DefaultAgent = 1 << 0,
        DefaultObstacle = 1 << 1,
        Layer2 = 1 << 2,
        Layer3 = 1 << 3,
        Layer4 = 1 << 4,
        Layer5 = 1 << 5,
        Layer6 = 1 << 6,
        Layer7 = 1 << 7,
        Layer8 = 1 << 8,
        Layer9 = 1 << 9,
        Layer10 = 1 << 10,
        Layer11 = 1 << 11,
        Layer12 = 1 << 12
    }

    public interface IAgent
    {
        Vector2 Position { get; set; }
        float Radius { get; set; }
        int MaxNeighbours { get; set; }
        RVOLayer Layer { get; set; }
        RVOLayer CollidesWith { get; set; }
        float AgentTimeHorizon { get; set; }
        float ObstacleTimeHorizon { get; set; }
        bool Locked { get; set; }
        float Priority { get; set; }
        bool DebugDraw { get; set; }
        Vector2 CalculatedTargetPoint { get; }
        float CalculatedSpeed { get; }
        void SetTarget(Vector2 targetPoint, float desiredSpeed, float maxSpeed);
    }

    public class Simulator
    {
        readonly List<IAgent> agents = new List<IAgent>();
        readonly List<Vector3[]> obstacles = new List<Vector3[]>();

        public List<IAgent> GetAgents()
        {
            return agents;
        }

        public IAgent AddAgent(Vector2 position, float elevation)
        {
            IAgent agent = new Sampled.Agent(position);
            agents.Add(agent);
            return agent;
        }

        public void RemoveAgent(IAgent agent)
        {
            agents.Remove(agent);
        }

        public void AddObstacle(Vector3[] vertices, float height, Matrix4x4 matrix, RVOLayer layer, bool cycle)
        {
            obstacles.Add(vertices);
        }

        public void Update()
        {
            foreach (Sampled.Agent agent in agents)
                agent.CalculateStep();
        }
    }

    public class RVOSimulator : MonoBehaviour
    {
        public bool drawObstacles;
        Simulator simulator;

        protected virtual void Awake()
        {
            simulator = new Simulator();
        }

        protected virtual void Update()
        {
            simulator.Update();
        }

        public Simulator GetSimulator()
        {
            return simulator;
        }
    }
}

namespace AIPathfinding.RVO.Sampled
{
    public class Agent : IAgent
    {
        Vector2 target;
        float desiredSpeed;
        float maxSpeed;

        public Agent(Vector2 position)
        {
            Position = position;
            target = position;
        }

        public Vector2 Position { get; set; }
        public float Radius { get; set; }
        public int MaxNeighbours { get; set; }
        public RVOLayer Layer { get; set; }
        public RVOLayer CollidesWith { get; set; }
        public float AgentTimeHorizon { get; set; }
        public float ObstacleTimeHorizon { get; set; }
        public bool Locked { get; set; }
        public float Priority { get; set; }
        public bool DebugDraw { get; set; }
        public Vector2 CalculatedTargetPoint { get; private set; }
        public float CalculatedSpeed { get; private set; }

        public void SetTarget(Vector2 targetPoint, float desiredSpeed, float maxSpeed)
        {
            target = targetPoint;
            this.desiredSpeed = desiredSpeed;
            this.maxSpeed = maxSpeed;
        }

        internal void CalculateStep()
        {
            // Agents head straight for their target at the lower of desired and max speed; radius,
            // layers, neighbours and obstacles are ignored here, where RVO would steer around
            // them.
            CalculatedTargetPoint = Locked ? Position : target;
            CalculatedSpeed = Locked ? 0f : Mathf.Min(desiredSpeed, maxSpeed);
        }
    }
}
