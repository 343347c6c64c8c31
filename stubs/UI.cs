// Stand-in for the Unity engine's UI: the values that the scripts set and read, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public float fillAmount = 1; }

    public class Selectable : Behaviour { public bool interactable = true; }
    public class Button : Selectable { }
    public class Toggle : Selectable { public bool isOn; }

    public class Dropdown : Selectable
    {
        public List<string> options = new List<string>();
        int selected;
        public int value { get => selected; set => selected = Mathf.RoundToInt(Mathf.Clamp(value, 0, options.Count - 1)); }
        public void ClearOptions() { options.Clear(); selected = 0; }
        public void AddOptions(List<string> more) => options.AddRange(more);
    }

    /// <summary>With more than one step, the value snaps to them.</summary>
    public class Scrollbar : Selectable
    {
        float current;
        int steps;
        public float value { get => current; set => current = Snap(Mathf.Clamp01(value)); }
        public int numberOfSteps { get => steps; set { steps = value; current = Snap(current); } }
        float Snap(float v) => steps > 1 ? Mathf.RoundToInt(v * (steps - 1)) / (float)(steps - 1) : v;
    }
}
