/*
 * Captures a screen rectangle once the frame has finished rendering, blends a watermark into its
 * lower-left corner and stores the result in MIO.captureTexture. ImageProcess then cuts a
 * power-of-two square from that capture, draws a white-then-black frame around its edge and stores
 * it in MIO.pictureTexture. SetRect or SetRectRate must be called in the same frame the component
 * is added, before the end-of-frame read. The component removes itself after one capture, so each
 * capture needs a fresh instance.
 */
using UnityEngine;
using System.Collections;

public class MyCapture : MonoBehaviour
{
    Texture2D captureImage;
    Rect captureRect;
    Rect textureRect;
    /// <summary>
    /// Only set here, so ImageProcess always takes the centered crop.
    /// </summary>
    TextAnchor anchor = TextAnchor.MiddleCenter;

    public Material material;
    public bool withShare = false;

    void Awake()
    {
		// Defaults to the whole screen until a SetRect call replaces it.
		captureRect = new Rect(0,0,Screen.width,Screen.height);

		MIO.DestroyCaptureImage();
    }

    void Start()
    {
        StartCoroutine(CaptureScreen());
    }

    public IEnumerator CaptureScreen()
    {
        // ReadPixels reads the current render target, so waiting for the end of the frame lets
        // rendering finish before the read.
        yield return new WaitForEndOfFrame();

        captureImage = new Texture2D((int)captureRect.width, (int)captureRect.height, TextureFormat.RGB24, false);
        captureImage.filterMode = FilterMode.Bilinear;
        captureImage.ReadPixels(captureRect, 0, 0);
        captureImage.Apply(false);

        // Texture rows count from the bottom, so the watermark lands in the lower-left corner,
        // mixed half and half with the capture.
        for (int x = 0; x < MIO.waterMark.width; x++)
        {
            for (int y = 0; y < MIO.waterMark.height; y++)
            {
                Color pix = MIO.waterMark.GetPixel(x, y);
                captureImage.SetPixel(x, y, Color.Lerp(captureImage.GetPixel(x, y), pix, 0.5f));
            }
        }
        captureImage.Apply(false);

        // The previous cropped picture is released before ImageProcess builds a new one.
        if (MIO.pictureTexture != null) UnityEngine.Object.Destroy(MIO.pictureTexture);
        MIO.pictureTexture = null;

        MIO.captureTexture = captureImage;

		ImageProcess();

        if (withShare)
            MIO.ShareImage();

        UnityEngine.Object.Destroy(this);
    }

	Texture2D ImageProcess()
	{
        // 正方形取得
        int cpSize = Mathf.Min(captureImage.width, captureImage.height);
        if (cpSize <= 64)
            return null;
        for (int i = 6; i < 16; i++)
        {
            if (Mathf.Pow(2f, i) < cpSize)
                continue;
            cpSize = (int)Mathf.Pow(2f, i - 1);
            break;
        }

		// どこを切り取るか決定
        int dx = 0;
        int dy = 0;
        switch (anchor)
        {
            case TextAnchor.LowerCenter:
                dx = (captureImage.width - cpSize) / 2;
                dy = 0;
                break;
            case TextAnchor.LowerLeft:
                dx = 0;
                dy = 0;
                break;
            case TextAnchor.LowerRight:
                dx = captureImage.width - cpSize;
                dy = 0;
                break;
            case TextAnchor.MiddleCenter:
                dx = (captureImage.width - cpSize) / 2;
                dy = (captureImage.height - cpSize) / 2;
                break;
            case TextAnchor.MiddleLeft:
                dx = 0;
                dy = (captureImage.height - cpSize) / 2;
                break;
            case TextAnchor.MiddleRight:
                dx = captureImage.width - cpSize;
                dy = (captureImage.height - cpSize) / 2;
                break;
            case TextAnchor.UpperCenter:
                dx = (captureImage.width - cpSize) / 2;
                dy = captureImage.height - cpSize;
                break;
            case TextAnchor.UpperLeft:
                dx = 0;
                dy = captureImage.height - cpSize;
                break;
            case TextAnchor.UpperRight:
                dx = captureImage.width - cpSize;
                dy = captureImage.height - cpSize;
                break;
        }


        // 切り取った画像を作る
		Texture2D texture = new Texture2D(cpSize, cpSize, TextureFormat.RGB24, false);
        Color[] colors = captureImage.GetPixels(dx, dy, cpSize, cpSize);
		texture.SetPixels(colors);
        // For a 512 square the white band is 16 pixels wide and the black band inside it 4; on
        // small squares each band is still at least 1 pixel.
        int whiteWidth = Mathf.Max(1, cpSize / 32); 
        int blackWidth = Mathf.Max(1, cpSize / 128); 
        // White rows at the top and bottom span the full width; the next loop fills the left and
        // right columns between them, and the black lines follow inside in the same order.
        for (int x = 0; x < texture.width; x++)
        {
            for (int y = 0; y < whiteWidth; y++)
            {
                texture.SetPixel(x, y, Color.white);
                texture.SetPixel(x, texture.height - 1 - y, Color.white);
            }
        }
        for (int y = whiteWidth; y <= texture.height - whiteWidth; y++)
        {
            for (int x = 0; x < whiteWidth; x++)
            {
                texture.SetPixel(x, y, Color.white);
                texture.SetPixel(texture.width - 1 - x, y, Color.white);
            }
        }
        for (int x = whiteWidth; x < texture.width - whiteWidth; x++)
        {
            for (int y = whiteWidth; y < whiteWidth + blackWidth; y++)
            {
                texture.SetPixel(x, y, Color.black);
                texture.SetPixel(x, texture.height - 1 - y, Color.black);
            }
        }
        for (int y = whiteWidth + blackWidth; y <= texture.height - whiteWidth - blackWidth; y++)
        {
            for (int x = whiteWidth; x < whiteWidth + blackWidth; x++)
            {
                texture.SetPixel(x, y, Color.black);
                texture.SetPixel(texture.width - 1 - x, y, Color.black);
            }
        }
        texture.Apply(false);
		MIO.pictureTexture = texture;	// 保存する

		return texture;
	}

    public void SetRect(Rect rct)
    {
        captureRect = rct;
    }
    /// <summary>
    /// Makes a square whose side is rat times the shorter screen side, centered at x, y; on a
    /// 1080x1920 screen with rat 0.5 the side is 540.
    /// </summary>
    public void SetRectRate(int x, int y, float rat)
    {
        int size;
        if (Screen.height < Screen.width)
            size = (int)(Screen.height * rat);
        else
            size = (int)(Screen.width * rat);
        this.SetRect(x, y, size, size);
    }
    /// <summary>
    /// Treats x, y as the center and shifts the rectangle back onscreen without resizing it; a
    /// 540-wide rectangle at x 100 would start at -170 and is moved to 0.
    /// </summary>
    public void SetRect(int x, int y, int w, int h)
    {
        captureRect = new Rect(x - w / 2, y - h / 2, w, h);
        if (captureRect.xMin < 0)
            captureRect.x = 0;
        if (captureRect.yMin < 0)
            captureRect.y = 0;
        if (captureRect.xMax >= Screen.width)
            captureRect.x = Screen.width - w;
        if (captureRect.yMax >= Screen.height)
            captureRect.y = Screen.height - h;
    }
}
