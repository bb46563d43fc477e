/*
 * Per-tick unit logic run by the update override. While alive, a unit picks the nearest troop in
 * targetList and either attacks when inside a rectangular range or moves toward it. t is a
 * cooldown that holds the unit still, deadTime drives a 20-tick death arc, and delayAttack spawns
 * the attack object partway through the swing. The troop registers with DFE on enable and reports
 * to it on death. Damage is applied only on the master client, which broadcasts each death by
 * buffered RPC.
 */
using UnityEngine;
using System.Collections.Generic;

public class Troop : deEntity {

    public float vx;
    public float vy;
    public float vz;

    public int t;

    public int id;

    public int armor;
    public int armorTypeID;

    public string wss;

    private int deadTime;

    private bool walking;

    public float moveSpeed = 0.008f;
    public float weaponSpeed = 1;
    public int damage1 = 5;
    public int damage2 = 4;

    public float hp = 20;
    public float mhp = 20;

    //偵測區域
    public List<Troop> flagList;
    /// <summary>
    /// die removes this troop from flagList; findTarget scans targetList.
    /// </summary>
    public List<Troop> targetList;

    public Troop target;

    public float fireRangeX = 1.28f;
    public float fireRangeY = 0.2f;

    private void OnEnable() {
        DFE.instance.EntityBorn (this);
    }

    public override void update() {
        if (hp > 0) {
            ai();
        }

        // While t is above zero it counts down and the unit stands. Once t reaches zero, vx and vy
        // are applied every tick and "run" plays once when walking begins.
        if (t > 0) {
            t--;
            if (walking) {
                walking = false;
            }
        } else {
            transData.x += vx;
            transData.y += vy;

            if (!walking) {
                walking = true;
                play("run");
            }
        }

        // vz starts at 0.025 from die and drops by 0.003 each tick, giving a short hop with z
        // clamped at 0; game is cleared on the tick when deadTime reaches 1.
        if (deadTime > 0) {
            deadTime--;

            vz += -0.003f;

            transData.x += vx;
            transData.z += vz;

            if (transData.z < 0) {
                transData.z = 0;
            }

            if (deadTime == 1) {
                game = null;
            }
        }

        // attack sets delayAttack to 10, and the spawn happens on the tick it falls to 1, nine
        // updates after the swing starts.
        if (delayAttack > 0) {
            delayAttack--;

            if (delayAttack == 1) {
                if (target != null) {
                    // A null wss uses "Prefabs/melee". The object is spawned far off at (1000,
                    // 1000) and then moved to this troop's position through transData.
                    string path = wss != null ? "Prefabs/" + wss : "Prefabs/melee";
                    var att = GameObjectPool.Instantiate(path, DFE.instance.transform, new Vector3(1000, 1000));

                    Attack a = att.GetComponent<Attack>();

                    a.InitAttack(this, target);

                    a.transData.x = this.transData.x;
					a.transData.y = this.transData.y;
                    a.game = this.game;
                }
            }
        }
    }

    void ai() {
        findTarget();

        if (target != null) {
            var _dx = target.transData.x - transData.x;
            var _dy = target.transData.y - transData.y;

            // The range is a rectangle, tested with squares: dx = 1.0 and dy = 0.1 give 1 ≤ 1.6384
            // and 0.01 ≤ 0.04, so the unit attacks.
            if (_dx * _dx <= fireRangeX * fireRangeX && _dy * _dy <= fireRangeY * fireRangeY) {
                attack();
            } else {
                // _d cannot be zero here, because a target at zero distance passes the range test
                // above.
                float _d = Mathf.Sqrt(_dx * _dx + _dy * _dy);
                move(_dx / _d, _dy / _d);
            }
        } else {
            vx = 0;
            vy = 0;
        }
    }

    public int delayAttack;

    /// <summary>
    /// Scans targetList from the end and keeps the smallest squared distance; on a tie the strict
    /// &lt; keeps the troop found first, which is the one with the higher index. An empty list
    /// leaves target null.
    /// </summary>
    void findTarget() {
        target = null;

        float _ds = float.PositiveInfinity;

        float dx = 0;
        float dy = 0;

        float d = 1;

        var len = targetList.Count;

        while (len-- > 0) {
            var troop = targetList[len];

            dx = troop.transData.x - transData.x;
            dy = troop.transData.y - transData.y;

            d = dx * dx + dy * dy;

            if (d < _ds) {
                _ds = d;
                target = troop;
            }
        }
    }

    void attack() {
        // A swing starts only when t ≤ 1. weaponSpeed is truncated to whole ticks, so 2.4 gives a
        // cooldown of 2. For melee units, each swing has a 10% chance of playing "cha" and a
        // separate 10% chance of playing "da".
        if (t <= 1) {
            t = (int)weaponSpeed;

            play("attack");
            delayAttack = 10;

            transData.scaleX = target.transData.x - transData.x > 0 ? 1 : -1;

            if (wss == null) {
                var r = Random.value;
                if (r > 0.9f) {
                    SoundManager.PlaySFX("cha");
                }

                if (r < 0.1f) {
                    SoundManager.PlaySFX("da");
                }
            }
        }
    }

    /// <summary>
    /// Velocity is set only when t is zero and is scaled by Time.deltaTime; the facing flips when
    /// the move direction opposes scaleX.
    /// </summary>
    void move(float dx, float dy) {
        if (t == 0) {
            vx = dx * moveSpeed * Time.deltaTime;
            vy = dy * moveSpeed * Time.deltaTime;

            if (dx * transData.scaleX < 0) {
                transData.scaleX *= -1;
            }
        }
    }

    /// <summary>
    /// Only the master client applies damage. Armor is subtracted, and damage at or below armor
    /// does nothing; for example, 10 damage against armor 1 removes 9 hp. On death the unit faces
    /// away from dir.
    /// </summary>
    public void hit(float dir, int damage) {
        if (!PhotonNetwork.isMasterClient) return;
        if (hp > 0) {
            if (damage > armor) hp -= damage - armor;
            if (hp <= 0) {
                hp = 0;

                transData.scaleX = -dir;
                die ();
            }
        }
    }

    /// <summary>
    /// The master sends this with OthersBuffered so that other clients, including later joiners,
    /// run it too; on clients it does not resend. t = 100 holds the unit still, and vx pushes it
    /// backward against its facing.
    /// </summary>
    [RPC]
    public void die () {
        if (PhotonNetwork.isMasterClient) {
            photonView.RPC("die", PhotonTargets.OthersBuffered);
        }
        t = 100;
        deadTime = 20;
        play("dead");
        vx = -transData.scaleX * 0.01f;
        vz = 0.025f;
        flagList.Remove(this);

        SoundManager.PlaySFX("die");

        DFE.instance.EntityDie (this);
    }
}
