/*
 * Moves the Player-tagged object's rigidbody from raw axis input along this object's own right and
 * up axes, and feeds the direction to that object's Animator.
 */
using UnityEngine;

public class Movement2D : MonoBehaviour
{
    public float moveSpeed = 0.5f;
    private float inputX;
    private float inputY;
    private Animator animator;
    private Rigidbody2D rigid;
    private float lastInputX;
    private float lastInputY;

    private GameObject player;
    private void Start()
    {
        player = GameObject.FindGameObjectsWithTag("Player")[0];
        animator = player.GetComponent<Animator>();
        rigid = player.GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        inputX = Input.GetAxisRaw("Horizontal");
        inputY = Input.GetAxisRaw("Vertical");

        // Normalizing keeps diagonal speed equal; e.g. right plus up gives about (0.71, 0.71),
        // times 0.5.
        Vector2 moveVelocity = (inputX * transform.right + inputY * transform.up).normalized;
        rigid.velocity = moveVelocity * moveSpeed;


        if (moveVelocity != Vector2.zero)
        {
            animator.SetBool("isMoving", true);
            // Stored only while moving, so when input stops the animator keeps the last facing.
            lastInputX = inputX;
            lastInputY = inputY;
            animator.SetFloat("lastInputX", lastInputX);
            animator.SetFloat("lastInputY", lastInputY);
        }
        else
        {
            animator.SetBool("isMoving", false);
        }

        animator.SetFloat("inputX", inputX);
        animator.SetFloat("inputY", inputY);
    }
}
