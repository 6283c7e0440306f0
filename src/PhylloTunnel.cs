/*
 * Moves the tunnel along z by the audio amplitude times _tunnelSpeed each frame, and keeps this
 * object _cameraDistance from it on z.
 */
using UnityEngine;

public class PhylloTunnel : MonoBehaviour
{
    public Transform _tunnel;
    public float _tunnelSpeed;
    public float _cameraDistance;

    void Update()
    {
        _tunnel.position = new Vector3(_tunnel.position.x, _tunnel.position.y, _tunnel.position.z + AudioPeer.Instance._AmplitudeBuffer * _tunnelSpeed);
        transform.position = new Vector3(transform.position.x, transform.position.y, _tunnel.position.z + _cameraDistance);
    }
}
