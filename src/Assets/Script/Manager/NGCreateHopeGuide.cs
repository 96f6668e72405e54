/*
 * Shows a popup that explains how to reach a target, in one of two modes. In guide mode, a
 * HelpGuide table row is turned into ability and condition entries placed alternately into two
 * grids. In no-guide mode, only a fixed message and a title are shown. Show is the single point
 * that toggles the panel and registers it and its ESC handler with UIManager. OK hides the panel
 * and hands control to UIManager's ngHope.
 */
using UnityEngine;
public class NGCreateHopeGuide : MonoBehaviour {
    public GameObject                   conditionItem;
    public GameObject                   AbilityItem;

	public GameObject[]					grid = new GameObject[2];

    public GameObject                   objCancel;
    public GameObject                   objOk;
    public GameObject                   Close;
	public UILabel						labelTitle;
	public GameObject					goGuide;
	public GameObject					goNoGuide;

    /// <summary>
    /// Chooses which grid gets the next entry; it flips after each added entry and is reset to true
    /// at the start of each table fill.
    /// </summary>
    private bool bLeft = true;
    /// <summary>
    /// HelpGuide table key read by SetData; set to 0 in no-guide mode.
    /// </summary>
    private int  targetEndingid;

    private void Awake(){
        UIEventListener.Get( objCancel).onClick     = OnClickCancel;
        UIEventListener.Get( objOk).onClick         = OnClickOk;
        UIEventListener.Get( Close).onClick         = OnClickClose;
		// Only the no-guide object's label gets fixed text here; the title is set on each open.
		UILabel label = goNoGuide.GetComponent<UILabel> ();

		if (label != null) {
			label.text = StringDefine.Get(413);
		}
    }

	public void EscClose(){
		Show ( false);
	}

    public void Show(bool bShow){
		gameObject.SetActive( bShow);
		// Cancel, Close, OK and ESC all hide through Show(false), so the UIManager registration is
		// undone on every exit path.
		UIManager.Inst.ShowUI ( UIManager.NGType.CreateHopeGuide, bShow);
		UIManager.Inst.SetEscClose(UIManager.NGType.CreateHopeGuide, bShow, EscClose);
    }

    void OnClickCancel(GameObject obj){
        Show( false);
    }
    void OnClickOk(GameObject obj){
        Managers.Audio.PushButtonSnd ();
        Show( false);
        UIManager.Inst.ngHope.PetAcquireEvent();
    }

    public void OpenHopeGuide(int nIndex){
        // Must be set before SetData, which looks the row up by this key.
        targetEndingid  = nIndex;
		goGuide.SetActive (true);
		goNoGuide.SetActive (false);
		SetData();

        Show( true);
    }

	public void OpenHopeNoGuide(string szName){
		targetEndingid  = 0;
		goGuide.SetActive (false);
		goNoGuide.SetActive (true);
		labelTitle.text = string.Format(StringDefine.Get(163), szName);
		Show( true);
	}

    void SetData(){
		// Looping by index over childCount works because Unity's Destroy is deferred to the end of
		// the frame, so childCount does not shrink during the loop.
		for(int i=0;i<grid[0].transform.childCount;i++)
			Destroy(grid[0].transform.GetChild(i).gameObject);
		for(int i=0;i<grid[1].transform.childCount;i++)
			Destroy(grid[1].transform.GetChild(i).gameObject);

        GameTableStruct.HELPGUIDE_TABLE item;
        // If the key is missing, both grids stay empty and labelTitle keeps its previous text.
        if(Managers.table.m_tbl_HelpGuide.TryGetValue( targetEndingid, out item)){
			// Resetting here makes the first visible entry always land in the left grid.
			bLeft = true;
            

			AddAbilityItem	( item.byAbilityIndex01, item.WAbilityvaluePlus01, item.WAbilityvalueUnder01);
            AddAbilityItem	( item.byAbilityIndex02, item.WAbilityvaluePlus02, item.WAbilityvalueUnder02);
            AddAbilityItem	( item.byAbilityIndex03, item.WAbilityvaluePlus03, item.WAbilityvalueUnder03);
            AddAbilityItem	( item.byAbilityIndex04, item.WAbilityvaluePlus04, item.WAbilityvalueUnder04);
            AddAbilityItem	( item.byAbilityIndex05, item.WAbilityvaluePlus05, item.WAbilityvalueUnder05);
            AddAbilityItem	( item.byAbilityIndex06, item.WAbilityvaluePlus06, item.WAbilityvalueUnder06);
            AddAbilityItem	( item.byAbilityIndex07, item.WAbilityvaluePlus07, item.WAbilityvalueUnder07);
            AddAbilityItem	( item.byAbilityIndex08, item.WAbilityvaluePlus08, item.WAbilityvalueUnder08);
            AddAbilityItem	( item.byAbilityIndex09, item.WAbilityvaluePlus09, item.WAbilityvalueUnder09);
            AddAbilityItem	( item.byAbilityIndex10, item.WAbilityvaluePlus10, item.WAbilityvalueUnder10);
            AddConditionItem( item.sConditionString01, item.byConditiontype01, 0);
            AddConditionItem( item.sConditionString02, item.byConditiontype02, 0);
            AddConditionItem( item.sConditionString03, item.byConditiontype03, 0);
            AddConditionItem( item.sConditionString04, item.byConditiontype04, 0);
            // Only the fifth condition gets dwConditionCount; the other conditions pass 0.
            AddConditionItem( item.sConditionString05, item.byConditiontype05, (int)item.dwConditionCount);

			labelTitle.text = string.Format(StringDefine.Get(163), item.szName);
		}
		// Both grids are repositioned even when no row was found.
		grid[0].GetComponent<UIGrid>().repositionNow = true;
		grid[1].GetComponent<UIGrid>().repositionNow = true;
    }

    void AddConditionItem( string szDesc, byte byType, int nCount){
        // A zero type marks an unused slot. Returning before the toggle keeps the alternation over
        // visible entries only.
        if( byType == 0)
            return;

		GameObject parent = null;
		if(bLeft)
			parent = grid[0];
		else
			parent = grid[1];
		
        GameObject obj  = NGUITools.AddChild( parent, conditionItem);
        obj.SetActive(true);
        
        obj.GetComponent<HopeGuideItem>().SetCConditionData( byType, szDesc, nCount);
		// Example: if ability slots 1 and 3 are set and slot 2 is 0, slot 1 goes left and slot 3
		// goes right.
		bLeft = !bLeft;
    }

    void AddAbilityItem( byte byIndex, ushort sValueUp, ushort sValueDown){
        // A zero index marks an unused ability slot and, like an empty condition slot, does not
        // flip bLeft.
        if( byIndex == 0)
            return;

		GameObject parent = null;
		if(bLeft)
			parent = grid[0];
		else
			parent = grid[1];
		
		GameObject obj  = NGUITools.AddChild( parent, AbilityItem);
        obj.SetActive(true);
        
        obj.GetComponent<HopeGuideItem>().SetCAbilityData( byIndex, sValueUp, sValueDown);
		bLeft = !bLeft;
	}

    void OnClickClose(GameObject obj){
        // The sound is played only when the audio manager exists; the panel hides either way.
        if( Managers.Audio != null){
            Managers.Audio.PushButtonSnd();
        }
        Show( false);
    }
}
