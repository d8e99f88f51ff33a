// Stands in for Unity's UI text: it holds its text.
namespace UnityEngine.UI;

public class Text : Component {
    public string text = "";
}
