// 알의 종류 (딸의 희망 직업 byHopeSelect, 이름은 StringDefine 20021~20026)
public enum eEggType
{
	RedTail = 1,
	YellowTail,
	WhiteTail,
	BlueTail,
	GoldTail,
	BlackTail,
}
