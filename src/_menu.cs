/*
 * Runs the main menu, shop and loading screen as a small state machine on isWindow: 0 shows the
 * main buttons, 1 the shop, 2 the loading screen, and Update calls the matching method each frame.
 * Coins, owned items, equipped choices, the next level and the tutorial flag live in PlayerPrefs;
 * Start copies them into fields, and shop actions write back to both. Button presses arrive as
 * _Button.IsActive flags that each handler clears after acting.
 */
using UnityEngine;

public class _menu : MonoBehaviour {
	
	public GameObject Buttons;
	public GameObject Character;
	public GameObject ButtonPlaye;
	public GameObject ButtonExit;
	public GameObject ButtonShop;
	public GameObject ButtonBack;
	public GameObject ButtonTakeWeapon;
	public GameObject ButtonTakeSkin;
	public GameObject ButtonBuyWeapon;
	public GameObject ButtonBuySkin;
	public GameObject ButtonRightSkin;
	public GameObject ButtonLeftSkin;
	public GameObject ButtonRightWeapon;
	public GameObject ButtonLeftWeapon;
	public GameObject TextPriceWeapon;
	public GameObject TextPriceSkin;
	public GameObject MenuButtond;
	public GameObject ShopButtons;
	public GameObject[] ShpWeapons;
	public GameObject[] ShpChars;
	public GameObject[] SkinShop;
	public GameObject[] WeaponShop;
	public GameObject[] MyGames;
	public GameObject True;
	public GameObject False;
	public GameObject TextCoints;
	public GameObject LoadingIcon;
	public GameObject LoadingText;
	public GameObject SkinPower;
	public GameObject WeaponPower;
	public GameObject IsCompleteGameObj;

	public bool isTrue;

	public int[] ChSkinStatus;
	public int[] WStatus;
	public int[] WPrices;
	public int[] ChPrices;
	public int[] Spower;
	public int[] Wpower;

	public int NextLevelSaved;
	public int TakedWeaponSaved;
	public int TakedSkinSaved;
	public int CointsPref;
	public int NamOfActiveSkinMenu;
	public int NamOfActiveWeaponMenu;
	public int IsShowSkin;
	public int IsShowWeapon;

	public int isWindow;

	/// <summary>
	/// Seconds left before ButtonWindow2 loads a scene; Play sets it to 1.
	/// </summary>
	public float TimeLoading;

	/// <summary>
	/// Seconds the True or False feedback stays visible after a take or buy; isTrue picks which
	/// one.
	/// </summary>
	public float TimeDebug;

	public int isLoadingScene;

	public int IsCompleteGame;

	public int LessonScene;

	public int IsNeedLesson;

