/*
 * A UI mesh effect that tints each vertex of a Graphic by its height, from bottomColor at the
 * lowest vertex to topColor at the highest. ModifyMesh copies the vertex stream, ApplyGradient
 * recolours the copy in place, and the result replaces the mesh as a triangle stream.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{

    [SerializeField]
    private Color32 topColor = Color.white;
    [SerializeField]
    private Color32 bottomColor = Color.black;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }

        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);

        int count = vertexList.Count;
        ApplyGradient(vertexList, 0, count);
      

        vh.Clear();
        vh.AddUIVertexTriangleStream(vertexList);
    }

    private void ApplyGradient(List<UIVertex> vertexList, int start, int end)
    {
        if (end <= start)
        {
            return;
        }

        // The first pass finds the vertical extent of the vertices; an empty range has already
        // returned.
        float bottomY = vertexList[0].position.y;
        float topY = vertexList[0].position.y;

        for (int i = start; i < end; i++)
        {
            float y = vertexList[i].position.y;
            if (y > topY)
            {
                topY = y;
            }
            else if (y < bottomY)
            {
                bottomY = y;
            }
        }
     
        float uiElementHeight = topY - bottomY;

        for (int i = start; i < end; i++)
        {
            UIVertex uiVertex = vertexList[i];
            // With bottom 0 and top 100, a vertex at 25 gets 0.25, a quarter of the way toward
            // topColor.
            uiVertex.color = Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
            vertexList[i] = uiVertex;
        }
    }
}
