/*
 * Spins its object about the z axis and reacts to trigger contacts. A player touching it takes
 * damage at most once per damageRate seconds, gets a blood effect and is knocked up or down. A
 * player bullet destroys both the bullet and this object's parent, leaving a death effect.
 */
using UnityEngine;

public class OuterRotator : MonoBehaviour
{
    // 旋转速度
    public float rotSpeed;
    private float angle;

    // 伤害
    public float damage;
    public float damageRate; // 伤害频率
    private float nextDamage; // 下次可伤害时间


    public GameObject bloodSpillFX;

    public float pushBackForce;
    public GameObject devilDieFX;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Rotate();
    }

    /// 每帧旋转
    private void Rotate()
    {
        // Adds to the current z angle. With rotSpeed 90 and a 0.02 s frame, the object turns 1.8
        // degrees.
        angle = transform.rotation.eulerAngles.z; // 旋转角度
        angle += rotSpeed * Time.deltaTime;
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
    }

    /// 碰到玩家
    public void OnTriggerEnter2D(Collider2D other)
    {
        // 碰到玩家 
        if (other.tag == "Player")
        {
            // nextDamage starts at 0, so the first touch always deals damage.
            if (nextDamage < Time.time)
            {
                Instantiate(bloodSpillFX, other.transform.position, other.transform.rotation);
                other.gameObject.GetComponent<MyPlayer>().addDamage(damage);
                nextDamage = Time.time + damageRate;
                pushBack(other.transform);
            }
        }
        
        // 碰到子弹
        if(other.tag == "PlayerBullet")
        {
            Destroy(other.gameObject);
            // The parent is destroyed, so this object must have a parent.
            Destroy(transform.parent.gameObject);
            Instantiate(devilDieFX, transform.position,transform.rotation);
        }
    }

    /// 击退被碰物体
    private void pushBack(Transform pushedObject)
    {
        // Only the vertical offset is used, so the push is straight up or down with a length of
        // pushBackForce. At equal heights, it is a zero vector.
        Vector2 pushedDirection = new Vector2(0, (pushedObject.position.y-transform.position.y)).normalized;
        Vector2 push = pushedDirection * pushBackForce;
        Rigidbody2D hit = pushedObject.GetComponent<Rigidbody2D>();
        // Existing velocity is zeroed so that the impulse alone sets the knockback.
        hit.velocity = Vector2.zero;
        hit.AddForce(push, ForceMode2D.Impulse);
    }
}
