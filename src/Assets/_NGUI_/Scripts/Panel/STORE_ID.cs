// 결제 스토어 (SectManager.eStoreID). 구글 스토어 이름들은 모두 기본값 0.
public enum STORE_ID
{
	eSI_AOS_Google = 0,
	eSI_AOS_GooglePlay = 0,
	eSI_AOS_GoogleMarket = 0,
	eSI_AndroidMarket = 0,
	eSI_AOS_Naver = 1,
}
