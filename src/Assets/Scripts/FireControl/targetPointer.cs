/*
 * Keeps this object hovering above a chosen target each frame with a sine bob. Target starts the
 * following, and Stop clears the target and parks the object far below the scene.
 */
using UnityEngine;

public class targetPointer : MonoBehaviour
{
    public float yOffset = 0.6f;
    private GameObject _target;
    private bool _targeting = false;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (_targeting && _target != null)
        {
            // Bobs 0.15 units around yOffset, at about 0.64 cycles per second.
            transform.position = _target.transform.position + Vector3.up * (yOffset + 0.15f * Mathf.Sin(Time.time * 4f));
        }
        
    }

    public void Target(GameObject obj)
    {
        _targeting = true;
        _target = obj;
    }
    public void Stop()
    {
        _target = null;
        _targeting = false;
        transform.position = new Vector3(0f, -100000f, 0f);
    }
}
