/*
 * Declares an empty component; the Game builder stores one in weaponManager.
 */
using UnityEngine;

public class WeaponManager : MonoBehaviour {
}
