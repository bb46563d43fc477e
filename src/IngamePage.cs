/*
 * In-game HUD page. Awake finds the labels, HP sprites and the sixteen slot buttons bn0 to bn15 by
 * scene name, and hooks click, drag and emoji handlers. OnEnable picks the offline or networked
 * layout, and PageEnter spawns the local networked Player and sets its side. While gm.gameRunning
 * is true, Update copies the DFE instance's money, income, population, base HP and timers into the
 * labels each frame and moves the selection marker onto the player's slot. A slot click or drag
 * uses the button's sibling index both as player.id and as the index into gm.grid.entities for the
 * tooltip.
 */
using UnityEngine;
using System.Collections.Generic;

public class IngamePage : Page {
	public UIPanel tip;

	public GameObject win;	//승리,패배 화면
	public GameObject lose;
	public GameObject howtoplay;	//게임 설명
	public GameObject quit_btn;
	public PlayerHUDInfo leftPlayerHUD;
	public PlayerHUDInfo rightPlayerHUD;
	public GameObject emojiBar;
	public GameObject[] emojis;

    private DFE gm;
	private UILabel time;	//남은 시간
	private UILabel leftMoney;	//좌측 플레이어의 돈
	private UILabel leftIncome;
	private UILabel leftPopulation;
	private UILabel rightMoney;	//우측 플레이어의 돈
	private UILabel rightIncome;
	private UILabel rightPopulation;
	private UILabel modeInfo;
	private UISprite hpBarA;	//좌측 플레이어의 본진 HP
	private UISprite hpBarB;
	private Player player;	//선택표시좌표전달
	/// <summary>
	/// Holds the slot buttons in order bn0 to bn15. Each button's position in this list must equal
	/// its sibling index, because OnClick, Update and SetTooltip use the sibling index to look up
	/// this list and gm.grid.entities.
	/// </summary>
	private List<Transform> btns = new List<Transform>();
	private Transform sign;	//선택표시
	/// <summary>
	/// Update indexes this by gm.difficulty while offline, so difficulty must be 0 to 4 there.
	/// </summary>
	private string[] modes = new string[]{"Easy Mode","Normal Mode","Hard Mode","Abyss Mode", "Multi Play"};

    private void Awake() {
		gm = DFE.instance;
		time = GameObject.Find("time").GetComponent<UILabel>();
        leftMoney = GameObject.Find("leftMoney").GetComponent<UILabel>();
		leftIncome = GameObject.Find("leftIncome").GetComponent<UILabel>();
		leftPopulation = GameObject.Find("leftPopulation").GetComponent<UILabel>();
        rightMoney = GameObject.Find("rightMoney").GetComponent<UILabel>();
		rightIncome = GameObject.Find("rightIncome").GetComponent<UILabel>();
		rightPopulation = GameObject.Find("rightPopulation").GetComponent<UILabel>();
		modeInfo = GameObject.Find("modeInfo").GetComponent<UILabel>();
        hpBarA = GameObject.Find("ahp").GetComponent<UISprite>();
        hpBarB = GameObject.Find("bhp").GetComponent<UISprite>();
        
		btns.Add(GameObject.Find("bn0").transform);
		btns.Add(GameObject.Find("bn1").transform);
		btns.Add(GameObject.Find("bn2").transform);
		btns.Add(GameObject.Find("bn3").transform);
		btns.Add(GameObject.Find("bn4").transform);
		btns.Add(GameObject.Find("bn5").transform);
		btns.Add(GameObject.Find("bn6").transform);
		btns.Add(GameObject.Find("bn7").transform);
		btns.Add(GameObject.Find("bn8").transform);
		btns.Add(GameObject.Find("bn9").transform);
		btns.Add(GameObject.Find("bn10").transform);
		btns.Add(GameObject.Find("bn11").transform);
		btns.Add(GameObject.Find("bn12").transform);
		btns.Add(GameObject.Find("bn13").transform);
		btns.Add(GameObject.Find("bn14").transform);
		btns.Add(GameObject.Find("bn15").transform);
		sign = GameObject.Find("sign").transform;
		
		foreach ( var tr in btns ) {
			UIEventListener.Get(tr.gameObject).onClick += OnClick;
			UIEventListener.Get(tr.gameObject).onDrag += onDrag;
		}

		foreach ( var emoji in emojis) {
			UIEventListener.Get(emoji).onClick += EmojiPop;
		}
	}

