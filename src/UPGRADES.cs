// The upgrade tables (UPGRADES) and the player's per-car upgrade progress (Upgrades), in one file:
// their names differ only by case, which one file per name cannot hold on every file system.

/// <summary>
/// The upgrade tables. Twelve upgrades, four to a category in eUpgrade order (Performance:
/// AirFilter..EngineOil, DriveTrain: Clutch..Flywheel, Handling: Tires..WeightReduction), each
/// raising one stat (eUpgradeType) in four stages.
///
/// A car's stat is its stock value plus what the upgrades add: the upgrades of one stat can add at
/// most GetCarUpgradeMaxValue of the car's maximum for it, shared equally by the upgrades of that
/// stat and, within one upgrade, by its stages in the ratio 1:2:3:4. With every stage bought the
/// stat reaches the car's maximum.
/// </summary>
public class UPGRADES
{
	/// <summary>
	/// Tuning sliders (0..1, 0.5 is neutral): the acceleration slider moves this much of a stat
	/// from top speed to acceleration or back; the others scale steering and suspension by up to
	/// this share either way and move the weight by up to this much.
	/// </summary>
	public static float SLIDER_ACCEL_TS_VALUE = 0.05f;
	public static float SLIDER_STEERING_OFFSET = 0.2f;
	public static float SLIDER_SUSPENSION_OFFSET = 0.2f;
	public static float SLIDER_WEIGHT_OFFSET = 0.1f;

	// The stat each upgrade raises, in eUpgrade order.
	private static eUpgradeType[] arUpgradeTypes =
	{
		eUpgradeType.Acceleration,	// AirFilter
		eUpgradeType.TopSpeed,		// Exhaust
		eUpgradeType.TopSpeed,		// ECU
		eUpgradeType.Acceleration,	// EngineOil

		eUpgradeType.Acceleration,	// Clutch
		eUpgradeType.TopSpeed,		// Lubricants
		eUpgradeType.TopSpeed,		// Transmission
		eUpgradeType.Acceleration,	// Flywheel

		eUpgradeType.Handling,		// Tires
		eUpgradeType.Handling,		// Suspension
		eUpgradeType.Braking,		// Handbrake
		eUpgradeType.Handling		// WeightReduction
	};

	// Share of a car's maximum stat that the upgrades of that stat can add, in eUpgradeType order.
	private static float[] arUpgradeMaxValues = { 0.25f, 0.25f, 0.25f, 0.25f };

	// Share of one upgrade's part that each stage adds, in eUpgradeStage order (None adds nothing).
	private static float[] arStageRatios = { 0f, 0.1f, 0.2f, 0.3f, 0.4f };

	// Number of upgrades raising each stat, counted by InitValues (GameManager.Initialize).
	private static int[] arUpgradesPerType = new int[(int)eUpgradeType.qty];

	public static void InitValues()
	{
		for (int i = 0; i < arUpgradesPerType.Length; ++i)
		{
			arUpgradesPerType[i] = 0;
		}
		for (int i = 0; i < arUpgradeTypes.Length; ++i)
		{
			++arUpgradesPerType[(int)arUpgradeTypes[i]];
		}
	}

	public static eUpgradeCategory GetUpgradeCategory(eUpgrade upgrade)
	{
		return (eUpgradeCategory)((int)upgrade / 4);
	}

	public static eUpgradeType GetUpgradeType(eUpgrade upgrade)
	{
		return arUpgradeTypes[(int)upgrade];
	}

	/// <summary>
	/// Share of the car's maximum for this stat that all its upgrades together can add.
	/// </summary>
	public static float GetCarUpgradeMaxValue(eCarType car, eUpgradeType type)
	{
		return arUpgradeMaxValues[(int)type];
	}

	/// <summary>
	/// Share of the stat's upgrade part that this stage of this upgrade adds. For example an
	/// acceleration upgrade (one of four) at Stage2 adds 0.2 / 4 = 0.05.
	/// </summary>
	public static float GetUpgradeValueRatio(eUpgrade upgrade, eUpgradeStage stage)
	{
		return arStageRatios[(int)stage] / arUpgradesPerType[(int)GetUpgradeType(upgrade)];
	}
}

/// <summary>
/// The player's upgrades, per car: which stages of each upgrade are bought and which upgrades are
/// unlocked whole (the max-all-stats purchase). Kept in memory by PlayerProfile; saved and loaded
/// through PlayerPrefsExt under "UPGRADES_" keys named after the car and the upgrade.
/// </summary>
public class Upgrades
{
	private static string KEY_STAGES = "UPGRADES_STAGES_";
	private static string KEY_ALL_UNLOCKED = "UPGRADES_ALL_UNLOCKED_";

