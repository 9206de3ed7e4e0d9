/*
 * Drives Host.Frame with input lines and checks the scene, the player and the printed text. xUnit
 * builds a new instance per test, so the constructor's Host.Build gives each test a fresh scene.
 * Statics outside the scene, such as Input.key and Cursor.lockState, carry over from one test to
 * the next.
 */
using System;
using System.IO;
using System.Linq;
using Cubiquity;
using UnityEngine;
using Xunit;

public class GameTests
{
	PlayerController player;
	Sentinel sentinel;

	public GameTests()
	{
		Host.Build();
		player = Host.player;
		sentinel = Named("Sentinel")[0].GetComponent<Sentinel>();
	}

	/// <summary>
	/// Matches inactive objects too, in creation order, so index 1 is the second spawned.
	/// </summary>
	static GameObject[] Named(string name)
	{
		return GameObject.scene.Where(g => g.name == name).ToArray();
	}

	/// <summary>
	/// Console stays redirected afterwards; GUI.Label and Debug.Log land in the returned text.
	/// </summary>
	static string Frames(params string[] lines)
	{
		var output = new StringWriter();
		Console.SetOut(output);
		foreach (string line in lines) Host.Frame(line);
		return output.ToString();
	}

	[Fact]
	public void Terrain()
	{
		var terrain = Named("Terrain")[0];
		var data = terrain.GetComponent<TerrainVolume>().data;
		Assert.Equal(new[] { 0, 0, 0, 63, 63, 63 }, data.region.corners);
		Assert.Equal(9, data.voxels.Count);
		Assert.NotNull(terrain.GetComponent<TerrainVolumeRenderer>());
	}

	[Fact]
	public void Select()
	{
		Frames("Alpha3");
		Assert.Equal(PlayerController.SelectableObject.Sentry, player.selectedObject);
		Frames("Alpha2");
		Assert.Equal(PlayerController.SelectableObject.Boulder, player.selectedObject);
	}

	[Fact]
	public void Build()
	{
		// Boulder costs 2, so 3 leaves 1; tile (1, 2) is 1 high, so the boulder sits at y 1.
		player.storedEnergy = 3;
		Frames("Alpha2", "Mouse0 1 2");
		Assert.Equal(1, player.storedEnergy);
		Assert.Equal(new Vector3(1, 1, 2), Named("Boulder").Single().transform.position);
	}

	[Fact]
	public void BuildIsRefusedForShortEnergyOrAViewBelowTheTileTop()
	{
		player.storedEnergy = 1;
		Assert.Contains("Couldn't spawn Boulder", Frames("Alpha2", "Mouse0 1 2"));
		player.storedEnergy = 2;
		// Tile (3, 3) is the raised one, its top at 3 above the 2.5 eye.
		Frames("Mouse0 3 3");
		Assert.Empty(Named("Boulder"));
	}

	[Fact]
	public void StackUpToEyeLevel()
	{
		player.storedEnergy = 6;
		// Only two stack: a third would sit at y 3, above the eye.
		Frames("Alpha2", "Mouse0 1 2", "Mouse0 1 2", "Mouse0 1 2");
		Assert.Equal(new[] { 1f, 2f }, Named("Boulder").Select(g => g.transform.position.y));
	}

	[Fact]
	public void AbsorbHidesAnotherOwnersCopy()
	{
		// The tree at (1, 0) is scene-owned: absorbing it gains its cost of 1 and only deactivates
		// it.
		Frames("Mouse1 1 0");
		Assert.Equal(1, player.storedEnergy);
		Assert.False(Named("Tree")[1].activeSelf);
	}

	[Fact]
	public void AbsorbDestroysTheOwnersCopyAndIgnoresAnEmptyTile()
	{
		player.storedEnergy = 2;
		// A tree is built (2 to 1), tile (2, 2) is empty, and absorbing the new tree returns 1 and
		// removes it.
		Frames("Mouse0 1 2", "Mouse1 2 2", "Mouse1 1 2");
		Assert.Equal(2, player.storedEnergy);
		Assert.Equal(3, Named("Tree").Length);
	}

	[Fact]
	public void SwapBody()
	{
		player.storedEnergy = 3;
		// Cost 3 builds a sentry at (2, 1, 2); clicking it swaps bodies; forward = (0, 2.5, 3) −
		// (2, 1, 2).
		Frames("Alpha3", "Mouse0 2 2", "Mouse0 2 2");
		Assert.Equal(new Vector3(2, 1, 2), player.transform.position);
		Assert.Equal(new Vector3(0, 2.5f, 3), Named("Sentry")[0].transform.position);
		Assert.Equal(new Vector3(-2, 1.5f, 1), player.transform.forward);
	}

	[Fact]
	public void Zoom()
	{
		// CameraEffects runs after PlayerController, so it moves in the Z frame too: 6 degrees a
		// frame.
		Frames("Z");
		Assert.Equal(54, player.playerCamera.fieldOfView, 3);
		Frames("", "", "", "");
		Assert.Equal(30, player.playerCamera.fieldOfView, 3);
		Frames("Z", "", "", "", "");
		Assert.Equal(60, player.playerCamera.fieldOfView, 3);
	}

	[Fact]
	public void AClickWithAFreeCursorOnlyLocksIt()
	{
		player.storedEnergy = 1;
		Frames("unlock", "Mouse0 1 2");
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.Equal(1, player.storedEnergy);
	}

	[Fact]
	public void ARemoteCopyIsDisabledButTheLocalPlayerIsNot()
	{
		Frames("join");
		var remote = Named("Player")[1].GetComponent<PlayerController>();
		Assert.False(remote.enabled || remote.playerCamera.enabled || remote.fpsController.enabled);
		Assert.True(player.enabled && player.playerCamera.enabled && player.fpsController.enabled);
	}

	[Fact]
	public void SpawnedPlayersBecomeSentinelTargets()
	{
		Frames("join");
		Assert.Equal(Named("Player").Select(g => g.transform), sentinel.targets);
	}

	[Fact]
	public void Drain()
	{
		player.storedEnergy = 2;
		// Equal to deltaTime, so the first frame drains once: 2 to 1.
		sentinel.drainInterval = 0.1f;
		Frames("");
		Assert.Equal(1, player.storedEnergy);
	}

	[Fact]
	public void ALeavingPlayersCopyIsUntrackedAndDestroyed()
	{
		Frames("join", "leave");
		Assert.Equal(new[] { player.transform }, Named("Player").Select(g => g.transform));
		Assert.Equal(new[] { player.transform }, sentinel.targets);
	}

	[Fact]
	public void Hud()
	{
		Assert.Contains("Energy: 0\nAbsorb object", Frames("").Replace("\r", ""));
	}
}
