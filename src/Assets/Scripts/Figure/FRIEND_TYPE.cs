// FriendData.friendType 값
public static class FRIEND_TYPE
{
	public const byte KAKAO = FriendData.Kakao;
	public const byte GAME = FriendData.Game;
	public const byte FT_GUEST = KakaoProfile.FriendType.MINI_MOM;	// 도우미로 온 손님 (선호 아이콘)
}
