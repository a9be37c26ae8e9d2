/*
 * Asset for one menu entry: a name, a target scene object and child entries, forming a menu tree.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MenuItem", menuName = "MenuItem")]
public class MenuItemTemplate : ScriptableObject
{
    [UniqueIdentifier]
    public string uniqueIdentifier;
    public string Name;
    public GameObject TargetObject;
    public List<MenuItemTemplate> Childrens = new List<MenuItemTemplate>();
}
