// Stand-in of the TextMeshPro package: a 3D text with its colour.
using UnityEngine;

namespace TMPro {

	public class TextMeshPro : Component {
		public string text = string.Empty;
		public Color color = new Color(1, 1, 1);
	}
}
