// Stand-in for Simple Waypoint System (SWS): splineMove walks an object along its waypoints at a fixed speed.
using UnityEngine;

namespace SWS
{
	public class splineMove : MonoBehaviour
	{
		public Transform[] waypoints;
		public float speed = 2;
		[System.NonSerialized] int next = -1;

		// Starts at the first point; the points are read live each frame.
		public void StartMove()
		{
			transform.position = waypoints[0].position;
			next = 1;
		}
		public void Stop() => next = -1;

		void Update()
		{
			float step = speed * Time.deltaTime;
			while (next > 0 && next < waypoints.Length && step > 0)
			{
				Vector3 pos = transform.position, target = waypoints[next].position;
				float d = Vector3.Distance(pos, target);
				transform.position = Vector3.MoveTowards(pos, target, step);
				step -= d;
				if (step >= 0) next++;
			}
			if (next >= waypoints.Length) next = -1;
		}
	}
}
