// Stand-in for EasyFontTextMesh (a text mesh component): it holds its values; nothing is drawn.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
    public string Text = "";
    public Color FontColorTop = Color.white;
    public Color OutlineColor = Color.black;
    public float Size = 1f;
}
