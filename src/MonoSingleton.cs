using UnityEngine;

/// <summary>
/// On first use, Instance makes a GameObject named after T that holds the one T, then calls Init
/// once.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GameObject(typeof(T).Name).AddComponent<T>();
                mInstance.Init();
            }
            return mInstance;
        }
    }

    protected virtual void Init()
    {
    }
}
