using UnityEngine;

/// <summary>
/// The gun's heat: shooting heats it, and at maxHeat it stops until it has cooled down again.
/// </summary>
public class GunCD : MonoBehaviour
{
	public bool IsShooting;
	public float heat;
	public float maxHeat = 3f;
	private bool overheated;

	public bool IsCanShoot
	{
		get { return !overheated; }
	}

	public void ResetGunCd()
	{
		heat = 0f;
		overheated = false;
	}

	void Update()
	{
		if(IsShooting && !overheated)
		{
			heat += Time.deltaTime;
			if(heat >= maxHeat)
			{
				overheated = true;
				IsShooting = false;
				PlayerLogicManager.Instance()._canShoot = false;
			}
		}
		else
		{
			heat -= Time.deltaTime;
			if(heat <= 0f)
			{
				heat = 0f;
				overheated = false;
			}
		}
	}
}
