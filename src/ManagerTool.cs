using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
public class ManagerTool : MonoBehaviour {

	private int tempStartBlockType;
	private FlyGameItem _flyItem;
	
	public static ManagerTool instanse;
	public List<Protocol_AnimalCdn_> _listAnimal = new List<Protocol_AnimalCdn_>();
	[NonSerialized]
	public int[] setAnimalSlot = new int[3];
	public GameObject _anchorBlock;
	public GameObject _objGuide;
	
	private float updateRate = 4.0f;  // 4 updates per sec.
    private int frameCount = 0;
    private float nextUpdate = 0;
    private float fps = 0;
	private float clickTime = 0;

	public Camera _currentCamera;
	
	private bool startNone = false;
	private bool startAll = false;
	
	public bool setLaboratorAnimalType = false;
	
	private bool firstKey = false;
	private bool firstDoll = false;
	
	private bool loopCreateCrack = false;
	
	public bool setCreateCandy = false;
	public bool setCreatWater = false;
	public bool reduceMode = false;
	
	private int _lavaLimitCount = 0;
	[NonSerialized]
	public int[] _paintCount;
	
	public int bonusCount = 1;
	public int clockBonusCount = 1;
	private int gambleCount = 0;
	
	public bool SetIceApple = false;
	
	public bool setKeyRockMode = false;
	public bool setAppleRockMode = false;
	public bool setWaterRockMode = false;
	public bool _animalSideEffect = true;
	
	public bool appleSlime = false;
	public int vineType = 0;
	[NonSerialized]
	public int treasureBoxType = 0;
	
	public int _appleBombCount = 0;
	public int _appleStartCount = 0;
	public int _blockSeedCount = 0;
	
	public int lockBlock = 0;
	public bool lockBlockChangerType = false;
	
	public int tool_tType = 0;
	public int tool_index = 0;
	public int tool_bonus = 0;
	
	public int version = 1;
	
	public static StartPositionBlockType _startPositionBlockType = StartPositionBlockType.All;
	public static StartPositionBlockType _setFirstCreateBlockType;
	public static StartPositionBlockType _setCreateMapBlockType = StartPositionBlockType.All;
	
	private int blockExtWCount = 0;
	
	void Awake()
	{
		instanse = this;
		Global.systemLanguage = CurrLang.eEng;
	}
	
	void Start()
	{
		_paintCount = new int[76];
		
		for(int i = 0;i < 76;i++)
		{
			_paintCount[i] = 1;	
		}
		
		if(PlayerPrefs.HasKey("fileName"))
		{
			_stringFileName = PlayerPrefs.GetString("fileName");
		}

		ManagerGame.State = GameState.eEdit;
		ManagerBlock.instanse._anchorBlock.transform.localPosition = Vector3.down * 78.0f;
	}
	
	public void CreateBlockGuide()
	{
		int index = 0;
		for(int h = 0;h < Global.blockMaxHCount;h++)
		{
			for(int w = 0;w < Global.blockMaxWCount;w++)
			{
				GameObject objGuide = NGUITools.AddChild(_anchorBlock,_objGuide);
				objGuide.transform.localPosition = ManagerBlock.GetPosByIndex(w,h) + Vector3.back;
				
				BlockGuide g = objGuide.GetComponent<BlockGuide>();
				g._index = index;
				_listGuide.Add(objGuide);
				index++;
			}
		}
	}
	
	public void InitBlockGuide()
	{
		foreach(GameObject obj in _listGuide)
		{
			Destroy(obj.gameObject);
		}
		
		_listGuide.Clear();
	}
	
	public List<GameObject> _listGuide = new List<GameObject>();

