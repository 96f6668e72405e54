using UnityEngine;

// 캐릭터 공통 정의 (애니메이션 이름, 레이어)
public class CharacterCommon
{
	public const string szPlayerIdleAnimation		= "Gact_Basic";
	public const string szPlayerIdleAnimationDress	= "Gact_Basic_Dress";

	// 기본 대기 애니메이션 클립 (로드되면 설정)
	public static AnimationClip idleClip;

	public const int POCO = 10;		// 오브젝트
	public const int POCX = 11;		// 캐릭터
	public const int CharCover = 12;	// 캐릭터를 가리면 숨기는 오브젝트

	public const int POCOMask				= 1 << POCO;
	public const int POCXMask				= 1 << POCX;
	public const int CharCoverObjHideMask	= 1 << CharCover;
	public const int WalkableMask			= 1;	// NavMesh Walkable 영역
}
