/*
 * Serialisable holder for the agents' modifiers, which here are just the variation modifiers.
 */
using System;
using UnityEngine;

namespace RALVALOR.Core.Balancings.Agents
{
    [Serializable]
    public class AgentModifiers
    {
        [SerializeField] private AgentVariationModifiers variation = new();

        public AgentVariationModifiers Variation => variation;
    }
}
