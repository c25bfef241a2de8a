// Stand-in for Unity's UI: the parts that the game's scripts use.
namespace UnityEngine.UI;

public class Text : Behaviour
{
    // variables
    public string text;
}

public class Image : Behaviour
{
    // variables
    public float fillAmount = 1f;
    public Color color = Color.white;
}
