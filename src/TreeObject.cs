using UnityEngine;

/// <summary>
/// The tree prefab's constructable; its energy cost comes from the base classes.
/// </summary>
public class TreeObject : Constructable
{
}
