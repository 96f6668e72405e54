// 딸의 혈액형 (ChildData.blood, 문자열 4001 ~ 4004)
public enum ChildConditionType
{
	A = 1,
	B = 2,
	AB = 3,
	O = 4,
}
