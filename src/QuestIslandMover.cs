using UnityEngine;

/// <summary>
/// Brings a dragon-quest island in to its port on the map: enabled with the port set, it moves the
/// island there over frames and then switches itself off.
/// </summary>
public class QuestIslandMover : MonoBehaviour
{
	[SerializeField]
	private float mSpeed = 10f;

	public Vector3 Port { get; set; }

	private void Update()
	{
		transform.position = Vector3.MoveTowards(transform.position, Port, mSpeed * Time.deltaTime);
		if (transform.position == Port)
			enabled = false;
	}
}
