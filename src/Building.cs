/*
 * A building that can be placed, upgraded and sold, with its state saved in PlayerPrefs. For id 0,
 * Start charges the build cost and takes a new id. For a restored building, Start scales max
 * health and the mesh to its level. Both paths then save the building as JSON. Entering the
 * trigger and pressing E opens a panel offering upgrade, sell and, for miners or houses, a timed
 * resource claim that also starts enemy waves. Damage messages go to TakeDamage, which blows up
 * the building and clears its saved entry once health reaches zero.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Building : MonoBehaviour {

	/// <summary>
	/// Zero means newly placed, so Start charges the costs and assigns the next saved id. A nonzero
	/// id comes from saved data and skips the charge.
	/// </summary>
	public int id;
	public int type;
	public int level= 1;
	MeshFilter mFilter;
	Renderer rend;
	public int health;
	/// <summary>
	/// Base health at level 1. Start and UpGrade double it for each level above 1, e.g. 400 at
	/// level 3.
	/// </summary>
	int maxHealth = 100;
	public int moneyCost;
	public int metalCost;
	public int silverCost;
	public int goldCost;
	int money;
	int metal;
	int silver;
	int gold;
	public int[] questId = {16};
	
	public GameObject iconUpgrade;
	public GameObject iconDestroy;
	string txtCost;
	public string description;
	bool isUpgrade;
	bool available;
	bool playerInteract;
	public AudioClip buildClip;
	public AudioClip upgradeClip;
	public AudioClip sellClip;
	public AudioClip claimClip;
	Enemyhealth enemyhealth;
	AudioSource sound;
	public GUISkin skin;
	public Texture2D[] texture;
	public string note;

	bool isDie;
	public GameObject explosions;
	public bool house;
	public bool miner;
	bool isGetReward;
	public GameObject ClaimAlert;
	public GameObject [] enemies;
	int enemyTurn;

	
	void Start () 
	{
		// The health bar is looked up on the second child, so the prefab needs at least two
		// children. Its ratio is refreshed after each health change.
		enemyhealth = gameObject.transform.GetChild(1).gameObject.GetComponent<Enemyhealth>();
		sound = GetComponent<AudioSource>();
		if(questId.Length>0)
		{
			DataQuestConver.instance.ProcessQuest(16, 1);
		}
		mFilter = GetComponent<MeshFilter>();
		rend = GetComponent<MeshRenderer>();
		if(id == 0)
		{
			// Totals are reread from PlayerPrefs because these fields are only a working copy of
			// the saved amounts.
			money = PlayerPrefs.GetInt("P_I_Money");
			metal = PlayerPrefs.GetInt("P_I_Skin2");
			silver = PlayerPrefs.GetInt("P_I_Metal2");
			gold = PlayerPrefs.GetInt("P_I_Gold2");
			if(money>= moneyCost && metal>= metalCost && silver>= silverCost && gold>= goldCost)
			{
				if(type==1 || type==2)
				{
					// Only types 1 and 2 count toward P_I_BuildingItem, and DestroyBuilding
					// decrements the same counter for those types.
					PlayerPrefs.SetInt("P_I_BuildingItem",PlayerPrefs.GetInt("P_I_BuildingItem")+1);
				}
				money = money - moneyCost;
				metal = metal - metalCost;
				silver = silver - silverCost;
				gold = gold - goldCost;
				PlayerPrefs.SetInt("P_I_Money",money);
				PlayerPrefs.SetInt("P_I_Skin2",metal);
				PlayerPrefs.SetInt("P_I_Metal2",silver);
				PlayerPrefs.SetInt("P_I_Gold2",gold);
				int itemCount = PlayerPrefs.GetInt("P_I_BuildingItemCount");
				// Ids start at 1 and are not reused: with a counter of 4, this building gets 5 and
				// the counter becomes 5.
				id = itemCount+1;
				PlayerPrefs.SetInt("P_I_BuildingItemCount",id);
				health = maxHealth;
				sound.PlayOneShot(buildClip, StaticClass.volume_sound_effect_current);
			}
			else
			{
				ShowLog.instance.AddLog("材料不足");
				Destroy(gameObject);
			}
		}
		if(level >1)
		{
			// A restored building gets its level's max health, doubled per level as UpGrade does.
			for(int i=1;i<level;i++)
			{
				maxHealth *= 2;
			}
			// Meshes are named by type followed by level, e.g. type 2 at level 3 loads
			// Building/Model/23.
			mFilter.mesh= Resources.Load("Building/Model/"+type+""+level,typeof(Mesh)) as Mesh;
		}
		SaveInformation();
		enemyhealth.HealthEnemyUpdate((float)health/(float)maxHealth);
	}
	
	
	
	void SaveInformation()
	{

		// Stores position, health and the y rotation truncated to a whole degree. BuildingManager
		// reads these same field names back.
		BuildingItem item = new BuildingItem(id,type,level,transform.position.x,transform.position.y,transform.position.z,health,(int)transform.localEulerAngles.y);
		
		LitJson.JsonData data = LitJson.JsonMapper.ToJson(item);
		// Each building has its own key, so a save overwrites only this building's entry.
		PlayerPrefs.SetString("P_S_Building"+id,data.ToString());
	}
	
	
	void Update () 
	{
		// available is true only while the player is inside the trigger, so E opens the panel only
		// when the player is nearby.
		if(available && Input.GetKeyDown(KeyCode.E))
		{
			playerInteract = true;
		}
	}
	
	void OnGUI()
	{
		if(playerInteract)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				playerInteract = false;
			}

			if(skin)
			{
				GUI.skin = skin;
			}
			// Rectangles are fractions of the screen. The box spans the middle three fifths of the
			// width and rows two to five of six in height.
			GUI.Box(new Rect(Screen.width/5,(Screen.height/6)*2,(Screen.width/5)*3,(Screen.height/6)*3),string.Empty);
			GUI.Label(new Rect(Screen.width/5+Screen.width/20,Screen.height/6*2+Screen.height/20,Screen.width/5*3-Screen.width/20*2,Screen.height/6-Screen.height/20),(description+" level "+level));
			if(level<3)
			{
				if(GUI.Button(new Rect(Screen.width/5*2-Screen.width/20,Screen.height/6*3,Screen.width/10,Screen.height/20),"升级"))
				{
					UpGrade();
				}
			}
			if(GUI.Button(new Rect(Screen.width/5*3-Screen.width/20,Screen.height/6*3,Screen.width/10,Screen.height/20),"出售"))
			{
				Sell();
			}
			GUI.Label(new Rect(Screen.width/5+Screen.width/20,Screen.height/6*4-Screen.height/15,Screen.width/5*3-Screen.width/20*2,Screen.height/20),note);

			// The claim button appears only while no claim is pending. Miners and houses use the
			// same rectangle for it.
			if(!isGetReward&&miner)
			{
				if(GUI.Button(new Rect(Screen.width/5*2+Screen.width/10-Screen.width/20,Screen.height/6*4-Screen.height/30,Screen.width/10,Screen.height/20),"认领"))
				{
					MinerProvide();
				}
			}
			if(!isGetReward&&house)
			{
				if(GUI.Button(new Rect(Screen.width/5*2+Screen.width/10-Screen.width/20,Screen.height/6*4-Screen.height/30,Screen.width/10,Screen.height/20),"认领"))
				{
					HouseProvide();
				}
			}

			// texture needs at least two entries.
			GUI.DrawTexture(new Rect(Screen.width/5*2,Screen.height/6*4+Screen.height/20,Screen.width/20,Screen.height/15),texture[0]);
			GUI.DrawTexture(new Rect(Screen.width/5*3-Screen.width/20,Screen.height/6*4+Screen.height/20,Screen.width/20,Screen.height/15),texture[1]);



		}
	}

	void UpGrade()
	{
		money = PlayerPrefs.GetInt("P_I_Money");
		metal = PlayerPrefs.GetInt("P_I_Skin2");
		silver = PlayerPrefs.GetInt("P_I_Metal2");
		gold = PlayerPrefs.GetInt("P_I_Gold2");
		// Upgrade cost scales with the current level, e.g. level 2 with moneyCost 100 needs at
		// least 200 money and charges 200.
		if(level <3 && money>=level*moneyCost && metal>=level*metalCost && silver>=level*silverCost && gold>=level*goldCost)
		{			
			// Negative amounts subtract through AddResource, which rereads each saved total before
			// writing it back.
			AddResource(-moneyCost*level,-metalCost*level,-silverCost*level,-goldCost*level);
			// An upgrade fully restores health.
			maxHealth *= 2;
			health = maxHealth;
			level ++;
			mFilter.mesh = Resources.Load("Building/Model/"+type+""+level,typeof(Mesh)) as Mesh;
			sound.PlayOneShot(upgradeClip, StaticClass.volume_sound_effect_current);
			SaveInformation();
			enemyhealth.HealthEnemyUpdate((float)health/(float)maxHealth);
		}
		else
		{
			ShowLog.instance.AddLog("没有足够的材料");
		}
		
		if(level >2)
		{
			txtCost = "maximum level";
		}
	}
	
	void AddResource(int _money,int _metal,int _silver,int _gold)
	{
		// A zero amount skips both the read and the write, leaving that resource untouched.
		if( _money !=0)
		{
			money = PlayerPrefs.GetInt("P_I_Money");
			money = money + _money;
			PlayerPrefs.SetInt("P_I_Money",money);
		}
		if(_metal != 0)
		{
			metal = PlayerPrefs.GetInt("P_I_Skin2");
			metal = metal + _metal;	
			PlayerPrefs.SetInt("P_I_Skin2",metal);
		}
		if(_silver != 0)
		{
			silver = PlayerPrefs.GetInt("P_I_Metal2");
			silver = silver+_silver;	
			PlayerPrefs.SetInt("P_I_Metal2",silver);
		}
		if(_gold != 0)
		{
			gold = PlayerPrefs.GetInt("P_I_Gold2");
			gold = gold + _gold;	
			PlayerPrefs.SetInt("P_I_Gold2",gold);
		}
	}
	
	/// <summary>
	/// Unlike AddResource, silver and gold go to the keys P_I_Silver1 and P_I_Gold1, and there is
	/// no metal term.
	/// </summary>
	void AddReward(int _money,int _silver,int _gold)
	{
		if( _money !=0)
		{
			money = PlayerPrefs.GetInt("P_I_Money");
			money = money + _money;
			PlayerPrefs.SetInt("P_I_Money",money);
		}
		if(_silver != 0)
		{
			silver = PlayerPrefs.GetInt("P_I_Silver1");
			silver = silver+_silver;	
			PlayerPrefs.SetInt("P_I_Silver1",silver);
		}
		if(_gold != 0)
		{
			gold = PlayerPrefs.GetInt("P_I_Gold1");
			gold = gold + _gold;	
			PlayerPrefs.SetInt("P_I_Gold1",gold);
		}
	}

	
	void Sell()
	{
		// The refund is a third of the base costs using integer division, whatever the level. For
		// example, moneyCost 100 returns 33.
		AddResource(moneyCost/3,metalCost/3,silverCost/3,goldCost/3);

		DestroyBuilding();
	}
	
	public void DestroyBuilding()
	{
		// An empty string marks the slot as removed, so BuildingManager skips this id on the next
		// load.
		PlayerPrefs.SetString("P_S_Building"+id,string.Empty);
		if(type==1 || type == 2)
		{
			PlayerPrefs.SetInt("P_I_BuildingItem",PlayerPrefs.GetInt("P_I_BuildingItem")-1);
		}
		Destroy(gameObject);
	}
	
	public void OpenUpgradePanel()
	{
		isUpgrade = true;
	}
	
	public void ClosePanel()
	{
		isUpgrade = false;
		iconDestroy.SetActive(false);
		iconUpgrade.SetActive(false);
	}
	
	/// <summary>
	/// This runs only on the frame of entry, so the key checks below react only to presses made in
	/// that same frame.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			available = true;
			iconDestroy.SetActive(true);
			if(level<3)
			{
				iconUpgrade.SetActive(true);
			}
			if(Input.GetKeyDown(KeyCode.Z)|| Input.GetKeyDown(KeyCode.Joystick1Button1))
			{
				OpenUpgradePanel();
			}
			if(!Input.GetKeyDown(KeyCode.X) && Input.GetKeyDown(KeyCode.Joystick1Button3))
			{
			}
			if(Input.GetKeyDown(KeyCode.Alpha1)&&isUpgrade)
			{
				UpGrade();
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			available = false; 
			ClosePanel();
			playerInteract = false;
		}
		
	}
	
	/// <summary>
	/// Each status message uses only index 1 of its array as damage, so the array needs at least
	/// two elements.
	/// </summary>
	public void Hurt(float[] time_damage)
	{
		TakeDamage(time_damage[1]);
	}
	public void Slow(float[] time_damage)
	{
		TakeDamage(time_damage[1]);
	}
	public void Stun(float[] time_damage)
	{
		TakeDamage(time_damage[1]);
		
	}
	public void Fire(float[] time_damage)
	{
		TakeDamage(time_damage[1]);
	}
	
	void TakeDamage(float damage)
	{
		if(damage>0)
		{
			health -= (int)damage;
			// isDie stops a second hit in the same frame from exploding and clearing the save
			// again, because Destroy takes effect later.
			if(health<=0 && !isDie)
			{
				Explosions();
				isDie = true;
				DestroyBuilding();
			}
		}
		// The ratio can drop below zero when the damage exceeds the remaining health.
		enemyhealth.HealthEnemyUpdate((float)health/(float)maxHealth);
	}

	void Explosions()
	{
		Instantiate(explosions,transform.position,Quaternion.identity);
	}

	void MinerProvide()
	{
		// At level 2 this adds 40 metal, 20 silver and 2 gold.
		AddResource(0,level*20,level*10,level*1);
		ShowLog.instance.AddLog("+ "+20*level+"银矿石"+level*10+"金矿石");
		ShowLog.instance.AddLog("在每30分钟后收集资源");
		isGetReward = true;
		ClaimAlert.SetActive(false);
		// The claim reopens after 1800 seconds. Meanwhile enemy waves start after 0 to 9 seconds
		// and repeat every 5 seconds.
		Invoke("ResetClaim",1800);
		InvokeRepeating("ActiveSpawn",Random.Range(0,10),5);
		sound.PlayOneShot(claimClip, StaticClass.volume_sound_effect_current);
	}
	void HouseProvide()
	{
		ShowLog.instance.AddLog("+ $"+level*200+" "+level*10+"银矿石");
		ShowLog.instance.AddLog("在每30分钟后收集资源");

		// At level 2 this adds 400 money and 20 silver. House waves repeat every 15 seconds
		// instead of 5.
		AddResource(level*200,0,level*10,0);
		isGetReward = true;
		ClaimAlert.SetActive(false);
		Invoke("ResetClaim",1800);
		InvokeRepeating("ActiveSpawn",Random.Range(0,10),15);
		sound.PlayOneShot(claimClip, StaticClass.volume_sound_effect_current);

	}

	void ResetClaim()
	{
		ClaimAlert.SetActive(true);
		isGetReward = false;
	}
	void ActiveSpawn()
	{
		enemyTurn ++;
		// Runs level waves of level+1 enemies each, e.g. level 2 gives 2 waves of 3.
		if(enemyTurn <level+1)
		{
		for(int i =0; i<level+1;i++)
		{
			Spawn();
		}
		}
		else
		{
			// Resetting the counter lets the next claim start a full set of waves. This final call
			// spawns nothing.
			enemyTurn = 0;
			CancelInvoke("ActiveSpawn");
		}
	}

	void Spawn()
	{
		// The integer Random.Range(-1,1) returns -1 or 0, so the prefab index is level-1 or level,
		// and enemies needs level+1 entries. Parenting spawned enemies to the building means they
		// are destroyed along with it.
		GameObject go = Instantiate(enemies[level+Random.Range(-1,1)],new Vector3(transform.position.x+30,0,transform.position.z),Quaternion.identity) as GameObject;
		go.transform.parent = transform;
	}
	
	
	
	
	/// <summary>
	/// A plain data shape serialized by LitJson. Its field names are the JSON keys that
	/// BuildingManager parses.
	/// </summary>
	public class BuildingItem
	{
		public int id;
		public int type;
		public int level;
		public double x;
		public double y;
		public double z;
		public int health;
		public int rotationY;
		
		public BuildingItem(int id, int type, int level, double x, double y, double z , int health,int rotationY)
		{
			this.id = id;
			this.type = type;
			this.level = level;
			this.x = x;
			this.y = y;
			this.z = z;
			this.health = health;
			this.rotationY = rotationY;
		}
	
	}
}
