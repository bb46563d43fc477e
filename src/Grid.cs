/*
 * Builds a fixed table of unit statistics as seventeen EntityInfo objects in an ArrayList. Each
 * entry's id equals its index in the list, so entities[id] returns that unit. The Grid constructor
 * fills the table, and the static init does nothing. EntityInfo is a plain holder whose
 * constructor copies each argument into the field of the same name.
 */
using UnityEngine;
using System.Collections;

public class Grid {

    public ArrayList entities = new ArrayList();

	public Grid() {

        //   name id  cost pop earn hp ArmorTypeID ArmorValue Movement A Value B Value range AttackSpeed spriteID ProjectileName

        entities.Add(new EntityInfo("Newbie", 0, 20, 1, 4, 45,  0, 0, 2.25f, 5, 5, 1f, 0.83f, 6, null));
        // Arguments are positional, in the order of the constructor in EntityInfo below; for
        // Veteran that means cost 30, population 1, income 5 and hp 65.
        entities.Add(new EntityInfo("Veteran", 1, 30, 1, 5, 65, 0, 0, 2.25f, 6, 10, 1f, 0.86f, 16, null));
        entities.Add(new EntityInfo("Zombie", 2, 35, 1, 6, 125, 1, 1, 2.25f, 16, 16, 1f, 2f, 7, null));
        entities.Add(new EntityInfo("Samurai", 3, 30, 1, 6, 96, 1, 1, 2.25f, 17, 5, 1f, 1.2f, 13, null));
        entities.Add(new EntityInfo("SwordMan", 4, 40, 1, 7, 100, 1, 1, 2.25f, 10, 20, 1f, 1.3f, 1, null));
        entities.Add(new EntityInfo("Ninja", 5, 45, 1, 8, 100, 0, 0, 3.2f, 22, 10, 1.5f, 1.3f, 12, null));
        // Only Novice, Vampire, Mage and Boss pass a string as the last argument; every other
        // entry passes null.
        entities.Add(new EntityInfo("Novice", 6, 45, 1, 8, 75, 0, 0, 2.25f, 11, 12, 5.5f, 2.4f, 8, "thunderball"));
        entities.Add(new EntityInfo("HeavySword", 7, 45, 1, 8, 160, 1, 1, 2.5f, 12, 15, 1f, 1.44f, 2, null));
        entities.Add(new EntityInfo("Monk", 8, 100, 2, 15, 225, 0, 1, 2.69f, 18, 38, 1f, 1.5f, 15, null));
        entities.Add(new EntityInfo("Vampire", 9, 125, 2, 19, 140, 1, 1, 2.25f, 11, 42, 5f, 2.4f, 11, "storm"));
        entities.Add(new EntityInfo("Cavalry", 10, 150, 2, 21, 240, 1, 1, 4f, 30, 30, 1f, 1f, 9, null));
        entities.Add(new EntityInfo("Immortal", 11, 180, 2, 27, 350, 1, 1, 2.25f, 20, 50, 1f, 1.45f, 10, null));
        entities.Add(new EntityInfo("Mage", 12, 220, 2, 33, 210, 1, 0, 2.25f, 50, 25, 5f, 2.4f, 5, "fireball"));
        entities.Add(new EntityInfo("IronKnight", 13, 295, 2, 41, 450, 1, 3, 2.95f, 15, 36, 1f, 1.08f, 4, null));
        // Population steps through 1, 2, 4 and 8 across the unit tiers.
        entities.Add(new EntityInfo("DreadLord", 14, 800, 4, 100, 800, 1, 2, 2.25f, 80, 80, 1.4f, 1.18f, 14, null));
        entities.Add(new EntityInfo("HighLord", 15, 1500, 8, 160, 1200, 1, 4, 2.81f, 155, 155, 1.5f, 1.59f, 3, null));
        // Boss has zero cost, population, income and move speed, unlike every other entry.
        entities.Add(new EntityInfo("Boss", 16, 0, 0, 0, 3500, 1, 1, 0f, 100, 100, 5.5f, 1.5f, 17, "thunderball"));
	}

    public static void init() {
    }
}

/// <summary>
/// Holds one unit's statistics as public fields; it has no behaviour beyond its constructor.
/// </summary>
public class EntityInfo {

    public string name;
    public int id;

    public int cost;
    public int population;
    public int income;

    public int hp;
    public int armorTypeID;
    public int armor;

    public float moveSpeed;

    public int damage1;
    public int damage2;
    public float range;
    public float weaponSpeed;

    public int ss;

    public string wss;

    /// <summary>
    /// Most parameters are ints in adjacent positions, so swapping two of them in a Grid call still
    /// compiles and silently assigns the wrong field.
    /// </summary>
    public EntityInfo (string name, int id, int cost, int population, int income, int hp, int armorTypeID, int armor, float moveSpeed, int damage1, int damage2, float range, float weaponSpeed, int ss, string wss) {
        this.name = name;

        this.id = id;
        this.cost = cost;
        this.population = population;
        this.income = income;

        this.hp = hp;
        this.armorTypeID = armorTypeID;
        this.armor = armor;

        this.moveSpeed = moveSpeed;

        this.damage1 = damage1;
        this.damage2 = damage2;
        this.range = range;
        this.weaponSpeed = weaponSpeed;

        this.ss = ss;

        this.wss = wss;
    }
}
