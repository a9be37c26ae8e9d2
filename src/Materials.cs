/*
 * Exposes four inspector-assigned materials as static properties that read through the singleton
 * instance, so they work only once that instance is assigned.
 */
using UnityEngine;

public class Materials : Singleton<Materials>
{
    [SerializeField]
    private Material accent;
    [SerializeField]
    private Material walls;
    [SerializeField]
    private Material floors;
    [SerializeField]
    private Material rulers;

    public static Material Accent { get => instance.accent; }
    public static Material Walls { get => instance.walls; }
    public static Material Floors { get => instance.floors; }
    public static Material Rulers { get => instance.rulers; }
}
