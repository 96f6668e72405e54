// URLData.OpenURL 이 여는 주소 (urlCustom 은 덧붙인 주소 그대로)
public enum eURLData
{
	urlCoupon,
	urlHomepage,
	urlNotice,
	urlFacebook,
	urlMenual,
	urlEvent,
	urlQnA,
	urlReview,
	urlCustom,
}
