// IMGUI 창(UIWindow)을 화면의 어디에 붙이는가
public enum WindowAnchor
{
	Center,
	Right,
}
