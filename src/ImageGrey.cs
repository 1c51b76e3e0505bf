/*
 * Greys out UI images, text, sprites and renderers by swapping in materials built from grey
 * shaders. Each shader is looked up by name on first use and cached. Each material is created once
 * and then shared by every object greyed with it, so changing one affects all of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;



public class ImageGrey
{
    private static Material _mat;
    private static Material _texMat;

    private static Shader ShaderGrey;
    private static Shader TextGrey;


    private static Shader _TextOutlineShader;
    private static Material _mtextOutlineMat;

    public static Shader TextOutlineShader
    {
        get
        {
            if (_TextOutlineShader == null)
            {
                _TextOutlineShader = Shader.Find("mTextPro/mTextOutline");
            }

            return _TextOutlineShader;
        }
    }

    public static Material MtextOutlineMat
    {
        get
        {
            // Created once on first access; mTextOutline assigns it to restore its normal outline
            // look after greying.
            if (_mtextOutlineMat == null) _mtextOutlineMat = new Material(TextOutlineShader);
            return _mtextOutlineMat;
        }
    }


    /// <summary>
    /// Built from ShaderGrey, so the shader must already be found; the On*Grey methods do that
    /// lookup before calling here.
    /// </summary>
    public static Material GetMaterial()
    {
        if (_mat != null) return _mat;

        _mat = new Material(ShaderGrey);
        return _mat;
    }

    public static Material GetTextMaterial()
    {
        if (_texMat != null) return _texMat;

        _texMat = new Material(TextGrey);
        return _texMat;
    }

    public static void SetMaterial(Material mat)
    {
    }

    private static Queue<Material> materialQueue = new Queue<Material>();

    public static void OnImageGrey(Image image)
    {
        if (ShaderGrey == null)
            ShaderGrey = Shader.Find("Sprites/ImageGrey");

        // Because the material is shared, undoing the grey means assigning another material, for
        // example null to fall back to the default.
        image.material = GetMaterial();
    }

    public static void OnTextGrey(Text text)
    {
        if (TextGrey == null)
            TextGrey = Shader.Find("Sprites/TextGrey");


        text.material = GetTextMaterial();
    }

    /// <summary>
    /// Uses the same grey text material as OnTextGrey, but applies it through the outline
    /// component.
    /// </summary>
    public static void OnTextOutlineGrey(mTextOutline mtextPro)
    {
        if (TextGrey == null)
            TextGrey = Shader.Find("Sprites/TextGrey");
        mtextPro.SetTextMat(GetTextMaterial());
    }


    public static void OnSpriteGrey(SpriteRenderer spriteRenderer)
    {
        if (ShaderGrey == null)
            ShaderGrey = Shader.Find("Sprites/ImageGrey");

        spriteRenderer.material = GetMaterial();
    }

    public static void OnRendererGrey(Renderer renderer)
    {
        if (ShaderGrey == null)
            ShaderGrey = Shader.Find("Sprites/ImageGrey");


        renderer.material = GetMaterial();
    }
}
