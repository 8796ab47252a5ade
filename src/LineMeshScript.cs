/*
 * Turns the polyline in points into a ribbon mesh on the attached MeshFilter, and puts a narrower
 * copy of the same ribbon into the ExternalMeshGeneratorScript on LineMeshCore. SetNumberOfPoints
 * must run first, because it sizes points and fixes two vertices per point; DrawMesh then computes
 * both vertex sets together. When the point count differs from the last draw, both meshes are
 * cleared and get new triangles, UVs and white colours. Otherwise only vertex positions are
 * replaced and the earlier topology is reused.
 */
using UnityEngine;

public class LineMeshScript : MonoBehaviour
{
    /// <summary>
    /// Outer ribbon edge, one pair per point: point i owns indices 2i and 2i+1.
    /// </summary>
    private Vector3[] vertices;
    /// <summary>
    /// Same layout as vertices, but each offset is half as far from the point, so the core mesh is
    /// a ribbon half as wide on the same centre line.
    /// </summary>
    private Vector3[] coreVertices;
    private int[] triangles;
    public Vector3[] points;
    private Vector2[] UVs;
    private Color[] colours;

    public float width;
    public float startWidth;
    public float endWidth;
    private int arraySize;
    private int triangleArraySize;
    private Mesh mesh;
    private int numberOfPoints;
    /// <summary>
    /// Per-point turn angle in radians, written only for interior points; the first and last
    /// entries stay 0.
    /// </summary>
    public float[] angles;
    /// <summary>
    /// Point count at the last full rebuild; its initial 0 forces a rebuild on the first draw that
    /// has any points.
    /// </summary>
    private float lastNumberOfPoints;

    private int[] subMeshTriangles;

    public GameObject LineMeshCore;

    void Awake()
    {
        // Get Mesh from attached mesh filter
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        // Caches the shared mesh early; DrawMeshGeometry looks it up again and creates one if none
        // exists.
        mesh = meshFilter.sharedMesh;
    }

    public int GetVertNumber()
    {
        return arraySize;
    }

    public void SetNumberOfPoints(int newNumberOfPoints)
    {
        // Shrinking allocates a fresh array, so every position comes back as zero and must be set
        // again. Growing keeps the existing points and zero-fills the new tail. An equal count
        // leaves the array untouched.
        if (newNumberOfPoints < points.Length)
        {
            points = new Vector3[newNumberOfPoints];
        }

        else if (newNumberOfPoints > points.Length)
        {
            Vector3[] newPoints = new Vector3[newNumberOfPoints];

            for(int i = 0; i < points.Length; i++)
            {
                newPoints[i] = points[i];
            }

            points = newPoints;
        }

        numberOfPoints = newNumberOfPoints;
        // arraySize must stay at twice points.Length, because UpdateMeshVertices walks points but
        // writes into arrays of this size.
        arraySize = numberOfPoints * 2;
    }

