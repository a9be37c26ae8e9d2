/*
 * Base class giving each T one static instance: the first object to run Awake claims it, and the
 * getter otherwise finds one in the scene on first use.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;
    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }

            return _instance;
        }
        set
        {
            if (_instance == null)
            {
                _instance = value;
            }
        }
    }

    public void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;
        }
    }
}
