// Stand-in for NGUI's UISpriteData: one sprite's name, rectangle in the atlas, border and padding.
[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x, y, width, height;
	public int borderLeft, borderRight, borderTop, borderBottom;
	public int paddingLeft, paddingRight, paddingTop, paddingBottom;
}
