// Stand-in for the AI car driver plug-in: holds the route it is given; it does not drive.
using System.Collections.Generic;
using UnityEngine;

public class SmartAICar2_3 : MonoBehaviour
{
	public List<Transform> waypoints = new List<Transform>();
}
