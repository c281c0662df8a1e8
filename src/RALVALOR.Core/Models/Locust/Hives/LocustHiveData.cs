/*
 * Saved form of one hive: its center's Q and R and its health.
 */
using System;

namespace RALVALOR.Core.Models.Locust.Hives
{
    [Serializable]
    public class LocustHiveData
    {
        public int q;
        public int r;
        public float health;
    }
}
