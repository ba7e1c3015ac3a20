using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using MiniJSON;

/// <summary>
/// Holds the raw skill rows by id; the first instance survives scene loads and later copies destroy
/// themselves.
/// </summary>
public class SkillData : MonoBehaviour {

	public static SkillData Instance;

	Dictionary<int, Dictionary<string, object>> skillDataList = new Dictionary<int, Dictionary<string, object>>();

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (this != Instance)
		{
			Destroy(gameObject);
		}
	}

	public IEnumerator GetSkillData()
	{
		yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("GetSkillData", Callback_GetSkillData, null, true, string.Empty));
	}

	void Callback_GetSkillData(Result result)
	{
		if (result.error != null)
		{
			Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), () =>
			{
				Application.LoadLevel("LoginScene");
			}, true, false);
			return;
		}

		// A reload replaces the whole table. Pieces that don't parse to a JSON object are skipped,
		// and a repeated id keeps the later row.
		skillDataList.Clear();
		string[] textSplit = result.text.Split('|');
		for (int i = 0; i < textSplit.Length; i++)
		{
			Dictionary<string, object> getDatas = Json.Deserialize(textSplit[i]) as Dictionary<string, object>;
			if (getDatas != null)
			{
				// A piece without a numeric "id" throws here and ends the load.
				skillDataList[int.Parse(getDatas["id"].ToString())] = getDatas;
			}
		}
		Debug.Log("Callback_GetSkillData : " + skillDataList.Count + " skills");
	}

	public SkillClass getSkillOfflineBySkillID(int skillID)
	{
		return MakeSkill(skillID, 1);
	}

	public SkillClass ModifySkillLevel(SkillClass skill, int level)
	{
		return MakeSkill(skill.id, level);
	}

	//	chance, valueStart and valueEnd hold one value a skill level (',' list); the last one serves the levels above it.
	SkillClass MakeSkill(int skillID, int level)
	{
		Dictionary<string, object> getDatas;
		if (skillDataList.TryGetValue(skillID, out getDatas) == false)
		{
			Debug.LogError("No skill data for skill id " + skillID);
			// Unknown ids return null, so callers must check.
			return null;
		}

		SkillClass skill = new SkillClass();
		foreach (FieldInfo field in typeof(SkillClass).GetFields())
		{
			if (getDatas.ContainsKey(field.Name) == false || getDatas[field.Name].ToString() == string.Empty)
			{
				continue;
			}

			string[] levelValues = getDatas[field.Name].ToString().Split(',');
			// Example: "5,10,15" gives 10 at level 2 and 15 at level 5; level 0 or below takes 5.
			string value = levelValues[Mathf.Clamp(level, 1, levelValues.Length) - 1];

			if (field.FieldType.IsEnum)
			{
				field.SetValue(skill, Enum.Parse(field.FieldType, value));
			}
			else if (field.FieldType == typeof(int))
			{
				field.SetValue(skill, int.Parse(value));
			}
			else
			{
				field.SetValue(skill, getDatas[field.Name].ToString());
			}
		}
		return skill;
	}
}
