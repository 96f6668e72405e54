// 펫 결과 창의 종류 (NGPetResultPanel)
public enum ePetResult
{
	Merge,
	Enchant,
	OptionChange,
}
