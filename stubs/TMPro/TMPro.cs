// Stand-in for TextMesh Pro (TMPro): the text components that the game's scripts write to.
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : Graphic
	{
		public string text;
	}

	public class TextMeshPro : TMP_Text { }

	public class TextMeshProUGUI : TMP_Text { }
}
