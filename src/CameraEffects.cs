using UnityEngine;

/// <summary>
/// Zooms the camera it sits on to a field of view over a time, and back on the next toggle.
/// </summary>
public class CameraEffects : MonoBehaviour
{
	private Camera effectCamera;
	private float normalFieldOfView, targetFieldOfView, zoomSpeed;
	private bool zoomed;

	void Awake()
	{
		effectCamera = GetComponent<Camera>();
		normalFieldOfView = targetFieldOfView = effectCamera.fieldOfView;
	}

	public void ToggleZoom(float value, float time)
	{
		zoomed = !zoomed;
		targetFieldOfView = zoomed ? value : normalFieldOfView;
		zoomSpeed = Mathf.Abs(targetFieldOfView - effectCamera.fieldOfView) / time;
	}

	void Update()
	{
		effectCamera.fieldOfView = Mathf.MoveTowards(effectCamera.fieldOfView, targetFieldOfView, zoomSpeed * Time.deltaTime);
	}
}
