/// <summary>
/// A line of text.
/// </summary>
public class MLabel : MUIComponent {

	public string text = "";
}
