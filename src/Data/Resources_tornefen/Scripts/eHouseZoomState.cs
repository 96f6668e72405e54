// 집 카메라 당김 단계 (GameHouseCamera.HouseZoom): 0 가장 가까이 ~ 3 가장 멀리
public enum eHouseZoomState
{
	ZoomInDeep = 0,
	ZoomIn = 1,
	Normal = 2,
	ZoomOut = 3,
}
