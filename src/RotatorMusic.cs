/*
 * Each frame, sets this object's local z angle to the shared audio amplitude plus 0.75, clamped to
 * 0.75–1.5, times _factor.
 */
using UnityEngine;

public class RotatorMusic : MonoBehaviour
{
	[SerializeField]
	private AudioPeer _peer;

	[SerializeField]
	private float _factor = 1f;

	private void Start()
	{
	}

	private void Update()
	{
		Vector3 localEulerAngles = transform.localEulerAngles;
		localEulerAngles.z = Mathf.Clamp(AudioPeer.Instance._AmplitudeBuffer + 0.75f, 0.75f, 1.5f) * _factor;
		transform.localEulerAngles = localEulerAngles;
	}
}
