/*
 * Lets the character pull an enemy bullet toward itself, hold it and fire it back along the mouse
 * aim. Update turns the mouse position into a flat aim direction, and FixedUpdate uses it to run a
 * state machine. While searching, it scans for the nearest enemy bullet inside a cone around that
 * aim and claims it. It then draws the bullet in, and once the bullet arrives it is held above the
 * character. Attract starts a search, captureBullet lets other code skip straight to holding, and
 * Shoot launches the held bullet and returns to idel.
 */
using System;
using UnityEngine;

public class BulletVacuum : MonoBehaviour
{
    /// <summary>
    /// The search covers a sphere of this radius and a cone of this total width in degrees around
    /// the aim, so 70 accepts bullets up to 35 degrees to either side.
    /// </summary>
    public float radius = 2.5f;
    public float angle = 70f;
    [Header("Shooting Force")]
    public float mShootingSpeed = 10;
    [Header("Attract Ratio")]
    public float attractRatio = 0.1f;
    public float attractSpeed = 0.5f;
    public float jellyRatio = 0.2f;

    public targetPointer targetPointer;
    private GameObject _bullet;
    private Vector3 _direction;
    private float _targetAngle;

    /// <summary>
    /// The states run idel, searching, found, captured, then back to idel on Shoot; FixedUpdate
    /// depends on this order, since both idel and searching pass its &lt;= searching test.
    /// </summary>
    public enum VaccumStatus
    {
        idel,
        searching,
        found,
        captured
    }
    public VaccumStatus status = VaccumStatus.idel;

    // Start is called before the first frame update
    void Start()
    {
        if (targetPointer != null) {
                targetPointer.Stop();
        }
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 position = Input.mousePosition;
        // Taking the character's screen depth makes ScreenToWorldPoint return the mouse point at
        // the character's distance from the camera.
        position.z = Camera.main.WorldToScreenPoint(transform.position).z;
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(position);
        _direction = mousePos - transform.position;
        // Dropping y keeps the aim horizontal, so a height difference between the mouse point and
        // the character never tilts the direction.
        _direction.y = 0;
        _direction = Vector3.Normalize(_direction);

        _targetAngle = Mathf.Atan2(_direction.y, _direction.x);

    }

