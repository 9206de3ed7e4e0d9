using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Watches the players it tracks and drains one energy from each every drainInterval seconds.
/// </summary>
public class Sentinel : MonoBehaviour
{
	public float drainInterval = 5f;

	public List<Transform> targets = new List<Transform>();

	private float timer;

	public void AddTarget(Transform target)
	{
		targets.Add(target);
	}

	public void RemoveTarget(Transform target)
	{
		targets.Remove(target);
	}

	void Update()
	{
		timer += Time.deltaTime;
		if (timer >= drainInterval)
		{
			timer -= drainInterval;
			foreach (Transform target in targets)
			{
				target.GetComponent<PlayerController>().DrainEnergy();
			}
		}
	}
}
