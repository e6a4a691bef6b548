// Stand-in for TMPro (TextMeshProUGUI, TMP_InputField): only what the game calls. Text is stored and read
// back; setting an input field's text raises onValueChanged when it changes.
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
    }

    public class TMP_InputField : Selectable
    {
        private string typed = "";

        public UnityEvent<string> onValueChanged = new UnityEvent<string>();

        /// <summary>What the player typed; a change raises onValueChanged with the new text.</summary>
        public string text
        {
            get { return typed; }
            set
            {
                string newText = value ?? "";
                if (newText == typed) return;
                // Unlike TMP's input field, no character limit or content validation applies here.
                typed = newText;
                onValueChanged.Invoke(newText);
            }
        }
    }
}
