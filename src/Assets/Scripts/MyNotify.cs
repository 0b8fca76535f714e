/*
 * Schedules and cancels local notifications through Area730's Android notification API, using IDs
 * set in the inspector. Pausing, losing focus or quitting calls Game.SetLocalNotification, while
 * resuming or regaining focus cancels them all again; regaining focus also retries sign-in through
 * Ranking.ReAuth. The send setting is kept in prefs under "SendNotification" and changed by
 * SetEnabled and SetDisabled.
 */
using UnityEngine;
using System.Collections.Generic;

using Area730.Notifications;

public class MyNotify : MonoBehaviour
{
    public int[]    idList;
	public static int[]    listId;
    public static bool notify = true;
    public static bool locked = false;
	static Dictionary<string, int> fh;
	
	
	
    void Awake()
    {
		// Copied into a static array so the static Schedule and ClearAll can map an index to an
		// ID; until an instance has woken, listId is null and both calls throw.
		listId = new int[idList.Length];
		for(int i=0; i<idList.Length; i++)
			listId[i] = idList[i];
		
        notify = MySys.Prefs_GetBool("SendNotification", true);
    }
    void Start()
    {
        ClearAll();
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            print("MyNotify : Pause!");
            Game.SetLocalNotification();
        }
        else
        {
            print("MyNotify : Pause Reverse!");
            ClearAll();
        }
    }
    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            print("MyNotify : Focus Get!");
            ClearAll();
            Ranking.ReAuth();
        }
        else
        {
            print("MyNotify : Focus Lost!");
            Game.SetLocalNotification();
        }
    }
    void OnApplicationQuit()
    {
        print("MyNotify : Application Quit!");
        Game.SetLocalNotification();
    }


    public static bool Schedule(int idx, System.DateTime tim, string tic, string bod, int badge, string itv)
    {   return Schedule(idx, tim, tic, bod, badge, true, false, itv); }
    public static bool Schedule(int idx, System.DateTime tim, string tic, string bod, int itv)
    {   return Schedule(idx, tim, tic, bod, -1, true, false, itv.ToString()); }
    /// <summary>
    /// Returns false without scheduling when locked or disabled. sec is measured from now, so a
    /// past time gives a negative delay. itv is either a name or a whole number of seconds; "0"
    /// means no repeat, and non-numeric text makes int.Parse throw.
    /// </summary>
    public static bool Schedule(int idx, System.DateTime tim, string tic, string bod, int badge, bool flgSnd, bool flgVib, string itv)
    {
        if (locked)     return false;
        if (!notify)    return false;

		int id = listId[idx];
        string title = Localize.GetTextMulti("AppTitle");
        string ticker = tic;

        int sec = (int)(tim.Subtract(System.DateTime.Now).TotalSeconds);
		
		// 繰り返しする場合の間隔を計算
        int interval = 0;
        switch (itv)
        {
            case "Minute":  interval = 60; break;
            case "Hour":    interval = 60 * 60; break;
            case "Day":     interval = 60 * 60 * 24; break;
            case "Week":    interval = 60 * 60 * 24 * 7; break;
            case "Month":   interval = 60 * 60 * 24 * 30; break;
            default:        interval = int.Parse(itv); break;
        }
		
		// オプションを計算
        int defaults = 0;
        if (flgSnd) defaults |= 1;
        if (flgVib) defaults |= 2;

        bool flgOnce = false;
        bool flgRepeat = interval != 0;
        bool flgCancel = true;

        // The long casts below keep large values from overflowing: a Month interval is 2592000 s,
        // or 2592000000 ms, which is above int.MaxValue.
        var builder = new NotificationBuilder(id, title, bod)
        .setTicker(ticker)
        .setDefaults(defaults)
        .setAlertOnlyOnce(flgOnce)
        .setDelay((long)sec * 1000)
        .setRepeating(flgRepeat)
        .setAutoCancel(flgCancel)
        .setInterval((long)interval * 1000);
        AndroidNotifications.scheduleNotification(builder.build());

        print("NOTIF : " + tim.ToString() + " / " + sec.ToString() + " sec");

        return true;
    }

    /// <summary>
    /// Also clears locked, then cancels each known ID before clearing the rest.
    /// </summary>
    public static void ClearAll()
    {
        locked = false;
        for (int i = 0; i < listId.Length; i++)
            AndroidNotifications.cancelNotification(listId[i]);
        AndroidNotifications.clearAll();

        print("NOTIF : Clear All!");
    }

    public static void SetEnabled()
    {
        notify = true;
        MySys.Prefs_SetBool("SendNotification", notify);
        MUI.ShowToast(Localize.GetText("ToastNotificationOn"));
        PlayerPrefs.Save();

        print("SEND NOTIFY = " + notify.ToString());
    }
    /// <summary>
    /// The flag is saved before clearing, so later Schedule calls return false.
    /// </summary>
    public static void SetDisabled()
    {
        notify = false;
        MySys.Prefs_SetBool("SendNotification", notify);
        MUI.ShowToast(Localize.GetText("ToastNotificationOff"));
        ClearAll();
        PlayerPrefs.Save();

        print("SEND NOTIFY = " + notify.ToString());
    }
}
