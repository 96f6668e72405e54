// 공용 정의: 구매 재화 (ITEM_TABLE.bCostType)
public class GeneralDefine
{
	public enum CurrencyType
	{
		GOLD = 1,
		RUBY = 2,
	}
}