	/// <summary>
	/// One car's upgrades: per upgrade, a bit per bought stage ((1 &lt;&lt; stage)) and whether the
	/// upgrade is unlocked whole.
	/// </summary>
	public class UpgradeProgress
	{
		internal int[] m_stagesPurchased = new int[(int)eUpgrade.qty];
		internal bool[] m_allUnlocked = new bool[(int)eUpgrade.qty];

		public bool IsUpgradeStagePurchased(eUpgrade upgrade, eUpgradeStage stage)
		{
			return (m_stagesPurchased[(int)upgrade] & (1 << (int)stage)) != 0;
		}

		public void SetUpgradeStagePurchased(eUpgrade upgrade, eUpgradeStage stage)
		{
			m_stagesPurchased[(int)upgrade] |= (1 << (int)stage);
		}

		public bool IsUpgradeAllUnlocked(eUpgrade upgrade)
		{
			return m_allUnlocked[(int)upgrade];
		}

		public void SetUpgradeAllUnlocked(eUpgrade upgrade, bool isUnlocked)
		{
			m_allUnlocked[(int)upgrade] = isUnlocked;
		}

		public void Reset()
		{
			for (int i = 0; i < (int)eUpgrade.qty; ++i)
			{
				m_stagesPurchased[i] = 0;
				m_allUnlocked[i] = false;
			}
		}
	}

	private UpgradeProgress[] m_arCarProgress = new UpgradeProgress[(int)eCarType.total];

	public Upgrades()
	{
		for (int i = 0; i < m_arCarProgress.Length; ++i)
		{
			m_arCarProgress[i] = new UpgradeProgress();
		}
	}

	public UpgradeProgress GetUpgradeProgress(eCarType car)
	{
		return m_arCarProgress[(int)car];
	}

	/// <summary>
	/// What the bought stages add to the car's stat, in the units of CAR_SPECS' maximum stats: for
	/// each bought stage of each upgrade of that stat, its ratio times the stat's upgrade share
	/// times the car's maximum.
	/// </summary>
	public float GetCarUpgradeAdd(eCarType car, eUpgradeType type)
	{
		float add = 0f;
		float maxStat = CAR_SPECS.GetCarMaxStats(car).GetStat(type);
		float upgradeShare = UPGRADES.GetCarUpgradeMaxValue(car, type);
		UpgradeProgress progress = GetUpgradeProgress(car);

		for (int u = 0; u < (int)eUpgrade.qty; ++u)
		{
			eUpgrade upgrade = (eUpgrade)u;
			if (UPGRADES.GetUpgradeType(upgrade) != type)
			{
				continue;
			}
			for (int s = (int)eUpgradeStage.Stage1; s < (int)eUpgradeStage.qty; ++s)
			{
				eUpgradeStage stage = (eUpgradeStage)s;
				if (progress.IsUpgradeStagePurchased(upgrade, stage))
				{
					add += UPGRADES.GetUpgradeValueRatio(upgrade, stage) * upgradeShare * maxStat;
				}
			}
		}
		return add;
	}

	public void Reset()
	{
		for (int i = 0; i < m_arCarProgress.Length; ++i)
		{
			m_arCarProgress[i].Reset();
		}
	}

	public void LoadValuesFromPlayerPrefsExt()
	{
		for (int c = 0; c < m_arCarProgress.Length; ++c)
		{
			for (int u = 0; u < (int)eUpgrade.qty; ++u)
			{
				m_arCarProgress[c].m_stagesPurchased[u] = PlayerPrefsExt.GetInt(GetKey(KEY_STAGES, c, u), 0);
				m_arCarProgress[c].m_allUnlocked[u] = PlayerPrefsExt.GetInt(GetKey(KEY_ALL_UNLOCKED, c, u), 0) == 1;
			}
		}
	}

	/// <summary>
	/// Saves one car's upgrades (carIndex is an eCarType value), or every car's with -1.
	/// </summary>
	public void SaveValuesToPlayerPrefsExt(int carIndex)
	{
		for (int c = 0; c < m_arCarProgress.Length; ++c)
		{
			if (carIndex != -1 && carIndex != c)
			{
				continue;
			}
			for (int u = 0; u < (int)eUpgrade.qty; ++u)
			{
				PlayerPrefsExt.SetInt(GetKey(KEY_STAGES, c, u), m_arCarProgress[c].m_stagesPurchased[u]);
				PlayerPrefsExt.SetInt(GetKey(KEY_ALL_UNLOCKED, c, u), m_arCarProgress[c].m_allUnlocked[u] ? 1 : 0);
			}
		}
	}

	private static string GetKey(string prefix, int car, int upgrade)
	{
		return prefix + ((eCarType)car).ToString() + "_" + ((eUpgrade)upgrade).ToString();
	}
}
