// 방에 나와 있는 펫의 먹이 상태 (NGPetSNG)
public enum ePetState
{
	None,
	Hungry,
	Eat,
	Ing,
	Complete,
	FriendHelp,
	Menu,
}
