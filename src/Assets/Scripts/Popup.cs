/*
 * Animates a GUIText popup in viewport coordinates. Set places the popup and picks its timing and
 * effects; Update then moves it from startPos to finalPos and applies the start, move or final
 * effects according to the fraction of limitTime that has passed. Effects are bit flags, so
 * several can be combined in one field. Setter calls made after Set override what it chose, and
 * the object destroys itself when its time runs out.
 */
using UnityEngine;

public class Popup : MonoBehaviour
{
    public bool useEdit = true;

    public float limitTime = 5.0f;
    public float holdTime = 1.0f;
    public MOVE moveModeX = MOVE.SMOOTH;
    public MOVE moveModeY = MOVE.SMOOTH;
    public Vector2 moveDistance = new Vector2(0.0f, 0.05f);
    public EFFECT effectStart;
    public EFFECT effectMove;
    public EFFECT effectFinal = EFFECT.FADE;
    /// <summary>
    /// Wobble multipliers for the start, move and final phases, in that order.
    /// </summary>
    public Vector2[] effectParam = new Vector2[]{new Vector2(1,1), new Vector2(1,1), new Vector2(1,1)};

    //  BLINK parameter
    public Color colA = new Color(1.0f, 1.0f, 1.0f);
    public Color colB = new Color(0.5f, 0.5f, 0.5f);
    public float blinkSpeed = 1.0f;

    Vector2 startPos;
    Vector2 finalPos;
    float zOrder;
    Vector2 defaultScale;
    float count;
    float blinkCount;
    GUIText cmpTxt;


