/*
 * Drives a Rigidbody enemy that wanders, drifts toward a nearby player, stumbles, hops at random
 * and sometimes makes a long super jump past the player. Update makes the random choices (stumble,
 * super-jump start, normal hop), using per-frame chances scaled by frame time. FixedUpdate
 * advances timers, checks the ground with a short downward raycast, and either counts down
 * super-jump preparation or walks. It also ends any jump that has lasted maxJumpTime. Both loops
 * share the isStumbling, isJumping, isSuperJumping and isPreparingSuperJump flags, and the
 * collision callbacks also write isGrounded. A super jump runs prepare, then perform, then lands
 * through CheckGrounded or ForceLanding.
 */
using UnityEngine;

public class UbogiyEnemy : MonoBehaviour
{
    [Header("Player Reference")]
    [Tooltip("Перетащите сюда объект игрока")]
    public Transform player; // Ссылка на игрока
    
    [Header("Movement Settings")]
    public float moveSpeed = 1.5f;
    public float changeDirectionTime = 2f;
    public float chaseDistance = 5f;
    public float chaseSpeedMultiplier = 1.2f;
    public float stumbleChance = 0.1f;
    
    [Header("Normal Jump Settings")]
    public float jumpChance = 0.3f;
    public float jumpForce = 3f;
    public float jumpForceRandomness = 2f;
    public float jumpDirectionRandomness = 0.7f;
    public float jumpCooldown = 0.3f;
    public float maxJumpTime = 1f;
    
    [Header("Super Jump Settings")]
    public float superJumpChance = 0.2f;
    public float superJumpForce = 10f;
    public float superJumpHeight = 5f;
    public float superJumpCooldown = 5f;
    public float superJumpPreparationTime = 0.5f;
    public float superJumpLandingRadius = 3f;
    
    private Vector3 randomDirection;
    private float directionTimer;
    private bool isStumbling;
    private float stumbleTimer;
    private Rigidbody rb;
    private bool isGrounded = true;
    private float jumpTimer;
    private float jumpAirTime;
    private bool isJumping;
    private bool isSuperJumping;
    private bool isPreparingSuperJump;
    private float superJumpTimer;
    private float preparationTimer;
    private Vector3 superJumpTarget;
    
    void Start()
    {
        // Проверка наличия игрока
        if (player == null)
        {
            GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
            if (playerObj != null)
            {
                player = playerObj.transform;
                Debug.LogWarning("Игрок не был назначен в инспекторе, но был найден по тегу 'Player'");
            }
            else
            {
                Debug.LogError("Игрок не найден! Назначьте игрока в инспекторе или убедитесь, что у него есть тег 'Player'");
            }
        }
        
        rb = GetComponent<Rigidbody>();
        if (rb == null)
        {
            rb = gameObject.AddComponent<Rigidbody>();
            Debug.LogWarning("Rigidbody был автоматически добавлен к врагу");
        }
        
        // Starts the wander timer full so the first random heading lasts a whole
        // changeDirectionTime.
        directionTimer = changeDirectionTime;
        randomDirection = GetRandomDirection();
    }
    
    void FixedUpdate()
    {
        if (player == null) return;
        
        // Timers advance before the ground check, so a jump's air time already includes this step
        // when the maxJumpTime test below runs.
        UpdateTimers();
        CheckGrounded();
        
        if (isPreparingSuperJump)
        {
            HandleSuperJumpPreparation();
        }
        else if (!isSuperJumping)
        {
            HandleMovement();
        }
        
        if (isJumping && jumpAirTime >= maxJumpTime)
        {
            ForceLanding();
        }
    }
    
    void Update()
    {
        if (player == null) return;
        
        if (isStumbling)
        {
            stumbleTimer -= Time.deltaTime;
            if (stumbleTimer <= 0f)
            {
                isStumbling = false;
            }
            return;
        }
        
        // The chance per frame is stumbleChance times frame time, which gives about stumbleChance
        // stumbles per second: 0.1 averages one every ten seconds. While stumbling, Update returns
        // early and HandleMovement does nothing, so the enemy neither walks nor hops.
        if (isGrounded && !isJumping && !isSuperJumping && !isPreparingSuperJump && Random.Range(0f, 1f) < stumbleChance * Time.deltaTime)
        {
            isStumbling = true;
            stumbleTimer = Random.Range(0.5f, 1.5f);
            return;
        }
        
        // superJumpTimer starts at 0, so a super jump is possible as soon as the player is within
        // chaseDistance.
        if (!isSuperJumping && !isPreparingSuperJump && isGrounded && superJumpTimer <= 0f)
        {
            float distanceToPlayer = Vector3.Distance(transform.position, player.position);
            if (distanceToPlayer < chaseDistance && Random.Range(0f, 1f) < superJumpChance * Time.deltaTime)
            {
                StartSuperJump();
            }
        }
        
        // The cooldown only runs while no super jump is in progress, because PerformSuperJump
        // resets it at launch.
        if (!isSuperJumping && !isPreparingSuperJump && superJumpTimer > 0f)
        {
            superJumpTimer -= Time.deltaTime;
        }
        
        if (!isSuperJumping && !isPreparingSuperJump)
        {
            TryJump();
        }
    }
    
    void StartSuperJump()
    {
        isPreparingSuperJump = true;
        preparationTimer = superJumpPreparationTime;
        // Stops the body so it stands still during the preparation delay.
        rb.velocity = Vector3.zero;
        
        Vector3 directionToPlayer = (player.position - transform.position).normalized;
        // The target lies superJumpLandingRadius beyond the player, on the far side from the
        // enemy, so the jump overshoots the player.
        superJumpTarget = player.position + directionToPlayer * superJumpLandingRadius;
        superJumpTarget.y = 0f; // Цель на уровне земли
    }
    
