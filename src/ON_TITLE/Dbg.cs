using UnityEngine;

// デバッグ出力表示と、デバッグビルメニュー表示のクラス

public class Dbg : MonoBehaviour
{
    public static bool IsVisible;          // デバッグ文字表示中？
    public bool visible = true;                  // 描画可能かどうか
    public bool menuEnabled = true;              // 開発メニューを表示する？
    
    // Use this for initialization
    void Start()
    {
        if (!visible){ GetComponent<GUIText>().enabled = false;}
        IsVisible = visible;
    }
    
    /// <summary>
    /// テキストログを追加する.
    /// </summary>
    /// <param name="key">キー</param>
    /// <param name="mes">メッセージ</param>
    public static void AddLog(string key, string mes)
    {
    }
    
    /// <summary>
    /// テキストログを削除する.
    /// </summary>
    /// <param name="key">キー</param>
    public static void RemoveLog(string key)
    {
    }
    
    /// <summary>
    /// テキストログをクリアする.
    /// </summary>
    public static void ClearLog()
    {
    }
    
    /// <summary>
    /// 矩形を描画する.
    /// </summary>
    /// <param name="rect">矩形</param>
    /// <param name="col">色</param>
    public static void DrawRect(Rect rect, Color col)
    {
    }
}
