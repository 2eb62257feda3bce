using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Xml;
using System.IO;
using DG.Tweening;
using InterfaceClass;

public class MainManager : MonoBehaviour {
	public static string nodeID = string.Empty;
	public static MainManager mainManager;
	public string storeName;
	public Sprite itemAImage;
	public Sprite itemBImage;
	private Transform itemParent;
	private Transform resultItemsTitle;
	private Text logoLb;
	private Button returnBtn;
	private Button searchBtn;
	private Button moreBtn;
	private Button openBtn;
	private GameObject searchInputItem;
	private GameObject cover;
	private GameObject settingsContainer;
	private GameObject helpInstructionsContainer;
	private GameObject productsContainer;
	private GameObject moreAppsContainer;
	private MainSceneItem[] items;
	private PopContainerItem[] popItems;
	private AlertWindow m_lastWindow;
	private AlertWindow lastWindow 
	{
		set 
		{
			if (m_lastWindow != null)
				m_lastWindow.destroy2 ();
			m_lastWindow = value;
		}

		get { return m_lastWindow; }

	}

	private XmlNode mainItemsNode;
	private XmlNode currentNode;
	private bool isListMode;
	private SearchedItemsList searchedItemsList;
	private SearchedItemsList searchedItemsList2;

	void Awake()
	{
		mainManager = this;
		isListMode = false;
		itemAImage = StaticFunctions.getSpriteInResources ("Pics/UIPics/MainSceneItemAImage");
		itemBImage = StaticFunctions.getSpriteInResources ("Pics/UIPics/MainSceneItemBImage");
		SettingParas.loadPlayPrefs ();
		searchedItemsList = new SearchedItemsList ();
		searchedItemsList2 = new SearchedItemsList ();
	}

