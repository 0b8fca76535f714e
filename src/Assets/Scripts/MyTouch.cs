using UnityEngine;

// Which object the finger is on: while the button is held, the one whose collider is under the pointer.
public class MyTouch : MonoBehaviour
{
	public static GameObject selectedGameObject;

	void Update()
	{
		selectedGameObject = null;
		if (!Input.GetMouseButton(0)) return;
		RaycastHit hit;
		if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) {
			selectedGameObject = hit.collider.gameObject;
		}
	}
}
