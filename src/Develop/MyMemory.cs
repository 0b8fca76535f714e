/*
 * Shows Mono and total Unity memory use as text every frame. The same string goes to this object's
 * GUIText and to the four child texts Outline_0 to Outline_3, which Awake finds once.
 */
using UnityEngine;

public class MyMemory : MonoBehaviour {
	private	GUIText[] objOut = new GUIText[4];
	
	// Use this for initialization
	void Awake ()
	{
		for(int i = 0; i < 4; i++)
		{
			objOut[i] = Objectm.GetChildFromAll(gameObject, "Outline_" + i).GetComponent<GUIText>();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		uint _monoUsedSize  = Profiler.GetMonoUsedSize();				// CLR使用メモリ
		uint _monoHeapSize  = Profiler.GetMonoHeapSize();				// CLRが確保中のメモリ
		uint _usedHeapSize  = Profiler.GetTotalAllocatedMemory();	// 全てunity管理部分も含める
		uint _totalHeapSize = Profiler.GetTotalReservedMemory();		// _usedHeapSize + 予約済
	    
		//モノ
		string text = string.Format("mono:{0:0,000,000}/{1:0,000,000} kb({2:00.0}%)\ntotal:{3:0,000,000}/{4:0,000,000} kb({5:00.0}%)\n",
		        _monoUsedSize/1024, _monoHeapSize/1024, (100.0 * _monoUsedSize / _monoHeapSize),
		        _usedHeapSize/1024, _totalHeapSize/1024, (100.0 * _usedHeapSize / _totalHeapSize));
		// Sizes are shown in kb, zero-padded to seven digits, so 12345 kb prints as 0,012,345.
		// Percentages use double math, so a zero heap gives a non-number instead of throwing.
		GetComponent<GUIText>().text = text;
		for(int i = 0; i < 4; i++)
		{
			objOut[i].text = text;
		}
	}
}
