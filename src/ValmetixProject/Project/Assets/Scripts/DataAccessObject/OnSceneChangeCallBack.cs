public delegate void OnSceneChangeCallBack();
