// Stand-in for Zenject (Zenject.InjectAttribute): marks what the container fills in, see README.md.
using System;

namespace Zenject
{
    /// <summary>
    /// On a constructor: the one the container calls. On a field, property or method (private ones too, base
    /// classes too): filled in / called after construction. On a parameter: carries its Id / Optional.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Parameter
                    | AttributeTargets.Property | AttributeTargets.Field)]
    public class InjectAttribute : Attribute
    {
        public bool Optional { get; set; }
        public object Id { get; set; }
    }
}
