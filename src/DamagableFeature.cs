/*
 * Keeps a list of DamageEvent callbacks. fireEvent calls each one in the order it was registered,
 * passing the damage amount and the hit points left.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamagableFeature : Damagable {

	private List<DamageEvent> damageEvents = new List<DamageEvent>();

	public void damage(float amount){
		return;
	}

	public void fireEvent(float amount, float hitPoints){
		foreach(DamageEvent evt in damageEvents){
			evt(amount, hitPoints);
		}
	}

	public void addDamageEvent(DamageEvent damageEvent){
		damageEvents.Add (damageEvent);
	}
}
