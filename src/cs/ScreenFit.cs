using UnityEngine;

/** <jp>
	スクリーンサイズをできるだけ崩さない表示サイズを維持する処理
	ゲーム開始時には画面サイズの情報が正しく取得できないのを
	考慮するために画面起動から３フレームだけ待って実行をします。
</jp> <en>
	It maintains a display size that does not break the screen size if
	possible. At the start of the game, the information on screen size
	can not be acquired correctly. To consider it, it waits for 3
	frames from the screen boot and executes.
</en> */
public class ScreenFit : MonoBehaviour {
	public const int MODE_NOP = 0;		// <jp> 何も処理をしない </jp> <en> Do nothing </en>
	public const int MODE_LAUNCH = 1;	// <jp> 初期化準備モード </jp> <en> Initialization preparation mode </en>
	public const int MODE_INIT = 2;		// <jp> 初期化モード </jp> <en> Initialization mode </en>
	public const int MODE_READY = 3;	// <jp> 処理の終了 </jp> <en> End of processing </en>

	/// <summary>
	/// This state is static, so it is shared by every ScreenFit and survives scene loads until
	/// Setup overwrites it.
	/// </summary>
	static int mode = MODE_LAUNCH;
	static Vector3[] screenArea = new Vector3[2];
	static int sceneInitCount = 3;
	static string BgName;
	static Camera cmpCamGUI;
	static Camera cmpCamEFF;

	//--------------------------------------------------
	/** <jp>
		画面調整に必要なカメラを調べておく
	</jp> <en>
		Check the camera needed for the screen adjustment
	</en> */
	void Start() {
		if( GameObject.Find( "CameraGUI" ) != null ){ cmpCamGUI = GameObject.Find( "CameraGUI" ).GetComponent<Camera>(); }
		if( GameObject.Find( "CameraEFF" ) != null ){ cmpCamEFF = GameObject.Find( "CameraEFF" ).GetComponent<Camera>(); }
	}

	//--------------------------------------------------
	/** <jp>
		カメラサイズの調整
	</jp> <en>
		Camera size adjustment
	</en> */
	void Update() {
		switch( mode ){
		case MODE_NOP: break;
		case MODE_LAUNCH:
			mode = MODE_INIT;
			MUI.CameraAdjust( screenArea[0], screenArea[1] );
			break;
		case MODE_INIT:
			if( BgName != string.Empty ){ MUI.BgAdjustToFullScreen( BgName ); }
			MUI.CameraAdjust( screenArea[0], screenArea[1] );
			// Post-decrement compares the old value, so a count of 3 passes 3, 2, 1, 0 and INIT
			// runs four frames before READY, ending at -1.
			if( sceneInitCount-- <= 0 ){ mode = MODE_READY; }
			break;
		case MODE_READY:
			if( BgName != string.Empty ){ MUI.BgAdjustToFullScreen( BgName ); }
			// Disabling stops Update, so the camera sync below runs one last time in this frame
			// and then no longer follows the main camera.
			enabled = false;
			break;
		}

		// <jp> カメラを同期 </jp> <en> Synchronize Cameras </en>
		if( cmpCamGUI != null ){ cmpCamGUI.orthographicSize = Camera.main.orthographicSize; }
		if( cmpCamEFF != null ){ cmpCamEFF.orthographicSize = Camera.main.orthographicSize; }
	}

	//--------------------------------------------------
	/** <jp>
		初期化の開始
		@param	posA	画面左上座標
		@param	posB	画面右下座標
		@param	nam		チェック対象のテクスチャ名
	</jp> <en>
		Start initialization
		@param	posA	Screen top left coordinate
		@param	posB	Screen lower right coordinates
		@param	nam		Texture name of check target
	</en> */
	public static void Setup( Vector3 posA, Vector3 posB, string nam ) {
		screenArea[0] = posA;
		screenArea[1] = posB;
		mode = MODE_LAUNCH;
		// The counter must be reset here; left at -1 from an earlier run, INIT would switch to
		// READY after a single frame.
		sceneInitCount = 3;
		BgName = nam;
	}
}
