/*
 * Copies one sub-mesh into a standalone mesh holding only the vertices its triangles use, carrying
 * over positions, UVs and colours and recalculating normals.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MeshCreationHelper
{
    public static Mesh CreateMesh(Mesh oldMesh, int subIndex)
    {
        var newMesh = new Mesh();

        //Get the triangles of the specified Sub-Mesh
        var newTriangles = new List<int>();
        newTriangles.AddRange(oldMesh.GetTriangles(subIndex));

        var newVertices = new List<Vector3>();
        var newUVs = new List<Vector2>();
        var newColors = new List<Color32>();

        //Assign new vertex positions, uvs, colours
        var replacedIndex = new Dictionary<int, int>();
        var indexCount = 0;

        // Old vertex order is kept, so sub-mesh indices 4, 7 and 9 become 0, 1 and 2; uv and
        // colors32 must have one entry per vertex.
        for (var i = 0; i < oldMesh.vertices.Length; i++)
        {
            if (newTriangles.Contains(i))
            {
                newVertices.Add(oldMesh.vertices[i]);
                newUVs.Add(oldMesh.uv[i]);
                newColors.Add(oldMesh.colors32[i]);
                replacedIndex.Add(i, indexCount);
                indexCount++;
            }
        }

        //Assign new sub-mesh indices
        var newIndices = new int[newTriangles.Count];

        // Every triangle index was recorded in replacedIndex above, so each lookup finds its key.
        for (var i = 0; i < newIndices.Length; i++)
        { newIndices[i] = replacedIndex[newTriangles[i]]; }

        //Save new data to mesh
        newMesh.vertices = newVertices.ToArray();
        newMesh.uv = newUVs.ToArray();
        newMesh.triangles = newIndices;
        newMesh.colors32 = newColors.ToArray();

        // Bounds and normals are computed from the new geometry rather than copied from the old
        // mesh.
        newMesh.RecalculateBounds();
        newMesh.RecalculateNormals();

        //Return new mesh
        return newMesh;
    }
}
