using UnityEngine;

public class AudioPeer : MonoBehaviour
{
    public static AudioPeer Instance { get; private set; }

    // How loud the music is, from 0 to 1 of the loudest heard so far.
    public float _AmplitudeBuffer { get; private set; }

    [SerializeField] private float _fallPerSecond = 1f;
    private AudioSource _audioSource;
    private readonly float[] _samples = new float[512];
    private float _amplitudeHighest;

    void Awake()
    {
        Instance = this;
        _audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        _audioSource.GetOutputData(_samples, 0);
        float amplitude = 0;
        foreach (var sample in _samples)
        {
            amplitude += Mathf.Abs(sample);
        }
        amplitude /= _samples.Length;
        if (amplitude > _amplitudeHighest)
        {
            _amplitudeHighest = amplitude;
        }
        float amplitudeNow = _amplitudeHighest > 0 ? amplitude / _amplitudeHighest : 0;
        // Rises with the sound at once, but falls toward a quieter one gradually.
        _AmplitudeBuffer = Mathf.Max(amplitudeNow, _AmplitudeBuffer - _fallPerSecond * Time.deltaTime);
    }
}