    void UpdateTriangles()
    {
        // A strip of n vertices has n - 2 triangles. Example: 3 points give 6 vertices, 4
        // triangles and 12 indices.
        triangleArraySize = (arraySize-2) * 3;

        // List of vertices in triangle
        triangles = new int[triangleArraySize];

        int i = 0;
        int currentPoint = 0;
        int nextAdd = 1;
        int checkAdd1 = 0;
        int checkAdd2 = 0;

        // Triangle k uses vertices k, k+1 and k+2, with the last two swapped on odd k so every
        // triangle keeps one winding. For 6 vertices the loop gives (0,1,2), (1,3,2), (2,3,4),
        // (3,5,4). The moduli 4, 10, 16 and 5, 11, 17 pick out the second and third slot of each
        // odd triangle.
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
                // After each triple, restarts at the next triangle's first vertex. i is always
                // 3*nextAdd here, so i - 2*nextAdd equals i/3.
                currentPoint = i - nextAdd * 2;
                nextAdd = nextAdd + 1;
            }
        }


    }

    void DrawMeshGeometry()
    {
        arraySize = numberOfPoints * 2;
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
            // Assigning through .mesh and reading back .sharedMesh leaves the filter and this
            // field on the same new mesh.
            meshFilter.mesh = new Mesh();
            mesh = meshFilter.sharedMesh;
        }
        
        if(lastNumberOfPoints != numberOfPoints)
        {
            // Clearing drops the old triangles, so a smaller vertex array can be assigned without
            // old indices pointing past its end.
            mesh.Clear();

            //Clear Core Mesh
            if(LineMeshCore.GetComponent<ExternalMeshGeneratorScript>().mesh != null)
                LineMeshCore.GetComponent<ExternalMeshGeneratorScript>().mesh.Clear();

            // Vertices are computed before colours and triangles are applied: UpdateMeshColors
            // sizes its array from vertices, and triangles must index vertices that already exist.
            UpdateMeshVertices();
            UpdateTriangles();
            UpdateMeshUVs();
            // Set attributes for mesh
            mesh.vertices = vertices;
            // Update core attributes
            LineMeshCore.GetComponent<ExternalMeshGeneratorScript>().SetVertices(coreVertices);
            // Recorded so that later draws with the same count take the cheaper else branch.
            lastNumberOfPoints = numberOfPoints;
            mesh.uv = UVs;
            LineMeshCore.GetComponent<ExternalMeshGeneratorScript>().SetUVs(UVs);
            UpdateMeshColors();
            mesh.colors = colours;
            LineMeshCore.GetComponent<ExternalMeshGeneratorScript>().SetColours(colours);
            mesh.SetTriangles(triangles, 0);
            LineMeshCore.GetComponent<ExternalMeshGeneratorScript>().SetTriangles(triangles);
        }

        else
        {
            // Same count as last time: the existing triangles, UVs and colours still fit, so only
            // positions are refreshed on both meshes.
            UpdateMeshVertices();
            mesh.vertices = vertices;
            LineMeshCore.GetComponent<ExternalMeshGeneratorScript>().SetVertices(coreVertices);
        }
    }

    void UpdateMeshUVs()
    {
        UVs = new Vector2[arraySize];

        // Each group of four vertices gets the corners of the unit square. The loop needs four
        // entries left, so with 6 vertices indices 4 and 5 keep (0,0).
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
        arraySize = numberOfPoints * 2;
        vertices = new Vector3[arraySize];

        coreVertices = new Vector3[arraySize];

        angles = new float[numberOfPoints];

        // Interior point i is widened by i steps of this amount. Example: startWidth 1, endWidth 2
        // and 4 points give steps of 0.25, so points 1 and 2 are 1.25 and 1.5 wide. The last point
        // uses endWidth 2 directly.
        float pointWidthDifference = (endWidth-startWidth)/numberOfPoints;
                
        //Go through points and calculate vectors
        int i = 0;
        int j = 0;
        // Needs at least two points, since the first point reads points[1].
        while (i < points.Length)
        {
            //Points that we are calculating Vertices for
            Vector3 currentPoint = points[i];
            // (0,0,z) lies on the z axis at the current depth, so normalVector - currentPoint runs
            // from the point to that axis. Its cross product with the direction of travel gives
            // the sideways offset.
            Vector3 normalVector = new Vector3(0.0f, 0.0f, currentPoint.z);
            
            //Calulating vertices for starting point
            if(i == 0)
            {
                Vector3 nextPoint = points[i+1];
                Vector3 vectorToCheck = nextPoint - currentPoint;
                Vector3 vectorFromZ = normalVector - currentPoint;
                Vector3 crossVector = Vector3.Cross(vectorFromZ, vectorToCheck).normalized;

                //Vertices
                vertices[j] = currentPoint + crossVector * startWidth/2;
                vertices[j+1] = currentPoint - crossVector * startWidth/2;
                coreVertices[j] = currentPoint + crossVector * (startWidth/4);
                coreVertices[j+1] = currentPoint - crossVector * (startWidth/4);
            }

            //End point
            else if(i == points.Length-1)
            {
                Vector3 previousPoint = points[i-1];
                // The direction points backwards here, which flips the cross product. The
                // subtraction order below is swapped so the first vertex of each pair stays on the
                // same side as at the start point.
                Vector3 vectorToCheck = previousPoint - currentPoint;
                Vector3 vectorFromZ = normalVector - currentPoint;
                Vector3 crossVector = Vector3.Cross(vectorFromZ, vectorToCheck).normalized;

                //Vertices
                vertices[j] = currentPoint - crossVector * endWidth/2;
                vertices[j+1] = currentPoint + crossVector * endWidth/2;
                coreVertices[j] = currentPoint - crossVector * (endWidth/4);
                coreVertices[j+1] = currentPoint + crossVector * (endWidth/4);
            }

            //Middle point
            else
            {
                Vector3 nextPoint = points[i+1];
                Vector3 previousPoint = points[i-1];
                Vector3 vectorA = (currentPoint - previousPoint).normalized;
                Vector3 vectorB = (nextPoint - currentPoint).normalized;
                Vector3 vectorC = (normalVector - currentPoint).normalized;
                // Averaging the incoming and outgoing unit directions lets both adjoining segments
                // share one vertex pair at the joint.
                Vector3 vectorD = (vectorA + vectorB).normalized;
                Vector3 crossVector = Vector3.Cross(vectorD, vectorC).normalized;

                //Theta
                float theta = Vector3.Angle(crossVector, vectorA) * Mathf.PI / 180;
                angles[i] = theta;

                // Both branches give the same length, since for theta above π/2, cos(theta - π/2)
                // equals sin(theta). Dividing the half width by sin(theta) lengthens the offset at
                // sharp turns: at theta = π/6 the offset is twice the half width.
                if (theta > Mathf.PI/2)
                {
                    theta = theta - Mathf.PI/2;
                    //cos
                    crossVector = crossVector * ((startWidth+i*pointWidthDifference)/2/Mathf.Cos(theta));
                }

                else
                {
                    //sin
                    crossVector = crossVector * ((startWidth+i*pointWidthDifference)/2/Mathf.Sin(theta));
                }
                
                //Vertices
                vertices[j] = currentPoint - crossVector;
                vertices[j+1] = currentPoint + crossVector;
                // Core vertices sit at half the offset, giving a ribbon half as wide on the same
                // centre line.
                coreVertices[j] = currentPoint - crossVector/2;
                coreVertices[j+1] = currentPoint + crossVector/2;
            }

            i = i + 1;
            // Keeps j at 2i so each point writes its own vertex pair.
            j = 2 * i;
        }
    }

    void UpdateMeshColors()
    {
        // Initialize colours
        Color currentColour = Color.white;
        // Sized from vertices, so UpdateMeshVertices must have run first.
        colours = new Color[vertices.Length];

        //Set colours to default colour
        for (int i = 0; i < vertices.Length; i++)
        {
            colours[i] = currentColour;
        }
    }

    public void DrawMesh()
    {
        // Whether this is a full rebuild or a position-only update is decided inside
        // DrawMeshGeometry.
        DrawMeshGeometry();
    }
}
