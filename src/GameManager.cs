using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MasterChief;

[SingletonAttribute("GameManager", true)]
public class GameManager:Singleton<GameManager>
{
    public Dictionary<int, WaitForSeconds> dictTimeWait;
    public IapConfig iapConfig;
    public GameConfig gameConfig;
    public EnemyDataCollection enemyData;
    public TextCollection textTutorial;
    public LevelSetting[] levelInfoList;
	public LevelSetting LevelInfo;
    public SpriteColectiion SpriteCollection;
    public int numberPlay { get; set; }
    public Dictionary<byte, int> boosterQuantities;
    public int currentPlayLevel;
    public int timeLoad;
    public bool IsShowPreStartBooster;
	private bool isPreEndPanelShowed;
    public Sprite[] tippingSprites;
    public bool isAnimationMoveTarget;
    public Stack<GameObject> backStack = new Stack<GameObject>();
    public int currentScene = 3; // 3 -> game_map, 4 -> game_play
    private float timeDrop = 0.212132f;

    public override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);

		SetupApplication();

        boosterQuantities = new Dictionary<byte, int>(6);
        var arrBoosters = Enum.GetValues(typeof(BoosterType)) as BoosterType[];
        for(int i = 0; i < arrBoosters.Length; i++)
        {
            int quantity = PlayerDataManager.Instance.getBooster(i);
            boosterQuantities.Add((byte)arrBoosters[i], quantity);
        }

		Instance.Init();

        SetTimeCheckSale();
    }

    /// <summary>
    /// Exp 3 day for booster
    /// </summary>
    void SetTimeCheckSale()
    {
        var timeSave = PlayerDataManager.Instance.GetCheckThreeDay();
        if (timeSave.Equals(string.Empty))
        {
            PlayerDataManager.Instance.SaveTimeToSale(DateTime.Now.ToString());
        }
    }

    public void SetSaleBooster()
    {
        bool isSale = Helper.CheckDistanceTime(DateTime.Now.ToString(), PlayerDataManager.Instance.GetCheckThreeDay(), 3 * 24);
        int minLoseCount = 10;
        int lose = PlayerDataManager.Instance.GetNumberLose();
        if (isSale && lose >= minLoseCount && PlayerDataManager.Instance.GetSpendGold() == false)
        {
            PlayerDataManager.Instance.SaveSale(true);
        }
    }

    void Start()
    {
        CheckGenuine();
        LoadMapSetting();
        InitTimeWaitDropItem();
        SetSaleBooster();
    }

    void CheckGenuine()
    {
        if (Application.genuineCheckAvailable)
        {
        }
    }
    void OnEnable()
    {
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnAndroidBackPressed();
        }
    }

    void LoadMapSetting()
    {
        levelInfoList = Resources.LoadAll<LevelSetting>("Map");
    }

    public void SetLevelInfoList(LevelSetting[] levelList)
    {
		isPreEndPanelShowed = false;

		levelInfoList = levelList;
        currentPlayLevel = 0;
        LevelInfo = levelInfoList[currentPlayLevel];
    }

    public void NextLevel(int nextLevelIndex = -1)
    {
		isPreEndPanelShowed = false;

        if(nextLevelIndex == -1)
        {
            currentPlayLevel ++;    
        }
        else
        {
            currentPlayLevel= nextLevelIndex;
        }
        if(levelInfoList != null && levelInfoList.Length > 0)
        {
            currentPlayLevel = currentPlayLevel % levelInfoList.Length;
        	LevelInfo = levelInfoList[currentPlayLevel];
        }
    }

    void SetupApplication()
    {
        if(Screen.width > Screen.height)
        {
            if (Screen.width / 3 == Screen.height / 2)
            {
                Screen.SetResolution(960, 640, true);
            }
            else if (Screen.width / 4 == Screen.height / 3)
            {
                Screen.SetResolution(1280, 960, true);
            }
            else if (Screen.width / 5 == Screen.height / 3)
            {
                Screen.SetResolution(1280, 768, true);
            }
            else
            {
                Screen.SetResolution(1280, 720, true);
            }
        }
        else
        {
            if (Screen.height / 3 == Screen.width / 2)
            {
                Screen.SetResolution(640, 960, true);
            }
            else if (Screen.height / 4 == Screen.width / 3)
            {
                Screen.SetResolution(960, 1280, true);
            }
            else if (Screen.height / 5 == Screen.width / 3)
            {
                Screen.SetResolution(768, 1280, true);
            }
            else
            {
                Screen.SetResolution(720, 1280, true);
            }
        }
#if !UNITY_EDITOR
        Application.targetFrameRate = 60;
#endif
    }
    void InitTimeWaitDropItem()
    {
        dictTimeWait = new Dictionary<int, WaitForSeconds>(81);
        WaitForSeconds wait = null;
        for(int i = 0; i < 81; i++)
        {
            float time = i * timeDrop;
            wait = new WaitForSeconds(time);
            dictTimeWait.Add(i, wait);
        }
    }

    public void ShowPopupInfo(int type)
    {
        var popUpLoad = Resources.Load<GameObject>("PopupInfo/PopupInfo");
        var popup = GameObject.Instantiate(popUpLoad, new Vector3(0, 0, 0), Quaternion.identity);
        popup.GetComponent<PopupInfo>().Show(true);
    }

    public void ShowPopupQuit(int type)
    {
        var popUpLoad = Resources.Load<GameObject>("PopupInfo/PopupQuitGame");
        var popup = GameObject.Instantiate(popUpLoad, new Vector3(0, 0, 0), Quaternion.identity);
        popup.GetComponent<PopupQuit>().Show(true);
    }

    public void ShowPopupInfoFromFail(int type, int scene)
    {
        var popUpLoad = Resources.Load<GameObject>("PopupInfo/PopupInfo");
        var popup = GameObject.Instantiate(popUpLoad, new Vector3(0, 0, 0), Quaternion.identity).GetComponent<PopupInfo>();
        popup.Show(true);

        if (scene == (int)ScenesID.MainMenu)
        {
            popup.GetComponentsInChildren<Button>()[0].onClick.AddListener(LoginFailCallBack);
        }
    }

    private void LoginFailCallBack()
    {
        SceneManager.LoadSceneAsync((int)SceneBuilds.MAIN_MENU);
    }
    public void OnAndroidBackPressed()
    {
        AudioManager.Instance.PlayButton();
        if(backStack.Count > 0)
        {
            GameObject go = backStack.Pop();
            if(!go) return;
            UICanvas canvas = go.GetComponent<UICanvas>();
            if(canvas)
            {
                if(canvas.isLocking == true)
                {
                    backStack.Push(go);
                }
                else
                {
                    GameObject preGO = null;
                    if (backStack.Count > 0)
                    {
                        preGO = backStack.Pop();
                    }
                    canvas.Show(false);
                    if(currentScene == (int) SceneBuilds.LEVEL_PLAYING)
                    {
                        if(preGO)
                        {
                            backStack.Push(preGO);
                        }
                        else
                        {
                            if(!GameController.Instance) return;
                            if(GameController.Instance.IsCanTakeInput == true)
                            {
                                if(GameController.Instance.Moves == LevelInfo.limitMoves)
                                {
                                    backStack.Clear();
                                    LoadingManager.Instance.LoadLevelAsync((int) SceneBuilds.LEVEL_PLAYING);
                                }
                                else if(GameController.Instance.IsFinishAllTargets == false && GameController.Instance.Moves <= 0)
                                {
                                    var nextPanel = FindObjectOfType<PreEndPanel>();
									if(isPreEndPanelShowed)
									{
										backStack.Clear();
										LoadingManager.Instance.LoadLevelAsync((int) SceneBuilds.LEVEL_PLAYING);
									}
									else
									{
										isPreEndPanelShowed = true;
										nextPanel.GoToGameOver();
										nextPanel.Show(false);
									}
                                }
                                else if(GameController.Instance.IsFinishAllTargets == true && GameController.Instance.Moves <= 0)
                                {
                                    backStack.Clear();
                                    LoadingManager.Instance.LoadLevelAsync((int) SceneBuilds.LEVEL_PLAYING);
                                }
                                
                            }
                        }
                    }
                    else if(preGO)
                    {
                        backStack.Push(preGO);
                    }

                }
            }
            else
            {
                go.SetActive(false);
            }
            
        }
        else if(currentScene == (int) SceneBuilds.LEVEL_PLAYING)
        {
            if(!GameController.Instance) return;
            if(GameController.Instance.IsCanTakeInput == true)
            {
                if(GameController.Instance.Moves == LevelInfo.limitMoves)
                {
                    backStack.Clear();
                    LoadingManager.Instance.LoadLevelAsync((int) SceneBuilds.LEVEL_PLAYING);
                    
                }
                else if(GameController.Instance.IsFinishAllTargets == false && GameController.Instance.Moves > 0)
                {
                    FindObjectOfType<PopupQuit>().Show(true);
                }
                else if(GameController.Instance.IsFinishAllTargets == false && GameController.Instance.Moves <= 0)
                {
                    var nextPanel = FindObjectOfType<PreEndPanel>();
					if(isPreEndPanelShowed)
					{
						backStack.Clear();
						LoadingManager.Instance.LoadLevelAsync((int) SceneBuilds.LEVEL_PLAYING);
					}
					else
					{
						isPreEndPanelShowed = true;
						nextPanel.GoToGameOver();
						nextPanel.Show(false);
					}
                }
                else if(GameController.Instance.IsFinishAllTargets == true && GameController.Instance.Moves <= 0)
                {
                    backStack.Clear();
                    LoadingManager.Instance.LoadLevelAsync((int) SceneBuilds.LEVEL_PLAYING);
                }
            }
        }
        else if(currentScene == (int) SceneBuilds.LEVEL_SELECTION)
        {
            backStack.Clear();
            LoadingManager.Instance.LoadLevelAsync((int) SceneBuilds.MAIN_MENU);
        }
        else if(currentScene == (int) SceneBuilds.PIG_FARM)
        {
            ShowPopupQuit(0);
        }
    }

}
