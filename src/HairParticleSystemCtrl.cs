/*
 * Drives the hair-cut particles: one system on this object and one on its child "hair".
 * SetUpParticle sets the child's start color to a random range, and PlayEffect starts both
 * systems.
 */
using UnityEngine;

public class HairParticleSystemCtrl : MonoBehaviour
{
    private ParticleSystem effet01;
    private ParticleSystem effet02;

    public Color c11;

    private float minColorValueBoost;

    private float h;
    private float s;
    private float v;

    void Awake()
    {
        effet01 = GetComponent<ParticleSystem>();
        effet02 = transform.Find("hair").GetComponent<ParticleSystem>();

        // This is added to the HSV value for the lower color bound; a hair color with V 0.5 gives
        // a lower bound with V about 0.735.
        minColorValueBoost = 60.0f / 255.0f;
    }

    /// <summary>
    /// 开启染色模型
    /// </summary>
    public void SetUpParticle(Color MainColor)
    {
        if (MainColor.Equals(Color.white))
        {
            // A white tint, as left by ChangeHairStyle, is replaced by the inspector color c11.
            MainColor = c11;
        }
        var main = effet02.main;
        ParticleSystem.MinMaxGradient gradient = main.startColor;

        gradient.colorMax = MainColor;

        Color.RGBToHSV(MainColor, out h, out s, out v);
        v += minColorValueBoost;
        gradient.colorMin = Color.HSVToRGB(h, s, v);
        main.startColor = gradient;
    }

    public void PlayEffect()
    {
        effet01.Play();

        effet02.Play();
    }

    public void StopEffect()
    {
        effet01.Stop();
        effet02.Stop();
    }
}