	private void onDrag(GameObject go,Vector2 delta) {
		// A drag shows the tooltip only when one drag step has a squared length above 8 (about 2.8
		// units) and the tip is hidden. Alpha 0 serves as the hidden flag.
		if ( delta.sqrMagnitude > 8 && tip.alpha == 0 ) {
			ShowTooltip(go);
		}
	}

	private void onTooltip(GameObject go , bool isShow) {
		if ( isShow ) {
			ShowTooltip(go);
		}else {
			HideTooltip();
		}
	}

	private void OnEnable() {
		win.SetActive(false);
		lose.SetActive(false);
		howtoplay.SetActive(false);

		// Offline play shows the difficulty label instead of the emoji bar and both player HUDs;
		// online play does the reverse.
		if ( PhotonNetwork.offlineMode) {
			emojiBar.SetActive(false);
			modeInfo.gameObject.SetActive(true);
			leftPlayerHUD.gameObject.SetActive(false);
			rightPlayerHUD.gameObject.SetActive(false);
		} else {
			emojiBar.SetActive(true);
			modeInfo.gameObject.SetActive(false);
			leftPlayerHUD.gameObject.SetActive(true);
			rightPlayerHUD.gameObject.SetActive(true);

			// The left HUD gets the master client and the right HUD the other player. This reads
			// playerList[0] and [1], so both players must already be in the list.
			PhotonPlayer masterPlayer = PhotonNetwork.playerList[0].isMasterClient ?  PhotonNetwork.playerList[0] : PhotonNetwork.playerList[1];
			leftPlayerHUD.photonPlayer = masterPlayer;

			PhotonPlayer clientPlayer = !PhotonNetwork.playerList[0].isMasterClient ?  PhotonNetwork.playerList[0] : PhotonNetwork.playerList[1];
			rightPlayerHUD.photonPlayer = clientPlayer;
		}
	}
	
	private void Update () {
		// While the game is not running, the labels keep their last values.
		if ( !gm.gameRunning )
			return;

        leftMoney.text = gm.leftMoney.ToString();
		leftIncome.text = gm.leftIncome.ToString();
		leftPopulation.text = gm.leftPopulation.ToString();

		rightMoney.text = gm.rightMoney.ToString();
		rightIncome.text = gm.rightIncome.ToString();
		rightPopulation.text = gm.rightPopulation.ToString();
        
        hpBarA.fillAmount = gm.hpBarA;
        hpBarB.fillAmount = gm.hpBarB;

        time.text = ((int)gm.roundTime).ToString();
		if ( PhotonNetwork.offlineMode ) {
			// For example, difficulty 1 and gameTime 125.7 give "Normal Mode(00:02:05)"; the int
			// cast drops the fraction before formatting.
			modeInfo.text = modes[gm.difficulty] + "(" + System.TimeSpan.FromSeconds((int)gm.gameTime) + ")";
		}

		// player stays null until PageEnter spawns it. The marker follows the slot at player.id
		// and is shown only while selected equals 1.
		if (player != null) {
			sign.position = btns[player.id].transform.position;
			if (player.selected == 1) {
				sign.gameObject.SetActive(true);
			} else {
				sign.gameObject.SetActive(false);
			}
		}

		//툴팁 숨기기
		if(UnityEngine.Input.GetMouseButtonDown(0)){
			// Any left press hides an open tooltip and resets alpha to 0, so a later drag can show
			// it again.
			HideTooltip();
		}
    }

