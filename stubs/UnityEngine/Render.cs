// Stands in for Unity's looks (Renderer, Material, Shader, Texture2D, ParticleSystem, GUIText, GUITexture) here: no Unity exists in this build.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine {

public class Renderer : Component {
	public bool enabled = true;
	Material mat;
	bool own;
	// Its own copy, made on first use (same name)
	public Material material {
		get {
			if (!own && mat != null) mat = (Material)mat.Copy();
			own = true;
			return mat;
		}
		set { mat = value; own = false; }
	}
	internal override void Cloned() { own = false; }
}

public class Shader : Object {
	/// <summary>
	/// Always returns a new Shader with that name, so the result is never null here, unlike Unity,
	/// which returns null for a shader it cannot find.
	/// </summary>
	public static Shader Find(string name) { return new Shader { name = name }; }
}

public class Material : Object {
	Dictionary<string, Color> colors = new Dictionary<string, Color> { { "_Color", Color.white } };
	public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
	/// <summary>
	/// This stub ignores the shader argument, while in Unity the material is built on that shader.
	/// </summary>
	public Material(Shader shader) { name = ""; }
	public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
	public bool HasProperty(string propertyName) { return colors.ContainsKey(propertyName); }
	public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.clear; }
	public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
	internal override Object Copy()
	{
		Material m = (Material)base.Copy();
		m.colors = new Dictionary<string, Color>(colors);
		return m;
	}
}

public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
public enum FilterMode { Point, Bilinear }

public class Texture : Object {
	public int width { get; protected set; }
	public int height { get; protected set; }
	public FilterMode filterMode = FilterMode.Bilinear;
}

// A real pixel array; row 0 is the bottom, coordinates outside repeat
public class Texture2D : Texture {
	Color[] pixels;
	public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
	public Texture2D(int width, int height, TextureFormat format, bool mipmap)
	{
		this.width = width;
		this.height = height;
		name = "";
		pixels = new Color[width * height];
	}
	int Index(int x, int y) { return ((y % height + height) % height) * width + (x % width + width) % width; }
	public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
	public void SetPixel(int x, int y, Color color) { pixels[Index(x, y)] = color; }
	public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
	{
		Color[] block = new Color[blockWidth * blockHeight];
		for (int j = 0; j < blockHeight; j++)
			for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = GetPixel(x + i, y + j);
		return block;
	}
	public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
	/// <summary>
	/// This stub has an empty body: Unity uploads the pixels changed since the last Apply to the
	/// GPU, but here only the array exists, so GetPixel sees changes without calling it.
	/// </summary>
	public void Apply(bool updateMipmaps = true) { }
	// Reads the blank screen: Unity's default camera background
	public void ReadPixels(Rect source, int destX, int destY)
	{
		Color back = new Color(49 / 255f, 77 / 255f, 121 / 255f, 1);
		for (int y = Math.Max(0, destY); y < Math.Min(height, destY + (int)source.height); y++)
			for (int x = Math.Max(0, destX); x < Math.Min(width, destX + (int)source.width); x++) pixels[y * width + x] = back;
	}
	public byte[] EncodeToPNG()
	{
		MemoryStream data = new MemoryStream();
		using (ZLibStream z = new ZLibStream(data, CompressionLevel.Fastest, true)) {
			byte[] row = new byte[width * 4 + 1];
			for (int y = height - 1; y >= 0; y--) {
				for (int x = 0; x < width; x++) {
					Color c = pixels[y * width + x];
					row[1 + x * 4] = Byte(c.r); row[2 + x * 4] = Byte(c.g); row[3 + x * 4] = Byte(c.b); row[4 + x * 4] = Byte(c.a);
				}
				z.Write(row, 0, row.Length);
			}
		}
		byte[] header = new byte[13];
		BigEndian(header, 0, width);
		BigEndian(header, 4, height);
		header[8] = 8;	// bits per channel
		header[9] = 6;	// RGBA
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
		Chunk(png, "IHDR", header);
		Chunk(png, "IDAT", data.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}
	static byte Byte(float v) { return (byte)Math.Round(Mathf.Clamp01(v) * 255); }
	static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
	static void Chunk(Stream s, string type, byte[] data)
	{
		byte[] b = new byte[data.Length + 12];
		BigEndian(b, 0, data.Length);
		for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
		data.CopyTo(b, 8);
		uint crc = 0xFFFFFFFF;
		for (int i = 4; i < b.Length - 4; i++) {
			crc ^= b[i];
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
		}
		BigEndian(b, b.Length - 4, (int)~crc);
		s.Write(b, 0, b.Length);
	}
}

public class ParticleSystem : Component {
	public float startSize = 1, startRotation;
	public Color startColor = Color.white;
	internal float shapeRadius = 1;
	public ShapeModule shape { get { return new ShapeModule { system = this }; } }
	public struct ShapeModule {
		internal ParticleSystem system;
		public float radius { get { return system.shapeRadius; } set { system.shapeRadius = value; } }
	}
}

public class GUIText : Behaviour {
	public string text = "";
	public Color color = Color.white;
}

public class GUITexture : Behaviour {
	public Texture texture;
	public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
}

public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
public enum SpriteAlignment { Center, TopLeft }

}
