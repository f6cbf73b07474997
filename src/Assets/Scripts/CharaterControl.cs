/*
 * Turns mouse and keyboard input into movement, aiming and vacuum actions for a rigidbody
 * character. Update reads input each frame and stores the aim angle and the desired velocity in
 * fields, and FixedUpdate then applies them: it flips the horizontal scale, turns the three
 * particle systems and moves the rigidbody. Holding Fire1 attracts through the BulletVacuum, and
 * releasing it shoots. Start subscribes to the health controller's OnHealthChange event, so any
 * drop in health plays a jelly squash and pushes the nearby grass.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class CharaterControl : MonoBehaviour
{
    #region MoveSpeed

    public float mMoveSpeed = 16f;

    #endregion

    [Header("Camera")] public Camera cam;

    [Header("CharacterRigidBody")] public Rigidbody rb;

    private Vector3 _direction;
    private float _targetAngle;

    private Vector3 _movement;

    private HealthController _healthController;

    [Header("Vacuum Manager")]
    public BulletVacuum bv;

    [Header("Jelly")]
    public JellyEffect jelly;
    
    [Header("Particle")]
    public ParticleSystem particle;
    public ParticleSystem rayParticle;
    public ParticleSystem shootParticle;
    public GameObject hurtParticlePrefab;
        
    [Header("Grass Interact")]
    public GrassInteract grassInteract;

    void Start()
    {
        if (bv == null)
            bv = GetComponent<BulletVacuum>();   
        
        particle.Stop();
        rayParticle.Stop();
        shootParticle.Stop();
        
        if (GetComponent<HealthController>() != null)
        {
            _healthController = GetComponent<HealthController>();
            _healthController.OnHealthChange += onHurt;
        }
    }

    private void onHurt(int remain,int delta)
    {
        // Only damage reacts here, because a negative delta means health went down.
        if (delta < 0)
        {
            if (jelly != null)
            {
                jelly.ApplyJelly(0.8f,0f);
            }
            grassInteract.TryGrowGrass(gameObject, true, 1.8f, 0f);
            grassInteract.TryPushGrass(gameObject, 1.8f);
        }
    }
    
    void Update()
    {
        var mousePosition = Input.mousePosition;
        // Giving the mouse point the character's screen depth makes ScreenToWorldPoint return a
        // point in the character's depth plane instead of at the camera.
        mousePosition.z = cam.WorldToScreenPoint(this.transform.position).z;
        var characterFocus = cam.ScreenToWorldPoint(mousePosition);
        
        _direction = characterFocus - rb.position;
        // FixedUpdate reads this angle. A cursor straight to the right gives 0, so scale.x is 1,
        // and a cursor to the left gives about ±π, so scale.x is -1.
        _targetAngle = -Mathf.Atan2(_direction.y,_direction.x);
        
        _movement = Vector3.zero;

        _movement.x = Input.GetAxisRaw("Horizontal");
        _movement.z = Input.GetAxisRaw("Vertical");

        if (_movement.magnitude > 0)
        {
            // Normalizing stops diagonal input from moving faster: input (1,0,1) becomes length 16
            // instead of about 22.6.
            _movement = _movement.normalized * mMoveSpeed;
        }

        // The current vertical velocity goes into y, so the MovePosition step also carries the
        // fall or jump.
        _movement.y = rb.velocity.y;

        if (Input.GetButtonDown("Fire1"))
        {
            if (bv != null)
            {
                bv.Attract();
            }

            particle.Play();
        }

        if (Input.GetButtonUp("Fire1"))
        {
            if (bv != null)
            {
                bv.Shoot();
            }
            
            particle.Stop();
            rayParticle.Stop();
        }

        // This check runs every frame, so the suction particle stops as soon as something is
        // captured.
        if (GetComponent<BulletVacuum>().status == BulletVacuum.VaccumStatus.captured)
        {
            particle.Stop();
        }

        // A jump needs space held, ground within 1.5 units below, and vertical velocity no higher
        // than 0.001.
        if (Input.GetKey("space") && Physics.Raycast(transform.position, Vector3.down, (1.5f)) && rb.velocity.y <= 0.001f)
        {
            var temp = rb.velocity;
            // Setting y to 0.01 drops any downward speed before the impulse. Because 0.01 is above
            // the 0.001 limit, holding space cannot trigger a second jump on the next frame.
            temp.y = 0.01f;
            rb.velocity = temp;
            rb.AddForce(Vector3.up * 15f, ForceMode.Impulse);
            if (jelly != null)
            {
                jelly.ApplyJelly(0.5f,1f);
            }
        }
    }
    
    private void FixedUpdate() {

        var scale = transform.localScale;
        scale.x = Mathf.Abs(_targetAngle) < Mathf.PI/2 ? 1 : -1;
        transform.localScale = scale;
        
        // The angle is converted to degrees, offset by 90 and applied around the up axis, so the
        // particles point toward the cursor.
        var particleRotation = Quaternion.AngleAxis(_targetAngle * Mathf.Rad2Deg + 90f, Vector3.up);
        particle.transform.rotation = particleRotation;
        rayParticle.transform.rotation = particleRotation;
        shootParticle.transform.rotation = particleRotation;
        
        //Move
        rb.MovePosition(rb.position + _movement * Time.fixedDeltaTime);
    }
}
