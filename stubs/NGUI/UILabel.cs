// Stand-in for NGUI's UILabel: keeps the text a label would draw, and whether it draws it with a gradient.
public class UILabel : UIWidget
{
	public string text = "";
	public bool applyGradient;
}
