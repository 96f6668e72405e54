// 패널 깊이: 대화창과 같은 높이에 올릴 때
public enum UI_DEPTH
{
	DIALOG = (int)UIManager.NGType.Dialog * 1000,
}
