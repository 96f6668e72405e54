// FriendData.dwKF_Score 의 인덱스
public enum eKFGameType
{
	Sum = 0,
	PangPang = 1,
	SeSeSe = 2,

	/// <summary>
	/// Each alias has its base name's value, giving the same index.
	/// </summary>
	KF_GAMEALL = Sum,
	KF_MORPHINGDRESS_GAME = PangPang,
	KF_QUIZ_GAME = SeSeSe,
}
