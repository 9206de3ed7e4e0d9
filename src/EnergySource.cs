using UnityEngine;

public abstract class EnergySource : Photon.MonoBehaviour
{
	public int objectEnergy = 1;
	
	public virtual int Absorb()
	{
		// Hidden at once, so no second click credits it before the RPC returns.
		this.gameObject.SetActive(false);
		this.photonView.RPC("PunAbsorb", PhotonTargets.AllViaServer);
		return this.objectEnergy;
	}

	[PunRPC]
	public void PunAbsorb()
	{
		// Only the owning client may network-destroy it; other clients just hide their copy.
		if (this.photonView.isMine)
		{
			PhotonNetwork.Destroy(this.photonView);
			return;
		}
		this.gameObject.SetActive(false);
	}
}
