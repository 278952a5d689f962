/*
 * A neutral crystal on the floor grid that loses life gradually whenever a robot damages it
 * through OnDamageCrystal. Each hit starts the robot's crystal death, links crystal and robot with
 * a thunder effect, and records the damage and rate in a RobotAndThunder entry that Update drains
 * into the crystal's LivingObject. Entries go away when the robot's grid object is destroyed or
 * the crystal is destroyed. At Start it marks its 3x3 block of grid cells, and on each hit it
 * swaps renderers and particle rates as the level's star award drops.
 */
using UnityEngine;
using System.Collections;

public class CrystalTD : MonoBehaviour, IGridObjectStatusListner, ILifeChangeListner 
{
	public ThunderGeneratorSimple m_CrystalThunderPrefab;
	public Transform m_DeadCrystalPrefab;

	public Renderer m_Crystal1;
	public Renderer m_Crystal2;
	public Renderer m_Crystal3;
	public ParticleSystem m_ParticleSystem;

	/// <summary>
	/// Star count currently shown; visuals change only when the award differs from it.
	/// </summary>
	private int m_CurrentStarsVisualization = 3;

	private LivingObject m_LivingObj;
	private GridObject m_GridObj;


	/// <summary>
	/// One robot's beam, with the damage still to apply to the crystal and the rate per second to
	/// apply it.
	/// </summary>
	class RobotAndThunder
	{
		public RobotAndThunder(GridObject robot , ThunderGeneratorSimple thunder, float life_to_decrease, float life_decrease_speed)
		{
			this.robot = robot;
			this.thunder = thunder;
			life_to_decrease_left = life_to_decrease;
			life_to_decrease_speed = life_decrease_speed;
		}

		public GridObject robot;
		public ThunderGeneratorSimple thunder;
		public float life_to_decrease_left;
		public float life_to_decrease_speed;
	};
	private ArrayList  m_CrystalsAndThunders = new ArrayList();

	void Awake ()
	{
		m_GridObj = (GridObject) transform.GetComponent(typeof(GridObject));
		m_GridObj.m_ConflictSide = GridObject.ConflictSide.Neutral;
	}

	void Start () 
	{
		if(!m_Crystal1 || !m_Crystal2 || !m_Crystal3 || !m_ParticleSystem)
		{
			Debug.LogError("Something missing");
		}
		InitializeLifeListner();
		FloorGridManager.m_Singleton.AddGridObjectStatusListner(this);

		m_LivingObj = (LivingObject)transform.GetComponent(typeof(LivingObject));

		// Called before AddAttributesToGrid, which reads currPos.
		m_GridObj.Start();

		AddAttributesToGrid();
	}

	void OnDestroy () {
		// During level close the thunders and listener are left alone.
		if(FloorGridManager.m_LevelClosing)
		{
			return;
		}

		for(int i=0;i<m_CrystalsAndThunders.Count;i++)
		{
			Object.Destroy(((RobotAndThunder)m_CrystalsAndThunders[i]).thunder.gameObject);
		}
		m_CrystalsAndThunders.Clear();

		FloorGridManager.m_Singleton.RemoveGridObjectStatusListner(this);
	}

	void Update () 
	{
		if(m_CrystalsAndThunders.Count > 0)
		{
			for(int i=0;i<m_CrystalsAndThunders.Count;i++)
			{
				RobotAndThunder at = (RobotAndThunder)m_CrystalsAndThunders[i];
				// Finished entries stay in the list but are skipped; only OnGridObjectDestroyed
				// removes them.
				if(at.life_to_decrease_left <= 0)
					continue;

				float damage = at.life_to_decrease_speed * Time.deltaTime;
				// Clamped so the total never exceeds the recorded damage: at 20 per second and
				// 0.02 s a frame deals 0.4, but with 0.3 left it deals 0.3.
				if(damage > at.life_to_decrease_left)
					damage = at.life_to_decrease_left;

				at.life_to_decrease_left -= damage;

				m_LivingObj.Damage(damage, null, LivingObject.EDamageType.explosion, Vector3.zero, Vector3.zero);

			}
		}
	}

