// 사용자 프로필 (계정 ID, 표시 이름, 프로필 이미지 주소, 가문 이름)
public class KakaoProfile
{
	// 친구 종류 (FriendData.friendType)
	public static class FriendType
	{
		public const byte KAKAO = 1;
		public const byte GAME = 2;
		public const byte MINI_MOM = 3;
	}

	public string szUserID = string.Empty;
	public string szKakaoProfileName = string.Empty;
	public string szImgUrl = string.Empty;
	public string familyName = string.Empty;
	public bool bBlockMsg;		// 메시지 수신 거부
	public bool uninstall;		// 게임을 설치하지 않은(정보만 있는) 친구
	public string userKey = string.Empty;	// 메시지를 보낼 때 쓰는 사용자 키
	public int kakaoNickName;	// 메시지 문구 번호

	public KakaoProfile(string szUserID, string szKakaoProfileName, string szImgUrl, bool bBlockMsg, bool uninstall)
	{
		this.szUserID = szUserID;
		this.szKakaoProfileName = szKakaoProfileName;
		this.szImgUrl = szImgUrl;
		this.bBlockMsg = bBlockMsg;
		this.uninstall = uninstall;
	}

	// 계정 ID
	public string _szAccountId
	{
		get { return szUserID; }
	}
}
