/*
 * Keeps a player's stats as pairs of a base value and an accumulated bonus, and reports each
 * stat's total as their sum. Four upper stats feed lower ones: power sets and adjusts shot
 * strength and tackling, endurance stamina, control shooting and passing, and reaction shot
 * blocking and pass blocking. Recovery, move, turn, stand, acceleration and charge speeds stand
 * alone. A separate current stamina pool is filled to the stamina total, then drained or
 * replenished per frame and clamped between zero and that total.
 */
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Plain class rather than a component, so it gets no Unity callbacks; its stamina methods scale by
/// Time.deltaTime, so each call applies one frame's worth of change.
/// </summary>
public class mPlayerStatManager
{
    ///Team Manager Stats
    ////Power Stat
    private float B_POWER;
    /// <summary>
    /// Only the Add and Remove methods change a bonus, so bonuses survive a later base change, and
    /// nothing keeps a bonus from going negative.
    /// </summary>
    private float E_POWER;

    ///Endurance Stat
    private float B_ENDURANCE;
    private float E_ENDURANCE;

    /// Control Stat
    private float B_CONTROL;
    private float E_CONTROL;

    /// Reaction Stat
    private float B_REACTION;
    private float E_REACTION;



    ///Player Stats
    /// Stamina Stat
    private float B_STAMINA;
    /// <summary>
    /// The endurance methods also write stamina base and bonus; whichever setter runs last decides
    /// the base.
    /// </summary>
    private float E_STAMINA;

    /// Shooting Stat
    private float B_SHOOTING;
    private float E_SHOOTING;

    /// Passing Stat
    private float B_PASSING;
    private float E_PASSING;

    /// Shot Strength Stat
    private float B_SHOT_STRENGTH;
    private float E_SHOT_STRENGTH;

    /// Tackling Stat
    private float B_TACKLING;
    private float E_TACKLING;

    /// Shot Blocking Stat
    private float B_SHOT_BLOCKING;
    private float E_SHOT_BLOCKING;

    /// Pass Blocking Stat
    private float B_PASS_BLOCKING;
    private float E_PASS_BLOCKING;

    // Recovery Speed Stat
    private float B_RECOVERY_SPEED;
    private float E_RECOVERY_SPEED;
    
    /// Move Speed Stat
    private float B_MOVE_SPEED;
    private float E_MOVE_SPEED;

    /// Turn Speed Stat
    private float B_TURN_SPEED = 1.3f;
    /// <summary>
    /// With no bonus, turn speed totals 1.3 until changed; stand, acceleration and charge speeds
    /// likewise start at 1.0, while every other stat starts at 0.
    /// </summary>
    private float E_TURN_SPEED;

    /// Standing Speed Stat
    private float B_STAND_SPEED = 1.0f;
    private float E_STAND_SPEED;

    /// Acceleration Speed Stat
    private float B_ACCELERATION_SPEED = 1.0f;
    private float E_ACCELERATION_SPEED;

    /// Charge Speed Stat
    private float B_CHARGE_SPEED = 1.0f;
    private float E_CHARGE_SPEED;

    /// <summary>
    /// Live stamina pool, separate from the stamina stat; it is 0 until TopOffStamina runs and is
    /// not adjusted when stamina or endurance changes.
    /// </summary>
    private float cur_Stamina;

    public void TopOffStamina()
    {
        // Fills the pool to base plus bonus, e.g. base 80 with bonus 10 gives 90.
        cur_Stamina = GetTotalStamina();
    }

    public void DrainStamina()
    {
        // Multiplying by frame time makes the drain constant a per-second rate; e.g. a rate of 10
        // at 0.02 s per frame removes 0.2.
        cur_Stamina -= Time.deltaTime * mConstants.BASE_STAMINA_DRAIN;
        if(cur_Stamina < 0)
        {
            cur_Stamina = 0;
        }
    }

    public void ReplenishStamina()
    {
        cur_Stamina += Time.deltaTime * mConstants.BASE_STAMINA_REPLENISH;
        // The cap is checked after adding, so this also pulls the pool down if the stamina total
        // dropped since the last top-off.
        if (cur_Stamina > GetTotalStamina())
        {
            cur_Stamina = GetTotalStamina();
        }
    }

