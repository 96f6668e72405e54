// 펫 이동 종류 (PET_TABLE.dPetMoveType: 1 걷기, 2 비행), 알
public enum ePetType
{
	None = 0,
	LandPet = 1,
	FlyPet = 2,
	Egg = 0,		// 펫 이동 종류가 없다: 먹이를 먹지 않는다 (NGPetPanel 의 petType != 0)
}
