/*
 * At start, tints the material of an attached GUIText and of an attached renderer with textColor.
 */
using UnityEngine;

public class TextColor : MonoBehaviour 
{
    
    public Color textColor = Color.black;
 
    void Start() 
    {
        if (guiText)
        {
            guiText.material.color = textColor;
        }
        if (renderer)
        {
            renderer.material.color = textColor;
        }
    }
}
