/*
 * Publishes the awakened component in a static field, one per subclass; persistent copies keep the
 * first across scene loads, while non-persistent ones let the last to wake win.
 */
using UnityEngine;

public class OneInstance<T> : MonoBehaviour where T : OneInstance<T> {
    public static T instance;

    public bool isPersistant = false;

    //virtualize to allow overriding for separate behaviours
    public virtual void Awake()
    {
        if (isPersistant)
        {
            if (!instance)
            {
                instance = this as T;
            }
            else
            {
                DestroyObject(gameObject);
            }
            DontDestroyOnLoad(gameObject);
        } else
        {
            instance = this as T;
        }
    } 
}
