/*
 * UI mesh effect giving a Text a blurred drop shadow: glyph vertices are copied nine times, once
 * at the effect distance and once at each of eight neighbours spaced by blurSpread, each at a
 * quarter of the effect colour's alpha, and the unshadowed text is appended last so it draws on
 * top.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 柔和文本阴影
/// </summary>
[AddComponentMenu("UI/ToJ Effects/Soft Shadow", 3)]
[RequireComponent(typeof(Text))]
public class SoftShadow : Shadow
{
    /// <summary>
    /// Step between neighbouring shadow copies; 1 places them one unit apart on each axis.
    /// </summary>
    [SerializeField]
    private float m_BlurSpread = 1;
    [SerializeField]
    private bool m_OnlyInitialCharactersDropShadow = true;



    protected SoftShadow()
    { }

    /// <summary>
    /// The blur factor.
    /// </summary>
    public float blurSpread
    {
        get { return m_BlurSpread; }
        set
        {
            m_BlurSpread = value;
            if (graphic != null)
                graphic.SetVerticesDirty();
        }
    }

    public bool onlyInitialCharactersDropShadow
    {
        get { return m_OnlyInitialCharactersDropShadow; }
        set
        {
            m_OnlyInitialCharactersDropShadow = value;
            if (graphic != null)
                graphic.SetVerticesDirty();
        }
    }

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
            return;

        var verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);

        // After all passes the last start vertices are the text as drawn; everything before them
        // is shadow.
        int start = verts.Count;

        Text mText = GetComponent<Text>();
        List<UIVertex> vertModify = new List<UIVertex>();

        if (onlyInitialCharactersDropShadow)
        {
            // Copies only the last six vertices per visible character, the text's own quads;
            // earlier vertices stay unshadowed, and GetRange throws if the stream holds fewer.
            vertModify = verts.GetRange(start - mText.cachedTextGenerator.characterCountVisible * 6, mText.cachedTextGenerator.characterCountVisible * 6);
        }
        else
        {
            vertModify = verts;
        }

        Color effectColor = this.effectColor;
        // Nine overlapping copies each take a quarter of the alpha, so overlaps darken toward the
        // centre.
        effectColor.a /= 4;

        int neighbourStart = 0;
        int neighbourEnd = vertModify.Count;
        // ApplyShadowZeroAlloc appends a copy of each vertex in the range and moves and recolours
        // the originals, so each later pass moves the copies the previous pass appended.
        ApplyShadowZeroAlloc(vertModify, effectColor, neighbourStart, vertModify.Count, effectDistance.x, effectDistance.y);
        for (int i = -1; i <= 1; i++)
        {
            for (int j = -1; j <= 1; j++)
            {
                if (i == 0 && j == 0)
                    continue;

                neighbourStart = neighbourEnd;
                neighbourEnd = vertModify.Count;
                // With blurSpread 1 and effectDistance (1,-1), offsets span x 0 to 2 and y -2 to
                // 0; 12 vertices grow to 120.
                ApplyShadowZeroAlloc(vertModify, effectColor, neighbourStart, vertModify.Count, effectDistance.x + i * blurSpread, effectDistance.y + j * blurSpread);
            }
        }


        if (onlyInitialCharactersDropShadow)
        {
            // Drops the trailing unshadowed copy and appends the whole original stream: with 2
            // visible characters and 12 vertices, 120 become 108, then 120 again.
            vertModify.RemoveRange(vertModify.Count - mText.cachedTextGenerator.characterCountVisible * 6, mText.cachedTextGenerator.characterCountVisible * 6);
            vertModify.AddRange(verts);
        }
        if (mText.material.shader == Shader.Find("Text Effects/Fancy Text"))
        {
            // Count minus start covers exactly the shadow copies, so only they lose uv1 under the
            // Fancy Text shader.
            for (int i = 0; i < vertModify.Count - start; i++)
            {
                UIVertex uiV = vertModify[i];
                uiV.uv1 = new Vector2(0, 0);
                vertModify[i] = uiV;
            }
        }


        vh.Clear();
        vh.AddUIVertexTriangleStream(vertModify);
    }
}
