/*
 * UI mesh effect that colours each vertex by its height. The lowest vertex gets bottomColor, the
 * highest gets topColor, and those in between get a linear mix.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    [SerializeField] private Color32 topColor = Color.white;
    [SerializeField] private Color32 bottomColor = Color.black;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }

        // The vertex stream is a list of triangles, so the mesh is cleared and rebuilt from the
        // recoloured stream.
        var vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);

        ModifyVertices(vertexList);

        vh.Clear();
        vh.AddUIVertexTriangleStream(vertexList);
    }

    public void ModifyVertices(List<UIVertex> vertexList)
    {
        int count = vertexList.Count;
        if (count == 0)
        {
            return;
        }

        // Both bounds start at the first vertex, so one pass finds the lowest and highest y.
        float bottomY = vertexList[0].position.y;
        float topY = vertexList[0].position.y;

        for (int i = 1; i < count; i++)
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

        // Example: with bottom 0 and top 100, a vertex at 25 gets the colour a quarter of the way
        // from bottomColor to topColor.
        float uiElementHeight = topY - bottomY;

        for (int i = 0; i < count; i++)
        {
            UIVertex uiVertex = vertexList[i];
            // If every vertex has the same height, the height is 0 and the vertex takes bottomColor.
            uiVertex.color = Color32.Lerp(bottomColor, topColor, uiElementHeight > 0 ? (uiVertex.position.y - bottomY) / uiElementHeight : 0f);
            vertexList[i] = uiVertex;
        }
    }
}
