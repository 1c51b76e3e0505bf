using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the loaded sprite atlases and hands out their sprites by name.
/// </summary>
public class PPTextureManage
{
    private static PPTextureManage _instance;
    private Dictionary<string, Dictionary<string, Sprite>> _atlases = new Dictionary<string, Dictionary<string, Sprite>>();

    public static PPTextureManage getInstance()
    {
        if (_instance == null)
        {
            _instance = new PPTextureManage();
        }
        return _instance;
    }

    public void LoadAtlasSprite(string atlasPath)
    {
        Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        foreach (Sprite sprite in Resources.LoadAll<Sprite>(atlasPath))
        {
            sprites[sprite.name] = sprite;
        }
        _atlases[atlasPath] = sprites;
    }

    /// <summary>
    /// A name the kept atlas lacks (or an atlas never loaded) is loaded from atlasPath/name.
    /// </summary>
    public Sprite LoadAtlasSprite(string atlasPath, string name)
    {
        Dictionary<string, Sprite> sprites;
        Sprite sprite;
        if (_atlases.TryGetValue(atlasPath, out sprites) && sprites.TryGetValue(name, out sprite))
        {
            return sprite;
        }
        return Resources.Load<Sprite>(atlasPath + "/" + name);
    }
}
