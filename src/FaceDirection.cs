/// <summary>
/// Which way a character faces.
/// </summary>
public enum FaceDirection
{
	FACE_RIGHT,
	FACE_LEFT,
}
