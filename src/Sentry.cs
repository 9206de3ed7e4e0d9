using UnityEngine;

/// <summary>
/// A body the player can build, and swap into by clicking it.
/// </summary>
public class Sentry : Constructable
{
}