    public float GetCurrentStamina()
    {
        return cur_Stamina;
    }

    /// <summary>
    /// Copies the value into the shot strength and tackling bases, overwriting anything set on them
    /// directly; their bonuses are left alone.
    /// </summary>
    public void SetBasePower(float nPower)
    {
        B_POWER = nPower;
        SetBaseShotStrength(B_POWER);
        SetBaseTackling(B_POWER);
    }

    public float GetBasePower()
    {
        return B_POWER;
    }

    /// <summary>
    /// Adds the same amount to the shot strength and tackling bonuses, so a power bonus of 5 lifts
    /// all three totals by 5.
    /// </summary>
    public void AddBonusPower(float nPower)
    {
        E_POWER += nPower;
        AddBonusShotStrength(nPower);
        AddBonusTackling(nPower);
    }

    /// <summary>
    /// Callers must remove exactly what they added, since no record of individual bonuses is kept.
    /// </summary>
    public void RemoveBonusPower(float nPower)
    {
        E_POWER -= nPower;
        RemoveBonusShotStrength(nPower);
        RemoveBonusTackling(nPower);
    }

    public float GetTotalPower()
    {
        return (B_POWER + E_POWER);
    }

    public void SetBaseEndurance(float nEndurance)
    {
        // The current stamina pool is not touched here; it follows the new total only on the next
        // TopOffStamina or ReplenishStamina.
        B_ENDURANCE = nEndurance;
        SetBaseStamina(B_ENDURANCE);
    }

    public float GetBaseEndurance()
    {
        return B_ENDURANCE;
    }

    public void AddBonusEndurance(float nEndurance)
    {
        // Mirrors the bonus onto stamina, so the ceiling of the stamina pool moves with it.
        E_ENDURANCE += nEndurance;
        AddBonusStamina(nEndurance);
    }

    public void RemoveBonusEndurance(float nEndurance)
    {
        E_ENDURANCE -= nEndurance;
        RemoveBonusStamina(nEndurance);
    }

    public float GetTotalEndurance()
    {
        return (B_ENDURANCE + E_ENDURANCE);
    }

    public void SetBaseControl(float nControl)
    {
        // Copies the value into the shooting and passing bases.
        B_CONTROL = nControl;
        SetBaseShooting(B_CONTROL);
        SetBasePassing(B_CONTROL);
    }

    public float GetBaseControl()
    {
        return B_CONTROL;
    }

    public void AddBonusControl(float nControl)
    {
        // Adds the same amount to the shooting and passing bonuses.
        E_CONTROL += nControl;
        AddBonusShooting(nControl);
        AddBonusPassing(nControl);
    }

    public void RemoveBonusControl(float nControl)
    {
        E_CONTROL -= nControl;
        RemoveBonusShooting(nControl);
        RemoveBonusPassing(nControl);
    }

    public float GetTotalControl()
    {
        return (B_CONTROL + E_CONTROL);
    }

    public void SetBaseReaction(float nReaction)
    {
        // Copies the value into the shot blocking and pass blocking bases.
        B_REACTION = nReaction;
        SetBaseShotBlocking(B_REACTION);
        SetBasePassBlocking(B_REACTION);
    }

    public float GetBaseReaction()
    {
        return B_REACTION;
    }

    public void AddBonusReaction(float nReaction)
    {
        // Adds the same amount to both blocking bonuses; RemoveBonusReaction takes it off all
        // three.
        E_REACTION += nReaction;
        AddBonusShotBlocking(nReaction);
        AddBonusPassBlocking(nReaction);
    }

    public void RemoveBonusReaction(float nReaction)
    {
        E_REACTION -= nReaction;
        RemoveBonusShotBlocking(nReaction);
        RemoveBonusPassBlocking(nReaction);
    }

    public float GetTotalReaction()
    {
        return (B_REACTION + E_REACTION);
    }

    /// <summary>
    /// A value set here lasts only until the next SetBaseEndurance overwrites it.
    /// </summary>
    public void SetBaseStamina(float nStamina)
    {
        B_STAMINA = nStamina;
    }

    public float GetBaseStamina()
    {
        return B_STAMINA;
    }

    public void AddBonusStamina(float nStamina)
    {
        E_STAMINA += nStamina;
    }

