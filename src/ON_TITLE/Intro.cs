using UnityEngine;
public class Intro : MonoBehaviour
{
    public	COLOR	color = COLOR.NON;
	
	private	const float	TERM_MOVE = 10.0f;				// Šª¦ùs™Ö
	private	const float	INTERVAL_MOVE = 5.0f;			// ƒCƒ“ƒ^[ƒoƒ‹
	
	private	int			turn;
	private	GameObject	objEyes;
	private	GameObject	objFace;
	private	GameObject	objFur;
	private	GameObject	oblPlate;
	private	Renderer	cmpRen;
	private	ParticleSystem	cmpPar;
	private	Vector3		eyeTo;
	private	Vector3		vel;
	private	float		cntBubble;
	private	float		eyeRange;
	private	Vector3		moveFr;			// ˆÚ“®‘O‹L˜^
	private	Vector3		moveTo;			// ^‚ñ’†‚Ìà•W
	private	float		count;			// ¡‚Ü‚Å‚Ì‘z§—p
	private	float		limitX;			// ‰æ–ÊŠO‹L˜^
	private	float		angDef;			// Šp“x•â³

    public enum COLOR{
        NON	= -1,
		RED,
		GREEN,
		BLUE,
		YELLOW,
		PURPLE,
		PINK,
		SKYBLUE,
		WHITE,
		BLACK,
		ORANGE,
		MAX
    };

    // Start is called just before any of the Update methods is called the first time.
    void	Start()
    {
		cmpRen = GetComponent<Renderer>();
		
		GameObject	prtS	= GameObject.Find("PanelStart");
		GameObject	prtF	= GameObject.Find("PanelFinal");
		
		transform.position = moveFr = prtS.GetComponent<RectTransform>().position + new Vector3(turn*INTERVAL_MOVE, 0, 0);
		moveTo = prtF.GetComponent<RectTransform>().position + new Vector3(turn*INTERVAL_MOVE-15, 0, 0);
		// ‰æ–ÊŠO‚ğÁ‹
		limitX = prtF.GetComponent<RectTransform>().position.x;
		// ˜Í“®‚ÌŠp“x•â³
		angDef = Random.Range(0, Mathf.PI);
		
        oblPlate = Instantiate(Resources.Load("PreFab/NamePlate")) as GameObject;

        oblPlate.GetComponent<Renderer>().material = (Instantiate(Resources.Load("Material/NamePlate/"+Game.ninjaName[(int)color]))) as Material;
    }

    // Update is called once per frame
    void	Update()
    {
    	// ”­ŒäŒã‘z¦—p‚Å‰æ–ÊŠO‚Ö
    	if(transform.position.x < limitX)
    	{
    		Destroy(oblPlate);
			Destroy(gameObject);
			if(turn == 2)
			{
				Game.ToTitle_Advertise();
			}
			return;
    	}
    	
		// –Ú‚Ì“®‚«
		if(objEyes != null)
		{
			Vector3	p1 = Camera.main.ScreenToWorldPoint(Input.mousePosition);		// Mouse
			p1 = new Vector3(p1.x, p1.y, transform.position.z);
			
			Vector3	p2 = Vector3.Normalize(p1 - transform.position) * eyeRange * transform.lossyScale.x;
			
			p2 = new Vector3(p2.x, p2.y, 0);
			p2 = transform.position + p2;
			
			objEyes.transform.position = Vector3.SmoothDamp(objEyes.transform.position, p2, ref vel, 0.11f, 1.0f, Time.deltaTime);
			objEyes.transform.localPosition = new Vector3(objEyes.transform.localPosition.x, objEyes.transform.localPosition.y, -0.1f);
	
		}

		// ˆÚ“®
		// ˆÚ“®‘O‹L˜^‚©‚çˆÚ“®Œã‚Ö•âŠÔ
		count += Time.deltaTime / TERM_MOVE;
		transform.position = Vector3.Lerp(moveFr, moveTo, count);
		oblPlate.transform.position = transform.position + new Vector3(0.5f, 0, 0);

		// ˜Í“®
		float	rockZ = (Mathf.Sin(count*4*2*Mathf.PI + angDef)) * 5;
		oblPlate.transform.localEulerAngles = new Vector3(0, 0, 275*1 + rockZ);
        transform.Rotate(new Vector3(0, 0, 2));

		// ‰ñ“]
		if(objFace != null)
		{
			cntBubble += Time.deltaTime;
			
			float	scaleX	= (1 + Mathf.Sin(cntBubble * 50 * 0.1f) * 0.05f) * 1;
			float	scaleY	= (1 + Mathf.Cos(cntBubble * 50 * 0.1f) * 0.05f) * 1;
			
			objFace.transform.localScale = new Vector3(scaleX, scaleY, 1);
		}
    }

	public void	SetUp(int col, int trn)
	{
		if(transform.FindChild("Eye") != null)
		{
			objEyes = transform.FindChild("Eye").gameObject;
		}
		if(transform.FindChild("Face") != null)
		{
			objFace = transform.FindChild("Face").gameObject;
		}
		if(transform.FindChild("Fur") != null)
		{
			objFur = transform.FindChild("Fur").gameObject;
		}
		
		name = "Ball(" + Game.ninjaName[col] + ")";
		turn	= trn;
		color	= (COLOR)col;
		
		gameObject.GetComponent<Renderer>().material = Game.PfMatNinja[col, 0];//body material set
		
		if(Game.PfMatNinja[col, 1] != null						// ‰æ‘œ
		&& objEyes != null)
		{
			objEyes.GetComponent<Renderer>().material = Game.PfMatNinja[col, 1];
		}
		if(Game.PfMatNinja[col, 2] != null						// ‰æ‘œ
		&& objFace != null)
		{
			objFace.GetComponent<Renderer>().material = Game.PfMatNinja[col, 2];
		}
		if(Game.PfMatNinja[col, 3] != null						// ‰æ‘œ
		&& objFur != null)
		{
			objFur.GetComponent<Renderer>().material = Game.PfMatNinja[col, 3];
		}
		
		eyeRange = Game.ninjaEyeRange[(int)color];
	}
}
