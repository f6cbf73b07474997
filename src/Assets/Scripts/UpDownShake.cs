using UnityEngine;

public class UpDownShake : MonoBehaviour
{
    public float shakeRange = 2f;
    public float shakeSpeed = 3.5f;
    private Vector3 _position;
    
    // Start is called before the first frame update
    void Start()
    {
        _position = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 now = _position;
        now += Vector3.up * (Mathf.Cos(Time.time * shakeSpeed) * shakeRange);
        transform.position = now;
    }
}
