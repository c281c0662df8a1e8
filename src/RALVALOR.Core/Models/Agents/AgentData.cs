using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Agents.Variations;
using RALVALOR.Core.Models.Quadrants;
using UnityEngine;

namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// A member of the tribe as the save game holds it. Needs and traits are in the order of their types; opinions
    /// are pairs of a faction (or agent id) and the opinion; the conditions are those the member is in.
    /// </summary>
    [Serializable]
    public class AgentData
    {
        public int id;
        public string name;
        public AgentGender gender;
        public string body;
        public string hair;
        public string clothing;
        public int q;
        public int r;
        public QuadrantId quadrantId;
        public bool active;
        public List<int> needs = new();
        public float fear;
        public float baseFear;
        public List<int> traits = new();
        public List<Opinion> factionOpinions = new();
        public List<Opinion> agentOpinions = new();
        public Vector3 positionOffset;
        public float facingDirection;
        public float animationProgress;
        public bool assigned;
        public AgentBuildingAssignmentType assignmentType;
        public int buildingQ;
        public int buildingR;
        public List<AgentCondition> conditions = new();

        [Serializable]
        public class Opinion
        {
            public int key;
            public int value;
        }
    }
}