	// Use this for initialization
	void Start () {

		// Time.timeScale carries across scene loads, so it is restored here; at 0 the deltaTime
		// countdowns in Update would never run out.
		Time.timeScale = 1f;

		IsNeedLesson = PlayerPrefs.GetInt ("Lesson");

		TakedWeaponSaved = PlayerPrefs.GetInt("WTake");
		TakedSkinSaved = PlayerPrefs.GetInt("ChTake");
		CointsPref = PlayerPrefs.GetInt ("Coints");
		NextLevelSaved = PlayerPrefs.GetInt ("Scene");
		IsCompleteGame = PlayerPrefs.GetInt ("ComleteGame");
		if (IsCompleteGame == 1){
			IsCompleteGameObj.SetActive(true);
		}

		// GetInt returns 0 for a missing key, so a first run starts at scene 1.
		if (NextLevelSaved ==0)
		{
			PlayerPrefs.SetInt("Scene", 1);
			NextLevelSaved = PlayerPrefs.GetInt ("Scene");
		}

		NamOfActiveSkinMenu = TakedSkinSaved;
		NamOfActiveWeaponMenu = TakedWeaponSaved;

		isLoadingScene = NextLevelSaved;
	
		IsShowSkin = TakedSkinSaved;
		IsShowWeapon = TakedWeaponSaved;
		
		// Item 0 of each kind is marked owned on every start; status 1 means owned, 0 not.
		PlayerPrefs.SetInt ("SkinStatus0",1);
		PlayerPrefs.SetInt ("WeaponStatus0",1);

		// Array lengths decide how many status keys are read, e.g. three entries read SkinStatus0
		// to SkinStatus2.
		for (int i = 0; i < ChSkinStatus.Length; i++){
			ChSkinStatus[i] = PlayerPrefs.GetInt ("SkinStatus"+i);
		}

		for (int i = 0; i < WStatus.Length; i++){
			WStatus[i] = PlayerPrefs.GetInt ("WeaponStatus"+i);
		}

		for (int i = 0; i <ShpChars.Length; i++){
			if (i != IsShowSkin){
				ShpChars[i].SetActive(false);
			}
			if (i == IsShowSkin){
				ShpChars[i].SetActive(true);
			}
		}

		for (int i = 0; i <ShpWeapons.Length; i++){
			if (i != NamOfActiveWeaponMenu){
				ShpWeapons[i].SetActive(false);
			}
			if (i == NamOfActiveWeaponMenu){
				ShpWeapons[i].SetActive(true);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKey (KeyCode.Q)){
			// Holding Q wipes every saved key, but the fields loaded in Start keep their values
			// until the scene starts again.
			PlayerPrefs.DeleteAll();
		}

		// The coin total is redrawn every frame from the field, so a purchase shows at once.
		TextCoints.GetComponent<TextMesh>().text = ""+CointsPref;
		if (TimeDebug > 0){
			TimeDebug -= Time.deltaTime;
		}
		
		if (TimeLoading >0){
			TimeLoading -= Time.deltaTime;
		}

		if (TimeDebug <=0){
			True.SetActive(false);
			False.SetActive(false);
		}
		
		if (isWindow == 0) {
			ButtonWindow0();
		}

		if (isWindow == 1) {
			ButtonWindow1();
		}

		if (isWindow == 2) {
			ButtonWindow2();
		}
	}

	void ButtonWindow0(){
		MenuButtond.SetActive(true);
		ShopButtons.SetActive(false);
		LoadingIcon.SetActive(false);

		if (ButtonPlaye.GetComponent<_Button>().IsActive){
			// The loading screen waits one second before the scene load in ButtonWindow2.
			TimeLoading = 1;
			isWindow = 2;
			LoadingIcon.SetActive(true);
			ButtonPlaye.GetComponent<_Button>().IsActive = false;
		}
		if (ButtonShop.GetComponent<_Button>().IsActive){
			isWindow = 1;
			ButtonShop.GetComponent<_Button>().IsActive = false;
		}

		if (ButtonExit.GetComponent<_Button>().IsActive){
			Application.Quit();
			ButtonExit.GetComponent<_Button>().IsActive = false;
		}
	}

	/// <summary>
	/// The shop is rebuilt every frame: texts, visible models and button states come from the shown
	/// indices before any press is handled.
	/// </summary>
	void ButtonWindow1(){
		MenuButtond.SetActive(false);
		ShopButtons.SetActive(true);

		LoadingIcon.SetActive(false);
		
		// Price and power arrays are indexed by the shown item, so they need at least as many
		// entries as ShpChars and ShpWeapons, which bound the arrows.
		TextPriceSkin.GetComponent<TextMesh>().text = ""+ChPrices[IsShowSkin];
		TextPriceWeapon.GetComponent<TextMesh>().text = ""+WPrices[IsShowWeapon];

		SkinPower.GetComponent<TextMesh>().text = ""+Spower[IsShowSkin];
		WeaponPower.GetComponent<TextMesh>().text = ""+Wpower[IsShowWeapon];

		if (isTrue && TimeDebug >0){
			True.SetActive(true);
			False.SetActive(false);
		}

		if (!isTrue && TimeDebug >0){
			True.SetActive(false);
			False.SetActive(true);
		}

		// Only the shown item's models and shop panels stay active; the weapon model follows
		// NamOfActiveWeaponMenu, which the arrows keep equal to IsShowWeapon.
		for (int i = 0; i <ShpChars.Length; i++){
			if (i != IsShowSkin){
				ShpChars[i].SetActive(false);
			}
			if (i == IsShowSkin){
				ShpChars[i].SetActive(true);
			}
		}
		
		for (int i = 0; i <ShpWeapons.Length; i++){
			if (i != NamOfActiveWeaponMenu){
				ShpWeapons[i].SetActive(false);
			}
			if (i == NamOfActiveWeaponMenu){
				ShpWeapons[i].SetActive(true);
			}
		}

		for (int i = 0; i <SkinShop.Length; i++){
			if (i != IsShowSkin){
				SkinShop[i].SetActive(false);
			}
			if (i == IsShowSkin){
				SkinShop[i].SetActive(true);
			}
		}

		for (int i = 0; i <WeaponShop.Length; i++){
			if (i != IsShowWeapon){
				WeaponShop[i].SetActive(false);
			}
			if (i == IsShowWeapon){
				WeaponShop[i].SetActive(true);
			}
		}

		// Unowned items show their price and Buy button; owned ones show Take unless already
		// equipped.
		if(ChSkinStatus[IsShowSkin] == 0){
			TextPriceSkin.SetActive(true);
			ButtonBuySkin.SetActive(true);
			ButtonTakeSkin.SetActive(false);
		}

		if(ChSkinStatus[IsShowSkin] == 1){
			TextPriceSkin.SetActive(false);
			ButtonBuySkin.SetActive(false);
			if (TakedSkinSaved != IsShowSkin){
				ButtonTakeSkin.SetActive(true);
			}
			if (TakedSkinSaved == IsShowSkin){
				ButtonTakeSkin.SetActive(false);
			}

		}
		
		if(WStatus[IsShowWeapon] == 0){
			TextPriceWeapon.SetActive(true);
			ButtonBuyWeapon.SetActive(true);
			ButtonTakeWeapon.SetActive(false);
		}
		
		if(WStatus[IsShowWeapon] == 1){
			TextPriceWeapon.SetActive(false);
			ButtonBuyWeapon.SetActive(false);
			if (TakedWeaponSaved != IsShowWeapon){
				ButtonTakeWeapon.SetActive(true);
			}
			if (TakedWeaponSaved == IsShowWeapon){
				ButtonTakeWeapon.SetActive(false);
			}

		}

		if (ButtonBack.GetComponent<_Button>().IsActive){
			isWindow = 0;
			ButtonBack.GetComponent<_Button>().IsActive = false;
		}


		if (ButtonTakeSkin.GetComponent<_Button>().IsActive){
			TimeDebug = 1;
			isTrue = true;
			PlayerPrefs.SetInt("ChTake", IsShowSkin);
			TakedSkinSaved = IsShowSkin;
			ButtonTakeSkin.GetComponent<_Button>().IsActive = false;
		}

		if (ButtonTakeWeapon.GetComponent<_Button>().IsActive){
			TimeDebug = 1;
			isTrue = true;
			PlayerPrefs.SetInt("WTake", IsShowWeapon);
			TakedWeaponSaved = IsShowWeapon;
			ButtonTakeWeapon.GetComponent<_Button>().IsActive = false;
		}

		if (ButtonBuyWeapon.GetComponent<_Button>().IsActive){
			TimeDebug = 1;
			// On success coins drop by the price and are saved, e.g. 500 - 300 = 200, then the
			// weapon is marked owned, equipped, and all statuses reloaded from PlayerPrefs.
			if (CointsPref >= WPrices[IsShowWeapon]){
				isTrue = true;
				CointsPref -= WPrices[IsShowWeapon];
				PlayerPrefs.SetInt("Coints", CointsPref);
				CointsPref = PlayerPrefs.GetInt("Coints");
				PlayerPrefs.SetInt("WeaponStatus"+IsShowWeapon, 1);
				PlayerPrefs.SetInt("WTake", IsShowWeapon);
				TakedWeaponSaved = PlayerPrefs.GetInt("WTake");
				for (int i = 0; i < WStatus.Length; i++){
					WStatus[i] = PlayerPrefs.GetInt ("WeaponStatus"+i);
				}
				TakedWeaponSaved = IsShowWeapon;
				ButtonBuyWeapon.GetComponent<_Button>().IsActive = false;
			}

			// After a successful buy the weapon is equipped, so this check stays false even though
			// the remaining 200 coins are below the 300 price, and the success message is kept.
			if (CointsPref < WPrices[IsShowWeapon]&& TakedWeaponSaved != IsShowWeapon){
				isTrue = false;
				ButtonBuyWeapon.GetComponent<_Button>().IsActive = false;
			}
		}

		if (ButtonBuySkin.GetComponent<_Button>().IsActive){
			TimeDebug = 1;
			if (CointsPref >= ChPrices[IsShowSkin]){
				isTrue = true;
				CointsPref -= ChPrices[IsShowSkin];
				PlayerPrefs.SetInt("Coints", CointsPref);
				CointsPref = PlayerPrefs.GetInt("Coints");
				PlayerPrefs.SetInt("SkinStatus"+IsShowSkin, 1);
				PlayerPrefs.SetInt("ChTake", IsShowSkin);
				TakedSkinSaved = PlayerPrefs.GetInt("ChTake");
				for (int i = 0; i < ChSkinStatus.Length; i++){
					ChSkinStatus[i] = PlayerPrefs.GetInt ("SkinStatus"+i);
				}
				TakedSkinSaved = IsShowSkin;
				ButtonBuySkin.GetComponent<_Button>().IsActive = false;
			}
			// Same rule as the weapon check: the equipped test keeps a just-completed purchase
			// from showing as a failure.
			if (CointsPref < ChPrices[IsShowSkin]&& TakedSkinSaved != IsShowSkin){
				isTrue = false;
				ButtonBuySkin.GetComponent<_Button>().IsActive = false;
			}
		}

		if (ButtonRightSkin.GetComponent<_Button>().IsActive){
			// Arrows stop at both ends instead of wrapping, keeping the index within 0 to Length -
			// 1.
			if (IsShowSkin < ShpChars.Length -1){
				IsShowSkin++;
			}
			NamOfActiveSkinMenu = IsShowSkin;
			ButtonRightSkin.GetComponent<_Button>().IsActive = false;
		}
		if (ButtonLeftSkin.GetComponent<_Button>().IsActive){
			if (IsShowSkin > 0){
				IsShowSkin--;
			}
			NamOfActiveSkinMenu = IsShowSkin;
			ButtonLeftSkin.GetComponent<_Button>().IsActive = false;
		}

		if (ButtonRightWeapon.GetComponent<_Button>().IsActive){
			if (IsShowWeapon < ShpWeapons.Length -1){
				IsShowWeapon++;
			}
			NamOfActiveWeaponMenu = IsShowWeapon;
			ButtonRightWeapon.GetComponent<_Button>().IsActive = false;
		}
		if (ButtonLeftWeapon.GetComponent<_Button>().IsActive){
			if (IsShowWeapon > 0){
				IsShowWeapon--;
			}
			NamOfActiveWeaponMenu = IsShowWeapon;
			ButtonLeftWeapon.GetComponent<_Button>().IsActive = false;
		}
	}

	void ButtonWindow2(){
		LoadingIcon.SetActive(true);
		Buttons.SetActive(false);
		Character.SetActive(false);

		// Once Lesson is nonzero the saved Scene number loads; with Lesson still 0 the tutorial
		// scene loads and the flag is saved as 1. Both wait for TimeLoading to reach zero.
		if (IsNeedLesson != 0){
			LoadingText.GetComponent<TextMesh>().text = "Loading Level: "+NextLevelSaved;
			if (TimeLoading <=0){
				Application.LoadLevel(isLoadingScene);
			}
		}
		if (IsNeedLesson == 0){
			LoadingText.GetComponent<TextMesh>().text = "Loading Level: lesson";
			if (TimeLoading <=0){
				PlayerPrefs.SetInt("Lesson", 1);
				Application.LoadLevel(LessonScene);
			}
		}
	}
}
