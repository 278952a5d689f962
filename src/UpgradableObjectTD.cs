/*
 * Replaces a player unit with one of up to two configured upgrade prefabs. GetNumUpgrades and
 * GetPriceForUpgrade map an index onto whichever slots are filled. ApplyUpgradeWithIdx
 * instantiates the chosen prefab, charges the price, and has every component hand its state to the
 * new object before this one is destroyed. Upgrades stay disabled unless SetUpgradesEnabled turns
 * them on or, in a debug build, the level allows the first upgrade's bear type and level. The
 * total money spent on upgrades carries over to each successor.
 */
using UnityEngine;

public class UpgradableObjectTD : MonoBehaviour
{
    public UserControlledLogic m_UpgradeUnit1 = null;
    public int m_UpgradePrice1;
    public UserControlledLogic m_UpgradeUnit2 = null;
    public int m_UpgradePrice2;
    
    /// <summary>
    /// While false, GetNumUpgrades reports 0, which makes every index invalid.
    /// </summary>
    private bool m_UpgradesEnabled = false;
    private int m_SpentMoneyOnUpgrades = 0;

    public void Start()
    {
        if (InformationExchanger.GetPointer().m_DebugBuild && m_UpgradeUnit1 != null)
        {
            LivingObject livingObj = (LivingObject) m_UpgradeUnit1.GetComponent(typeof(LivingObject));
            // Checked against the first upgrade prefab's bear type and upgrade level.
            if (TDLevelManager.m_Singleton.IsDebugUpgradeAvailableForLevel(m_UpgradeUnit1.m_BearType, livingObj.m_UpgradeLevel))
            {
                m_UpgradesEnabled = true;
            }
        }
    }
    
    public void ApplyUpgradeWithIdx(int upgrade_idx)
    {
        if (upgrade_idx >= GetNumUpgrades())
        {
            Debug.LogError("Upgrade idx to high");
            return;
        }

        // Index 0 means the first filled slot: with only slot 2 filled, index 0 selects slot 2.
        // Index 1 exists only when both slots are filled.
        if (upgrade_idx == 0)
        {
            if (m_UpgradeUnit1 != null)
            {
                ApplyUpgrade(m_UpgradeUnit1, m_UpgradePrice1);
            }
            else
            {
                ApplyUpgrade(m_UpgradeUnit2, m_UpgradePrice2);
            }
        }
        else if (upgrade_idx == 1)
        {
            ApplyUpgrade(m_UpgradeUnit2, m_UpgradePrice2);
        }
    }

    private void ApplyUpgrade(UserControlledLogic logic, int price)
    {
        // The successor spawns at this unit's position and rotation.
        UserControlledLogic copiedUpgradeUnit = (UserControlledLogic) Instantiate(logic, transform.position, transform.rotation);

        // pay for the upgrade
        HUDLogic.m_Singleton.GetEnergyCounter().ModifyAmount(-price);
        // The successor prefab must carry an UpgradableObjectTD to receive the running total.
        UpgradableObjectTD copiedUpgradable = (UpgradableObjectTD) copiedUpgradeUnit.GetComponent(typeof (UpgradableObjectTD));
        //Upgrade must be paid as well
        copiedUpgradable.m_SpentMoneyOnUpgrades = m_SpentMoneyOnUpgrades + price;

        AnimatingObjectTD copiedAnimLogic = (AnimatingObjectTD) copiedUpgradeUnit.GetComponent(typeof (AnimatingObjectTD));
        // Each component then copies its state onto the new transform, bracketed by OnUpgradeStart
        // and OnUpgradeEnd on the copy's animator.
        copiedAnimLogic.OnUpgradeStart();

        GridObject gridObj = (GridObject) GetComponent(typeof(GridObject));
        gridObj.OnUpgrade(copiedUpgradeUnit.transform);
        LivingObject livingObj = (LivingObject) GetComponent(typeof(LivingObject));
        livingObj.OnUpgrade(copiedUpgradeUnit.transform);
        ShootingObject shootingObj = (ShootingObject) GetComponent(typeof(ShootingObject));
        shootingObj.OnUpgrade(copiedUpgradeUnit.transform);
        MovableObject movableObj = (MovableObject) GetComponent(typeof(MovableObject));
        movableObj.OnUpgrade(copiedUpgradeUnit.transform);
        UserControlledLogic tdLogic = (UserControlledLogic) GetComponent(typeof(UserControlledLogic));
        // This step moves modifiers, death and electrocution state to the copy.
        tdLogic.OnUpgrade(copiedUpgradeUnit.transform);
        AnimatingObjectTD animLogic = (AnimatingObjectTD) GetComponent(typeof(AnimatingObjectTD));
        animLogic.OnUpgrade(copiedUpgradeUnit.transform);

        copiedAnimLogic.OnUpgradeEnd();

        // The old unit's OnDestroy still runs, but its modifier list was already emptied by the
        // hand-off.
        GameObject.Destroy(gameObject);
    }

    public int GetNumUpgrades()
    {
        if (!m_UpgradesEnabled) return 0;

        int res = 0;
        if (m_UpgradeUnit1 != null) res++;
        if (m_UpgradeUnit2 != null) res++;
        return res;
    }

    public int GetMoneySpentOnUpgrades()
    {
        return m_SpentMoneyOnUpgrades;
    }

    public void SetUpgradesEnabled(bool enabled)
    {
        m_UpgradesEnabled = enabled;
    }

    public int GetPriceForUpgrade(int upgrade_idx)
    {
        // Uses the same index mapping as ApplyUpgradeWithIdx; an invalid index, including any
        // index while upgrades are disabled, logs an error and costs 0.
        if (upgrade_idx >= GetNumUpgrades())
        {
            Debug.LogError("Upgrade idx to high");
            return 0;
        }

        if (upgrade_idx == 0)
        {
            if (m_UpgradeUnit1 != null)
            {
                return m_UpgradePrice1;
            }
            else
            {
                return m_UpgradePrice2;
            }
        }
        else if (upgrade_idx == 1)
        {
            return m_UpgradePrice2;
        }

        return 0;
    }
}
