/*
 * Moves the camera toward the player's x and y on each physics step, at a fixed z of -10, unless a
 * linecast from the camera to one of four edge markers hits a WorldCollider. When an edge is hit,
 * the camera still follows if the player is on the far side of the camera from that edge, so the
 * camera can move back inward but not past the bound.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField]
    private Transform top;
    [SerializeField]
    private Transform right;
    [SerializeField]
    private Transform bottom;
    [SerializeField]
    private Transform left;

    [SerializeField]
    private Transform player;

    [SerializeField]
    float speed = 2;

    void FixedUpdate()
    {
        // The checks run again on each call, so FollowPlayer can run twice in one step when two
        // edges are hit and the player is inward of both.
        if(!HitLeftBounds() && !HitTopBounds() && !HitRightBounds() && !HitBottomBounds()){
            FollowPlayer();
        }
        if(HitLeftBounds() && player.position.x > transform.position.x)
        {
            FollowPlayer();
        }
        if(HitTopBounds() && player.position.y < transform.position.y)
        {
            FollowPlayer();
        }
        if(HitRightBounds() && player.position.x < transform.position.x)
        {
            FollowPlayer();
        }
        if(HitBottomBounds() && player.position.y > transform.position.y)
        {
            FollowPlayer();
        }
    }

    private void FollowPlayer()
    {
        // MoveTowards limits each step to speed * deltaTime; for example, speed 2 with a 0.02 s
        // step moves the camera at most 0.04 units.
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(player.position.x, player.position.y, -10), speed * Time.deltaTime);
    }

    private bool HitLeftBounds()
    {
        return Physics2D.Linecast(transform.position, left.position, 1 << LayerMask.NameToLayer("WorldCollider"));
    }

    private bool HitTopBounds()
    {
        return Physics2D.Linecast(transform.position, top.position, 1 << LayerMask.NameToLayer("WorldCollider"));

    }

    private bool HitRightBounds()
    {
        return Physics2D.Linecast(transform.position, right.position, 1 << LayerMask.NameToLayer("WorldCollider"));
    }

    private bool HitBottomBounds()
    {
        return Physics2D.Linecast(transform.position, bottom.position, 1 << LayerMask.NameToLayer("WorldCollider"));
    }
}
