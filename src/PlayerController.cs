/*
 * Drives the local player: a click casts from the camera onto the floor layer, then HandleMouseHit
 * casts straight up from the struck tile to find the highest object there, choosing between
 * spawning the selected prefab, absorbing energy, or swapping places with a sentry. storedEnergy
 * is the shared balance that absorbing raises and building and DrainEnergy lower.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class PlayerController : Photon.MonoBehaviour 
{
	public int storedEnergy = 0;

	public Constructable tree;
	public Constructable boulder;
	public Constructable sentry;
	public Transform pointOfView;

	/// <summary>
	/// Each value maps to one of the three prefabs in ConstructSelectedObject.
	/// </summary>
	public enum SelectableObject { TreeObject, Boulder, Sentry };
	
	public SelectableObject selectedObject = SelectableObject.TreeObject;

	public LayerMask floorLayer;
	public Camera playerCamera;

	public FirstPersonController fpsController;

	public Texture image;

	public CameraEffects cameraEffects;

	public float zoomTime = 0.5f;
	public float zoomValue = 30f;

	void Awake()
	{
		// Only the owning client keeps input, camera and this component; otherwise every client
		// would steer every player.
		if (!this.photonView.isMine)
		{
			this.fpsController.enabled = false;
			this.playerCamera.enabled = false;
			this.enabled = false;
		}
	}

	void Start()
	{
		Cursor.lockState = CursorLockMode.Locked;
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
		{
			// A click with the cursor unlocked only relocks it.
			if (Cursor.lockState == CursorLockMode.Locked)
			{
				RaycastHit hit;
				Ray ray = this.playerCamera.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray, out hit, 1000.0f, this.floorLayer))
				{
					this.HandleMouseHit(hit, Input.GetMouseButtonDown(1));
				}
			}
			else
			{
				Cursor.lockState = CursorLockMode.Locked;
			}
		}

		if (Input.GetKey(KeyCode.Alpha1))
		{
			selectedObject = SelectableObject.TreeObject;
		}

		if (Input.GetKey(KeyCode.Alpha2))
		{
			selectedObject = SelectableObject.Boulder;
		}

		if (Input.GetKey(KeyCode.Alpha3))
		{
			selectedObject = SelectableObject.Sentry;
		}

		if (Input.GetKeyDown(KeyCode.Z))
		{
			cameraEffects.ToggleZoom(zoomValue, zoomTime);
		}
	}

	private void HandleMouseHit(RaycastHit floorHit, bool absorb)
	{	
		Debug.DrawRay(floorHit.transform.position, Vector3.up * 5, Color.red, 5);

		// Casts from the tile's origin, not the clicked point, across all layers, to find whatever
		// is stacked on that tile.
		RaycastHit[] hits = Physics.RaycastAll(floorHit.transform.position, Vector3.up, 100.0f);
		Debug.Log("hits: " + hits.Length);

		// With no hits, FirstOrDefault yields a default struct whose transform is null.
		RaycastHit highestHit =
			hits.OrderByDescending(x => x.transform.position.y).FirstOrDefault();

		if (highestHit.transform == null)
		{
			if (!absorb)
			{
				Collider floorCollider = floorHit.transform.GetComponent<Collider>();
				// Top of the tile: the view must be at or above it.
				float floorTop = floorCollider.bounds.center.y + floorCollider.bounds.extents.y;

				// Example: a tile with bounds center 0.5 and extent 0.5 has top 1.0, so an eye at
				// 1.8 may build but one at 0.9 may not.
				if (pointOfView.position.y >= floorTop)
				{
					this.ConstructSelectedObject(floorHit.transform);
				}
			}
			return;
		}

		Constructable targetObject = highestHit.transform.gameObject.GetComponent<Constructable>();

		if (targetObject != null)
		{
			if (absorb)
			{					
				float floorHeight = floorHit.transform.GetComponent<Collider>().bounds.extents.y + floorHit.transform.GetComponent<Collider>().bounds.center.y;
				// Absorbing checks the eye against the tile's top, not the object's.
				if (pointOfView.position.y >= floorHeight)
				{
					storedEnergy += targetObject.Absorb();
				}
			}
			else
			{
				Collider collider = highestHit.transform.GetComponent<Collider>();
				float height = collider.bounds.center.y + collider.bounds.extents.y;

				Debug.Log(pointOfView.position.y + " : " + height);

				// Stack only on objects that allow it, from level or above; otherwise a clicked
				// Sentry is swapped with instead.
				if (targetObject.CanBuildOnTop && pointOfView.position.y >= height)
				{
					this.ConstructSelectedObject(highestHit.transform);
				}
				else
				{
					if (targetObject as Sentry)
					{
						SwapBody(targetObject as Sentry);
					}
				}
			}
		}
		else
		{
			Debug.Log("The highest element isn't a constructable? Did you just click the floor?");
		}
	}

	public void DrainEnergy()
	{
		// Every copy of this player, routed through the server, loses one energy.
		photonView.RPC("DrainEnergy", PhotonTargets.AllViaServer);
	}

	[PunRPC]
	public void DrainEnergy(PhotonMessageInfo msgInfo)
	{
		storedEnergy--;
	}

	public void SwapBody(Sentry sentry)
	{
		var position = this.transform.position;
		// After the exchange, the sentry stands where the player was, and the view turns to face
		// it.
		this.transform.position = sentry.transform.position;
		sentry.transform.position = position;

		fpsController.LookAt (sentry.transform);
	}

	public void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		// Registers this player as a target with each Sentinel-tagged object.
		GameObject[] sentinelObjs = GameObject.FindGameObjectsWithTag("Sentinel");
		foreach(GameObject sentinelObj in sentinelObjs)
		{
			sentinelObj.GetComponent<Sentinel>().AddTarget(this.transform);
		}

		Debug.Log("Add sentinel target: " + this.photonView.viewID);
	}

	public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) 
	{		
		// Only the copy owned by the leaving player is unregistered and destroyed.
		if (photonView.ownerId == otherPlayer.ID)
		{
			GameObject[] sentinelObjs = GameObject.FindGameObjectsWithTag("Sentinel");
			foreach(GameObject sentinelObj in sentinelObjs)
			{
			sentinelObj.GetComponent<Sentinel>().RemoveTarget(this.transform);
			}

			PhotonNetwork.Destroy(this.photonView);
			Debug.Log("Remove sentinel target: " + this.photonView.viewID);

		}
	}

	public void ConstructSelectedObject(Transform target)
	{
		switch(selectedObject)
		{
		case SelectableObject.TreeObject:
			ConstructObject(tree, target);
			break;
		case SelectableObject.Boulder:
			ConstructObject(boulder, target);
			break;
		case SelectableObject.Sentry:
			ConstructObject(sentry, target);
			break;
		}
	}

	private void ConstructObject(Constructable constructable, Transform target)
	{
		// Cost is checked before spawning and deducted only after.
		if (this.storedEnergy < constructable.objectEnergy)
		{
			// Example: with 0 energy and a cost of 1, only this log runs.
			Debug.Log("Couldn't spawn " + constructable.GetType() + " at cost " + constructable.objectEnergy + " with " + this.storedEnergy + " energy");
			return;
		}

		Vector3 newPosition = target.position;
		// Keeps the target's x and z and sets y to the top of its collider bounds, so the new
		// object rests on it.
		newPosition.y = target.GetComponent<Collider>().bounds.extents.y + target.GetComponent<Collider>().bounds.center.y;
		// The prefab's name serves as the resource name for the networked spawn.
		PhotonNetwork.Instantiate(constructable.name, newPosition, Quaternion.identity, 0);
		this.storedEnergy -= constructable.objectEnergy;
	}

	void OnGUI()
	{
		// The help overlay appears only in debug builds; the energy label shares the texture's
		// corner.
		if (Debug.isDebugBuild)
		{
			GUI.DrawTexture (new Rect(10, 10, 300, 160), image);
			GUI.Label (new Rect (10, 10, 300, 20), "Energy: " + this.storedEnergy);
			GUI.Label (new Rect (10, 50, 300, 20), "Absorb object: look at floor > Right Click");
			GUI.Label (new Rect (10, 70, 300, 20), "Spawn object: look at floor > Left Click");
			GUI.Label (new Rect (10, 90, 300, 20), "Teleport to clone: select '3' > look at floor > Left Click");
			GUI.Label (new Rect (10, 110, 300, 20), "Select tree: key 1");
			GUI.Label (new Rect (10, 130, 300, 20), "Select boulder: key 2");
			GUI.Label (new Rect (10, 150, 300, 20), "Select clone: key 3");

		}
	}
}
