using UnityEngine;

/// <summary>
/// Plain class, not a component. It attaches one backfire particle effect to each exhaust found
/// under carBody.
/// </summary>
public class BackfireController {

	private enum eBackfireEmitter
	{
		L1,		// LEFT 1ST
		L2,		// LEFT 2ND
		R1,		// RIGHT 1ST
		R2,		// RIGHt 2ND
		
		qty
	}
	
	/// The emitter name MUST match the need to the car player prefab
	/// put names in same order as enum!
	private static string[] c_arEmitterNames = {
		"exhaust_L_01",
		"exhaust_L_02",
		"exhaust_R_01",
		"exhaust_R_02"
	};
	

	/// <summary>
	/// An entry stays null when the model lacks that exhaust, and DoBackfire skips it.
	/// </summary>
	private ParticleSystem[] m_arBackfires = new ParticleSystem[(int)eBackfireEmitter.qty];

	public BackfireController(GameObject carBody)
	{
		
		for (int i=0; i<(int)eBackfireEmitter.qty; i++)
		{
			GameObject exhT = GameUtil.FindChildByName(carBody, c_arEmitterNames[i]);
			
			if (exhT) 
			{
				// The prefab is loaded and instantiated once per exhaust found, so at most four
				// times.
				GameObject backfireEffect = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/InGame/backfire01_shuriken"));
				
				backfireEffect.name = c_arEmitterNames[i] + "_emitter";
				backfireEffect.transform.parent = exhT.transform;
				backfireEffect.transform.position = exhT.transform.position;
				// Turns the effect to 180 degrees about local y and keeps the prefab's x and z
				// angles.
				backfireEffect.transform.localEulerAngles = new Vector3(backfireEffect.transform.localEulerAngles.x, 
					180f,
				backfireEffect.transform.localEulerAngles.z);
				
				// get particle emitter script for later control (debugging)
				m_arBackfires[i] = backfireEffect.GetComponent<ParticleSystem>();
			}
			else
			{
				m_arBackfires[i] = null;
			}
		}
	}


	public void DoBackfire()
	{
		for (int i=0; i<(int)eBackfireEmitter.qty; i++)
		{
			if (m_arBackfires[i] != null) { m_arBackfires[i].Play(); }
		}
	}
}
