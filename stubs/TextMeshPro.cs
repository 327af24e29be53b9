// Plain stand-in for the TextMesh Pro package (TMPro), written for this game: a text is a record.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