    void Awake()
    {
        cmpTxt = GetComponent<GUIText>();
    }
    void Update()
    {
        if (count < 0.0f)
            return;
        int count_int = (int)Mathf.Floor(count);
        float x = 0, y = 0;
        // The position reaches finalPos after limitTime minus holdTime and then stays, because
        // Lerp and SmoothStep clamp; with 5 and 1 the popup moves for 4 s and holds for 1.
        float movePerc = (count / (limitTime - holdTime));
        
        switch (moveModeX)
        {
            case MOVE.STRAIGHT: x = Mathf.Lerp(startPos.x, finalPos.x, movePerc); break;
            case MOVE.SMOOTH: x = Mathf.SmoothStep(startPos.x, finalPos.x, movePerc); break;
        }
        switch (moveModeY)
        {
            case MOVE.STRAIGHT: y = Mathf.Lerp(startPos.y, finalPos.y, movePerc); break;
            case MOVE.SMOOTH: y = Mathf.SmoothStep(startPos.y, finalPos.y, movePerc); break;
        }
        transform.position = new Vector3(x, y, zOrder);

        // The first tenth of limitTime runs effectStart, the last tenth effectFinal, and the rest
        // effectMove; with limitTime 5 the start fade takes 0.5 s.
        float perc = count / limitTime;
        if (perc <= 0.1f)
        {// Start
            if ((effectStart & EFFECT.FADE) == EFFECT.FADE)
                cmpTxt.color = new Color(cmpTxt.color.r, cmpTxt.color.g, cmpTxt.color.b, Mathf.SmoothStep(0, 1, perc * 10));
            if ((effectStart & EFFECT.ZOOM) == EFFECT.ZOOM)
                transform.localScale = new Vector3(Mathf.SmoothStep(0, defaultScale.x, perc * 10), Mathf.SmoothStep(0, defaultScale.y, perc * 10), 1);
            if ((effectStart & EFFECT.SWELL) == EFFECT.SWELL)
            {
                // The wobble amplitude falls linearly from three times the scale to zero as perc
                // goes from 0 to 0.1, and it is added on top of the zoom-in.
                float evx = defaultScale.x * Mathf.Sin(perc * 36 * effectParam[0].x) * 3 * (0.1f - perc) / 0.1f;
                float evy = defaultScale.y * Mathf.Cos(perc * 36 * effectParam[0].y) * 3 * (0.1f - perc) / 0.1f;
                transform.localScale = new Vector3(Mathf.SmoothStep(0, defaultScale.x, perc * 10) + evx, Mathf.SmoothStep(0, defaultScale.y, perc * 10) + evy, 1);
            }
        }
        else if (0.9f <= perc)
        {// Final
            if ((effectFinal & EFFECT.FADE) == EFFECT.FADE)
                cmpTxt.color = new Color(cmpTxt.color.r, cmpTxt.color.g, cmpTxt.color.b, Mathf.SmoothStep(1, 0, (perc - 0.9f) * 10));
            if ((effectFinal & EFFECT.ZOOM) == EFFECT.ZOOM)
                transform.localScale = new Vector3(Mathf.SmoothStep(defaultScale.x, 0, (perc - 0.9f) * 10), Mathf.SmoothStep(defaultScale.y, 0, (perc - 0.9f) * 10), 1);
            if ((effectFinal & EFFECT.SWELL) == EFFECT.SWELL)
            {
                float evx = defaultScale.x * Mathf.Sin((1-perc) * 36 * effectParam[2].x) * 3 * (perc - 0.9f) / 0.1f;
                float evy = defaultScale.y * Mathf.Cos((1-perc) * 36 * effectParam[2].y) * 3 * (perc - 0.9f) / 0.1f;
                transform.localScale = new Vector3(Mathf.SmoothStep(defaultScale.x, 0, (perc - 0.9f) * 10) + evx, Mathf.SmoothStep(defaultScale.y, 0, (perc - 0.9f) * 10) + evy, 1);
            }
        }
        else if (0.1f < perc && perc < 0.9f)
        {// Move
            if ((effectMove & EFFECT.BUBBLE) == EFFECT.BUBBLE)
            {
                // plc eases the wobble in between 0.1 and 0.2 and out between 0.8 and 0.9; sine on
                // x and cosine on y make the two axes alternate.
                float plc = 1.0f;
                if (perc <= 0.2f)
                    plc = Mathf.SmoothStep(0, 1, (perc - 0.1f) * 10);
                if (0.8f <= perc)
                    plc = Mathf.SmoothStep(1, 0, (perc - 0.8f) * 10);
                float eex = 1.0f + Mathf.Sin(perc * 36) * 0.1f * plc * effectParam[1].x;
                float eey = 1.0f + Mathf.Cos(perc * 36) * 0.1f * plc * effectParam[1].y;
                transform.localScale = new Vector3(defaultScale.x * eex, defaultScale.y * eey, 1);
            }
            // Sine on both axes makes x and y grow and shrink together; this runs after BUBBLE, so
            // its scale is kept when both bits are on.
            if ((effectMove & EFFECT.SWELL) == EFFECT.SWELL)
            {
                float plc = 1.0f;
                if (perc <= 0.2f)
                    plc = Mathf.SmoothStep(0, 1, (perc - 0.1f) * 10);
                if (0.8f <= perc)
                    plc = Mathf.SmoothStep(1, 0, (perc - 0.8f) * 10);
                float eex = 1.0f + Mathf.Sin(perc * 36) * 0.1f * plc * effectParam[1].x;
                float eey = 1.0f + Mathf.Sin(perc * 36) * 0.1f * plc * effectParam[1].y;
                transform.localScale = new Vector3(defaultScale.x * eex, defaultScale.y * eey, 1);
            }
            if ((effectMove & EFFECT.FADE) == EFFECT.FADE)
                cmpTxt.color = new Color(cmpTxt.color.r, cmpTxt.color.g, cmpTxt.color.b, Mathf.SmoothStep(1, 0, (perc - 0.1f) / 0.8f));
        }

        // Blink runs in every phase and changes only RGB, so it keeps the alpha set by the fade
        // effects above.
        if ((effectMove & EFFECT.BLINK) == EFFECT.BLINK)
        {
            float red = Mathf.Lerp(colA.r, colB.r, Mathf.PingPong(blinkCount, 1.0f));
            float green = Mathf.Lerp(colA.g, colB.g, Mathf.PingPong(blinkCount, 1.0f));
            float blue = Mathf.Lerp(colA.b, colB.b, Mathf.PingPong(blinkCount, 1.0f));
            blinkCount += Time.deltaTime * blinkSpeed;
            cmpTxt.color = new Color(red, green, blue, cmpTxt.color.a);
        }

        count += Time.deltaTime;
        // count_int was floored before this frame's increment, so with limitTime 5 the popup is
        // removed on the first frame that begins with count at 5 or more; a limitTime of 5.5 waits
        // until count reaches 6.
        if (limitTime <= count_int)
            Destroy(gameObject);
    }

