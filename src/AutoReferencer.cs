using UnityEngine;

/// <summary>
/// Auto referencer.
/// </summary>
public class AutoReferencer<T> : MonoBehaviour where T : AutoReferencer<T>
{}
