/*
 * Runs a three-box reward pick with up to two paid follow-up picks. RewardRequest asks for the
 * reward list. ParserRewardList fills three item cards in shuffled order, then PlayRewardBox drops
 * the cards into the boxes and shuffles the boxes through a chain of tween-finished callbacks
 * until they bob and wait for a click. Reward[] maps reward order to card index and is read by
 * every reveal step. bBoxClick, secondreward and bSecondMoreBtn decide how clicks and later
 * ParserRewardResult packets are handled, so the stages must run in order: first pick, two-box
 * repick, then the final reveal.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGRewardBox : MonoBehaviour
{
	/// <summary>
	/// Seconds a box takes to move between its slot and the centre slot; also used as the wait
	/// before bobbing starts.
	/// </summary>
	const float boxAniTime = 0.3f;
	/// <summary>
	/// Duration of each item fade and move, and the pause a box waits at the centre slot before
	/// moving back.
	/// </summary>
	const float ItemAniTime = 0.2f;
	const float ItemAnidelay = 0.5f;

	/// <summary>
	/// Card positions for the three-box layout; itemPos2 and boxPos2 below are the two-box layout
	/// used by the repick round.
	/// </summary>
	public GameObject[] itemPos1 = new GameObject[3];
	public GameObject[] itemPos2 = new GameObject[2];
	public GameObject[] boxPos1 = new GameObject[3];
	public GameObject[] boxPos2 = new GameObject[2];
	public GameObject[] box = new GameObject[3];
	public GameObject[] item = new GameObject[3];
	public GameObject[] button = new GameObject[2];
	public GameObject text;
	public UISprite iconatlas;
	public GameObject IconFx;

	string[] imgBoxName = new string[]{"close", "open", "disable", "select"};

	/// <summary>
	/// Card indices in the order SetItem filled them (reward 1, 2, 3); the repick round removes the
	/// first reward's card and iterates the two left.
	/// </summary>
	List<int> ItemList = new List<int>();
	/// <summary>
	/// Reward[k] is the card index that shows reward k+1; for example after a shuffle of [2,0,1],
	/// card 2 shows reward 1.
	/// </summary>
	int[] Reward = new int[3];

	GameObject BoxClick2Obj;
	bool secondreward = false;

	revPck_RewardList data;

	AnimationCurve AniCurve;

	/// <summary>
	/// Set on the first accepted box click so later clicks in the same round are ignored;
	/// ActiveBoxCollider(true, ...) clears it again.
	/// </summary>
	bool bBoxClick = false;
	/// <summary>
	/// True once the second pick has been revealed; it turns the next "one more" confirmation into
	/// a request for the third reward.
	/// </summary>
	bool bSecondMoreBtn = false;

	public UILabel[] labelOption = new UILabel[4];
	public UILabel labelOptionMsg;
	public GameObject goOption;
	Vector3 vOptionPos;

	/// <summary>
	/// Box and card left unpicked in the two-box round, stored by OnBoxClickPlay for
	/// Reward3rdResult.
	/// </summary>
	int nBoxPos;
	int nItemPos;
	GameObject SndLoopObj = null;

	/// <summary>
	/// Chooses where OnComplet returns to: the dialog queue when true, the field state when false.
	/// </summary>
	bool bMonthReward = true;

	public void Awake()
	{
		UIEventListener.Get(button[0]).onClick = OnOneMore;
		UIEventListener.Get(button[1]).onClick = OnComplet;
		
		// The curve has to be copied before ResetTweenPosition(false) destroys this TweenPosition
		// component; the bobbing tweens added later reuse it.
		AniCurve = box[0].GetComponent<TweenPosition>().animationCurve;

		ResetTweenPosition(false);
		goOption.SetActive(false);

		if(button[0] != null)
		{
			Transform label = button[0].transform.FindChild("Label");
			if(label != null)
			{
				// Puts the ruby cost of an extra pick into the "one more" button label.
				int iRuby = TableHelper.GetUseRuby(STAR_USE_RUBY.MORE);
				label.GetComponent<UILabel>().text = string.Format( StringDefine.Get(1237), iRuby ); 
			}
		}
	}

	void OnDisable()
	{
		// The looping sound object hangs under another object, so it has to be destroyed
		// explicitly when this panel is disabled.
		if (SndLoopObj)
			Destroy(SndLoopObj);
	}

	public void ParserRewardList(revPck_RewardList data)
	{
		if ( Managers.Procedure.CurrentStateType == typeof(GameRoom) )
		{
			if (UIManager.Inst.ngRoomInput != null)
				UIManager.Inst.ngRoomInput.RoomInputClear();

			UIManager.Inst.ShowUI(UIManager.NGType.RewardBox, true);
		}

		this.data = data;

		// Cleared before SetItem adds the three cards again, so ItemList never holds cards from an
		// earlier list.
		ItemList.Clear();
		int[] rand = new int[3];
		randIndex(ref rand);

		// Resets each card to its slot and full alpha, with zero-duration tweens, before the new
		// icons are set.
		for (int i = 0; i < 3; i++)
		{
			item[i].SetActive(true);
			item[i].transform.localPosition = itemPos1[i].transform.localPosition;
			SetTweenAlpha(i, 1f, 1f, 0f, 0f);
			SetTweenTransform(item[i], itemPos1[i].transform, itemPos1[i].transform, 0f, 0f, null, false);
		}

		// Reward 1 goes onto card rand[0], reward 2 onto rand[1] and reward 3 onto rand[2], so
		// on-screen order does not match reward order.
		SetItem(rand[0], data.byType1, data.dwIndex1, data.dwAmlunt1);
		SetItem(rand[1], data.byType2, data.dwIndex2, data.dwAmlunt2);
		SetItem(rand[2], data.byType3, data.dwIndex3, data.dwAmlunt3);

		for (int i = 0; i < 3; i++)
		{
			Reward[i] = rand[i];
		}

		secondreward = false;
		IconFx.SetActive(false);
		goOption.SetActive(false);

		// The one-second delay before the box animation starts.
		Invoke( "PlayRewardBox", 1f );
	}

	/// <summary>
	/// Fills arg with a random ordering of 0..Length-1 by taking a random entry out of the
	/// shrinking pool. Example with length 3: pool [0,1,2], Range(0,3) gives 2, so arg[0]=2 and the
	/// pool is [0,1]; Range(0,2) gives 0, so arg[1]=0; then arg[2]=1, giving [2,0,1]. Range's upper
	/// bound is exclusive, so the pick always stays inside the pool.
	/// </summary>
	public void randIndex(ref int[] arg)
	{
		int count = arg.Length;
		List<int> infoList = new List<int>();		
		for (int i = 0; i < count; i++)
		{
			infoList.Add(i);
		}
		
		int rand = 0;
		for (int i = 0; i < count; i++)
		{
			rand = infoList[UnityEngine.Random.Range(0, count - i)];
			bool success = infoList.Remove(rand);
			arg[i] = rand;
		}
	}

	/// <summary>
	/// Fills card num with reward data: "0_item" gets the icon and "1_grade" the grade frame. Only
	/// GET_ITEM rewards get a name and grade frame, and only other kinds get an amount. Both child
	/// sprites are expected to exist, or the lookup below fails.
	/// </summary>
	void SetItem(int num, byte type, int index, int amount)
	{
		ItemList.Add(num);

		string name = string.Empty;
		UISprite[] array = new UISprite[2];
		
		foreach(UISprite isprite in item[num].GetComponentsInChildren<UISprite>(true))
		{
			if(isprite.name == "0_item")
			{
				array[0] = isprite;
			}
			else if (isprite.name == "1_grade")
			{
				array[1] = isprite;
			}
		}

		//빽판초기화
		array[1].spriteName = null;

		if (type == (byte)EGiftKind.GET_GOLD)
		{
			array[0].spriteName = string.Format("5020001");
		}
		else if (type == (byte)EGiftKind.GET_CHARM)
		{
			array[0].spriteName = string.Format("5010001");
		}
		else if (type == (byte)EGiftKind.GET_ATTRIBUTE_UNIT)
		{
			array[0].spriteName = string.Format("MUI_Reward4B");
		}
		else if (type == (byte)EGiftKind.GET_DIAMOND)
		{
			array[0].spriteName = string.Format("5000000");
		}
		else if (type == (byte)EGiftKind.GET_ITEM)
		{
			GameTableStruct.ITEM_TABLE itemtableData;
			// An item id missing from the table leaves the icon unchanged and the name empty.
			if (Managers.table.m_tbl_Item.TryGetValue(index, out itemtableData))
			{
				array[0].spriteName = string.Format("{0}", itemtableData.dwIconNumber);

				name = ItemGradeColor(itemtableData.szName, itemtableData.bItemRate, ref array[1]);
			}
		}
				
		UILabel[] list = item[num].GetComponentsInChildren<UILabel>(true);
		foreach(UILabel label in list)
		{
			if(label.name == "2_name")
			{
				label.text = string.Format("{0}", name);
			}
			else if (label.name == "3_amount")
			{
				if (type == (byte)EGiftKind.GET_ITEM)
				{
					label.text = string.Format("{0}", string.Empty);
				}
				else
				{
					label.text = string.Format("{0}", amount);
				}
			}
		}

		ItemColorSet(num, true);
	}

	/// <summary>
	/// Sets the grade frame for grades 1 to 4 and returns the name unchanged. Any other grade
	/// leaves the frame that SetItem cleared.
	/// </summary>
	string ItemGradeColor(string szItem, byte byGrade, ref UISprite sprite)
	{
		switch ( byGrade )
		{
			case 1:
				sprite.spriteName = string.Format("MUI_itemgrade00");
				break;
			case 2:
				sprite.spriteName = string.Format("MUI_itemgrade01");
				break;
			case 3:
				sprite.spriteName = string.Format("MUI_itemgrade02");
				break;
			case 4:
				sprite.spriteName = string.Format("MUI_itemgrade03");
				break;
		}

		return string.Format("{0}", szItem);
	}

	/// <summary>
	/// Draws a card bright when bSelColor is set and dimmed otherwise. The FX sprite is skipped.
	/// The amount label follows the sprite tint; other labels take a colour picked from the grade
	/// frame's sprite name. A card with no matching frame keeps its label colour.
	/// </summary>
	void ItemColorSet(int index, bool bSelColor)
	{
		Color selcolor = (bSelColor) ? new Color(1f, 1f, 1f) : new Color(0.6f, 0.6f, 0.6f);
		string gradeName = string.Empty;

		foreach(UISprite isprite in item[index].GetComponentsInChildren<UISprite>(true))
		{
			if(isprite.name == "icon_FX") continue;
			isprite.color = selcolor;

			if (isprite.name == "1_grade")
			{
				gradeName = string.Format("{0}", isprite.spriteName);
			}
		}

		foreach(UILabel ilabel in item[index].GetComponentsInChildren<UILabel>(true))
		{
			if(ilabel.name == "3_amount")
			{
				ilabel.color = selcolor;
			}
			else if (gradeName == string.Format("MUI_itemgrade00"))
			{
				ilabel.color = selcolor;
			}
			else if (gradeName == string.Format("MUI_itemgrade01"))
			{
				Color grecolor = (bSelColor) ? new Color(0.07f, 0.98f, 0.247f) : new Color(0.11f, 0.32f, 0.16f);
				ilabel.color = grecolor;
			}
			else if (gradeName == string.Format("MUI_itemgrade02") )
			{
				Color grecolor = (bSelColor) ? new Color(0.97f, 0.51f, 0.26f) : new Color(0.48f, 0.34f, 0.26f);
				ilabel.color = grecolor;
			}
			else if (gradeName == string.Format("MUI_itemgrade03") )
			{
				Color grecolor = (bSelColor) ? new Color(0.85f, 0.34f, 0.97f) : new Color(0.48f, 0.26f, 0.54f);
				ilabel.color = grecolor;
			}
		}
	}

	public void PlayRewardBox()
	{
		// Also clears bBoxClick here, since a new round begins.
		this.gameObject.SetActive(true);
		bBoxClick = false;

		if (UIManager.Inst.ngEmotion)
		{
			if (UIManager.Inst.ngEmotion.gameObject.activeSelf)
				UIManager.Inst.ngEmotion.SetActive(false);
		}

		if (UIManager.Inst.ngHopeGuide)
		{
			if (UIManager.Inst.ngHopeGuide.gameObject.activeSelf)
				UIManager.Inst.ngHopeGuide.Show(false);
		}

		//의상변경 끄기.
		if ( UIManager.Inst.ngChangingAppearance != null )
			UIManager.Inst.ngChangingAppearance.ClothChangingAppearance(false);

		for (int i = 0; i < 3; i++)
		{
			// The handler is set to null before adding OnBoxClick so repeated rounds don't stack
			// handlers.
			UIEventListener.Get(box[i]).onClick = null;
			UIEventListener.Get(box[i]).onClick += OnBoxClick;
		}

		button[0].SetActive( false );
		bSecondMoreBtn = false;
		button[1].SetActive( false );

		for (int i = 0; i < 3; i++)
		{
			box[i].SetActive(true);
			box[i].transform.localPosition = boxPos1[i].transform.localPosition;
			box[i].GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
			// Boxes begin open so the cards can drop into them.
			box[i].GetComponent<UISprite>().spriteName = string.Format("open");
			SetTweenTransform(box[i], boxPos1[i].transform, boxPos1[i].transform, 0f, 0f, null, false);
			ItemColorSet(i, true);
		}

		for (int i = 0; i < 3; i++)
		{
			SetTweenAlpha(i, 1f, 0f, 1.5f, ItemAniTime);
			// Cards fade out while moving from their slot into their box after 1.5 seconds. Only
			// card 0's tween gets a callback, so Onfinish1 runs once for all three; the sound
			// below is timed to the same 1.5-second delay.
			SetTweenTransform(item[i], itemPos1[i].transform, boxPos1[i].transform, 1.5f, ItemAniTime, new EventDelegate(new EventDelegate.Callback(this.Onfinish1)), (i == 0) );
		}

		Invoke( "SoundBoxItemEnter", 1.5f );
	}

	void SetTweenAlpha(int i, float from, float to, float delay, float duration)
	{
		foreach (TweenAlpha alpha in item[i].GetComponentsInChildren<TweenAlpha>(true))
		{
			alpha.ResetToBeginning();
			alpha.enabled = true;
			alpha.from = from;
			alpha.to = to;
			alpha.delay = delay;
			alpha.duration = duration;
		}
	}

	/// <summary>
	/// Restarts a TweenTransform from one anchor to another. Old finish callbacks are always
	/// cleared, and e is attached as a one-shot only when beventdg is set. The object is snapped to
	/// from at once, so a tween with zero duration and from equal to to just pins it in place.
	/// </summary>
	void SetTweenTransform(GameObject obj, Transform from, Transform to, float delay, float duration, EventDelegate e, bool beventdg, UITweener.Style style = UITweener.Style.Once)
	{
		TweenTransform tween = obj.GetComponent<TweenTransform>();
		tween.ResetToBeginning();
		tween.from = from;
		tween.to = to;
		tween.delay = delay;
		tween.duration = duration;
		tween.onFinished.Clear();
		tween.style = style;

		if (beventdg)
		{
			e.oneShot = true;
			tween.onFinished.Add(e);
		}
		
		obj.transform.localPosition = from.localPosition;
		tween.enabled = true;
	}

	public void Onfinish1()
	{
		// Clears card 0's callback before the box tweens start the next step of the chain.
		item[0].GetComponent<TweenTransform>().onFinished.Clear();

		for (int i = 0; i < 3; i++)
		{
			box[i].GetComponent<UISprite>().spriteName = string.Format("close");
			// Closed boxes all slide to the centre slot boxPos1[1]; box 0's tween drives the next
			// step.
			SetTweenTransform(box[i], boxPos1[i].transform, boxPos1[1].transform, 0f, boxAniTime, new EventDelegate(new EventDelegate.Callback(this.Onfinish1_1)), (i == 0) );
		}

		SoundBoxMove();
	}

	public void Onfinish1_1()
	{
		for (int i = 0; i < 3; i++)
		{
			// Boxes move back from the centre to their own slots after ItemAniTime; box 0's tween
			// triggers Onfinish2.
			SetTweenTransform(box[i], boxPos1[1].transform, boxPos1[i].transform, ItemAniTime, boxAniTime, new EventDelegate(new EventDelegate.Callback(this.Onfinish2)), (i == 0) );
		}
	}

	public void Onfinish2()
	{
		for (int i = 0; i < 3; i++)
		{
			SetTweenTransform(box[i], boxPos1[i].transform, boxPos1[i].transform, 0f, 0f, null, false);
		}

		text.SetActive(true);

		// Bobbing starts after one more boxAniTime (0.3 seconds).
		Invoke("rTweenPostion", boxAniTime + 0.0f);
	}

	void rTweenPostion()
	{
		ResetTweenPosition(true);
		SoundPongpong();
	}

	/// <summary>
	/// With bAct set, adds a looping TweenPosition to each of the first count boxes (each box rises
	/// 50 units from its slot every 0.7 seconds), starts their scale tweens and enables their
	/// colliders. Otherwise it destroys those TweenPositions and resets the scale. count 2 uses the
	/// two-box slots.
	/// </summary>
	void ResetTweenPosition(bool bAct, int count = 3)
	{
		if (bAct)
		{
			for (int i = 0; i < count; i++)
			{
				TweenPosition tween = box[i].AddComponent<TweenPosition>();

				if(count == 2)
				{
					tween.from = boxPos2[i].transform.localPosition;
				}
				else
				{
					tween.from = boxPos1[i].transform.localPosition;
				}
				
				
				tween.to = new Vector3(tween.from.x, tween.from.y + 50, tween.from.z);

				tween.duration = 0.7f;
				tween.style = UITweener.Style.Loop;
				tween.animationCurve = AniCurve;

				box[i].GetComponent<TweenScale>().ResetToBeginning();
				box[i].GetComponent<TweenScale>().enabled = bAct;
			}
			// Enabling colliders also clears bBoxClick, so a click is accepted only after the
			// boxes begin bobbing.
			ActiveBoxCollider(true, count);
		}
		else
		{
			for (int i = 0; i < count; i++)
			{
				Destroy(box[i].GetComponent<TweenPosition>());
				box[i].GetComponent<TweenScale>().enabled = bAct;
				box[i].transform.localScale = new Vector3(1f, 1f, 1f);
			}
		}
	}

	public void OnBoxClick (GameObject obj)
	{
		// Stops the bobbing loop sound even when the click is then ignored.
		Destroy( SndLoopObj );

		if (bBoxClick)
			return;

		bBoxClick = true;

		ResetTweenPosition(false);
		Managers.Audio.PushButtonSnd();

		text.SetActive(false);
		int[] rand = new int[3];
		//구한 아이템값을 arg0 에 담는다
		int itemPos = 0;
		// rand[i] becomes the card revealed at box i, with the first reward's card at the clicked
		// box; itemPos gets the clicked index.
		ClickRandIndex(ref rand, ref itemPos, obj);

		for (int i = 0; i < 3; i++)
		{
			if (box[i] == obj)
			{
				box[i].GetComponent<UISprite>().spriteName = string.Format("select");
				// The server answer goes to ParserRewardResult; with neither repick flag set
				// there, it goes straight to the option panel for reward 1.
				Managers.Packet.SendRewardSelect1();

				vOptionPos = itemPos1[i].transform.localPosition;

				{
					// Records reward 1 in the month data on the client, branching on its kind.
					if (data.byType1 == (byte)EGiftKind.GET_GOLD)
					{
						Managers.FamilyData.child.monthData.AddItem(5020001, data.dwAmlunt1);
					}
					else if (data.byType1 == (byte)EGiftKind.GET_CHARM)
					{
						Managers.FamilyData.child.monthData.AddGold(data.dwAmlunt1);
					}
					else if (data.byType1 == (byte)EGiftKind.GET_ITEM)
					{
						Managers.FamilyData.child.monthData.AddItem(data.dwIndex1, data.dwAmlunt1);
					}
					else if (data.byType1 == (byte)EGiftKind.GET_DIAMOND)
					{
						Managers.FamilyData.child.monthData.AddItem(5000000, data.dwAmlunt1);
					}
				}
			}
			else
			{
				box[i].GetComponent<UISprite>().spriteName = string.Format("disable");
			}

			int j = rand[i];

			float from = 0f;
			float to = 1f;
			// The picked card appears at once and the other two after 0.5 seconds.
			float delay = (i == itemPos) ? 0f : 0.5f;
			
			SetTweenAlpha(j, from, to, delay, ItemAniTime);
			// Moving the card to y 2000 right after the tween is set keeps it off-screen during
			// its delay; the tween puts it back when it starts running. Box 0's card tween calls
			// VisbleButton.
			SetTweenTransform(item[rand[i]], boxPos1[i].transform, itemPos1[i].transform, delay, ItemAniTime, new EventDelegate(new EventDelegate.Callback(this.VisbleButton)), i == 0);
			ItemColorSet(rand[i], (i == itemPos));
			item[rand[i]].transform.localPosition = new Vector3(0f, 2000f, 0f);

			if (i == itemPos)
			{
				IconFxPlay(rand[i]);
			}
		}

		SoundBoxOpen();
		ActiveBoxCollider(false, 3);
	}

	void IconFxPlay(int n)
	{
		IconFx.SetActive(true);
		IconFxEnable();
		// Reparenting puts the effect on top of the revealed card, and it moves with it.
		IconFx.transform.parent = item[n].transform;
		IconFx.transform.localPosition = Vector3.zero;
		Invoke("IconFxDisable", 1.6f);
	}

	void IconFxEnable()
	{
		IconFx.GetComponent<UISprite>().alpha = 0.5f;
		IconFx.GetComponent<UISprite>().transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

		TweenAlpha alpha = IconFx.GetComponent<TweenAlpha>();
		alpha.enabled = true;
		alpha.from = 0.5f;
		alpha.to = 0f;
		alpha.duration = 0.4f;
		alpha.delay = 0.4f;

		IconFx.GetComponent<TweenScale>().enabled = true;
	}

	void IconFxDisable()
	{
		IconFx.GetComponent<TweenScale>().enabled = false;
		IconFx.GetComponent<TweenAlpha>().enabled = false;
		IconFx.GetComponent<UISprite>().alpha = 0.5f;
		IconFx.GetComponent<UISprite>().transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
	}

	/// <summary>
	/// Sets sel to the clicked box and puts Reward[0]'s card there; the two other boxes get
	/// Reward[1] and Reward[2] in random order. Example: click box 2 with Reward [1,2,0]: arg[2]=1,
	/// Range(1,3) returns 1 or 2, so arg[0] is 2 or 0 and arg[1] is the other. If no box matches,
	/// sel keeps the value it came in with.
	/// </summary>
	public void ClickRandIndex(ref int[] arg, ref int sel, GameObject obj)
	{
		for (int i = 0; i < 3; i++)
		{
			if (box[i] == obj)
			{
				sel = i;
			}
		}

		arg[sel] = Reward[0];

		if (sel == 0)
		{
			arg[1] = Reward[Random.Range(1, 3)];
			arg[2] = (arg[1] == Reward[1]) ? Reward[2] : (Reward[1]);
		}
		else if (sel == 1)
		{
			arg[0] = Reward[Random.Range(1, 3)];
			arg[2] = (arg[0] == Reward[1]) ? Reward[2] : (Reward[1]);
		}
		else
		{
			arg[0] = Reward[Random.Range(1, 3)];
			arg[1] = (arg[0] == Reward[1]) ? Reward[2] : (Reward[1]);
		}
	}

	void VisbleButton()
	{
		button[0].SetActive(true);
		button[1].SetActive(true);

		// With both buttons shown, the complete button sits to the right; Reward3rdResult centres
		// it once the "one more" button is hidden.
		button[1].transform.localPosition = new Vector3(200f, -300f, 0f);
	}

	void UnVisbleButton()
	{
		goOption.SetActive(false);
		button[0].SetActive(false);
		button[1].SetActive(false);
		IconFx.SetActive(false);
	}

	void More3rdPlay()
	{
		Managers.Packet.SendRewardSelect3();
	}

	/// <summary>
	/// Final reveal: shows only the box and card left unpicked in the two-box round, moved to the
	/// centre slots, applies reward 3 to the month data and centres the option panel.
	/// </summary>
	void Reward3rdResult()
	{
		for (int i = 0; i < 3; i++)
		{
			box[i].SetActive(false);
			item[i].SetActive(false);
		}

		//보여줘야하는 박스
		box[nBoxPos].SetActive(true);
		item[nItemPos].SetActive(true);

		box[nBoxPos].transform.localPosition = boxPos1[1].transform.localPosition;
		box[nBoxPos].GetComponent<UISprite>().spriteName = string.Format("select");
		ItemColorSet(nItemPos, true);
		item[nItemPos].transform.localPosition = itemPos1[1].transform.localPosition;

		SoundBoxOpen();

		button[0].SetActive(false);
		button[1].transform.localPosition = new Vector3(0f, -300f, 0f);

		if (data.byType3 == (byte)EGiftKind.GET_CHARM)
		{
			Managers.FamilyData.child.monthData.AddGold(data.dwAmlunt3);
		}
		else if (data.byType3 == (byte)EGiftKind.GET_ITEM)
		{
			Managers.FamilyData.child.monthData.AddItem(data.dwIndex3, data.dwAmlunt3);
		}

		IconFxPlay(Reward[2]);

		vOptionPos = itemPos1[1].transform.localPosition;
	}

	void OnOneMore(GameObject obj)
	{
		int iRuby = TableHelper.GetUseRuby(STAR_USE_RUBY.MORE);
		// Not enough rubies: ok opens the ruby shop, any other answer completes the reward.
		if(Managers.FamilyData.ruby < iRuby)
		{
			NGMessageBox.Inst.Open( StringDefine.Get(3500), StringDefine.Get(1082), NGMessageBox.eMessageBoxType.okey, (param) => {
				if(param == NGMessageBox.eMessageBoxType.okey)
				{
					UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
				}
				else
				{
					OnComplet(null);
				}
			});
			return;
		}

		NGMessageBox.Inst.Open( string.Empty, string.Format(StringDefine.Get(1431), iRuby ), NGMessageBox.eMessageBoxType.okeycancel, (param) => 
		{
			if(param == NGMessageBox.eMessageBoxType.okey)
			{
				goOption.SetActive( false );
				Managers.Audio.PushButtonSnd();

				// After the second reveal, the paid request asks for the third reward, and
				// ParserRewardResult shows it.
				if (bSecondMoreBtn)
				{
					More3rdPlay();
				}
				else
				{
					//3열 박스, 아이템 hide
					for (int i = 0; i < 3; i++)
					{
						if (i < 2)
						{
							box[i].GetComponent<UISprite>().spriteName = string.Format("open");
							SetTweenTransform(box[i], boxPos2[i].transform, boxPos2[i].transform, 0f, 0f, null, false);
						}
						else
						{
							box[i].SetActive(false);
						}
						item[i].SetActive(false);
					}
					UnVisbleButton();

					//리스트에서 최초 선택 아이템은 삭제
					ItemList.Remove( Reward[0] );
					int j = 0;
					foreach (int i in ItemList)
					{
						item[i].SetActive(true);
						item[i].transform.localPosition = itemPos2[j].transform.localPosition;
						ItemColorSet(i, true);
						UISprite isprite = box[i].GetComponent<UISprite>();
						isprite.color = new Color(1f, 1f, 1f);
						j++;
					}

					Invoke("OneMorePlay", 1f);
				}
			}
		});
	}

	/// <summary>
	/// Second round, the same as the first: the two cards fade into boxPos2 and card 0's tween
	/// starts OneMorePlay2.
	/// </summary>
	void OneMorePlay()
	{
		//아이템 리스트 2개
		int i = 0;
		foreach (int j in ItemList)
		{
			if (i > 1)
				break;

			SetTweenAlpha(j, 1f, 0f, 0f, ItemAniTime);
			SetTweenTransform(item[j], itemPos2[i].transform, boxPos2[i].transform, 0f, ItemAniTime, new EventDelegate(new EventDelegate.Callback(this.OneMorePlay2)), i == 0);
			i++;
		}

		SoundBoxItemEnter();
	}

	void OneMorePlay2()
	{
		for (int i = 0; i < 2; i++)
		{
			box[i].GetComponent<UISprite>().spriteName = string.Format("close");
			// Both closed boxes slide to the three-box centre slot and back (OneMorePlay2_1), then
			// OneMorePlay3.
			SetTweenTransform(box[i], boxPos2[i].transform, boxPos1[1].transform, 0f, boxAniTime, new EventDelegate(new EventDelegate.Callback(this.OneMorePlay2_1)), (i == 0) );
		}
		
		SoundBoxMove();
	}
	
	void OneMorePlay2_1()
	{
		for (int i = 0; i < 2; i++)
		{
			box[i].GetComponent<UISprite>().spriteName = string.Format("close");
			SetTweenTransform(box[i], boxPos1[1].transform, boxPos2[i].transform, ItemAniTime, boxAniTime, new EventDelegate(new EventDelegate.Callback(this.OneMorePlay3)), (i == 0) );
		}
	}
	
	void OneMorePlay3()
	{
		for (int i = 0; i < 3; i++)
		{
			if (i < 2)
			{
				SetTweenTransform(box[i], boxPos2[i].transform, boxPos2[i].transform, 0f, 0f, null, false);
			}
			
			// All three boxes are rebound to OnBoxClick2, box 2 included even though it is hidden.
			UIEventListener.Get(box[i]).onClick = null;
			UIEventListener.Get(box[i]).onClick += OnBoxClick2;
		}
		
		text.SetActive(true);

		foreach (int i in ItemList)
		{
			// Hides the cards off-screen until the second reveal moves them back.
			item[i].transform.localPosition = new Vector3(0f, 2000f, 0f);
		}
		
		Invoke("rTweenPosition2", boxAniTime + 0.0f);
	}
	
	void rTweenPosition2()
	{
		ResetTweenPosition(true, 2);
		SoundPongpong();
	}

	/// <summary>
	/// Second pick: only sends the request and records reward 2. The reveal waits for
	/// ParserRewardResult, which calls OnBoxClickPlay with the stored box when secondreward is set.
	/// </summary>
	void OnBoxClick2 (GameObject obj)
	{
		Destroy( SndLoopObj );

		if (bBoxClick)
			return;

		bBoxClick = true;

		ResetTweenPosition(false, 2);
		Managers.Audio.PushButtonSnd();
		
		BoxClick2Obj = obj;
		secondreward = true;
		Managers.Packet.SendRewardSelect2();

		if (data.byType2 == (byte)EGiftKind.GET_CHARM)
		{
			Managers.FamilyData.child.monthData.AddGold(data.dwAmlunt2);
		}
		else if (data.byType2 == (byte)EGiftKind.GET_ITEM)
		{
			Managers.FamilyData.child.monthData.AddItem(data.dwIndex2, data.dwAmlunt2);
		}
	}

	/// <summary>
	/// The clicked box always reveals reward 2's card (Reward[1]) and the other box reward 3's card
	/// (Reward[2]); the other box and card are saved for Reward3rdResult.
	/// </summary>
	void OnBoxClickPlay(GameObject obj)
	{
		text.SetActive(false);
		ActiveBoxCollider(false, 2);

		int j = 0;
		bool bsel = false;
		for (int i = 0; i < 2; i++)
		{
			if (box[i] == obj)
			{
				box[i].GetComponent<UISprite>().spriteName = string.Format("select");
				j = Reward[1];
				bsel = true;
				vOptionPos = itemPos2[i].transform.localPosition;
			}
			else
			{
				box[i].GetComponent<UISprite>().spriteName = string.Format("disable");
				j = Reward[2];
				bsel = false;
				nBoxPos = i;
				nItemPos = j;
			}

			float from = 0f;
			float to = 1f;

			float delay = bsel ? 0f : 0.5f;

			SetTweenAlpha(j, from, to, delay, ItemAniTime);
			SetTweenTransform(item[j], boxPos2[i].transform, itemPos2[i].transform, delay, ItemAniTime, new EventDelegate(new EventDelegate.Callback(this.VisbleButton2)), i == 0);
			ItemColorSet(j, bsel);
			// Same off-screen trick as in OnBoxClick, so the delayed card stays hidden during its
			// delay.
			item[j].transform.localPosition = new Vector3(0f, 2000f, 0f);

			if (bsel == true)
			{
				IconFxPlay(j);
			}
		}
		SoundBoxOpen();
	}

	void VisbleButton2()
	{
		// Clears the click handlers on all boxes so no more picks are taken; setting
		// bSecondMoreBtn sends the next paid confirmation to the third reward.
		for (int i = 0; i < 3; i++)
		{
			//2차선택 되면 클릭방지
			UIEventListener.Get(box[i]).onClick = null;
		}

		button[0].SetActive(true);
		bSecondMoreBtn = true;
		button[1].SetActive(true);
	}

	void OnComplet(GameObject obj)
	{
		Managers.Audio.PushButtonSnd();

		IconFx.SetActive(false);
		this.gameObject.SetActive(false);

		if ( bMonthReward == true )
		{
			if ( UIManager.Inst.ngEmotion != null )
				UIManager.Inst.ngEmotion.ActiveUpdate();

			Managers.uiDialog.NextData();		
		}
		else
		{
			GameField FieldScene = Managers.Procedure.SetState(typeof(GameField)) as GameField;
			FieldScene.AfterBattle();
			FieldScene.CamFieldInit();
		}
	}

	/// <summary>
	/// Enables or disables the colliders of the first count boxes; enabling also resets the click
	/// guard.
	/// </summary>
	void ActiveBoxCollider(bool active, int count)
	{
		for (int i = 0; i < count; i++)
		{
			box[i].GetComponent<BoxCollider>().enabled = active;
		}

		if (active)
			bBoxClick = false;
	}

	public void ParserRewardResult(revPck_RewardResult data)
	{
		// Defaults to reward 1's item; the second and third stages replace it before SetData.
		int nItem = this.data.dwIndex1;	

		// secondreward is checked first, so a pending second pick is served before the third. Any
		// result other than 1 shows a message and stops without touching the option panel.
		if (secondreward || bSecondMoreBtn)
		{
			if (data.byResult == 1)
			{
				if (secondreward)
				{
					OnBoxClickPlay(BoxClick2Obj);
					secondreward = false;
					nItem = this.data.dwIndex2;
				}
				else if (bSecondMoreBtn)
				{
					Reward3rdResult();
					nItem = this.data.dwIndex3;
				}
			}
			else
			{
				//일단 완료 버튼을 묻지도 따지지도 말자
				NGMessageBox.Inst.Open( StringDefine.Get(3500), StringDefine.Get(3027), NGMessageBox.eMessageBoxType.okey, (param) => {
					if(param == NGMessageBox.eMessageBoxType.okey)
					{
						OnComplet(null);
					}
				});
				return;
			}
		}

		// A negative nSlot skips the option panel.
		if (data.nSlot > -1)
		{
			SetData(data, nItem);
		}
	}

	/// <summary>
	/// Also shows the panel, then requests list 1.
	/// </summary>
	public void RewardRequest(bool MonthReward)
	{
		UIManager.Inst.ShowUI(UIManager.NGType.RewardBox, true);

		RewardRequest(MonthReward, 1);
	}

	public void RewardRequest(bool MonthReward, int id)
	{
		bMonthReward = MonthReward;

		Managers.Packet.SendRewardList(id);
	}

	void SoundBoxItemEnter()
	{
		Managers.Audio.Play("Interface/UI_MonthResult01");
	}

	void SoundBoxMove()
	{
		Managers.Audio.Play("Interface/UI_MonthResult02");
	}

	void SoundPongpong()
	{
		AssetBundleManager.ObjectLoader.LoadObject( "UI_MonthResult03", new LoadCompleted(funcLoadCompleted), null );
	}

	void funcLoadCompleted(object res, object param)
	{
		AudioClip audioClip = res as AudioClip;
		if( audioClip != null )
		{
			GameObject snd = new GameObject(string.Format("Audio: {0}", audioClip.name));
			// Parenting the sound under an object outside this panel means it does not go away
			// with the panel; SndLoopObj keeps it so OnBoxClick, OnBoxClick2 and OnDisable can
			// destroy it.
			snd.transform.parent = 	KakaoManager.Instance.gameObject.transform;
			snd.transform.localPosition = new Vector3(0f, 0f, 0f);
			AudioSource audioSource = snd.AddComponent<AudioSource>();
			audioSource.clip = audioClip as AudioClip;
			audioSource.volume = AudioManager.Instance._effectVolume;
			audioSource.pitch = 1.0f;
			audioSource.loop = true;
			audioSource.Play();

			SndLoopObj = snd;
		}
	}

	void SoundBoxOpen()
	{
		Managers.Audio.Play("Interface/UI_MonthResult04");
	}

	void SetData(revPck_RewardResult data, int nItem)
	{
		for( int i = 0; i < 4; i++ )
		{
			labelOption[i].text = string.Empty;
		}
		labelOptionMsg.text = string.Empty;

		// Slot value 249 shows a fixed message at full height at once, with no item lookup.
		if (data.nSlot == 249)
		{
			labelOptionMsg.text = StringDefine.Get( 34002 );
			goOption.GetComponent<UISprite>().height = 200;
			goOption.SetActive( true );
			return;
		}

		GameTableStruct.ITEM_TABLE itemtableData; 
		// A missing item or a zero grade returns with the labels empty; the panel stays in
		// whatever state it had.
		if (!Managers.table.m_tbl_Item.TryGetValue(nItem, out itemtableData))
			return;

		if (itemtableData.bItemRate == 0)
			return;

		int nAllOptionCnt = 0;
		string strSign = string.Empty;
		if (itemtableData.bBasicOptionType01 != 0)
		{
			strSign = itemtableData.IBasicOptionValue01 >= 0 ? "+" : string.Empty;
			labelOption[nAllOptionCnt].text = string.Format("{0}{1}{2} ", itemtableData.OptionName(itemtableData.bBasicOptionType01), strSign, itemtableData.IBasicOptionValue01);
			nAllOptionCnt ++;
		}
		if (itemtableData.bBasicOptionType02 != 0)
		{
			strSign = itemtableData.IBasicOptionValue02 >= 0 ? "+" : string.Empty;
			labelOption[nAllOptionCnt].text = string.Format("{0}{1}{2} ", itemtableData.OptionName(itemtableData.bBasicOptionType02), strSign, itemtableData.IBasicOptionValue02);
			nAllOptionCnt ++;
		}
		if (itemtableData.bBasicOptionType03 != 0)
		{
			strSign = itemtableData.IBasicOptionValue03 >= 0 ? "+" : string.Empty;
			labelOption[nAllOptionCnt].text = string.Format("{0}{1}{2} ", itemtableData.OptionName(itemtableData.bBasicOptionType03), strSign, itemtableData.IBasicOptionValue03);
			nAllOptionCnt ++;
		}

		if (itemtableData.bBasicOptionType04 != 0)
		{
			strSign = itemtableData.IBasicOptionValue04 >= 0 ? "+" : string.Empty;
			labelOption[nAllOptionCnt].text = string.Format("{0}{1}{2} ", itemtableData.OptionName(itemtableData.bBasicOptionType04), strSign, itemtableData.IBasicOptionValue04);
			nAllOptionCnt ++;
		}
		
		if (data.byAbilIndex1 != 0 && nAllOptionCnt < 4)
		{
			strSign = data.nAblity1 >= 0 ? "+" : string.Empty;
			labelOption[nAllOptionCnt].text = string.Format("{0}{1}{2} ", itemtableData.OptionName(data.byAbilIndex1), strSign, data.nAblity1);
			nAllOptionCnt ++;
		}

		if (data.byAbilIndex2 != 0 && nAllOptionCnt < 4)
		{
			strSign = data.nAblity2 >= 0 ? "+" : string.Empty;
			labelOption[nAllOptionCnt].text = string.Format("{0}{1}{2} ", itemtableData.OptionName(data.byAbilIndex2), strSign, data.nAblity2);
			nAllOptionCnt ++;
		}

		if (data.byAbilIndex3 != 0 && nAllOptionCnt < 4)
		{
			strSign = data.nAblity3 >= 0 ? "+" : string.Empty;
			labelOption[nAllOptionCnt].text = string.Format("{0}{1}{2} ", itemtableData.OptionName(data.byAbilIndex3), strSign, data.nAblity3);
			nAllOptionCnt ++;
		}

		if (data.byAbilIndex4 != 0 && nAllOptionCnt < 4)
		{
			strSign = data.nAblity4 >= 0 ? "+" : string.Empty;
			labelOption[nAllOptionCnt].text = string.Format("{0}{1}{2} ", itemtableData.OptionName(data.byAbilIndex4), strSign, data.nAblity4);
			nAllOptionCnt ++;
		}

		// Placed above the x of the revealed card, recorded in vOptionPos by the latest reveal.
		goOption.transform.localPosition = new Vector3(vOptionPos.x, 60f, 0f);

		bool bVisibleOption = false;
		UISprite goOptionSprite = goOption.GetComponent<UISprite>();
		if ( goOptionSprite != null )
		{
			bVisibleOption = true;
			switch( nAllOptionCnt )
			{
			case 1: goOptionSprite.height = 70; break;
			case 2: goOptionSprite.height = 110; break;
			case 3: goOptionSprite.height = 155; break;
			case 4: goOptionSprite.height = 200; break;
				default: bVisibleOption = false; break;
			}
		}
		
		if ( bVisibleOption == false )
		{
			goOption.SetActive( false );
		}
		else
		{
			// The 0.5-second wait gives the reveal animation time to play before the panel
			// appears.
			Invoke("VisibleOption", 0.5f );
		}
	}

	void VisibleOption()
	{	
		goOption.SetActive( true );
	}
}
