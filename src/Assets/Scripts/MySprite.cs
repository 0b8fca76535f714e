/*
 * Plays a flipbook animation by moving the material's main texture offset across the cells of a
 * sprite sheet. setTableByGrid builds cell offsets and scale, setPattern or setPatternPingpong
 * builds frame order and timing, and Play or Stop gates Update. Both setup calls must run before
 * Play, since Update indexes both arrays.
 */
using UnityEngine;

public class MySprite : MonoBehaviour
{
    public float count;
    float limit;
    float interval;
    public Vector2[] offsetTable;
    Vector2 patternScale;
    public int[] animePattern;
    bool IsPlay = false;
    Renderer cmpRen;


    void Awake()
    {
        cmpRen = GetComponent<Renderer>();
    }
    void Update()
    {
        if (!IsPlay) return;
        // Elapsed count over the per-frame interval picks the frame; count 0.25 with interval 0.1
        // gives frame 2.
        int curr = (int)(count / interval);
        cmpRen.material.mainTextureOffset = offsetTable[animePattern[curr]];
        cmpRen.material.mainTextureScale = patternScale;
        // Wrapping by limit, the interval times the frame count, keeps curr inside animePattern.
        count = (count + Time.deltaTime) % limit;
    }

    public void Play()
    {
        IsPlay = true;
    }
    public void Stop()
    {
        IsPlay = false;
    }
    public void setPattern(int max, float sec)
    {
        animePattern = new int[max];
        for (int i = 0; i < max; i++)
            animePattern[i] = i;
        interval = sec;
        limit = sec * max;
    }
    public void setPatternPingpong(int max, float sec)
    {
        animePattern = new int[max * 2 - 2];
        for (int i = 0; i < max; i++)
        {
            animePattern[i] = i;
            if (i != 0 && i != max - 1)
                animePattern[animePattern.Length - i] = i;
        }
        interval = sec;
        limit = sec * animePattern.Length;
    }
    public void setTableByGrid(int dx, int dy)
    {
        offsetTable = new Vector2[dx * dy];
        for (int i = 0; i < dy; i++)
        {
            for (int j = 0; j < dx; j++)
            {
                // Row 0 maps to the top of the texture, because UV v runs upward.
                offsetTable[i * dx + j] = new Vector2((float)j / dx, ((float)dy - i - 1) / dy);
            }
        }
        patternScale = new Vector2(1.0f / dx, 1.0f / dy);
    }
}
