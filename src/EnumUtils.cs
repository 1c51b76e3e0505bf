/// <summary>
/// Maps a TexturePackPath value to its folder path under TexturesOnLoad; a value without a case
/// returns an empty string.
/// </summary>
public class EnumUtils
{
	public static string GetTexturePackPath(TexturePackPath value)
	{
		string result = string.Empty;
		switch (value)
		{
		case TexturePackPath.HairCutMainPack:
			result = "TexturesOnLoad/HairCutMainPack";
			break;
		case TexturePackPath.peopleHairStyle:
			result = "TexturesOnLoad/peopleHairStyle";
			break;
		case TexturePackPath.MultipleMode:
			result = "TexturesOnLoad/MultipleMode";
			break;
		}
		return result;
	}
}
