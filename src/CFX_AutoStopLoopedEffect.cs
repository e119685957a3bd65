/*
 * Each time the object is enabled, counts effectDuration down. When it reaches zero, it stops the
 * particle system and its children once, and disables any CFX_Demo_Translate on the object.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f; // in seconds

	private float d;

	private void OnEnable()
	{
		d = this.effectDuration;
	}

	private void Update()
	{
		if (d > 0)
		{
			d -= Time.deltaTime;
			if (d <= 0)
			{
				GetComponent<ParticleSystem>().Stop(true);

				CFX_Demo_Translate trans = gameObject.GetComponent<CFX_Demo_Translate>();
				if (trans != null)
				{
					trans.enabled = false;
				}
			}
		}
	}
}
