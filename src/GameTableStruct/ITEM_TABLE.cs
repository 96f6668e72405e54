/*
 * Holds one row of an item table as public fields and turns its coded byte values into display
 * data. RateColor maps the rate code to a Unity color, while RateName, BodyName, TypeName,
 * MaterialName and OptionName each map one code to a fixed integer key and return whatever
 * StringDefine.Get gives for that key. Codes that no case covers yield white or an empty string,
 * and no lookup is made for them. No method writes a field, so the helpers can be called in any
 * order and as often as needed.
 */
using UnityEngine;
using System;

namespace GameTableStruct
{
    /// <summary>
    /// Marking the class serializable lets Unity and .NET serializers read and write all of the
    /// public fields below as one record.
    /// </summary>
    [System.Serializable]
    public class ITEM_TABLE
    {
	    public uint dwID;
	    public string szName;
	    public byte byItemType;
	    public byte bTapType;
	    public ushort wDuration;
	    public byte bItemRate;
	    public byte bCounter;
	    public byte bCostType;
	    public uint dwBuyPrice;
	    public uint dwFriendBuyString;
	    public uint dwSellPrice;
	    public byte bMaterial;
	    public byte bReqJob;
	    public byte bReqAge;
	    public byte bReqBody;
	    public ushort wReqPhysics;
	    public ushort wReqMagic;
	    public ushort wReqSocial;
	    public ushort wReqHouseWork;
	    public byte bReqAbility;
	    public ushort wReqAbilityValue;
	    public byte bFamilyIndex;
        public byte inheritType;
	    public uint dwIconNumber;
	    public string szItemModelName;
	    public string szExplanation;
        public string szInterpretation;
	    public byte bTrade;
	    public byte bPremium;
	    public byte bAuction;
	    public byte bdestory;
	    public byte bSell;
	    public byte bCounterable;
	    public byte bBank;
	    public byte bOptionMinCounter;
	    public byte bOptionMaxCounter;
	    public byte bBasicOptionType01;
	    public int IBasicOptionValue01;
	    public byte bBasicOptionType02;
	    public int IBasicOptionValue02;
	    public byte bBasicOptionType03;
	    public int IBasicOptionValue03;
	    public byte bBasicOptionType04;
	    public int IBasicOptionValue04;
	    public byte bItemDressType;
	    public uint dwSupplyCount;
	    public byte bItemusearea;
	    public byte bItemLineUp;
	    public byte bFamItem;
	    /// <summary>
	    /// The empty constructor leaves every field at its default, numbers at 0 and strings at
	    /// null, so rows are filled in after construction.
	    /// </summary>
	    public ITEM_TABLE() 
	    {
	    }

        /// <summary>
        /// Maps bItemRate to a colour by rate code alone; the result is a new value each call, so
        /// changing it does not touch the row.
        /// </summary>
        public Color RateColor()
        {
            // White is the fallback for any rate outside 1 to 4, including 0, so unrated rows look
            // like rate 1.
            Color RateColor = Color.white;

            switch (bItemRate)
            {
                case 1:
                    // 255/255 is integer division and gives exactly 1, so this is opaque white,
                    // the same as the fallback.
                    RateColor = new Color(255/255, 255/255, 255/255, 255/255);
                    break;
                case 2:
                    // Only the f-suffixed terms are fractional: 200/255f is about 0.784, and 0/255
                    // is integer 0, giving RGBA (0, 0.784, 1, 1).
                    RateColor = new Color(0/255, 200/255f, 255/255, 255/255);
                    break;
                case 3:
                    // Integer division again yields whole channels, giving opaque yellow (1, 1, 0,
                    // 1).
                    RateColor = new Color(255/255, 255/255, 0/255, 255/255);
                    break;
                case 4:
                    // 200/255f and 100/255f give about 0.784 and 0.392, so the colour is (0.784,
                    // 0.392, 1, 1).
                    RateColor = new Color(200/255f, 100/255f, 255/255, 255/255);
                    break;
            }

            return RateColor;
        }

        /// <summary>
        /// Uses the same rate codes as RateColor: 1 to 4 map to keys 154 to 157, so rate 3 looks up
        /// 156; any other code returns an empty string.
        /// </summary>
        public string RateName()
        {
            string rateName = string.Empty;

            switch (bItemRate)
            {
                case 1:
                    rateName = StringDefine.Get(154);
                    break;
                case 2:
                    rateName = StringDefine.Get(155);
                    break;
                case 3:
                    rateName = StringDefine.Get(156);
                    break;
                case 4:
                    rateName = StringDefine.Get(157);
                    break;
            }
            return rateName;
        }

        /// <summary>
        /// Body codes 1 to 3 map to keys 213 to 215; 0 or any higher code returns an empty string
        /// without a lookup.
        /// </summary>
        public string BodyName()
        {
            string bodyType = string.Empty;
            switch (bReqBody)
            {
                case 1:
                    bodyType = StringDefine.Get(213);
                    break;
                case 2:
                    bodyType = StringDefine.Get(214);
                    break;
                case 3:
                    bodyType = StringDefine.Get(215);
                    break;
            }

            return bodyType;
        }

        /// <summary>
        /// Forwards this row's byItemType to the static overload, so one mapping serves both rows
        /// and callers that hold only a raw code.
        /// </summary>
        public string TypeName()
        {
            return TypeName(byItemType);
        }

