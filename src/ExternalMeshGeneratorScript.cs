/*
 * Holds a mesh built at runtime from arrays that callers pass in. Start gives the MeshFilter a new
 * empty shared mesh and hands it to ColourScript through OverrideMesh, so later colour changes
 * repaint it. The setters write straight into the mesh, so they need Start to have run first.
 */
using UnityEngine;

public class ExternalMeshGeneratorScript : MonoBehaviour
{

    Vector3[] vertices;
    int[] triangles;
    Vector2[] UVs;
    Color[] colours;

    public Mesh mesh;

    MeshFilter meshFilter;

    // Use this for initialization
    void Start()
    {
        meshFilter = GetComponent<MeshFilter>();
        meshFilter.sharedMesh = new Mesh();
        mesh = meshFilter.sharedMesh;
        GetComponent<ColourScript>().OverrideMesh(mesh);
    }

    public void SetVertices(Vector3[] newVertices)
    {
        mesh.vertices = newVertices;
    }

    public void SetTriangles(int[] newTriangles)
    {
        mesh.triangles = newTriangles;
    }

    public void SetUVs(Vector2[] newUVs)
    {
        mesh.uv = newUVs;
    }

    public void SetColours(Color[] newColours)
    {
        mesh.colors = newColours;
        colours = newColours;
    }
}
