/*
 * Bobs the object up and down between its starting height and 0.5 units above it, moving at speed
 * units per second and reversing at either end.
 */
using UnityEngine;

public class Collectable : MonoBehaviour
{
    [SerializeField]
    float speed = 0.6f;
    float top;
    float bottom;
    bool goTop;

    void Start()
    {
        top = transform.position.y + 0.5f;
        bottom = transform.position.y;
        goTop = true;
    }

    void FixedUpdate()
    {
        if (goTop)
        {
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x, top), speed * Time.deltaTime);
        }
        else
        {
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x, bottom), speed * Time.deltaTime);
        }
        // The direction flips after the move, so the turn comes on the same step that reaches the
        // limit.
        if (goTop == true && transform.position.y >= top)
        {
            goTop = false;
        }
        if (goTop == false && transform.position.y <= bottom)
        {
            goTop = true;
        }
    }
}
