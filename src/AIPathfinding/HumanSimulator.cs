/*
 * Extends an RVO simulator component to keep a list of HumanEntity records, each paired with one
 * simulator agent. Awake creates that list and caches the simulator that every other method uses
 * through sim. AddAgent builds default avoidance settings with GetDefaultAvoid, adds an agent at
 * the entity's position, records the target, and copies the settings onto the agent with
 * SetUpAgentConfig; ReflashAgent copies them again after an entity's settings change.
 * AddwallObstacles turns lists of points into closed simulator obstacles on the XZ plane and, when
 * drawObstacles is set, outlines them with debug lines.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AIPathfinding
{
    public class HumanSimulator : AIPathfinding.RVO.RVOSimulator
    {
        /// <summary>
        /// Entities in the order AddAgent created them; RemoveAgent drops the first entry whose
        /// agent matches.
        /// </summary>
        List<HumanEntity> humanEntitys;

        public List<HumanEntity> HumanEntitys
        {
            get
            {
                return humanEntitys;
            }
        }

        AIPathfinding.RVO.Simulator sim;

        protected override void Awake()
        {
            base.Awake();
            humanEntitys = new List<HumanEntity>();
            // All other methods go through sim, so Awake must have run before any of them is
            // called.
            sim = GetSimulator();
        }

        protected override void Update()
        {
            base.Update();
        }

        public int getAgents()
        {
            return sim.GetAgents().Count;
        }

        public HumanEntity AddAgent(Vector2 selfPos, float selfScaleX, Vector2 targetPos,RVO.RVOLayer Layer= RVO.RVOLayer.Layer2)
        {
            HumanEntity humanEntity = GetDefaultAvoid(selfPos, selfScaleX, Layer);
            // The as cast yields null if the simulator returns an agent of any other type.
            humanEntity._agent = sim.AddAgent((Vector2)humanEntity._humanAvoid._logicPos, 0) as RVO.Sampled.Agent;
            humanEntity._targetPos = targetPos;

            humanEntitys.Add(humanEntity);
            // Runs after the agent exists so that its radius, layers, horizons, lock and priority
            // come from the entity's HumanAvoid.
            SetUpAgentConfig(humanEntity._agent, humanEntity._humanAvoid);
            return humanEntity;
        }

        public void ReflashAgent(HumanEntity _entity)
        {
            SetUpAgentConfig(_entity._agent, _entity._humanAvoid);
        }
        public void SetUpAgentConfig(AIPathfinding.RVO.Sampled.Agent agent, HumanAvoid humanD)
        {
            agent.Position = humanD._logicPos;

            agent.Radius = humanD._radius;
            agent.MaxNeighbours = humanD._maxNeighbours;
            agent.Layer = humanD._layer;
            agent.CollidesWith = humanD._collidesWith;
            agent.AgentTimeHorizon = humanD._agentTimeHorizon;
            agent.ObstacleTimeHorizon = humanD._obstacleTimeHorizon;
            agent.Locked = humanD._locked;
            agent.Priority = humanD._priority;
        }

        public HumanEntity GetDefaultAvoid(Vector2 selfPos, float selfScaleX, RVO.RVOLayer Layer)
        {
            HumanAvoid humanD = new HumanAvoid();
            HumanEntity humanEntity = new HumanEntity();
            humanD._logicPos = selfPos;
            // Radius is 30% of the horizontal scale but never below 1: a selfScaleX of 5 gives
            // 1.5, while 2 gives 0.6, which is raised to 1.
            humanD._radius = Mathf.Max(1f, 0.3f * selfScaleX);
            humanD._maxSpeed = 500;
            humanD._maxNeighbours = 10;
            humanD._agentTimeHorizon = 20;
            humanD._obstacleTimeHorizon = 10;
            humanD._layer = Layer;
            // The mask holds the agent's own layer plus DefaultObstacle, the layer
            // CoorPointToAddObstacle gives every wall.
            humanD._collidesWith = Layer | RVO.RVOLayer.DefaultObstacle;
            humanD._priority = 0.1f;
            humanEntity._humanAvoid = humanD;

            return humanEntity;
        }

        public void RemoveAgent(RVO.Sampled.Agent _agent)
        {
            sim.RemoveAgent(_agent);
            // The break stops after the first match, so removing from the list inside the loop
            // never skips an element.
            for (int i = 0; i < humanEntitys.Count; i++)
            {
                if (humanEntitys[i]._agent.Equals(_agent))
                {
                    humanEntitys.Remove(humanEntitys[i]);
                    break;
                }
            }
        }

        /// <summary>
        /// 添加障碍
        /// </summary>
        public void AddwallObstacles(List<Vector3[]> ObstaclesList)
        {
            for (int i = 0; i < ObstaclesList.Count; i++)
            {
                Vector3[] obstaclePoints = ObstaclesList[i];

                List<Vector2> Allpoint = new List<Vector2>();
                for (int p = 0; p < obstaclePoints.Length; p++)
                {
                    Vector3 eachPoint = obstaclePoints[p];
                    // The implicit Vector3-to-Vector2 conversion keeps x and y and drops z.
                    Allpoint.Add(eachPoint);
                }
                CoorPointToAddObstacle(Allpoint);
                if (drawObstacles)
                {
                    DrawObstaclesMatrix4x4(Allpoint);
                }
            }
        }

        private void CoorPointToAddObstacle(List<Vector2> Allpoint)
        {
            Vector3[] vectorPoint = new Vector3[Allpoint.Count];
            for (int i = 0; i < Allpoint.Count; i++)
            {
                // A 2D point (x, y) becomes (x, 0, y), placing the outline flat on the XZ plane
                // the simulator works in.
                vectorPoint[i] = new Vector3(Allpoint[i].x, 0, Allpoint[i].y);
            }
            sim.AddObstacle(vectorPoint, 10.0f, Matrix4x4.identity, RVO.RVOLayer.DefaultObstacle, true);
        }

        /// <summary>
        /// 画障碍检测区域
        /// </summary>
        public void DrawObstaclesMatrix4x4(List<Vector2> ReadPoint)
        {

            _buildableGridColor = new Color(255, 0, 0, 0.5f);
            Vector2 pos = new Vector2();
            Vector2 pos1 = new Vector2();
            // Draws a segment between each pair of neighbouring points; for four points that is
            // 0-1, 1-2 and 2-3.
            for (int i = 0; i < ReadPoint.Count - 1; i++)
            {
                pos = ReadPoint[i];
                pos1 = ReadPoint[i + 1];
                Debug.DrawLine(pos, pos1, _buildableGridColor);
            }
            // pos1 still holds the last point, so this segment runs from the first point to the
            // last and closes the outline. An empty list fails on ReadPoint[0].
            pos = ReadPoint[0];
            Debug.DrawLine(pos, pos1, _buildableGridColor);
        }

        private Color _buildableGridColor;

        public LineRenderer lineRenderer;
        private AgencyBehaviour[] agencyBehaviours;
    }
}