    public Popup Set(Vector2 pos, string txt, int id, bool flgFrc)
    {
        // Any id other than -1 makes the popup unique under the name Popup_id. If one already
        // exists, this popup destroys itself and returns null, unless flgFrc is set, in which case
        // the old one is destroyed; callers must handle the null.
        if (id != -1)
        {
            GameObject go = GameObject.Find("Popup_" + id.ToString());
            if (go != null)
            {// Onry One
                if (!flgFrc)
                {
                    Destroy(this.gameObject);
                    return null;
                }
                else
                    Destroy(go);
            }
        }

        startPos = pos;
        // Scale is read before the zero-scale start below, so the effects have the prefab's size
        // to grow to.
        defaultScale = transform.localScale;
        count = 0.0f;
        if (useEdit)
        {
            finalPos = startPos + moveDistance;
        }
        else
        {
            // Inspector values are ignored here in favor of fixed defaults: 5 s life, 1 s hold, a
            // small upward move and a fade-out. SetDistance needs startPos, which is already set
            // above.
            SetTime(5, 1.0f);
            SetDistance(new Vector2(0, 0.05f), MOVE.SMOOTH, MOVE.SMOOTH);
            SetEffect(EFFECT.INSTANT, EFFECT.NOP, EFFECT.FADE);
        }

        zOrder = 1;
        name = "Popup" + (id == -1 ? string.Empty : "_" + id.ToString());
        cmpTxt.text = txt;
        transform.position = startPos;
        // Either ZOOM or SWELL in the start flags starts the popup at zero scale; with INSTANT no
        // start branch in Update applies, so the popup appears at full size.
        if ((effectStart & EFFECT._SCALE_ZERO) != 0)
            transform.localScale = Vector3.zero;
        if ((effectStart & EFFECT.FADE) == EFFECT.FADE)
            cmpTxt.color = new Color(cmpTxt.color.r, cmpTxt.color.g, cmpTxt.color.b, 0);

        return this;
    }
    public Popup Set(Vector2 pos, string txt)
    {   return Set(pos, txt, -1, false);   }

    public Popup Set3D(Vector3 vec, string txt, int id, bool flgFrc)
    {
        Vector2 pos = Camera.main.WorldToViewportPoint(vec);
        return Set(pos, txt, id, flgFrc);
    }
    public Popup Set3D(Vector3 vec, string txt)
    {
        Vector2 pos = Camera.main.WorldToViewportPoint(vec);
        return Set(pos, txt, -1, false);
    }

    public void SetTime(float lim, float hld)
    {
        limitTime = lim;
        holdTime = hld;
    }
    /// <summary>
    /// finalPos is relative to startPos, so call this after Set.
    /// </summary>
    public void SetDistance(Vector2 vec, MOVE mx, MOVE my)
    {
        moveModeX = mx;
        moveModeY = my;
        finalPos = startPos + vec;
    }

    /// <summary>
    /// Replaces all three effect fields, which clears a BLINK added by SetBlink; call SetBlink
    /// afterwards.
    /// </summary>
    public void SetEffect(EFFECT start, EFFECT move, EFFECT final, Vector2 par0, Vector2 par1, Vector2 par2)
    {
        effectStart = start;
        effectMove = move;
        effectFinal = final;
        effectParam[0] = par0;
        effectParam[1] = par1;
        effectParam[2] = par2;
        if ((effectStart & EFFECT.FADE) == EFFECT.FADE)
            cmpTxt.color = new Color(cmpTxt.color.r, cmpTxt.color.g, cmpTxt.color.b, 0);

    }
    public void SetEffect(EFFECT start, EFFECT move, EFFECT final)
    {   SetEffect(start, move, final, new Vector2(1, 1), new Vector2(1, 1), new Vector2(1, 1));   }
    public void SetBlink(Color ca, Color cb, float spd)
    {
        blinkCount = 0;
        effectMove |= EFFECT.BLINK;
        colA = ca;
        colB = cb;
        blinkSpeed = spd;
    }

    public enum MOVE
    {
        STRAIGHT = 0,
        SMOOTH,
    }

    /// <summary>
    /// The values are powers of two so they can be combined; _SCALE_ZERO masks the start effects
    /// that grow from zero scale.
    /// </summary>
    public enum EFFECT
    {
        NOP = 0,
        INSTANT = 1,
        ZOOM = 2,
        SWELL = 4,
        BUBBLE = 8,
        FADE = 16,
        BLINK = 32,
        FADE_ZOOM = FADE|ZOOM,
        FADE_SWELL = FADE|SWELL,
        BUBBLE_SWELL = BUBBLE|SWELL,
        BUBBLE_BLINK = BUBBLE|BLINK,
        SWELL_BLINK = SWELL|BLINK,
        BUBBLE_SWELL_BLINK = BUBBLE|SWELL|BLINK,
        _SCALE_ZERO = ZOOM|SWELL,
    }
}
