using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Combines the meshes of the active children into one mesh on this object (its own MeshFilter
/// and MeshRenderer, with the first child's material) and hides the children's renderers. A new
/// merge first shows what the last one hid, so lost or returned children are followed.
/// </summary>
[System.Serializable]
public class MergeMesh : MonoBehaviour
{
	List<Renderer> merged = new List<Renderer>();

	public virtual void MergeMeshNow()
	{
		foreach (Renderer r in merged)
			if (r)
				r.enabled = true;
		merged.Clear();
		List<Vector3> v = new List<Vector3>();
		List<Vector3> n = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> tri = new List<int>();
		Material mat = null;
		foreach (MeshFilter f in GetComponentsInChildren<MeshFilter>())
		{
			Renderer r = f.renderer;
			if (f.gameObject == gameObject || !f.sharedMesh || !r || !r.enabled)
				continue;
			Mesh m = f.sharedMesh;
			int b = v.Count;
			for (int i = 0; i < m.vertices.Length; i++)
			{
				v.Add(transform.InverseTransformPoint(f.transform.TransformPoint(m.vertices[i])));
				n.Add(i < m.normals.Length ? transform.InverseTransformDirection(f.transform.TransformDirection(m.normals[i])) : Vector3.up);
				uv.Add(i < m.uv.Length ? m.uv[i] : Vector2.zero);
			}
			foreach (int t in m.triangles)
				tri.Add(b + t);
			if (!mat)
				mat = r.sharedMaterial;
			r.enabled = false;
			merged.Add(r);
		}
		MeshFilter own = (MeshFilter)GetComponent(typeof(MeshFilter));
		if (!own)
			own = (MeshFilter)gameObject.AddComponent(typeof(MeshFilter));
		Renderer rend = renderer;
		if (!rend)
			rend = (Renderer)gameObject.AddComponent(typeof(MeshRenderer));
		Mesh mesh = new Mesh();
		mesh.name = name + " merged";
		mesh.vertices = v.ToArray();
		mesh.normals = n.ToArray();
		mesh.uv = uv.ToArray();
		mesh.triangles = tri.ToArray();
		own.sharedMesh = mesh;
		if (mat)
			rend.sharedMaterial = mat;
		rend.enabled = merged.Count > 0;
	}
}
