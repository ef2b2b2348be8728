/*
 * Restores saved buildings one second after start. It walks ids from 1 to the saved counter,
 * parses each nonempty JSON entry and instantiates the matching prefab with its saved id, type,
 * level, position, rotation and health.
 */
using UnityEngine;

public class BuildingManager : MonoBehaviour {

	int buildingItemCount;
	LitJson.JsonData itemJSon;
	
	/// <summary>
	/// The saved health is restored; the id being nonzero makes Building skip charging costs.
	/// </summary>
	void LoadBuilding(int id,int type,int level,Vector3 pos,int health, int yRot)
	{
		// Fields are set right after Instantiate and before the new instance's Start runs, so
		// Start sees the loaded values.
		GameObject go = Instantiate(Resources.Load("Building/"+type.ToString(),typeof(GameObject))) as GameObject;
		go.transform.position = pos;
		go.transform.rotation = Quaternion.Euler(new Vector3(0,yRot,0));
		go.GetComponent<Building>().id = id;
		go.GetComponent<Building>().type = type;
		go.GetComponent<Building>().level = level;
		go.GetComponent<Building>().health =health;
	}
	
	void Start () 
	{
		if(!PlayerPrefs.HasKey("P_I_BuildingItem"))
		{
			PlayerPrefs.SetInt("P_I_BuildingItem",0);
		}
		Invoke("Ini",1f);
	}
	
	void Ini()
	{
		buildingItemCount = PlayerPrefs.GetInt("P_I_BuildingItemCount");
		for(int i=1;i<=buildingItemCount;i++)
		{
		
		string itemData = PlayerPrefs.GetString("P_S_Building"+i);
		// Removed buildings leave an empty string and are skipped, and GetString returns an empty
		// string for a missing key.
		if(itemData!=string.Empty)
		{
			
			
			itemJSon = LitJson.JsonMapper.ToObject(itemData);
			
			// Each value is converted through its string form, so the ints and the doubles from
			// the JSON parse the same way.
			LoadBuilding(int.Parse(itemJSon["id"].ToString()),int.Parse(itemJSon["type"].ToString()),int.Parse(itemJSon["level"].ToString()),new Vector3(float.Parse(itemJSon["x"].ToString()),float.Parse(itemJSon["y"].
			                                                                                                                                                                                                ToString()),float.Parse(itemJSon["z"].ToString())),int.Parse(itemJSon["health"].ToString()),int.Parse(itemJSon["rotationY"].ToString()));
		}
		}
	}
	
	
}
