using UnityEngine;

// The field sub menus: for each, the UI root it is created under and its prefab path. Their prefabs are loaded
// when the scene starts, as the morry memo's loop loads its own (MorryMemoLoop.Load), and let go with the scene.
public class SubMenuPrefabs : MonoBehaviour
{
	public static SubMenuPrefabs Instance { get; private set; }

	public GameObject	recordOfBattleRoot;
	public string		recordOfBattlePrefabPath;
	public GameObject	guiMapRoot;
	public string		guiMapPrefabPath;
	public GameObject	morryMemoRoot;
	public string		morryMemoPrefabPath;
	public GameObject	tutorialRoot;
	public string		tutorialPrefabPath;
	public GameObject	shopRoot;
	public string		shopPrefabPath;
	public GameObject	churchRoot;
	public string		churchPrefabPath;
	public GameObject	innRoot;
	public string		innPrefabPath;
	public GameObject	bankRoot;
	public string		bankPrefabPath;
	public GameObject	coinRoot;
	public string		coinPrefabPath;
	public GameObject	battleLoadNameRegiRoot;
	public string		battleLoadNameRegiPrefabPath;
	public GameObject	battleLoadReceptionRoot;
	public string		battleLoadReceptionPrefabPath;
	public GameObject	select3overRoot;
	public string		select3overPrefabPath;
	public GameObject	endingSaveRoot;
	public string		endingSavePrefabPath;
	public GameObject	staffRollRoot;
	public string		staffRollPrefabPath;
	public GameObject	alchemyPotRoot;
	public string		alchemyPotPrefabPath;

	void Awake()
	{
		Instance = this;
	}

	// every sub menu's prefab path but the morry memo's, which its loop loads and lets go itself
	private string[] PrefabPaths()
	{
		return new string[] { recordOfBattlePrefabPath, guiMapPrefabPath, tutorialPrefabPath, shopPrefabPath, churchPrefabPath, innPrefabPath,
			bankPrefabPath, coinPrefabPath, battleLoadNameRegiPrefabPath, battleLoadReceptionPrefabPath, select3overPrefabPath,
			endingSavePrefabPath, staffRollPrefabPath, alchemyPotPrefabPath };
	}

	void Start()
	{
		foreach (string path in PrefabPaths()) {
			if (!string.IsNullOrEmpty(path)) {
				NGUIResource.Instance.Load(NGUIResource.LoadType.AssetBundle, NGUIResource.ReplacePath(path));
			}
		}
	}

	void OnDestroy()
	{
		foreach (string path in PrefabPaths()) {
			if (!string.IsNullOrEmpty(path) && NGUIResource.Instance.IsExistFile(NGUIResource.ReplacePath(path))) {
				NGUIResource.Instance.Unload(NGUIResource.ReplacePath(path));
			}
		}
		if (Instance == this) {
			Instance = null;
		}
	}
}
