// 펫 이동 종류 (PET_TABLE.dPetMoveType: 1 걷기, 2 비행), 알
public enum ePetType
{
	None = 0,
	LandPet = 1,
	FlyPet = 2,
	Egg = 3,
}
