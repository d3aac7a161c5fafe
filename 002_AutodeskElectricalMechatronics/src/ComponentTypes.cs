using System;
using Autodesk.Electrical.Database;

namespace Autodesk.Electrical.Mechatronics
{
    /// <summary>
    /// A component kind: the occurrence class and its generic type. Equal by value, so it can key a
    /// dictionary.
    /// </summary>
    internal struct ComponentTypes : IEquatable<ComponentTypes>
    {
        public ComponentTypes(Type occType, OccGenericType genericType)
        {
            OccType = occType;
            GenericType = genericType;
        }

        public Type OccType { get; }

        public OccGenericType GenericType { get; }

        public bool Equals(ComponentTypes other) => OccType == other.OccType && GenericType == other.GenericType;

        public override bool Equals(object obj) => obj is ComponentTypes other && Equals(other);

        public override int GetHashCode() => (OccType?.GetHashCode() ?? 0) * 31 + (int)GenericType;
    }
}
