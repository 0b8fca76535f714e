/*
 * Plays short sound effects from two static pools of AudioSources on this object: sound, indexed
 * by Game.SE, and soundSys, indexed by the nested SE enum of system sounds. Awake fills both
 * pools, loads the eight system clips, runs Game.SetSound and applies the saved mute setting. Most
 * public methods have one overload per enum, and the argument's enum type alone picks the pool, so
 * a Game.SE value and an SE value with the same number reach different sources.
 */
using UnityEngine;

public class Sound : MonoBehaviour {
    private static AudioSource[] sound = null;
    private static AudioSource[] soundSys = null;
    public  static bool mute;
    
	/// <summary>
	/// Values double as indexes into soundSys, so MAX is its length and new entries must go before
	/// MAX.
	/// </summary>
	public enum SE
	{
		DECIDE = 0,			// 決定
		CANCEL,				// キャンセル
		CURSOR,				// カーソル
		CLICK,				// 描画
		PAUSE,				// 停止
		TIPS,				// ヒント
		BEEP,				// アラーム
		DISP_CAPTURE,		// キャプチャ
		MAX
	}

	// Use this for initialization
    void Awake()
    {
        // Awakeでオーディオのデータをロード&セット
        sound = new AudioSource[(int)Game.SE.MAX];
        for (int i = 0; i < (int)Game.SE.MAX; i++ )
        {
            var source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            sound[i] = source;
        }
        // The system pool is sized by the nested enum, and the pools never share sources, so a
        // Game.SE effect and a system sound can play at the same time.
        soundSys = new AudioSource[(int)SE.MAX];
        for ( int i = 0; i < (int)SE.MAX; i++ )
        {
            var source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            soundSys[i] = source;
        }

		// システム音
		Set(SE.DECIDE,			"Decide",		1, 1);
		Set(SE.CANCEL,			"Cancel",		1, 1);
		Set(SE.CURSOR,			"Cursor",		1, 1);
		Set(SE.CLICK,			"Click",		1, 1);
		Set(SE.PAUSE,			"Pause",		1, 1);
		Set(SE.TIPS,			"Tips",			1, 1);
        Set(SE.BEEP,            "Beep",         1, 1);
        Set(SE.DISP_CAPTURE,    "DispCapture",  1, 1);

        Game.SetSound();
        
        // The PlayerPrefs key MuteSound defaults to 0, so effects start unmuted; Mute must run
        // after both pools exist because it loops over them.
        Mute(System.Convert.ToBoolean(PlayerPrefs.GetInt("MuteSound", 0)));	// ミュート

    }
    
   /// <summary>
   /// Every Set resets loop to false, undoing an earlier PlayLoop on that slot; a missing clip
   /// leaves the previous settings untouched.
   /// </summary>
   public static void Set(Game.SE num, string fileName, float vol, float pth)
    {
        sound[(int)num].clip = Resources.Load("Sound/" + fileName) as AudioClip;
        if(sound[(int)num].clip == null)
        {
            Debug.LogError("Not found " + fileName);
            return;
        }
        sound[(int)num].volume = vol;
        sound[(int)num].pitch = pth;
        sound[(int)num].loop = false;
    }

   public static void Set(SE num, string fileName, float vol, float pth)
   {
       soundSys[(int)num].clip = Resources.Load( "Sound/" + fileName ) as AudioClip;
       if ( soundSys[(int)num].clip == null )
       {
           Debug.LogError( "Not found " + fileName );
           return;
       }
       soundSys[(int)num].volume = vol;
       soundSys[(int)num].pitch = pth;
       soundSys[(int)num].loop = false;
   }

   public static void Play(Game.SE num)
   {
       sound[(int)num].Play();
   }
   public static void Play(SE num)
   {
       soundSys[(int)num].Play();
   }
   /// <summary>
   /// The new pitch stays on the source, so later Play(num) calls without a pitch reuse it.
   /// </summary>
   public static void Play(Game.SE num, float pth)
   {
       sound[(int)num].pitch = pth;
       sound[(int)num].Play();
   }
   public static void Play(SE num, float pth)
   {
       soundSys[(int)num].pitch = pth;
       soundSys[(int)num].Play();
   }
   public static void Play(Game.SE num, float pth, float vol)
   {
       sound[(int)num].pitch = pth;
       sound[(int)num].volume = vol;
       sound[(int)num].Play();
   }
   public static void Play(SE num, float pth, float vol)
   {
       soundSys[(int)num].pitch = pth;
       soundSys[(int)num].volume = vol;
       soundSys[(int)num].Play();
   }

   public static bool Check(Game.SE num)
   {
       return sound[(int)num].isPlaying;
   }
   public static bool Check(SE num)
   {
       return soundSys[(int)num].isPlaying;
   }

   /// <summary>
   /// loop is set after Play has started and stays true until Set on that slot clears it; Stop
   /// alone leaves it set.
   /// </summary>
   public static void PlayLoop(Game.SE num)
   {
       sound[(int)num].Play();
       sound[(int)num].loop = true;
   }
   public static void PlayLoop(SE num)
   {
       soundSys[(int)num].Play();
       soundSys[(int)num].loop = true;
   }

   public static void Stop(Game.SE num)
   {
       sound[(int)num].Stop();
   }
   public static void Stop(SE num)
   {
       soundSys[(int)num].Stop();
   }
   /// <summary>
   /// Stops every source in both pools, whichever enum they belong to.
   /// </summary>
   public static void Stop()
   {
       for (int i = 0; i < sound.Length; i++)
       {
           sound[i].Stop();
       }
       for ( int i = 0; i < soundSys.Length; i++ )
       {
           soundSys[i].Stop();
       }
   }

   public static void Pause(Game.SE num)
   {
       sound[(int)num].Pause();
   }
   public static void Pause(SE num)
   {
       soundSys[(int)num].Pause();
   }

   // ミュートのオン/オフ
   public static void Mute(bool flg)
   {
       for (int i = 0; i < sound.Length; i++)
       {
           sound[i].mute = flg;
       }
       for ( int i = 0; i < soundSys.Length; i++ )
       {
           soundSys[i].mute = flg;
       }
       Sound.mute = flg;
   }
}
