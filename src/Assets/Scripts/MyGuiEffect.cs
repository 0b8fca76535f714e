using UnityEngine;

// Effects on a GUI panel's scale: a shake and a wobble. The scale comes back when they end.
public class MyGuiEffect : MonoBehaviour
{
	Vector3 baseScale;
	float vibCount = -1, vibTime;
	Vector2 vibScale;
	float bubCount = -1, bubTime, bubPower, bubDelay, bubCycles;

	void Update()
	{
		if (vibCount < 0 && bubCount < 0) return;
		float sx = 1, sy = 1;
		if (0 <= vibCount) {
			vibCount += Time.deltaTime;
			if (vibTime <= vibCount) {
				vibCount = -1;
			} else {
				float shake = Mathf.PingPong(vibCount * 30, 1) * (1 - vibCount / vibTime);	// 15 a second, dying away
				sx *= Mathf.Lerp(1, vibScale.x, shake);
				sy *= Mathf.Lerp(1, vibScale.y, shake);
			}
		}
		if (0 <= bubCount) {
			bubCount += Time.deltaTime;
			float t = bubCount - bubDelay;
			if (bubTime <= t) {
				bubCount = -1;
			} else if (0 <= t) {
				float wave = Mathf.Sin(t / bubTime * bubCycles * 2 * Mathf.PI) * 0.1f * bubPower * (1 - t / bubTime);
				sx *= 1 + wave;		// stretch one way, squash the other
				sy *= 1 - wave;
			}
		}
		transform.localScale = new Vector3(baseScale.x * sx, baseScale.y * sy, baseScale.z);
	}
	void Begin()
	{
		if (vibCount < 0 && bubCount < 0) baseScale = transform.localScale;
	}

	// Shakes the scale between 1 and scale for sec seconds
	public void Viblate(float sec, Vector2 scale)
	{
		Begin();
		vibTime  = sec;
		vibScale = scale;
		vibCount = 0;
	}
	// Wobbles: sec seconds long, power (1 = ±10%), after delay seconds, cycles waves in all
	public void Bubble(float sec, float power, float delay, float cycles)
	{
		Begin();
		bubTime   = sec;
		bubPower  = power;
		bubDelay  = delay;
		bubCycles = cycles;
		bubCount  = 0;
	}
}
