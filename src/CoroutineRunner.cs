using UnityEngine;

/// <summary>
/// Host for coroutines of plain classes (Timer); created on first use.
/// </summary>
public class CoroutineRunner : MonoBehaviour
{
    static CoroutineRunner instance;

    public static CoroutineRunner Instance
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType<CoroutineRunner>();
                if(instance == null) instance = new GameObject("CoroutineRunner").AddComponent<CoroutineRunner>();
            }
            return instance;
        }
    }
}
