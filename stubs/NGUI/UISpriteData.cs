// Stand-in for NGUI's UISpriteData: a sprite's name and its rectangle in the atlas, in pixels
// counted from the atlas's top-left corner.
[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x;
	public int y;
	public int width;
	public int height;

	public void SetRect(int x, int y, int width, int height)
	{
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}
}
