using System.Collections.Generic;
using UnityEngine;

public class MaterialMusic : MonoBehaviour
{
    [SerializeField] private List<Material> _materials;
    Color _colorMax = Color.white, _color = Color.white;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Hue sweeps yellow to red once per second, then jumps back.
        _colorMax = Color.Lerp(Color.yellow, Color.red, Time.time % 1);
        // The 0.25 keeps outlines lit in silence; Lerp clamps, so loud passages saturate.
        _color = Color.Lerp(Color.black, _colorMax, AudioPeer.Instance._AmplitudeBuffer + 0.25f);
        foreach (var item in _materials)
        {
            item.SetColor("_SolidOutline", _color);
        }
    }
}
