/*
 * Moves a spawn cap up from startDepth below its target to the target, releases an enemy there,
 * then sinks back down. _pos runs from 100 toward 0 and sets how far along the depth the cap sits.
 * Once it reaches 0, End fires and _pos starts growing again.
 */
using UnityEngine;

public class EnemyCap : MonoBehaviour
{
    public GameObject prefab;
    private Vector3 _target = Vector3.zero;
    private Vector3 _direction;
    private Animator _animator;
    private bool _ifMoveDown = false;

    public Transform playerTransform;
    public float startDepth = 80;
    public float arriveSpeed = 0.02f;

    public void SetTarget(Vector3 position) {
        _target = position;
    }

    // Start is called before the first frame update
    void Start()
    {
        // An unset target is zero, so the cap uses its placed position; a target set exactly at
        // the origin is treated the same way.
        if (_target == Vector3.zero) {
            _target = transform.position;
        }
        _direction = Vector3.up;
        transform.rotation = Quaternion.identity;
        _animator = GetComponent<Animator>();
        if (_animator != null)
            _animator.enabled = false;
        SetPos(_pos);
    }

    float _pos = 100.0f;
    void SetPos(float pos) {
        if(pos <= 0)
        {
            End();
        }
        // At _pos 100 the cap sits the full startDepth below the target, and at 50 it sits
        // halfway; negative values are clamped, so the cap rests on the target.
        transform.position = _target - _direction * (startDepth * (Mathf.Max(pos, 0) / 100.0f));
    }

    /// <summary>
    /// _ifMoveDown guards End, so only one enemy is spawned even though SetPos keeps being called.
    /// </summary>
    void End() {
        if (!_ifMoveDown) {
            _animator.enabled = true;
            var position = transform.position + Vector3.forward * 0.5f;
            var enemy = Instantiate(prefab, position, Quaternion.identity).GetComponent<EnemyControl>();
            if(enemy != null)
                enemy.playerTransform = playerTransform;

            _ifMoveDown = true;
        }
    }

    void FixedUpdate()
    {
        if (!_ifMoveDown)
        {
            _pos -= arriveSpeed;
        }
        else 
        {
            // Sinking at 0.12 per step is six times the default 0.02 arrival rate, so rising takes
            // 5000 steps and sinking back to full depth takes about 834.
            _pos += 0.12f;
        }
        SetPos(_pos);
    }
}
