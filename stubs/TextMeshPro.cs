// Stand-in for TextMeshPro's text components: they hold their text. Not TextMeshPro.
namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }
}
