// Stand-in for UnityEngine.UI, written from the project's calls. The components fire their events
// as a user's action would (see the Act methods, which the host calls for taps and typing).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 50;
        public int resizeTextMaxSize = 50;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
    }

    /// <summary>
    /// Press fires onClick whether or not the button is active, unlike Unity, which ignores clicks
    /// on an inactive or non-interactable button.
    /// </summary>
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A tap.</summary>
        public void Press() { onClick.Invoke(); }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_isOn = true;

        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (m_isOn == value) return;
                m_isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public ContentType contentType;
        public TouchScreenKeyboardType keyboardType;
        public bool shouldHideMobileInput;
        string m_text = string.Empty;

        /// <summary>Setting the text shows it in the child "Text" and fires onValueChanged when it changes.</summary>
        public string text
        {
            get { return m_text; }
            set
            {
                value = value ?? string.Empty;
                if (m_text == value) return;
                m_text = value;
                foreach (Transform child in transform.children)
                    if (child.gameObject.name == "Text") child.GetComponent<Text>().text = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>A user's typing: the text is set, then the edit ends.</summary>
        public void Type(string value)
        {
            text = value;
            onEndEdit.Invoke(text);
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        int m_value;

        /// <summary>The caption is the child "Label".</summary>
        public Text captionText { get { return transform.Find("Label").GetComponent<Text>(); } }

        public int value
        {
            get { return m_value; }
            set
            {
                value = options.Count == 0 ? 0 : System.Math.Max(0, System.Math.Min(value, options.Count - 1));
                if (m_value == value) return;
                m_value = value;
                RefreshShownValue();
                onValueChanged.Invoke(value);
            }
        }

        public void RefreshShownValue()
        {
            if (options.Count > 0) captionText.text = options[m_value].text;
        }

        public void AddOptions(List<string> optionTexts)
        {
            foreach (string s in optionTexts) options.Add(new OptionData(s));
            RefreshShownValue();
        }
    }

    /// <summary>
    /// content always gives a child named Content, made up if missing, whereas Unity gives whatever
    /// RectTransform the field was set to, or null.
    /// </summary>
    public class ScrollRect : Behaviour
    {
        /// <summary>The child "Content".</summary>
        public RectTransform content { get { return (RectTransform)transform.Find("Content"); } }
    }

    public class VerticalLayoutGroup : Behaviour
    {
        public float spacing;
    }
}
