// Stand-in for NGUI's UISprite: keeps the atlas sprite name and the fill a sprite would draw.
public class UISprite : UIWidget
{
	public string spriteName;
	float mFillAmount = 1f;

	/// <summary>Drawn part of the sprite, 0 to 1; a property so tweens can move it by name.</summary>
	public virtual float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = value; }
	}

	/// <summary>Sizes the widget to its sprite's pixels; there is no atlas here, so no size is kept.</summary>
	public void MakePixelPerfect() { }
}
