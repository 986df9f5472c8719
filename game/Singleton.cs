/*
 * Finds the scene's component of type T on first access and caches it. If none exists, it logs an
 * error and returns null.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    private static T instance;
    public static T Instance {
        get {
            if (instance == null) {
                instance = (T)FindObjectOfType (typeof(T));
                if (instance == null) {
                    Debug.LogError (typeof(T) + "is nothing"); 
                }
            }
            return instance;
        }
    }
}
