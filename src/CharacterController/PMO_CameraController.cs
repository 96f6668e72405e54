using UnityEngine;

// The camera following the character it stands on, from behind and above.
public class PMO_CameraController : MonoBehaviour
{
	public new Camera camera;
	public float distance = 7.0f;
	public float angle = 36.8f;
	public float lookAtHeight = 0.8f;

	void Awake()
	{
		if (camera == null)
			camera = Camera.main;
	}

	void LateUpdate()
	{
		if (camera == null)
			return;
		Vector3 lookAt = transform.position + Vector3.up * lookAtHeight;
		Quaternion rot = Quaternion.Euler(angle, transform.eulerAngles.y, 0.0f);
		camera.transform.position = lookAt - rot * Vector3.forward * distance;
		camera.transform.LookAt(lookAt);
	}
}
