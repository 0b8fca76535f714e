// Stands in for Unity's maths types (Vector2/3, Quaternion, Color, Rect, Mathf, Random) here: no Unity exists in this build.
using System;

namespace UnityEngine {

/// <summary>
/// Vector, colour, rectangle and Mathf arithmetic follow Unity's formulas, including the SmoothDamp
/// damping polynomial. The float SmoothDamp runs through the Vector3 one on the x axis. Random and
/// Quaternion.Euler give different values from Unity's.
/// </summary>
public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 one { get { return new Vector2(1, 1); } }
	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
	public static float Angle(Vector2 from, Vector2 to)
	{
		float m = from.magnitude * to.magnitude;
		return m == 0 ? 0 : (float)(Math.Acos(Mathf.Clamp((from.x * to.x + from.y * to.y) / m, -1, 1)) * 180 / Math.PI);
	}
	public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
	public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
	public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 one { get { return new Vector3(1, 1, 1); } }
	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
	internal Vector3 normalized { get { return Normalize(this); } }
	public static Vector3 Normalize(Vector3 v) { float m = v.magnitude; return m > 1E-05f ? v / m : zero; }
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
	public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
	{
		smoothTime = Mathf.Max(0.0001f, smoothTime);
		float omega = 2f / smoothTime, k = omega * deltaTime;
		float exp = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
		Vector3 change = current - target, originalTo = target;
		float maxChange = maxSpeed * smoothTime;
		if (change.magnitude > maxChange) change = change.normalized * maxChange;
		target = current - change;
		Vector3 temp = (currentVelocity + change * omega) * deltaTime;
		currentVelocity = (currentVelocity - temp * omega) * exp;
		Vector3 output = target + (change + temp) * exp;
		Vector3 a = originalTo - current, b = output - originalTo;
		if (a.x * b.x + a.y * b.y + a.z * b.z > 0) {
			output = originalTo;
			currentVelocity = (output - originalTo) / deltaTime;
		}
		return output;
	}
	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
}

public struct Quaternion {
	public float x, y, z, w;
	internal Vector3 Euler()	// degrees, Unity's Z-X-Y order; all zero gives zero
	{
		// Angles come out between -180 and 180 degrees, while Unity's eulerAngles gives 0 to 360.
		float ex = (float)Math.Asin(Mathf.Clamp(2 * (w * x - y * z), -1, 1));
		float ey = (float)Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
		float ez = (float)Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
		return new Vector3(ex, ey, ez) * Mathf.Rad2Deg;
	}
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public Color(float r, float g, float b) : this(r, g, b, 1) { }
	public static Color white { get { return new Color(1, 1, 1, 1); } }
	public static Color black { get { return new Color(0, 0, 0, 1); } }
	internal static Color clear { get { return new Color(0, 0, 0, 0); } }
	public static Color Lerp(Color x, Color y, float t)
	{
		t = Mathf.Clamp01(t);
		return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
	}
}

public struct Rect {
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	public float xMin { get { return x; } }
	public float yMin { get { return y; } }
	public float xMax { get { return x + width; } }
	public float yMax { get { return y + height; } }
}

public static class Mathf {
	public const float PI = (float)Math.PI, Deg2Rad = PI / 180, Rad2Deg = 180 / PI;
	public static float Sin(float f) { return (float)Math.Sin(f); }
	public static float Cos(float f) { return (float)Math.Cos(f); }
	public static float Abs(float f) { return Math.Abs(f); }
	public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
	public static float Floor(float f) { return (float)Math.Floor(f); }
	public static float Min(float a, float b) { return a < b ? a : b; }
	public static int Min(int a, int b) { return a < b ? a : b; }
	public static float Max(float a, float b) { return a > b ? a : b; }
	public static int Max(int a, int b) { return a > b ? a : b; }
	internal static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
	internal static float Clamp01(float v) { return Clamp(v, 0, 1); }
	public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	public static float SmoothStep(float from, float to, float t)
	{
		t = Clamp01(t);
		t = -2f * t * t * t + 3f * t * t;
		return to * t + from * (1f - t);
	}
	public static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0, length); }
	public static float PingPong(float t, float length) { t = Repeat(t, length * 2); return length - Abs(t - length); }
	public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
	{
		return SmoothDamp(current, target, ref currentVelocity, smoothTime, float.PositiveInfinity, Time.deltaTime);
	}
	public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
	{
		Vector3 v = new Vector3(currentVelocity, 0, 0);
		float output = Vector3.SmoothDamp(new Vector3(current, 0, 0), new Vector3(target, 0, 0), ref v, smoothTime, maxSpeed, deltaTime).x;
		currentVelocity = v.x;
		return output;
	}
}

public static class Random {
	/// <summary>
	/// Seeded with 0, so every run draws the same numbers until InitState is called, whereas Unity
	/// seeds from a different value each run.
	/// </summary>
	static System.Random random = new System.Random(0);
	public static void InitState(int seed) { random = new System.Random(seed); }
	public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	// max exclusive
	public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
}

}
