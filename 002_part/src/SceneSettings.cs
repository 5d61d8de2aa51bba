/*
 * Holds a scene's initialization flag and its terrain, tree and detail object rendering values.
 */
using UnityEngine;

public class SceneSettings {
	public bool sceneInitialized;
	public float detailObjectDistance;
	public float detailObjectDensity;
	public float treeDistance;
	public float nearTerrainPixelError;
	public float terrainTreesBillboardStart;
	public int maxMeshTrees;
	public int heightmapMaximumLOD;
}
