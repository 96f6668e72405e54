// 이 클라이언트의 서비스 구분: 국가(다운로드 경로, 테스트 결제 여부)와 결제 스토어.
public class SectManager
{
	public static readonly NATION_ID eNationID = NATION_ID.eNI_Default;
	public static readonly STORE_ID eStoreID = STORE_ID.eSI_AOS_Google;
}