	// Update is called once per frame
	void Update () {
		if(Input.GetButtonUp("Fire1") && BlockGuide.reflesh)
		{
			ManagerBlock.instanse.Reflesh();
			BlockGuide.reflesh = false;
			
			foreach(GameObject obj in _listGuide)
			{
				obj.GetComponent<BlockGuide>()._spriteBody.alpha = 0; 
			}
		}
		
		if(ManagerGame.State == GameState.ePlay)
		{
		 	frameCount++;
		    if (Time.time > nextUpdate) {
		        nextUpdate = Time.time + 1 / updateRate;
		        fps = frameCount * updateRate;
		        frameCount = 0;
		    }
		}
		
		if(ManagerGame.State == GameState.eEdit)
		{
			if(Global._touching && Global._touchCount == 1)
			{
				Vector3 viewPos = _currentCamera.ScreenToViewportPoint(Global._mousePos); 
				
				if(viewPos.x < 0 || viewPos.x > 1 || viewPos.y < 0 || viewPos.y > 1)
				{
					return;
				}
				
				clickTime += Time.deltaTime;
				
				if(clickTime > 0.1f)
				{
					Ray ray = _currentCamera.ScreenPointToRay(Global._mousePos);
					RaycastHit hit;
					
					float maxDistance = _currentCamera.farClipPlane - _currentCamera.nearClipPlane;
					
					if (Physics.Raycast(ray, out hit,maxDistance))
					{
						hit.collider.SendMessage("OnEdit",SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			else
				clickTime = 0;
		}
	}
	void InitData()
	{
		ManagerBlock.instanse._data = new XMLStage();
		ManagerBlock.instanse._data.item = new List<XMLBlockItem>();
		
		ManagerBlock.instanse._data.probability0 = 10;
		ManagerBlock.instanse._data.probability1 = 10;
		ManagerBlock.instanse._data.probability2 = 10;
		ManagerBlock.instanse._data.probability3 = 10;
		ManagerBlock.instanse._data.probability4 = 10;
		ManagerBlock.instanse._data.probability5 = 10;
		
		for(int h = 0;h < Global.blockMaxHCount;h++)
		{
			for(int w = 0;w < Global.blockMaxWCount;w++)
			{
				XMLBlockItem item = new XMLBlockItem();
				if(w == Global.minWCount || w == Global.blockMaxWCount - 1 || h <= Global.minHCount + 1 || h > Global.blockMaxHCount - 4)
				{
					item.ground = 0;	
				}
				
				if(h == Global.minHCount + 2 && w > Global.minWCount && w < Global.blockMaxWCount - 1)
				{
					item.start = 1;
				}
				
				ManagerBlock.instanse._data.item.Add(item);
			}	
		}
		blockExtWCount = 0;
		Global.blockExtWCount = 0;
		Global.blockExtHCount = 0;
		InitBlockGuide();
		CreateBlockGuide();
		ManagerBlock.instanse.Reflesh();
	}
	
	void LevelSave()
	{
		string path = Application.persistentDataPath + "/" + _stringFileName + ".xml";
        
		MemoryStream stream = new MemoryStream();

        XmlSerializer serializer = new XmlSerializer(typeof(XMLStage));

        XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);

        ManagerBlock.instanse._data._date = System.DateTime.Now.ToString("yyMMdd-hhmm " + SystemInfo.deviceUniqueIdentifier);

        serializer.Serialize(writer, ManagerBlock.instanse._data);

        byte[] buffer = stream.ToArray();

        FileStream fs = new FileStream(path, FileMode.Create);

        fs.Seek(0, SeekOrigin.Begin);

        fs.Write(buffer, 0, buffer.Length);       // 바이트어레이를 fs로 부터 쓴다.(파일 저장함)

        fs.Close();
		
		StartCoroutine(CoSave(_stringFileName));
	}
	
	IEnumerator CoSave(string in_name)
	{
		IEnumerator upload = ManagerCdn.WWW_Upload(in_name + ".xml");
		
		while(upload.MoveNext())
		{
			yield return upload.Current;
		}
		
		yield return null;
	}
	
	IEnumerator CoLoad(string in_name)
	{
		IEnumerator load = ManagerCdn.WWW_LoadData<XMLStage>(in_name,false,false);
		
		while(load.MoveNext())
		{
			yield return load.Current;
		}
		
		if(null != load.Current)
		{
			XMLStage tempData = load.Current as XMLStage;
			
			Global.blockExtWCount = tempData.extBlockWCount;
			blockExtWCount = tempData.extBlockWCount;
			
			ManagerBlock.instanse.MapDataBackupByMapSizeChange();
			
			ManagerBlock.instanse._data = tempData;
			ManagerBlock.instanse.Reflesh();
			
			InitBlockGuide();
			CreateBlockGuide();
		}
		
		yield return null;
	}
	
	string _stringFileName = "001";
	
	void LevelLoad()
	{
		ManagerGame._loadStageName = _stringFileName;
		
		StartCoroutine(CoLoad(_stringFileName + ".xml"));
	}
	
	public void GameStart()
	{
		_windowMode = EWindowMode.eGame;
		
		foreach(GameObject gui in _listGuide)
		{
			gui.SetActiveRecursively(false);	
		}
	}
	
	void GuiTab()
	{
		if(GUI.Toggle(new Rect(10,20,40,20), (_windowMode == EWindowMode.eEditHome),"홈"))
			_windowMode = EWindowMode.eEditHome;
		
		if(GUI.Toggle(new Rect(50,20,60,20), (_windowMode == EWindowMode.eMake1),"편집1"))
			_windowMode = EWindowMode.eMake1;
			
		if(GUI.Toggle(new Rect(110,20,60,20), (_windowMode == EWindowMode.eMake2),"편집2"))
			_windowMode = EWindowMode.eMake2;
			
		if(GUI.Toggle(new Rect(170,20,60,20), (_windowMode == EWindowMode.eMake3),"편집3"))
			_windowMode = EWindowMode.eMake3;
		
		if(GUI.Toggle(new Rect(230,20,60,20), (_windowMode == EWindowMode.eMake4),"편집4"))
			_windowMode = EWindowMode.eMake4;
			
		if(GUI.Toggle(new Rect(290,20,50,20), (_windowMode == EWindowMode.eSetting),"설정"))
			_windowMode = EWindowMode.eSetting;
		
		if(GUI.Toggle(new Rect(10,0,50,20), (_windowMode == EWindowMode.eScore),"점수"))
			_windowMode = EWindowMode.eScore;
		
		if(GUI.Toggle(new Rect(420,0,50,20), (_windowMode == EWindowMode.eAttack),"배틀"))
			_windowMode = EWindowMode.eAttack;
		
		if(_windowMode == EWindowMode.eAttackSetting || 
			_windowMode == EWindowMode.eAttack)
		{	
			if(GUI.Toggle(new Rect(380,20,50,20), (_windowMode == EWindowMode.eAttackSetting),"설정"))
				_windowMode = EWindowMode.eAttackSetting;
		}
	}
	
	void SetAppleCountTab()
	{
		GUI.Label( new Rect(320, 20, 50, 20), "사과");
		
		bonusCount = ParseIntField(GUI.TextField(new Rect(380,20,20,20),bonusCount.ToString()), bonusCount);
		SetIceApple =  GUI.Toggle( new Rect(410, 20, 40, 20),SetIceApple,"얼음");
	}
	
	void SetApplePlantPotRate()
	{
		SetIceApple =  GUI.Toggle( new Rect(360, 25, 40, 20),SetIceApple,"얼음");
		ManagerBlock.instanse._data.probApplePlantPotCreate = ParseIntField(GUI.TextField(new Rect(335f, 5f, 20f, 20f),ManagerBlock.instanse._data.probApplePlantPotCreate.ToString()), ManagerBlock.instanse._data.probApplePlantPotCreate);
		ManagerBlock.instanse._data.maxApplePlantPot = ParseIntField( GUI.TextField(new Rect(360, 5, 20, 20),ManagerBlock.instanse._data.maxApplePlantPot.ToString()), ManagerBlock.instanse._data.maxApplePlantPot);
        ManagerBlock.instanse._data.maxDisplayApplePlantPot = ParseIntField(GUI.TextField(new Rect(385, 5, 20, 20), ManagerBlock.instanse._data.maxDisplayApplePlantPot.ToString()), ManagerBlock.instanse._data.maxDisplayApplePlantPot);
		
		ManagerBlock.instanse._data.applePlantPot1Rate = ParseIntField( GUI.TextField(new Rect(410, 25, 20, 20),ManagerBlock.instanse._data.applePlantPot1Rate.ToString()), ManagerBlock.instanse._data.applePlantPot1Rate);
		ManagerBlock.instanse._data.applePlantPot2Rate = ParseIntField( GUI.TextField(new Rect(435, 25, 20, 20),ManagerBlock.instanse._data.applePlantPot2Rate.ToString()), ManagerBlock.instanse._data.applePlantPot2Rate);
		ManagerBlock.instanse._data.applePlantPot3Rate = ParseIntField( GUI.TextField(new Rect(460, 25, 20, 20),ManagerBlock.instanse._data.applePlantPot3Rate.ToString()), ManagerBlock.instanse._data.applePlantPot3Rate);
	}
	
	void SetPlantPotRate()
	{
		ManagerBlock.instanse._data.probPlantPotCreate = ParseIntField( GUI.TextField(new Rect(335f, 23f, 20f, 20f),ManagerBlock.instanse._data.probPlantPotCreate.ToString()), ManagerBlock.instanse._data.probPlantPotCreate);
		ManagerBlock.instanse._data.maxPlantPot = ParseIntField( GUI.TextField(new Rect(360, 23, 20, 20),ManagerBlock.instanse._data.maxPlantPot.ToString()), ManagerBlock.instanse._data.maxPlantPot);
		
		ManagerBlock.instanse._data.plantPot1Rate = ParseIntField( GUI.TextField(new Rect(400f, 20, 20, 20),ManagerBlock.instanse._data.plantPot1Rate.ToString()), ManagerBlock.instanse._data.plantPot1Rate);
		ManagerBlock.instanse._data.plantPot2Rate = ParseIntField( GUI.TextField(new Rect(425, 20, 20, 20),ManagerBlock.instanse._data.plantPot2Rate.ToString()), ManagerBlock.instanse._data.plantPot2Rate);
		ManagerBlock.instanse._data.plantPot3Rate = ParseIntField( GUI.TextField(new Rect(450, 20, 20, 20),ManagerBlock.instanse._data.plantPot3Rate.ToString()), ManagerBlock.instanse._data.plantPot3Rate);
		
	}
	
	void SetKeyPlantPotRate()
	{
		ManagerBlock.instanse._data.probKeyPlantPotMinStage = ParseIntField(GUI.TextField(new Rect(335f, 23, 20, 20),ManagerBlock.instanse._data.probKeyPlantPotMinStage.ToString()), ManagerBlock.instanse._data.probKeyPlantPotMinStage);
		GUI.Label(new Rect(357, 23, 10, 20), "-");
		ManagerBlock.instanse._data.probKeyPlantPotMaxStage = ParseIntField( GUI.TextField(new Rect(365, 23, 20, 20),ManagerBlock.instanse._data.probKeyPlantPotMaxStage.ToString()), ManagerBlock.instanse._data.probKeyPlantPotMaxStage);
		
		GUI.Label(new Rect(340, 1, 60, 20), "화면최대");
		ManagerBlock.instanse._data.keyMaxCount = ParseIntField( GUI.TextField(new Rect(390, 1, 20, 20),ManagerBlock.instanse._data.keyMaxCount.ToString()), ManagerBlock.instanse._data.keyMaxCount);
	
		ManagerBlock.instanse._data.KeyPlantPot1Rate = ParseIntField( GUI.TextField(new Rect(400f, 20, 20, 20),ManagerBlock.instanse._data.KeyPlantPot1Rate.ToString()), ManagerBlock.instanse._data.KeyPlantPot1Rate);
		ManagerBlock.instanse._data.KeyPlantPot2Rate = ParseIntField( GUI.TextField(new Rect(425, 20, 20, 20),ManagerBlock.instanse._data.KeyPlantPot2Rate.ToString()), ManagerBlock.instanse._data.KeyPlantPot2Rate);
		ManagerBlock.instanse._data.KeyPlantPot3Rate = ParseIntField( GUI.TextField(new Rect(450, 20, 20, 20),ManagerBlock.instanse._data.KeyPlantPot3Rate.ToString()), ManagerBlock.instanse._data.KeyPlantPot3Rate);
	}
	
	void SetWaterPlantPotRate()
	{
		ManagerBlock.instanse._data.probWaterPlantPotCreate = ParseIntField( GUI.TextField(new Rect(335f, 20, 20, 20),ManagerBlock.instanse._data.probWaterPlantPotCreate.ToString()), ManagerBlock.instanse._data.probWaterPlantPotCreate);
		ManagerBlock.instanse._data.maxWaterPlantPot = ParseIntField( GUI.TextField(new Rect(360, 20, 20, 20),ManagerBlock.instanse._data.maxWaterPlantPot.ToString()), ManagerBlock.instanse._data.maxWaterPlantPot);
		
		ManagerBlock.instanse._data.waterPlantPot1Rate = ParseIntField( GUI.TextField(new Rect(400f, 20, 20, 20),ManagerBlock.instanse._data.waterPlantPot1Rate.ToString()), ManagerBlock.instanse._data.waterPlantPot1Rate);
		ManagerBlock.instanse._data.waterPlantPot2Rate = ParseIntField( GUI.TextField(new Rect(425, 20, 20, 20),ManagerBlock.instanse._data.waterPlantPot2Rate.ToString()), ManagerBlock.instanse._data.waterPlantPot2Rate);
		ManagerBlock.instanse._data.waterPlantPot3Rate = ParseIntField( GUI.TextField(new Rect(450, 20, 20, 20),ManagerBlock.instanse._data.waterPlantPot3Rate.ToString()), ManagerBlock.instanse._data.waterPlantPot3Rate);
		
	}
	
	void SetMagmaStage()
	{
		GUI.Label(new Rect(320, 20, 50, 20), "마그마");
		ManagerBlock.instanse._data.probMagmaMinStage = ParseIntField(GUI.TextField(new Rect(380, 20, 20, 20),ManagerBlock.instanse._data.probMagmaMinStage.ToString()), ManagerBlock.instanse._data.probMagmaMinStage);
		GUI.Label(new Rect(405, 20, 10, 20), "-");
		ManagerBlock.instanse._data.probMagmaMaxStage = ParseIntField( GUI.TextField(new Rect(420, 20, 20, 20),ManagerBlock.instanse._data.probMagmaMaxStage.ToString()), ManagerBlock.instanse._data.probMagmaMaxStage);
	}
	
	void SetCloudWhiteStage()
	{
		GUI.Label(new Rect(320, 20, 50, 20), "구름");
		ManagerBlock.instanse._data.probCloudWhiteMinStage = ParseIntField(GUI.TextField(new Rect(380, 20, 20, 20),ManagerBlock.instanse._data.probCloudWhiteMinStage.ToString()), ManagerBlock.instanse._data.probCloudWhiteMinStage);
		GUI.Label(new Rect(405, 20, 10, 20), "-");
		ManagerBlock.instanse._data.probCloudWhiteMaxStage = ParseIntField( GUI.TextField(new Rect(420, 20, 20, 20),ManagerBlock.instanse._data.probCloudWhiteMaxStage.ToString()), ManagerBlock.instanse._data.probCloudWhiteMaxStage);
	}
	
	void SetLeftMoveBlockStage()
	{
		GUI.Label(new Rect(325, 20, 30, 20), "확률");
		ManagerBlock.instanse._data.probLeftBlock = ParseIntField( GUI.TextField(new Rect(360, 20, 30, 20),ManagerBlock.instanse._data.probLeftBlock.ToString()), ManagerBlock.instanse._data.probLeftBlock);
		GUI.Label(new Rect(400, 20, 30, 20), "Max");
		ManagerBlock.instanse._data.leftBlockMaxCount = ParseIntField( GUI.TextField(new Rect(430, 20, 30, 20),ManagerBlock.instanse._data.leftBlockMaxCount.ToString()), ManagerBlock.instanse._data.leftBlockMaxCount);
		GUI.Label(new Rect(325, 0, 30, 20), "제한");
		ManagerBlock.instanse._data.leftBlockLimitCount = ParseIntField( GUI.TextField(new Rect(360, 0, 30, 20),ManagerBlock.instanse._data.leftBlockLimitCount.ToString()), ManagerBlock.instanse._data.leftBlockLimitCount);
	}
	
	void SetRightMoveBlockStage()
	{
		GUI.Label(new Rect(325, 20, 30, 20), "확률");
		ManagerBlock.instanse._data.probRightBlock = ParseIntField( GUI.TextField(new Rect(360, 20, 30, 20),ManagerBlock.instanse._data.probRightBlock.ToString()), ManagerBlock.instanse._data.probRightBlock);
		GUI.Label(new Rect(400, 20, 30, 20), "Max");
		ManagerBlock.instanse._data.rightBlockMaxCount = ParseIntField( GUI.TextField(new Rect(430, 20, 30, 20),ManagerBlock.instanse._data.rightBlockMaxCount.ToString()), ManagerBlock.instanse._data.rightBlockMaxCount);
		GUI.Label(new Rect(325, 0, 30, 20), "제한");
		ManagerBlock.instanse._data.rightBlockLimitCount = ParseIntField( GUI.TextField(new Rect(360, 0, 30, 20),ManagerBlock.instanse._data.rightBlockLimitCount.ToString()), ManagerBlock.instanse._data.rightBlockLimitCount);
		
	}
	
	void SetLeft3MoveBlockStage()
	{
		GUI.Label(new Rect(325, 20, 30, 20), "확률");
		ManagerBlock.instanse._data.probLeft3Block = ParseIntField( GUI.TextField(new Rect(360, 20, 30, 20),ManagerBlock.instanse._data.probLeft3Block.ToString()), ManagerBlock.instanse._data.probLeft3Block);
		GUI.Label(new Rect(400, 20, 30, 20), "Max");
		ManagerBlock.instanse._data.left3BlockMaxCount = ParseIntField( GUI.TextField(new Rect(430, 20, 30, 20),ManagerBlock.instanse._data.left3BlockMaxCount.ToString()), ManagerBlock.instanse._data.left3BlockMaxCount);
	}
	
	void SetRight3MoveBlockStage()
	{
		GUI.Label(new Rect(320, 25, 30, 20), "확률");
		ManagerBlock.instanse._data.probRight3Block = ParseIntField( GUI.TextField(new Rect(360, 20, 30, 20),ManagerBlock.instanse._data.probRight3Block.ToString()), ManagerBlock.instanse._data.probRight3Block);
		GUI.Label(new Rect(400, 20, 30, 20), "Max");
		ManagerBlock.instanse._data.right3BlockMaxCount = ParseIntField( GUI.TextField(new Rect(430, 20, 30, 20),ManagerBlock.instanse._data.right3BlockMaxCount.ToString()), ManagerBlock.instanse._data.right3BlockMaxCount);
	}
	
	void SetDollStage()
	{
		GUI.Label(new Rect(320, 20, 30, 20), "확률");
		ManagerBlock.instanse._data.probDoll = ParseIntField( GUI.TextField(new Rect(360, 20, 20, 20),ManagerBlock.instanse._data.probDoll.ToString()), ManagerBlock.instanse._data.probDoll);
		GUI.Label(new Rect(390, 20, 30, 20), "Max");
		ManagerBlock.instanse._data.dollMaxCount = ParseIntField( GUI.TextField(new Rect(430, 20, 20, 20),ManagerBlock.instanse._data.dollMaxCount.ToString()), ManagerBlock.instanse._data.dollMaxCount);
	}
	
	void SetKeyMaxCount()
	{
		ManagerBlock.instanse._data.probKeyMinStage = ParseIntField( GUI.TextField(new Rect(360, 20, 20, 20),ManagerBlock.instanse._data.probKeyMinStage.ToString()), ManagerBlock.instanse._data.probKeyMinStage);
		GUI.Label(new Rect(385, 20, 50, 20), "-");
		ManagerBlock.instanse._data.probKeyMaxStage = ParseIntField( GUI.TextField(new Rect(400, 20, 20, 20),ManagerBlock.instanse._data.probKeyMaxStage.ToString()), ManagerBlock.instanse._data.probKeyMaxStage);
		
		GUI.Label(new Rect(420, 20, 30, 20), "Max");
		ManagerBlock.instanse._data.keyMaxCount = ParseIntField( GUI.TextField(new Rect(450, 20, 20, 20),ManagerBlock.instanse._data.keyMaxCount.ToString()), ManagerBlock.instanse._data.keyMaxCount);
	}
	
	void SetKeyRock()
	{
		setKeyRockMode = GUI.Toggle( new Rect(340, 20, 40, 20),setKeyRockMode,"열쇠");
		setAppleRockMode = GUI.Toggle( new Rect(380, 20, 40, 20),setAppleRockMode,"사과");
		appleRockBonusCount = ParseIntField( GUI.TextField(new Rect(420, 20, 40, 20),appleRockBonusCount.ToString()), appleRockBonusCount);
		
		setWaterRockMode = GUI.Toggle( new Rect(450, 20, 40, 20),setWaterRockMode,"물");
	}
	
	void SetTimeBomb()
	{
		GUI.Label(new Rect(330, 20, 30, 20), "확률");
		ManagerBlock.instanse._data.probTimeBomb = ParseIntField( GUI.TextField(new Rect(360, 20, 20, 20),ManagerBlock.instanse._data.probTimeBomb.ToString()), ManagerBlock.instanse._data.probTimeBomb);
		GUI.Label(new Rect(385, 20, 30, 20), "Max");
		ManagerBlock.instanse._data.timeBombMaxCount = ParseIntField( GUI.TextField(new Rect(410, 20, 20, 20),ManagerBlock.instanse._data.timeBombMaxCount.ToString()), ManagerBlock.instanse._data.timeBombMaxCount);
		GUI.Label(new Rect(420, 20, 30, 20), "C");
		ManagerBlock.instanse._data.TimeBombTimer = ParseIntField( GUI.TextField(new Rect(450, 20, 20, 20),ManagerBlock.instanse._data.TimeBombTimer.ToString()), ManagerBlock.instanse._data.TimeBombTimer);
	}
	
	void SetHp20()
	{
		ManagerBlock.instanse._data.probHp20MinStage = ParseIntField( GUI.TextField(new Rect(385, 20, 20, 20),ManagerBlock.instanse._data.probHp20MinStage.ToString()), ManagerBlock.instanse._data.probHp20MinStage);
		GUI.Label(new Rect(410, 20, 10, 20), "-");
		ManagerBlock.instanse._data.probHp20MaxStage = ParseIntField(GUI.TextField(new Rect(420, 20, 20, 20),ManagerBlock.instanse._data.probHp20MaxStage.ToString()), ManagerBlock.instanse._data.probHp20MaxStage);
		ManagerBlock.instanse._data.hp20MaxCount = ParseIntField( GUI.TextField(new Rect(450, 20, 20, 20),ManagerBlock.instanse._data.hp20MaxCount.ToString()), ManagerBlock.instanse._data.hp20MaxCount);
	}
	
	void SetHp50()
	{
		ManagerBlock.instanse._data.probHp50MinStage = ParseIntField( GUI.TextField(new Rect(385, 20, 20, 20),ManagerBlock.instanse._data.probHp50MinStage.ToString()), ManagerBlock.instanse._data.probHp50MinStage);
		GUI.Label(new Rect(410, 20, 10, 20), "-");
		ManagerBlock.instanse._data.probHp50MaxStage = ParseIntField(GUI.TextField( new Rect(420, 20, 20, 20),ManagerBlock.instanse._data.probHp50MaxStage.ToString()), ManagerBlock.instanse._data.probHp50MaxStage);
		ManagerBlock.instanse._data.hp50MaxCount = ParseIntField(GUI.TextField(new Rect(450, 20, 20, 20),ManagerBlock.instanse._data.hp50MaxCount.ToString()), ManagerBlock.instanse._data.hp50MaxCount);
	}
	
	void SetSkill01()
	{
		ManagerBlock.instanse._data.probSkill01MinStage = ParseIntField( GUI.TextField(new Rect(385, 20, 20, 20),ManagerBlock.instanse._data.probSkill01MinStage.ToString()), ManagerBlock.instanse._data.probSkill01MinStage);
		GUI.Label(new Rect(410, 20, 10, 20), "-");
		ManagerBlock.instanse._data.probSkill01MaxStage = ParseIntField(GUI.TextField(new Rect(420, 20, 20, 20),ManagerBlock.instanse._data.probSkill01MaxStage.ToString()), ManagerBlock.instanse._data.probSkill01MaxStage);
		ManagerBlock.instanse._data.skill01MaxCount = ParseIntField( GUI.TextField(new Rect(450, 20, 20, 20),ManagerBlock.instanse._data.skill01MaxCount.ToString()), ManagerBlock.instanse._data.skill01MaxCount);
	}
	
	void setSlimeApple()
	{
		appleSlime = GUI.Toggle(new Rect(330, 1, 80, 20), appleSlime, "루팡슬라임");
	}
	
	void setSlimeOrange()
	{
		appleSlime = GUI.Toggle(new Rect(330, 20, 80, 20), appleSlime, "루팡슬라임");
		
		if(appleSlime == true)
		{
			slimeAppleCount = ParseIntField(GUI.TextField(new Rect(410, 20, 30, 20), slimeAppleCount.ToString()), slimeAppleCount);
		}
	}
	
	void SetSlime()
	{
		GUI.Label(new Rect(330, 20, 30, 20), "확률");
		ManagerBlock.instanse._data.probCrateSlime = ParseIntField( GUI.TextField(new Rect(360, 20, 20, 20),ManagerBlock.instanse._data.probCrateSlime.ToString()), ManagerBlock.instanse._data.probCrateSlime);
		GUI.Label(new Rect(385, 20, 30, 20), "Max");
		ManagerBlock.instanse._data.maxSlimeCount = ParseIntField( GUI.TextField(new Rect(410, 20, 20, 20),ManagerBlock.instanse._data.maxSlimeCount.ToString()), ManagerBlock.instanse._data.maxSlimeCount);
		appleSlime = GUI.Toggle(new Rect(330, 1, 80, 20), appleSlime, "루팡슬라임");
	}
	
	void SetVine()
	{
		GUI.Label(new Rect(330, 20, 30, 20), "타입");
		vineType = ParseIntField( GUI.TextField(new Rect(360, 20, 20, 20),vineType.ToString()), vineType);
	}
	
	[NonSerialized]
	public int _eventType = 1;
	
	void SetEventPlant()
	{
		GUI.Label(new Rect(330, 20, 30, 20), "타입");
		_eventType = ParseIntField( GUI.TextField(new Rect(360, 20, 20, 20),_eventType.ToString()), _eventType);
		GUI.Label(new Rect(390, 20, 40, 20), "보너스");
		bonusCount = ParseIntField(GUI.TextField(new Rect(430,20,20,20),bonusCount.ToString()), bonusCount);
	}
	
	void SetTreasureBox()
	{
		GUI.Label(new Rect(330, 20, 30, 20), "타입");
		treasureBoxType = ParseIntField( GUI.TextField(new Rect(360, 20, 20, 20),treasureBoxType.ToString()), treasureBoxType);
	}
	
	void SetCrackMaker()
	{
		ManagerBlock.instanse._data.probCrackMaker = ParseIntField( GUI.TextField(new Rect(340, 20, 20, 20),ManagerBlock.instanse._data.probCrackMaker.ToString()), ManagerBlock.instanse._data.probCrackMaker);
		ManagerBlock.instanse._data.CrackMakerCount = ParseIntField( GUI.TextField(new Rect(370, 20, 20, 20),ManagerBlock.instanse._data.CrackMakerCount.ToString()), ManagerBlock.instanse._data.CrackMakerCount);
		ManagerBlock.instanse._data.CrackMaker1Rate = ParseIntField(GUI.TextField(new Rect(400f, 20, 20, 20),ManagerBlock.instanse._data.CrackMaker1Rate.ToString()), ManagerBlock.instanse._data.CrackMaker1Rate);
		ManagerBlock.instanse._data.CrackMaker2Rate = ParseIntField(GUI.TextField(new Rect(420f, 20, 20, 20),ManagerBlock.instanse._data.CrackMaker2Rate.ToString()), ManagerBlock.instanse._data.CrackMaker2Rate);
		ManagerBlock.instanse._data.CrackMaker3Rate = ParseIntField(GUI.TextField(new Rect(440f, 20, 20, 20),ManagerBlock.instanse._data.CrackMaker3Rate.ToString()), ManagerBlock.instanse._data.CrackMaker3Rate);
		
		_crackMatchCount = ParseIntField(GUI.TextField(new Rect(60f,1f,20f,20f),_crackMatchCount.ToString()), _crackMatchCount);
		GUI.Label(new Rect(80f, 1f, 20f, 20f), "턴");
		_crackMakerCrackCount = ParseIntField(GUI.TextField(new Rect(100,1f,20f,20f),_crackMakerCrackCount.ToString()), _crackMakerCrackCount);
		GUI.Label(new Rect(120f, 1f, 30f, 20f), "단계");
		GUI.Label(new Rect(350f, 1f, 30f, 20f), "최대");
		ManagerBlock.instanse._data.blockCrackMakerMaxCount = ParseIntField( GUI.TextField(new Rect(380, 1, 20, 20),ManagerBlock.instanse._data.blockCrackMakerMaxCount.ToString()), ManagerBlock.instanse._data.blockCrackMakerMaxCount);
	}
	
	int maxBattleStageCount = 5;
	
	void SetApplebomb()
	{
		GUI.Label(new Rect(340, 20, 30, 20), "확률");
		ManagerBlock.instanse._data.probAppleBomb = ParseIntField(GUI.TextField(new Rect(370, 20, 20, 20),ManagerBlock.instanse._data.probAppleBomb.ToString()), ManagerBlock.instanse._data.probAppleBomb);
		GUI.Label(new Rect(390, 20, 40, 20), "최대갯수");
		ManagerBlock.instanse._data.AppleBombMaxCount = ParseIntField( GUI.TextField(new Rect(430, 20, 20, 20),ManagerBlock.instanse._data.AppleBombMaxCount.ToString()), ManagerBlock.instanse._data.AppleBombMaxCount);
		GUI.Label(new Rect(450, 20, 20, 20), "턴");
		_appleBombCount = ParseIntField( GUI.TextField(new Rect(460, 20, 20, 20),_appleBombCount.ToString()), _appleBombCount);
		GUI.Label(new Rect(350, 1, 40, 20), "출발턴");
		ManagerBlock.instanse._data.AppleBombStartCount = ParseIntField(GUI.TextField(new Rect(390, 1, 20, 20),ManagerBlock.instanse._data.AppleBombStartCount.ToString()), ManagerBlock.instanse._data.AppleBombStartCount);

	}
	
	void SetBlockSeed()
	{
		GUI.Label(new Rect(5, 170,30, 20), "확률");
		ManagerBlock.instanse._data.problockSeed = ParseIntField(GUI.TextField(new Rect(33f, 170f, 30f, 20f),ManagerBlock.instanse._data.problockSeed.ToString()), ManagerBlock.instanse._data.problockSeed);
		
		GUI.Label(new Rect(66, 170,60, 20), "총씨앗수");
		ManagerBlock.instanse._data.blockSeedMaxCount = ParseIntField( GUI.TextField(new Rect(120f, 170f, 30, 20),ManagerBlock.instanse._data.blockSeedMaxCount.ToString()), ManagerBlock.instanse._data.blockSeedMaxCount);
		
		GUI.Label(new Rect(150, 170,60, 20), "최대식물");
		ManagerBlock.instanse._data.maxSeedPlantcount = ParseIntField( GUI.TextField(new Rect(205f, 170f, 20, 20),ManagerBlock.instanse._data.maxSeedPlantcount.ToString()), ManagerBlock.instanse._data.maxSeedPlantcount);
		
		GUI.Label(new Rect(225, 170,80, 20), "화면최대");
		ManagerBlock.instanse._data.blockSeedDisplayMaxCount = ParseIntField( GUI.TextField(new Rect(280f, 170f, 20, 20),ManagerBlock.instanse._data.blockSeedDisplayMaxCount.ToString()), ManagerBlock.instanse._data.blockSeedDisplayMaxCount);
		
		GUI.Label(new Rect(300, 170,70, 20), "1턴생성");
		ManagerBlock.instanse._data.maxSeedTurnCount = ParseIntField( GUI.TextField(new Rect(345f, 170f, 20, 20),ManagerBlock.instanse._data.maxSeedTurnCount.ToString()), ManagerBlock.instanse._data.maxSeedTurnCount);
		
		GUI.Label(new Rect(365, 170,30, 20), "확률");
		ManagerBlock.instanse._data.seed1Rate = ParseIntField( GUI.TextField(new Rect(395f, 170f, 20, 20),ManagerBlock.instanse._data.seed1Rate.ToString()), ManagerBlock.instanse._data.seed1Rate);
		ManagerBlock.instanse._data.seed2Rate = ParseIntField( GUI.TextField(new Rect(415f, 170f, 20, 20),ManagerBlock.instanse._data.seed2Rate.ToString()), ManagerBlock.instanse._data.seed2Rate);
		ManagerBlock.instanse._data.seed3Rate = ParseIntField( GUI.TextField(new Rect(435f, 170f, 20, 20),ManagerBlock.instanse._data.seed3Rate.ToString()), ManagerBlock.instanse._data.seed3Rate);
		
		GUI.Label(new Rect(5, 190,70, 20), "식물단계");
		_blockMakerCount = ParseIntField( GUI.TextField(new Rect(70,190f,20f,20f),_blockMakerCount.ToString()), _blockMakerCount);
		
		GUI.Label(new Rect(90, 190,40, 20), "출발턴");
		ManagerBlock.instanse._data.blockSeedStartCount = ParseIntField( GUI.TextField(new Rect(130f, 190f, 20, 20),ManagerBlock.instanse._data.blockSeedStartCount.ToString()), ManagerBlock.instanse._data.blockSeedStartCount);
		
		GUI.Label(new Rect(150, 190,40, 20), "씨앗턴");
		_blockSeedCount = ParseIntField( GUI.TextField(new Rect(190, 190f, 20, 20),_blockSeedCount.ToString()), _blockSeedCount);
	}
	
	void SetAppleSeed()
	{
		GUI.Label(new Rect(5, 170,30, 20), "확률");
		ManagerBlock.instanse._data.problockSeed = ParseIntField(GUI.TextField(new Rect(33f, 170f, 30f, 20f),ManagerBlock.instanse._data.problockSeed.ToString()), ManagerBlock.instanse._data.problockSeed);
		
		GUI.Label(new Rect(66, 170,60, 20), "총씨앗수");
		ManagerBlock.instanse._data.blockSeedMaxCount = ParseIntField( GUI.TextField(new Rect(120f, 170f, 30, 20),ManagerBlock.instanse._data.blockSeedMaxCount.ToString()), ManagerBlock.instanse._data.blockSeedMaxCount);
		
		GUI.Label(new Rect(150, 170,60, 20), "최대식물");
		ManagerBlock.instanse._data.maxSeedPlantcount = ParseIntField( GUI.TextField(new Rect(205f, 170f, 20, 20),ManagerBlock.instanse._data.maxSeedPlantcount.ToString()), ManagerBlock.instanse._data.maxSeedPlantcount);
		
		GUI.Label(new Rect(225, 170,80, 20), "화면최대");
		ManagerBlock.instanse._data.blockSeedDisplayMaxCount = ParseIntField( GUI.TextField(new Rect(280f, 170f, 20, 20),ManagerBlock.instanse._data.blockSeedDisplayMaxCount.ToString()), ManagerBlock.instanse._data.blockSeedDisplayMaxCount);
		
		GUI.Label(new Rect(300, 170,70, 20), "1턴생성");
		ManagerBlock.instanse._data.maxSeedTurnCount = ParseIntField( GUI.TextField(new Rect(345f, 170f, 20, 20),ManagerBlock.instanse._data.maxSeedTurnCount.ToString()), ManagerBlock.instanse._data.maxSeedTurnCount);
		
		GUI.Label(new Rect(365, 170,30, 20), "확률");
		ManagerBlock.instanse._data.seed1Rate = ParseIntField( GUI.TextField(new Rect(395f, 170f, 20, 20),ManagerBlock.instanse._data.seed1Rate.ToString()), ManagerBlock.instanse._data.seed1Rate);
		ManagerBlock.instanse._data.seed2Rate = ParseIntField( GUI.TextField(new Rect(415f, 170f, 20, 20),ManagerBlock.instanse._data.seed2Rate.ToString()), ManagerBlock.instanse._data.seed2Rate);
		ManagerBlock.instanse._data.seed3Rate = ParseIntField( GUI.TextField(new Rect(435f, 170f, 20, 20),ManagerBlock.instanse._data.seed3Rate.ToString()), ManagerBlock.instanse._data.seed3Rate);
		
		GUI.Label(new Rect(5, 190,70, 20), "식물단계");
		_blockMakerCount = ParseIntField( GUI.TextField(new Rect(70,190f,20f,20f),_blockMakerCount.ToString()), _blockMakerCount);
		
		GUI.Label(new Rect(90, 190,40, 20), "출발턴");
		ManagerBlock.instanse._data.blockSeedStartCount = ParseIntField( GUI.TextField(new Rect(130f, 190f, 20, 20),ManagerBlock.instanse._data.blockSeedStartCount.ToString()), ManagerBlock.instanse._data.blockSeedStartCount);
		
		GUI.Label(new Rect(150, 190,40, 20), "씨앗턴");
		_blockSeedCount = ParseIntField( GUI.TextField(new Rect(190, 190f, 20, 20),_blockSeedCount.ToString()), _blockSeedCount);
		
		GUI.Label(new Rect(210, 190 ,60, 20), "사과확률");
		ManagerBlock.instanse._data.problockAppleSeed = ParseIntField( GUI.TextField(new Rect(265f, 190f, 30, 20),ManagerBlock.instanse._data.problockAppleSeed.ToString()), ManagerBlock.instanse._data.problockAppleSeed);
		
		GUI.Label(new Rect(295, 190 ,60, 20), "사과최대");
		ManagerBlock.instanse._data.appleSeedMaxCount = ParseIntField( GUI.TextField(new Rect(350, 190, 20, 20),ManagerBlock.instanse._data.appleSeedMaxCount.ToString()), ManagerBlock.instanse._data.appleSeedMaxCount);
		
		GUI.Label(new Rect(370, 190, 50, 20), "135갯수");
		ManagerBlock.instanse._data.appleSeed1Prob = ParseIntField(GUI.TextField( new Rect(420f, 190f, 20, 20),ManagerBlock.instanse._data.appleSeed1Prob.ToString()), ManagerBlock.instanse._data.appleSeed1Prob);
		ManagerBlock.instanse._data.appleSeed2Prob = ParseIntField( GUI.TextField(new Rect(440f, 190f, 20, 20),ManagerBlock.instanse._data.appleSeed2Prob.ToString()), ManagerBlock.instanse._data.appleSeed2Prob);
		ManagerBlock.instanse._data.appleSeed3Prob = ParseIntField(GUI.TextField(new Rect(460f, 190f, 20, 20),ManagerBlock.instanse._data.appleSeed3Prob.ToString()), ManagerBlock.instanse._data.appleSeed3Prob);
	}
	
	void SetLockBlock()
	{
		GUI.Label(new Rect(340, 1, 58, 20), "폭탄타입");
		lockBlock = ParseIntField(GUI.TextField(new Rect(398, 1, 20, 20), lockBlock.ToString()), lockBlock);
		lockBlockChangerType = GUI.Toggle(new Rect(400, 20, 110, 20), lockBlockChangerType, "타입바뀜");
	}
	
	public int smallTimeBombCount = 0;
	public int largeTimeBombCount = 0;
		
	void SetSmallTimebomb()
	{
		ManagerBlock.instanse._data.timeBombProb = ParseIntField( GUI.TextField(new Rect(105, 0, 20, 20),ManagerBlock.instanse._data.timeBombProb.ToString()), ManagerBlock.instanse._data.timeBombProb);
		ManagerBlock.instanse._data.totalTimeBombCount = ParseIntField(GUI.TextField( new Rect(135, 0, 20, 20),ManagerBlock.instanse._data.totalTimeBombCount.ToString()), ManagerBlock.instanse._data.totalTimeBombCount);

			ManagerBlock.instanse._data.smallTimeBombMinStage = ParseIntField( GUI.TextField(new Rect(340, 20, 20, 20),ManagerBlock.instanse._data.smallTimeBombMinStage.ToString()), ManagerBlock.instanse._data.smallTimeBombMinStage);
			GUI.Label(new Rect(365, 20, 50, 20), "-");
			ManagerBlock.instanse._data.smallTimeBombMaxStage = ParseIntField(GUI.TextField( new Rect(380, 20, 20, 20),ManagerBlock.instanse._data.smallTimeBombMaxStage.ToString()), ManagerBlock.instanse._data.smallTimeBombMaxStage);
			
			ManagerBlock.instanse._data.timeBombTotalMaxCount = ParseIntField(GUI.TextField(new Rect(405, 20, 20, 20), ManagerBlock.instanse._data.timeBombTotalMaxCount.ToString()), ManagerBlock.instanse._data.timeBombTotalMaxCount);
			ManagerBlock.instanse._data.largeTimeBombMaxCount = ParseIntField( GUI.TextField(new Rect(430, 20, 20, 20), ManagerBlock.instanse._data.largeTimeBombMaxCount.ToString()), ManagerBlock.instanse._data.largeTimeBombMaxCount);
			
			ManagerBlock.instanse._data.probSmallTimeBomb = ParseIntField( GUI.TextField(new Rect(455, 20, 20, 20), ManagerBlock.instanse._data.probSmallTimeBomb.ToString()), ManagerBlock.instanse._data.probSmallTimeBomb);
		
		ManagerBlock.instanse._data.smallTimeBombBonusCount = ParseIntField(GUI.TextField(new Rect(330,0,20,20),ManagerBlock.instanse._data.smallTimeBombBonusCount.ToString()), ManagerBlock.instanse._data.smallTimeBombBonusCount);
		ManagerBlock.instanse._data.largeTimeBombBonusCount = ParseIntField( GUI.TextField(new Rect(355,0,20,20),ManagerBlock.instanse._data.largeTimeBombBonusCount.ToString()), ManagerBlock.instanse._data.largeTimeBombBonusCount);
			
		ManagerBlock.instanse._data.smallTimeBombCountLabel = ParseIntField(GUI.TextField(new Rect(380,0,20,20),ManagerBlock.instanse._data.smallTimeBombCountLabel.ToString()), ManagerBlock.instanse._data.smallTimeBombCountLabel);
		smallTimeBombCount = ParseIntField(GUI.TextField(new Rect(405,0,20,20),smallTimeBombCount.ToString()), smallTimeBombCount);
	}
	
	void SetLargeTimeBomb()
	{
			ManagerBlock.instanse._data.smallTimeBombMinStage = ParseIntField( GUI.TextField(new Rect(340, 20, 20, 20),ManagerBlock.instanse._data.smallTimeBombMinStage.ToString()), ManagerBlock.instanse._data.smallTimeBombMinStage);
			GUI.Label(new Rect(365, 20, 50, 20), "-");
			ManagerBlock.instanse._data.smallTimeBombMaxStage = ParseIntField(GUI.TextField( new Rect(380, 20, 20, 20),ManagerBlock.instanse._data.smallTimeBombMaxStage.ToString()), ManagerBlock.instanse._data.smallTimeBombMaxStage);
			
			ManagerBlock.instanse._data.timeBombTotalMaxCount = ParseIntField(GUI.TextField(new Rect(405, 20, 20, 20), ManagerBlock.instanse._data.timeBombTotalMaxCount.ToString()), ManagerBlock.instanse._data.timeBombTotalMaxCount);
			ManagerBlock.instanse._data.largeTimeBombMaxCount = ParseIntField( GUI.TextField(new Rect(430, 20, 20, 20), ManagerBlock.instanse._data.largeTimeBombMaxCount.ToString()), ManagerBlock.instanse._data.largeTimeBombMaxCount);
			
			ManagerBlock.instanse._data.probSmallTimeBomb = ParseIntField( GUI.TextField(new Rect(455, 20, 20, 20), ManagerBlock.instanse._data.probSmallTimeBomb.ToString()), ManagerBlock.instanse._data.probSmallTimeBomb);
		
		ManagerBlock.instanse._data.smallTimeBombBonusCount = ParseIntField(GUI.TextField(new Rect(330,0,20,20),ManagerBlock.instanse._data.smallTimeBombBonusCount.ToString()), ManagerBlock.instanse._data.smallTimeBombBonusCount);
		ManagerBlock.instanse._data.largeTimeBombBonusCount = ParseIntField( GUI.TextField(new Rect(355,0,20,20),ManagerBlock.instanse._data.largeTimeBombBonusCount.ToString()), ManagerBlock.instanse._data.largeTimeBombBonusCount);
			
		ManagerBlock.instanse._data.largeTimeBombCountLabel = ParseIntField(GUI.TextField(new Rect(380,0,20,20),ManagerBlock.instanse._data.largeTimeBombCountLabel.ToString()), ManagerBlock.instanse._data.largeTimeBombCountLabel);
		largeTimeBombCount = ParseIntField(GUI.TextField(new Rect(405,0,20,20), largeTimeBombCount.ToString()), largeTimeBombCount);
	}
	
	void SetClockBlock()
	{
		ManagerBlock.instanse._data.probClockBlock = ParseIntField(GUI.TextField(new Rect(335f, 20, 20, 20),ManagerBlock.instanse._data.probClockBlock.ToString()), ManagerBlock.instanse._data.probClockBlock);
		GUI.Label(new Rect(360, 20, 30, 20), "Max");
		ManagerBlock.instanse._data.clockBlockMaxCount = ParseIntField(GUI.TextField( new Rect(380, 20, 20, 20),ManagerBlock.instanse._data.clockBlockMaxCount.ToString()), ManagerBlock.instanse._data.clockBlockMaxCount);
		GUI.Label(new Rect(405, 20, 50, 20), "B");
		clockBonusCount = ParseIntField(GUI.TextField(new Rect(420,20,20,20),clockBonusCount.ToString()), clockBonusCount);
	}
	
	void SetStartBlockCreateCount()
	{
		GUI.Label(new Rect(320, 20, 30, 20), "턴");
		ManagerBlock.instanse._data.startBlockCreateCount = ParseIntField(GUI.TextField( new Rect(360, 20, 20, 20),ManagerBlock.instanse._data.startBlockCreateCount.ToString()), ManagerBlock.instanse._data.startBlockCreateCount);
	}
	
	void SetLaboratorAnimal()
	{
		ManagerBlock.instanse._data.probLaboratoryAnimal = ParseIntField(GUI.TextField(new Rect(330, 20, 20, 20),ManagerBlock.instanse._data.probLaboratoryAnimal.ToString()), ManagerBlock.instanse._data.probLaboratoryAnimal);
		GUI.Label(new Rect(355, 20, 30, 20), "Max");
		ManagerBlock.instanse._data.laboratorAnimalMaxCount = ParseIntField(GUI.TextField( new Rect(380, 20, 20, 20),ManagerBlock.instanse._data.laboratorAnimalMaxCount.ToString()), ManagerBlock.instanse._data.laboratorAnimalMaxCount);
	}
	
	void SetCrackLoop()
	{
		loopCreateCrack = GUI.Toggle( new Rect(340, 20, 40, 20), loopCreateCrack,"반복");
		
		ManagerBlock.instanse._data.loopCreateCrack = loopCreateCrack;
	}
	
	void SetCreateCandy()
	{
		setCreateCandy = GUI.Toggle( new Rect(340, 20, 40, 20), setCreateCandy,"사탕");
		setCreatWater = GUI.Toggle( new Rect(380, 20, 40, 20), setCreatWater,"수생");	
	}
	
	void SetPlantMode()
	{
		setPlantMode = GUI.Toggle( new Rect(410, 20, 40, 20), setPlantMode,"바닥");
	}
	
	void SetDoorOption()
	{
		bool prevDoorExtend = doorExtend;
		
		if(doorExtend == true && doorPosition == false)
		{
			doorPosition = true;
		}
		
		doorExtend = GUI.Toggle(new Rect(340, 20, 40, 20), doorExtend, "확장");
		
		
		ManagerBlock.instanse._data.doorExtend = doorExtend;
		ManagerBlock.instanse._data.doorPosition = doorPosition;
		
		if(prevDoorExtend != doorExtend)
		{
			BlockGuide.reflesh = true;
		}
	}
	
	private bool doorExtend = true;
	private bool doorPosition = true;
	
	private int ParseIntField(string text, int current)
	{
		int value;
		return int.TryParse(text, out value) ? value : current;
	}
	
	void WindowEditHome(int windowID)
	{
		float h = 45;
		float w = 10;
		
		GUI.Label(new Rect(w, h, 100, 20), "파일");
		
		_stringFileName = GUI.TextField(new Rect(w + 30, h, 100, 25), _stringFileName);
				
		w += 140;
		if(GUI.Button(new Rect(w, h, 70, 30), "저장"))
		{
			if(_stringFileName.Length > 0)
			{
				LevelSave();
				PlayerPrefs.SetString("fileName",_stringFileName);	
			}
		}
		if(GUI.Button(new Rect(w + 75, h, 70, 30), "읽기"))
		{
			InitData();
			
			if(_stringFileName.Length > 0)
			{
				LevelLoad();
				PlayerPrefs.SetString("fileName",_stringFileName);	
			}
		}
		if(GUI.Button(new Rect(w + 150, h, 70, 30), "초기화"))
		{
			if(_stringFileName.Length > 0)
			{
				InitData();
				PlayerPrefs.SetString("fileName",_stringFileName);	
			}
		}
		
		if(GUI.Button(new Rect(w + 240, h, 80, 30), "게임시작"))
		{
			ManagerGame.instanse.GameStart();
		}
	
		if(GUI.Toggle(new Rect(340, 20, 50, 20), (_windowMode == EWindowMode.eTreasureSet),"보물"))
			_windowMode = EWindowMode.eTreasureSet;
		
		GUI.Label(new Rect(w + 130, h + 70, 30, 30), "확장");
		Global.blockExtWCount = ParseIntField(GUI.TextField(new Rect(w + 160, h + 70, 20, 20),Global.blockExtWCount.ToString()), Global.blockExtWCount);
		
		w += 190;
		
		GUI.Label( new Rect(w, h + 70, 30, 30), "레일");
		ManagerBlock.instanse._data.railCount = ParseIntField( GUI.TextField(new Rect(w + 30, h + 70, 20, 20), ManagerBlock.instanse._data.railCount.ToString()), ManagerBlock.instanse._data.railCount);
		
		w += 50;
		if(ManagerBlock.instanse != null)
		{
			GUI.Label( new Rect(w, h + 70, 60, 20), "식물 " + ManagerBlock.instanse._listPlant.Count);
		}
		
		w += 45;
		if(ManagerBlock.instanse != null)
		{
			int count = 0;
			for(int i = 0;i < Block._listBlock.Count;i++)
			{
				if(Block._listBlock[i].Type == BlockType.plantPot || 
					Block._listBlock[i].Type == BlockType.waterPlantPot)
				{
					count++;
				}
			}
			
			GUI.Label( new Rect(w, h + 70, 60, 20), "화분 " + count);
		}
		
		if(Global.blockExtWCount != blockExtWCount)
		{
			blockExtWCount = Global.blockExtWCount;
			ManagerBlock.instanse.Reflesh();
		}
		
		w = 10;
		h += 35;
		
		GUI.Label( new Rect(w, h, 70, 20), "블록움직임");
		
		w += 70;
		ManagerBlock.instanse._data.flow = GUI.Toolbar( new Rect(w, h, 160, 30), ManagerBlock.instanse._data.flow, flowKind);
		w += 170;
		ManagerBlock.instanse._data.setHighSpeed = GUI.Toggle( new Rect(w, h + 3, 40, 20), ManagerBlock.instanse._data.setHighSpeed, "B");
		ManagerBlock.instanse._data.probability0 = ParseIntField( GUI.TextField(new Rect(w + 40, h, 30, 25),ManagerBlock.instanse._data.probability0.ToString()), ManagerBlock.instanse._data.probability0); 
		ManagerBlock.instanse._data.probability1 = ParseIntField( GUI.TextField(new Rect(w + 70, h, 30, 25),ManagerBlock.instanse._data.probability1.ToString()), ManagerBlock.instanse._data.probability1); 
		ManagerBlock.instanse._data.probability2 = ParseIntField( GUI.TextField(new Rect(w + 100, h, 30, 25),ManagerBlock.instanse._data.probability2.ToString()), ManagerBlock.instanse._data.probability2);
		ManagerBlock.instanse._data.probability3 = ParseIntField( GUI.TextField(new Rect(w + 130, h, 30, 25),ManagerBlock.instanse._data.probability3.ToString()), ManagerBlock.instanse._data.probability3); 
		ManagerBlock.instanse._data.probability4 = ParseIntField( GUI.TextField(new Rect(w + 160, h, 30, 25),ManagerBlock.instanse._data.probability4.ToString()), ManagerBlock.instanse._data.probability4); 
		ManagerBlock.instanse._data.probability5 = ParseIntField( GUI.TextField(new Rect(w + 190, h, 30, 25),ManagerBlock.instanse._data.probability5.ToString()), ManagerBlock.instanse._data.probability5); 
		
		w = 10;
		h += 35;
		
		GUI.Label( new Rect(w, h, 60, 20), "시작");
		ManagerBlock.instanse._data.move[0] = ParseIntField( GUI.TextField(new Rect(w + 30, h, 25, 25), ManagerBlock.instanse._data.move[0].ToString()), ManagerBlock.instanse._data.move[0]);
		
		GUI.Label( new Rect(w + 55, h, 60, 20), "시간");
		ManagerBlock.instanse._data.limitTime = ParseIntField( GUI.TextField(new Rect(w + 85, h, 25, 25), ManagerBlock.instanse._data.limitTime.ToString()), ManagerBlock.instanse._data.limitTime);
		
		w += 115;
		
		GUI.Label( new Rect(w, h, 60, 20), "석판 : " + Global._crackCount);
		ManagerBlock.instanse._data.collectCrackCount = Global._crackCount;
		ManagerBlock.instanse._data.collectAddCrackCount = ParseIntField( GUI.TextField(new Rect(w + 55, h, 25, 25), ManagerBlock.instanse._data.collectAddCrackCount.ToString()), ManagerBlock.instanse._data.collectAddCrackCount);
			
		int eventCount = 0;
		if(ManagerBlock.instanse._data.eventCollectionCount != Global._eventitemCount)
		{
			ManagerBlock.instanse._data.eventCollectionCount = Global._eventitemCount;
			eventCount = Global._eventitemCount;
		}
			
		
		if(ManagerBlock.instanse._data.eventCollectionCount == 0)
		{
			ManagerBlock.instanse._data.eventCollectionCount = ManagerBlock.instanse.treasureBoxIndex + 1;
			eventCount = ManagerBlock.instanse.treasureBoxIndex + 1;
		}
			
		GUI.Label( new Rect(w, h + 15, 60, 20), "모으기 : " + eventCount);
		
		w += 30;
		
		w += 50;
		
		GUI.Label( new Rect(w, h, 60, 20), "용암 : ");
		
		w += 40;
		
		ManagerBlock.instanse._data.lavaLimitCount = ParseIntField( GUI.TextField(new Rect(w, h, 30, 25), ManagerBlock.instanse._data.lavaLimitCount.ToString()), ManagerBlock.instanse._data.lavaLimitCount);
		
		if(ManagerBlock.instanse._data.lavaLimitCount != _lavaLimitCount)
		{
			_lavaLimitCount = ManagerBlock.instanse._data.lavaLimitCount;
			
			ManagerBlock.instanse.Reflesh();
		}
		
		w = 10;
		h += 30;
		
		GUI.Label( new Rect(w, h, 40, 20), "점수");
		
		w += 40;
		
		ManagerBlock.instanse._data.collectScoreCount = ParseIntField( GUI.TextField(new Rect(w, h, 65, 25), ManagerBlock.instanse._data.collectScoreCount.ToString()), ManagerBlock.instanse._data.collectScoreCount);
		
		w += 70;
		
		GUI.Label( new Rect(w, h, 100, 20), "목표열쇠");
		
		w += 55;
		
		ManagerBlock.instanse._data.collectKeyCount = ParseIntField( GUI.TextField(new Rect(w, h, 25, 25), ManagerBlock.instanse._data.collectKeyCount.ToString()), ManagerBlock.instanse._data.collectKeyCount);
		
		w += 30;
		
		GUI.Label( new Rect(w, h, 100, 20), "목표블록");
		
		w += 55;
		
		for(int i = 0;i < ManagerBlock.instanse._data.collectCount.Length;i++)
		{
			ManagerBlock.instanse._data.collectCount[i] = ParseIntField( GUI.TextField(new Rect(w + 30 * i, h, 25, 25), ManagerBlock.instanse._data.collectCount[i].ToString()), ManagerBlock.instanse._data.collectCount[i]);
		}
		
		w += 130;
		
		ManagerBlock.instanse._data.groundCentering = GUI.Toggle( new Rect(390, 20, 40, 20), ManagerBlock.instanse._data.groundCentering, "W+");
		ManagerBlock.instanse._data.heightCentering = GUI.Toggle( new Rect(430, 20, 40, 20), ManagerBlock.instanse._data.heightCentering, "H+");
		
		GameClearType clearType = ManagerBlock.GetGameClearType(ManagerBlock.instanse._data);
		
		if( ManagerBlock.IsSetClearType(clearType, GameClearType.CRACK))
		{
			tool_state = "스테이지 목표: <color=#00ff00ff>석판제거</color>";
		}
		else if(ManagerBlock.IsSetClearType(GameClearType.RACE) || ManagerBlock.IsSetClearType(GameClearType.SCORE))
		{
			ManagerBlock.instanse._data.raceMode = GUI.Toggle( new Rect(340, 20, 40, 20), ManagerBlock.instanse._data.raceMode, "대회");
			
			if(ManagerBlock.instanse._data.raceMode)
			{
				tool_state = "스테이지 목표: <color=#00ff00ff>높은스코어</color>";
				ManagerBlock.instanse.InitRaceCrack();
			}
			else
			{
				tool_state = "스테이지 목표: <color=#00ff00ff>스코어</color>";
				ManagerBlock.instanse.RemoveRaceCrack();
			}
		}
		else if(ManagerBlock.IsSetClearType(clearType, GameClearType.KEY))
		{
			tool_state = "스테이지 목표: <color=#00ff00ff>열쇠</color>";
		}
		else if(ManagerBlock.IsSetClearType(clearType, GameClearType.ANIMAL_BLOCK))
		{
			tool_state = "스테이지 목표: <color=#00ff00ff>동물블록</color>";
		}
		else if(ManagerBlock.IsSetClearType(clearType, GameClearType.LAVA))
		{
			tool_state = "스테이지 목표: <color=#00ff00ff>용암</color>";
		}
		else if(ManagerBlock.IsSetClearType(clearType, GameClearType.RAIL))
		{
			tool_state = "스테이지 목표: <color=#00ff00ff>레일</color>";
		}
		else if(ManagerBlock.IsSetClearType(clearType, GameClearType.RACE))
		{
			tool_state = "스테이지 목표: <color=#00ff00ff>점수</color>";
		}
		else
		{
			tool_state = "스테이지 목표: <color=#ff0000ff>조건이없음</color>";
		}
		
		GuiTab();
	}
	
	string[] paintModeStrings1 = new string[]
	{
		"출발",
		"배경",
		"절벽",
		"블록",
		"블록타입",
		"식물",
		"씨앗",
		"고정블록",
		"방해블록",
		"잡기돌",
		"사과",
		"사과식물",
		"석판1",
		"석판2",
		"석판3",
		"석판4",
		"동물석판",
		"석판생성기"
	};
	
	string[] paintModeStrings2 = new string[]
	{
		"사탕",
		"열쇠홀",
		"열쇠",
		"시계",
		"오리",
		"물",
		"선인장",
		"장식",
		"열쇠식물",
		"시계식물",
		"오리식물",
		"물생성기",
		"동굴입구",
		"동굴출구",
		"동굴입구2",
		"동굴출구2",
		"돌",
		"목표돌"
	};
	
	string[] paintModeStrings3 = new string[]
	{
		"사과씨앗",
		"H폭탄",
		"V폭탄",
		"Bomb",
		"레인보우",
		"검댕이",
		"인형",
		"덩쿨꽃",
		"덩쿨",
		"--",
		"보물상자",
		"보물상자돌",
		"체리5",
		"체리10",
		"--",
		"사과폭탄",
		"째깍S",
		"째깍L"
	};
	
	string[] paintModeStrings4 = new string[]
	{
		"식물1",
		"식물2",
		"식물3",
		"사과1",
		"사과2",
		"사과3",
		"이벤트식물",
		"슬라임S",
		"슬라임",
		"오렌지",
		"벌집식물",
		"꿀상자",
		"HP20",
		"HP50",
		"SKill01",
		"열쇠화분1",
		"열쇠화분2",
		"열쇠화분3"
	};
	
	Rect windowRectSetting = new Rect(0f, 0f, 480f,180f);
	Rect windowRectMake = new Rect(0f, 0f, 480f,210f);
	
	private EWindowMode _windowMode = EWindowMode.eEditHome;
	
	public PaintMode _paintMode = PaintMode.Block;
	
	public bool setPlantMode = true;
	public bool switchBlock = true;
	
	private string tool_state = string.Empty;
	
	string[] flowKind = new string[] {"흐름", "깡충", "기본", "All"};
	
	string[] gambleTile = new string[] {"구름", "먹구름", "마그마"};
	
	public int appleRockBonusCount = 3;
	public int slimeAppleCount = 3;
	
	void WindowMake1(int windowID)
	{
		float h = 45;
		float w = 10;
		
		int paintMode = GUI.SelectionGrid(new Rect(w, h, 460, 125), 76, paintModeStrings1, 6);
		h += 105;
		
		if(paintMode != 76)
		{
			if(_paintMode == (PaintMode)paintMode)
			{
				_paintCount[paintMode]++;
			}
				
			_paintMode = (PaintMode)paintMode;
			
			if(_paintMode >= PaintMode.Crack1 && _paintMode <= PaintMode.Crack4)
			{
				Global._crackIndex = paintMode - (int)PaintMode.Crack1;
				ManagerBlock.instanse.Reflesh();
			}
		}
		
		tool_state = "Paint Mode : " + paintModeStrings1[(int)_paintMode % 19];
		
		if(_paintMode == PaintMode.Start)
		{
			if(_paintCount[(int)_paintMode] % 2 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "  <color=#00ff00ff>설치</color>";
			}
			
			SetStartBlockCreateCount();
		}
		else if(_paintMode == PaintMode.NormalBlock)
		{
			int count = _paintCount[(int)_paintMode] % 7;
			
			if(count == 0)
			{
				tool_state += "<color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/6 설치</color>";
			}
		}
		else if(_paintMode == PaintMode.Plant)
		{
			int count = _paintCount[(int)_paintMode] % 4;
			
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/3 설치</color>";
			}
			
			SetCreateCandy();
		}
		else if(_paintMode == PaintMode.SideBlock)
		{
			int count = _paintCount[(int)_paintMode] % 5;
			
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else if(count == 1)
			{
				tool_state += "<color=#00ff00ff> 위쪽 설치</color>";
			}
			else if(count == 2)
			{
				tool_state += "<color=#00ff00ff> 오른쪽 설치</color>";
			}
			else if(count == 3)
			{
				tool_state += "<color=#00ff00ff> 아래쪽 설치</color>";
			}
			else if(count == 4)
			{
				tool_state += "<color=#00ff00ff> 왼쪽 설치</color>";
			}
		}
		else if(_paintMode == PaintMode.Apple)
		{
			if(_paintCount[(int)_paintMode] % 2 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "  <color=#00ff00ff>설치</color>";
			}
			
			SetAppleCountTab();
		}
		else if(_paintMode == PaintMode.ApplePlant)
		{
			int count = _paintCount[(int)_paintMode] % 5;
			
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/4 설치</color>";
				SetAppleCountTab();
			}
		}
		else if(_paintMode == PaintMode.Crack1)
		{
			int count = _paintCount[(int)_paintMode] % 4;
			
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/3 설치</color>";
			}
			
			SetCrackLoop();
		}
		else if(_paintMode == PaintMode.Seed)
		{
			int count = _paintCount[(int)_paintMode] % 8;
			
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/7 설치</color>";
			}
			
			SetBlockSeed();
		}
		else if(_paintMode == PaintMode.LockBlock)
		{
			int count = _paintCount[(int)_paintMode] % 8;
			
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/7 설치</color>";
			}
			SetLockBlock();
		}
		else if(_paintMode == PaintMode.CrackMaker)
		{
			int count = _paintCount[(int)_paintMode] % 8;
			
			if(_paintCount[(int)_paintMode] % 8 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "  <color=#00ff00ff> " + count + "/8 설치</color>";
			}
			
			SetCrackMaker();
		}
		else
		{
			if(_paintCount[(int)_paintMode] % 2 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "  <color=#00ff00ff>설치</color>";
			}
		}
		
		if(_paintMode >= PaintMode.Crack1 && _paintMode <= PaintMode.Crack4)
		{
			w = 385;
			h = 20;
			GUI.Label( new Rect(w, h, 100, 20), "추가횟수");
			ManagerBlock.instanse._data.move[Global._crackIndex] = ParseIntField( GUI.TextField(new Rect(w + 55, h, 25, 23), ManagerBlock.instanse._data.move[Global._crackIndex].ToString()), ManagerBlock.instanse._data.move[Global._crackIndex]);
		}
		
		GuiTab();
	}
	
	void WindowMake2(int windowID)
	{
		float h = 45;
		float w = 10;
		
		int paintMode = GUI.SelectionGrid(new Rect(w, h, 460, 125), 76, paintModeStrings2, 6);
		h += 105;
		
		if(paintMode != 76)
		{
			paintMode += 19;
			
			if(_paintMode == (PaintMode)paintMode)
			{
				_paintCount[paintMode]++;
			}
				
			_paintMode = (PaintMode)paintMode;
		}
		
		
		tool_state = "Paint Mode : " + paintModeStrings2[(int)_paintMode % 19];
		
		if(_paintMode == PaintMode.Key)
		{
			if(_paintCount[(int)_paintMode] % 2 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "  <color=#00ff00ff>설치</color>";
			}
				
			SetKeyMaxCount();
		}
		else if(_paintMode == PaintMode.Clock)
		{
			if(_paintCount[(int)_paintMode] % 2 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "  <color=#00ff00ff>설치</color>";
			}
				
			SetClockBlock();
		}
		else if(_paintMode == PaintMode.Cactus)
		{
			int count = _paintCount[(int)_paintMode] % 8;
				
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/7 설치</color>";
			}
		}
		else if(_paintMode == PaintMode.Deco01)
		{
			int count = _paintCount[(int)_paintMode] % 4;
				
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/3 설치</color>";
			}
		}
		else if(_paintMode == PaintMode.KeyPlant)
		{
			int count = _paintCount[(int)_paintMode] % 4;
				
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/3 설치</color>";
			}
		}
		else if(_paintMode == PaintMode.ClockPlant)
		{
			int count = _paintCount[(int)_paintMode] % 4;
				
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/3 설치</color>";
			}
		}
		else if(_paintMode == PaintMode.DuckPlant)
		{
			int count = _paintCount[(int)_paintMode] % 4;
				
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/3 설치</color>";
			}
			
			SetPlantMode();
		}
		else if(_paintMode == PaintMode.PortalIn)
		{
			int count =(_paintCount[(int)_paintMode] % 9);
				
			if(_paintCount[(int)_paintMode] % 9 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/8 설치</color>" ;
			}
		}
		else if(_paintMode == PaintMode.PortalOut)
		{
			int count = _paintCount[(int)_paintMode] % 9;
				
			if(_paintCount[(int)_paintMode] % 9 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/8 설치</color>";
			}
		}
		else if(_paintMode == PaintMode.PortalIn2)
		{
			int count = _paintCount[(int)_paintMode] % 9;
				
			if(_paintCount[(int)_paintMode] % 9 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/8 설치</color>";
			}
		}
		else if(_paintMode == PaintMode.PortalOut2)
		{
			int count = _paintCount[(int)_paintMode] % 9;
				
			if(_paintCount[(int)_paintMode] % 9 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/8 설치</color>";
			}
		}
		else if(_paintMode == PaintMode.Rock)
		{
			
			int count = _paintCount[(int)_paintMode] % 3;
				
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/2 설치</color>";
			}
			
			SetKeyRock();
		}
		else if(_paintMode == PaintMode.Stone)
		{
			int count = _paintCount[(int)_paintMode] % 3;
				
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/2 설치</color>";
			}
		}
		else
		{
			if(_paintCount[(int)_paintMode] % 2 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "  <color=#00ff00ff>설치</color>";
			}
		}
		
		GuiTab();
	}
	
	void WindowMake3(int windowID)
	{
		float h = 45;
		float w = 10;
		
		int paintMode = GUI.SelectionGrid(new Rect(w, h, 460, 125), 76, paintModeStrings3, 6);
		h += 105;
		
		if(paintMode != 76)
		{
			paintMode += 38;
			
			if(_paintMode == (PaintMode)paintMode)
			{
				_paintCount[paintMode]++;
			}
				
			_paintMode = (PaintMode)paintMode;
		}
		
		
		tool_state = "Paint Mode : " + paintModeStrings3[(int)_paintMode % 19];
		
		if(_paintMode == PaintMode.VLineBomb)
		{
			int count = _paintCount[(int)_paintMode] % 8;
				
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/7 설치</color>";
			}
		}
		else if(_paintMode == PaintMode.HLineBomb)
		{
			int count = _paintCount[(int)_paintMode] % 8;
				
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/7 설치</color>";
			}
		}
		else if(_paintMode == PaintMode.EBomb)
		{
			int count = _paintCount[(int)_paintMode] % 8;
				
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/7 설치</color>";
			}
		}
		else if(_paintMode == PaintMode.LaboratoryAnimal)
		{
			int count = _paintCount[(int)_paintMode] % 3;
			
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/2 설치</color>";
			}
			
			SetLaboratorAnimal();
		}
		else if(_paintMode == PaintMode.appleBomb)
		{
			int count = _paintCount[(int)_paintMode] % 8;
				
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/7 설치</color>";
			}
				
			SetApplebomb();
		}
		else if(_paintMode == PaintMode.SmallTimeBomb)
		{
			int count = _paintCount[(int)_paintMode] % 8;
				
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/7 설치</color>";
			}
				
			SetSmallTimebomb();
		}
		else if(_paintMode == PaintMode.LargeTimeBomb)
		{
			int count = _paintCount[(int)_paintMode] % 8;
				
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/7 설치</color>";
			}
				
			SetLargeTimeBomb();
		}
		else if(_paintMode == PaintMode.TreasureBoxRock)
		{
			int count = _paintCount[(int)_paintMode] % 3;
				
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/2 설치</color>";
			}
				
			SetTreasureBox();
		}
		else if(_paintMode == PaintMode.TreasureBox )
		{
			int count = _paintCount[(int)_paintMode] % 5;
				
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/4 설치</color>";
			}
		
			SetTreasureBox();
		}
		else if(_paintMode == PaintMode.VineFlower)
		{
			int count = _paintCount[(int)_paintMode] % 4;
				
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/3 설치</color>";
			}
			
			SetVine();
		}
		else if(_paintMode == PaintMode.Vine)
		{
			if(_paintCount[(int)_paintMode] % 2 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "  <color=#00ff00ff>설치</color>";
			}
			
			SetVine();
		}
		else if(_paintMode == PaintMode.AppleSeed)
		{
			int count = _paintCount[(int)_paintMode] % 8;
				
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/7 설치</color>";
			}
			
			SetAppleSeed();
		}
		else
		{
			if(_paintCount[(int)_paintMode] % 2 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "  <color=#00ff00ff>설치</color>";
			}
		}
		
		GuiTab();
	}
	
	void SelectRaceCrackIndex()
	{
		Global._raceCrackIndex.Value = ParseIntField( GUI.TextField(new Rect(360, 20, 30, 25), Global._raceCrackIndex.Value.ToString()), Global._raceCrackIndex.Value);
		
		if(tempRaceCrackIndex != Global._raceCrackIndex.Value)
		{
			tempRaceCrackIndex = Global._raceCrackIndex.Value;
			ManagerBlock.instanse.Reflesh();
		}
	}
	
	int tempRaceCrackIndex = 0;
	int tempRaceCrackCount = 0;
	
	void WindowMake4(int windowID)
	{
		float h = 45;
		float w = 10;
		
		int paintMode = GUI.SelectionGrid(new Rect(w, h, 460, 125), 76, paintModeStrings4, 6);
		h += 105;
		
		if(paintMode != 76)
		{
			paintMode += 57;
			
			if(_paintMode == (PaintMode)paintMode)
			{
				_paintCount[paintMode]++;
			}
				
			_paintMode = (PaintMode)paintMode;
		}
		
		tool_state = "Paint Mode : " + paintModeStrings4[(int)_paintMode % 19];
		
		if(_paintMode == PaintMode.PlantPot01)
		{
			if(_paintCount[(int)_paintMode] % 2 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "  <color=#00ff00ff>설치</color>";
			}
			
			SetPlantPotRate();
		}
		else if(_paintMode == PaintMode.PlantPot02)
		{
			int count = _paintCount[(int)_paintMode] % 3;
			
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/2 설치</color>";
			}
			
			SetPlantPotRate();
		}
		else if(_paintMode == PaintMode.PlantPot03)
		{
			int count = _paintCount[(int)_paintMode] % 4;
			
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/3 설치</color>";
			}
			
			SetPlantPotRate();
		}
		else if(_paintMode == PaintMode.ApplePlantPot01)
		{
			if(_paintCount[(int)_paintMode] % 2 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "  <color=#00ff00ff>설치</color>";
			}
			
			SetApplePlantPotRate();
		}
		else if(_paintMode == PaintMode.ApplePlantPot02)
		{
			int count = _paintCount[(int)_paintMode] % 3;
			
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/2 설치</color>";
			}
			
			SetApplePlantPotRate();
		}
		else if(_paintMode == PaintMode.ApplePlantPot03)
		{
			int count = _paintCount[(int)_paintMode] % 4;
			
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/3 설치</color>";
			}
			
			SetApplePlantPotRate();
		}
		else if(_paintMode == PaintMode.SlimeStart)
		{
			if(_paintCount[(int)_paintMode] % 2 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "  <color=#00ff00ff>설치</color>";
			}
			
			SetSlime();
		}
		else if(_paintMode == PaintMode.Slime)
		{
			if(_paintCount[(int)_paintMode] % 2 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "  <color=#00ff00ff>설치</color>";
			}
			
			setSlimeApple();
		}
		else if(_paintMode == PaintMode.Orange)
		{
			if(_paintCount[(int)_paintMode] % 2 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "  <color=#00ff00ff>설치</color>";
			}
			
			setSlimeOrange();
		}
		else if(_paintMode == PaintMode.HoneyPlant)
		{
			int count = _paintCount[(int)_paintMode] % 4;
			
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/3 설치</color>";
			}
		}
		else if(_paintMode == PaintMode.Skill01)
		{
			if(_paintCount[(int)_paintMode] % 2 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "  <color=#00ff00ff>설치</color>";
			}
			
			SetSkill01();
		}
		else if(_paintMode == PaintMode.BlockHP20)
		{
			if(_paintCount[(int)_paintMode] % 2 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "  <color=#00ff00ff>설치</color>";
			}
			
			SetHp20();
		}
		else if(_paintMode == PaintMode.BlockHP50)
		{
			if(_paintCount[(int)_paintMode] % 2 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "  <color=#00ff00ff>설치</color>";
			}
			
			SetHp50();
		}
		else if(_paintMode == PaintMode.EventPlant)
		{
			int count = _paintCount[(int)_paintMode] % 5;
			
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/4 설치</color>";
			}
			
			SetEventPlant();
		}
		else if(_paintMode == PaintMode.keyPlant01)
		{
			if(_paintCount[(int)_paintMode] % 2 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "  <color=#00ff00ff>설치</color>";
			}
			
			SetKeyPlantPotRate();
		}
		else if(_paintMode == PaintMode.keyPlant02)
		{
			int count = _paintCount[(int)_paintMode] % 3;
			
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/2 설치</color>";
			}
			
			SetKeyPlantPotRate();
		}
		else if(_paintMode == PaintMode.keyPlant03)
		{
			int count = _paintCount[(int)_paintMode] % 4;
			
			if(count == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "<color=#00ff00ff> " + count + "/3 설치</color>";
			}
			
			SetKeyPlantPotRate();
		}
		else
		{
			if(_paintCount[(int)_paintMode] % 2 == 0)
			{
				tool_state += "  <color=#ff0000ff>제거</color>";
			}
			else
			{
				tool_state += "  <color=#00ff00ff>설치</color>";
			}
		}
		
		GuiTab();
	}	
	
	public int _crackMatchCount = 3;
		
	public int _crackMakerCrackCount = 1;
	
	public int _blockMakerCount = 1;
	
	void WindowSetting(int windowID)
	{
		float h = 45;
		float w = 10;
		
		startNone = GUI.Toggle( new Rect(w, h, 60, 20), startNone, "None");
		
		w += 65;
		
		if(startNone)
			SetStartBlockTypeAllFalse();
			
		startBlockRabbit = GUI.Toggle( new Rect(w, h, 60, 20), startBlockRabbit, "토끼");
		
		w += 65;
		
		startBlockBear = GUI.Toggle( new Rect(w, h, 60, 20), startBlockBear, "곰");
		
		w += 65;
		
		startBlockKangaroo = GUI.Toggle( new Rect(w, h, 60, 20), startBlockKangaroo, "캥거루");
		
		w += 65;
		
		startBlockTiger = GUI.Toggle( new Rect(w, h, 60, 20), startBlockTiger, "호랑이");
		
		w += 65;
		
		startBlockWolf = GUI.Toggle( new Rect(w, h, 60, 20), startBlockWolf, "늑대");
		
		w += 65;
		
		startBlockWildpig = GUI.Toggle( new Rect(w, h, 60, 20), startBlockWildpig, "멧돼지");
		
		w = 10;
		h += 20;
		
		startKey = GUI.Toggle( new Rect(w, h, 60, 20), startKey, "열쇠");
		
		w += 65;
		
		startDoll = GUI.Toggle( new Rect(w, h, 60, 20), startDoll, "인형");
		
		w += 65;
		
		startKeyPlantPot = GUI.Toggle( new Rect(w, h, 60, 20), startKeyPlantPot, "열쇠화분");
		
		w += 65;
		
		startAppleBomb = GUI.Toggle( new Rect(w, h, 60, 20), startAppleBomb, "사과폭탄");
		
		w += 65;
		
		startTimeBomb = GUI.Toggle( new Rect(w, h, 60, 20), startTimeBomb, "째깍");
		
		w += 65;
		
		startClockBlock = GUI.Toggle( new Rect(w, h, 60, 20), startClockBlock, "시계");
		
		w += 65;
		
		startLaboratoryAnimal = GUI.Toggle( new Rect(w, h, 60, 20), startLaboratoryAnimal, "검댕이");
		
		w = 10;
		h += 20;
		
		startSmallTimeBomb = GUI.Toggle( new Rect(w, h, 60, 20), startSmallTimeBomb, "타임S");
		
		w += 65;
		
		startLargeTimeBomb = GUI.Toggle( new Rect(w, h, 60, 20), startLargeTimeBomb, "타임L");
		
		w += 65;
		
		startPlantPot = GUI.Toggle( new Rect(w, h, 60, 20), startPlantPot, "화분");
		
		w += 65;
		
		startApplePlantPot = GUI.Toggle( new Rect(w, h, 60, 20), startApplePlantPot, "사과");
		
		w += 65;
		
		startHp20 = GUI.Toggle( new Rect(w, h, 60, 20), startHp20, "HP20");
		
		w += 65;
		
		startHp50 = GUI.Toggle( new Rect(w, h, 60, 20), startHp50, "HP50");
		
		w += 65;
		
		startSkill01 = GUI.Toggle( new Rect(w, h, 60, 20), startSkill01, "sk01");
		
		w = 10;
		h += 20;
		
		startAll = GUI.Toggle( new Rect(w, h, 60, 20), startAll, "All");
		
		w += 65;
		
		firstKey = GUI.Toggle( new Rect(w, h, 60, 20), firstKey, "key");
		
		w += 65;
		
		startCrackMaker = GUI.Toggle( new Rect(w, h, 60, 20), startCrackMaker, "석판생성기");

		w += 65;
		
		firstDoll = GUI.Toggle( new Rect(w, h, 60, 20), firstDoll, "인형");
		
		w += 65;
		
		startBlockSeed = GUI.Toggle( new Rect(w, h, 60, 20), startBlockSeed, "씨앗");
		
		w += 60;
			
		if(startAll)
			SetStartBlockTypeAllTrue();
		
		if(GUI.Button(new Rect(w, h, 50, 30), "적용"))
		{
			SetStartBlockType();
		}
		
		w += 50;
		
		tempStartBlockType = ParseIntField(GUI.TextField(new Rect(w, h, 50, 25), tempStartBlockType.ToString()), tempStartBlockType);	
		
		w += 50;
		
		if(GUI.Button(new Rect(w, h, 50, 30), "적용"))
		{
			CheckCreateBlockType();
		}
		
		w = 10;
		h += 30;
		
		setMapCreateBlockRabbit = GUI.Toggle( new Rect(w, h, 60, 20), setMapCreateBlockRabbit, "토끼");
		
		w += 65;
		
		setMapCreateBlockBear = GUI.Toggle( new Rect(w, h, 60, 20), setMapCreateBlockBear, "곰");
		
		w += 65;
		
		setMapCreateBlockKangaroo = GUI.Toggle( new Rect(w, h, 60, 20), setMapCreateBlockKangaroo, "캥거루");
		
		w += 65;
		
		setMapCreateBlockTiger = GUI.Toggle( new Rect(w, h, 60, 20), setMapCreateBlockTiger, "호랑이");
		
		w += 65;
		
		setMapCreateBlockWolf = GUI.Toggle( new Rect(w, h, 60, 20), setMapCreateBlockWolf, "늑대");
		
		w += 65;
		
		setMapCreateBlockWildpig = GUI.Toggle( new Rect(w, h, 60, 20), setMapCreateBlockWildpig, "멧돼지");
		
		w += 65;
		
		if(GUI.Button(new Rect(w, h, 70, 30), "적용"))
		{
			SetCreateBlockType(StartPositionBlockType.eBlockRabbit, setMapCreateBlockRabbit);
			SetCreateBlockType(StartPositionBlockType.eBlockBear, setMapCreateBlockBear);
			SetCreateBlockType(StartPositionBlockType.eBlockKangaroo, setMapCreateBlockKangaroo);
			SetCreateBlockType(StartPositionBlockType.eBlockTiger, setMapCreateBlockTiger);
			SetCreateBlockType(StartPositionBlockType.eBlockWolf, setMapCreateBlockWolf);
			SetCreateBlockType(StartPositionBlockType.eBlockWildpig, setMapCreateBlockWildpig);
			
			ManagerBlock.instanse._data.setCreateMapBlockType = (int)_setCreateMapBlockType;
		}
		
		w = 10;
		h += 20;
		
		GUI.Label(new Rect(w, h, 200, 20), "<color=#00ff00ff>" + ManagerBlock.instanse._data._date + "</color>");
		
		w += 250;
		
		GUI.Label(new Rect(w, h, 200, 20), "<color=#00ff00ff>" + ManagerBlock.instanse._data._toolVer + "</color>");
		
		GuiTab();
	}
	
	void SetStartPositionBlockType(StartPositionBlockType type,bool in_set)
	{
		if(in_set)
			_startPositionBlockType |= type;
		else
			_startPositionBlockType &= ~type;
	}
	
	void SetFirstBlockType(StartPositionBlockType type,bool in_set)
	{
		if(in_set)
			_setFirstCreateBlockType |= type;
		else
			_setFirstCreateBlockType &= ~type;
	}
	
	void SetCreateBlockType(StartPositionBlockType type,bool in_set)
	{
		if(in_set)
			_setCreateMapBlockType |= type;
		else
			_setCreateMapBlockType &= ~type;
	}
	
	void Battle(int windowID)
	{
		
		float h = 20;
		float w = 430;
		
		ManagerBlock.instanse._data.battleModeOn = GUI.Toggle( new Rect(w, h, 45, 20), ManagerBlock.instanse._data.battleModeOn, "ON");
		
		if(ManagerBlock.instanse._data.battleModeOn == true)
			ManagerBlock.instanse._data.move[0] = 999;
		
		h += 25;
		w = 435;
		
		if(ManagerBlock.instanse._data.battleModeOn == true)
		{
			if(GUI.Button(new Rect(w, h, 30, 25), "+"))
			{
				if(ManagerBlock.instanse._data.battleStage.Count < maxBattleStageCount)
				{
					ManagerBlock.instanse._data.battleStage.Add(new XMLBattleStage());
					ManagerBlock.instanse._data.battleEnemySkillGrow.Add(new XmlBattleEnemySkillGrow());
				}
			}
			
			h += 35;
			if(GUI.Button(new Rect(w, h, 30, 25), "-"))
			{
				if(ManagerBlock.instanse._data.battleStage.Count > 0)
				{
					ManagerBlock.instanse._data.battleStage.RemoveAt(ManagerBlock.instanse._data.battleStage.Count - 1);
					ManagerBlock.instanse._data.battleEnemySkillGrow.RemoveAt(ManagerBlock.instanse._data.battleEnemySkillGrow.Count - 1);
				}
			}
			
			h += 35;
			
			w += 5;
			ManagerBlock.instanse._data.thunboltPowerRate = ParseIntField(GUI.TextField(new Rect(w, h, 25, 20), ManagerBlock.instanse._data.thunboltPowerRate.ToString()), ManagerBlock.instanse._data.thunboltPowerRate);
			
			h += 25;
			
			ManagerBlock.instanse._data.recoveryRate = ParseIntField(GUI.TextField(new Rect(w, h, 25, 20), ManagerBlock.instanse._data.recoveryRate.ToString()), ManagerBlock.instanse._data.recoveryRate);
			
			w = 10;
			h = 50;
			
			for(int i = 0;i < ManagerBlock.instanse._data.battleStage.Count;i++)
			{
				GUI.Label(new Rect(w, h, 15, 20), (i + 1).ToString());
				w += 20;
				for(int j = 0;j < ManagerBlock.instanse._data.battleStage[i].enemyIndex.Length;j++)
				{
					ManagerBlock.instanse._data.battleStage[i].enemyIndex[j] = ParseIntField( GUI.TextField(new Rect(w, h, 25, 20), ManagerBlock.instanse._data.battleStage[i].enemyIndex[j].ToString()), ManagerBlock.instanse._data.battleStage[i].enemyIndex[j]);
					w += 30;
				}
				
				w += 10;
				
				for(int j = 0;j < 6;j++)
				{
					if(j % 2 == 0)
					{
						GUI.backgroundColor = Color.red;
					}
					else
					{
						GUI.backgroundColor = Color.white;
					}
					ManagerBlock.instanse._data.battleEnemySkillGrow[i].growItem[j] = ParseIntField( GUI.TextField(new Rect(w, h, 25, 20), ManagerBlock.instanse._data.battleEnemySkillGrow[i].growItem[j].ToString()), ManagerBlock.instanse._data.battleEnemySkillGrow[i].growItem[j]);
					
						w += 26;
				}
				
				w = 10;
				h += 23;
			}
		}
		
		GuiTab();
	}
	
	void TreasureSetting(int windowID)
	{
		
		float h = 40;
		float w = 10;
		
		h = 140;
		w = 10;
		
		if(GUI.Button(new Rect(w, h, 50, 30), "추가"))
		{
			XMLtreasureData xml = new XMLtreasureData();
				
			xml.tType = tool_tType;
			xml.tIndex = tool_index;
			xml.tcount = tool_bonus;
				
			ManagerBlock.instanse._data.treasureList.Add(xml);
		}
		
		if(GUI.Toggle(new Rect(60, h, 40, 20),(tool_tType == 1),"체리"))
		{
			tool_tType = 1;
		}
		
		if(GUI.Toggle(new Rect(100, h, 40, 20),(tool_tType == 2),"크로버"))
		{
			tool_tType = 2;
		}
		
		if(GUI.Toggle(new Rect(140, h, 40, 20),(tool_tType == 3),"다이아"))
		{
			tool_tType = 3;
		}
		
		if(GUI.Toggle(new Rect(180, h, 40, 20),(tool_tType == 4),"보물"))
		{
			tool_tType = 4;
		}
		
		GUI.Label( new Rect(230, h, 30, 20), "갯수");
		tool_bonus = ParseIntField( GUI.TextField(new Rect(260, h, 20, 20), tool_bonus.ToString()), tool_bonus);
		
		GUI.Label( new Rect(290, h, 30, 20), "타입");
		tool_index = ParseIntField( GUI.TextField(new Rect(320, h, 20, 20), tool_index.ToString()), tool_index);
		
		if(GUI.Button(new Rect(360, h, 50, 30), "제거"))
		{
			if(ManagerBlock.instanse._data.treasureList != null && ManagerBlock.instanse._data.treasureList.Count > 0)
			{
				ManagerBlock.instanse._data.treasureList.Remove(ManagerBlock.instanse._data.treasureList[ManagerBlock.instanse._data.treasureList.Count - 1]);
			}
		}
		
		h = 40;
		
		if(ManagerBlock.instanse._data.treasureList != null)
		{
			foreach(XMLtreasureData xml in ManagerBlock.instanse._data.treasureList)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("번호: " + xml.tIndex);
				if(xml.tType == 4)
				{
					sb.Append(", 보물");
				}
				else if(xml.tType == 1)
				{
					sb.Append(", 체리");
				}
				else if(xml.tType == 2)
				{
					sb.Append(", 크로버");
				}
				else if(xml.tType == 3)
				{
					sb.Append(", 다이아");
				}
				
				sb.Append(", 갯수: " + xml.tcount);
				
				GUI.Label( new Rect(w, h, 160, 20), sb.ToString());
				
				h += 20;
				
				if(h > 120)
				{
					h = 40;	
					w += 160;
				}
			}
		}
		
		GuiTab();
	}

	void BattleSetting(int windowID)
	{
		float h = 50;
		float w = 10;
		
		for(int i = 0;i < 3;i++)
		{
			ManagerBlock.instanse._data.animalIndex[i] = ParseIntField( GUI.TextField(new Rect(w, h, 25, 20), ManagerBlock.instanse._data.animalIndex[i].ToString()), ManagerBlock.instanse._data.animalIndex[i]);
			w += 30;
			ManagerBlock.instanse._data.animalLv[i] = ParseIntField( GUI.TextField(new Rect(w, h, 25, 20), ManagerBlock.instanse._data.animalLv[i].ToString()), ManagerBlock.instanse._data.animalLv[i]);
			w += 30;
			ManagerBlock.instanse._data.animalPowerRate[i] = ParseIntField( GUI.TextField(new Rect(w, h, 25, 20), ManagerBlock.instanse._data.animalPowerRate[i].ToString()), ManagerBlock.instanse._data.animalPowerRate[i]);
			w += 30;
			ManagerBlock.instanse._data.animalCount[i] = ParseIntField( GUI.TextField(new Rect(w, h, 25, 20), ManagerBlock.instanse._data.animalCount[i].ToString()), ManagerBlock.instanse._data.animalCount[i]);
			w += 30;
			ManagerBlock.instanse._data.animalHpRate[i] = ParseIntField( GUI.TextField(new Rect(w, h, 25, 20), ManagerBlock.instanse._data.animalHpRate[i].ToString()), ManagerBlock.instanse._data.animalHpRate[i]);
			w += 30;
			if(GUI.Button(new Rect(w, h, 35, 20), ManagerBlock.instanse._data.animalSlot[i].ToString()))
			{
				ManagerBlock.instanse._data.animalSlot[i] = -ManagerBlock.instanse._data.animalSlot[i];
			}
			
			h += 23;
			w = 10;
		}
		
		w = 250;
		h = 50;
		
		GUI.Label( new Rect(w, h, 35, 20), "부활");
		w += 40;
		ManagerBlock.instanse._data.resurrectionCount = ParseIntField( GUI.TextField(new Rect(w, h, 25, 20), ManagerBlock.instanse._data.resurrectionCount.ToString()), ManagerBlock.instanse._data.resurrectionCount);
		w += 40;
		if(GUI.Button(new Rect(w, h, 50, 30), "load") && ManagerBattle.instance)
		{
			ManagerBattle.instance.ReloadAniList();
		}
		
		w = 250;
		h += 30;
		
		GUI.Label( new Rect(w, h, 35, 20), "용");
		w += 40;
		ManagerBlock.instanse._data.toolDragonUpgrade = ParseIntField( GUI.TextField(new Rect(w, h, 25, 20), ManagerBlock.instanse._data.toolDragonUpgrade.ToString()), ManagerBlock.instanse._data.toolDragonUpgrade);
		
		w = 250;
		h += 30;
		
		ManagerBlock.instanse._data.toolHardMode = GUI.Toggle( new Rect(w, h, 60, 20), ManagerBlock.instanse._data.toolHardMode, "하드");
		
		w += 60;
		
		GUI.Label( new Rect(w, h, 35, 20), "HP%");
		w += 40;
		ManagerBlock.instanse._data.toolHardModeHpRate = ParseIntField( GUI.TextField(new Rect(w, h, 25, 20), ManagerBlock.instanse._data.toolHardModeHpRate.ToString()), ManagerBlock.instanse._data.toolHardModeHpRate);
		
		w += 40;
		
		GUI.Label( new Rect(w, h, 35, 20), "Po%");
		w += 40;
		ManagerBlock.instanse._data.toolHardModePowerRate = ParseIntField( GUI.TextField(new Rect(w, h, 25, 20), ManagerBlock.instanse._data.toolHardModePowerRate.ToString()), ManagerBlock.instanse._data.toolHardModePowerRate);
		
		GuiTab();
	}

	public int GetSlot(int in_index)
	{
		int result = 0;
		
		result = ManagerBlock.instanse._data.animalIndex[in_index];
		
		return result;
	}
	
	void CheckCreateBlockType()
	{
		if((tempStartBlockType & 1) > 0)
		{
			startBlockRabbit = true;
		}
		else
		{
			startBlockRabbit = false;
		}
		
		if((tempStartBlockType & 2) > 0)
		{
			startBlockBear = true;
		}
		else
		{
			startBlockBear = false;
		}
		
		if((tempStartBlockType & 4) > 0)
		{
			startBlockKangaroo = true;
		}
		else
		{
			startBlockKangaroo = false;
		}
		
		if((tempStartBlockType & 8) > 0)
		{
			startBlockTiger = true;
		}
		else
		{
			startBlockTiger = false;
		}
		
		if((tempStartBlockType & 16) > 0)
		{
			startBlockWolf = true;
		}
		else
		{
			startBlockWolf = false;
		}
		
		if((tempStartBlockType & 32) > 0)
		{
			startBlockWildpig = true;
		}
		else
		{
			startBlockWildpig = false;
		}
		
		if((tempStartBlockType & 64) > 0)
		{
			startKey = true;
		}
		else
		{
			startKey = false;
		}
		
		if((tempStartBlockType & 128) > 0)
		{
			startDoll = true;
		}
		else
		{
			startDoll = false;
		}
		
		if((tempStartBlockType & 256) > 0)
		{
			startLeftMove = true;
		}
		else
		{
			startLeftMove = false;
		}
		
		if((tempStartBlockType & 512) > 0)
		{
			startRightMove = true;
		}
		else
		{
			startRightMove = false;
		}
		
		if((tempStartBlockType & 1024) > 0)
		{
			startTimeBomb = true;
		}
		else
		{
			startTimeBomb = false;
		}
		
		if((tempStartBlockType & 2048) > 0)
		{
			startClockBlock = true;
		}
		else
		{
			startClockBlock = false;
		}
		
		if((tempStartBlockType & 4096) > 0)
		{
			startLeft3Move = true;
		}
		else
		{
			startLeft3Move = false;
		}
		
		if((tempStartBlockType & 8192) > 0)
		{
			startRight3Move = true;
		}
		else
		{
			startRight3Move = false;
		}
		
		if((tempStartBlockType & 65536) > 0)
		{
			startLaboratoryAnimal = true;
		}
		else
		{
			startLaboratoryAnimal = false;
		}
		
		if((tempStartBlockType & 131072) > 0)
		{
			startSmallTimeBomb = true;
		}
		else
		{
			startSmallTimeBomb = false;
		}
		
		if((tempStartBlockType & 262144) > 0)
		{
			startLargeTimeBomb = true;
		}
		else
		{
			startLargeTimeBomb = false;
		}
		
		if((tempStartBlockType & 524288) > 0)
		{
			startPlantPot = true;
		}
		else
		{
			startPlantPot = false;
		}
		
		if((tempStartBlockType & 1048576) > 0)
		{
			startApplePlantPot = true;
		}
		else
		{
			startApplePlantPot = false;
		}
		
		if((tempStartBlockType & 2097152) > 0)
		{
			startHp20 = true;
		}
		else
		{
			startHp20 = false;
		}
		
		if((tempStartBlockType & 4194304) > 0)
		{
			startHp50 = true;
		}
		else
		{
			startHp50 = false;
		}
		
		if((tempStartBlockType & 8388608) > 0)
		{
			startSkill01 = true;
		}
		else
		{
			startSkill01 = false;
		}
		
		if((tempStartBlockType & 33554432) > 0)
		{
			startKeyPlantPot = true;
		}
		else
		{
			startKeyPlantPot = false;
		}
		
		if((tempStartBlockType & 16777216) > 0)
		{
			startCrackMaker = true;
		}
		else
		{
			startCrackMaker = false;
		}
		
		if((tempStartBlockType & 67108864) > 0)
		{
			startAppleBomb = true;
		}
		else
		{
			startAppleBomb = false;
		}
		
		if((tempStartBlockType & 134217728) > 0)
		{
			startBlockSeed = true;
		}
		else
		{
			startBlockSeed = false;
		}
	}
	
	void ScoreSetting(int windowID)
	{
		float h = 45;
		float w = 10;
		
		GUI.Label( new Rect(w, h, 40, 20), "A-1");
		ManagerBlock.instanse._data.normalBlock = ParseIntField( GUI.TextField(new Rect(w + 25, h, 40, 25), ManagerBlock.instanse._data.normalBlock.ToString()), ManagerBlock.instanse._data.normalBlock);
		w += 70;
		GUI.Label( new Rect(w, h, 40, 20), "A-2");
		ManagerBlock.instanse._data.blackBlock = ParseIntField( GUI.TextField(new Rect(w + 25, h, 40, 25), ManagerBlock.instanse._data.blackBlock.ToString()), ManagerBlock.instanse._data.blackBlock);
		w += 70;
		GUI.Label( new Rect(w, h, 40, 20), "A-3");
		ManagerBlock.instanse._data.threeMatch = ParseIntField( GUI.TextField(new Rect(w + 25, h, 40, 25), ManagerBlock.instanse._data.threeMatch.ToString()), ManagerBlock.instanse._data.threeMatch);
		w += 70;
		GUI.Label( new Rect(w, h, 40, 20), "A-4");
		ManagerBlock.instanse._data.fourMatch = ParseIntField( GUI.TextField(new Rect(w + 25, h, 40, 25), ManagerBlock.instanse._data.fourMatch.ToString()), ManagerBlock.instanse._data.fourMatch);
		w += 70;
		GUI.Label( new Rect(w, h, 40, 20), "A-5");
		ManagerBlock.instanse._data.fiveMatch = ParseIntField( GUI.TextField(new Rect(w + 25, h, 40, 25), ManagerBlock.instanse._data.fiveMatch.ToString()), ManagerBlock.instanse._data.fiveMatch);
		w += 70;
		GUI.Label( new Rect(w, h, 40, 20), "A-6");
		ManagerBlock.instanse._data.lineBomb = ParseIntField( GUI.TextField(new Rect(w + 25, h, 40, 25), ManagerBlock.instanse._data.lineBomb.ToString()), ManagerBlock.instanse._data.lineBomb);

		w = 10;
		h += 30;
		
		GUI.Label( new Rect(w, h, 40, 20), "A-7");
		ManagerBlock.instanse._data.eBomb = ParseIntField( GUI.TextField(new Rect(w + 25, h, 40, 25), ManagerBlock.instanse._data.eBomb.ToString()), ManagerBlock.instanse._data.eBomb);
		w += 70;
		GUI.Label( new Rect(w, h, 40, 20), "A-8");
		ManagerBlock.instanse._data.rainbowBomb = ParseIntField( GUI.TextField(new Rect(w + 25, h, 40, 25), ManagerBlock.instanse._data.rainbowBomb.ToString()), ManagerBlock.instanse._data.rainbowBomb);
		w += 70;
		
		GUI.Label( new Rect(w, h, 40, 20), "B-1");
		ManagerBlock.instanse._data.key = ParseIntField( GUI.TextField(new Rect(w + 25, h, 40, 25), ManagerBlock.instanse._data.key.ToString()), ManagerBlock.instanse._data.key);
		w += 70;
		GUI.Label( new Rect(w, h, 40, 20), "B-2");
		ManagerBlock.instanse._data.crack01 = ParseIntField( GUI.TextField(new Rect(w + 25, h, 40, 25), ManagerBlock.instanse._data.crack01.ToString()), ManagerBlock.instanse._data.crack01);
		w += 70;
		GUI.Label( new Rect(w, h, 40, 20), "B-3");
		ManagerBlock.instanse._data.plant01 = ParseIntField( GUI.TextField(new Rect(w + 25, h, 40, 25), ManagerBlock.instanse._data.plant01.ToString()), ManagerBlock.instanse._data.plant01);
		w += 70;
		GUI.Label( new Rect(w, h, 40, 20), "B-4");
		ManagerBlock.instanse._data.netPlants = ParseIntField( GUI.TextField(new Rect(w + 25, h, 40, 25), ManagerBlock.instanse._data.netPlants.ToString()), ManagerBlock.instanse._data.netPlants);
		
		w = 10;
		h += 30;
		
		GUI.Label( new Rect(w, h, 40, 20), "B-5");
		ManagerBlock.instanse._data.stone = ParseIntField( GUI.TextField(new Rect(w + 25, h, 40, 25), ManagerBlock.instanse._data.stone.ToString()), ManagerBlock.instanse._data.stone);
		w += 70;
		GUI.Label( new Rect(w, h, 40, 20), "B-6");
		ManagerBlock.instanse._data.cactus = ParseIntField( GUI.TextField(new Rect(w + 25, h, 40, 25), ManagerBlock.instanse._data.cactus.ToString()), ManagerBlock.instanse._data.cactus);
		w += 70;
		GUI.Label( new Rect(w, h, 40, 20), "B-7");
		ManagerBlock.instanse._data.doll = ParseIntField( GUI.TextField(new Rect(w + 25, h, 40, 25), ManagerBlock.instanse._data.doll.ToString()), ManagerBlock.instanse._data.doll);
		w += 70;	
		GUI.Label( new Rect(w, h, 40, 20), "B-8");
		ManagerBlock.instanse._data.magma = ParseIntField( GUI.TextField(new Rect(w + 25, h, 40, 25), ManagerBlock.instanse._data.magma.ToString()), ManagerBlock.instanse._data.magma);
		w += 70;
		GUI.Label( new Rect(w, h, 40, 20), "B-9");
		ManagerBlock.instanse._data.cloudWhite = ParseIntField( GUI.TextField(new Rect(w + 25, h, 40, 25), ManagerBlock.instanse._data.cloudWhite.ToString()), ManagerBlock.instanse._data.cloudWhite);
		w += 70;
		GUI.Label( new Rect(w, h, 40, 20), "B-10");
		ManagerBlock.instanse._data.bonusBlock = ParseIntField( GUI.TextField(new Rect(w + 25, h, 40, 25), ManagerBlock.instanse._data.bonusBlock.ToString()), ManagerBlock.instanse._data.bonusBlock);
		w += 70;

		w = 10;
		h += 30;
		
		GUI.Label( new Rect(w, h, 40, 20), "B-11");
		ManagerBlock.instanse._data.water = ParseIntField( GUI.TextField(new Rect(w + 30, h, 40, 25), ManagerBlock.instanse._data.water.ToString()), ManagerBlock.instanse._data.water);
		w += 75;
		GUI.Label( new Rect(w, h, 40, 20), "B-12");
		ManagerBlock.instanse._data.timeBomb = ParseIntField( GUI.TextField(new Rect(w + 30, h, 40, 25), ManagerBlock.instanse._data.timeBomb.ToString()), ManagerBlock.instanse._data.timeBomb);
		w += 75;
		GUI.Label( new Rect(w, h, 40, 20), "Star1");
		ManagerBlock.instanse._data.scoreStar1 = ParseIntField( GUI.TextField(new Rect(w + 30, h, 40, 25), ManagerBlock.instanse._data.scoreStar1.ToString()), ManagerBlock.instanse._data.scoreStar1);
		w += 75;		
		GUI.Label( new Rect(w, h, 40, 20), "Star2");
		ManagerBlock.instanse._data.scoreStar2 = ParseIntField( GUI.TextField(new Rect(w + 30, h, 40, 25), ManagerBlock.instanse._data.scoreStar2.ToString()), ManagerBlock.instanse._data.scoreStar2);
		w += 75;		
		GUI.Label( new Rect(w, h, 40, 20), "Star3");
		ManagerBlock.instanse._data.scoreStar3 = ParseIntField( GUI.TextField(new Rect(w + 30, h, 40, 25), ManagerBlock.instanse._data.scoreStar3.ToString()), ManagerBlock.instanse._data.scoreStar3);
		w += 75;		
		GUI.Label( new Rect(w, h, 40, 20), "Star4");
		ManagerBlock.instanse._data.scoreStar4 = ParseIntField( GUI.TextField(new Rect(w + 30, h, 40, 25), ManagerBlock.instanse._data.scoreStar4.ToString()), ManagerBlock.instanse._data.scoreStar4);
		
		GuiTab();
	}
	
	void ScoreSetting02(int windowID)
	{
		GuiTab();
	}
	
	private bool startRightMove = true;
	private bool startLeftMove = true;
	
	private bool startRight3Move = true;
	private bool startLeft3Move = true;
	
	private bool startClockBlock = true;
	
	private bool startBlockRabbit = true;
	private bool startBlockBear = true;
	private bool startBlockKangaroo = true;
	private bool startBlockTiger = true;
	private bool startBlockWolf = true;
	private bool startBlockWildpig = true;
	
	private bool startKey = true;
	private bool startDoll = true;
	private bool startLaboratoryAnimal = true;
	
	private bool startTimeBomb = true;
	
	private bool startSmallTimeBomb = true;
	private bool startLargeTimeBomb = true;
	
	private bool startPlantPot = true;
	private bool startApplePlantPot = true;
	
	private bool startHp20 = true;
	private bool startHp50 = true;
	private bool startSkill01 = true;
	
	private bool startKeyPlantPot = true;
	private bool startCrackMaker = true;
	private bool startAppleBomb = true;
	
	private bool startBlockSeed = true;
	
	private bool setMapCreateBlockRabbit = true;
	private bool setMapCreateBlockBear = true;
	private bool setMapCreateBlockKangaroo = true;
	private bool setMapCreateBlockTiger = true;
	private bool setMapCreateBlockWolf = true;
	private bool setMapCreateBlockWildpig = true;
	
	void SetStartBlockTypeAllTrue()
	{
		startNone = false;
		startBlockRabbit = true;
		startBlockBear = true;
		startBlockKangaroo = true;
		startBlockTiger = true;
		startBlockWolf = true;
		startBlockWildpig = true;
		
		startKey = true;
		startDoll = true;
		startLeftMove = true;
		startRightMove = true;
		startTimeBomb = true;
		startClockBlock = true;
		startLeft3Move = true;
		startRight3Move = true;
		startLaboratoryAnimal = true;
		
		startSmallTimeBomb = true;
		startLargeTimeBomb = true;
		
		startPlantPot = true;
		startApplePlantPot = true;
		startKeyPlantPot = true;
		startCrackMaker = true;
		startAppleBomb = true;
		
		startBlockSeed = true;
		
		startAll = false;
	}
	
	void SetStartBlockTypeAllFalse()
	{
		startNone = false;
		startBlockRabbit = false;
		startBlockBear = false;
		startBlockKangaroo = false;
		startBlockTiger = false;
		startBlockWolf = false;
		startBlockWildpig = false;
		
		startKey = false;
		startDoll = false;
		startLeftMove = false;
		startRightMove = false;
		startTimeBomb = false;
		startClockBlock = false;
		startLeft3Move = false;
		startRight3Move = false;
		startLaboratoryAnimal = false;
		
		startSmallTimeBomb = false;
		startLargeTimeBomb = false;
		
		startPlantPot = false;
		startApplePlantPot = false;
		startKeyPlantPot = false;
		startCrackMaker = false;
		startAppleBomb = false;
		startBlockSeed = false;
		startAll = false;
	}
	
	void SetStartBlockType()
	{
		SetStartPositionBlockType(StartPositionBlockType.eBlockRabbit, startBlockRabbit);
		SetStartPositionBlockType(StartPositionBlockType.eBlockBear, startBlockBear);
		SetStartPositionBlockType(StartPositionBlockType.eBlockKangaroo, startBlockKangaroo);
		SetStartPositionBlockType(StartPositionBlockType.eBlockTiger, startBlockTiger);
		SetStartPositionBlockType(StartPositionBlockType.eBlockWolf, startBlockWolf);
		SetStartPositionBlockType(StartPositionBlockType.eBlockWildpig, startBlockWildpig);
		SetStartPositionBlockType(StartPositionBlockType.eKey, startKey);
		SetStartPositionBlockType(StartPositionBlockType.eDoll, startDoll);
		SetStartPositionBlockType(StartPositionBlockType.eBlockLeftMove, startLeftMove);
		SetStartPositionBlockType(StartPositionBlockType.eBlockRightMove, startRightMove);
		SetStartPositionBlockType(StartPositionBlockType.eTimeBomb, startTimeBomb);
		SetStartPositionBlockType(StartPositionBlockType.eClockBlock, startClockBlock);
		SetStartPositionBlockType(StartPositionBlockType.eBlockLeft3Move, startLeft3Move);
		SetStartPositionBlockType(StartPositionBlockType.eBlockRight3Move, startRight3Move);
		SetStartPositionBlockType(StartPositionBlockType.eBlockLaboratorAnimal, startLaboratoryAnimal);
		
		SetStartPositionBlockType(StartPositionBlockType.eSmallTimeBomb,startSmallTimeBomb);
		SetStartPositionBlockType(StartPositionBlockType.eLargeTimeBomb, startLargeTimeBomb);
		
		SetStartPositionBlockType(StartPositionBlockType.ePlantPot, startPlantPot);
		SetStartPositionBlockType(StartPositionBlockType.eApplePlantPot, startApplePlantPot);
		SetStartPositionBlockType(StartPositionBlockType.eBlockHp20, startHp20);
		SetStartPositionBlockType(StartPositionBlockType.eBlockHp50, startHp50);
		SetStartPositionBlockType(StartPositionBlockType.eBlockSkill01, startSkill01);
		
		SetStartPositionBlockType(StartPositionBlockType.eBlockCrackMaker, startCrackMaker);
		SetStartPositionBlockType(StartPositionBlockType.eKeyPlnatPot, startKeyPlantPot);
		SetStartPositionBlockType(StartPositionBlockType.eAppleBomb, startAppleBomb);
		SetStartPositionBlockType(StartPositionBlockType.eblockSeed, startBlockSeed);
		
		SetFirstBlockType(StartPositionBlockType.eDoll, firstDoll);
		SetFirstBlockType(StartPositionBlockType.eKey, firstKey);
	}
	
	void OnGUI()
	{
		Matrix4x4 m = Matrix4x4.identity;
		
		#if !UNITY_EDITOR
		float s = Screen.width / 480f;
		#else
		float s = Screen.width / (480.0f);
		#endif
        m.SetTRS( Vector3.zero, Quaternion.identity, new Vector3(s, s, 1) );
		
		GUI.matrix = m;
		
		if(_windowMode == EWindowMode.eEditHome)
		{
			GUIContent content = new GUIContent();
			content.text = tool_state;
			
			windowRectSetting = GUI.Window(0, windowRectSetting, WindowEditHome, content);
		}
		else if(_windowMode == EWindowMode.eMake1)
		{
			GUIContent content = new GUIContent();
			content.text = tool_state;
			
			windowRectMake = GUI.Window(0, windowRectMake, WindowMake1, content);
		}
		else if(_windowMode == EWindowMode.eMake2)
		{
			GUIContent content = new GUIContent();
			content.text = tool_state;
			
			windowRectMake = GUI.Window(0, windowRectMake, WindowMake2, content);
		}
		else if(_windowMode == EWindowMode.eMake3)
		{
			GUIContent content = new GUIContent();
			content.text = tool_state;
			
			windowRectMake = GUI.Window(0, windowRectMake, WindowMake3, content);
		}
		else if(_windowMode == EWindowMode.eMake4)
		{
			GUIContent content = new GUIContent();
			content.text = tool_state;
			
			windowRectMake = GUI.Window(0, windowRectMake, WindowMake4, content);
		}
		else if(_windowMode == EWindowMode.eSetting)
		{
			GUIContent content = new GUIContent();
			content.text = tool_state;
			
			windowRectMake = GUI.Window(0, windowRectMake, WindowSetting, content);
		}
		else if(_windowMode == EWindowMode.eScore)
		{
			GUIContent content = new GUIContent();
			content.text = tool_state;
			
			windowRectMake = GUI.Window(0, windowRectMake, ScoreSetting, content);
		}
		else if(_windowMode == EWindowMode.eAttack)
		{
			GUIContent content = new GUIContent();
			content.text = tool_state;
			
			windowRectMake = GUI.Window(0, windowRectMake, Battle, content);
		}
		else if(_windowMode == EWindowMode.eAttackSetting)
		{
			GUIContent content = new GUIContent();
			content.text = tool_state;
			
			windowRectMake = GUI.Window(0, windowRectMake, BattleSetting, content);
		}
		else if(_windowMode == EWindowMode.eTreasureSet)
		{
			GUIContent content = new GUIContent();
			content.text = tool_state;
			
			windowRectMake = GUI.Window(0, windowRectMake, TreasureSetting, content);
		}
		else if(null != WindowPause.instance || ManagerGame.instanse.isStageClear || Door._doorOpen)
		{
			if(GUI.Button(new Rect(10, 40, 80, 30), "Tool"))
			{
				ManagerBattle.instance.ResetUnit();
				if(null != WindowPause.instance)
				{
					ManagerMenu.instance.DestroyWindow(WindowPause.instance,false,null);
				}
				
				Global._crackIndex = 0;
				
				foreach(GameObject gui in _listGuide)
				{
					gui.SetActiveRecursively(true);	
				}
				
				ManagerGame.instanse.EditToolStart();
				
				ManagerGame.State = GameState.eEdit;
				
				ManagerBlock.instanse._anchorBlock.transform.localPosition = Vector3.down * 78.0f;
				
				ManagerBlock.instanse.Reflesh();
				
				_windowMode = EWindowMode.eEditHome;
				
				ManagerGameUI.instanse.AllRemove();
				
				if(_lavaLimitCount != 0)
				{
					Lava._incIndex = 1;
					
					ManagerBlock.instanse.Reflesh();
				}
				
				if(null != Loading.instance)
				{
					Destroy(Loading.instance.gameObject);
				}
				
				ManagerGame.instanse.StopAudio();
			}
			
			if(GUI.Button(new Rect(190, 40, 80, 30), "R"))
			{	
				Application.LoadLevel("GameTool");
			}
		}
	}
}
