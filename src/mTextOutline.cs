/*
 * Wraps the required Text so its material can be switched between a given one, such as the grey
 * text material, and the shared outline material.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Text))]
public class mTextOutline : UIBehaviour
{
    Text _mtex;

    protected override void Awake()
    {
        base.Awake();
        _mtex = GetComponent<Text>();
    }

    public void SetTextMat(Material _mat)
    {
        _mtex.material = _mat;
    }

    public void ResetTextOutlineMAt()
    {
        _mtex.material = ImageGrey.MtextOutlineMat;
    }
}
