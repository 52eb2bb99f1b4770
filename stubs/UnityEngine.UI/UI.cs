// Stand-in for Unity's UI: a text-only screen. Each change of a Text's text prints "name: text".
namespace UnityEngine.UI
{
    public class Text : Component
    {
        string value;

        public string text
        {
            get => value;
            set
            {
                if (this.value != value)
                    Engine.Print(name + ": " + value);
                this.value = value;
            }
        }
    }

    public class Image : Component
    {
        public Color color;
        public float fillAmount = 1;
    }

    public class Slider : Component
    {
        public float value;
    }
}
