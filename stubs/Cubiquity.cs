// Stand-in for Cubiquity: keeps the voxels that are set; the renderer draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Cubiquity
{
	public class Region
	{
		public int[] corners;
		public Region(params int[] corners) { this.corners = corners; }
	}

	public class MaterialSet { public byte[] weights = new byte[4]; }

	public class VolumeData
	{
		public Region region;
		public static T CreateEmptyVolumeData<T>(Region region) where T : VolumeData, new() { return new T { region = region }; }
	}

	public class TerrainVolumeData : VolumeData
	{
		public Dictionary<Vector3, byte[]> voxels = new Dictionary<Vector3, byte[]>();
		public void SetVoxel(int x, int y, int z, MaterialSet materialSet) { voxels[new Vector3(x, y, z)] = (byte[])materialSet.weights.Clone(); }
	}

	public class TerrainVolume : MonoBehaviour { public TerrainVolumeData data; }
	public class TerrainVolumeRenderer : MonoBehaviour { }
}
