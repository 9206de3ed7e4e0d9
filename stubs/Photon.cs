// Stand-in for Photon PUN: one client, whose RPCs run at once; the host plays the server's side.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

public enum PhotonTargets { AllViaServer }
public class PunRPC : Attribute { }
public struct PhotonMessageInfo { }
public class PhotonPlayer { public int ID; }

public class PhotonView : Component
{
	public int viewID, ownerId;
	/// <summary>
	/// A scene-owned view (ownerId 0) is never mine here; PUN counts it as the master client's.
	/// </summary>
	public bool isMine { get { return ownerId == PhotonNetwork.player.ID; } }

	// Runs the [PunRPC] methods of that name, adding a PhotonMessageInfo where one is taken.
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		foreach (Component c in gameObject.components.ToList())
		{
			foreach (var m in c.GetType().GetMethods().Where(m => m.Name == methodName && m.IsDefined(typeof(PunRPC), true)))
			{
				m.Invoke(c, m.GetParameters().Length > parameters.Length ? parameters.Append(new PhotonMessageInfo()).ToArray() : parameters);
			}
		}
	}
}

public static class PhotonNetwork
{
	public static PhotonPlayer player = new PhotonPlayer { ID = 1 };
	public static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
	static int lastViewID;

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group) { return Spawn(prefabName, position, player.ID); }

	// Spawns a prefab for that owner (0: the scene).
	public static GameObject Spawn(string prefabName, Vector3 position, int ownerId)
	{
		var spawned = prefabs[prefabName]();
		spawned.transform.position = position;
		var view = spawned.GetComponent<PhotonView>();
		view.viewID = ++lastViewID;
		view.ownerId = ownerId;
		spawned.SendMessage("Awake", true);
		spawned.SendMessage("Start", false);
		spawned.SendMessage("OnPhotonInstantiate", true, new PhotonMessageInfo());
		return spawned;
	}

	/// <summary>
	/// Only drops the object from the scene list; PUN removes it on every client.
	/// </summary>
	public static void Destroy(PhotonView view) { GameObject.scene.Remove(view.gameObject); }

	public static void PlayerLeft(PhotonPlayer other) { GameObject.Broadcast("OnPhotonPlayerDisconnected", true, other); }
}