    public void RemoveBonusStamina(float nStamina)
    {
        E_STAMINA -= nStamina;
    }

    /// <summary>
    /// Serves as the ceiling of the stamina pool in TopOffStamina and ReplenishStamina.
    /// </summary>
    public float GetTotalStamina()
    {
        return (B_STAMINA + E_STAMINA);
    }

    public void SetBaseShooting(float nShooting)
    {
        B_SHOOTING = nShooting;
    }

    public float GetBaseShooting()
    {
        return B_SHOOTING;
    }

    public void AddBonusShooting(float nShooting)
    {
        E_SHOOTING += nShooting;
    }

    public void RemoveBonusShooting(float nShooting)
    {
        E_SHOOTING -= nShooting;
    }

    public float GetTotalShooting()
    {
        return (B_SHOOTING + E_SHOOTING);
    }

    public void SetBasePassing(float nPassing)
    {
        B_PASSING = nPassing;
    }

    public float GetBasePassing()
    {
        return B_PASSING;
    }

    public void AddBonusPassing(float nPassing)
    {
        E_PASSING += nPassing;
    }

    public void RemoveBonusPassing(float nPassing)
    {
        E_PASSING -= nPassing;
    }

    public float GetTotalPassing()
    {
        return (B_PASSING + E_PASSING);
    }

    public void SetBaseShotStrength(float nShotStrength)
    {
        B_SHOT_STRENGTH = nShotStrength;
    }

    public float GetBaseShotStrength()
    {
        return B_SHOT_STRENGTH;
    }

    public void AddBonusShotStrength(float nShotStrength)
    {
        E_SHOT_STRENGTH += nShotStrength;
    }

    public void RemoveBonusShotStrength(float nShotStrength)
    {
        E_SHOT_STRENGTH -= nShotStrength;
    }

    public float GetTotalShotStrength()
    {
        return (B_SHOT_STRENGTH + E_SHOT_STRENGTH);
    }

    /// <summary>
    /// Also written by SetBasePower, which replaces whatever was set here.
    /// </summary>
    public void SetBaseTackling(float nTackling)
    {
        B_TACKLING = nTackling;
    }

    public float GetBaseTackling()
    {
        return B_TACKLING;
    }

    public void AddBonusTackling(float nTackling)
    {
        E_TACKLING += nTackling;
    }

    public void RemoveBonusTackling(float nTackling)
    {
        E_TACKLING -= nTackling;
    }

    public float GetTotalTackling()
    {
        return (B_TACKLING + E_TACKLING);
    }

    public void SetBaseShotBlocking(float nShotBlocking)
    {
        B_SHOT_BLOCKING = nShotBlocking;
    }

    public float GetBaseShotBlocking()
    {
        return B_SHOT_BLOCKING;
    }

    public void AddBonusShotBlocking(float nShotBlocking)
    {
        E_SHOT_BLOCKING += nShotBlocking;
    }

    public void RemoveBonusShotBlocking(float nShotBlocking)
    {
        E_SHOT_BLOCKING -= nShotBlocking;
    }

    public float GetTotalShotBlocking()
    {
        return (B_SHOT_BLOCKING + E_SHOT_BLOCKING);
    }

    public void SetBasePassBlocking(float nPassBlocking)
    {
        B_PASS_BLOCKING = nPassBlocking;
    }

    public float GetBasePassBlocking()
    {
        return B_PASS_BLOCKING;
    }

    public void AddBonusPassBlocking(float nPassBlocking)
    {
        E_PASS_BLOCKING += nPassBlocking;
    }

    public void RemoveBonusPassBlocking(float nPassBlocking)
    {
        E_PASS_BLOCKING -= nPassBlocking;
    }

    public float GetTotalPassBlocking()
    {
        return (B_PASS_BLOCKING + E_PASS_BLOCKING);
    }
    
    /// <summary>
    /// Recovery speed has no upper stat feeding it; only its own methods change it.
    /// </summary>
    public void SetBaseRecoverySpeed(float nRecoverySpeed)
    {
        B_RECOVERY_SPEED = nRecoverySpeed;
    }

    public float GetBaseRecoverySpeed()
    {
        return B_RECOVERY_SPEED;
    }

    public void AddBonusRecoverySpeed(float nRecoverySpeed)
    {
        E_RECOVERY_SPEED += nRecoverySpeed;
    }

