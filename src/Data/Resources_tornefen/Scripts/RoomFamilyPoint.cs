/*
 * Keeps the family point bar and rank label in sync, recomputing each only when its source value
 * changes; the -1 starting values force both on the first frame. Above rank 1, progress is
 * measured within the current rank: the previous rank's dwFamilyResultMax is subtracted from both
 * the points and the current maximum. For example, a previous max of 100, a current max of 250 and
 * 160 points display "60 / 150".
 */
using UnityEngine;

public class RoomFamilyPoint : MonoBehaviour
{
	public UILabel labelSliderFamilyPoint;
	public UILabel labelFamilyRank;	
	public UISlider sliderFamilyPoint;
	
	float fOldFamilyPoint = -1.0f;
	int fOldFamilyRank = -1;
	
	// Update is called once per frame
	void Update ()
	{
		// Only a points change recomputes the bar; a rank change alone leaves it as it was.
		if (fOldFamilyPoint != Managers.FamilyData.familyPoint)
		{
			fOldFamilyPoint = Managers.FamilyData.familyPoint;
			GameTableStruct.PMO_FAMILY_TABLE item = null;
			// With no table row for the current rank, the bar is left unchanged.
			if ( Managers.table.m_tbl_Family.TryGetValue( Managers.FamilyData.FamilyRank, out item))
			{
				GameTableStruct.PMO_FAMILY_TABLE preItem = null;
				if (Managers.FamilyData.FamilyRank > 1 && 
				    Managers.table.m_tbl_Family.TryGetValue( Managers.FamilyData.FamilyRank - 1, out preItem))
				{
					labelSliderFamilyPoint.text = string.Format("{0} / {1}",
					                                            (uint)Managers.FamilyData.familyPoint - preItem.dwFamilyResultMax,
					                                            item.dwFamilyResultMax - preItem.dwFamilyResultMax);
					
					sliderFamilyPoint.value = (Managers.FamilyData.familyPoint - preItem.dwFamilyResultMax) / (item.dwFamilyResultMax - preItem.dwFamilyResultMax);
				}
				else {
					labelSliderFamilyPoint.text = string.Format("{0} / {1}", (uint)Managers.FamilyData.familyPoint, item.dwFamilyResultMax);
					sliderFamilyPoint.value = Managers.FamilyData.familyPoint / (float)item.dwFamilyResultMax;
				}
			}
		}
		
		if (fOldFamilyRank != Managers.FamilyData.FamilyRank)
		{
			fOldFamilyRank = Managers.FamilyData.FamilyRank;
			// The label string id is offset by rank, so rank 2 reads entry 4109.
			labelFamilyRank.text = StringDefine.Get( 4107 + Managers.FamilyData.FamilyRank );
		}
	}
}
