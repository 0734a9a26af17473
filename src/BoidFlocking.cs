/*
 * Moves one fish of a flock and handles its look. Each frame it first fades any hit flash. It then
 * adds a steering force to its Rigidbody2D velocity, weighted by the owning BoidController's
 * coefficients, and caps the result at the controller's speed. SetSetting applies a SkinSetting,
 * which sets food-chain rank, capture, animator, trail and blood, and adds the boid to the static
 * AllBoids list. DestroyBoid takes it out of its controller and that list, then returns the object
 * to the pool. KillBoid, and the shark-mode branch of steer, read setting without a null check, so
 * they expect SetSetting to have run.
 */
using UnityEngine;
using static Obdevel.Game;
using System.Collections.Generic;

public class BoidFlocking : MonoBehaviour
{
    /// <summary>
    /// Holds every boid that has been through SetSetting. DestroyBoid and OnDestroy remove entries,
    /// and KillBoid's trigger lookup searches this list.
    /// </summary>
    public static List<BoidFlocking> AllBoids = new List<BoidFlocking>();
    internal Transform m_transform;
    /// <summary>
    /// The player's boids rank 8 while shark mode is on; other boids use their skin's rank, or 0
    /// when they have no setting. KillBoid compares these ranks to decide who can eat whom.
    /// </summary>
    public int FoodChainIndex
    {
        get
        {
            int index = 0;
            if (controller.m_isPlayer && GameController.SharkMode)
            {
                index = 8;
            }
            else if (setting != null)
            {
                index = setting.m_foodChainIndex;
            }
            return index;
        }
    }

    public bool CanCapture
    {
        get
        {
            return setting != null && setting.m_canCapture;
        }
    }

    public Animator m_animator;
    public TrailRenderer m_trail;
    public Material m_defaultTrailMaterial;

    public Transform m_root;
    public Transform m_flip;

    public Renderer m_renderer;

    /// <summary>
    /// Shared by all instances; each Awake takes the next value, so fish created later get a higher
    /// sortingOrder and draw above earlier ones.
    /// </summary>
    private static int _count;

