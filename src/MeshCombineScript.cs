using UnityEngine;

/// <summary>
/// Merges all child meshes into this object's MeshFilter in world space at start.
/// </summary>
public class MeshCombineScript : MonoBehaviour {

	// Use this for initialization
	private void Start () {
		//get mesh and combine it
		MeshFilter[] meshFilters = gameObject.GetComponentsInChildren<MeshFilter>();
		// GetComponentsInChildren also returns this object's own filter, so the mesh it had is
		// included in the merge.
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		
		for (int i = 0; i < meshFilters.Length; i++)
		{
			combine[i].mesh = meshFilters[i].sharedMesh;
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
			//deactivate the part: the combined mesh draws it (this object is activated again below)
			meshFilters[i].gameObject.SetActive(false);
		}
		
		// A new Mesh is assigned first so the merge doesn't write into the shared asset.
		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);

		//activate combined mesh
		transform.gameObject.SetActive(true);
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
}
