/*
 * Loads achievement templates from a JSON string with LitJson into a static dictionary keyed by
 * nId and looks them up by id; title and description pass through GameText.__ on each read.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class AchieveTemplateData
{
	//如果想索引可变的数据，使用该函数获取
	public static AchieveTemplate GetData(uint nId, object obj = null)
	{
		// Unknown ids return null; the error is logged only when a caller object is passed, naming
		// its type.
		if (Data.ContainsKey(nId) == false)
		{
			if(obj != null){
				Debug.LogError(string.Format("AchieveTemplate is null, @key = {0}, @class = {1}", nId, obj.GetType()));
			}
			return null;
		}
		return Data[nId];
	}
	
	//将获得的数据进行反序列化存储
	public static Dictionary<uint, AchieveTemplate> Data = new Dictionary<uint, AchieveTemplate>();
	public static void Init(string json)
	{
		Data.Clear();
		
		JsonData jd = JsonMapper.ToObject(json)["data"];
		foreach (JsonData ldata in jd)
		{
			AchieveTemplate data = new AchieveTemplate();
			// Each field goes through ToString and TryParse, so a value that fails to parse
			// becomes 0 instead of throwing.
			uint.TryParse(ldata["nId"].ToString(), out data.nId);
			uint.TryParse(ldata["nNextId"].ToString(), out data.nNextId);
			int.TryParse(ldata["iType"].ToString(), out data.iType);
			int.TryParse(ldata["iCheckType"].ToString(), out data.iCheckType);
			int.TryParse(ldata["iCheckCnt"].ToString(), out data.iCheckCnt);
			data.szCheckParam = ldata["szCheckParam"].ToString();
			int.TryParse(ldata["iPoint"].ToString(), out data.iPoint);
			int.TryParse(ldata["iMaxPoint"].ToString(), out data.iMaxPoint);
			data.szTitle = ldata["szTitle"].ToString();
			data.szDesc = ldata["szDesc"].ToString();
			
			// A repeated nId makes Dictionary.Add throw, leaving the entries added so far.
			Data.Add(data.nId, data);
		}
	}
}

public class AchieveTemplate
{
	public uint nId;
	public uint nNextId;
	public int iType;
	public int iCheckType;
	public int iCheckCnt;
	public string szCheckParam;
	public int iPoint;
	public int iMaxPoint;
	private string _szTitle;
	public string szTitle
	{
		get { return GameText.__(_szTitle); }
		set { _szTitle = value; }
	}
	private string _szDesc;
	public string szDesc
	{
		get { return GameText.__(_szDesc); }
		set { _szDesc = value; }
	}
}
