/*
 * UI mesh effect that outlines a graphic by drawing four copies of its vertex stream at the
 * diagonal offsets (±x, ±y) of effectDistance in full effect colour, ahead of the original
 * vertices.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 描边 
/// </summary>
[AddComponentMenu("UI/ToJ Effects/ToJ Outline", 15)]
public class ToJOutline : Shadow
{
    protected ToJOutline()
    { }

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
            return;

        var verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);

        int start = verts.Count;
        // Four passes each add one copy, so the list ends at five times its length (6 vertices
        // become 30); reserving that up front avoids regrowth.
        int neededCpacity = verts.Count * 5;
        if (verts.Capacity < neededCpacity)
            verts.Capacity = neededCpacity;

        int neighbourStart = 0;
        int neighbourEnd = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, neighbourStart, verts.Count, effectDistance.x, effectDistance.y);

        // Each pass moves the copies the previous one appended, leaving a fresh unmoved copy at
        // the end.
        neighbourStart = neighbourEnd;
        neighbourEnd = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, neighbourStart, verts.Count, effectDistance.x, -effectDistance.y);

        neighbourStart = neighbourEnd;
        neighbourEnd = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, neighbourStart, verts.Count, -effectDistance.x, effectDistance.y);

        neighbourStart = neighbourEnd;
        neighbourEnd = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, neighbourStart, verts.Count, -effectDistance.x, -effectDistance.y);
        Text mText = GetComponent<Text>();
        // Text is optional here, so without it the shader check is skipped; only the first four
        // times start vertices, the outline copies, lose uv1.
        if (mText != null && mText.material.shader == Shader.Find("Text Effects/Fancy Text"))
        {
            for (int i = 0; i < verts.Count - start; i++)
            {
                UIVertex uiV = verts[i];
                uiV.uv1 = new Vector2(0, 0);
                verts[i] = uiV;
            }
        }
        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
    }
}
