/*
 * Test toggle: each frame while ontest is set, it greys either the Text or the Image on this
 * object, chosen by isText; otherwise it clears both materials back to the default.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class testGrey : MonoBehaviour
{
    public bool ontest;//test
    public bool isText;
    Image image;
    Text text;

    void Awake()
    {
        image = GetComponent<Image>();
        text = GetComponent<Text>();
    }

    void Update()
    {
        if (ontest)
        {
            if (isText)
                ImageGrey.OnTextGrey(text);
            else
                ImageGrey.OnImageGrey(image);
        }
        else
        {
            if (image != null)
                image.material = null;

            if (text != null)
                text.material = null;
        }
    }
}
