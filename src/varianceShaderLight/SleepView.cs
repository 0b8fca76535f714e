/*
 * Dims the material of target, or of this object when target is unset, while the Rigidbody sleeps.
 * It restores the colors saved in Awake when the body wakes.
 */
using UnityEngine;

public class SleepView : MonoBehaviour {
	public	GameObject	target;
	
	private	bool		befSleep;
	private	Color		defaultColor;
	private	Color		defaultTintColor;
    private Rigidbody	cmpRig;
    private Material	cmpMat;

	// Use this for initialization
	void Awake ()
	{
        cmpRig = GetComponent<Rigidbody>();
        if(target != null)
        {
        	cmpMat = target.GetComponent<Renderer>().material;
        }
        else
        {
        	cmpMat = GetComponent<Renderer>().material;
        }

        if (cmpMat.HasProperty("_Color"))
        {
            defaultColor = cmpMat.GetColor("_Color");
        }
        if (cmpMat.HasProperty("_TintColor"))
        {
            defaultTintColor = cmpMat.GetColor("_TintColor");
        }
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Acts only on a change of sleep state. befSleep starts false, so a body already asleep at
		// start is dimmed on the first Update.
		if(befSleep == cmpRig.IsSleeping())
			return;
		
		befSleep = cmpRig.IsSleeping();
		if(!befSleep)
		{
            if (cmpMat.HasProperty("_Color"))
            {
                cmpMat.SetColor("_Color", defaultColor);
            }
            if (cmpMat.HasProperty("_TintColor"))
            {
                cmpMat.SetColor("_TintColor", defaultTintColor);
            }
		}
		else
		{
            if (cmpMat.HasProperty("_Color"))
            {
                // Sleeping halves RGB and sets alpha to 0.5, so (1, 0.8, 0.4, 1) becomes (0.5,
                // 0.4, 0.2, 0.5). _TintColor keeps its RGB and only halves its alpha.
                cmpMat.SetColor("_Color", new Color(defaultColor.r / 2, defaultColor.g / 2, defaultColor.b / 2, 0.5F));
            }
            if (cmpMat.HasProperty("_TintColor"))
            {
                cmpMat.SetColor("_TintColor", new Color(defaultTintColor.r, defaultTintColor.g, defaultTintColor.b, defaultTintColor.a/2));
            }
		}
	}
}
