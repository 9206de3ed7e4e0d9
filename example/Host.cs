// The host: plays the engine's part, builds the scene in code, then runs a frame per input line.
using System;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public static class Host
{
	/// <summary>
	/// Set by Build; the tests read it.
	/// </summary>
	public static PlayerController player;
	/// <summary>
	/// Owner 2 of the "join" copy; its view isn't isMine, as PhotonNetwork.player is 1.
	/// </summary>
	static PhotonPlayer other = new PhotonPlayer { ID = 2 };

	static void Main()
	{
		Build();
		for (string line; (line = Console.ReadLine()) != null; )
		{
			Frame(line);
		}
	}

	public static void Build()
	{
		// Lets Build rerun, as each test does, from an empty scene.
		GameObject.scene.Clear();
		// Every frame counts as 0.1 s.
		Time.deltaTime = 0.1f;
		new GameObject("Terrain").AddComponent<SimpleTerrainVolume>();
		// Tile i sits at (i / 4, 0, i % 4), e.g. i = 6 at (1, 0, 2); layer 8 matches floorLayer.
		for (int i = 0; i < 16; i++)
		{
			// Floor tiles, one raised above the player's eye.
			Box(new GameObject("Tile") { layer = 8 }, i == 15 ? 3 : 1).transform.position = new Vector3(i / 4, 0, i % 4);
		}
		new GameObject("Sentinel") { tag = "Sentinel" }.AddComponent<Sentinel>();
		// Templates kept off the scene; costs 1, 2 and 3, and only boulders can be built on.
		var tree = Prefab<TreeObject>("Tree", 1, false);
		var boulder = Prefab<Boulder>("Boulder", 2, true);
		var sentry = Prefab<Sentry>("Sentry", 3, false);
		PhotonNetwork.prefabs["Player"] = delegate
		{
			var go = new GameObject("Player");
			go.AddComponent<PhotonView>();
			var controller = go.AddComponent<PlayerController>();
			controller.tree = tree;
			controller.boulder = boulder;
			controller.sentry = sentry;
			controller.pointOfView = go.transform;
			controller.floorLayer = new LayerMask { value = 1 << 8 };
			controller.playerCamera = go.AddComponent<Camera>();
			controller.fpsController = go.AddComponent<FirstPersonController>();
			controller.cameraEffects = go.AddComponent<CameraEffects>();
			return go;
		};
		// Spawn sends its own Awake and Start, so these reach only the terrain and the sentinel.
		GameObject.Broadcast("Awake", true);
		GameObject.Broadcast("Start", false);
		// Scene-owned trees on tiles (0,0), (1,0), (2,0).
		for (int x = 0; x < 3; x++)
		{
			PhotonNetwork.Spawn("Tree", new Vector3(x, 1, 0), 0);
		}
		player = PhotonNetwork.Instantiate("Player", new Vector3(0, 2.5f, 3), Quaternion.identity, 0).GetComponent<PlayerController>();
	}

	// A key name, "Mouse0 X Z" or "Mouse1 X Z" (a click on tile X, Z), unlock, join, leave or nothing.
	public static void Frame(string line)
	{
		string[] words = line.Split(' ');
		// On a failed parse Input.key becomes KeyCode.None, so a key counts in one frame only.
		Enum.TryParse(words[0], out Input.key);
		// Other lines keep the last mouse position; float.Parse throws on a non-number.
		if (words.Length == 3)
		{
			Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
		}
		switch (line)
		{
		case "unlock":
			Cursor.lockState = CursorLockMode.None;
			break;
		case "join":
			PhotonNetwork.Spawn("Player", new Vector3(3, 2.5f, 0), other.ID);
			break;
		case "leave":
			PhotonNetwork.PlayerLeft(other);
			break;
		}
		// Every line is one frame, command or not.
		GameObject.Broadcast("Update", false);
		GameObject.Broadcast("OnGUI", false);
	}

	static T Prefab<T>(string name, int cost, bool canBuildOnTop) where T : Constructable, new()
	{
		PhotonNetwork.prefabs[name] = delegate
		{
			var go = Box(new GameObject(name), 1);
			go.AddComponent<PhotonView>();
			var constructable = go.AddComponent<T>();
			constructable.objectEnergy = cost;
			constructable.CanBuildOnTop = canBuildOnTop;
			return go;
		};
		// This copy gets no Awake or Start and, once removed, is missed by broadcasts and
		// raycasts.
		var asset = PhotonNetwork.prefabs[name]();
		GameObject.scene.Remove(asset);
		return asset.GetComponent<T>();
	}

	// A box collider whose bottom is at the object's position.
	static GameObject Box(GameObject go, float height)
	{
		var box = go.AddComponent<Collider>();
		// Height 3: center y 1.5, extents 1.5, so y 0 to 3.
		box.center = new Vector3(0, height / 2, 0);
		box.size = new Vector3(1, height, 1);
		return go;
	}
}
