using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
	PlayerController player;
	Sentinel sentinel;

	public JobTests()
	{
		Host.Build();
		player = Host.player;
		sentinel = Named("Sentinel")[0].GetComponent<Sentinel>();
	}

	static GameObject[] Named(string name)
	{
		return GameObject.scene.Where(g => g.name == name).ToArray();
	}

	static string Frames(params string[] lines)
	{
		var output = new StringWriter();
		Console.SetOut(output);
		foreach (string line in lines) Host.Frame(line);
		return output.ToString();
	}

	[Fact]
	public void Build()
	{
		player.storedEnergy = 3;
		Frames("Alpha2", "Mouse0 1 2");
		Assert.Equal(1, player.storedEnergy);
		Assert.Equal(new Vector3(1, 1, 2), Named("Boulder").Single().transform.position);
	}
}
