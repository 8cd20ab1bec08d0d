/*
 * Gives each subclass a single instance that is found or created on first use and survives scene
 * loads.
 */
using UnityEngine;

public class MonoSingleton<T>:MonoBehaviour where T:MonoSingleton<T>
{
    private static T instance;
    public static T Instance
    {
        get
        {
            // If no component is found, a GameObject named "Singleton of " plus the type is
            // created; Init runs each time the field has to be filled, normally once.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
                if (instance == null)
                {
                    string name = "Singleton of " + typeof(T);
                    instance = new GameObject(name).AddComponent<T>();
                }
                instance.Init();
            }
            return instance;
        }
    }

    /// <summary>
    /// Subclasses overriding Awake must call the base to keep the object across scene loads.
    /// </summary>
    protected virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public virtual void Init()
    {

    }

}
