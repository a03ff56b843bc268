/*
 * Moves the player from keyboard input, tracks pickups and two hearts of health, and changes
 * scenes on trigger contacts. Update checks ground contact with a linecast, sets horizontal
 * velocity and facing from A/D or the arrow keys, and allows a jump only while grounded.
 * OnTriggerEnter2D counts PickUp objects into the x/6 display. It loads a later build index on the
 * Mottorad tag once six pickups are held, on losing the last heart, or on OutOfBounds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class PlayerController : MonoBehaviour
{
    private Rigidbody2D rigidBody;

    [SerializeField]
    private Transform groundCheck;
    [SerializeField]
    private int speed = 2;
    [SerializeField]
    private int jumpSpeed = 3;
    public int collectedPickups;
    private bool isGrounded;
    public Text countText;
    public Animator animator;
    
    private int maxHealth = 2;
    private int currentHealth;
    [SerializeField]
    private Image heart1_full;
    [SerializeField]
    private Image heart1_empty;
    [SerializeField]
    private Image heart2_full;
    [SerializeField]
    private Image heart2_empty;

    void Start()
    {
        rigidBody = GetComponent<Rigidbody2D>();

        SetCountText();

        currentHealth = maxHealth;

        // The Player and WorldCollider layers stop colliding, so the WorldCollider objects that
        // the camera linecasts against do not block the player's body.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("WorldCollider"));
    }

    void Update()
    {
        Vector3 scaler = transform.localScale;

        // isGrounded is set again every frame, before the jump check below reads it.
        if (Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground")) || Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Structure")))
        {
            isGrounded = true;
            animator.SetBool("isJumping", false);
        }
        else
        {
            animator.SetBool("isJumping", true);
            isGrounded = false;
        }

        if (Input.GetKey("a") || Input.GetKey("left"))
        {
            rigidBody.velocity = new Vector2(speed * -1, rigidBody.velocity.y);
            // The sign of the x scale sets facing, at a fixed size of 0.2; when no horizontal key
            // is held, the scale keeps its last sign.
            scaler.x = -0.2f;
        }
        else if (Input.GetKey("d") || Input.GetKey("right"))
        {
            rigidBody.velocity = new Vector2(speed, rigidBody.velocity.y);
            scaler.x = 0.2f;
        }
        else
        {
            rigidBody.velocity = new Vector2(0, rigidBody.velocity.y);
        }

        if (Input.GetKey("space") && isGrounded == true)
        {
            // A jump replaces only the y velocity and keeps the horizontal speed set above.
            rigidBody.velocity = new Vector2(rigidBody.velocity.x, jumpSpeed);
        }

        animator.SetFloat("Speed", Mathf.Abs(rigidBody.velocity.x));
        transform.localScale = scaler;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {

        if (other.CompareTag("PickUp"))
        {
            other.gameObject.SetActive(false);

            collectedPickups += 1;

            SetCountText();
        }
        if (other.CompareTag("Mottorad") && collectedPickups >= 6)
        {
            Debug.Log("Hallo");
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 2);
        }
        if (other.CompareTag("Eagle"))
        {
            currentHealth -= 1;
            animator.SetTrigger("hurt");
            // Health starts at maxHealth 2. The first Eagle hit leaves 1 and empties heart 2; the
            // second leaves 0, empties heart 1 and loads the next build index.
            if (currentHealth == 1)
            {
                heart2_full.gameObject.SetActive(false);
                heart2_empty.gameObject.SetActive(true);
            }
            else if (currentHealth == 0)
            {
                heart1_full.gameObject.SetActive(false);
                heart1_empty.gameObject.SetActive(true);
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
            }
        }

        if (other.CompareTag("OutOfBounds"))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }

    private void SetCountText()
    {
        countText.text = collectedPickups.ToString() + "/6";
    }
    
}
