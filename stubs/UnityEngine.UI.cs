// Stand-in for Unity's UI: the two components the scripts use.
namespace UnityEngine.UI;

public class Text : Component
{
    public string text;
}

public class Button : Component
{
}
