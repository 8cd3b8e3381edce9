// Stand-in for the Facebook SDK's FBResult: the text or picture a request answered, or its error.
public class FBResult
{
	public FBResult(string text, string error, UnityEngine.Texture2D texture = null)
	{
		Text = text;
		Error = error;
		Texture = texture;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }
	public UnityEngine.Texture2D Texture { get; private set; }
}

public delegate void FacebookDelegate<T>(T result);

public enum HttpMethod { GET, POST }