    public void RemoveBonusRecoverySpeed(float nRecoverySpeed)
    {
        E_RECOVERY_SPEED -= nRecoverySpeed;
    }

    public float GetTotalRecoverySpeed()
    {
        return (B_RECOVERY_SPEED + E_RECOVERY_SPEED);
    }

    public void SetBaseMoveSpeed(float nMoveSpeed)
    {
        B_MOVE_SPEED = nMoveSpeed;
    }

    public float GetBaseMoveSpeed()
    {
        return B_MOVE_SPEED;
    }

    public void AddBonusMoveSpeed(float nMoveSpeed)
    {
        E_MOVE_SPEED += nMoveSpeed;
    }

    public void RemoveBonusMoveSpeed(float nMoveSpeed)
    {
        E_MOVE_SPEED -= nMoveSpeed;
    }

    public float GetTotalMoveSpeed()
    {
        return (B_MOVE_SPEED + E_MOVE_SPEED);
    }

    /// <summary>
    /// Scales the move speed total down by 100; e.g. base 90 plus bonus 15 gives 1.05.
    /// </summary>
    public float GetPercentMoveSpeed()
    {
        return (B_MOVE_SPEED + E_MOVE_SPEED) / 100f;
    }

    public void SetBaseTurnSpeed(float nTurnSpeed)
    {
        B_TURN_SPEED = nTurnSpeed;
    }

    public float GetBaseTurnSpeed()
    {
        return B_TURN_SPEED;
    }

    public void AddBonusTurnSpeed(float nTurnSpeed)
    {
        E_TURN_SPEED += nTurnSpeed;
    }

    public void RemoveBonusTurnSpeed(float nTurnSpeed)
    {
        E_TURN_SPEED -= nTurnSpeed;
    }

    /// <summary>
    /// Returns base plus bonus like the other Total getters.
    /// </summary>
    public float GetTurnSpeed()
    {
        return (B_TURN_SPEED + E_TURN_SPEED);
    }

    public void SetBaseStandSpeed(float nStandSpeed)
    {
        B_STAND_SPEED = nStandSpeed;
    }

    public float GetBaseStandSpeed()
    {
        return B_STAND_SPEED;
    }

    public void AddBonusStandSpeed(float nStandSpeed)
    {
        E_STAND_SPEED += nStandSpeed;
    }

    public void RemoveBonusStandSpeed(float nStandSpeed)
    {
        E_STAND_SPEED -= nStandSpeed;
    }

    /// <summary>
    /// Returns base plus bonus like the other Total getters.
    /// </summary>
    public float GetStandSpeed()
    {
        return (B_STAND_SPEED + E_STAND_SPEED);
    }

    
    public void SetBaseAccelerationSpeed(float nAccelerationSpeed)
    {
        B_ACCELERATION_SPEED = nAccelerationSpeed;
    }

    public float GetBaseAccelerationSpeed()
    {
        return B_ACCELERATION_SPEED;
    }

    public void AddBonusAccelerationSpeed(float nAccelerationSpeed)
    {
        E_ACCELERATION_SPEED += nAccelerationSpeed;
    }

    public void RemoveBonusAccelerationSpeed(float nAccelerationSpeed)
    {
        E_ACCELERATION_SPEED -= nAccelerationSpeed;
    }

    public float GetTotalAccelerationSpeed()
    {
        return (B_ACCELERATION_SPEED + E_ACCELERATION_SPEED);
    }

    /// <summary>
    /// Charge speed starts at base 1.0 and, like the other speeds, no upper stat feeds it.
    /// </summary>
    public void SetBaseChargeSpeed(float nChargeSpeed)
    {
        B_CHARGE_SPEED = nChargeSpeed;
    }

    public float GetBaseChargeSpeed()
    {
        return B_CHARGE_SPEED;
    }

    public void AddBonusChargeSpeed(float nChargeSpeed)
    {
        E_CHARGE_SPEED += nChargeSpeed;
    }

    public void RemoveBonusChargeSpeed(float nChargeSpeed)
    {
        E_CHARGE_SPEED -= nChargeSpeed;
    }

    public float GetTotalChargeSpeed()
    {
        return (B_CHARGE_SPEED + E_CHARGE_SPEED);
    }
}
