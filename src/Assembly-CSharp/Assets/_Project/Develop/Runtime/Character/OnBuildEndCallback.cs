/// <summary>
/// Delegate type for callbacks that receive one PlayerInstance.
/// </summary>
public delegate void OnBuildEndCallback(PlayerInstance instance);
