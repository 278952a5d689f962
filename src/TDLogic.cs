/*
 * Runs the shared life cycle of a tower-defense unit on top of its sibling components. It tracks
 * death with optional timed resurrection, temporary electrocution with its own recovery timer, and
 * a list of ParamModifierSpell modifiers that are ticked on a fixed interval. Update counts down
 * whichever timer applies, then fires UpdateModifiers and the overridable UpdateOnInterval at each
 * interval. State changes fan out to GridObject, ShootingObject, MovableObject and LivingObject,
 * and animation callbacks close each death, resurrection and electrocution phase. Subclasses use
 * the targeting helpers to choose and engage shooting or healing targets; Start must have run so
 * the cached components exist.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Registers itself with its LivingObject as a life-change listener in Start.
/// </summary>
public class TDLogic : IClickableObject, ILifeChangeListner
{
    /// <summary>
    /// Sibling components cached in Start. m_ShootObj may be absent, which is why shooting calls
    /// are guarded by null checks.
    /// </summary>
    protected ShootingObject m_ShootObj = null;
    protected MovableObject m_MovableObj = null;
    protected GridObject m_GridObj = null;
    protected AnimatingObjectTD m_AnimationController = null;
    protected LivingObject m_LivingObj = null;
    protected BoneManager m_BoneManager = null;

    /// <summary>
    /// Prefab for the electrocution effect; the instance below exists only while electrocuted and
    /// is destroyed when recovery starts or this object is destroyed.
    /// </summary>
    public HUDToWorldObject m_ElectrecutionEffectPrefab = null;
    private HUDToWorldObject m_ElectrecutionEffectVis = null;

    /// <summary>
    /// Seconds between modifier and interval updates. Modifiers are always advanced by this fixed
    /// value, not by the real elapsed time.
    /// </summary>
    public float m_UpdateInterval = 0.2f;
    public float m_VisibilityRadius = 10;
    /// <summary>
    /// Accumulator for the interval; negative values delay the next tick (see FreezeUpdates and
    /// SetNextUpdateTimeTo).
    /// </summary>
    private float m_TimeSinceLastUpdate = 0;

    /// <summary>
    /// Holds ParamModifierSpell instances, cast on every read.
    /// </summary>
    private ArrayList m_Modifiers = new ArrayList(3);

    protected bool m_Electrecuted = false;
    protected bool m_Dead = false;
    protected bool m_Resurrecting = false;
    protected bool m_ResurrectingElectric = false;
    /// <summary>
    /// Inspector value that Start forces to false when the level manager sets m_AnimalsDieForReal.
    /// </summary>
    public bool m_Immortal = false;
    public float m_TimeTillResurrection = 5;
    /// <summary>
    /// Countdown to resurrection; stays -1 until DieWithoutAnimation loads it from
    /// m_TimeTillResurrection.
    /// </summary>
    protected float m_ResurrectIn = -1;
    private float m_ResurrectElectrIn = -1;

    /// <summary>
    /// When set by a subclass, EngageClosestSeenEnemy ignores enemies farther from the crystal than
    /// this unit.
    /// </summary>
    protected bool m_DoNotSeeEnemiesFurtherFromCrystal = false;
    public bool m_ImmuneToElectrecution = false;
    public bool m_TargetEnemiesClosestToCrystal = false;

    /// <summary>
    /// Set on an upgrade copy so its first UpdateModifiers refreshes modifier visuals even if
    /// nothing expired.
    /// </summary>
    private bool m_RecalcModifiersVis = false;

    private bool m_Started = false;

    public override void Start()
    {
        // Start is public and may be reached more than once, so later calls return before
        // components are fetched or the listener is registered again.
        if (IsStarted()) return;
        base.Start();
        m_Started = true;
        
        // Runs before anything else, so the level setting overrides the inspector value.
        if (TDLevelManager.m_Singleton.m_AnimalsDieForReal) m_Immortal = false;

        m_ShootObj = (ShootingObject)GetComponent(typeof(ShootingObject));
        m_MovableObj = (MovableObject)GetComponent(typeof(MovableObject));
        m_GridObj = (GridObject)GetComponent(typeof(GridObject));
        m_AnimationController = (AnimatingObjectTD)gameObject.GetComponent(typeof(AnimatingObjectTD));
        m_LivingObj = (LivingObject)GetComponent(typeof(LivingObject));
        m_LivingObj.AddLifeChangeListner(this);
        m_BoneManager = (BoneManager)GetComponentInChildren(typeof(BoneManager));
    }

    protected bool IsStarted()
    {
        return m_Started;
    }

    protected virtual void Update()
    {
        if (m_Dead)
        {
            // Only immortal units count down. The m_Resurrecting check makes StartResurrection
            // fire once, when the timer drops below zero.
            if (m_Immortal && (!m_Resurrecting))
            {
                m_ResurrectIn -= Time.deltaTime;
                if (m_ResurrectIn < 0) StartResurrection();
            }
        }
        else
        {
            // Electrocution only counts down while alive; death already moves an electrocuted unit
            // into electric recovery.
            if (m_Electrecuted)
            {
                // While the recovery animation plays, the timer is frozen so
                // StartResurrectionElectr is not called again.
                if (!m_ResurrectingElectric)
                {
                    m_ResurrectElectrIn -= Time.deltaTime;
                    if (m_ResurrectElectrIn < 0) StartResurrectionElectr();
                }
            }
        }

        m_TimeSinceLastUpdate += Time.deltaTime;

        if (m_TimeSinceLastUpdate > m_UpdateInterval)
        {
            UpdateModifiers();
            // Subtracting instead of zeroing keeps the cadence: with interval 0.2 and 0.23
            // accumulated, one tick fires and 0.03 carries over. At most one tick fires per frame.
            m_TimeSinceLastUpdate-= m_UpdateInterval;
            // Modifiers keep ticking while dead; only the subclass hook is skipped.
            if (!m_Dead) UpdateOnInterval();
        }
    }

    public override void OnDestroy()
    {
        // Each modifier still attached is told the unit is going away; after an upgrade this list
        // is empty.
        for (int i = 0; i < m_Modifiers.Count; ++i)
        {
            ((ParamModifierSpell)m_Modifiers[i]).OnObjectDestroyed();
        }
        if (m_ElectrecutionEffectVis!=null) GameObject.Destroy(m_ElectrecutionEffectVis.gameObject);
        base.OnDestroy();
    }

    /// <summary>
    /// Copies the unit's non-permanent state when the unit is upgraded. This state currently includes:
    ///     - modifier
    ///     - resurrection
    ///     - electrecution state
    /// </summary>
    /// <param name="copy">The new unit</param>
    public virtual void OnUpgrade(Transform copy)
    {
        // The new unit must carry a TDLogic. Modifiers move over and this list is cleared, so the
        // old unit's OnDestroy does not notify them.
        TDLogic copyLogic = (TDLogic) copy.GetComponent(typeof(TDLogic));
        for (int i = 0; i < m_Modifiers.Count; ++i)
        {
            copyLogic.m_Modifiers.Add(m_Modifiers[i]);
            ((ParamModifierSpell) m_Modifiers[i]).OnUpgrade(copyLogic);
        }

        m_Modifiers.Clear();

        copyLogic.m_RecalcModifiersVis = true;
        copyLogic.m_Dead = m_Dead;
        copyLogic.m_TimeTillResurrection = m_TimeTillResurrection;
        copyLogic.m_ResurrectIn = m_ResurrectIn;

        copyLogic.m_Electrecuted = m_Electrecuted;
        copyLogic.m_ResurrectElectrIn = m_ResurrectElectrIn;
        // The copy spawns its own effect; the old instance is removed by this object's OnDestroy.
        if (m_Electrecuted) copyLogic.CreateElectrecutionVis();
    }

    public virtual void OnDie()
    {
        // State changes first, then the death animation starts.
        DieWithoutAnimation();

        m_AnimationController.StartDeathAnim();
    }

    public virtual void OnElectrecuted(float duration)
    {
        if (m_ImmuneToElectrecution) return;

        // If already electrocuted, the timer takes the longer of the two, e.g. 1.5 s left and a
        // new 3 s gives 3, while a new 1 s keeps 1.5.
        if (m_Electrecuted)
        {
            if (duration > m_ResurrectElectrIn) m_ResurrectElectrIn = duration;
            // A recovery in progress is cancelled and the grid, animation and effect are put back
            // into the electrocuted state. Shooting and movement were never recovered, because
            // that only happens at the end of the recovery animation.
            if (m_ResurrectingElectric)
            {
                m_ResurrectingElectric = false;
                m_GridObj.Electrecute();
                m_AnimationController.StartElectrecuteAnim();
                CreateElectrecutionVis();
            }
            return;
        }
        

        // First electrocution: every component is switched into the electrocuted state and the
        // countdown starts.
        m_Electrecuted = true;
        m_GridObj.Electrecute();
        if (m_ShootObj) m_ShootObj.Electrecute();
        m_MovableObj.Electrecute();
        m_ResurrectElectrIn = duration;

        m_AnimationController.StartElectrecuteAnim();

        m_LivingObj.Electrecute();

        CreateElectrecutionVis();
    }

    private void CreateElectrecutionVis()
    {
        if (m_ElectrecutionEffectPrefab)
        {
            m_ElectrecutionEffectVis = (HUDToWorldObject)GameObject.Instantiate(m_ElectrecutionEffectPrefab, transform.position, Quaternion.identity);
            // Ties the spawned effect to this unit's transform.
            m_ElectrecutionEffectVis.m_DisplayForObject = transform;
        }
    }

    public void HealElectrecution()
    {
        // Ends electrocution early by entering the recovery phase directly.
        StartResurrectionElectr();
    }

    /// <summary>
    /// Recovery has two phases. This starts the animation, removes the effect and recovers the grid
    /// and living parts. OnElectrecuteRessurectAnimEnd later clears the flags and recovers shooting
    /// and movement.
    /// </summary>
    public virtual void StartResurrectionElectr()
    {
        m_ResurrectingElectric = true;

        m_AnimationController.StartElectrecuteResurrectAnim();
        if (m_ElectrecutionEffectVis != null) GameObject.Destroy(m_ElectrecutionEffectVis.gameObject);
        m_GridObj.ElectrecuteRecoverStart();
        m_LivingObj.ElectrecuteRecover();
    }

    public void OnElectrecuteRessurectAnimEnd()
    {
        m_ResurrectingElectric = false;
        m_Electrecuted = false;
        m_GridObj.ElectrecuteRecover();
        if (m_ShootObj) m_ShootObj.ElectrecuteRecover();
        m_MovableObj.ElectrecuteRecover();
    }

    public void DieWithoutAnimation()
    {
        // An electrocuted unit enters electric recovery before dying; m_Electrecuted stays true
        // until that animation ends.
        if (m_Electrecuted) StartResurrectionElectr();

        m_Dead = true;
        m_GridObj.Die();
        if (m_ShootObj) m_ShootObj.Die();
        m_MovableObj.Die();
        // Loads the resurrection countdown used by Update for immortal units.
        m_ResurrectIn = m_TimeTillResurrection;
    }

    public virtual void StartResurrection()
    {
        // Blocks the Update countdown; Resurrect runs only from OnResurrectAnimEnded.
        m_Resurrecting = true;
        m_AnimationController.StartResurrectAnim();
    }

    public virtual void OnResurrectAnimEnded()
    {
        m_Resurrecting = false;
        Resurrect();
    }

    /// <summary>
    /// Restores every component and clears the dead flag; when called directly it skips the
    /// resurrection animation.
    /// </summary>
    public virtual void Resurrect()
    {
        m_Dead = false;
        m_GridObj.Resurrect();
        m_LivingObj.Resurrect();
        if (m_ShootObj) m_ShootObj.Resurrect();
        m_MovableObj.Resurrect();
    }

    /// <summary>
    /// Default does nothing; subclasses override it to react to hits.
    /// </summary>
    public virtual void OnDamageTaken(float damage, GridObject agressor, LivingObject.EDamageType type, Vector3 hit_point, Vector3 hit_dir)
    {
        return;
    }

    public virtual void OnDeathAnimEnded()
    {
        // Immortal units stay in the scene so they can resurrect.
        if (!m_Immortal) GameObject.Destroy(gameObject);
    }

    public virtual void OnDeathAnimCrystalEnded()
    {
        if (!m_Immortal) GameObject.Destroy(gameObject);
    }

    public bool HasModifier(int modif_id)
    {
        // Linear scan by modifier type id; stops at the first match.
        for (int i = 0; i < m_Modifiers.Count; ++i)
        {
            if (((ParamModifierSpell)m_Modifiers[i]).m_TypeModifierId == modif_id) return true;
        }
        return false;
    }

    public void AddModifier(ParamModifierSpell modifier)
    {
        // The modifier starts working before it is listed and visualised.
        modifier.StartWorking(this);
        m_Modifiers.Add(modifier);
        UpdateEffectsVisualization();
    }

    private void UpdateModifiers()
    {
        // The upgrade flag is consumed here so it forces exactly one refresh.
        bool recalcVis = m_RecalcModifiersVis;
        m_RecalcModifiersVis = false;
        for (int i = 0; i < m_Modifiers.Count; ++i)
        {
            ParamModifierSpell modif = (ParamModifierSpell)m_Modifiers[i];
            // UpdateModifier returns true once the modifier has expired; it is then stopped and
            // removed.
            if (modif.UpdateModifier(m_UpdateInterval))
            {
                modif.StopWorking();
                m_Modifiers.RemoveAt(i);
                // Stepping back keeps the element that shifted into slot i: with [A, B], removing
                // A at 0 moves B to 0, and i becomes -1, then 0.
                --i;
                recalcVis = true;
            }
        }
        if (recalcVis) UpdateEffectsVisualization();
    }

    /// <summary>
    /// Hook for subclasses, called every interval only while alive.
    /// </summary>
    protected virtual void UpdateOnInterval()
    {
    }

    /// <summary>
    /// Empty notification hooks for subclasses to override.
    /// </summary>
    public virtual void OnShootTargetOutOfRange()
    {
    }

    public virtual void OnShootTargetDestroyed()
    {
    }

    public virtual void OnNextGridFieldReached()
    {
    }

    public virtual void OnMovementStopped()
    {
    }

    public virtual void OnShoot()
    {
    }

    /// <summary>
    /// Damage this unit just took. When this function is called, m_Life in LivingObject is already decreased
    /// agressor can be NULL
    /// </summary>
    /// <param name="damage">Damage taken</param>
    /// <param name="agressor">GridObject that gave the damage</param>
    public virtual void OnDamageTaken(float damage, GridObject agressor)
    {
        return;
    }

    protected virtual bool TargetEnemyInRange()
    {
        if (m_ShootObj)
        {
            ArrayList enemies = m_ShootObj.FindTargetsInRange();
            // With closest-to-crystal targeting and more than one candidate, the enemy with the
            // smallest crystal field distance wins; on ties, the earlier one in the list is kept.
            if (m_TargetEnemiesClosestToCrystal && enemies.Count > 1)
            {
                GridObject closestEnemy = (GridObject) enemies[0];

                float closestFromCrystal = FloorGridManager.m_Singleton.GetFieldsDistanceFromCrystal(closestEnemy.currPos.x, closestEnemy.currPos.z);

                // Starting at 0 compares the first enemy with itself, which changes nothing.
                for (int i = 0; i < enemies.Count; ++i)
                {
                    GridObject currGrObj = (GridObject) enemies[i];
                    float currGridObjFromCrystal = FloorGridManager.m_Singleton.GetFieldsDistanceFromCrystal(currGrObj.currPos.x, currGrObj.currPos.z);
                    if (currGridObjFromCrystal < closestFromCrystal)
                    {
                        closestEnemy = currGrObj;
                        closestFromCrystal = currGridObjFromCrystal;
                    }
                }
                
                LivingObject target = (LivingObject) closestEnemy.GetComponent(typeof (LivingObject));
                m_ShootObj.ShootAt(target);
                return true;
            }
            else if (enemies.Count > 0)
            {
                LivingObject target = (LivingObject)((GridObject) enemies[0]).GetComponent(typeof(LivingObject));
                m_ShootObj.ShootAt(target);
                return true;
            }
        }

        return false;
    }

    protected bool NeedsElectrecutionHeal(GridObject obj)
    {
        // True for wet objects that are not yet flagged with NeedsHealElectric.
        return obj.HasAttribute((int) GridObject.ESpecialAttributes.Wet) && (!obj.HasAttribute((int) GridObject.ESpecialAttributes.NeedsHealElectric));
    }

    /// <summary>
    /// Healer targeting: the first target needing electrocution healing is shot at once. Otherwise
    /// it picks the lowest GetLifeLeftPercent below 1, e.g. 0.4 beats 0.7, and full-life targets
    /// are ignored.
    /// </summary>
    protected virtual bool TargetEnemyInRangeHealer()
    {
        if (m_ShootObj)
        {
            ArrayList enemies = m_ShootObj.FindTargetsInRange();
            LivingObject weakestLiving = null;
            // Starts above any value below 1, so the first damaged target always replaces it.
            float weakestPercent = 100;

            for (int i = 0; i < enemies.Count; ++i)
            {
                GridObject obj = (GridObject) enemies[i];
                if (NeedsElectrecutionHeal(obj))
                {
                    m_ShootObj.ShootAt(obj.GetLivingObj());
                    return true;
                }
                else
                {
                    LivingObject livObj = obj.GetLivingObj();
                    float lifePercent = livObj.GetLifeLeftPercent();
                    if (lifePercent < 1 && lifePercent < weakestPercent)
                    {
                        weakestPercent = lifePercent;
                        weakestLiving = livObj;
                    }
                }
            }

            if (weakestLiving != null)
            {
                m_ShootObj.ShootAt(weakestLiving);
                return true;
            }
        }

        return false;
    }

    protected virtual bool EngageClosestSeenEnemy()
    //Checks for visible enemies and shoots at the closest one
    {
        if (m_ShootObj)
        {
            // The list returned here is filtered and shrunk in place.
            ArrayList seenEnemies = m_ShootObj.FindTargetsInRadius(m_VisibilityRadius);
            if (m_DoNotSeeEnemiesFurtherFromCrystal)
            {
                // This unit's own crystal distance is the cut-off: enemies farther from the
                // crystal are dropped.
                float maxDistFromCrystal = FloorGridManager.m_Singleton.GetFieldsDistanceFromCrystal(m_GridObj.currPos.x, m_GridObj.currPos.z);
                for (int i = 0; i < seenEnemies.Count; ++i)
                {
                    GridObject enemyGridObj = (GridObject) seenEnemies[i];
                    float enemyGridObjDistFromCrystal = FloorGridManager.m_Singleton.GetFieldsDistanceFromCrystal(enemyGridObj.currPos.x, enemyGridObj.currPos.z);
                    if (enemyGridObjDistFromCrystal > maxDistFromCrystal)
                    {
                        seenEnemies.RemoveAt(i);
                        // Stepping back after RemoveAt keeps the shifted element from being
                        // skipped.
                        --i;
                    }
                }
            }
            // Each pass takes the nearest enemy by squared grid distance and tries EngageTarget; a
            // failed enemy is removed, so the loop ends once one is engaged or the list is empty.
            while (seenEnemies.Count > 0)
            //Finds the closes seen Enemy and tries to shoot at it
            //We loop until either shot or not more enemies are in range
            {
                GridObject closestEnemy = (GridObject) seenEnemies[0];
                int closestDist = m_GridObj.GetGridDistSq(closestEnemy);
                for (int i = 1; i < seenEnemies.Count; ++i)
                {
                    GridObject currEnemy = (GridObject) seenEnemies[i];
                    int currDist = m_GridObj.GetGridDistSq(currEnemy);
                    if (currDist < closestDist)
                    {
                        closestDist = currDist;
                        closestEnemy = currEnemy;
                    }
                }

                if (EngageTarget(closestEnemy)) return true;
                seenEnemies.Remove(closestEnemy);
            }
        }

        return false;
    }

    /// <summary>
    /// Electrocution targets outrank damaged ones: once one is found, only electrocution targets
    /// compete on distance. Only the single closest choice is engaged, with no retry.
    /// </summary>
    protected virtual bool EngageClosestSeenEnemyHealer()
    //Checks for visible enemies or units that need healing and heals / shoots at the closest one
    {
        if (m_ShootObj)
        {
            ArrayList seenTargets = m_ShootObj.FindTargetsInRadius(m_VisibilityRadius);
            if (seenTargets.Count == 0) return false;
            GridObject closestTarget = null;
            // Sentinel larger than any expected squared grid distance.
            int closestDist = 1000000;
            bool foundElectrecutionTargets = false;

            for (int i = 0; i < seenTargets.Count; ++i)
            {
                GridObject currTarget = (GridObject) seenTargets[i];
                if (foundElectrecutionTargets)
                {
                    if (!NeedsElectrecutionHeal(currTarget)) continue;
                }
                else
                {
                    if (NeedsElectrecutionHeal(currTarget))
                    {
                        foundElectrecutionTargets = true;
                        closestTarget = currTarget;
                        // The first electrocution target resets the best distance, so damaged
                        // targets chosen earlier cannot win.
                        closestDist = m_GridObj.GetGridDistSq(currTarget);
                        continue;
                    }
                    else
                    {
                        // Targets within 0.01 of max life count as full and are skipped.
                        if (currTarget.GetLivingObj().Life >= currTarget.GetLivingObj().GetMaxLife() - 0.01f) continue;
                    }
                }

                int currDist = m_GridObj.GetGridDistSq(currTarget);
                if (currDist < closestDist)
                {
                    closestDist = currDist;
                    closestTarget = currTarget;
                }
            }

            if (closestTarget)
            {
                return EngageTarget(closestTarget);
            }
            
            return false;
        }

        return false;
    }

    /// <summary>
    /// Requires m_ShootObj; every caller checks it first.
    /// </summary>
    protected bool EngageTarget(GridObject target)
    //Moved the unit to a position so it can attack the other unit.
    //Does nothing if the targetting distance is too big
    //Stops movement on the next position if already in range
    //Returns true if it started moving / attacking, false otherwise (target too far away)
    {
        LivingObject obj = target.GetLivingObj();
        if (obj == null) return false;
        if (!m_ShootObj.IsObjectInRange(obj.GetGridObj()))
        {
            // Out of range: moves until within shooting range. If no path is started, nothing is
            // shot.
            if (!m_MovableObj.MoveToTarget(target, m_ShootObj.m_Range)) return false;
        }
        else
        {
            // Already in range: a moving unit halts at the next field rather than immediately.
            if (m_MovableObj.IsMoving()) m_MovableObj.StopMovementOnNextField();
        }

        // The shot is ordered in both cases, including while still approaching.
        m_ShootObj.ShootAt(obj);
        return true;
    }

    public GridObject GetGridObj()
    {
        return m_GridObj;
    }

    /// <summary>
    /// Turns on a modifier's visualization only when no modifier with the same type id, the
    /// modifier itself included, reports HasVisualization.
    /// </summary>
    private void UpdateEffectsVisualization()
    {
        for (int i = 0; i < m_Modifiers.Count; ++i)
        {
            ParamModifierSpell modifier1 = (ParamModifierSpell)m_Modifiers[i];
            int id = modifier1.m_TypeModifierId;
            bool overrides = true;
            for (int j = 0; j < m_Modifiers.Count; ++j)
            {
                if (((ParamModifierSpell)m_Modifiers[j]).m_TypeModifierId == id &&
                    ((ParamModifierSpell)m_Modifiers[j]).HasVisualization())
                {
                    overrides = false;
                    break;
                }
            }
            if (overrides) modifier1.TurnOnVisualization();
        }
    }

    public void FreezeUpdates()
    {
        // A large negative accumulator holds off interval updates for about a million seconds; the
        // death and electrocution timers in Update keep running.
        m_TimeSinceLastUpdate = -1000000;
    }

    public void UnfreezeUpdates()
    {
        // The next interval update fires after one full interval.
        m_TimeSinceLastUpdate = 0;
    }

    public LivingObject GetLivingObj()
    {
        return m_LivingObj;
    }

    public bool IsElectrecuted()
    {
        return m_Electrecuted;
    }

    protected void DecreaseElectrecutionTime(float decrease)
    {
        // The remaining time can drop below zero, and Update then starts recovery on the next
        // frame.
        m_ResurrectElectrIn -= decrease;
    }

    protected void SetNextUpdateTimeTo(float time_till_update)
    {
        // With interval 0.2 and time_till_update 0.05, the accumulator becomes 0.15, so the next
        // tick fires after a little more than 0.05 s.
        m_TimeSinceLastUpdate = m_UpdateInterval - time_till_update;
    }
}
