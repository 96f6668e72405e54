/*
 * Captures Unity log messages into an in-memory list once Set enables the log callback, and passes
 * each one on to the optional static funcConsole hook. Draw renders that list with IMGUI as a
 * scrolling column of rows coloured by log type, drawing only the rows in view. A click on a row
 * selects it, and the row's full message and stack trace then appear in a 200-pixel detail pane
 * under the list. Draw reads GUI.skin and Event.current, so it belongs inside an OnGUI call.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIConsole {
	//-----------------------------------------------------------------------------
	// 내부 타입
	//-----------------------------------------------------------------------------
	private struct ConsoleMessage {
		public readonly string message;
		public readonly string stackTrace;
		public readonly LogType type;
		
		public ConsoleMessage(string message, string stackTrace, LogType type) {
			this.message 		= message;
			this.stackTrace 	= stackTrace;
			this.type			= type;
		}
	}

	//-----------------------------------------------------------------------------
	// 내부 변수
	//-----------------------------------------------------------------------------
	private bool						bUse		= false;
	private int							max			= 0;
	private List<ConsoleMessage> 		entries 	= new List<ConsoleMessage>();
	private GUIStyle					styleTextArea;
	private GUIStyle					styleLabel;
	
	private int							nSelect		= -1;
	private Vector2						pos2;
	
	
	//-----------------------------------------------------------------------------
	// 대리자 정의
	//-----------------------------------------------------------------------------
	public delegate	void				FuncConsole(string message, string stackTrace,LogType type);
	

	//-----------------------------------------------------------------------------
	// 주요 인터페이스
	//-----------------------------------------------------------------------------
	public static FuncConsole funcConsole = null;

	public void Set(bool bUse, int max) {
		this.bUse 	= bUse;
		this.max 	= max;

		if (bUse) {
			// Unity keeps a single log callback here, so registering HandleLog replaces any
			// handler set before, and passing null stops capture.
			Application.RegisterLogCallback(HandleLog);
		} else {
			Application.RegisterLogCallback(null);
		}
	}

	public void Clear() {
		entries.Clear();
		// The selection is reset so Draw does not index an entry that is now gone.
		nSelect		= -1;
	}


	//-----------------------------------------------------------------------------
	// 핸들러
	//-----------------------------------------------------------------------------
	void HandleLog(string message, string stackTrace, LogType type) {
		// The trim runs before the add and tests with >, so the list settles at max + 1 entries;
		// for example, with max 3 a fifth message removes the oldest and leaves four.
		if (entries.Count > max) {
			entries.RemoveAt(0);
		}
	
		var entry = new ConsoleMessage(message, stackTrace, type);
		entries.Add(entry);

		if (funcConsole != null) {
			funcConsole(message, stackTrace, type);
		}
	}

	
	//-----------------------------------------------------------------------------
	// 그리기
	//-----------------------------------------------------------------------------
	public void Draw(Rect rc, ref Vector2 pos) {
		// The styles are built lazily on the first Draw because GUI.skin can only be read during
		// OnGUI.
		if (styleTextArea == null) {
			styleTextArea 			= new GUIStyle(GUI.skin.textArea);
			styleTextArea.wordWrap 	= false;
			styleTextArea.fontSize	= 18;
		}
		
		if (styleLabel == null) {
			styleLabel				= new GUIStyle(GUI.skin.label);
			styleLabel.wordWrap 	= false;
			styleLabel.fontSize		= 18;
		}
	
		// 배경
		GUI.Box(rc, string.Empty);

		// The bottom 200 pixels are kept back for the detail pane, and the list uses what is left.
		rc.yMax -= 200;

		// 노드
		Rect rcItem		= new Rect(0, 0, rc.width, 25);
		// One extra row covers a row that is only partly in view; for example, a 400-pixel area
		// gives 400 / 25 + 1 = 17 rows.
		int nRowCount	= (int)rc.height / (int)rcItem.height + 1;
		
		pos 			= GUI.BeginScrollView(rc, pos, new Rect(0, 0, rc.width - 20, entries.Count * rcItem.height));
		// The first visible index comes from the scroll offset; for example, pos.y 130 gives row
		// 5, which is drawn at y 125 so the rows stay aligned with the virtual content height.
		int nStart		= Mathf.Clamp((int)pos.y / (int)rcItem.height, 0, entries.Count);
		rcItem.y		= nStart * rcItem.height;
		
		for (int i = nStart; i < nStart + nRowCount && i < entries.Count; ++i) {
			ConsoleMessage entry = entries[i];

			switch(entry.type) {
			case LogType.Error:
			case LogType.Exception:
				GUI.contentColor = Color.red;
				break;

			case LogType.Warning:
				GUI.contentColor = Color.yellow;
				break;
			
			default:
				GUI.contentColor = Color.white;
				break;
			}

			// The selected row is drawn in the text-area style, which marks it as highlighted.
			GUI.Label(rcItem, entry.message, (nSelect == i) ? styleTextArea : styleLabel);
			
			if (Event.current.type == EventType.MouseDown) {
				if (rcItem.Contains(Event.current.mousePosition)) {
					nSelect 		= i;
					// Selecting a new row scrolls the detail pane back to its top-left corner.
					pos2		= Vector2.zero;
				}
			}

			rcItem.y		+= rcItem.height;
		}

		GUI.EndScrollView();

		// GUI.contentColor is global GUI state, so it is set back to white for whatever is drawn
		// next.
		GUI.contentColor = Color.white;

		rc.y 			= rc.yMax;
		rc.height		= 200;
		
		// 상세
		rcItem			= new Rect(0, 0, 2000, 500);
		pos2 			= GUI.BeginScrollView(rc, pos2, rcItem);

		if (nSelect != -1) {
			GUI.Label(rcItem, entries[nSelect].message + "\n\n" + entries[nSelect].stackTrace, styleTextArea);
		} else {
			GUI.Label(rcItem, string.Empty);
		}
		
		GUI.EndScrollView();	
	}
}
