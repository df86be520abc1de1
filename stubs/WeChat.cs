// Stand-in for the WeChat SDK, which can't be had here: it prints what is shared and accepts it.
public static class WeChat
{
	public static bool Share (UnityEngine.Texture image, string text)
	{
		System.Console.WriteLine ("WeChat share: {0}x{1} picture, \"{2}\"", image.width, image.height, text);
		return true;
	}
}
