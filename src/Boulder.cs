using UnityEngine;

/// <summary>
/// Stackable constructable; its energy cost and build rules come from the base classes.
/// </summary>
public class Boulder : Constructable 
{
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
