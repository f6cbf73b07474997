// A plain stand-in for the Unity engine: the one type of UnityEngine.Serialization, so that its import resolves.
using System;

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
