// Stand-in for the NGUI UI library: UISprite, a widget showing one sprite of an atlas.
public class UISprite : UIWidget
{
	public string spriteName;
}
