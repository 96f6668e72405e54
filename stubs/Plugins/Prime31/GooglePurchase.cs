// Stand-in for Prime31's GooglePurchase: one purchase as the billing service reports it.
public class GooglePurchase
{
	public string productId;
	public string orderId;
	public long purchaseTime;
	public string originalJson;
	public string signature;
}
