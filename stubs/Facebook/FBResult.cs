// Stand-in for the Facebook SDK's FBResult: the text or the picture a request answered; neither when it failed.
public class FBResult
{
	public FBResult(string text, UnityEngine.Texture2D texture = null)
	{
		Text = text;
		Texture = texture;
	}

	public string Text { get; private set; }
	public UnityEngine.Texture2D Texture { get; private set; }
}

public delegate void FacebookDelegate<T>(T result);

public enum HttpMethod { GET, POST }
