/*
 * Instance returns the cached T, searching the scene with FindObjectOfType only while the cache is
 * null.
 */
using UnityEngine;

public class _Singleton<T> : MonoBehaviour where T : MonoBehaviour 
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null) 
            {
                instance = (T) FindObjectOfType (typeof(T));
            }

            return instance;
        }
    }
}
