/*
 * Copies a UIPanel draw call's render queue onto the materials of renderers under a child whose
 * name contains "RenderQData", so that they draw at that panel's queue position. Only panels whose
 * names contain "Panel_RenderQ" are searched, including inactive ones.
 */
using UnityEngine;

public class NGRenderQ : MonoBehaviour
{
	private bool bRenderQSet;

	private void Awake()
	{
		bRenderQSet = false;
	}

	private void LateUpdate()
	{
		if (bRenderQSet)
		{
			return;
		}
		UIPanel[] componentsInChildren = base.gameObject.GetComponentsInChildren<UIPanel>(true);
		UIPanel[] array = componentsInChildren;
		foreach (UIPanel uIPanel in array)
		{
			if (!uIPanel.name.Contains("Panel_RenderQ"))
			{
				continue;
			}
			for (int j = 0; j < uIPanel.drawCalls.size; j++)
			{
				Transform[] componentsInChildren2 = uIPanel.GetComponentsInChildren<Transform>();
				Transform[] array2 = componentsInChildren2;
				foreach (Transform transform in array2)
				{
					if (!transform.name.Contains("RenderQData"))
					{
						continue;
					}
					Renderer[] componentsInChildren3 = transform.GetComponentsInChildren<Renderer>();
					foreach (Renderer renderer in componentsInChildren3)
					{
						renderer.material.renderQueue = uIPanel.drawCalls.buffer[j].renderQueue;
					}
					// The first match returns, so only draw call 0 is applied. If no draw calls
					// exist yet, the search repeats next frame.
					bRenderQSet = true;
					return;
				}
			}
		}
	}
}
