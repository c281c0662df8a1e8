// Stand-in for TextMesh Pro (TMPro): plain text holders, nothing is drawn, see README.md.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [field: SerializeField] public virtual string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] private int _value;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public int value
        {
            get => _value;
            // Nothing is drawn here, so unlike TextMesh Pro no caption is refreshed; only the
            // clamp and the onValueChanged call on a real change remain.
            set
            {
                int clamped = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
                if (clamped == _value)
                {
                    return;
                }
                _value = clamped;
                onValueChanged.Invoke(_value);
            }
        }

        public void AddOptions(List<string> optionTexts)
        {
            foreach (string text in optionTexts)
            {
                options.Add(new OptionData(text));
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            _value = 0;
        }
    }
}
