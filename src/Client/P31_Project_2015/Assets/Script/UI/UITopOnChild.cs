/*
 * Finds the parent scroll view and shifts it vertically by the gap between the target's
 * panel-local y and the clip region's top or bottom edge.
 */
using UnityEngine;

// 스크롤 뷰를 움직여 지정한 위치(월드)의 아이템을 패널 위쪽(아래쪽) 끝에 붙인다
public class UITopOnChild : MonoBehaviour
{
	public void TopOn(Vector3 worldTargetPosition)
	{
		MoveTo(worldTargetPosition, true);
	}

	public void BottomOn(Vector3 worldTargetPosition)
	{
		MoveTo(worldTargetPosition, false);
	}

	void MoveTo(Vector3 worldTargetPosition, bool bTop)
	{
		UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (scrollView == null)
			return;

		UIPanel panel = scrollView.panel;
		Vector3 local = panel.transform.InverseTransformPoint(worldTargetPosition);
		Vector4 clip = panel.finalClipRegion;
		// Example: clip centre y 0, height 400, target at y -300; the top edge is 200, so the view
		// moves by 500.
		float edge = bTop ? clip.y + clip.w * 0.5f : clip.y - clip.w * 0.5f;

		scrollView.MoveRelative(new Vector3(0f, edge - local.y, 0f));
	}
}
