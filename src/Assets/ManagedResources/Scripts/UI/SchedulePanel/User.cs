// 사용자 정보의 값 (성별: FriendData.bySex)
public static class User
{
	public enum E_GENDER
	{
		Male = 1,
		Female = 2,
	}
}
