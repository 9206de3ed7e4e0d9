using UnityEngine;
using Cubiquity;

public class SimpleTerrainVolume : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
		// Size of the volume we're going to make.
		int width = 64;
		int height = 64;
		int depth = 64;

		// Create a volume with the given dimensions.
		TerrainVolumeData data = VolumeData.CreateEmptyVolumeData<TerrainVolumeData>(new Region(0, 0, 0, width-1, height-1, depth-1));

		// Work out how to convert from Voxel coordinates (e.g. x,y,z with in the range 0-63)
		// to Volume coordinates (e.g. x,y,z in the range -1.0 to +1.0).
		float voxelsPerUnit = width / 2.0f;
		float unitsPerVoxel = 1.0f / voxelsPerUnit;

		MaterialSet materials = new MaterialSet();
		materials.weights[0] = 250;

		data.SetVoxel(0, 0, 0, materials); // Bottom,    Left,  Back
		data.SetVoxel(1, 0, 0, materials); // Bottom,    Right, Back
		data.SetVoxel(0, 0, 1, materials); // Bottom,    Left,  Front
		data.SetVoxel(1, 0, 1, materials); // Bottom,    Right, Front

		// This layer is shifted one cell up and +1 in x and z, resting only on (1,0,1).
		data.SetVoxel(1, 1, 1, materials); // Top,       Left,  Front
		data.SetVoxel(2, 1, 1, materials); // Top,       Right, Front
		data.SetVoxel(1, 1, 2, materials); // Top,       Left,  Back
		data.SetVoxel(2, 1, 2, materials); // Top,       Right, Back

		data.SetVoxel(20, 10, 20, materials); // Isolated voxel to left

		TerrainVolume terrainVolume = gameObject.AddComponent<TerrainVolume>();
		terrainVolume.data = data;
        gameObject.AddComponent<TerrainVolumeRenderer>();
	}
}
