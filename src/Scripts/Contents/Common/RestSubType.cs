// 쉬기 스케줄의 종류 (CommunicationHelper.GetRestCost)
public enum RestSubType
{
	Vacance = 1,
	Free,
	Rest,
	Cure,
}
