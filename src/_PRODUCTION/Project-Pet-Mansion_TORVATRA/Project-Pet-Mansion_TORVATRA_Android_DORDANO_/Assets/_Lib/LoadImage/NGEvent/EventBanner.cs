using UnityEngine;
using System.Collections;

// 이벤트 배너 하나: 팝업 정보(XmlClass.Popup)와 그 IMAGE 주소에서 받은 이미지.
public class EventBanner
{
	public XmlClass.Popup popup;
	public Texture2D Image;

	private bool bLoading = false;

	public EventBanner(XmlClass.Popup popup)
	{
		this.popup = popup;
	}

	public IEnumerator LoadImage(UITexture texTarget)
	{
		// The download is skipped when the image is already loaded, a load is running, or the
		// address is empty, but an existing image is still applied below.
		if (Image == null && !bLoading && !string.IsNullOrEmpty(popup.Image))
		{
			bLoading = true;
			WWW www = new WWW(popup.Image);
			yield return www;

			if (www.error == null)
				Image = www.texture;
			www.Dispose();
			bLoading = false;
		}

		if (texTarget != null && Image != null)
			texTarget.mainTexture = Image;
	}

	public void DestroyImage()
	{
		if (Image != null)
			Object.Destroy(Image);
		Image = null;
	}
}
