/*
 * Builds a filled mesh and an outline from the points of the object's PolygonCollider2D. Start
 * finds or creates the outline LineRenderer child and the mesh components, creates a new mesh and
 * calls stepMaskMesh. stepMaskMesh copies the collider points into mesh vertices and closes the
 * outline by repeating the first point. It then triangulates the polygon with Triangulator. Update
 * rebuilds only in edit mode, so editing the collider reshapes the mesh at once. Triangulator
 * clips ears: it orders the vertices counter-clockwise by signed area and keeps cutting off convex
 * corners that contain no other vertex.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(PolygonCollider2D))]
public class pMeshMask : MonoBehaviour
{
    public Material textureMaterial;
    public Material lineMaterial;

    public float lineWidth = 0.1f;
    float lineWidthFORCE = 0.08f;

    public Vector3 lineDelta;

    Mesh mesh, myMesh;
    MeshFilter filter;
    GameObject line;
    LineRenderer lineRenderer;
    Vector3[] lineVertices3;
    PolygonCollider2D polyCollider;
    Vector2[] polyVertices2;

    void Start()
    {
        if (transform.childCount > 0)
        {
            line = transform.GetChild(0).gameObject;
        }

        if (!line)
        {//you've not line or you duplicate your object
            line = new GameObject();
            line.transform.SetParent(gameObject.transform);
            line.name = name + "_line";

            lineRenderer = line.AddComponent<LineRenderer>();
            lineRenderer.material = lineMaterial;
            lineRenderer.numCapVertices = 1;
        }
        else
        {
            lineRenderer = line.GetComponent<LineRenderer>();
            // An existing line gets the fixed width lineWidthFORCE (0.08), also reapplied on every
            // rebuild.
            lineRenderer.startWidth = lineWidthFORCE;
            lineRenderer.endWidth = lineWidthFORCE;
        }

        filter = GetComponent<MeshFilter>();
        if (!filter)
        {
            filter = gameObject.AddComponent<MeshFilter>();
        }
        if (!GetComponent<MeshRenderer>())
        {
            gameObject.AddComponent<MeshRenderer>();
        }

        // A new mesh assigned as sharedMesh keeps this object from changing a mesh it shares with
        // another object.
        myMesh = new Mesh();
        filter.sharedMesh = myMesh;
        mesh = filter.sharedMesh;
        mesh.Clear();
        Renderer rend = filter.GetComponent<Renderer>();
        rend.sharedMaterial = textureMaterial;


        polyCollider = GetComponent<PolygonCollider2D>();
        stepMaskMesh();

    }

    void Update()
    {
        if (Application.isPlaying)
        {
            return;
        }

        if (!myMesh)
        {
            return;
        }
        stepMaskMesh();
    }

    void stepMaskMesh()
    {
        polyVertices2 = polyCollider.points;
        Vector3[] vertices = new Vector3[polyVertices2.Length];
        // The outline has one more point than the polygon, so its last segment returns to the
        // start; a 4-point collider gives a 5-point line. Outline points are offset by the object
        // position and lineDelta, while mesh vertices stay local.
        lineVertices3 = new Vector3[polyVertices2.Length + 1];
        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i] = new Vector3(polyVertices2[i].x, polyVertices2[i].y, 0);
            lineVertices3[i] = vertices[i] + transform.position + lineDelta;

        }

        //for line
        lineVertices3[vertices.Length] = vertices[0] + transform.position + lineDelta;
        drawLines(lineVertices3);

       //for mesh
        Triangulator tr = new Triangulator(polyVertices2);
        int[] lTriangles = tr.Triangulate();
        Vector3[] normals = new Vector3[polyVertices2.Length];
        Vector2[] uvs = new Vector2[polyVertices2.Length];
        for (int i = 0; i < polyVertices2.Length; i++)
        {
            normals[i] = Vector3.back * 1f;
            // UVs are the local points scaled by 0.3, so one texture unit spans about 3.33 local
            // units.
            uvs[i] = polyVertices2[i] * 0.3f;
        }

        // Clearing first lets the vertex count change without old triangles indexing past the new
        // vertex array.
        mesh.Clear();
        mesh.vertices = vertices;
        mesh.normals = normals;
        mesh.uv = uvs;
        mesh.triangles = lTriangles;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
    }

    void drawLines(Vector3[] lineVertices)
    {
        lineRenderer.positionCount = lineVertices.Length;
        lineRenderer.SetPositions(lineVertices);
        lineRenderer.startWidth = lineWidthFORCE;
        lineRenderer.endWidth = lineWidthFORCE;
    }


    bool GreaterEqual(Vector2 a, Vector2 b)
    {
        return a.x == b.x && a.y == b.y;
    }

    void OnDestroy()
    {
        // Only in edit mode are the line, its renderer and the generated mesh destroyed along with
        // the component.
        if (!Application.isPlaying)
        {
            DestroyImmediate(lineRenderer);
            DestroyImmediate(line);
            DestroyImmediate(myMesh);
        }
    }
}


public class Triangulator
{
    private List<Vector2> m_points = new List<Vector2>();

    public Triangulator(Vector2[] points)
    {
        m_points = new List<Vector2>(points);
    }

    /// <summary>
    /// Returns index triples into the input points; fewer than 3 points gives an empty array.
    /// </summary>
    public int[] Triangulate()
    {
        List<int> indices = new List<int>();

        int n = m_points.Count;
        if (n < 3)
            return indices.ToArray();

        int[] V = new int[n];

        // V holds the remaining polygon's vertex order and is reversed when the signed area is not
        // positive, so the walk is counter-clockwise. For example, (0,0),(1,0),(0,1) have area 0.5
        // and keep the order 0,1,2.
        if (Area() > 0f)
        {
            for (int v = 0; v < n; v++)
                V[v] = v;
        }
        else
        {
            for (int v = 0; v < n; v++)
                V[v] = (n - 1) - v;
        }

        int nv = n;
        // count limits how many corners may be tried in a row without cutting an ear. After 2*nv
        // failures, for example on a self-intersecting outline, the triangles found so far are
        // returned unreversed.
        int count = 2 * nv;
        int m = 0;
        for (int v = nv - 1; nv > 2;)
        {
            if ((count--) <= 0)
            {
                return indices.ToArray();
            }

            // u, v and w are three consecutive positions in V, wrapping to 0 at nv. v moves one
            // place per pass, so every corner is tried in turn.
            int u = v;
            if (nv <= u)
                u = 0;
            v = u + 1;
            if (nv <= v)
                v = 0;
            int w = v + 1;
            if (nv <= w)
                w = 0;

            if (Snip(u, v, w, nv, V))
            {
                int a = V[u];
                int b = V[v];
                int c = V[w];

                indices.Add(a);
                indices.Add(b);
                indices.Add(c);

                m++;
                // Removing the ear's middle vertex shifts the later entries left, lowers nv and
                // resets the retry budget.
                for (int k = v, l = v + 1; l < nv; k++, l++)
                    V[k] = V[l];
                nv--;

                count = 2 * nv;
            }
        }

        // Reversing the flat list flips both the triangle order and each triangle's winding; a,b,c
        // becomes c,b,a.
        indices.Reverse();
        return indices.ToArray();

    }

    float Area()
    {
        int n = m_points.Count;
        float A = 0f;
        for (int p = n - 1, q = 0; q < n; p = q++)
        {
            Vector2 pval = m_points[p];
            Vector2 qval = m_points[q];
            A += pval.x * qval.y - qval.x * pval.y;
        }
        return (A * 0.5f);
    }

    bool Snip(int u, int v, int w, int n, int[] V)
    {
        int p;
        Vector2 A = m_points[V[u]];
        Vector2 B = m_points[V[v]];
        Vector2 C = m_points[V[w]];

        // Rejects the corner when the cross product of AB and AC is below Mathf.Epsilon, meaning
        // it is reflex or collinear in counter-clockwise order. A(0,0), B(1,0), C(0,1) gives 1 and
        // passes.
        if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
            return false;

        // Checks every other vertex still in the polygon; the candidate is an ear only if none
        // lies inside it.
        for (p = 0; p < n; p++)
        {
            if ((p == u) || (p == v) || (p == w))
                continue;
            Vector2 P = m_points[V[p]];
            if (InsideTriangle(A, B, C, P))
                return false;
        }
        return true;

    }

    /// <summary>
    /// P counts as inside, or on an edge, when all three edge cross products are non-negative,
    /// which assumes a counter-clockwise A, B, C.
    /// </summary>
    bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
    {
        float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
        float cCROSSap, bCROSScp, aCROSSbp;

        ax = C.x - B.x; ay = C.y - B.y;
        bx = A.x - C.x; by = A.y - C.y;
        cx = B.x - A.x; cy = B.y - A.y;
        apx = P.x - A.x; apy = P.y - A.y;
        bpx = P.x - B.x; bpy = P.y - B.y;
        cpx = P.x - C.x; cpy = P.y - C.y;

        aCROSSbp = ax * bpy - ay * bpx;
        cCROSSap = cx * apy - cy * apx;
        bCROSScp = bx * cpy - by * cpx;

        return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
    }
}
