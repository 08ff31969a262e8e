/*
 * Splits a text asset into tips on Awake and hands out a random one, translated through the
 * SmartLocalization LanguageManager with the tip text as key.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using SmartLocalization;

public class LoadingTipsManager : MonoBehaviour {

	private LanguageManager lan;
	public static LoadingTipsManager sharedInstance;

	public TextAsset tipsFile;
	List<string> tipsList;

	private void Awake()
	{
		sharedInstance = this;
		tipsList = new List<string>();
		lan = LanguageManager.Instance;
		parseTips();
	}

	private void parseTips()
	{
		try{
			tipsList = tipsFile.ToString().Split(new char[] { '.' }).ToList();
			for(int i=0;i<tipsList.Count;i++)
			{
				if(tipsList[i].Trim() != string.Empty)
					tipsList[i] = tipsList[i].Remove(0,tipsList[i].IndexOf(" ") + 1);
				else
					tipsList.RemoveAt(i--);
			}
		}catch(System.Exception){
			Debug.Log("Error parsing tips file");
		}

	}

	public static string GetRandomTip()
	{
		if(sharedInstance.tipsList.Count == 0) 
		{
			Debug.LogError("Tips list empty, returning \"\"");
			return string.Empty;
		}
		string tip = sharedInstance.tipsList[Random.Range(0,sharedInstance.tipsList.Count)].Trim();
		return LanguageManager.Instance.GetTextValue(tip);
	}

}
