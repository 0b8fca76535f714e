/*
 * Plays a short toss-away animation: the object gets a random sideways and upward speed, a spin
 * and a slow growth, falls under constant downward acceleration, and fades its _TintColor alpha
 * from 1 to 0. It destroys itself once fully faded, about 1.18 s at a FADE_SPEED of 0.85, or on
 * dropping below y = -5. When type is "Coin", a sparkle effect is attached.
 */
using UnityEngine;

public class Escape : MonoBehaviour
{
	private Vector2 speed;

	private float roll;
	private float zoom;

	private Renderer cmpRen;
	private float fadeCount = 0f;

	const float DOWN_POWER = 10f;

	const float FADE_SPEED = 0.85f;

	public string type;
	
	void Awake()
	{
		cmpRen = GetComponent<Renderer>();
	}
	
	void Start()
	{
		speed = new Vector2(Random.Range(-1.5f, 1.5f), Random.Range(2f, 6f));

		roll = Random.Range(-2.5f, 2.5f);

		zoom = Random.Range(1f, 1.001f);

		// キラキラ
		if (type == "Coin")
		{
			GameObject prtEffect = (GameObject)Instantiate(Game.PfPrtGetCoin);
			prtEffect.transform.position = transform.position + new Vector3(0f, 0f, -3f);
			prtEffect.transform.parent = gameObject.transform;
		}
	}
	
	void Update()
	{
		if (gameObject.transform.position.y < -5f)
		{
			Destroy(gameObject);
			return;
		}
		
		transform.position = new Vector3(transform.position.x + speed.x * Time.deltaTime, transform.position.y + speed.y * Time.deltaTime, transform.position.z - 0.0001f * Time.deltaTime);
		// roll is applied in degrees per frame, not scaled by deltaTime, so the spin speed depends
		// on the frame rate.
		transform.Rotate(new Vector3(0f, 0f, 1f), roll);
		
		transform.localScale = new Vector3(transform.localScale.x + zoom * Time.deltaTime, transform.localScale.y + zoom * Time.deltaTime, 1.0f);
		
		// 自由落下
		speed = new Vector2(speed.x, speed.y - DOWN_POWER * Time.deltaTime);
		
		// Alpha reaches 0 after 1 / 0.85 ≈ 1.18 seconds.
		fadeCount += Time.deltaTime * FADE_SPEED;
		float a = Mathf.Lerp(1f, 0f, fadeCount);
		cmpRen.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, a));
		
		if (1f <= fadeCount)
		{
			Destroy(gameObject);
		}
	}
}
