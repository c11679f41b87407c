using UnityEngine;

/// <summary>
/// Lobbed by AccurateLob: flies from where it was spawned on an arc, lands on targetPosition, then
/// is destroyed.
/// </summary>
public class Bomb : MonoBehaviour
{
	public Vector3 targetPosition;
	public float flightTime = 1f;
	public float arcHeight = 3f;

	Vector3 startPosition;
	float elapsed;

	// Start runs after AccurateLob has set targetPosition, so the spawn point is read here.
	void Start ()
	{
		startPosition = transform.position;
	}

	void Update ()
	{
		elapsed += Time.deltaTime;
		float t = elapsed / flightTime;

		if (t >= 1f)
		{
			transform.position = targetPosition;
			Destroy(gameObject);
		}
		else
		{
			// The straight line to the target, lifted by a parabola that is zero at both ends.
			transform.position = Vector3.Lerp(startPosition, targetPosition, t) + Vector3.up * (arcHeight * 4f * t * (1f - t));
		}
	}
}
