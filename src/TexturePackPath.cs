/*
 * Three texture pack names, HairCutMainPack (zero) to MultipleMode (two).
 */
using UnityEngine;
public enum TexturePackPath
{
    HairCutMainPack,
    peopleHairStyle,
    MultipleMode,
}
