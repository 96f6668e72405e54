/*
 * Draws the server list as a column of toggle buttons and publishes the chosen server index to
 * Managers.nServerSelect. ServerSel entries draw themselves and update the shared selection
 * through a ref parameter. ServerSelect.LoginGameserver later reads that index as the packet's
 * sub-index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIServer : UIWindow
{
    /// <summary>
    /// Selected server index, starting at 0; SubDraw copies it to Managers.nServerSelect on every
    /// draw.
    /// </summary>
    private int nServerSelect = 0;

	public class ServerSel{
		public int serverIdx;
		public String serverName;
		public bool bSelect;

		public ServerSel(int serverIdx, bool bSelect, String serverName) {
			this.serverName = serverName;
			this.serverIdx = serverIdx;
			this.bSelect = bSelect;
		}
		/// <summary>
		/// GUI.Toggle returns true while the button is on, so the selected entry keeps itself
		/// selected every frame, and a click on another entry moves the selection to it.
		/// </summary>
		public void Draw ( Rect rc, ref int nServerSelect ){
			if ( GUI.Toggle(rc, nServerSelect==serverIdx, serverName, GUI.skin.button) ){
				bSelect = true;
				nServerSelect = serverIdx;
			}
			// An entry drawn before the one that took the selection in this pass clears its
			// bSelect on the next draw.
			if(nServerSelect != serverIdx){
				bSelect = false;
			}
		}
	}

	/// <summary>
	/// Anchored to the right in a 220 by 290 rect and hidden until the owner sets active.
	/// </summary>
	public UIServer (int id) {
        active = false;
        fade = Fade.None;
        this.id = id;
        oriRc = new Rect(1060f, 0f, 220f, 290f);
        anchor = WindowAnchor.Right;
        Rerect();
    }

    public override void Rerect()
    {
        base.Rerect();
    }

	public List<ServerSel> serverSel = new List<ServerSel>();

    public override void SubDraw(int id)
    {
		GUI.skin.font = UICommon.fontBig;

		// Rows are 50 high with no gap, so entries 0, 1 and 2 start at y 20, 70 and 120.
		Rect rc = new Rect(20, 20, 180, 50);
		
		foreach ( ServerSel iter in serverSel )
		{
			// The entry that was selected before this draw is tinted gray, and the GUI color is
			// restored afterwards so later rows keep the normal color.
			if(iter.bSelect)
			{
				Color defaultColor = GUI.color;
				GUI.color = Color.gray;
				iter.Draw ( rc, ref nServerSelect );
				GUI.color = defaultColor;
			}
			else
			{
				iter.Draw ( rc, ref nServerSelect );
			}
			rc.y += rc.height;
		}

        // With an empty list nothing is drawn and the published index stays 0.
        Managers.nServerSelect = nServerSelect;
    }
}
