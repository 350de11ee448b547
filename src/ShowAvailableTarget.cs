/*
 * While enabled, marks each fleet the current fleet can attack, and its orbiting planet when it
 * can attack that planet, with a copy of TargetSignModel. Each marker is parented to its target,
 * and OnDisable destroys them all.
 */
using System.Collections.Generic;

using UnityEngine;

public class ShowAvailableTarget : MonoBehaviour
{
	public HutongGames.PlayMaker.PlayMakerFSM FLOW;

	public GameObject TargetSignModel;

	List<GameObject> Targets;

	void OnEnable()
	{
		Fleet currFleet = FLOW.FsmVariables.GetFsmGameObject("CURRENT FLEET").Value.GetComponent<Fleet>();
		var p = currFleet.CurrentPlanet;


		Targets = new List<GameObject>();

		//ships
		foreach (var fleet in currFleet.GetAttackableFleets())
		{
			GameObject go = Instantiate(TargetSignModel, fleet.gameObject.transform.position, Quaternion.identity);
			// The marker is spawned at the target's position and then parented, so it keeps that
			// spot and moves with the target.
			go.transform.parent = fleet.transform;
			Targets.Add(go);
		}


		//planets
		if (currFleet.CanAttackOrbitingPlanet())
		{
			GameObject go = Instantiate(TargetSignModel, currFleet.CurrentPlanet.gameObject.transform.position, Quaternion.identity);
			Targets.Add(go);
			go.transform.parent = currFleet.CurrentPlanet.transform;
		}
	}


	private void OnDisable()
	{
		foreach (var item in Targets)
		{
			// A marker may already be gone, for example destroyed with its parent target, and
			// destroyed Unity objects compare equal to null.
			if (item == null)
				continue;
			Destroy(item);
		}
	}


}
