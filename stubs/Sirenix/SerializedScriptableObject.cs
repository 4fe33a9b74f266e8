// Stand-in for Odin's Sirenix.OdinInspector.SerializedScriptableObject (a ScriptableObject; its dictionaries load like any field).
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public abstract class SerializedScriptableObject : ScriptableObject
    {
    }
}