    void Awake()
    {
        // Gives each fish its own starting point on the wander circle used by randomize.
        _wanderAngle = UnityEngine.Random.Range(0f, 360f);
        m_transform = transform;
        // m_root and m_flip fall back to this transform, so later code can use them without null
        // checks.
        if (m_root == null)
        {
            m_root = m_transform;
        }
        if (m_flip == null)
        {
            m_flip = m_transform;
        }

        NotificationSystem.Subscribe(this);
        _index = _count++;
        if (m_renderer != null)
        {
            m_renderer.sortingOrder = _index;
        }
    }
    /// <summary>
    /// Swaps in the skin's animator controller and jumps straight to Idle. The trail falls back to
    /// m_defaultTrailMaterial when the skin has no trail material. The trail offset is always
    /// applied.
    /// </summary>
    public void SetSetting(SkinSetting p_setting)
    {
        setting = p_setting;
        if (m_animator != null && setting.m_animator != null)
        {
            m_animator.runtimeAnimatorController = setting.m_animator;
            m_animator.CrossFade("Idle", 0);
        }
        if (m_trail != null)
        {
            if (m_trail.material != setting.m_trail)
            {
                if (setting.m_trail == null)
                {
                    m_trail.material = m_defaultTrailMaterial;
                }
                else
                {
                    m_trail.material = setting.m_trail;
                }
            }
            m_trail.transform.localPosition = setting.m_trailOffset;
        }
        // The Contains check keeps a pooled boid that gets SetSetting again from being listed
        // twice.
        if (!AllBoids.Contains(this))
        {
            AllBoids.Add(this);
        }
    }
    void OnDestroy()
    {
        AllBoids.Remove(this);
    }
    /// <summary>
    /// Spawns a pooled capture feedback that follows this fish, at double scale in shark mode.
    /// Unless p_flash is false, it also starts a 0.7 s flash that UpdateFlash fades out.
    /// </summary>
    public void Blink(string p_text, bool p_flash = true)
    {
        if (Data.m_feedbackCapture != null)
        {
            var fb = PoolManager.SpawnObject(Data.m_feedbackCapture,
                                             m_transform.position, Quaternion.identity);
            if (GameController.SharkMode)
            {
                fb.transform.localScale = Vector3.one * 2;
            }
            else
            {
                fb.transform.localScale = Vector3.one;
            }
            var scoreDispl = fb.GetComponent<ScoreIncrementDisplay>();
            if (scoreDispl != null)
            {
                scoreDispl.SetText(p_text);
            }
            var followTarget = fb.GetComponent<FollowTarget>();
            followTarget.SetTarget(m_transform);
        }

        if (p_flash)
        {
            if (m_renderer != null)
            {
                // A material copy of its own means that setting _FlashAmount affects only this
                // fish; a flash still running keeps its copy. UpdateFlash destroys the copy and puts
                // the shared fish material back once the flash ends.
                if (_flash <= 0)
                    m_renderer.material = Instantiate(Data.m_materialFishFlash);
            }
            // Each Blink restarts the countdown at 0.7 even mid-flash. At 60 fps, UpdateFlash
            // takes about 42 frames to reach zero.
            _flash = .7f;
        }
    }
    /// <summary>
    /// Only the skin with id 91 reacts. Shark mode sets its trail width to 6 and its scale to 2.5;
    /// leaving shark mode sets 3 and 1.
    /// </summary>
    public void HandleEvent(UpdateSharkModeEvent p_event)
    {
        if (setting != null && setting.m_id == 91)
        {
            if (GameController.SharkMode)
            {
                m_trail.startWidth = 6;
                m_trail.endWidth = 6;
                m_transform.localScale = Vector3.one * 2.5f;
            }
            else
            {
                m_trail.startWidth = 3;
                m_trail.endWidth = 3;
                m_transform.localScale = Vector3.one;
            }
        }
    }
    public void OnEnable()
    {
        ResetTrail();
    }
    public void OnDisable()
    {
        DisableTrail();
    }
    /// <summary>
    /// Clears and hides the trail, then turns it back on 0.1 s later. Invoke finds EnableTrail by
    /// its name string, so renaming that method stops the trail from coming back.
    /// </summary>
    public void ResetTrail()
    {
        DisableTrail();
        Invoke("EnableTrail", .1f);
    }
    void DisableTrail()
    {
        if (m_trail != null)
        {
            m_trail.enabled = false;
            m_trail.Clear();
            m_trail.time = 0;
        }
    }
    /// <summary>
    /// A trail time of 1 keeps about one second of trail behind the fish; DisableTrail sets it to
    /// 0.
    /// </summary>
    void EnableTrail()
    {
        if (m_trail != null)
        {
            m_trail.enabled = true;
            m_trail.Clear();
            m_trail.time = 1;
        }
    }
    void Update()
    {
        UpdateFlash();
        UpdatePos();
    }
    /// <summary>
    /// Writes the remaining flash time to _FlashAmount, so the flash goes from 0.7 down to 0. Once
    /// it runs out, the per-fish material copy is destroyed and the shared fish material is put
    /// back.
    /// </summary>
    void UpdateFlash()
    {
        if (_flash > 0 && m_renderer != null)
        {
            _flash -= Time.deltaTime;
            m_renderer.material.SetFloat("_FlashAmount", _flash);
            if (_flash <= 0)
            {
                Destroy(m_renderer.material);
                m_renderer.material = Data.m_materialFish;
            }
        }
    }
    /// <summary>
    /// Spawns blood only when the skin has a blood texture and the fish is closer than
    /// LevelGenerator.m_distanceMin (70) to the player's flock centre. After that it always calls
    /// DestroyBoid.
    /// </summary>
    public void KillBoid()
    {
        if (setting.m_blood != null)
        {
            float dist = Vector3.Distance(m_transform.position,
                                          BoidController.m_playerBoidController.flockCenter);
            if (dist < LevelGenerator.m_distanceMin)
            {
                var blood = PoolManager.SpawnObject(Data.m_blood, m_transform.position, Quaternion.identity);
                blood.GetComponent<ParticleSystemRenderer>().material.SetTexture("_MainTex", setting.m_blood);
            }
        }
        DestroyBoid();
    }
    /// <summary>
    /// The object goes back to the pool rather than being destroyed, so the removal in OnDestroy
    /// does not run on this path.
    /// </summary>
    public void DestroyBoid()
    {
        if (controller != null)
        {
            controller.RemoveBoid(this);
        }
        AllBoids.Remove(this);
        PoolManager.ReleaseObject(gameObject);
    }
    /// <summary>
    /// Adds steer times deltaTime to the current velocity and caps its length at controller.Speed.
    /// For example, speed 10 and velocity (8, 8), with length 11.3, become about (7.07, 7.07). A
    /// speed of 0 or less stops the body.
    /// </summary>
    void UpdatePos()
    {
        if (controller != null)
        {
            if (controller.Speed > 0)
            {
                _rigidBodyVelocity = m_rigidbody.velocity;
                _rigidBodyVelocity += steer() * Time.deltaTime;


                float speed = controller.Speed;

                if (_rigidBodyVelocity.magnitude > speed)
                {
                    _rigidBodyVelocity = _rigidBodyVelocity.normalized * speed;
                }

                // Below a speed of 2, the fish keeps its previous rotation and flip.
                if (_rigidBodyVelocity.magnitude > 2)
                {
                    _orientation = Mathf.Atan2(_rigidBodyVelocity.y, _rigidBodyVelocity.x) * Mathf.Rad2Deg;
                    m_rigidbody.MoveRotation(_orientation);
                    _scale = m_flip.localScale;
                    // Atan2 gives -180 to 180 degrees, and values beyond ±90 mean the fish is
                    // heading left. For example, velocity (-3, 1) gives about 161.6 degrees, so y
                    // scale becomes -1 and the sprite is not drawn upside down.
                    if (_orientation < -90 || _orientation > 90)
                    {
                        _scale.y = -1;
                    }
                    else
                    {
                        _scale.y = 1;
                    }
                    m_flip.localScale = _scale;
                }
                m_rigidbody.velocity = _rigidBodyVelocity;
            }
            else
            {
                m_rigidbody.velocity = Vector2.zero;
            }
        }
    }
    /// <summary>
    /// Wander force: a circle centred randomizeCircleDistance ahead along the velocity, plus a
    /// point on its rim of randomizeCircleRadius. The angle of that point drifts by up to
    /// ±randomizeAngleChange each frame.
    /// </summary>
    private void randomize()
    {
        if (controller != null && controller.coefRandomize > 0)
        {
            _randomizeCircle = _rigidBodyVelocity.normalized * controller.randomizeCircleDistance;
            _wanderAngle += Random.Range(-controller.randomizeAngleChange, controller.randomizeAngleChange);
            _displacement = Vector3.up * controller.randomizeCircleRadius;
            _displacement.x = Mathf.Cos(_wanderAngle * Mathf.Deg2Rad) * controller.randomizeCircleRadius;
            _displacement.y = Mathf.Sin(_wanderAngle * Mathf.Deg2Rad) * controller.randomizeCircleRadius;
            _randomize.x = _randomizeCircle.x + _displacement.x;
            _randomize.y = _randomizeCircle.y + _displacement.y;
        }
    }
    /// <summary>
    /// Pulls toward the flock centre (cohesion).
    /// </summary>
    private void center()
    {
        if (controller != null && controller.coefCenter > 0)
        {
            _center = controller.flockCenter - transform.localPosition;
        }
    }
    /// <summary>
    /// Difference between the flock's average velocity and this fish's velocity (alignment).
    /// </summary>
    private void velocity()
    {
        if (controller != null && controller.coefVelocity > 0)
        {
            _velocity.x = controller.flockVelocity.x - _rigidBodyVelocity.x;
            _velocity.y = controller.flockVelocity.y - _rigidBodyVelocity.y;
        }
    }

