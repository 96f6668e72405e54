/*
 * Lets the player pick a quantity of an item to buy, sell or use, shows the resulting price, and
 * passes the chosen count to a callback from the caller. One of SetBuyInfo, SetSellInfo or
 * SetUseInfo must run first. Each one stores the mode, the item row and the callback, then does
 * one of three things: it calls back at once with 1, returns without showing anything, or fills
 * the input and shows the box. Typing, the arrows and the max button all go through CalcPrice,
 * which caps the count at numberMax and redraws the price. OnClickOK checks inventory room in Buy
 * mode, caps the count in Use mode, hides the box and calls back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using UnityEngine;
using System.Collections.Generic;



public class NumberBox : MonoBehaviour
{
    public enum NumberBoxType : int
    {
        Buy,
        Sell,
        Use,
    }

    /// <summary>
    /// Item row for the current mode. CalcPrice and OnClickOK read its cost type, prices, stack
    /// size (bCounter) and family flag.
    /// </summary>
    GameTableStruct.ITEM_TABLE _tblItem;

    public UIInput inputNumber;
    public UILabel labelPriceTitle;
    public UILabel labelPrice;
    public UISprite spritePriceType;

    public UIEventListener listenerOK;
    public UIEventListener listenerCancel;
    public UIEventListener listenerMax;
    public UIEventListener listenerLeft;
    public UIEventListener listenerRight;

    NumberBoxType numberBoxType;
    System.Action<int> callback;

    /// <summary>
    /// Upper bound for the count, used by CalcPrice, the arrow buttons and OnClickMax. SetSellInfo
    /// and SetUseInfo always overwrite it, but SetBuyInfo assigns it only inside its cost-type
    /// switch.
    /// </summary>
    int numberMax = 1;

    void Awake()
    {
        listenerOK.onClick = OnClickOK;
        listenerCancel.onClick = OnClickCancel;
        listenerLeft.onClick = OnClickLeft;
        listenerRight.onClick = OnClickRight;
        if (listenerMax)
            listenerMax.onClick = OnClickMax;

        // Typed characters other than digits are dropped by returning '\0', so a minus sign or a
        // letter cannot be typed.
        inputNumber.onValidate = (text, charIndex, addedChar) =>
        {
            if (char.IsDigit(addedChar))
                return addedChar;

            return '\0';
        };

        // Each change of the input reruns CalcPrice, which reapplies the numberMax cap and
        // refreshes the price label.
        EventDelegate.Set(inputNumber.onChange, () =>
        {
            CalcPrice();
        });
    }

    public void SetBuyInfo(GameTableStruct.ITEM_TABLE item, System.Action<int> callback)
    {
        numberBoxType = NumberBoxType.Buy;

        _tblItem = item;
        this.callback = callback;

        if (_tblItem == null)
            return;

        // With bCounter 0 the method returns early: the callback is not called and the box stays
        // hidden.
        if (_tblItem.bCounter == 0) // 중첩이 가능하지 않을때
            return;
        
        // A stack size of 1 or a ruby cost needs no quantity, so 1 is reported straight to the
        // callback and the box is never shown.
        if(_tblItem.bCounter == 1 || _tblItem.bCostType == (byte)GeneralDefine.CurrencyType.RUBY) // 중첩 필요가 없는 아이템
        {
            if (callback != null)
                callback(1);

            return;
        }

        switch (_tblItem.bCostType)
        {
            case (byte)GeneralDefine.CurrencyType.GOLD:
                spritePriceType.spriteName = "MUI_shopicon01";
                // The cap is how many discounted units the family gold covers, by integer
                // division. For example, 1050 gold at a discounted price of 100 gives 10.
                numberMax = Managers.FamilyData.gold / (int)PanelItemInfo.GetDiscountPrice(_tblItem);
                break;
            case (byte)GeneralDefine.CurrencyType.RUBY:
                spritePriceType.spriteName = "MUI_shopicon02";
                numberMax = Managers.FamilyData.ruby / (int)_tblItem.dwBuyPrice;
                break;
        }

        // If not even one unit is affordable, the box stays hidden and no callback is made.
        if (numberMax == 0)
            return;

        inputNumber.value = "1";

        CalcPrice();

        labelPriceTitle.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    public void SetSellInfo(InvenItem invenItem, System.Action<int> callback)
    {
        numberBoxType = NumberBoxType.Sell;

        var equipItem = invenItem.GetEquipItem();
        _tblItem = invenItem.GetItemTable();
        this.callback = callback;


        if (_tblItem == null)
            return;

        if(_tblItem.bCounter == 0)
        {
            return;
        }

        // Selling a non-stacking item, or a stack of 1 or fewer, needs no choice, so 1 is reported
        // directly.
        if (_tblItem.bCounter == 1 || equipItem.sItemCount <= 1)
        {
            if (callback != null)
                callback(1);

            return;
        }

        spritePriceType.spriteName = "MUI_shopicon01";
        // Selling defaults to the whole stack. A stack of 7 makes both numberMax and the starting
        // value 7.
        numberMax = equipItem.sItemCount;

        inputNumber.value = numberMax.ToString();

        CalcPrice();

        labelPriceTitle.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    public void SetUseInfo(int itemID, int numberMax, System.Action<int> callback)
    {
        numberBoxType = NumberBoxType.Use;

        Managers.table.m_tbl_Item.TryGetValue(itemID, out _tblItem);
        this.callback = callback;
        // The caller's limit is stored before the early returns below, so it is set even when the
        // box never opens.
        this.numberMax = numberMax;

        if (_tblItem == null)
            return;

        if (_tblItem.bCounter == 0)
            return;

        if (_tblItem.bCounter == 1 || _tblItem.bCostType == (byte)GeneralDefine.CurrencyType.RUBY) 
        {
            if (callback != null)
                callback(1);

            return;
        }

        // Two specific item ids get their own icon and a visible price title. Any other item hides
        // the title, and CalcPrice then shows only the count.
        switch(_tblItem.dwID)
        {
            case 2005001:
                spritePriceType.spriteName = "2005001_01";
                labelPriceTitle.gameObject.SetActive(true);
                break;
            case 2005002:
                spritePriceType.spriteName = "2005002_01";
                labelPriceTitle.gameObject.SetActive(true);
                break;
            default:
                labelPriceTitle.gameObject.SetActive(false);
                break;
        }

        if (numberMax == 0)
            return;

        // Use mode starts with an empty field. The parse in CalcPrice fails, so the label shows 0
        // until a number is entered.
        inputNumber.value = string.Empty;

        CalcPrice();

        gameObject.SetActive(true);
    }

    void OnClickOK(GameObject o)
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }
        // Text that does not parse, or a value of 0, makes OK do nothing: the box stays open and
        // no callback runs.
        int number = 1;
        if (int.TryParse(inputNumber.value, out number) && number != 0)
        {
            if(numberBoxType == NumberBoxType.Buy)
            {
                int emptyCount;
                int currentEmptyCount;
                // Family items and regular items are counted against separate slot pools.
                if(_tblItem.bFamItem == 1)
                {
                    emptyCount = EntityMgr.Instance.playerInventory.GetEmptyFamilySlotCount();
                    currentEmptyCount = EntityMgr.Instance.playerInventory.GetEmptyFamilySlotCount((int)_tblItem.dwID);
                }
                else
                {
                    emptyCount = EntityMgr.Instance.playerInventory.GetEmptySlotCount();
                    currentEmptyCount = EntityMgr.Instance.playerInventory.GetEmptySlotCount((int)_tblItem.dwID);
                }

                // The count returned for this item id is subtracted first, and the rest must fit
                // in the empty slots times the stack size. With 25 requested, 5 for the id, 2
                // empty slots and a stack size of 10, the test is 20 > 20, which is false, so the
                // purchase goes ahead. A request of 26 fails.
                if(number - currentEmptyCount > emptyCount * _tblItem.bCounter)
                {
                    if(_tblItem.bFamItem == 1)
                    {
                        NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(91), NGMessageBox.eMessageBoxType.okey);
                    }
                    else
                    {
                        // Regular items get an OK/cancel prompt, and OK closes this box and opens
                        // the storage UI. In both branches the callback is skipped.
                        NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1099), NGMessageBox.eMessageBoxType.okeycancel, (param) => {
                            if(param == NGMessageBox.eMessageBoxType.okey)
                            {
                                gameObject.SetActive(false);
                                UIManager.Inst.ngStorage.Show(true);
                            }
                        });
                    }

                    return;
                }
            }
            else if(numberBoxType == NumberBoxType.Use)
            {
                if(number > numberMax)
                {
                    number = numberMax;
                }
            }

            gameObject.SetActive(false);

            if (callback != null)
                callback(number);
        }
    }

    /// <summary>
    /// Builds a list of chunks that sums to number. It takes the sizes in listNumber in order,
    /// removing them from the caller's list, then uses maxNumber-sized chunks, and the last chunk
    /// holds the remainder. If number already equals the list's sum, the same list object is
    /// returned. For example, [3,4] with max 10 and number 20 gives [3,4,10,3].
    /// </summary>
    List<int> SplitNumber(List<int> listNumber, int maxNumber, int number)
    {
        List<int> returnNumberList = new List<int>();

        int totalCounter = 0;
        foreach (var num in listNumber)
        {
            totalCounter += num;
        }

        if (number == totalCounter)
            return listNumber;

        while(number > 0)
        {
            int count = maxNumber;
            if(listNumber.Count > 0)
            {
                count = listNumber[0];
                listNumber.RemoveAt(0);
            }

            if(number >= count)
            {
                number -= count;
                returnNumberList.Add(count);  
            }
            else
            {
                returnNumberList.Add(number);
                number = 0;
            }
        }

        return returnNumberList;
    }
    public void OnClickCancel(GameObject o)
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }
        gameObject.SetActive(false);
    }

    void OnClickMax(GameObject o)
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }
        inputNumber.value = numberMax.ToString();
        CalcPrice();
    }
    void OnClickLeft(GameObject o)
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }

        int count;
        // Text that does not parse resets to 1. Otherwise the count drops by one, kept within
        // 1..numberMax.
        if (int.TryParse(inputNumber.value, out count))
            count = Mathf.Clamp(count - 1, 1, numberMax);
        else
            count = 1;

        inputNumber.value = count.ToString();

        CalcPrice();
    }

    void OnClickRight(GameObject o)
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }

        int count;
        // The same as OnClickLeft, but it adds one, so repeated clicks stop at numberMax.
        if (int.TryParse(inputNumber.value, out count))
            count = Mathf.Clamp(count + 1, 1, numberMax);
        else
            count = 1;

        inputNumber.value = count.ToString();

        CalcPrice();
    }

    public void CalcPrice()
    {
        int input;
        // The count is capped only from above. If the text does not parse, TryParse sets input to
        // 0, so the price shows 0.
        if (int.TryParse(inputNumber.value, out input) && input > numberMax)
        {
            input = numberMax;
            inputNumber.value = input.ToString();
        }

        if (numberBoxType == NumberBoxType.Buy)
        {
            // Gold uses the discounted unit price and ruby uses the table buy price. Any other
            // cost type leaves the label as it was.
            switch (_tblItem.bCostType)
            {
                case (byte)GeneralDefine.CurrencyType.GOLD:
                    labelPrice.text = (PanelItemInfo.GetDiscountPrice(_tblItem) * input).ToString();
                    break;
                case (byte)GeneralDefine.CurrencyType.RUBY:
                    labelPrice.text = (_tblItem.dwBuyPrice * input).ToString();
                    break;
            }
        }
        else if (numberBoxType == NumberBoxType.Sell)
        {
            labelPrice.text = (_tblItem.dwSellPrice * input).ToString();
        }
        else if (numberBoxType == NumberBoxType.Use)
        {
            labelPrice.text = input.ToString();
        }
    }
}
