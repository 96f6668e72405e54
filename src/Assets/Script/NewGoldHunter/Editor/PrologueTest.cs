/*
 * Debug panel for a prologue object: Start sets bTestSkip on its NGPrologueManager, and OnGUI
 * draws three buttons that each call TPlay with Step_1, Step_2 or Step_3.
 */
using UnityEngine;

public class PrologueTest : MonoBehaviour {

	public GameObject prologue = null;

	// Use this for initialization
	void Start () {
		if(prologue)
		{
			prologue.GetComponent<NGPrologueManager>().bTestSkip = true;
		}
	
	}

	void OnGUI() {
		// Nothing is drawn until a prologue is assigned.
		if(prologue == null)
		{
			return;
		}

		if(GUILayout.Button("Play Step_1")) {
			prologue.GetComponent<NGPrologueManager>().TPlay(NGPrologueManager.ePrologueStep.Step_1);
		}

		if(GUILayout.Button("Play Step_2")) {
			prologue.GetComponent<NGPrologueManager>().TPlay(NGPrologueManager.ePrologueStep.Step_2);
		}

		if(GUILayout.Button("Play Step_3")) {
			prologue.GetComponent<NGPrologueManager>().TPlay(NGPrologueManager.ePrologueStep.Step_3);
		}
	}
}
