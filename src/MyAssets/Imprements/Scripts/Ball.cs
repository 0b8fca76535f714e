/*
 * Runs one falling piece, which is a ninja, a coin or a bomb, and keeps its state in fields that
 * Update reads each frame. SetUp is meant to run right after instantiation and before Start,
 * because Start branches on type and IsHead to add the head mark, the coin material, the shadow
 * and the bomb spark. Update handles the per-frame visuals, the bomb countdown and chain selection
 * while this object is MyTouch.selectedGameObject, and it reads and writes static state on Game. A
 * ninja dies in steps: Damage starts a shrink, Update calls Dead once the scale reaches 1, and
 * Dead spawns a coin through ChangeCoin; coins and bombs touching the Floor go to Escape.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
	/// <summary>
	/// The order matters: coin checks treat COIN_0001 through COIN_1000 as one contiguous range,
	/// and (int)TYPE indexes Game.PfBall.
	/// </summary>
	public enum TYPE
	{
		NINJA,
		COIN_0001,
		COIN_0005,
		COIN_0010,
		COIN_0100,
		COIN_1000,
		BOMB,
		MAX,
	}

	/// <summary>
	/// Only RED through BOMB count up from zero and are cast to indexes into the Game color tables;
	/// NON is -1, and PASS starts a separate block at 100.
	/// </summary>
	public enum COLOR
	{
		NON = -1,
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
		BOMB,
		PASS = 100,
		WILDCARD,
		ITEM,
		MAX,
	}

	public enum CHAIN
	{
		SELECT,
		RELEASE,
		PASS,
	}
	
	public enum MODE
	{
		NOP,
		COUNT_DOWN,
		EXPLOSION,
	}
	
	public Ball.TYPE type;
	public Ball.COLOR color = Ball.COLOR.NON;
	public Ball.MODE mode;

	public int countNumber = 10; // 爆弾用、残り時間を伝える
	/// <summary>
	/// The value -1 means not in the current chain, and Update only tries selection while it holds.
	/// </summary>
	public int chainNumber = -1; // 何番目に選択された
	/// <summary>
	/// Seconds left on a bomb, starting from COUNT_DOWN_START.
	/// </summary>
	public float count;

	private float topLine;
	/// <summary>
	/// The value -1 means the shrink is idle; from 0 upward Update advances it by deltaTime.
	/// </summary>
	private float sizeCount = -1f;
	/// <summary>
	/// The value -1 means no fade is running; coins start it at 0 in Start.
	/// </summary>
	private float fadeCount = -1f;
	
	const float COUNT_DOWN_START = 30f;
	/// <summary>
	/// Seconds since ignition; 0 means not ignited, so ExplodeStart sets it to 0.01 to block a
	/// second ignition.
	/// </summary>
	public float countDown = 0f;
	const float COUNT_LIMIT_EXPLODE = 2f;
	const float MAX_BOMB_SPARK_SIZE = 2f;
	
	public bool IsHead = false;
	private GameObject objHead = null;
	public int lastChain = 0; // 死亡時、繋がりがいくつだったか
	/// <summary>
	/// Set by LockOn, after which CheckChain always answers PASS.
	/// </summary>
	private bool IsLockOn = false;

	public GameObject objEyes = null;
	public GameObject objFace = null;
	public GameObject objFur = null;
	private GameObject objShadow = null;
	private Renderer cmpRen = null;
	private ParticleSystem cmpPar = null; // ボム用の火花
	private Vector3 eyeTo;
	private Vector3 vel;
	private float cntBubble;
	private float eyeRange;
	private ParticleSystem objCountDown;
	private bool signDisplayed = false;
	private float sizeFr, sizeTo;
	private float fadeFr, fadeTo;

	// ===========================================
	
	void Start ()
	{
		cmpRen = GetComponent<Renderer>();

		topLine = Camera.main.ViewportToWorldPoint(new Vector3(0f, 1f, 0f)).y;
		
		if (IsHead)
		{
			objHead = (GameObject)Instantiate(Game.PfHeadMark);
			objHead.transform.parent = gameObject.transform;
			objHead.transform.localPosition = new Vector3(0f, 0.2f, -1f);
			objHead.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}

		int index = -1;
		switch (type)
		{
		case TYPE.COIN_0001: index = 0; break;
		case TYPE.COIN_0005: index = 1; break;
		case TYPE.COIN_0010: index = 2; break;
		case TYPE.COIN_0100: index = 3; break;
		case TYPE.COIN_1000: index = 4; break;
		}
		if (0 <= index)
		{
			// The coin gets its own copy of the material, so the tint changes in Update touch only
			// this coin.
			Material mat = (Material)Instantiate(Game.PfMatCoin[index]);
			cmpRen.material = mat;
			
			// Alpha goes from 0.5 to 0.25 between 5 and 6 s, holds until 20 s, then falls to 0 by
			// 30 s, when the coin is destroyed.
			fadeFr = 0.5f;		fadeTo = 0.25f;		fadeCount = 0f;
		}
		
		if (index < 0)
		{
			// 影生成
			objShadow = (GameObject)Instantiate(Game.PfShadow);
			objShadow.name = "Shadow";
			objShadow.transform.position = transform.position + new Vector3(0.2f, -0.3f, 1.0f);
		}
		
		// ボム用の火花を取得
		if (type == TYPE.BOMB)
		{
			// This expects the bomb prefab's first grandchild to carry the spark ParticleSystem.
			cmpPar = transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>();
			
			// 爆弾を起動
			mode = Ball.MODE.COUNT_DOWN;
			count = COUNT_DOWN_START;
		}
	}
	
	void Update()
	{
		// The shadow follows before the pause check, so it stays in place while paused.
		if (objShadow != null)
		{
			objShadow.transform.position = transform.position + new Vector3(0.2f, -0.3f, 1.0f);
			objShadow.transform.localScale = transform.localScale * 1.2f;
		}
		
		// ユーザ操作
		if (Game.scene == Game.SCENE.PAUSE || Game.scene == Game.SCENE.HINT || Game.scene == Game.SCENE.HELP) return;

		if (MUI.IsDialog) return;

		if (gameObject.transform.position.y < -5f)
		{
			Destroy(gameObject);
			return;
		}
		
		if (IsHead)
		{
			// The head mark spins at 100 degrees per second.
			objHead.transform.localEulerAngles = new Vector3(0f, 0f, objHead.transform.localEulerAngles.z + Time.deltaTime * 100f);
		}
		
		// 目を適正方向に向ける
		if (objEyes != null)
		{
			Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			mouse = new Vector3(mouse.x, mouse.y, transform.position.z);
			
			Vector3 eyeTo = Vector3.Normalize(mouse - transform.position) * eyeRange * transform.lossyScale.x; // 目を動かす向き
			eyeTo = new Vector3(eyeTo.x, eyeTo.y, 0f);
			eyeTo = transform.position + eyeTo;
			
			objEyes.transform.position = Vector3.SmoothDamp(objEyes.transform.position, eyeTo, ref vel, 0.11f, 1f, Time.deltaTime); // 補完）こちらが全体を動かしています
			// The eyes keep a local z of -0.1 so they draw in front of the body.
			objEyes.transform.localPosition = new Vector3(objEyes.transform.localPosition.x, objEyes.transform.localPosition.y, -0.1f);
		}

		if (objFace != null)
		{
			cntBubble += Time.deltaTime;
			// The face wobbles ±5% at 5 rad/s, with x and y a quarter cycle apart.
			float scaleX = 1.0f + Mathf.Sin(cntBubble * 5f) * 0.05f;
			float scaleY = 1.0f + Mathf.Cos(cntBubble * 5f) * 0.05f;
			objFace.transform.localScale = new Vector3(scaleX, scaleY, 1.0f);
		}

		// サイズ変更
		if (0f <= sizeCount)
		{
			// Scale eases from sizeFr to sizeTo over one second. Damage sets sizeTo to 0, so a
			// scale of 2 reaches 1 at t = 0.5 and Dead fires then; a piece already at 1 or less
			// dies on the first frame.
			float to = Mathf.SmoothStep(sizeFr, sizeTo, sizeCount);
			transform.localScale = new Vector3(to, to, to);
			sizeCount += Time.deltaTime;
			if (1f <= sizeCount)
			{
				sizeCount = -1f;
			}
			
			if (to <= 1f)
			{
				Dead(true);
				return;
			}
		}
		
		// フェード変更
		if (0f <= fadeCount)
		{
			if (5f <= fadeCount && fadeCount < 6f)
			{
				float a = Mathf.SmoothStep(fadeFr, fadeTo, fadeCount - 5f);
				cmpRen.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, a));
			}
			else if (6f <= fadeCount && fadeCount < 20f && fadeFr != 0.25f)
			{
				cmpRen.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.25f));
				fadeFr = 0.25f;
			}
			else if (20f <= fadeCount && fadeCount < 30f)
			{
				float a = Mathf.Lerp(0.25f, 0f, (fadeCount-20f) / 10f);
				cmpRen.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, a));
			}
			
			fadeCount += Time.deltaTime;
			if (30f <= fadeCount)
			{
				Destroy(gameObject);
				return;
			}
		}
		
		// 爆弾カウントダウン
		if (type == TYPE.BOMB)
		{
			switch (mode)
			{
				case Ball.MODE.COUNT_DOWN:

					// 爆弾
					count -= Time.deltaTime;
					// Spark size grows linearly from 0.5 at 30 s to 2.0 at 0 s; for example, 15 s
					// gives 0.5 + 1.5·15/30 = 1.25.
					cmpPar.startSize = 0.5f + ((1.5f) * (COUNT_DOWN_START - count) / COUNT_DOWN_START);
					// This is the whole seconds rounded up. With countNumber at 10, the first sign
					// spawns at count 8.9 (cnt 9, PfCountDown[8]) and the last at count 0.5 (cnt
					// 1, PfCountDown[0]); at -0.01 cnt is 1 again, so nothing new spawns.
					int cnt = (int)count + 1;
					if (cnt < countNumber)
					{
						Instantiate(Game.PfCountDown[cnt-1], transform.position + new Vector3(0f, 0f, -5f), new Quaternion());
						
						// カウント記録
						countNumber = cnt;
					}
					
					// カウントダウン表示
					if (count <= 15 && !signDisplayed)
					{
						GameObject prtCountDown = (GameObject)Instantiate(Game.PfPrtCountDown);
						prtCountDown.transform.position = transform.position + new Vector3(0f, 0f, -0.5f);
						prtCountDown.transform.parent = gameObject.transform;
						objCountDown = prtCountDown.GetComponent<ParticleSystem>();
						objCountDown.startSize = transform.localScale.x;
						signDisplayed = true;
					}
					
					// 残り５秒でピンチ
					if (count <= 5) Game.nowPinch = true;
					
					// ExplodeStart switches mode to EXPLOSION, so this branch runs at most once.
					if (count <= 0)
					{
						ExplodeStart("Time");
					}

				   break;
				
				case Ball.MODE.EXPLOSION:

					countDown += Time.deltaTime;
					// The visible blast comes COUNT_LIMIT_EXPLODE (2) seconds after ignition.
					if (COUNT_LIMIT_EXPLODE <= countDown)
					{
						// 爆発
						Explode();
						return;
					}

					break;			
			}
		}
		
		// 選択中かつゲームシーンもしくはスティルシーンであれば
		if (MyTouch.selectedGameObject == gameObject && (Game.scene == Game.SCENE.GAME || Game.scene == Game.SCENE.STILL))
		{
			// Only a touch on a piece that is not yet chained can select or release.
			if (Game.IsTouch && chainNumber == -1)
			{
				// カーソルの色と違ったらリリース
				switch (CheckChain())
				{
					case Ball.CHAIN.SELECT: Selected(); break;
					
					case Ball.CHAIN.RELEASE:

						// 開放：ルール上一つも開放出来ないが、実装上は出来てしまうので...
						//連鎖一つしかないなら
						int selectCount = 0;
						GameObject objLast = null;
						GameObject objNow = null;
						// This counts the "Falls" objects that carry a "ChainSelect" child, which
						// Selected adds; the break counts each object once, and objLast keeps the
						// last one found.
						GameObject[] objArray = GameObject.FindGameObjectsWithTag("Falls");
						foreach (GameObject balls in objArray)
						{
							for (int i=0; i<balls.transform.childCount; i++)
							{
								if (balls.transform.GetChild(i).name != "ChainSelect")
								{
									continue;
								}
								
								objLast = balls;
								selectCount++;
								break;
							}
						}
						
						// With exactly one piece selected, that piece swaps with this one before
						// the release.
						if (selectCount == 1)
						{
							objNow = gameObject;
							Game.Swap(objLast, objNow);
							Game.Release(false);
						}
						else
						{
							Game.Release(true);
						}

						break;

					case Ball.CHAIN.PASS: break;
				}
				
			}
			else if (color == Ball.COLOR.BOMB)
			{
				// 最前面にあるボムは無条件で反応
				ExplodeStart("Touch");
			}
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if (Game.scene == Game.SCENE.GAMEOVER) return;
		
		// ボム・コインは床で退場
		if (type == TYPE.BOMB || (TYPE.COIN_0001 <= type && type <= TYPE.COIN_1000))
		{
			if (collision.collider.name == "Floor")
			{
				Escape();
					
				return;
			}
		}
		
		// Contacts slower than 5 make no sound or particles.
		if (collision.relativeVelocity.magnitude < 5f) return;
		
		// SE(大体最高の速さで10程度らしいです、重力も無いのに凄い速度)
		Sound.Play(Game.SE.FUZZ, 1f, Mathf.Min((collision.relativeVelocity.magnitude - 5f) / 5f, 1f) / 2f);
		
		//生成
		if (collision.contacts.Length <= 0) return;
		
		// Bombs and coins get the sound but not the bounce particles, so only ninjas reach the
		// color lookup below.
		if (type == TYPE.BOMB || (TYPE.COIN_0001 <= type && type <= TYPE.COIN_1000)) return;
		
		GameObject obj = (GameObject)Instantiate(Game.PfPrtBound, collision.contacts[0].point, new Quaternion());
		ParticleSystem parSystem = obj.GetComponent<ParticleSystem>();

		// Vector2.Angle measures the two positions as vectors from the origin, with z dropped.
		obj.transform.eulerAngles = new Vector3(0f, 0f, Vector2.Angle(gameObject.transform.position, collision.collider.transform.position));
		parSystem.startColor = Game.ninjaColor[(int)color];
	}
	
	void OnCollisionStay(Collision collision)
	{
		if (Game.scene == Game.SCENE.GAMEOVER) return;
		
		// ボム・コインは床で退場
		if (type == TYPE.BOMB || (TYPE.COIN_0001 <= type && type <= TYPE.COIN_1000))
		{
			if (collision.collider.name == "Floor")
			{
				Escape();
					
				return;
			}
		}
	}
	
	void OnDestroy()
	{
		Destroy(objShadow);
	}
	
	/// <summary>
	/// &amp;&amp; binds tighter than ||. For example, cursor NON with RED gives SELECT, cursor RED
	/// with BLUE gives RELEASE, cursor WILDCARD with BLUE gives SELECT, cursor ITEM with RED gives
	/// RELEASE, and a PASS piece under a RED cursor gives PASS.
	/// </summary>
	Ball.CHAIN CheckChain()
	{
		// ボムは無条件で発動
		if (color == Ball.COLOR.BOMB)
		{
			// A bomb ignites here as a side effect, even though the answer is PASS.
			ExplodeStart("Touch");
			return Ball.CHAIN.PASS;
		}
		else if (IsLockOn) return Ball.CHAIN.PASS;
		
		// Non or Pass
		if (Game.cursorColor == Ball.COLOR.NON && color != Ball.COLOR.PASS ||
		    Game.cursorColor == color)
			     return Ball.CHAIN.SELECT;
		else if (color == Ball.COLOR.PASS)
			     return Ball.CHAIN.PASS;
		
		// ITEM
		else if (Game.cursorColor == Ball.COLOR.ITEM && color != Ball.COLOR.ITEM ||
		         Game.cursorColor != Ball.COLOR.ITEM && color == Ball.COLOR.ITEM)
			     return Ball.CHAIN.RELEASE;
		
		// WILDCARD
		else if (Game.cursorColor == Ball.COLOR.WILDCARD || color == Ball.COLOR.WILDCARD)
			     return Ball.CHAIN.SELECT;
		else return Ball.CHAIN.RELEASE;
	}
	
	/// <summary>
	/// A rateHead of 0 or more clears IsHead, rolls it for ninjas as a percent chance, and skips
	/// the sparkle. A negative rateHead keeps the current IsHead and shows the sparkle.
	/// </summary>
	public void SetUp(Ball.TYPE typ, Ball.COLOR col, float rateHead)
	{
		type = typ;
		if (0f <= rateHead)
		{
			IsHead = false;
		}

		// A child that is missing leaves the existing reference unchanged.
		if (transform.FindChild("Eye") != null) objEyes = transform.FindChild("Eye").gameObject;
		if (transform.FindChild("Face") != null) objFace = transform.FindChild("Face").gameObject;
		if (transform.FindChild("Fur" ) != null) objFur = transform.FindChild("Fur").gameObject;
		
		switch (typ)
		{
			// Ninja
			case TYPE.NINJA:

				if (0f <= rateHead)
				{
					IsHead = Random.Range(0f, 100f) < rateHead;
				}

				// 本体
				name = "Ball(" + Game.ninjaName[(int)col] + ")";
				color = col;
				// The second PfMatNinja index selects the slot: 0 is the body, 1 the eyes, 2 the
				// face and 3 the fur; LockOn uses 4.
				gameObject.GetComponent<Renderer>().material = Game.PfMatNinja[(int)col, 0];

				// 目
				if (Game.PfMatNinja[(int)col, 1] != null && objEyes != null) objEyes.GetComponent<Renderer>().material = Game.PfMatNinja[(int)col, 1];

				// 頬（現在ノンアクティブ）
				if (Game.PfMatNinja[(int)col, 2] != null && objFace != null) objFace.GetComponent<Renderer>().material = Game.PfMatNinja[(int)col, 2];

				// 毛皮
				if (Game.PfMatNinja[(int)col, 3] != null && objFur != null) objFur.GetComponent<Renderer>().material = Game.PfMatNinja[(int)col, 3];

				eyeRange = Game.ninjaEyeRange[(int)color];
				
				break;
			
			// Coin
			case TYPE.COIN_0001: name = "Coin_0001"; color = Ball.COLOR.PASS; break;
			case TYPE.COIN_0005: name = "Coin_0005"; color = Ball.COLOR.PASS; break;
			case TYPE.COIN_0010: name = "Coin_0010"; color = Ball.COLOR.PASS; break;
			case TYPE.COIN_0100: name = "Coin_0100"; color = Ball.COLOR.PASS; break;
			case TYPE.COIN_1000: name = "Coin_1000"; color = Ball.COLOR.PASS; break;
				
			// Bomb
			case TYPE.BOMB: name = "Bomb"; color = Ball.COLOR.BOMB; break;
				
			default: break;
				
		}
			
		// オーバーライドならパーティクル出さんぞ
		if (0f <= rateHead)
		{
			return;
		}

		// Sparkle
		GameObject prtSwap = (GameObject)Instantiate(Game.PfPrtSwap);
		prtSwap.transform.parent = transform;
		prtSwap.transform.localPosition = new Vector3(0f, 0f, -2.0f);
		prtSwap.transform.GetComponent<ParticleSystem>().startSize = transform.localScale.x * 0.75f;
	}

	public void SetUp(Ball.TYPE typ)
	{
		// Passing 0 means no head roll succeeds and no sparkle appears.
		SetUp(typ, Ball.COLOR.NON, 0f);
	}
	
	// 消えてなくね呼ばれたときの処理
	public void Response()
	{
		switch (type)
		{
			// Only ninjas react; coins and bombs ignore the call.
			case TYPE.NINJA: Damage(); break;
			
			case TYPE.COIN_0001: break;
			case TYPE.COIN_0005: break;
			case TYPE.COIN_0010: break;
			case TYPE.COIN_0100: break;
			case TYPE.COIN_1000: break;
				
			case TYPE.BOMB: break;
		}
	}
	
	public void Damage()
	{
		// 斬撃
		GameObject prtSword = (GameObject)Instantiate(Game.PfPrtSlash);
		prtSword.transform.position = transform.position + new Vector3(0f, 0f, -0.5f);
		prtSword.transform.GetComponent<ParticleSystem>().startSize = transform.localScale.x * 3f;
		
		// 血
		GameObject prtBlood = (GameObject)Instantiate(Game.PfPrtBlood);
		prtBlood.transform.position = transform.position + new Vector3(0f, 0f, -0.5f);
		prtBlood.transform.GetComponent<ParticleSystem>().startSize = transform.localScale.x * 3f;
		
		// SE
		Sound.Play(Game.SE.SLASH, Random.Range(0.75f, 1.25f));
		
		// ChangeCoin later reads lastChain to choose the coin value.
		lastChain = Game.combo;

		// This only starts the shrink; Update calls Dead once the scale reaches 1.
		sizeFr = transform.localScale.x; sizeTo = 0f;
		sizeCount = 0f;
	}
	
	void Selected()
	{
		// 作成
		GameObject prtSelected = (GameObject)Instantiate(Game.PfPrtChainSelected);
		prtSelected.transform.position = transform.position + new Vector3(0f, 0f, -0.5f);
		prtSelected.transform.GetComponent<ParticleSystem>().startSize = transform.localScale.x;
		prtSelected.transform.parent = transform;
		// The RELEASE branch in Update finds selected pieces by this name.
		prtSelected.transform.name = "ChainSelect";
		
		GameObject prtStart = (GameObject)Instantiate(Game.PfPrtChainStart);
		prtStart.transform.position = transform.position + new Vector3(0f, 0f, -0.5f);
		prtStart.transform.GetComponent<ParticleSystem>().startSize = transform.localScale.x;
		prtStart.transform.parent = transform;
		
		Game.cursorColor = color;
		// The post-increment gives the first pick the current count, and the pitch rises 0.05 per
		// step, so a ninja at step 4 plays at 1.0.
		chainNumber = Game.chainCount++;

		// SE
		switch (type)
		{
			case TYPE.NINJA: Sound.Play(Game.SE.CHAIN_SELECT, 0.8F + chainNumber * 0.05f); break;
			case TYPE.BOMB : Sound.Play(Game.SE.CHAIN_ITEM, 1.0F + chainNumber * 0.05f); break;
		}
		
		//要素１増やす	
		GameObject[] temp = new GameObject[Game.selectOrder.Length + 1];
		System.Array.Copy(Game.selectOrder, temp, Game.selectOrder.Length);
		temp[temp.Length - 1] = gameObject;
		Game.selectOrder = temp;
	}

	public void LockOn()
	{
		// Clearing chainNumber while IsLockOn is set makes Update's CheckChain answer PASS from
		// now on.
		chainNumber = -1;
		
		IsLockOn = true;

		if (objEyes != null) objEyes.SetActive(false);
		if (objFace != null) objFace.SetActive(false);
		if (objFur != null) objFur.SetActive(false);
		if (objShadow != null) objShadow.SetActive(false);
		cmpRen.material = Game.PfMatNinja[(int)color, 4];
	}
	
	public void Dead(bool flgMe)
	{		
		// 爆発粒子
		GameObject prtExplode;
		// flgMe is true when the shrink in Update ends; the piece also needs IsHead for the head
		// effect and the STILL scene.
		if (flgMe && IsHead)
		{
			prtExplode = (GameObject)Instantiate(Game.PfPrtVanishHead);
			prtExplode.transform.position = transform.position + new Vector3(0f, 0f, -1f);

			Game.ToStill(Game.SCENE.STILL);
		}
		else
		{
			prtExplode = (GameObject)Instantiate(Game.PfPrtVanish);
			prtExplode.transform.position = transform.position;
		
			ParticleSystem parSystem = prtExplode.GetComponent<ParticleSystem>();
			parSystem.startColor = Game.ninjaColor[(int)color];
			ParticleSystem.ShapeModule partShape = parSystem.shape;
			partShape.radius = transform.localScale.x / 2f;

		}
		
		// さらば同士
		if (flgMe && IsHead)
		{
			// cntSame includes this head, since Destroy has not run yet. For example, 6
			// same-colored ninjas give the others lastChain 5 and so 5-value coins; 3 give 1. Each
			// of them is killed with Dead(false), so this loop does not start again.
			GameObject[] objs = GameObject.FindGameObjectsWithTag("Falls");
			int cntSame = System.Array.FindAll(objs, o => o.GetComponent<Ball>().type == Ball.TYPE.NINJA && o.GetComponent<Ball>().color == color).Length;
			foreach (GameObject obj in objs)
			{
				if (obj == gameObject)
				{
					continue;
				}
				
				Ball ball = obj.GetComponent<Ball>();
				if (ball.type != Ball.TYPE.NINJA || ball.color != color)
				{
					continue;
				}

				ball.lastChain = 1;
				if (5 <= cntSame)
				{
					ball.lastChain = 5;
				}
				if (10 <= cntSame)
				{
					ball.lastChain = 10;
				}
				ball.Dead(false);
			}
		}

		//コインに変更
		if (type == TYPE.NINJA) ChangeCoin();
		
		// Destroy is deferred to the end of the frame, so the sounds below still play.
		Destroy(gameObject);

		Sound.Play(Game.SE.EXPLOSION);
		switch (type)
		{
			case TYPE.NINJA:
				if (IsHead)
				{
					Sound.Play(Game.SE.ENEMY_DEAD_HEAD);
				}
				else
				{
					Sound.Play(Game.SE.ENEMY_DEAD, Random.Range(0.8f, 1.5f));
				}
				break;
		}
	}
	
	void ChangeCoin()
	{
		TYPE typ;
		// Coin value by lastChain: below 4 gives 1, 4–7 gives 5, 8–11 gives 10, 12–14 gives 100,
		// and 15 or more gives 1000.
		if (lastChain < 4) typ = TYPE.COIN_0001;
		else if (lastChain < 8) typ = TYPE.COIN_0005;
		else  if (lastChain < 12) typ = TYPE.COIN_0010;
		else  if (lastChain < 15) typ = TYPE.COIN_0100;
		else typ = TYPE.COIN_1000;
		
		print(chainNumber.ToString());
		
		GameObject objCoin = (GameObject)Instantiate(Game.PfBall[(int)typ]);
		objCoin.transform.position = transform.position;
		objCoin.transform.localScale = transform.localScale;
		objCoin.transform.eulerAngles = transform.eulerAngles;
		objCoin.name = "Coin";

		// The coin copies the ninja's scale, capped at 1.
		if (1.0f < objCoin.transform.localScale.x)
		{
			objCoin.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		
		objCoin.GetComponent<Ball>().SetUp(typ, Ball.COLOR.NON, 0f);
	}

	public void Escape()
	{
		// Floor contact calls this only for bombs and coins; index picks the PfEscape prefab, 0
		// for a bomb and 1–5 for the coins, and each coin adds its face value through CoinsDisp.
		gameObject.AddComponent<Escape>();
		
		int index = -1;
		switch (type)
		{
			case TYPE.BOMB:
				Sound.Play(Game.SE.ESCAPE_BOMB);
				index = 0;
				break;
				
			case TYPE.COIN_0001:
				Sound.Play(Game.SE.COIN_SMALL);
				index = 1;
				Game.CoinsDisp(1);
				break;
			case TYPE.COIN_0005:
				Sound.Play(Game.SE.COIN_MIDDLE, 1f);
				index = 2;
				Game.CoinsDisp(5);
				break;
			case TYPE.COIN_0010:
				Sound.Play(Game.SE.COIN_MIDDLE, 1.1f);
				index = 3;
				Game.CoinsDisp(10);
				break;
			case TYPE.COIN_0100:
				Sound.Play(Game.SE.COIN_LARGE);
				index = 4;
				Game.CoinsDisp(100);
				break;
			case TYPE.COIN_1000:
				Sound.Play(Game.SE.COIN_LARGE);
				index = 5;
				Game.CoinsDisp(1000);
				break;
		}
		GameObject obj = (GameObject)Instantiate(Game.PfEscape[index]);
		obj.transform.position = transform.position + new Vector3(0f, 0f, -3f);
		obj.transform.localScale = transform.localScale;
		obj.transform.eulerAngles = transform.eulerAngles;
		
		Destroy(gameObject);
	}

	void ExplodeStart(string cause)
	{
		// 既に爆発済みなら終了
		if (0f < countDown) return;
		
		// 爆発
		mode = Ball.MODE.EXPLOSION;
		count = 0f;
		countDown = 0.01f;

		GameObject prtIgnite = (GameObject)Instantiate(Game.PfPrtBombIgnite);
		prtIgnite.transform.position = transform.position + new Vector3(0f, 0f, -0.5f);
		prtIgnite.transform.parent = gameObject.transform;
		objCountDown = prtIgnite.GetComponent<ParticleSystem>();
		objCountDown.startSize = transform.localScale.x;

		GameObject prtShrink = (GameObject)Instantiate(Game.PfPrtExplodeShrink);
		prtShrink.transform.position = transform.position + new Vector3(0f, 0f, -1f);
		prtShrink.transform.parent = gameObject.transform;
		
		// カウンタ終了
		if (Game.scene == Game.SCENE.GAMEOVER) return;
		
		switch (cause)
		{
			case "Time" : Game.ToHint(Game.Hint.BOMB_TIME   , Vector3.zero, gameObject, true); break;
			case "Touch": Game.ToHint(Game.Hint.BOMB_TOUCH  , Vector3.zero, gameObject, true); break;
		}
		
		Game.ToGameOver();
	}
	
	void Explode()
	{
		// 爆発粒子
		GameObject prtExplode = (GameObject)Instantiate(Game.PfPrtBombExplode);
		prtExplode.transform.position = transform.position + new Vector3(0f, 0f, -0.5f);
		
		// SE
		if (Game.subScene != Game.SCENE.FIN)
		{
			Sound.Play(Game.SE.EXPLODE_BOMB);
		}
		
		Destroy(gameObject);
	}
}
