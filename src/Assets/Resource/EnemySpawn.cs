/*
 * Keeps a spawner active while the player is within activateRange and spawns spawn caps around it
 * on a timer. Each fixed step switches the frame animation between the idle frames 0 to 2 and the
 * active frames 2 to 4. TrySpawn, repeating every spawnInterval seconds, only spawns while active.
 * It places each cap at a random point near the spawner and gives it that point as its target.
 */
using UnityEngine;

public class EnemySpawn : MonoBehaviour
{
    public float activateRange = 15;
    public float spawnRange = 12;
    public float spawnInterval = 4;
    public float yOffset = 2;
    public Transform playerTransform;
    public GameObject spawnPrefab;

    private FrameAnimation _animator;

    private enum Status
    {
        idel,
        active
    }
    private Status _status;

    // Start is called before the first frame update
    void Start()
    {
        if (playerTransform != null)
        {
            InvokeRepeating("TrySpawn", 0, spawnInterval);
        }
        _animator = GetComponentInChildren<FrameAnimation>();
        // _status defaults to idel, so this call passes the guard and leaves the animator as it
        // is.
        SetAnimationIdel();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void SetAnimationIdel()
    {
        // The guard makes repeated calls from FixedUpdate cost nothing and restart the animation
        // only on a real switch.
        if (_status != Status.idel)
        {
            _status = Status.idel;
            if (_animator != null)
            {
                _animator.start = 0;
                _animator.end = 2;
                _animator.gotoAndPlay(0);
            }
        }
    }
    void SetAnimationActive()
    {
        if (_status != Status.active)
        {
            _status = Status.active;
            if (_animator != null)
            {
                _animator.end = 4;
                _animator.start = 2;
                _animator.gotoAndPlay(2);
                Debug.Log("Set!!!");
            }
        }
    }

    void FixedUpdate()
    {
        if ((playerTransform.position - transform.position).magnitude < activateRange)
        {
            SetAnimationActive();
        }
        else
        {
            SetAnimationIdel();
        }
    }

    private void TrySpawn() {
        if (_status == Status.active)
        {
            SetAnimationActive();
            var randomDirection = Random.insideUnitSphere;
            randomDirection *= spawnRange;
            // Replacing y with yOffset puts every spawn at the same height; x and z stay within
            // spawnRange, for example up to 12 units from the spawner.
            randomDirection.y = yOffset;

            var cap = Instantiate(spawnPrefab, transform.position + randomDirection, Quaternion.identity).GetComponent<EnemyCap>();
            if(cap != null)
            {
                cap.playerTransform = playerTransform;
                // The cap is set to the very point where it was created, so it rises to that spot
                // from startDepth below.
                cap.SetTarget(transform.position + randomDirection);
            }
        }
    }

    void OnDrawGizmosSelected() 
    {
        Gizmos.DrawWireSphere(transform.position, activateRange);
    }
}
