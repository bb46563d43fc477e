/*
 * Runs a two-team battle. Each frame it separates overlapping troops and counts down rounds; at
 * each round end the master client pays income, refills population and lets the AI pick the right
 * team's next unit. The master spawns units on a short cooldown from the selections in p1 and p2,
 * charging money and population. EntityBorn copies stats from grid into every spawned troop and
 * fills teamA/teamB. EntityDie ends the game when either boss falls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DFE : deEngine
{
	public Grid grid = new Grid();

	public static DFE instance;

	public List<Troop> teamA;

	public List<Troop> teamB;

	public int difficulty;

	public float gameTime;

	public bool gameRunning;

	public Troop bossA;

	public Troop bossB;

	public float roundTime = 5;

	public float cdTime = 0.12f;

	public bool freeVersion;
	
	public int incomeLimit = 8000;
	
	public int populationLimit = 80;

	public int leftMoney;

	public int leftIncome;

	public int leftPopulation;

	public int rightMoney;

	public int rightIncome;

    public int rightPopulation;

	/// <summary>
	/// Element 0 is the selected unit id; element 1 is 1 while spawning is on. p1 feeds the left
	/// team (flag 1), set by Control; p2 feeds the right team, set by AI.
	/// </summary>
	public int[] p1 = new int[]{ 0, 1 };

	public int[] p2 = new int[]{ 0, 1 };

	public float hpBarA = 1f;

	public float hpBarB = 1f;

	public ScaleSelf sign;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Timer, collision and bars run only while gameRunning is true.
	/// </summary>
	void Update()
	{
		if (!gameRunning)
		{
			return;
		}

		gameTime += Time.deltaTime;

		Collision();

		// A tick sounds each time roundTime crosses 4, 3, 2 or 1 in one frame. For example, 1.05
		// minus a 0.1 frame gives 0.95, which fires the tick for 1.
		if (roundTime > 0)
		{
			float rt = roundTime - Time.deltaTime;
			if (roundTime > 1 && rt < 1)
			{
				SoundManager.PlaySFX("timer");
			}
			if (roundTime > 2 && rt < 2)
			{
				SoundManager.PlaySFX("timer");
			}
			if (roundTime > 3 && rt < 3)
			{
				SoundManager.PlaySFX("timer");
			}
			if (roundTime > 4 && rt < 4)
			{
				SoundManager.PlaySFX("timer");
			}
			// Comes after the ticks, because RoundEnd resets roundTime on the master.
			if (roundTime > 0 && rt < 0)
			{
				RoundEnd();
				SoundManager.PlaySFX("cheer");
			}
			// When this goes to zero or below, the else branch sets it back to 30 on the next
			// frame, on every client.
			roundTime = rt;
		}
		else
		{
			roundTime = 30;
		}

		if (!PhotonNetwork.isMasterClient)
		{
			return;
		}

		// Every 0.10 s after the first 0.12 s, the master tries to spawn both teams' selected
		// units. CreateUnit quietly skips any team short of money or population.
		if (cdTime > 0)
		{
			cdTime -= Time.deltaTime;
		}
		else
		{
			if (p1[1] == 1)
			{
				CreateUnit(1, p1[0]);
			}

			if (p2[1] == 1)
			{
				CreateUnit(0, p2[0]);
			}

			cdTime = 0.10f;
		}

		// Boss health as a fraction, 1 at full and 0 when dead. bossA and bossB must already be
		// assigned by EntityBorn.
		hpBarA = bossA.hp / bossA.mhp;
		hpBarB = bossB.hp / bossB.mhp;
	}

	public void StartGame(int lv)
	{
		difficulty = lv;

		var tiledMaps = GameObject.Find("Ground").GetComponent<tk2dTiledSprite>();
		// Random.Range with int bounds excludes the maximum, so terrain1 to terrain4 is chosen.
		tiledMaps.spriteId = tiledMaps.GetSpriteIdByName("terrain" + Random.Range(1, 5));

		// Difficulties below 4 are played against the AI in an offline room. Difficulty 4 skips
		// the AI in RoundEnd.
		if (difficulty < 4)
		{
			PhotonNetwork.offlineMode = true;
			PhotonNetwork.LeaveRoom();
			PhotonNetwork.CreateRoom("room");
		}

		gameTime = 0;

		CreateBattleField();

		gameRunning = true;

		HUD.instance.GotoGame();
	}

	void RoundEnd()
	{
		if (!PhotonNetwork.isMasterClient)
		{
			return;
		}

		// Each team's population refills to the limit, and each team gains its income as money.
		if (difficulty != 4)
		{
			AI();
		}
		roundTime = 30;
		leftPopulation = populationLimit;
		rightPopulation = populationLimit;
		leftMoney += leftIncome;
		rightMoney += rightIncome;
	}

	public void LeaveGame()
	{
		gameRunning = false;
		PhotonNetwork.LeaveRoom();
		if (PhotonNetwork.offlineMode)
			{
			PhotonNetwork.DestroyAll();
			HUD.instance.GotoTitle();
			}
		else
		{
			HUD.instance.GotoLobby();
		}
	}

	/// <summary>
	/// flag 1 spawns a left-team "A" prefab near x -7 and any other flag spawns a right-team "B"
	/// one near x 7. Id 16 is placed exactly at ±7. For example, leftMoney 500 and a cost of 300
	/// leave 200, while a cost of 600 spawns nothing.
	/// </summary>
	void CreateUnit(int flag, int id)
	{
		if (!PhotonNetwork.isMasterClient)
		{
			return;
		}

		if (id == -1)
		{
			return;
		}

		EntityInfo e = grid.entities[id] as EntityInfo;

		Vector3 pos;
		string tag;
		if (flag == 1)
		{
			if (leftMoney - e.cost >= 0 && leftPopulation - e.population >= 0)
			{
				leftMoney -= e.cost;
				leftIncome += e.income;
				// Income keeps growing with each purchase until it stops at incomeLimit.
				if (leftIncome > incomeLimit)
				{
					leftIncome = incomeLimit;
				}
				leftPopulation -= e.population;
			}
			else
			{
				return;
			}

			pos = new Vector3(Random.Range(-6.5f, -7.5f), Random.Range(-0.5f, 0.5f), 0);
			if (id == 16)
			{
				pos = new Vector3(-7, 0, 0);
			}
			tag = "A";
		}
		else
		{
			if (rightMoney - e.cost >= 0 && rightPopulation - e.population >= 0)
			{
				rightMoney -= e.cost;
				rightIncome += e.income;
				if (rightIncome > incomeLimit)
				{
					rightIncome = incomeLimit;
				}
				rightPopulation -= e.population;
			}
			else
			{
				return;
			}

			pos = new Vector3(Random.Range(6.5f, 7.5f), Random.Range(-0.5f, 0.5f), 0);
			if (id == 16)
			{
				pos = new Vector3(7, 0, 0);
			}
			tag = "B";
		}

		// The prefab path comes from the team letter followed by the entity's ss value.
		PhotonNetwork.InstantiateSceneObject("Prefabs/" + tag + e.ss, pos, Quaternion.identity, 0, null);
	}

	public void EntityBorn(Troop troop)
	{
		EntityInfo e = grid.entities[troop.id] as EntityInfo;

		troop.game = this;

		troop.transData.x = troop.transform.position.x;
		troop.transData.y = troop.transform.position.y;

		// Grid values are scaled into game units here: speed ×0.4, weapon speed ×20, range ×0.3.
		troop.moveSpeed = e.moveSpeed * 0.4f;
		troop.weaponSpeed = e.weaponSpeed * 20;

		troop.damage1 = e.damage1;
		troop.damage2 = e.damage2;

		troop.armor = e.armor;
		troop.armorTypeID = e.armorTypeID;

		troop.hp = e.hp;
		troop.mhp = e.hp;

		troop.wss = e.wss;

		troop.fireRangeX = e.range * 0.3f;

		// The team comes from the object name's first letter. The sign is resized when the troop
		// is on the local side: A for the master, B for other clients.
		if (troop.name.StartsWith("A"))
		{
			troop.flagList = teamA;
			troop.targetList = teamB;

			if (troop.id == 16)
			{
				bossA = troop;
			}

			if (PhotonNetwork.isMasterClient)
			{
				sign.size = 68f;
			}
		}
		else
		{
			troop.flagList = teamB;
			troop.targetList = teamA;

			if (troop.id == 16)
			{
				bossB = troop;
			}

			if (!PhotonNetwork.isMasterClient)
			{
				sign.size = 68f;
			}
		}

		troop.flagList.Add(troop);
	}

	public void EntityDie(Troop troop)
	{
		// The outcome depends on which side this client watches: GameCamera.isLeft 1 means team A.
		if (troop == bossA)
		{
			if (GameCamera.instance.isLeft == 1)
			{
				Lose();
			}
			else
			{
				Win();
			}
		}

		if (troop == bossB)
		{
			if (GameCamera.instance.isLeft == 1)
			{
				Win();
			}
			else
			{
				Lose();
			}
		}
	}

	void Win()
	{
		HUD.instance.ShowGameEnd(true);
		gameRunning = false;
		if (PhotonNetwork.offlineMode)
		{
			// Offline wins report the elapsed seconds and difficulty as a score; online wins only
			// increment the win counter.
			GameCenter.ReportScore((int)gameTime, difficulty);
		}
		else
		{
			PlayerData.win++;
		}
	}

	void Lose()
	{
		HUD.instance.ShowGameEnd(false);
		gameRunning = false;
	}

	void CreateBattleField()
	{
		p1[0] = 0; p1[1] = 1;
		p2[0] = 0; p2[1] = 1;

		roundTime = 5;
		teamA = new List<Troop>();
		teamB = new List<Troop>();

		// Only the master sets up money and bosses; other clients get the troops through network
		// instantiation.
		if (!PhotonNetwork.isMasterClient)
		{
			return;
		}

		leftMoney = 0;
		leftIncome = 500;
		leftPopulation = populationLimit;

		rightMoney = 0;
		rightIncome = 500;
        rightPopulation = populationLimit;

		if (difficulty == 0)
		{
			leftIncome = 600;
		}

		CreateUnit(1, 16);
		CreateUnit(0, 16);
		// bossB must already be set by EntityBorn during CreateUnit(0, 16) for this line to work.
		if (difficulty == 3)
		{
			bossB.hp = 4500f;
			bossB.mhp = 4500f;
			rightIncome = 650;
		}
	}

	public void Control(int i)
	{
		p1[0] = i;
		p1[1] = 1;
	}

	void AI()
	{
		// v is the chance of countering the player's most common unit. At difficulty 0, v is 0 and
		// never exceeds Random.value, so that level always picks randomly.
		float v = 0f;
		switch (difficulty)
		{
			case 0: { v = 0; } break;
			case 1: { v = 0.5f; } break;
			case 2: { v = 1; } break;
			case 3: { v = 1; } break;
		}

		int cid = 0;
		int bossCount = 0;
		if (v > Random.value)
		{
			int count = teamA.Count;

			Hashtable table = new Hashtable();
			Troop unit;
			int maxKey = -1;
			int maxVal = 0;
			// The list is walked from the end, and a count must beat the best strictly to win. On
			// a tie, the id that reached the count first in that order is kept. With an empty
			// teamA, maxKey stays -1 and the income fallback decides.
			while (count-- > 0)
			{
				unit = teamA[count];

				if (!table.ContainsKey(unit.id))
				{
					table[unit.id] = 1;
				}
				else
				{
					table[unit.id] = (int)table[unit.id] + 1;
				}

				if ((int)table[unit.id] > maxVal)
				{
					maxVal = (int)table[unit.id];
					maxKey = unit.id;
				}

				if (unit.id == 14 || unit.id == 15)
				{
					bossCount++;
				}
			}

			if (maxKey == 0)
			{
				if (rightIncome < 300)
				{
					cid = 0;
				}
				else
				{
					cid = 3;
				}
			}
			else if (maxKey == 1)
			{
				int[] counters = {1, 3, 5};
				// Each counter list is indexed by scaling Random.value by its length.
				cid = counters[(int)(Random.value * counters.Length)];
			}
			else if (maxKey == 2)
			{
				int[] counters = {4, 6, 7, 8};
				cid = counters[(int)(Random.value * counters.Length)];
			}
			else if (maxKey == 3)
			{
				int[] counters = { 4, 7 };
				cid = counters[(int)(Random.value * counters.Length)];
			}
			else if (maxKey == 4)
			{
				int[] counters = { 1, 6, 8 };
				cid = counters[(int)(Random.value * counters.Length)];
			}
			else if (maxKey == 5)
			{
				int[] counters = { 3, 10 };
				cid = counters[(int)(Random.value * counters.Length)];
			}
			else if (maxKey == 6)
			{
				int[] counters = { 5, 6, 12 };
				cid = counters[(int)(Random.value * counters.Length)];
			}
			else if (maxKey == 7)
			{
				int[] counters = { 4, 8, 9 };
				cid = counters[(int)(Random.value * counters.Length)];
			}
			else if (maxKey == 8)
			{
				int[] counters = { 5, 6, 12 };
				cid = counters[(int)(Random.value * counters.Length)];
			}
			else if (maxKey == 9)
			{
				int[] counters = { 6, 8, 9, 11 };
				cid = counters[(int)(Random.value * counters.Length)];
			}
			else if (maxKey == 10)
			{
				int[] counters = { 11, 13, 14 };
				cid = counters[(int)(Random.value * counters.Length)];
			}
			else if (maxKey == 11)
			{
				int[] counters = { 8, 9 };
				cid = counters[(int)(Random.value * counters.Length)];
			}
			else if (maxKey == 12)
			{
				int[] counters = { 9, 10, 12, 13 };
				cid = counters[(int)(Random.value * counters.Length)];
			}
			else if (maxKey == 13)
			{
				int[] counters = { 8, 9, 11 };
				cid = counters[(int)(Random.value * counters.Length)];
			}
			else if (maxKey == 14)
			{
				int[] counters = { 9, 10, 11 };
				cid = counters[(int)(Random.value * counters.Length)];
			}
			else if (maxKey == 15)
			{
				int[] counters = { 9, 10, 11 };
				cid = counters[(int)(Random.value * counters.Length)];
			}
			else if (rightIncome > 1000)
			{
				cid = (int)(Random.value * 16);
			}
			else
			{
				cid = 0;
			}
		}
		else
		{
			// With no counter chosen, the pool of ids is wider once income is above 450.
			if (rightIncome > 450)
			{
				cid = (int)(Random.value * 14);
			}
			else
			{
				cid = (int)(Random.value * 8);
			}
		}

		// A large money stock, or more than two of ids 14/15 on the left team, forces unit 15.
		if (rightMoney > 15030 || bossCount > 2)
		{
			cid = 15;
		}

		p2[0] = cid;
	}

	void Collision()
	{
		Troop a, b;
		float dx;
		float dy;
		float k;
		float r = 0.19f;
		float rr = r * r;
		float ck;

		// The first entry of each team list is left out. For each team, that is the boss the
		// master spawns first.
		var list = new System.Collections.ArrayList();
		if (teamA.Count > 0)
		{
			list.AddRange(teamA.GetRange(1, teamA.Count - 1));
		}
		if (teamB.Count > 0)
		{
			list.AddRange(teamB.GetRange(1, teamB.Count - 1));
		}

		int l = list.Count;
		int t = list.Count;
		// Each pair is visited twice, as (a,b) and (b,a). So troops with t 0 at distance 0.09 are
		// each pushed 0.025 twice, which ends them exactly 0.19 apart.
		while (l-- > 0)
		{
			a = list[l] as Troop;

			t = list.Count;
			while (t-- > 0)
			{
				b = list[t] as Troop;

				if (a != b)
				{
					dx = a.transData.x - b.transData.x;
					dy = a.transData.y - b.transData.y;
					k = dx * dx + dy * dy;
					if (k < rr)
					{
						k = Mathf.Sqrt(k);
						ck = (r - k) * 0.5f;
						dx = dx / k * ck;
						dy = dy / k * ck;

						// A troop with t other than 0 is never moved. Its partner with t 0 takes
						// the whole push instead of half.
						if (a.t == 0)
						{
							if (b.t == 0)
							{
								a.transData.x += dx * 0.5f;
								a.transData.y += dy * 0.5f;
							}
							else
							{
								a.transData.x += dx;
								a.transData.y += dy;
							}
						}
						if (b.t == 0)
						{
							if (a.t == 0)
							{
								b.transData.x -= dx * 0.5f;
								b.transData.y -= dy * 0.5f;
							}
							else
							{
								b.transData.x -= dx;
								b.transData.y -= dy;
							}
						}
					}
				}
			}
		}
	}
}
