/*
 * Wobbles the object by stretching it in y and squeezing it in x along a sine wave whose strength
 * fades toward min_A. ApplyJelly raises the strength and can restart the wave.
 */
using UnityEngine;

public class JellyEffect : MonoBehaviour
{
    public float A = 0.1f;
    public float min_A = 0.1f;
    public float frequency = 1;
    public float dec = 0.01f;
    public float phi = 0.0f;
    
    /// <summary>
    /// A only grows here, to the larger of its current value and newA; a NaN phase keeps the
    /// current wave running without restarting it.
    /// </summary>
    public void ApplyJelly(float newA = 0.5f, float newPhi = 0)
    {
        A = Mathf.Max(A, newA);
        if(!float.IsNaN(newPhi))
            phi = -(Time.time * frequency) + newPhi;
            
    }
    

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The sine argument is time*frequency*pi, so frequency 1 gives one full wobble every 2
        // seconds.
        var p = Mathf.Sin((Time.time * frequency + phi) * Mathf.PI)*A;
        var newScale = transform.localScale;
        newScale.y = 1 + p;
        // Width is 1/(1+p) so the area stays near constant; p 0.5 gives height 1.5 and width about
        // 0.667.
        newScale.x = 1 / (1 + p);
        transform.localScale = newScale;

        // Each frame moves A a fraction dec of the way to min_A, so the fade depends on frame
        // rate.
        A = Mathf.Lerp(A, min_A,  dec);
    }
}
