/*
 * Builds a flat grid mesh of (Density+1)² vertices in the local XY plane, spanning Horizontal by
 * Vertical. It also creates one gravity-free Rigidbody child object per vertex, placed at that
 * vertex's position. Each frame, Update copies every child's localPosition back into its vertex
 * and reassigns the vertices, so moving the children deforms the mesh. The vertex list and the
 * child-transform list share indices because both are filled in one row-major loop.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class Curtains : MonoBehaviour 
{
    public float Horizontal = 3.3f;
    public float Vertical = 5.77f;
    public int Density = 10;
    private Mesh mesh; 
    private List<Vector3> _vertices = new List<Vector3>();
    private List<int> _triangles = new List<int>();
    private List<Vector2> _uv = new List<Vector2>();
    private List<Transform> _trans = new List<Transform>();

    private void Start() 
    {
        GetComponent<MeshFilter>().mesh = mesh = new Mesh();
        mesh.name = "Curtains Mesh";
        // Spacing between grid points; Horizontal 3.3 with Density 10 gives 0.33.
        var xUint = Horizontal / Density;
        var yUint = Vertical / Density;
        for (var y = 0; y < Density + 1; y++)
        {
            for (var x = 0; x < Density + 1; x++)
            {
                _vertices.Add(new Vector3(xUint * x, yUint * y, 0));
                var obj = new GameObject();
                var rb = obj.AddComponent<Rigidbody>();
                rb.useGravity = false;
                // The name is the vertex index in row-major order: y=1, x=2 with Density 10 gives
                // 13.
                obj.name = (y * (Density + 1) + x).ToString();
                obj.transform.parent = transform;
                obj.transform.localPosition = new Vector3(xUint * x, yUint * y, 0);
                _trans.Add(obj.transform);
            }
        }
        for (var y = 0; y < (Density + 1); y++)
        {
            for (var x = 0; x < (Density + 1); x++)
            {
                // UVs run 0 to 1 across the grid; x=5 with Density 10 gives u 0.5.
                _uv.Add(new Vector2(0 + (float)x / Density, 0 + (float)y / Density));
            }
        }
        for (var y = 0; y < Density; y++)
        {
            for (var x = 0; x < Density; x++)
            {
                // Each cell adds two triangles; cell (0,0) with Density 10 gives indices 0,11,12
                // and 0,12,1.
                _triangles.Add(y * (Density + 1) + x);
                _triangles.Add((y + 1) * (Density + 1) + x);
                _triangles.Add((y + 1) * (Density + 1) + x + 1);
                _triangles.Add(y * (Density + 1) + x);
                _triangles.Add((y + 1) * (Density + 1) + x + 1);
                _triangles.Add(y * (Density + 1) + x + 1);
            }
        }
        mesh.vertices = _vertices.ToArray();
        mesh.triangles = _triangles.ToArray();
        mesh.uv = _uv.ToArray();
    }
    
    private void Update() 
    {
        for (var i = 0; i < _vertices.Count; i++)
        {
            // Index i of _trans matches vertex i because both were added in the same loop in
            // Start.
            _vertices[i] = _trans[i].localPosition;
        }

        mesh.vertices = _vertices.ToArray();
    }
}
