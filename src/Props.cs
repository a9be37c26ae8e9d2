using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The room's props: the templates on offer and the props spawned from them. Spawned props are
/// children of this object. Their transforms can be saved and restored around the interaction
/// step, where dynamic props become pickable.
/// </summary>
public class Props : Singleton<Props>
{
    public List<PropTemplate> propTemplates = new List<PropTemplate>();
    public List<Prop> spawnedProps = new List<Prop>();

    List<STransform> savedTransforms = new List<STransform>();

    public static IEnumerable<PropTemplate> GetPropTemplates()
    {
        return instance.propTemplates;
    }

    public static Prop SpawnProp(PropTemplate template)
    {
        GameObject go = Instantiate(template.prefab, instance.transform);
        Prop prop = go.GetComponent<Prop>();
        prop.propTemplate = template;

        instance.spawnedProps.Add(prop);
        go.SetActive(true);
        return prop;
    }

    public static void DestroyProp(Prop prop)
    {
        instance.spawnedProps.Remove(prop);
        Destroy(prop.gameObject);
    }

    /// <summary>
    /// The first spawned prop of the type, or null when there is none.
    /// </summary>
    public static Prop GetSpawnedPropBySpecialType(SpecialPropType type)
    {
        return instance.spawnedProps.FirstOrDefault(p => p != null && p.propTemplate.specialPropType == type);
    }

    /// <summary>
    /// Props of the type whose disability overlaps the mask, keyed by distance from pos, nearest
    /// first.
    /// </summary>
    public static IEnumerable<KeyValuePair<float, Prop>> GetNearestSpawnedPropBySpecialType(SpecialPropType type, Vector3 pos, Disability mask = Disability.All)
    {
        return instance.spawnedProps
            .Where(p => p != null && p.propTemplate.specialPropType == type && (p.disability & mask) != 0)
            .Select(p => new KeyValuePair<float, Prop>(Vector3.Distance(p.transform.position, pos), p))
            .OrderBy(p => p.Key);
    }

    public static void SavePropTransforms()
    {
        instance.spawnedProps.RemoveAll(p => p == null);
        instance.savedTransforms = instance.spawnedProps.Select(p => new STransform(p.transform)).ToList();
    }

    public static void LoadPropTransforms()
    {
        for(int i = 0; i < instance.savedTransforms.Count && i < instance.spawnedProps.Count; i++)
        {
            instance.savedTransforms[i].ApplyTo(instance.spawnedProps[i].transform);
        }
    }

    public static void MakeAllDynamic()
    {
        foreach(var prop in instance.spawnedProps) prop.MakeDynamic();
    }

    public static void MakeAllStatic()
    {
        foreach(var prop in instance.spawnedProps) prop.MakeStatic();
    }
}