	public override void PageEnter() {
		base.PageEnter();

		// Spawns the local player through Photon. The master client takes the left side (isLeft 1)
		// and the other client the right side (0), and the camera is given the same side.
		var go = PhotonNetwork.Instantiate("Player", Vector3.zero, Quaternion.identity, 0);
		player = go.GetComponent<Player>();
		if( PhotonNetwork.isMasterClient ) {
			player.isLeft = 1;
			GameCamera.instance.isLeft = 1;
		}
		else {
			player.isLeft = 0;
			GameCamera.instance.isLeft = 0;
		}
	}

    //슬롯 선택
    private void OnClick(GameObject go) {
		// The button's sibling index picks the slot; for example, the fifth child sets id 4.
		int id = go.transform.GetSiblingIndex();
        player.id = id;
    }

    public void Result(bool iswin) {
		if (iswin) {
			win.SetActive(true);
		}else {
			lose.SetActive(true);
		}
	}

	public void ShowTip () {
		howtoplay.SetActive(true);
	}

	public void CloseTip () {
		howtoplay.SetActive(false);
	}

	private void SetTooltip(int id) {
		// id must be a valid index into both gm.grid.entities and btns; the tooltip icon reuses
		// that button's sprite.
		EntityInfo data = gm.grid.entities[id] as EntityInfo;
		UILabel text = tip.GetComponentInChildren<UILabel>();
		string desc = "\n";
        
        desc += "               " + data.name + "\n";
        desc += "\n";

        desc += "Cost: " + data.cost + " gold " + data.population +" supply\n";
		desc += "Income: " + data.income + " gold per recruit\n";
        desc += "\n";
        
		// [FFFF00] opens NGUI colour markup that the trailing [-] closes, so every stat line from
		// HP through Weapon Speed is yellow.
		desc += "[FFFF00]HP: " + data.hp + "\n";
		desc += "Armor: " + data.armor + "\n";
        // An armorTypeID of 0 reads Light; any other value reads Armored.
        desc += "Armor Type: " + (data.armorTypeID == 0 ? "Light" : "Armored") + "\n";
		desc += "Move Speed: " + data.moveSpeed + "\n";
		desc += "\n";

		desc += "Damage vs Light: " + data.damage1 + "\n";
		desc += "Damage vs Armored: " + data.damage2 + "\n";
		desc += "Range: " + data.range + "\n";
		desc += "Weapon Speed: " + data.weaponSpeed + "[-]" ;
        text.text = desc;
        UISprite icon = GameObject.Find("tipsicon").GetComponent<UISprite>();
		icon.spriteName = btns[id].GetComponent<UISprite>().spriteName;
	}

	private void ShowTooltip(GameObject go) {
		int id = go.transform.GetSiblingIndex();
		SetTooltip(id);
		Vector3 pos = go.transform.localPosition;
		// The tip starts transparent 20 units below the slot, then tweens over 0.2 seconds up to
		// the slot's position at full alpha.
		tip.alpha = 0;
		tip.transform.localPosition = pos - new Vector3(0,20f,0);
		TweenAlpha.Begin(tip.gameObject,0.2f,1f);
		TweenPosition.Begin(tip.gameObject,0.2f,pos);
	}

	private void HideTooltip() {
		tip.alpha = 0;
		// Besides having zero alpha, the tip is parked at local (1000,1000,1000), away from the
		// slots.
		tip.transform.localPosition = Vector3.one * 1000f;
	}

	private void EmojiPop(GameObject emoji) {
		// Reads the sixth character of the emoji object's name as a one-digit index, so a '2'
		// there shows emoji 2. A shorter name or a non-digit character throws.
		int index = int.Parse(emoji.name.Substring(5, 1));
		player.ShowEmoji(index);
	}
}
