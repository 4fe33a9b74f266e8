using System;
using UnityEngine;

/// <summary>
/// Base of the game's one-of-a-kind components. [Singleton(name, isDontDestroy)] on the class says
/// whether the object is kept across scene loads; only such kept singletons are created on demand.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    /// <summary>
    /// The live instance: the registered one, else one found in the scene, else (for a kept
    /// singleton only) a new object named as the attribute says; otherwise null.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            if (instance == null)
            {
                SingletonAttribute attribute = GetAttribute(typeof(T));
                if (attribute != null && attribute.IsDontDestroy)
                {
                    GameObject go = new GameObject(attribute.Name ?? typeof(T).Name);
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// The first instance registers itself (kept across loads if the attribute says so); a later
    /// duplicate destroys its own object.
    /// </summary>
    public virtual void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this as T;
        SingletonAttribute attribute = GetAttribute(GetType());
        if (attribute != null && attribute.IsDontDestroy)
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    /// <summary>
    /// Set-up hook called by subclasses after Awake; does nothing here.
    /// </summary>
    public virtual void Init()
    {
    }

    private static SingletonAttribute GetAttribute(Type type)
    {
        return (SingletonAttribute)Attribute.GetCustomAttribute(type, typeof(SingletonAttribute), true);
    }
}
