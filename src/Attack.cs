/*
 * Flies a projectile along x at a speed set by the attacker's facing, then damages its target once
 * it passes the target's x. After the hit, or if there is no target, setting game to null removes
 * the object through deEntity.
 */
using UnityEngine;

public class Attack : deEntity
{
    public float vx;

    public float vy;

    public float vz;

    public int delay;

    public int time;

    public int damage;

    public int duration = int.MaxValue;

    private Troop target;

    public void InitAttack(Troop agent, Troop target)
    {
        this.target = target;

        transData.z = 0.14f;

        transData.scaleX = agent.transData.scaleX;
        vx = transData.scaleX * 0.07f;
        damage = target.armorTypeID == 0 ? agent.damage1 : agent.damage2;
    }

    private void enter()
    {
    }

    private void exit()
    {
        game = null;
    }

    public override void update()
    {
        // With delay 3, the first three frames return here before the projectile moves.
        if (delay-- > 0)
        {
            return;
        }

        if (time++ == 0)
        {
            enter();
        }

        transData.x += vx;

        if (target != null)
        {
            // This is positive once the projectile is past the target in its direction of travel.
            // For example, vx 0.07, x 1.0 and target x 0.95 give 0.0035, so the hit lands.
            if (vx * (transData.x - target.transData.x) > 0)
            {
                target.hit(transData.scaleX, damage);
                exit();
            }
        }
        else
        {
            exit();
        }

        if (time == duration)
        {
            exit();
        }
    }
}
