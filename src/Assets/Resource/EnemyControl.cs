/*
 * Makes an enemy walk toward the player on the horizontal plane and fire bullets at it while the
 * player is in range. FixedUpdate moves the transform directly, stops within stopDistance and
 * updates the _inrange flag. The flag is read by TryShoot, which runs on a repeating timer. The
 * animator is told which way to face and whether to walk or idle, and the grass under the enemy is
 * pushed after each frame.
 */
using UnityEngine;

public class EnemyControl : MonoBehaviour
{
    public Transform playerTransform;
    public float searchRange = 16;
    public float stopDistance = 4;
    public float moveSpeed = 0.1f;
    public float launchSpeed = 4;
    public GameObject bulletPrefab;
    public Transform launchPoint;

    private bool _inrange = false;
    private Vector3 _position = Vector3.zero;
    private Vector3 _movement = Vector3.zero;
    private Vector3 _direction = Vector3.zero;
    private Rigidbody _rb;
    private EnemyAnimator _animator;

    /// <summary>
    /// This property looks up the main camera's GrassInteract on every access.
    /// </summary>
    private GrassInteract grassInteract => Camera.main.GetComponent<GrassInteract>();
    // Start is called before the first frame update
    void Start()
    {
        _rb = GetComponent<Rigidbody>();
        _position = transform.position;
        if (playerTransform != null)
        {
            // The timer only starts when a player is assigned in the Inspector; SetPlayerTransform
            // starts another timer, at a 5 second rate, on each call.
            InvokeRepeating("TryShoot", 1, 0.9f);
        }

        _animator = GetComponentInChildren<EnemyAnimator>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void LateUpdate() {
        grassInteract.TryPushGrass(gameObject, 0.95f);
    }

    void FixedUpdate() {
        if (playerTransform != null)
        {
            _movement = Vector3.zero;
            var direction = playerTransform.position - transform.position;
            // Distance is taken before y is cleared, so stopDistance and searchRange include
            // height difference, while the move direction is flat.
            float distance = direction.magnitude;
            direction.y = 0;
            _direction = Vector3.Normalize(direction);

            if (_animator != null)
            {
                _animator.SetDirection(direction.x > 0);
            }

            if (distance > stopDistance)
            {
                _movement = _direction * moveSpeed;
            }
            _inrange = distance < searchRange;
        }
        // Movement is applied to the transform, not the Rigidbody, at moveSpeed units per fixed
        // step.
        _position = transform.position + _movement;
        transform.position = _position;
        if (_animator != null)
        {
            // Movement below 0.001, such as when stopped within stopDistance, counts as standing
            // still.
            if (_movement.magnitude >= 0.001)
            {
                _animator.Walk();
            }
            else
            {
                _animator.Idel();
            }
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, searchRange);
    }

    public void SetPlayerTransform(Transform transform)
    {
        playerTransform = transform;
        InvokeRepeating("TryShoot", 1, 5);
    }

    private void TryShoot() {
        if (_inrange)
        {
            Shoot();
        }
    }

    private void Shoot() {
        var bullet = Instantiate(bulletPrefab, launchPoint.position, Quaternion.identity).GetComponent<BulletControl>();
        bullet.setPlayer(false);
        // A normalized vector has length 1, so the bullet starts one unit from the enemy along its
        // flat aim, not at launchPoint.
        var pos = _direction * (Vector3.Normalize(launchPoint.position - transform.position).magnitude) + transform.position;
        bullet.Launch(pos, _direction * launchSpeed);
    }
}
