/*
 * Drives an enemy through swappable states. Start enters IdleState, each Update runs the current
 * state's Execute, and the states hand over through ChangeState and act through Move,
 * ChangeDirection and ThrowProjectile. The trigger handlers keep Target set while a Player-tagged
 * collider is inside, and pass every trigger entry on to the current state.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    private IEnemyState currentState;

    [SerializeField]
    private float movementSpeed;
    private bool facingRight = true;

    // 投掷
    [SerializeField]
    private float throwRange;
    public GameObject projectile;

    /// <summary>
    /// The Player while it is inside the enemy's trigger, else null.
    /// </summary>
    public GameObject Target { get; private set; }

    public bool InThrowRange
    {
        get { return Target != null && Vector3.Distance(transform.position, Target.transform.position) <= throwRange; }
    }

    // Start is called before the first frame update
    void Start()
    {
        ChangeState(new IdleState());
    }

    // Update is called once per frame
    void Update()
    {
        currentState.Execute();
    }

    public void ChangeState(IEnemyState newState)
    {
        // Exit runs on the old state before Enter runs on the new one; the first call has no old
        // state to exit.
        if (currentState != null)
        {
            currentState.Exit();
        }

        currentState = newState;
        currentState.Enter(this);
    }

    public void Move()
    {
        // At speed 1 and 0.02 s frames, this moves 0.02 units a frame.
        transform.position += new Vector3(facingRight ? 1 : -1, 0, 0) * (movementSpeed * Time.deltaTime);
    }

    /// 转身
    public void ChangeDirection()
    {
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1; // 镜像翻转
        transform.localScale = theScale;
    }

    /// 投掷，朝向面对的方向
    public void ThrowProjectile()
    {
        Instantiate(projectile, transform.position, Quaternion.Euler(new Vector3(0, 0, facingRight ? 0 : 180)));
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Target = other.gameObject;
        }
        currentState.OnTriggerEnter(other);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Target = null;
        }
    }
}
