/*
 * Plays background music through one AudioSource per Game.BGM slot, all kept on this object and
 * shared through the static music array. Awake builds the array, then runs Game.SetMusic and
 * applies the saved mute setting. Every static method afterwards indexes music by casting a
 * Game.BGM value to int, so none can be called before Awake has run.
 */
using UnityEngine;
using System;

public class Music : MonoBehaviour {
    public static AudioSource[] music = null; //サウンドを鳴らすためのプレイヤー
    public  static bool mute;

	// Use this for initialization
	void	Awake () {
		
	    for (int i = 0; i < (int)Game.BGM.MAX; i++)
	    {
	        var source = gameObject.AddComponent<AudioSource>();
	        source.playOnAwake = false;
	    }
	    
	    // Collects every AudioSource on this object, including those just added, so the array is
	    // filled before Game.SetMusic and Mute run.
	    music = GetComponents<AudioSource>();

	    Game.SetMusic();
	    // The PlayerPrefs key MuteMusic defaults to 0, which converts to false, so music starts
	    // unmuted when nothing is saved.
	    Mute(Convert.ToBoolean(PlayerPrefs.GetInt("MuteMusic", 0)));	// ミュート
	}

    public static	void	Set(Game.BGM num, string fileName, float vol, float pitch, bool loop)
    {
        music[(int)num].clip = Resources.Load("Music/" + fileName) as AudioClip;
        // On a missing clip the slot keeps its earlier volume, pitch and loop settings.
        if(music[(int)num].clip == null)
        {
            Debug.LogError("Not found " + fileName);
            return;
        }
        music[(int)num].volume = vol;
        music[(int)num].pitch = pitch;
        music[(int)num].loop = loop;
    }
    
    public static void	Play(Game.BGM num)
    {
        music[(int)num].Play();
    }
    public static void	Play(Game.BGM num, float vol)
    {
        music[(int)num].volume = vol;
        music[(int)num].Play();
    }
    public static void	Play(Game.BGM num, float pth, float vol)
    {
        music[(int)num].pitch = pth;
        music[(int)num].volume = vol;
        music[(int)num].Play();
    }

    public static void Cont(Game.BGM num)
    {
        if (!music[(int)num].isPlaying)
        {
            music[(int)num].Play();
        }
    }
    /// <summary>
    /// Pitch and volume change even when the track is already playing; only the restart is skipped.
    /// </summary>
    public static void Cont(Game.BGM num, float pth, float vol)
    {
        music[(int)num].pitch = pth;
        music[(int)num].volume = vol;
        if (!music[(int)num].isPlaying)
        {
            music[(int)num].Play();
        }
    }
    
    public static void	Stop(Game.BGM num)
    {
        music[(int)num].Stop();
    }
    public static void	Stop()
    {
        for (int i = 0; i < music.Length; i++)
        {
            music[i].Stop();
        }
	}
    
    public static void	Pause(Game.BGM num)
    {
        music[(int)num].Pause();
    }
    
	//ミュートのオン/オフ
	public static	void	Mute(bool flg)
	{
	    for (int i = 0; i < music.Length; i++ )
	    {
	        music[i].mute = flg;
	    }
	    Music.mute = flg;
	}
}