        /// <summary>
        /// Each listed ItemType member gets its own key, 1001 to 1028 in case order; a code
        /// matching none of them returns an empty string. The members are cast to byte for the case
        /// labels, so two members with the same byte value would be rejected by the compiler as
        /// duplicate cases.
        /// </summary>
        public static string TypeName(byte _byItemType)
        {
            string typeName = string.Empty;

            switch (_byItemType)
            {
                case (byte)ItemType.KitchenUsed:	// 주방용품
                    typeName = StringDefine.Get(1001);
                    break;
                case (byte)ItemType.ExercisingTools:	// 운동용품
                    typeName = StringDefine.Get(1002);
                    break;
                case (byte)ItemType.Food:	// 식 자재
                    typeName = StringDefine.Get(1003);
                    break;
                case (byte)ItemType.DecoratingItem:	// 장식용품
                    typeName = StringDefine.Get(1004);
                    break;
                case (byte)ItemType.House:	// 집
                    typeName = StringDefine.Get(1005);
                    break;
                case (byte)ItemType.BookShelf:	// 책장
                    typeName = StringDefine.Get(1006);
                    break;
                case (byte)ItemType.Bed:	// 침대
                    typeName = StringDefine.Get(1007);
                    break;
                case (byte)ItemType.Window:	// 창문
                    typeName = StringDefine.Get(1008);
                    break;
                case (byte)ItemType.Ground:	// 바닥
                    typeName = StringDefine.Get(1009);
                    break;
                case (byte)ItemType.Wall:	// 벽
                    typeName = StringDefine.Get(1010);
                    break;
                case (byte)ItemType.waist:	// 허리
                    typeName = StringDefine.Get(1011);
                    break;
                case (byte)ItemType.Necktie:	// 목부분
                    typeName = StringDefine.Get(1012);
                    break;
                case (byte)ItemType.Headwear:	// 머리부분
                    typeName = StringDefine.Get(1013);
                    break;
                case (byte)ItemType.Costume:	// 의상
                    typeName = StringDefine.Get(1014);
                    break;
                case (byte)ItemType.LegSocks:	// 양말,스타킹
                    typeName = StringDefine.Get(1015);
                    break;
                case (byte)ItemType.Shoes:	// 신발
                    typeName = StringDefine.Get(1016);
                    break;
                case (byte)ItemType.Ground2:	// 바닥2
                    typeName = StringDefine.Get(1017);
                    break;
                case (byte)ItemType.FamilySet:	// 가족 세트
                    typeName = StringDefine.Get(1018);
                    break;
                case (byte)ItemType.Underwear:	// 속옷
                    typeName = StringDefine.Get(1019);
                    break;
                case (byte)ItemType.TableCloth:	// 식탁보
                    typeName = StringDefine.Get(1020);
                    break;
                case (byte)ItemType.Scholarship:	// 장학금
                    typeName = StringDefine.Get(1021);
                    break;
                case (byte)ItemType.Material:	// 재료
                    typeName = StringDefine.Get(1022);
                    break;
                case (byte)ItemType.Production:	// 생산품
                    typeName = StringDefine.Get(1023);
                    break;
                case (byte)ItemType.Recipe:	// 레시피
                    typeName = StringDefine.Get(1024);
                    break;
                case (byte)ItemType.Inheritance:	// 상속 아이템
                    typeName = StringDefine.Get(1025);
                    break;
                case (byte)ItemType.GFTItem:	// 우정 아이템
                    typeName = StringDefine.Get(1026);
                    break;
                case (byte)ItemType.Guitar:	// 기타
                    typeName = StringDefine.Get(1027);
                    break;
                case (byte)ItemType.Picture:	// 그림
                    typeName = StringDefine.Get(1028);
                    break;
            }
            return typeName;
        }

        /// <summary>
        /// Material codes 1 to 5 map to keys 1031 to 1035, so material 2 looks up 1032; anything
        /// else returns an empty string.
        /// </summary>
        public string MaterialName()
        {
            string matType = string.Empty;
            switch (bMaterial)
            {
                case 1:
                    matType = StringDefine.Get(1031);
                    break;
                case 2:
                    matType = StringDefine.Get(1032);
                    break;
                case 3:
                    matType = StringDefine.Get(1033);
                    break;
                case 4:
                    matType = StringDefine.Get(1034);
                    break;
                case 5:
                    matType = StringDefine.Get(1035);
                    break;
            }

            return matType;
        }

        /// <summary>
        /// Builds the lookup key by adding 10000 to the option type after folding values above 100
        /// down by 100.
        /// </summary>
        public string OptionName(int byOptionType)
        {
            string name = string.Empty;

            // Zero means no option, so it returns the empty string before any lookup.
            if(byOptionType == 0)
                return name;

            // 만약 종족속성이면 100~200까지 속성값을 가지는데 예. 100 : 종족공격력, 103 : 종족 공격력. 그래서 원래 종족속성 바꿔줌. (엑셀폴더에서 확인해보면됨)
            if (byOptionType > 100)
            {
                // Only values strictly above 100 are reduced: 103 becomes 3 and looks up 10003,
                // while 100 itself is left alone and looks up 10100. Negative values pass through
                // unchanged and give keys below 10000.
                byOptionType -= 100;
            }

            // For a plain option such as 5 the key is 10005, the same key its folded form 105
            // reaches.
            name = StringDefine.Get(byOptionType + 10000);
            
            return name;
        }
    }

}
