// Stand-in for Prime31's GoogleSkuInfo: a product's details in an inventory answer (the stand-in store lists none).
public class GoogleSkuInfo
{
}
