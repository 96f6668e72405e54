using UnityEngine;

public class NGScheduleTooltipFamily : MonoBehaviour {

	// 알파값
	const float ACTIVE_ALPHA = 1.0f;
	const float DEACTIVE_ALPHA = 0.5f;
	// 해당 등급 선택 표시
	public GameObject goSelect;
	// 영주 등급 이름
	public UILabel uiLabel;

	/// <summary>
	/// goSelect must be assigned. The label drops to half alpha when inactive.
	/// </summary>
	public void SetFamilyRank(bool bActive)
	{
		// 선택 표시
		goSelect.SetActive(bActive);
	
		// 이름 알파
		if (uiLabel != null)
			uiLabel.alpha = bActive ? ACTIVE_ALPHA : DEACTIVE_ALPHA;
	}
}
