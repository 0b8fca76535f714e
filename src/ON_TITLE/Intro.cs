/*
 * Moves a spinning ball with a swinging name plate from PanelStart toward PanelFinal over ten
 * seconds. It destroys both once the ball passes PanelFinal's x. SetUp picks its color, turn,
 * child parts and materials. Update moves the optional eyes toward the mouse and makes the face
 * wobble.
 */
using UnityEngine;
public class Intro : MonoBehaviour
{
    public	COLOR	color = COLOR.NON;
	
	private	const float	TERM_MOVE = 10.0f;				// 移動時間（秒）
	private	const float	INTERVAL_MOVE = 5.0f;			// インターバル
	
	private	int			turn;
	private	GameObject	objEyes;
	private	GameObject	objFace;
	private	GameObject	objFur;
	private	GameObject	objPlate;
	private	Renderer	cmpRen;
	private	ParticleSystem	cmpPar;
	private	Vector3		eyeTo;
	private	Vector3		vel;
	private	float		cntBubble;
	private	float		eyeRange;
	private	Vector3		moveFr;			// 移動前記録
	private	Vector3		moveTo;			// 移動後の座標
	private	float		count;			// 移動の進み（0〜1）
	private	float		limitX;			// 画面外記録
	private	float		angDef;			// 角度補正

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
		
		GameObject	panelStart	= GameObject.Find("PanelStart");
		GameObject	panelFinal	= GameObject.Find("PanelFinal");
		
		// Start reads turn and color, so SetUp must run first. Each turn shifts both ends 5 units
		// right, and the end sits 15 units left of PanelFinal, so turn 0 ends 15 left of limitX
		// and turn 2 ends 5 left of it.
		transform.position = moveFr = panelStart.GetComponent<RectTransform>().position + new Vector3(turn*INTERVAL_MOVE, 0, 0);
		moveTo = panelFinal.GetComponent<RectTransform>().position + new Vector3(turn*INTERVAL_MOVE-15, 0, 0);
		// 画面外を消去
		limitX = panelFinal.GetComponent<RectTransform>().position.x;
		// 揺動の角度補正
		angDef = Random.Range(0, Mathf.PI);
		
        objPlate = Instantiate(Resources.Load("PreFab/NamePlate")) as GameObject;

        objPlate.GetComponent<Renderer>().material = Instantiate(Resources.Load("Material/NamePlate/"+Game.ninjaName[(int)color])) as Material;
    }

    // Update is called once per frame
    void	Update()
    {
    	// 画面外へ出たら消去
    	if(transform.position.x < limitX)
    	{
    		Destroy(objPlate);
			Destroy(gameObject);
			// Only the ball with turn 2 calls ToTitle_Advertise when it leaves the screen.
			if(turn == 2)
			{
				Game.ToTitle_Advertise();
			}
			return;
    	}
    	
		// 目の動き
		if(objEyes != null)
		{
			Vector3	mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			mouse = new Vector3(mouse.x, mouse.y, transform.position.z);
			
			// The eyes aim at the mouse projected onto the body's depth, offset by eyeRange times
			// the body's world scale. SmoothDamp caps their speed at 1 unit per second, and a
			// local z of -0.1 keeps them in front.
			Vector3	eyeTo = Vector3.Normalize(mouse - transform.position) * eyeRange * transform.lossyScale.x;
			
			eyeTo = new Vector3(eyeTo.x, eyeTo.y, 0);
			eyeTo = transform.position + eyeTo;
			
			objEyes.transform.position = Vector3.SmoothDamp(objEyes.transform.position, eyeTo, ref vel, 0.11f, 1.0f, Time.deltaTime);
			objEyes.transform.localPosition = new Vector3(objEyes.transform.localPosition.x, objEyes.transform.localPosition.y, -0.1f);
	
		}

		// 移動
		// 移動前記録から移動後へ補間
		count += Time.deltaTime / TERM_MOVE;
		// count grows by 0.1 per second and Lerp clamps it, so the body reaches moveTo after 10 s
		// and stays there.
		transform.position = Vector3.Lerp(moveFr, moveTo, count);
		objPlate.transform.position = transform.position + new Vector3(0.5f, 0, 0);

		// 揺動
		float	rockZ = (Mathf.Sin(count*4*2*Mathf.PI + angDef)) * 5;
		// The plate swings ±5° around 275°, with four full cycles over the 10 s move, and angDef
		// gives each ball a random phase. The body spins 2° per frame, not per second.
		objPlate.transform.localEulerAngles = new Vector3(0, 0, 275 + rockZ);
        transform.Rotate(new Vector3(0, 0, 2));

		// 回転
		if(objFace != null)
		{
			cntBubble += Time.deltaTime;
			
			// The face scale wobbles ±5%, with X and Y a quarter cycle apart and a period of about
			// 1.26 s.
			float	scaleX	= 1 + Mathf.Sin(cntBubble * 50 * 0.1f) * 0.05f;
			float	scaleY	= 1 + Mathf.Cos(cntBubble * 50 * 0.1f) * 0.05f;
			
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
		
		// Slots 1 to 3 of PfMatNinja go to eyes, face and fur, each only when both the material
		// and the child exist.
		if(Game.PfMatNinja[col, 1] != null						// 画像
		&& objEyes != null)
		{
			objEyes.GetComponent<Renderer>().material = Game.PfMatNinja[col, 1];
		}
		if(Game.PfMatNinja[col, 2] != null						// 画像
		&& objFace != null)
		{
			objFace.GetComponent<Renderer>().material = Game.PfMatNinja[col, 2];
		}
		if(Game.PfMatNinja[col, 3] != null						// 画像
		&& objFur != null)
		{
			objFur.GetComponent<Renderer>().material = Game.PfMatNinja[col, 3];
		}
		
		eyeRange = Game.ninjaEyeRange[(int)color];
	}
}
