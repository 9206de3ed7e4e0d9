/*
 * Base for placeable energy sources; flags whether objects may stack on top.
 */
using UnityEngine;

public abstract class Constructable : EnergySource
{
	public bool CanBuildOnTop;
}
