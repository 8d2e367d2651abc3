using System;

namespace Lib.Singleton {
    /// <summary>
    /// Attribute to hold the prefab name/resource path for a singleton.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PrefabAttribute : Attribute
    {
        /// <summary>
        /// Read-only after construction; the parameterless constructor leaves it null.
        /// </summary>
        public readonly string Name;

        // This constrcutor defines named prefab
        public PrefabAttribute(string name)
        {
            Name = name;
        }

        // This constructor assumes that the name of the prefab is the same as the gameObject
        public PrefabAttribute()
        {
            Name = null;
        }
    }
}
