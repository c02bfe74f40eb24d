/*
 * Finds the scene's T lazily on first access, caches it in a static field, logs an error and
 * returns null when none exists, and clears the cache on destroy so the next access searches
 * again.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;
    /// <summary>
    /// Returns the instance of this singleton.
    /// </summary>
    public static T Instance
    {
        get
        {
            if(instance == null)
            {
                instance = (T) FindObjectOfType(typeof(T));

                if (instance == null)
                {
                    Debug.LogError("An instance of " + typeof(T) +
                       " is needed in the scene, but there is none.");
                }
            }
            return instance;
        }
    }

    protected virtual void OnDestroy()
    {
        instance = null;
    }
}
