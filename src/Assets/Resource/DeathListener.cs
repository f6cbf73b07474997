/*
 * Plays a death sequence when the HealthController on the same object raises OnDeath. Each fixed
 * step then squashes the object's height, and after scaleFrameTotal steps it spawns an effect. It
 * then either destroys the object or freezes the game on a pause panel that can no longer resume.
 */
using UnityEngine;

public class DeathListener : MonoBehaviour
{
    HealthController _hc;
    bool _dying = false;
    public float scaleRatio = 0.9f;
    public int scaleFrameTotal = 60;
    public bool autoKill = true;
    public float yOffset = 1.0f;
    int currentFrame = 0;
    public GameObject prefab;
    public PausePanel panel;
    // Start is called before the first frame update
    void Start()
    {
        _hc = GetComponent<HealthController>();
        if (_hc != null) {
            _hc.OnDeath += Death;
        }
        _dying = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void FixedUpdate()
    {
        // Height is multiplied by scaleRatio every step, so 60 steps at 0.9 leave about 0.0018 of
        // the original.
        if (_dying && currentFrame < scaleFrameTotal) {
            var s = transform.localScale;
            s.y *= scaleRatio;
            transform.localScale = s;
            currentFrame++;
            if(currentFrame >= scaleFrameTotal)
            {
                var effect = Instantiate(prefab, transform.parent);
                effect.transform.position = transform.position + Vector3.up*yOffset;
                if (autoKill)
                {
                    Destroy(gameObject);
                }
                else
                {
                    // With autoKill off, canResume is set before Pause so the panel shows Restart
                    // and Cancel cannot close it.
                    if (panel)
                    {
                        panel.canResume = false;
                        panel.Pause();
                    }
                }
            }
        }
    }

    void Death() {
        _dying = true;
    }
}
