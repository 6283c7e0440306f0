/*
 * Every timewaiting seconds it picks a random child, and while the shared audio amplitude exceeds
 * MidValue it starts that child's particle system unless it is already playing.
 */
using UnityEngine;

public class FireEffect : MonoBehaviour
{
    [SerializeField] float _factor = 1f;
    [SerializeField] private float Radius, Amp;
    public float MidValue;

    int index=0;
    [SerializeField]float timewaiting;
    float timewait=0;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Amp= AudioPeer.Instance._AmplitudeBuffer;
        if (Time.time > timewait)
        {
            timewait = Time.time + timewaiting;
            index = UnityEngine.Random.Range(0, transform.childCount);
        }
        
       
        // Needs at least one child that has a ParticleSystem.
        if(Amp>MidValue&&!transform.GetChild(index).GetComponent<ParticleSystem>().isPlaying)
              transform.GetChild(index).GetComponent<ParticleSystem>().Play();
    }
}
