/*
 * Keeps a static reference to the single message-animation popup, set in Awake and cleared in
 * OnDestroy; the popup starts hidden and is moved to a fixed position each time it opens.
 */
using UnityEngine;

public class NUIMessageAni : NUIBase
{
    private static NUIMessageAni instance;
	
	public static NUIMessageAni Inst {
		get {
			return instance;
		}
	}
	
	void Awake()
	{
		instance = this;
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
    public override void Start()
    {
        base.Start();
		Show(false);
    }

    public override void Update()
    {
        base.Update();
    }

    public override void OnOpenEvent()
    {
		biPanel.transform.localPosition = new Vector3(0, 73, -500);
    }

    public override void TimeOverClose()
    {
        base.TimeOverClose();
    }
	
	void OnDestory()
	{
		instance = null;
	}
}
