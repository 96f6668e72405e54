// 펫 창의 메뉴 상태 (NGPetPanel)
public enum ePetMenu
{
	Select,
	Hatching,
	Enchant,
	Compose,
	OptionChange,
	Result,
}