    void HandleSuperJumpPreparation()
    {
        preparationTimer -= Time.fixedDeltaTime;
        
        if (preparationTimer <= 0f)
        {
            isPreparingSuperJump = false;
            PerformSuperJump();
        }
    }
    
    void PerformSuperJump()
    {
        Vector3 jumpDirection = (superJumpTarget - transform.position).normalized;
        // The vertical part is replaced by superJumpHeight / superJumpForce before renormalizing.
        // With defaults on flat ground, (1, 0.5, 0) normalizes to about (0.89, 0.45, 0), so the 10
        // VelocityChange gives about 8.9 horizontal and 4.5 upward.
        jumpDirection.y = superJumpHeight / superJumpForce;
        jumpDirection.Normalize();
        
        rb.AddForce(jumpDirection * superJumpForce, ForceMode.VelocityChange);
        
        isSuperJumping = true;
        isJumping = true;
        jumpAirTime = 0f;
        superJumpTimer = superJumpCooldown;
    }
    
    void UpdateTimers()
    {
        // Called from FixedUpdate, where Time.deltaTime returns the fixed step.
        directionTimer -= Time.deltaTime;
        jumpTimer -= Time.deltaTime;
        
        if (isJumping)
        {
            jumpAirTime += Time.deltaTime;
        }
    }
    
    void CheckGrounded()
    {
        bool wasGrounded = isGrounded;
        // A landing counts only on the change from airborne to grounded while a jump is active.
        // Because the collision callbacks also set isGrounded, either source can supply that
        // change.
        isGrounded = Physics.Raycast(transform.position, Vector3.down, 0.2f);
        
        if (!wasGrounded && isGrounded && isJumping)
        {
            isJumping = false;
            isSuperJumping = false;
            jumpAirTime = 0f;
        }
    }
    
    void HandleMovement()
    {
        if (isStumbling) return;
        
        float distanceToPlayer = Vector3.Distance(transform.position, player.position);
        float currentSpeed = moveSpeed;
        
        if (distanceToPlayer < chaseDistance)
        {
            currentSpeed *= chaseSpeedMultiplier;
            
            // Scaled so that at a 0.02 s fixed step the chance is 0.3 × 0.02 × 60 = 0.36 per step.
            // Each hit blends half of the flat player direction into the heading, bending the
            // wander toward the player.
            if (Random.Range(0f, 1f) < 0.3f * Time.fixedDeltaTime * 60f)
            {
                Vector3 directionToPlayer = (player.position - transform.position).normalized;
                directionToPlayer.y = 0f;
                randomDirection = (randomDirection + directionToPlayer * 0.5f).normalized;
            }
        }
        
        if (directionTimer <= 0f)
        {
            randomDirection = GetRandomDirection();
            directionTimer = changeDirectionTime;
        }
        
        // MovePosition sets the position directly, so walking does not rely on forces or friction.
        rb.MovePosition(transform.position + randomDirection * currentSpeed * Time.fixedDeltaTime);
    }
    
    void TryJump()
    {
        if (!isGrounded || isJumping || jumpTimer > 0f) return;
        
        // At 60 fps the chance is 0.3 × (1/60) × 60 = 0.3 per frame. After a successful hop,
        // jumpCooldown blocks further tries.
        if (Random.Range(0f, 1f) < jumpChance * Time.deltaTime * 60f)
        {
            Jump();
            jumpTimer = jumpCooldown;
        }
    }
    
    Vector3 GetRandomDirection()
    {
        return new Vector3(
            Random.Range(-1f, 1f), 
            0f, 
            Random.Range(-1f, 1f)
        ).normalized;
    }
    
    void Jump()
    {
        // The force is clamped to at least 1. With defaults it falls between 1 and 5.
        float randomizedForce = Mathf.Max(1f, jumpForce + Random.Range(-jumpForceRandomness, jumpForceRandomness));
        // The upward component is fixed at 1 before normalizing, so the sideways spread of up to
        // ±0.7 tilts the hop but keeps it mostly upward.
        Vector3 jumpDirection = new Vector3(
            Random.Range(-jumpDirectionRandomness, jumpDirectionRandomness),
            1f,
            Random.Range(-jumpDirectionRandomness, jumpDirectionRandomness)
        ).normalized;
        
        rb.AddForce(jumpDirection * randomizedForce, ForceMode.VelocityChange);
        isJumping = true;
        jumpAirTime = 0f;
    }
    
    void ForceLanding()
    {
        // Only upward speed is removed. Falling and horizontal speed stay, and the enemy still has
        // to touch ground before TryJump allows another hop.
        rb.velocity = new Vector3(rb.velocity.x, Mathf.Min(rb.velocity.y, 0f), rb.velocity.z);
        isJumping = false;
        isSuperJumping = false;
        jumpAirTime = 0f;
    }
    
    void OnCollisionEnter(Collision collision)
    {
        // Only a grounded enemy turns away, by mirroring its wander heading off the first contact
        // normal and flattening it to horizontal.
        if (isGrounded)
        {
            randomDirection = Vector3.Reflect(randomDirection, collision.contacts[0].normal);
            randomDirection.y = 0f;
        }
    }
    
    void OnCollisionStay(Collision collision)
    {
        foreach (ContactPoint contact in collision.contacts)
        {
            // A contact whose normal is within about 60° of straight up counts as standing on
            // ground.
            if (Vector3.Dot(contact.normal, Vector3.up) > 0.5f)
            {
                isGrounded = true;
                break;
            }
        }
    }
    
    void OnCollisionExit(Collision collision)
    {
        // Any collision ending clears the flag, even a side contact, until the next raycast or
        // OnCollisionStay sets it again.
        isGrounded = false;
    }
}
