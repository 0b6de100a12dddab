// Stand-in for the Unity engine: the editor and serialization attributes (markers only).
using System;

namespace UnityEngine
{
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public class ExecuteInEditMode : Attribute { }

    public class HideInInspector : Attribute { }

    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped here, unlike Unity, whose attribute keeps them as min and max.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    public class SerializeField : Attribute { }

    public class TextAreaAttribute : Attribute { }
}