    /// <summary>
    /// Unlike the other forces, this one accepts a negative coefTarget. The pull is dropped when
    /// the target is farther than threasholdTarget, if that threshold is positive. m_hasTarget is
    /// true only while the pull is non-zero.
    /// </summary>
    private void target()
    {
        if (controller.m_target != null && controller.coefTarget != 0)
        {
            _target = controller.m_target.localPosition - transform.localPosition;
            if (controller.threasholdTarget > 0 && _target.magnitude > controller.threasholdTarget)
            {
                _target = Vector3.zero;
            }
        }
        else
        {
            _target = Vector3.zero;
        }
        m_hasTarget = _target.magnitude > 0;
    }
    /// <summary>
    /// Copies the controller's direction vector, which LeftRightMove writes for the player flock.
    /// </summary>
    private void direction()
    {
        if (controller != null && controller.coefDirection > 0)
        {
            _direction = controller.m_directionVector;
        }
    }
    /// <summary>
    /// Refreshes each force, then sums them with the controller's weights. _separation is read here
    /// but never written in this class.
    /// </summary>
    Vector2 steer()
    {
        randomize();
        center();
        velocity();
        target();
        direction();

        _steer = _center * controller.coefCenter
            + _velocity * controller.coefVelocity
            + _randomize * controller.coefRandomize
            + _separation * controller.coefSeparation
            + _direction * controller.coefDirection;

        if (controller.m_target != null)
        {
            // In shark mode, any skin whose id is not -1 has its target vector reversed, so it
            // steers away from the target. For example, target (10, 0) with coefTarget 2 adds
            // (-20, 0).
            if (GameController.SharkMode && setting.m_id != -1)
            {
                _target *= -1;
            }
            _steer += _target * controller.coefTarget;
        }

        return _steer;
    }
    internal BoidController controller;
    internal Rigidbody2D m_rigidbody;

    internal Vector2 _separation;
    internal bool m_hasTarget;
    internal SkinSetting setting;
    private Vector3 _scale;
    private float _orientation;
    private Vector2 _randomize;
    private Vector2 _center;
    private Vector2 _velocity;
    private Vector2 _target;
    private Vector2 _direction;
    private Vector2 _steer;
    private Vector2 _rigidBodyVelocity;
    private float _wanderAngle;
    private Vector3 _randomizeCircle;
    private Vector3 _displacement;
    /// <summary>
    /// Remaining flash time in seconds; 0 or less means no flash and no material copy.
    /// </summary>
    private float _flash;
    private int _index;
}