    private void FixedUpdate()
    {
        Debug.Log("status:"+ (int)status);
        // The scan runs in idel as well as searching, so the target pointer follows the nearest
        // candidate even before Attract is called.
        if(status <= VaccumStatus.searching)
        {
            var list = Physics.OverlapSphere(transform.position, radius);
            Collider closesttarget = null;
            // A start of 200 times the radius ensures that any collider returned by the sphere
            // query beats it.
            float closestDistance = radius * 200;

            foreach (Collider target in list)
            {
                Debug.Log(target.name);

                BulletControl bc = target.gameObject.GetComponent<BulletControl>();
                if (bc != null)
                {
                    // Bullets already owned by the player are skipped, so a bullet that has been
                    // claimed or fired is never picked again.
                    if (!bc.isPlayer())
                    {
                        var targetdirection = target.gameObject.transform.position - transform.position;
                        targetdirection.y = 0;
                        Debug.Log("_direction" + _direction + " direction" + targetdirection);
                        Debug.Log(target.name+"  angle:"+ Mathf.Abs(Vector3.Angle(_direction, targetdirection)));

                        if (Mathf.Abs(Vector3.Angle(_direction, targetdirection)) <= angle / 2)
                        {
                            var distance = targetdirection.magnitude;
                            if (distance < closestDistance)
                            {
                                closestDistance = distance;
                                closesttarget = target;
                            }
                        }
                    }
                }
            }

            if (closesttarget != null)
            {
                _bullet = closesttarget.gameObject;
                if (targetPointer != null)
                {
                    targetPointer.Target(_bullet);
                }
            }
            else
            {
                _bullet = null;
                if (targetPointer != null) {
                    targetPointer.Stop();
                }
            }
        }

        // The target is claimed at once and given to the player, which makes the scan above skip
        // it, and the move to found stops further scanning.
        if (status == VaccumStatus.searching && _bullet != null) {
            if (targetPointer != null) {
                targetPointer.Stop();
            }
            status = VaccumStatus.found;
            var bc = _bullet.GetComponent<BulletControl>();
            bc.setPlayer(true);
            bc.Capture();
        }

        var attractPosition = transform.position + 1.5f*Vector3.up;

        if (status == VaccumStatus.found)
        {
            float attractSpeedTime = attractSpeed * Time.fixedDeltaTime;
            // Each step moves the bullet attractSpeed*fixedDeltaTime, for example 0.5*0.02 = 0.01
            // units; once it is closer than one step it snaps to the hold point 1.5 units above
            // the character.
            if ((_bullet.transform.position - transform.position).magnitude < attractSpeedTime)
            {
                _bullet.transform.position = attractPosition;
                GetComponent<CharaterControl>().jelly.ApplyJelly(jellyRatio);
                GetComponent<CharaterControl>().rayParticle.Play();
                status = VaccumStatus.captured;
            }
            else
            {
                var direction = (transform.position - _bullet.transform.position).normalized;
                _bullet.GetComponent<Rigidbody>().MovePosition(_bullet.transform.position + direction * attractSpeedTime);
                _bullet.GetComponent<Rigidbody>().velocity = direction * attractSpeedTime;
            }
        }

        if (status == VaccumStatus.captured)
        {
            GetComponent<CharaterControl>().jelly.ApplyJelly(jellyRatio, float.NaN);
            // Adding one step of the character's velocity puts the bullet where the character will
            // be after the step, so it keeps up with a moving character.
            _bullet.transform.position = attractPosition + GetComponent<Rigidbody>().velocity * Time.fixedDeltaTime;
        }
    }

    /// <summary>
    /// Attract only starts a search from idel, so calls made while a bullet is being pulled or held
    /// are ignored.
    /// </summary>
    public void Attract() {
        if (status == VaccumStatus.idel) {
            status = VaccumStatus.searching;
        }
    }

    /// <summary>
    /// The gizmo cone is built around the transform's right axis, rotated by half the angle each
    /// way about its up axis.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        var position = transform.position;
        Gizmos.DrawWireSphere(position, radius);
        var right = transform.right;
        Gizmos.DrawRay(position, Vector3.Normalize(Quaternion.AngleAxis((angle / 2), transform.up)*right)*radius);
        Gizmos.DrawRay(position, Vector3.Normalize(Quaternion.AngleAxis((-angle / 2), transform.up) * right) * radius);
    }

    /// <summary>
    /// Returns false when idel or when obj is not the current target; otherwise it skips the pull
    /// and holds the bullet.
    /// </summary>
    public bool captureBullet(GameObject obj)
    {
        if (status == VaccumStatus.idel || obj != _bullet)
            return false;
        status = VaccumStatus.captured;
        return true;
    }

    /// <summary>
    /// With mShootingSpeed 10 and aim (1,0,0), the bullet leaves at (10,0,0) and the character
    /// recoils at (-4,0,0).
    /// </summary>
    public bool Shoot()
    {
        if (_bullet != null) 
        {
            var bullet = _bullet.GetComponent<BulletControl>();
            bullet._isNeutral = false;
            var velocity = _direction * mShootingSpeed;
            GetComponent<Rigidbody>().velocity = -velocity * 0.4f;
            GetComponent<CharaterControl>().shootParticle.Play();
            bullet.Launch(transform.position, velocity);


            //play audio
            GetComponent<AudioSource>().time = 0.11f;
            GetComponent<AudioSource>().Play();
            
        }
        // The reset and the true result happen even with no bullet held, so every Shoot call ends
        // in idel.
        _bullet = null;
        status = VaccumStatus.idel;

        return true;
    }
}