	void Start()
	{
		#if UNITY_ANDROID
		Umeng.Analytics.Event("MainScene");
		Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY",storeName);
		AndroidStatusBar.statusBarState = AndroidStatusBar.States.TranslucentOverContent;
		AndroidStatusBar.dimmed = true;
		#endif
		Transform canvasTF = GameObject.Find ("Canvas").transform;
		cover = canvasTF.Find ("Cover").gameObject;

		itemParent = canvasTF.Find ("ItemParent/ScrollRect/Content");

		resultItemsTitle = canvasTF.Find ("ItemParent/ScrollRect/ResultItemsTitle");

		logoLb = canvasTF.Find ("LogoContainer/Label").GetComponent<Text> ();
		returnBtn =  canvasTF.Find ("LogoContainer/ReturnBtn").GetComponent<Button> ();
		searchBtn =  canvasTF.Find ("LogoContainer/SearchBtn").GetComponent<Button> ();
		openBtn =   canvasTF.Find ("LogoContainer/OpenBtn").GetComponent<Button> ();
		moreBtn =   canvasTF.Find ("LogoContainer/MoreBtn").GetComponent<Button> ();
		moreAppsContainer = canvasTF.Find ("MoreAppsContainer").gameObject;
		settingsContainer = canvasTF.Find ("SettingsContainer").gameObject;
		productsContainer = canvasTF.Find ("ProductsContainer").gameObject;
		helpInstructionsContainer = canvasTF.Find ("HelpInstructionsContainer").gameObject;

		moreAppsContainer.transform.Find ("Btn").GetComponent<Button> ().onClick.AddListener (moreAppsBtnClicked);

		productsContainer.transform.Find ("Btn").GetComponent<Button> ().onClick.AddListener (delegate() {
			productsContainer.SetActive(false);
			cover.SetActive(false);
		});
		helpInstructionsContainer.transform.Find ("Btn").GetComponent<Button> ().onClick.AddListener (delegate() {
			helpInstructionsContainer.SetActive(false);
			cover.SetActive(false);
		});

		createMainSceneItems ();

		popItems = PopContainerFactory.createPopItems ("Xmls/MainSceneConfig");
		popItems [0].addListiner (popItems1Clicked);
		popItems [1].addListiner (popItems2Clicked);
		popItems [2].addListiner (popItems3Clicked);
		popItems [3].addListiner (popItems5Clicked);

		createMoreAppsContainer ();


		returnBtn.onClick.AddListener (returnBtnClicked);
		searchBtn.onClick.AddListener (searchBtnClicked);
		moreBtn.onClick.AddListener(moreBtnClicked);
		openBtn.onClick.AddListener (openBtnClicked);

		if (nodeID != string.Empty) {
			loadNode (nodeID);
			nodeID = string.Empty;
		}

	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(currentNode.Name == "MainItems" && !isListMode)
				addQuitWindow ();
			else
				returnBtnClicked ();
		}
	}

	public void returnBtnClicked()
	{
		if (searchInputItem != null) {
			cancelBtnClicked ();
			return;
		}

		if (isListMode) {
			searchBtn.gameObject.SetActive (true);
			resultItemsTitle.gameObject.SetActive (false);
			isListMode = false;
			setCurrentNode (currentNode);
		} else
			setCurrentNode (currentNode.ParentNode);

		if (currentNode.Name == "MainItems")
			logoLbText = currentNode.Attributes [0].Value;
		else
			logoLbText = currentNode.Attributes [2].Value;
		destroyAllItems ();
		XmlNodeList nodes = currentNode.ChildNodes;
		int nodesLen = nodes.Count;
		items = new MainSceneItem[nodesLen];
		for (int i = 0; i < nodesLen; ++i) {
			XmlNode node = nodes [i];
			items [i] = createItem (node, i * SettingParas.delayInterval);
		}
		resetItemParent ();

	}

	private void resetItemParent()
	{
		if (items.Length > 10) {
			itemParent.localPosition = Vector3.zero;
		}
	}

	private void moreBtnClicked()
	{
		if(!settingsContainer.activeInHierarchy)
			settingsContainer.SetActive (true);
		
	}

	private void openBtnClicked()
	{
		#if UNITY_ANDROID
		Umeng.Analytics.Event("FileBtn");
		#endif
		if (!SettingParas.isSeniorAccount) {
			lastWindow = new AlertWindow (true);
			lastWindow.setElement ("打开保存为高级功能\n请花点小钱支持一下我们吧~\n一次购买即可永久解锁所有功能", "购买");
			lastWindow.setLabelBigSize ();
			lastWindow.addListener1 (delegate() {
				GameObject.Find("GameManager").GetComponent<PurchaseManager>().OnPurchaseClicked();
			});
		} else {
			Transform contentTF = productsContainer.transform.Find ("ScrollRect/Content");
			
			for(int i=0;i<contentTF.childCount;++i)
			{
				Destroy(contentTF.GetChild(i).gameObject);
			}
			cover.SetActive (true);
			ProductsItemFactory.createProductsItems (ProductsItemFactory.ProductsItemType.CollectionsItem);
		}
	}

	void searchBtnClicked()
	{
		#if UNITY_ANDROID
		Umeng.Analytics.Event("search");
		#endif
		if (!SettingParas.isSeniorAccount) {
			lastWindow = new AlertWindow (true);
			lastWindow.setElement ("快速搜索为高级功能\n请花点小钱支持一下我们吧~\n一次购买即可永久解锁所有功能", "购买");
			lastWindow.setLabelBigSize ();
			lastWindow.addListener1 (delegate() {
				GameObject.Find("GameManager").GetComponent<PurchaseManager>().OnPurchaseClicked();
			});
			return;
		}


		if (searchInputItem != null) {
			cancelBtnClicked ();
			return;
		}

		searchInputItem = addNewSearchInput (itemParent);
		returnBtn.gameObject.SetActive (true);
		searchInputItem.transform.SetSiblingIndex (0);

		InputField searchInput = searchInputItem.GetComponentInChildren<InputField> ();

		searchInput.onValueChanged.AddListener (searchInputChanged);
		searchInputItem.transform.Find("CancelBtn").GetComponent<Button> ().onClick.AddListener (cancelBtnClicked); 
		searchInputItem.transform.Find("ClearBtn").GetComponent<Button> ().onClick.AddListener (delegate() {
			searchInput.text = string.Empty;
		});
	}

	void cancelBtnClicked()
	{
		loadCurentNode ();
		Destroy (searchInputItem);
		searchInputItem = null;
		if (currentNode.Name == "MainItems")
			returnBtn.gameObject.SetActive (false);
	}

	void searchInputChanged(string value)
	{
		#if UNITY_ANDROID
		Umeng.Analytics.Event("searched");
		#endif
		bool isSearchList = false;
		string[] strs = StaticFunctions.separateStrsIntoCharAndNum (value);
		if (strs [0] != null) {
			if (strs [1] == null) {
				if(isListMode == false)
					searchKeywordsInMainXml (strs [0]);
			} else {
				isSearchList = true;
				searchKeywordsInMainXml (strs [0]);
				searchNumsInSearchedList (strs [1]);
			}
		} else {
			if (strs [1] == null) {
				loadCurentNode ();
				return;
			} else {
				isSearchList = true;
				createCommonSearchedList ();
				searchNumsInSearchedList (strs [1]);
			}
		}

		loadNewScenes (isSearchList);
	}
	private void searchKeywordsInMainXml(string words)
	{
		searchedItemsList.clear ();
		XmlNodeList mainItems = mainItemsNode.ChildNodes;
	
		for (int i = 0; i < mainItems.Count; ++i) {
			int degree = 0;
			XmlNode node = mainItems [i];
			string label1 =	node.Attributes ["Label1"].Value;
			for (int j = 0, len = label1.Length; j < len; ++j) {
				if (words.Contains (label1[j].ToString())) {
					degree += 3;
				}
			}
			if (node.ParentNode == currentNode)
				degree += 2;
			if (degree > 1) {
				SearchedItem searchedItem = new SearchedItem (node,degree);
				searchedItemsList.addSearchedNode (searchedItem);
			}
		}

		for (int i = 0; i < mainItems.Count; ++i) {
			for (int j = 0; j < mainItems[i].ChildNodes.Count; ++j) {
				XmlNode node = mainItems[i].ChildNodes [j];
	
				int degree = 0;
				string label1 =	node.Attributes ["Label1"].Value;
				for (int k = 0, len = label1.Length; k < len; ++k) {
					if (words.Contains (label1[k].ToString())) {
						degree += 3;
					}
				}
				if (node.ParentNode == currentNode)
					degree += 2;
	
				if (node.Attributes ["Keywords"] != null) {
					string[] strs = (node.Attributes ["Keywords"].Value).Split ('|');
					for (int k = 0; k < strs.Length; ++k) {
						if (words == strs [k]) {
							degree += 5;
							break;
						}
							
						for (int h = 0, len = strs [k].Length; h < len; ++h) {
							if (words.Contains (strs [k] [h].ToString ())) {
								degree += 3;
							}
						}
					}
				}

				if (degree > 1) {
					SearchedItem searchedItem = new SearchedItem (node,degree);
					searchedItemsList.addSearchedNode (searchedItem);
				}
			}
		}
	}
	private void searchNumsInSearchedList(string nums)	
	{
		searchedItemsList2.clear ();
		int count = searchedItemsList.count;
		for (int i = 0; i < count; ++i) {
			XmlNode node = searchedItemsList.searchedItems [i].node;
			if (node.Attributes["Xml"] == null)
				continue;
			TextAsset txtAsset = (TextAsset)Resources.Load ("Xmls/Data/" + node.Attributes ["Xml"].Value, typeof(TextAsset));
			XmlDocument xml = new XmlDocument();
			xml.Load (new StringReader (txtAsset.text));
			XmlNodeList contentChildNodes = xml.SelectSingleNode ("Contents").ChildNodes;
			for (int j = 0; j < contentChildNodes.Count; ++j) {
				int degree = 0;
				if (contentChildNodes [j].Attributes [0].Value.Contains (nums)) {
					if (contentChildNodes [j].Attributes [0].Value == nums)
						degree += 5;
					else
						degree += 1;
					SearchedItem searchedItem = new SearchedItem (contentChildNodes [j], searchedItemsList.searchedItems [i].degree + degree);
					searchedItemsList2.addSearchedNode2 (searchedItem);
				}
			}
		}
	}

	private void createCommonSearchedList()
	{
		searchedItemsList.clear ();
		XmlNodeList mainItems = mainItemsNode.ChildNodes;
		for (int i = 0; i < 4; ++i) {
			for (int j = 0; j < mainItems[i].ChildNodes.Count; ++j) {
				XmlNode node = mainItems[i].ChildNodes [j];
				SearchedItem searchedItem = new SearchedItem (node,1);
				searchedItemsList.add (searchedItem);
			}
		}
	}

	private void loadNewScenes(bool isSearchList)
	{
		destroyAllItems2 ();
		if (isSearchList) {
			
			addSearchItemsTitle (itemParent);
			for (int i = 0; i < searchedItemsList2.count; ++i) {
				GameObject searchItem = addNewSearchItem (itemParent);
				new SearchedResultItem (searchItem,searchedItemsList2.searchedItems[i].node);
			}
			
		} else {
			items = new MainSceneItem[searchedItemsList.count];
			for (int i = 0; i < searchedItemsList.count; ++i) {
				items [i] = createItem (searchedItemsList.searchedItems[i].node, 0);
			}
			resetItemParent ();
		}
	}

	void addQuitWindow()
	{
		settingsContainer.SetActive (false);
		moreAppsContainer.SetActive (false);
		productsContainer.SetActive (false);
		cover.SetActive (false);
		lastWindow = new AlertWindow (true);
		lastWindow.setElement ("确定退出本软件吗？");
		lastWindow.setLabelBigSize ();
		lastWindow.addListener2 (quitBtnClicked);
	}

	void quitBtnClicked()
	{
		Application.Quit ();
	}
		

	private void createMainSceneItems()
	{
		SettingParas.duration = 0f;
		TextAsset txtAsset = (TextAsset)Resources.Load ("Xmls/MainSceneConfig", typeof(TextAsset));
		XmlDocument xml = new XmlDocument();
		xml.Load (new StringReader (txtAsset.text));
		currentNode = xml.SelectSingleNode ("GameScene/MainItems");
		mainItemsNode = currentNode;
		logoLbText = currentNode.Attributes ["Label"].Value;

		XmlNodeList nodes = currentNode.ChildNodes;
		int nodesLen = nodes.Count;
		items = new MainSceneItem[nodesLen];
		for (int i = 0; i < nodesLen; ++i) {
			XmlNode node = nodes [i];
			items [i] = createItem (node, i * SettingParas.delayInterval);
		}
		resetItemParent ();
		SettingParas.duration = 0.5f;
	}

	void destroyAllItems()
	{
		for (int i = 0; i < itemParent.childCount; ++i)
			Destroy (itemParent.GetChild (i).gameObject);
	}

	void destroyAllItems2()
	{
		for (int i = 1; i < itemParent.childCount; ++i)
			Destroy (itemParent.GetChild (i).gameObject);
	}

	public MainSceneItem createItem(XmlNode node , float delayTime)
	{
		switch(node.Attributes["Type"].Value)
		{
		case "A":
			return new MainSceneItemA(node,delayTime);
		case "B":
			return new MainSceneItemB(node,delayTime);
		case "C":
			return new MainSceneItemC(node,delayTime);
		case "SmallItemA":
			return new MainSceneSmallItemA (node, delayTime);
		case "SmallItemB":
			return new MainSceneSmallItemB (node, delayTime);
		default:
			return null;
		}
	}

	public GameObject addNewItem(string typeStr)
	{
		string s = string.Empty;
		switch (typeStr) {
		case "SmallItemA":
		case "SmallItemB":
			s = "MainSceneSmallItem";
				break;
		default:
			s = "MainSceneItem";
			break;
		}

		GameObject item = Instantiate((GameObject)Resources.Load("Prefabs/MainSceneItems/" + s));
		item.transform.SetParent (itemParent, false);
		return item;
	}

	public void loadNext(XmlNode node)
	{
		setCurrentNode (node);
		logoLbText = node.Attributes [2].Value;
		destroyAllItems ();
		XmlNodeList nodes = node.ChildNodes;
		int nodesLen = nodes.Count;

		items = new MainSceneItem[nodesLen];
		for (int i = 0; i < nodesLen; ++i) {
			XmlNode node2 = nodes [i];
			items [i] = createItem (node2, i * SettingParas.delayInterval);
		}

		resetItemParent ();

	}

	public void loadCurentNode()
	{
		if (isListMode) {
			loadSmallItemsList (currentNode.Attributes ["Xml"].Value);
		} else {
			if(currentNode.Name == "MainItems")
				logoLbText = currentNode.Attributes [0].Value;
			else
				logoLbText = currentNode.Attributes [2].Value;
			destroyAllItems2 ();
			XmlNodeList nodes = currentNode.ChildNodes;
			int nodesLen = nodes.Count;

			items = new MainSceneItem[nodesLen];
			for (int i = 0; i < nodesLen; ++i) {
				XmlNode node2 = nodes [i];
				items [i] = createItem (node2, i * SettingParas.delayInterval);
			}

			resetItemParent ();
		}
	}

	private void setCurrentNode(XmlNode node)
	{
		currentNode = node;
		if (currentNode.Name == "MainItems") {
			returnBtn.gameObject.SetActive (false);
		} else {
			returnBtn.gameObject.SetActive (true);
		}
	}

	public int itemsCount
	{
		get {return items.Length;} 
	}
	public string logoLbText
	{
		get {
		return logoLb.text;
	}


		set {
			logoLb.text = value;
			if (value.Length > 9) {
				logoLb.fontSize = 40;
				logoLb.resizeTextMaxSize = 40;
			} else {
				logoLb.fontSize = 50;
				logoLb.resizeTextMaxSize = 50;
			}
		}

	}

	private void createMoreAppsContainer()
	{
		ProductsItemFactory.createProductsItems (ProductsItemFactory.ProductsItemType.MoreAppsItem);
	}

	void moreAppsBtnClicked()
	{
		moreAppsContainer.SetActive (false);
		cover.SetActive (false);
	}

	void createHelpInstructionsContainer()
	{

		
	}

	void popItems1Clicked()
	{
		settingsContainer.SetActive (false);
		lastWindow = new AlertWindow (true);
		lastWindow.setElement ("<size=56>型钢大师 v1.5.0</size>\n新浪官方微博: 示例官方账号\n邮箱:feedback@app.example\n欢迎联系作者，提出您的意见或疑问", "前往官方微博");
		lastWindow.addListener1 (aboutWindowBtn1Clicked);

	}

	void popItems2Clicked()
	{
		settingsContainer.SetActive (false);
		cover.SetActive (true);
		moreAppsContainer.SetActive (true);
		moreAppsContainer.GetComponentInChildren<ScrollRect> ().content.localPosition = Vector3.zero;
	}

	void popItems3Clicked()
	{
		settingsContainer.SetActive (false);
		if (SettingParas.isSeniorAccount) {
			lastWindow = new AlertWindow (true);
			lastWindow.setElement ("<size=56>谢谢您的支持</size>\n我们将继续以专业和诚意为您服务！\n也可以再次打赏，请我喝一杯12元的咖啡哦~", "再次打赏");
			lastWindow.addListener1 (delegate() {
				GameObject.Find("GameManager").GetComponent<PurchaseManager>().OnRewardBtnClicked();
			});
		} else {
			GameObject.Find("GameManager").GetComponent<PurchaseManager>().OnPurchaseClicked();
		}

	}

	void popItems4Clicked()
	{
		settingsContainer.SetActive (false);
		if (SettingParas.isSeniorAccount) {
			lastWindow = new AlertWindow (true);
			lastWindow.setElement ("<size=56>您已恢复购买了</size>\n我们将继续以专业和诚意为您服务！\n也可以再次打赏，请我喝一杯12元的咖啡哦~", "再次打赏");
			lastWindow.addListener1 (delegate() {
				GameObject.Find("GameManager").GetComponent<PurchaseManager>().OnRewardBtnClicked();
			});
		} else {
			lastWindow = new AlertWindow (true);
			lastWindow.setElement ("请再次确认该账号是否曾经购买过高级功能\n" + 
				"点击“确定”后将向Google Play发起恢复购买请求");
			lastWindow.setLabelBigSize ();
			lastWindow.addListener2 (delegate() {
				GameObject.Find("GameManager").GetComponent<PurchaseManager>().OnRestoreClicked();
			});
		}
	}

	void popItems5Clicked()
	{
		settingsContainer.SetActive (false);
		Transform contentTF = helpInstructionsContainer.transform.Find ("ScrollRect/Content");

		for(int i=0;i<contentTF.childCount;++i)
		{
			Destroy(contentTF.GetChild(i).gameObject);
		}
		cover.SetActive (true);
		ProductsItemFactory.createProductsItems (ProductsItemFactory.ProductsItemType.HelpInstructionsItem);
	}

	void aboutWindowBtn1Clicked()
	{
		#if UNITY_ANDROID
		Umeng.Analytics.Event("Weibo");
		#endif
		Application.OpenURL (SettingParas.officialUrl);
	}

	public void loadSmallItemsList(string xmlName)
	{
		isListMode = true;
		searchBtn.gameObject.SetActive (false);
		destroyAllItems ();
		TextAsset txtAsset = (TextAsset)Resources.Load ("Xmls/Data/" + xmlName, typeof(TextAsset));
		XmlDocument xml = new XmlDocument();
		xml.Load (new StringReader (txtAsset.text));
		XmlNode contentsNode = xml.SelectSingleNode ("Contents");
		logoLbText = contentsNode.Attributes ["Label"].Value;
		string[] ids = contentsNode.Attributes ["ContentsID"].Value.Split ('|');
		string[] strs = contentsNode.Attributes ["Contents"].Value.Split ('|');
		string[] units = contentsNode.Attributes ["Units"].Value.Split ('|');
		addNewEmptyResultItemsTitle (itemParent);
		addNewResultItemsTitle (strs , units);

		XmlNodeList nodes = contentsNode.ChildNodes;
	
		for (int i = 0,len = nodes.Count;i < len;++i) {
			GameObject newResultItem = addNewResultItem (itemParent);
			new	ResultItem (newResultItem, nodes [i],i,ids);
		}

	}

	public void loadNode(string ID)
	{
		setCurrentNode (getCurrentNode(ID));
		switch (currentNode.Attributes ["Type"].Value) 
		{
		case "SmallItemA":
			loadSmallItemsList (ID);
			setCurrentNode (currentNode.ParentNode);
			break;
		case "SmallItemB":
		case "B":
		case "C":
			setCurrentNode (currentNode.ParentNode);
			loadNext (currentNode);
			break;
		}
	}
	private XmlNode getCurrentNode(string ID)
	{
		TextAsset txtAsset = (TextAsset)Resources.Load ("Xmls/MainSceneConfig", typeof(TextAsset));
		XmlDocument xml = new XmlDocument();
		xml.Load (new StringReader (txtAsset.text));
		XmlNode mainItemsNode = xml.SelectSingleNode ("GameScene/MainItems");
		XmlNodeList mainItems = mainItemsNode.ChildNodes;
		for (int i = 0; i < mainItems.Count; ++i) {
			if (mainItems [i].Attributes ["ID"].Value == ID)
				return mainItems [i];
			else {
				XmlNodeList items = mainItems [i].ChildNodes;
				for (int j = 0; j < items.Count; ++j) {
					if (items [j].Attributes ["ID"].Value == ID)
						return items [j];
				}
			}
		}
		return null;
	}

	private static GameObject addNewEmptyResultItemsTitle(Transform parent)
	{
		GameObject newEmptyResultItemsTitle = Instantiate((GameObject)Resources.Load("Prefabs/MainSceneItems/EmptyTitle"));
		newEmptyResultItemsTitle.transform.SetParent (parent, false);
		return newEmptyResultItemsTitle;
	}

	void addNewResultItemsTitle(string[] strs , string[] units)
	{
		resultItemsTitle.gameObject.SetActive (true);
		for (int i = 0; i < strs.Length; ++i) {
			resultItemsTitle.Find ("Label" + (i + 1)).GetComponent<Text> ().text = strs [i] + "\n" + units [i];
		}
	}

	private static GameObject addNewResultItem(Transform parent)
	{
		GameObject newResultItem = Instantiate((GameObject)Resources.Load("Prefabs/MainSceneItems/ResultItem"));
		newResultItem.transform.SetParent (parent, false);
		return newResultItem;
	}

	private static GameObject addNewSearchInput(Transform parent)
	{
		GameObject newSearchInput = Instantiate((GameObject)Resources.Load("Prefabs/MainSceneItems/SearchInput"));
		newSearchInput.transform.SetParent (parent, false);
		return newSearchInput;
	}

	private static GameObject addNewSearchItem(Transform parent)
	{
		GameObject newSearchInput = Instantiate((GameObject)Resources.Load("Prefabs/MainSceneItems/SearchItem"));
		newSearchInput.transform.SetParent (parent, false);
		return newSearchInput;
	}

	private static GameObject addSearchItemsTitle(Transform parent)
	{
		GameObject searchItemsTitle = Instantiate((GameObject)Resources.Load("Prefabs/MainSceneItems/SearchItemsTitle"));
		searchItemsTitle.transform.SetParent (parent, false);
		return searchItemsTitle;
	}
}