	void AddAttributesToGrid()
	{
		// The eight cells around the crystal get end and block_for_friendly, the center only
		// block_for_friendly; cells outside the grid are skipped.
		int occProb = (int)FloorGridManager.EFieldAttributesFlags.end | (int)FloorGridManager.EFieldAttributesFlags.block_for_friendly;
		int occOneCenter = (int)FloorGridManager.EFieldAttributesFlags.block_for_friendly;


		int mx = m_GridObj.currPos.x;
		int mz = m_GridObj.currPos.z;
		for(int x=mx-1;x<=mx+1;x++)		
		for(int z=mz-1;z<=mz+1;z++)		
		{
			if(!FloorGridManager.m_Singleton.IsInGrid(x, z))
				continue;
			
			if(x == mx-1 || x == mx+1 || z == mz-1 || z == mz+1) 
			{
				FloorGridManager.m_Singleton.AddAttributeToField(x, z, occProb);
			}
			else
			{
				FloorGridManager.m_Singleton.AddAttributeToField(x, z, occOneCenter);
			}
		}
	}

	void StoreDefaultMaterials()
	{
	}

	void DeactivateCrystal()
	{
	}
	
	void InitializeLifeListner()
	{
		LivingObject obj = (LivingObject)transform.GetComponent(typeof(LivingObject)); 
		
		if(!obj || !m_CrystalThunderPrefab)
		{
			Debug.LogError("Live listner but no living object attached");
			return;
		}
		
		obj.AddLifeChangeListner(this);
	}
	
	public void OnDie()
	{
		GridObject obj = (GridObject) GetComponent(typeof(GridObject));
		if(obj)
			obj.RemoveFromGrid();

		Instantiate(m_DeadCrystalPrefab, transform.position, transform.rotation);
		Destroy(gameObject);
	}

	public virtual void OnDamageTaken(float damage, GridObject agressor,  LivingObject.EDamageType type, Vector3 hit_point, Vector3 hit_dir)
	{
		//Modify visuals
		int tostars = TDLevelManager.m_Singleton.GetStarsAward();	
		if(tostars == m_CurrentStarsVisualization)
		{
			return;
		}
		// Two stars show the second renderer and one star the third; other counts change no
		// renderer but are still recorded.
		if(tostars == 2)
		{
			m_Crystal1.enabled = false;
			m_Crystal2.enabled = true;
			m_ParticleSystem.emissionRate = 1.5f;
		}
		if(tostars == 1)
		{
			m_Crystal1.enabled = false;
			m_Crystal2.enabled = false;
			m_Crystal3.enabled = true;
			m_ParticleSystem.emissionRate = 0.5f;
		}
		m_CurrentStarsVisualization = tostars;
	}

	public void OnDamageCrystal(float damage, GridObject agressor)
	{
		if(null == agressor)
		{
			return;
		}

		RobotLogicTD robot = (RobotLogicTD) agressor.GetComponent(typeof(RobotLogicTD));
		if(null == robot)
		{
			return;
		}



		//DEATH
		robot.StartCrystalDeathSequence();
		
		ThunderGeneratorSimple thunder = (ThunderGeneratorSimple)Object.Instantiate(m_CrystalThunderPrefab);
		thunder.StartPoint = transform;
		thunder.EndPoint = robot.GetHitTransform();

		// Spreads the damage over the robot's crystal death minus 0.1 s: 10 damage over a 0.5 s
		// animation gives 25 per second, fully applied 0.1 s before the animation ends.
		float dps = damage / (robot.GetCrystalDeathAnimLen()-0.1f);

		m_CrystalsAndThunders.Add(new RobotAndThunder(robot.GetGridObj(), thunder, damage, dps));
	}

	public virtual void OnGridObjectDestroyed(GridObject obj)
	{
		if(FloorGridManager.m_LevelClosing)
		{
			return;
		}

		// Only the first entry for the destroyed robot is removed, along with its thunder object.
		for(int i=0;i<m_CrystalsAndThunders.Count;i++)
		{
			if(((RobotAndThunder)m_CrystalsAndThunders[i]).robot == obj)
			{
				RobotAndThunder at = (RobotAndThunder)m_CrystalsAndThunders[i];
				Object.Destroy(at.thunder.gameObject);

				m_CrystalsAndThunders.RemoveAt(i);
				return;
			}
		}
	}
}
