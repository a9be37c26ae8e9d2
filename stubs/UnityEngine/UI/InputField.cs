// Stand-in for Unity UI's InputField and Dropdown: text and choice as state; no keyboard or popup list.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";

        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;

            public OptionData(string text) { this.text = text; }
        }

        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;

        public List<OptionData> options { get => m_Options; set { m_Options = value; } }

        /// <summary>Clamped to the options; ignored while there are none, as in Unity.</summary>
        public int value { get => m_Value; set => Set(value); }

        void Set(int input)
        {
            if (input == m_Value || m_Options.Count == 0)
                return;
            m_Value = Mathf.Clamp(input, 0, m_Options.Count - 1);
        }
    }
}
