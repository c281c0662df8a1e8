using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALVALOR.Core.Models.Weather
{
    /// <summary>
    /// The weathers that come by themselves: at the start of a clear day each has its chance to come, with its
    /// severity (the days it lasts).
    /// </summary>
    [Serializable]
    public class WeatherBalancing
    {
        [SerializeField] private List<WeatherChance> weathers = new();

        public IReadOnlyList<WeatherChance> Weathers => weathers;

        [Serializable]
        public class WeatherChance
        {
            [SerializeField] private WeatherType type;
            [SerializeField] private float chancePerDay;
            [SerializeField] private float severity = 1f;

            public WeatherType Type => type;

            public float ChancePerDay => chancePerDay;

            public float Severity => severity;
        }
    }
}
