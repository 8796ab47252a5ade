/*
 * Builds a flat arc band on the attached MeshFilter: inner vertices at radius and outer ones at
 * radius + radiusDiff. The band steps by thetaDiff across arcAngle, centred on angle zero.
 * ExecuteInEditMode lets Awake draw it in the editor as well. DrawMesh always clears and rebuilds
 * every attribute. ReDrawMesh rebuilds triangles, UVs and colours only when the vertex count has
 * changed, and otherwise just moves the vertices.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SegmentMeshScript : MonoBehaviour
{
    private Vector3[] vertices;
    private int[] triangles;

    public float thetaDiff;

    [Range(0.0f, 360.0f)]
    public float arcAngle;

    [Range(0.0f, 10.0f)]
    public float radius;

    [Range(-10.0f, 10.0f)]
    public float radiusDiff;

    private int arraySize;
    private int triangleArraySize;
    private Mesh mesh;
    public Color defaultColour;
    private Vector2[] UVs;

    /// <summary>
    /// Vertex count at the last build; DrawMeshGeometry compares it to decide whether the topology
    /// must be rebuilt.
    /// </summary>
    private int lastArraySize;

    /*** Mesh Manipulation ***/

    private Color[] colours; //For mesh

    /// <summary>
    /// When set, Awake skips the initial draw, leaving the first build to a later DrawMesh or
    /// ReDrawMesh call.
    /// </summary>
    public bool needsUVs;

    public void ReDrawMesh()
    {
        DrawMeshGeometry();
    }

    public void DrawMesh()
    {
        vertices = new Vector3[arraySize];

        // Get Mesh from attached mesh filter
        MeshFilter meshFilter = GetComponent<MeshFilter>();

        if (meshFilter == null)
        {
            Debug.LogError("MeshFilter not found!");
            return;
        }

        mesh = meshFilter.sharedMesh;

        if (mesh == null)
        {
            meshFilter.mesh = new Mesh();
            mesh = meshFilter.sharedMesh;
        }

        // Clear current mesh
        mesh.Clear();

        // UpdateMeshVertices recomputes arraySize from the arc settings, so it must run before the
        // triangle and UV builders that size their arrays from it.
        UpdateMeshVertices();
        UpdateTriangles();
        UpdateMeshUVs();

        // Set attributes for mesh
        mesh.vertices = vertices;
        lastArraySize = arraySize;
        // Triangles are assigned after vertices so each index refers to an existing vertex.
        mesh.triangles = triangles;
        mesh.uv = UVs;
        UpdateMeshColors();
        mesh.colors = colours;
    }

    void Awake()
    {
        if(!needsUVs)
        {
            DrawMesh();
        }
    }

    public int GetVertNumber()
    {
        return arraySize;
    }

    void UpdateTriangles()
    {
        // A strip of n vertices has n - 2 triangles; 12 vertices give 10 triangles and 30 indices.
        triangleArraySize = (arraySize-2) * 3;

        // List of vertices in triangle
        triangles = new int[triangleArraySize];

        int i = 0;
        int currentPoint = 0;
        int nextAdd = 1;
        int checkAdd1 = 0;
        int checkAdd2 = 0;

        // Triangle k uses vertices k, k+1 and k+2, with the last two swapped on odd k to keep one
        // winding: (0,1,2), (1,3,2), (2,3,4), and so on.
        while(i < triangles.Length)
        {
            if(i % (4 + (checkAdd1 * 6)) == 0 && i != 0)
            {
                triangles[i] = currentPoint + 1;
                checkAdd1 += 1;
            }

            else if(i % (5 + (checkAdd2 * 6)) == 0 && i != 0)
            {
                triangles[i] = currentPoint - 1;
                checkAdd2 += 1;
            }

            else
            {
                triangles[i] = currentPoint;
            }

            currentPoint += 1;
            i++;

            if(i % 3 == 0)
            {
                currentPoint = i - nextAdd * 2;
                nextAdd = nextAdd + 1;
            }
        }
    }

    void DrawMeshGeometry()
    {
        // Get Mesh from attached mesh filter
        MeshFilter meshFilter = GetComponent<MeshFilter>();

        if (meshFilter == null)
        {
            Debug.LogError("MeshFilter not found!");
            return;
        }

        mesh = meshFilter.sharedMesh;

        if (mesh == null)
        {
            meshFilter.mesh = new Mesh();
            mesh = meshFilter.sharedMesh;
        }
        
        // Runs first so arraySize reflects the current arc settings before it is compared with the
        // last build.
        UpdateMeshVertices();
        if(lastArraySize != arraySize)
        {
            // Clear current mesh
            mesh.Clear();
            UpdateTriangles();
            UpdateMeshUVs();

            // Set attributes for mesh
            mesh.vertices = vertices;
            mesh.triangles = triangles;
            mesh.uv = UVs;
            UpdateMeshColors();
            mesh.colors = colours;
        }

        else
        {
            // Same count: the old triangles, UVs and colours still fit, so only positions change.
            mesh.vertices = vertices;
        }

        lastArraySize = arraySize;
    }

    void UpdateMeshUVs()
    {
        UVs = new Vector2[arraySize];

        // Sets the unit-square corners for each group of four vertices; when the count is not a
        // multiple of four, the trailing pair keeps (0,0).
        for(int i = 0; i < UVs.Length-3; i+=4)
        {
            UVs[i] = new Vector2(0.0f, 0.0f);
            UVs[i+1] = new Vector2(0.0f, 1.0f);
            UVs[i+2] = new Vector2(1.0f, 0.0f);
            UVs[i+3] = new Vector2(1.0f, 1.0f);
        }
    }

    void UpdateMeshVertices()
    {
        // One vertex pair per step, plus one pair for the closing edge. Example: arcAngle 90 and
        // thetaDiff 20 give ceil(4.5) + 1 = 6 pairs, or 12 vertices, at angles -45, -25, -5, 15,
        // 35 and the clamped 45. A positive thetaDiff is assumed.
        arraySize = (Mathf.CeilToInt(arcAngle/thetaDiff) + 1) * 2;
        vertices = new Vector3[arraySize];

        MeshFilter meshFilter = GetComponent<MeshFilter>();

        if (meshFilter == null)
        {
            Debug.LogError("MeshFilter not found!");
            return;
        }

        // Starts half the arc below zero so the band is symmetric about angle zero.
        float theta = -arcAngle/2;

        for (int i = 0; i < arraySize; i++)
        {
            // Even indices take the inner radius and odd ones the outer, matching the strip order
            // UpdateTriangles expects.
            if(i % 2 == 0)
            {
                vertices[i] = MyMathsScript.PolarToCart(radius, theta, 0);
            }

            else
            {
                vertices[i] = MyMathsScript.PolarToCart(radius + radiusDiff, theta, 0);
                // The angle moves on only after the outer vertex, so each inner and outer pair
                // shares one angle; the last pair stops at the arc's end.
                theta = Mathf.Min(theta + thetaDiff, arcAngle/2);
            }
        }   
    }

    void UpdateMeshColors()
    {
        // Initialize colours
        Color currentColour = defaultColour;
        colours = new Color[vertices.Length];

        //Set colours to default colour
        for (int i = 0; i < vertices.Length; i++)
        {
            colours[i] = currentColour;
        }
    }

    /// <summary>
    /// Assumes mesh was set by an earlier draw.
    /// </summary>
    public void ClearMesh()
    {
        // Clear current mesh
        mesh.Clear();
    }
}
