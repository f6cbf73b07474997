/*
 * Drives a projectile that may belong to the player or not. Launch places it and sets its
 * velocity, and for player shots it also spawns a P2 particle object that flies alongside. On a
 * trigger hit it ignores other bullets and offers itself to a BulletVacuum for capture. Unless it
 * is neutral, it then tries to hurt a HealthController, and a landed hit or a target without
 * health ends in grass effects, an impact effect and the bullet's destruction. Capture() suspends
 * all of this until the next Launch.
 */
using UnityEngine;

public class BulletControl : MonoBehaviour
{
    private bool _isPlayer = false;
    private bool _isCaptured = false;
    public bool _isNeutral = true;
    private Rigidbody rb;
    private FrameAnimation _animation;
    public GameObject P1;//P1 ray particle
    public GameObject P2;//P2 ray particle
    public GameObject PHurt;
    public GameObject PFire;
    GameObject water;//P2 ray particle
    /// <summary>
    /// Looked up on the main camera each time it is read, so a GrassInteract must be on that camera
    /// when a hit happens.
    /// </summary>
    private GrassInteract grassInteract => Camera.main.GetComponent<GrassInteract>();
    static readonly int IsPlayer = Animator.StringToHash("isPlayer");

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        _animation = GetComponentInChildren<FrameAnimation>();
        P2.GetComponent<ParticleSystem>().Stop();
    }

    void Update()
    {

    }

    void LateUpdate()
    {
    }


    public void setPlayer(bool isPlayer)
    {
        if (_animation != null) 
        {
            // Non-player bullets freeze on frame 0, and player bullets animate from frame 0.
            if (!isPlayer) _animation.gotoAndStop(0);
            if (isPlayer) _animation.gotoAndPlay(0);
        }
        _isPlayer = isPlayer;
    }
    public bool isPlayer()
    {
        return _isPlayer;
    }
    public bool isCaptured()
    {
        return _isCaptured;
    }
    public void Capture()
    {
        _isCaptured = true;
    }

    public void Launch(Vector3 position, Vector3 velocity)
    {
        // Clearing capture lets OnTriggerEnter react to hits again.
        _isCaptured = false;

        GetComponent<Rigidbody>().velocity = velocity;
        transform.position = position;
        if (!_isPlayer)
        {
            P1.GetComponent<ParticleSystem>().Play();
        }
        else
        {
            P1.GetComponent<ParticleSystem>().Stop();

            // The copy of P2 gets the same parent and velocity and is kept in water so a later hit
            // can halt it; it is destroyed after five seconds either way.
            var particle = Instantiate(P2, transform.parent);
            particle.GetComponent<Rigidbody>().velocity = velocity;
            particle.transform.position = transform.position;
            water = particle;

            Destroy(particle, 5);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("Obj" + other.gameObject.name);
        if (!_isCaptured)
        {
            if (other.gameObject.GetComponent<BulletControl>() != null)
            {
                return;
            }
            var vacuum = other.gameObject.GetComponent<BulletVacuum>();
            if (vacuum != null)
                if (vacuum.captureBullet(gameObject))
                {
                    Capture();
                    return;
                }

            if (_isNeutral)
            {
                return;
            }

            var hc = other.gameObject.GetComponentInChildren<HealthController>();
            if (hc != null)
            {
                Debug.Log("found");
                // A false result from Hurt leaves the bullet alive and skips every impact effect
                // below.
                if (!hc.Hurt(1, _isPlayer))
                {
                    return;
                }
            }
        }

        if(!_isCaptured)
        {
            if (water && water.GetComponent<Rigidbody>())
            {
                water.GetComponent<Rigidbody>().velocity *= 0;
                water.GetComponent<ParticleSystem>().Stop();
            }

            // Non-player bullets erase grass (isErase true) and player bullets grow it.
            grassInteract.TryGrowGrass(gameObject, !_isPlayer, 1.8f, 0.8f);
            grassInteract.TryPushGrass(gameObject, 1.8f);
            var ray = Instantiate(_isPlayer ? PHurt : PFire, transform.parent);
            ray.transform.position = transform.position;
            Destroy(ray, 5);
            Destroy(gameObject);
        }
    }
}
