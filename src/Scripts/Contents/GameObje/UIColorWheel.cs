/*
 * Pushes a color into the hue ring and moves the square picker's thumb to its local origin.
 */
using UnityEngine;

public class UIColorWheel : MonoBehaviour
{
	public UISelectColor selColor;
	public UIDetailColor detailColor;

	public UIColorWheel()
	{
	}

    public void SetColor(Color c)
    {
        detailColor.SetColor(c);
        selColor.goThumb.transform.localPosition = new Vector3(0, 0, -1);
    }
}
