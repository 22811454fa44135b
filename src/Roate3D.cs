/*
 * Lets the player spin this object with a mouse drag that starts on its collider. OnMouseDown
 * records the pointer, and Update turns the object about its own up axis until button 0 is
 * released.
 */
using UnityEngine;


public class Roate3D : MonoBehaviour
{
	[SerializeField] private Transform m_Transform;

	private Transform cam_Transform;

	[SerializeField] private bool isUpdate;

	private bool isPress;

	private Vector3 mPosDelta = Vector3.zero;
	private Vector3 mPrevPos = Vector3.zero;
	[SerializeField] private float speedRotate = 0.5f;


	#region Mono
	private void Awake ()
	{
		m_Transform = transform;
	}


	private void OnEnable ()
	{
		cam_Transform = Camera.main.transform;
	}
	// Update is called once per frame
	void Update () {
		if (isPress) {
			// E.g. a 10-pixel move right with speedRotate 0.5 gives (5,0,0); with the camera's
			// right axis along world x, the object turns -5 degrees. No turn is made while the
			// object's up axis points below horizontal.
			mPosDelta = (Input.mousePosition - mPrevPos) * speedRotate;

			if (Vector3.Dot (m_Transform.up, Vector3.up) >= 0) {
				m_Transform.Rotate (m_Transform.up, -Vector3.Dot (mPosDelta, cam_Transform.right), Space.World);
			}
			mPrevPos = Input.mousePosition;
			if (Input.GetMouseButtonUp (0)) {
				isPress = false;
			}
		}
	}
	private void OnMouseDown ()
	{
		isPress = true;
		mPrevPos = Input.mousePosition;
	}
	#endregion
}
