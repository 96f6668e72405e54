/*
 * Drives a twelve-slot roulette popup. Start fills each slot's icon, grade frame and name from the
 * roulette table. OnStart checks for inventory space and sends a spin request. SetResult takes the
 * winning slot id, stores the reward handling in funcEnd and moves the last key of animationCurve
 * so the board stops on that slot. Update advances time toward AniTime, rotates goBoard and moves
 * the light ring, then runs funcEnd once when the spin ends; reward callbacks can start the next
 * spin through funcAuto when auto mode is on. Update also redraws the currency labels whenever
 * cached values differ from the family data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using GameTableStruct;


public class NGRoulette : MonoBehaviour
{
    /// <summary>
    /// Used as the coin count of the larger refill in OnRouletteCoinOk and as the ruby threshold in
    /// funcRulletCoinRefill.
    /// </summary>
    const int nRefillRuby = 10;

    const string szRulletStartSnd = "Interface/UI_Rullet";
    const string szRulletEndSnd = "Interface/UI_Rullet_end_1";

    /// <summary>
    /// Five full turns; SetResult divides the target angle by this value to store a rate in the
    /// curve's last key.
    /// </summary>
    const int MaxAngle = 1800;

    private delegate void OnEndCallback();

    /// <summary>
    /// Slot arrays are indexed by the table's bDolimID minus one, so ids run from 1 to 12.
    /// </summary>
    public UISprite[] itemImage = new UISprite[12];
    public UILabel[] itemName = new UILabel[12];
    public UISprite[] itemGrade = new UISprite[12];

    public AnimationCurve animationCurve;
    public GameObject goBoard;
    public UILabel labelGold;
    public UILabel labelRuby;
    public UILabel labelTiara;
    public UILabel labelRouletteCoin;
    public UIButton uiButtonStart;
    public UIToggle uiToggleAuto;

    public RewardItem baseRewardItem;
    public UIGrid gridItem;
    public UIScrollView scrollView;
    /// <summary>
    /// Reward rows created by SetResult; they are destroyed and the list cleared each time
    /// Show(true) runs.
    /// </summary>
    private List<RewardItem> listItem = new List<RewardItem>();
    /// <summary>
    /// Show sets these caches to -1 so the next Update rewrites and animates each label.
    /// </summary>
    private int oldGold = -1;
    private int oldRuby = -1;
    private int oldTiara = -1;
    private int oldRulletCoin = -1;

    public GameObject goCharge;
    public UIToggle uiChargeType1;
    public UIToggle uiChargeType2;

    public NGRouletteLight ngRouletteLight;

    /// <summary>
    /// A spin is running while time differs from AniTime; both start at 0, so no spin is active at
    /// first.
    /// </summary>
    private float AniTime;
    private float time;
    private OnEndCallback funcEnd;
    /// <summary>
    /// Acting power shown on the tiara label; it starts from NGStatus.ActingPower in Show and only
    /// grows by roulette rewards, so the label follows the rewards paid, not the live stat.
    /// </summary>
    private short startActingPower;

    void Start()
    {
        time = AniTime = 0f;

        if (Managers.table != null)
        {
            foreach (var table in Managers.table.m_tbl_Rullet.Values)
            {
                string image = "none";

                // The grade frame stays hidden unless the slot holds an equipment item found in
                // the item table.
                itemGrade[table.bDolimID - 1].gameObject.SetActive(false);
                switch (table.bDlRewardType)
                {
                    case 1 /*REWARD_ACTING_POWER*/:         // 활동력, Not 인벤 사용
                        image = "5020001";       // 활동력 아이템 번호 명시
                        break;

                    case 2 /*REWARD_GOLD*/:         // 골드, Not 인벤 사용
                        image = "5010001";       // 골드 아이템 번호 명시
                        break;

                    case 3 /*REWARD_LOVE*/:         // 애정, Not 인벤 사용
                        image = "MUI_Reward3B";
                        break;

                    case 4 /*REWARD_COOK*/:         // 요리, Not 인벤 사용
                        image = "MUI_Reward4B";
                        break;

                    case 5 /*REWARD_ITEM*/:         // 장비, 인벤 사용
                        GameTableStruct.ITEM_TABLE itemTable;
                        // Items missing from the item table keep the "none" sprite and a hidden
                        // grade frame.
                        if (Managers.table.m_tbl_Item.TryGetValue((int)table.dDlReward, out itemTable))
                        {
                            image = itemTable.dwIconNumber.ToString();
                            itemGrade[table.bDolimID - 1].gameObject.SetActive(true);
                            switch (itemTable.bItemRate)
                            {
                                // Rates outside 1 to 4 show the frame with no sprite.
                                default:
                                    itemGrade[table.bDolimID - 1].spriteName = null;
                                    break;
                                case 1:
                                    itemGrade[table.bDolimID - 1].spriteName = "MUI_itemgrade00";
                                    break;
                                case 2:
                                    itemGrade[table.bDolimID - 1].spriteName = "MUI_itemgrade01";
                                    break;
                                case 3:
                                    itemGrade[table.bDolimID - 1].spriteName = "MUI_itemgrade02";
                                    break;
                                case 4:
                                    itemGrade[table.bDolimID - 1].spriteName = "MUI_itemgrade03";
                                    break;
                            }
                        }
                        break;

                    case 6 /*REWARD_TYPE_RUBY*/:    // 루비, Not 인벤 사용
                        image = "5000000";       // 루비 아이템 번호 명시
                        break;
                }
                itemImage[table.bDolimID - 1].spriteName = image;
                itemName[table.bDolimID - 1].text = table.sDlRewardName;
            }
        }
        else
        {
            // Without tables, each slot just shows its number from 1 to 12.
            for (int i = 0; i < 12; ++i)
            {
                itemName[i].text = (i + 1).ToString();
            }
        }

        // Cost labels for the two charge options: table entry 4 is the single refill and entry 5
        // the larger one, matching OnRouletteCoinOk.
        if (uiChargeType1 != null)
        {
            Transform trans = uiChargeType1.transform.parent.FindChild("ruby");
            if (trans != null)
            {
                int useRuby = TableHelper.GetUseRuby(4);
                trans.GetComponent<UILabel>().text = useRuby.ToString();
            }
        }

        if (uiChargeType2 != null)
        {
            Transform trans = uiChargeType2.transform.parent.FindChild("ruby");
            if (trans != null)
            {
                int useRuby = TableHelper.GetUseRuby(5);
                trans.GetComponent<UILabel>().text = useRuby.ToString();
            }
        }
    }

    void Update()
    {
        // Runs only during a spin; once time reaches AniTime this block is skipped, so funcEnd
        // fires once per spin.
        if (time < AniTime)
        {
            time = Mathf.Clamp(time + Time.deltaTime, 0f, AniTime);
            // Exact equality holds because the clamp returns AniTime itself on the final frame.
            if (time == AniTime)
            {
                if (funcEnd != null)
                    funcEnd();

                // Re-enables the start button only if coins remain; otherwise it stays disabled
                // until the coin count changes.
                if (Managers.FamilyData.rulletCoin != 0)
                    uiButtonStart.isEnabled = true;

                ngRouletteLight.Glitter();
            }

            // The curve holds rates (SetResult stores angle / MaxAngle); the evaluated rate goes
            // to UICore.ClampRate with the 0 to MaxAngle range to get the board rotation in
            // degrees.
            float fRotate = UICore.ClampRate(animationCurve.Evaluate(time), 0, (float)MaxAngle);
            goBoard.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, fRotate));

            // One added turn maps a small negative angle into 0 to 360 for the light index.
            if (fRotate < 0f)
                fRotate += 360f; 

            // Each slot covers 30 degrees. Example: fRotate -100 becomes 260, 360 - 260 = 100, 100
            // / 30 = 3; fRotate 0 gives 360 / 30 = 12, which SetPosition wraps to light 0.
            ngRouletteLight.SetPosition(((int)(360 - ((int)fRotate % 360))) / 30);
        }

        // A label changes only when its value differs from the cache, so the scale tween plays
        // once per change.
        if (oldGold != Managers.FamilyData.gold)
        {
            oldGold = Managers.FamilyData.gold;
            labelGold.text = string.Format("{0:###,###,##0}", Managers.FamilyData.gold);
            PlayScale(labelGold.gameObject);
        }
        if (oldRuby != Managers.FamilyData.ruby)
        {
            oldRuby = Managers.FamilyData.ruby;
            labelRuby.text = string.Format("{0:###,###,##0}", Managers.FamilyData.ruby);
            PlayScale(labelRuby.gameObject);
        }
        // Compared against startActingPower, not the live stat, so acting power shows up here as
        // roulette rewards are paid.
        if (oldTiara != startActingPower)
        {
            oldTiara = startActingPower;
            labelTiara.text = "x" + startActingPower;
            PlayScale(labelTiara.gameObject);
        }
        // Leaving zero enables the start button and reaching zero disables it; after Show the
        // cache is -1, so only the disable path can apply.
        if (oldRulletCoin != Managers.FamilyData.rulletCoin)
        {
            if (oldRulletCoin == 0)
                uiButtonStart.isEnabled = true;

            if (Managers.FamilyData.rulletCoin == 0)
                uiButtonStart.isEnabled = false;

            oldRulletCoin = Managers.FamilyData.rulletCoin;
            labelRouletteCoin.text = Managers.FamilyData.rulletCoin.ToString();
            PlayScale(labelRouletteCoin.gameObject);
        }
    }

    /// <summary>
    /// Restarts the object's TweenScale, if it has one, to highlight a changed value.
    /// </summary>
    void PlayScale(GameObject go)
    {
        var obms = go.GetComponent<TweenScale>();
        if (obms != null)
        {
            obms.ResetToBeginning();
            obms.PlayForward();
        }
    }

    private bool IsGaming()
    {
        return (time != AniTime);   // 움직이는 중...
    }

    /// <summary>
    /// Escape or close first shuts the charge panel; the roulette itself cannot close during a
    /// spin.
    /// </summary>
    public void OnClose()
    {
        if (goCharge.activeSelf)
        {
            goCharge.SetActive(false);
            return;
        }

        if (IsGaming())
            return;

        Show(false);
    }

    /// <summary>
    /// The button stays disabled until Update ends the spin; nothing happens when CheckCondition
    /// fails.
    /// </summary>
    public void OnStart()
    {
        if (CheckCondition())
        {
            sendPckRullet();

            Managers.Audio.Play(szRulletStartSnd);

            uiButtonStart.isEnabled = false;
        }
    }

    /// <summary>
    /// Called when a reward popup is closed; spins again only while coins remain and the auto
    /// toggle is on.
    /// </summary>
    void funcAuto()
    {
        // With more than four rewards, moves the list to the end opposite the one Show sets with
        // (0, 0).
        if (listItem.Count > 4)
            UICommon.SetDragAmount(scrollView, 0f, 1f);

        if (Managers.FamilyData.rulletCoin == 0)
            return;

        if (uiToggleAuto.value)
            OnStart();
    }

    /// <summary>
    /// Shop buttons are ignored during a spin and hide the roulette before opening the chosen shop
    /// tab.
    /// </summary>
    public void OnGold()
    {
        if (IsGaming())
            return;

        Show(false);
        UIManager.Inst.ngShop.Show(NGShop.eShopTab.Gold);
    }

    public void OnRuby()
    {
        if (IsGaming())
            return;

        Show(false);
        UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
    }

    public void OnTiara()
    {
        if (IsGaming())
            return;

        Show(false);
        UIManager.Inst.ngShop.Show(NGShop.eShopTab.Tiara);
    }

    // 궁중보 충전!!!
    public void OnRouletteCoin()
    {
        if (IsGaming())
            return;

        // Does nothing while the shop reports a purchase in progress; both toggles start cleared
        // so the player must pick one.
        if (UIManager.Inst.ngShop.CheckShopBuying())
            return;

        goCharge.SetActive(true);
        uiChargeType1.value = false;
        uiChargeType2.value = false;
    }

    // toggle 처리... 한 개만 선택 되도록...
    public void OnCheckRuby()
    {
        // Unchecking needs no handling; when both toggles end up checked, the one just clicked
        // (UIToggle.current) stays on.
        if (uiChargeType1.value == false &&
            uiChargeType2.value == false)
            return;

        if (uiChargeType2.value == true && uiChargeType1.value == true)
        {
            if (uiChargeType1 == UIToggle.current)
                uiChargeType2.value = false;
            else if (uiChargeType2 == UIToggle.current)
                uiChargeType1.value = false;
        }
    }

    // 충전 
    public void OnRouletteCoinOk()
    {
        // 선택 되지 않음...
        if (uiChargeType1.value == uiChargeType2.value)
            return;

        goCharge.SetActive(false);

        // Equal toggle values (none or both checked) have already returned, so only one branch
        // below runs; for example, the larger refill needs ruby >= GetUseRuby(5), otherwise the
        // message box points to the ruby shop.
        if (uiChargeType1.value)
        {
            int useRuby = TableHelper.GetUseRuby(4); // for 1회 충전 정보
            if (Managers.FamilyData.ruby >= useRuby)
                sendPckRulletCoinRefill(1);
            else
                MessageBoxAndShop();
        }

        if (uiChargeType2.value)
        {
            int useRuby = TableHelper.GetUseRuby(5); // for 10회 충전 정보
            if (Managers.FamilyData.ruby >= useRuby)
                sendPckRulletCoinRefill(nRefillRuby);
            else
                MessageBoxAndShop();
        }
    }

    /// <summary>
    /// The message box callback opens the ruby shop tab and hides the roulette.
    /// </summary>
    public void MessageBoxAndShop()
    {
        NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(3027), 
            NGMessageBox.eMessageBoxType.okey, delegate(NGMessageBox.eMessageBoxType param)
        {
            UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
            Show(false);
        });
    }

    public void OnRouletteCoinCancel()
    {
        goCharge.SetActive(false);
    }

    /// <summary>
    /// True for any nonzero coin count.
    /// </summary>
    public bool IsNew()
    {
        return (Managers.FamilyData.rulletCoin != 0);
    }

    /// <summary>
    /// Roulette mode is set only when a request is sent; SetResult clears it.
    /// </summary>
    void sendPckRullet()
    {
        if (Managers.Packet != null)
        {
            Managers.Packet.sendItemRullet();

            // 룰렛 모드 설정
            Managers.FamilyData.child.bRouletteMode = true;
        }
    }

    /// <summary>
    /// byResult is the slot id from 1 to 12 and the key into the roulette table; an id not in the
    /// table skips the reward but the board still spins.
    /// </summary>
    public void SetResult(byte byResult)
    {
        if (Managers.table != null)
        {
            GameTableStruct.RULLET_TABLE tbl = null;
            if (Managers.table.m_tbl_Rullet.TryGetValue((int)byResult, out tbl))
            {
                // Captured by the callbacks below, so the count is fixed when the result arrives.
                int nRewardCount = (int)tbl.dDlRewardCount;
                // The row is created and listed now but shown only in the reward callback, so it
                // appears after the board stops.
                RewardItem rewardItem = (RewardItem)Instantiate(baseRewardItem);
                rewardItem.transform.parent = gridItem.transform;
                listItem.Add(rewardItem);

                switch (tbl.bDlRewardType)
                {
                    default:
                    // Empty and unknown reward types leave funcEnd null, so no popup is shown and
                    // funcAuto is not reached.
                    case 0 /*REWARD_NONE*/: funcEnd = null; break;      // 꽝...

                    case 1 /*REWARD_ACTING_POWER*/:         // 활동력, Not 인벤 사용
                        funcEnd = delegate()
                        {
                            // Acting power is capped at 999: for example, 995 + 10 sets the stat
                            // to 999 and shows a message instead of the reward row; this branch
                            // does not call funcAuto, so auto spinning stops.
                            if (Managers.FamilyData.child.actingPower + nRewardCount > 999)
                            {
                                NGStatus.ActingPower = 999;
                                UIManager.Inst.ngMessageBox.Open(StringDefine.Get(3500),
                                    StringDefine.Get(1203), NGMessageBox.eMessageBoxType.okey, null);
                            }
                            else
                            {
                                rewardItem.Set(5020004, nRewardCount);
                                rewardItem.gameObject.SetActive(true);
                                gridItem.Reposition();

                                // 활동력 수치가 즉시 반영되지는 않도록 처리
                                startActingPower += (short)nRewardCount;
                                UIManager.Inst.ngReward.AddTiara(nRewardCount);
                                UIManager.Inst.ngReward.ShowReward(StringDefine.Get(115), delegate()
                                {
                                    funcAuto();
                                });
                            }
                        };
                        break;

                    case 2 /*REWARD_GOLD*/:         // 골드, Not 인벤 사용
                        funcEnd = delegate()
                        {
                            rewardItem.Set(5010016, nRewardCount);   // 골드 아이템 번호 명시
                            rewardItem.gameObject.SetActive(true);
                            gridItem.Reposition();

                            // Updated locally, so Update's label check shows the new gold at once.
                            Managers.FamilyData.gold += (short)nRewardCount;
                            UIManager.Inst.ngReward.AddGold(nRewardCount);
                            UIManager.Inst.ngReward.ShowReward(StringDefine.Get(115), delegate()
                            {
                                funcAuto();
                            });
                        };
                        break;

                    case 3 /*REWARD_LOVE*/:         // 애정, Not 인벤 사용
                        // Love rewards get an empty callback: no row, no popup and no funcAuto.
                        funcEnd = delegate()
                        {
                        };
                        break;

                    case 4 /*REWARD_COOK*/:         // 요리, Not 인벤 사용
                        // Cook rewards go to the reward popup without adding a row to the list.
                        funcEnd = delegate()
                        {
                            UIManager.Inst.ngReward.AddSociality(nRewardCount);
                            UIManager.Inst.ngReward.ShowReward(StringDefine.Get(115), delegate()
                            {
                                funcAuto();
                            });
                        };
                        break;

                    case 5 /*REWARD_ITEM*/:         // 장비, 인벤 사용
                        funcEnd = delegate()
                        {
                            rewardItem.Set((int)tbl.dDlReward, (int)tbl.dDlRewardCount);
                            rewardItem.gameObject.SetActive(true);
                            gridItem.Reposition();

                            UIManager.Inst.ngReward.AddItem((int)tbl.dDlReward);
                            UIManager.Inst.ngReward.ShowReward(StringDefine.Get(115), delegate()
                            {
                                funcAuto();
                            });
                        };
                        break;

                    case 6 /*REWARD_TYPE_RUBY*/:    // 루비, Not 인벤 사용
                        funcEnd = delegate()
                        {
                            rewardItem.Set(5000006, nRewardCount);   // 루비 아이템 번호 명시 
                            rewardItem.gameObject.SetActive(true);
                            gridItem.Reposition();

                            Managers.FamilyData.ruby += (short)nRewardCount;
                            UIManager.Inst.ngReward.AddRuby(nRewardCount);
                            UIManager.Inst.ngReward.ShowReward(StringDefine.Get(115), delegate()
                            {
                                funcAuto();
                            });
                        };
                        break;

                    case 7 /*REWARD_ROULETTE_TICKET*/:   // 룰렛 코인
                        // Raising the coin count lets funcAuto continue and lets Update's coin
                        // check enable the start button.
                        funcEnd = delegate()
                        {
                            Managers.FamilyData.rulletCoin += (short)nRewardCount;
                            UIManager.Inst.ngReward.AddRouletteCoin(nRewardCount);
                            UIManager.Inst.ngReward.ShowReward(StringDefine.Get(115), delegate()
                            {
                                funcAuto();
                            });
                        };
                        break;
                }
            }
        }

        // Restarts the spin clock; AniTime is the time of the curve's last key, so a spin lasts as
        // long as the curve.
        time = 0f;
        AniTime = animationCurve[animationCurve.length - 1].time;

        float _Position = 1f / MaxAngle;
        goBoard.transform.localRotation.Set(0f, 0f, 0f, 1f);

        Keyframe kf2 = animationCurve[animationCurve.length - 1];
        // Moves the last key to the winning slot with a jitter of -13 to 12 degrees (int
        // Random.Range excludes its maximum). Example: byResult 4 with jitter 0 gives 360 - 90 =
        // 270, stored as -270 / 1800 = -0.15.
        kf2.value = ((360f - ((byResult - 1) * 30f + UnityEngine.Random.Range(-13, 13)))) * -_Position;
        int test = animationCurve.MoveKey(animationCurve.length - 1, kf2);

        // 룰렛 모드 해제
        Managers.FamilyData.child.bRouletteMode = false;
    }

    /// <summary>
    /// Hiding only deactivates the popup and unregisters Escape; showing resets the label caches,
    /// the start button, the auto toggle, the reward list and the scroll position, then writes
    /// fresh label text.
    /// </summary>
    public void Show(bool bShow)
    {
        gameObject.SetActive(bShow);
        UIManager.Inst.ShowUI(UIManager.NGType.Roulette, bShow);
        UIManager.Inst.SetEscClose(UIManager.NGType.Roulette, bShow, OnClose);

        if (!bShow)
            return;

        startActingPower = NGStatus.ActingPower;
        oldGold = oldRuby = oldTiara = oldRulletCoin = -1;
        uiButtonStart.isEnabled = true;
        uiToggleAuto.value = false;

        foreach (var obj in listItem)
            Destroy(obj.gameObject);
        listItem.Clear();

        UICommon.SetDragAmount(scrollView, 0f, 0f);

        Vector3 pos = scrollView.transform.localPosition;
        pos.y = 0;
        scrollView.transform.localPosition = pos;

        if (scrollView.panel)
            scrollView.panel.clipOffset = Vector2.zero;

        labelGold.text = string.Format("{0:###,###,##0}", Managers.FamilyData.gold);
        labelRuby.text = string.Format("{0:###,###,##0}", Managers.FamilyData.ruby);
        labelTiara.text = "x" + startActingPower;
        labelRouletteCoin.text = Managers.FamilyData.rulletCoin.ToString();
    }

    bool CheckCondition()
    {
        // A spin needs at least one free inventory slot; otherwise the message box offers the shop
        // on ok.
        int nCount = EntityMgr.Instance.playerInventory.GetEmptySlotCount();
        if (nCount <= 0)
        {
            NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(1061), 
                NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
            {
                if (param == NGMessageBox.eMessageBoxType.okey)
                    UIManager.Inst.LoadShopPopup(true);
            });
            return false;
        }

        return true;
    }

    /// <summary>
    /// Asks for a ruby refill when fewer than nRefillRuby rubies are held, otherwise buys one coin.
    /// </summary>
    public void funcRulletCoinRefill(NGMessageBox.eMessageBoxType type)
    {
        if (type == NGMessageBox.eMessageBoxType.okey)
        {
            if (Managers.FamilyData.ruby < nRefillRuby)
                Managers.uiRubyManager.RefillRubyCount(gameObject, nRefillRuby);
            else
                sendPckRulletCoinRefill(1);
        }
    }

    // 게임내 구매는 보통 1개
    void sendPckRulletCoinRefill(byte count)
    {
        if (Managers.Packet != null)
            Managers.Packet.sendItemBuyRulletCoin(count);
    }
}
