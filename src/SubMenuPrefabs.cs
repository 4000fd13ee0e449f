using UnityEngine;

// The field sub menus: for each, the UI root it is created under and its prefab path.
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

	void OnDestroy()
	{
		if (Instance == this) {
			Instance = null;
		}
	}
}
