// Stand-in for the NGUI UI library: UILabel, a text widget.
public class UILabel : UIWidget
{
	public UIFont font;
	public int lineWidth;

	string mText = string.Empty;

	public string text
	{
		get { return mText; }
		set { mText = value ?? string.Empty; }
	}
}
