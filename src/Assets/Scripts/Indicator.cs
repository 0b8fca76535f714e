using UnityEngine;

// A blinking mark (GUITexture, viewport place) that tells where to tap.
public class Indicator : MonoBehaviour
{
	const float BLINK_SPEED = 2.0f;	// blinks a second
	GUITexture cmpTex;
	float count;

	void Awake()
	{
		cmpTex = GetComponent<GUITexture>();
	}
	void Update()
	{
		if (cmpTex == null) return;
		count += Time.deltaTime * BLINK_SPEED * 2;
		Color col = cmpTex.color;
		cmpTex.color = new Color(col.r, col.g, col.b, Mathf.PingPong(count, 1.0f));
	}

	// Place (viewport) and size; hidden until SetActive(true)
	public void SetUp(Vector2 pos, float size)
	{
		transform.position = pos;
		transform.localScale = new Vector3(size, size, 1);
		SetActive(false);
	}
	public void SetActive(bool on)
	{
		gameObject.SetActive(on);
		enabled = on;
		count = 1.0f;	// starts fully shown
	}
}
