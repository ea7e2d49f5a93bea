// Stand-in of Unity's UI package: a text label and a name field, with the members the scripts use.
namespace UnityEngine.UI {

	public class Text : Component {
		public string text = string.Empty;
	}

	// What is typed shows in the field's text component; the placeholder shows while it is empty.
	public class InputField : Component {
		public Text placeholder;
		public Text textComponent;
		string typed = string.Empty;

		public string text {
			get => typed;
			set {
				typed = value;
				textComponent.text = value;
			}
		}
	}
}
