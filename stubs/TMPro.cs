// Stand-in for TextMesh Pro's TMPro package: only the members that src/ and the host in example/
// call. As with the real controls, setting a text or value other than the one held calls what is
// bound to onValueChanged.
using System;
using System.Collections.Generic;

namespace TMPro
{
    public class TMP_Text
    {
        public string text;
    }

    /// <summary>
    /// What the input field and the dropdown share: a held value that tells its change.
    /// </summary>
    public class TMP_Control<T>
    {
        protected T held;
        public event Action<T> onValueChanged;

        protected void Set(T value)
        {
            if(EqualityComparer<T>.Default.Equals(value, held))
            {
                return;
            }
            held = value;
            onValueChanged?.Invoke(value);
        }
    }

    public class TMP_InputField : TMP_Control<string>
    {
        public TMP_InputField()
        {
            held = "";
        }

        public string text { get { return held; } set { Set(value); } }
    }

    public class TMP_Dropdown : TMP_Control<int>
    {
        public int value { get { return held; } set { Set(value); } }
    }
}
