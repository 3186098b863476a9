using UnityEngine;

/// <summary>
/// Base of the scene's managers: Instance is the scene's one component of type T, found on first
/// use and forgotten when it is destroyed, so it reads null once the manager is gone.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = (T)FindObjectOfType(typeof(T));
            }
            return s_instance;
        }
    }

    protected virtual void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }
}
