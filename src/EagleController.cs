/*
 * Moves an enemy flyer through patrol, attack and retreat states. It patrols at preyHeight toward
 * points preyGap to either side of the enemy transform. After it has had a clear line to the enemy
 * for enough steps, it dives at that transform's position, then climbs back toward where the dive
 * began. Prey sets a patrol target, Attack records its start point and targets the enemy, and
 * Retreat restarts the attack timer and reverses direction; each of them also sets the animator's
 * idle and charge flags. Touching the ground, a ground linecast hit or a Player trigger all start
 * a retreat.
 */
using UnityEngine;

public class EagleController : MonoBehaviour
{
    [SerializeField]
    private float preySpeed = 7;
    [SerializeField]
    private float preyHeight = 10;
    [SerializeField]
    private float preyGap = 20;

    [SerializeField]
    private float attackSpeed = 20;
    [SerializeField]
    private float attackGap = 5;
    [SerializeField]
    private int timeBetweenAttacks = 5;

    [SerializeField]
    private Transform enemy;
    [SerializeField]
    private Transform leftGroundCheck;
    [SerializeField]
    private Transform rightGroundCheck;
    [SerializeField]
    private Transform midGroundCheck;

    private SpriteRenderer spriteRenderer;
    private Animator animator;

    /// <summary>
    /// Holds the point that the current state moves toward; Prey, Attack and Retreat set it.
    /// </summary>
    private Vector2 target;
    private States currentState;

    private bool preyRight;
    /// <summary>
    /// Counts the steps that had a clear line while an attack was not yet allowed; it goes back to
    /// 0 after each attack.
    /// </summary>
    private int spotCounter;
    private float timeOfLastAttack;
    private Vector2 lastAttackPosition;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        preyRight = true;
        Prey();
        timeOfLastAttack = Time.time;
    }
    
    void FixedUpdate()
    {
        switch (currentState)
        {
            case States.PREY:
                if (HasClearLineOnPlayer())
                {
                    AttackIfAble();
                }
                MoveTowards(target, preySpeed);

                // Arrival is judged on x alone, in the patrol direction. Reaching the target flips
                // the direction and picks the other side of the enemy: with the enemy at x 3 and
                // preyGap 20, the targets are 23 and then -17.
                if ((preyRight && transform.position.x >= target.x) || (!preyRight && transform.position.x <= target.x))
                {
                    SwitchDirection();
                    Prey();
                }
                break;
            case States.ATTACK:
                MoveTowards(target, attackSpeed);
                // Exact equality works here because Vector2.MoveTowards returns the target itself
                // once the target is within one step.
                if(transform.position.x == target.x && transform.position.y == target.y)
                {
                    Retreat();
                }
                break;
            case States.RETREAT:
                MoveTowards(target, preySpeed);
                // Retreat ends at preyHeight, or at lastAttackPosition's height if that is lower.
                if(transform.position.y >= preyHeight || transform.position.y >= target.y)
                {
                    SwitchDirection();
                    Prey();
                }
                break;
        }
        // Runs after the switch in every state; touching ground starts a retreat.
        if (HitTheGround())
        {
            Retreat();
        }
    }

    private void Prey()
    {
        float targetX;
        if (preyRight)
        {
            targetX = enemy.position.x + preyGap;
        }
        else
        {
            targetX = enemy.position.x - preyGap;
        }
        target = new Vector2(targetX, preyHeight);
        currentState = States.PREY;
        animator.SetBool("charge", false);
        animator.SetBool("idle", true);
    }

    private void AttackIfAble()
    {
        // An attack needs more than 10 counted sightings, a horizontal distance above attackGap,
        // and at least timeBetweenAttacks seconds since Start or since the last retreat began.
        if(spotCounter > 10 && Mathf.Abs(transform.position.x - enemy.position.x) > attackGap && Time.time - timeOfLastAttack >= timeBetweenAttacks)
        {
            // If the eagle has already passed the enemy in its patrol direction, it turns so that
            // preyRight and the sprite face the dive.
            if ((preyRight && transform.position.x > enemy.position.x) || (!preyRight && transform.position.x < enemy.position.x))
            {
                SwitchDirection();
            }
            Attack();
            spotCounter = 0;
        } else
        {
            spotCounter++;
        }
    }

    void Attack()
    {
        lastAttackPosition = transform.position;
        target = enemy.position;
        currentState = States.ATTACK;
        animator.SetBool("idle", false);
        animator.SetBool("charge", true);
    }

    void Retreat()
    {
        // Returning early stops repeated ground or player contacts from flipping the direction
        // again and restarting the attack timer.
        if (currentState == States.RETREAT)
        {
            return;
        }
        timeOfLastAttack = Time.time;
        target = lastAttackPosition;
        currentState = States.RETREAT;
        SwitchDirection();
        animator.SetBool("charge", false);
        animator.SetBool("idle", true);
    }

    void SwitchDirection()
    {
        preyRight = !preyRight;
        spriteRenderer.flipX = !spriteRenderer.flipX;
    }

    private bool HasClearLineOnPlayer()
    {
        return !Physics2D.Linecast(transform.position, enemy.position, 1 << LayerMask.NameToLayer("Structure"));
    }

    private bool HitTheGround()
    {
        return Physics2D.Linecast(transform.position, midGroundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
    }

    private void MoveTowards(Vector2 target, float speed)
    {
        transform.position = Vector2.MoveTowards(transform.position, target, speed * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Retreat();
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            Retreat();
        }
    }
}

enum States
{
    PREY,
    ATTACK,
    LOOK,
    RETREAT
}
