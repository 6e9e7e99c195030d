/*
 * Generic lazy singleton for MonoBehaviours. Instance returns the stored component, else an
 * existing one in the scene, else a new persistent GameObject with one added. Awake stores the
 * component itself as the instance.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T sInstance;
    
    public static T Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = GameObject.FindObjectOfType<T>();
                if (sInstance == null)
                {
                    var obj = new GameObject(typeof(T).Name);
                    GameObject.DontDestroyOnLoad(obj);
                    sInstance = obj.AddComponent<T>();
                }
            }
            return sInstance;
        }
    }

    protected virtual void Awake()
    {
        sInstance = this.GetComponent<T>();
    }

    /// <summary>
    /// Destroys the instance's GameObject and clears the reference, so the next Instance access
    /// finds or creates one again.
    /// </summary>
    public static void DestroySelf()
    {
        GameObject.Destroy(sInstance.gameObject);
        sInstance = null;
    }
}
