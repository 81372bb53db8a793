/*
 * Runs the player character: movement from the keyboard axis or on-screen buttons, jumping, timed
 * firing, health, the red damage flash and death. Start finds the audio objects by name and starts
 * the level music. Update handles ground checks, jump input, the damage flash, firing and the
 * health text. FixedUpdate applies movement and turning, then clears the firing animation flags.
 * Other scripts call addDamage, and UI buttons call BtnMove, BtnStopMove, BtnJump, startFiring and
 * stopFiring. Update and FixedUpdate share isGrounded, damaged and startFire, and each uses the
 * values the other last left.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyPlayer : MonoBehaviour
{
    private Rigidbody2D myRB;
    private Animator myAnim;
    [SerializeField]
    private float movementSpeed;
    private bool facingRight;

    private bool move; // 移动按钮是否按下
    private float btnHorizontal; // 水平移动百分比
    private float direction;
    
    #region 跳跃
    [SerializeField]
    private Transform[] groundPoints;
    [SerializeField]
    private float groundRadius;
    [SerializeField]
    private LayerMask whatIsGround;
    // 是否接触地面
    private bool isGrounded;
    // 是否能跳
    private bool jump;
    [SerializeField]
    private float jumpForce; // 跳跃力
    #endregion

    #region 射击
    // 射速
    [SerializeField]
    private float fireRate;
    private float nextFire = 0;
    public bool startFire;
    [SerializeField]
    private Transform gunTip;
    public GameObject bullet;
    private AudioSource fireSound;
    #endregion

    #region 血量
    [SerializeField]
    private float fullHealth;
    [SerializeField]
    private float currentHealth;
    public Text healthAmount;
    public Slider healthSlider;
    public Image damageScreen; // 为hurts面板
    // 碰到危险
    private bool damaged;
    private Color damagedColour = new Color(0f, 0f, 0f, 0.7f);
    private float smoothColour = 5f; // 插值
    private AudioSource hurtSound;
    #endregion

    #region 死亡
    private AudioSource dieSound;
    public GameObject deathMenu;
    public bool dead;
    private AudioSource gameMusic;
    private AudioSource menuMusic;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        // AudioListener.volume scales all audio output, so this applies the saved music setting to
        // every sound in the level.
        if (GameManager.instance.isMusicOn == true)
            AudioListener.volume = 1;
        else
            AudioListener.volume = 0;

        facingRight = true;
        myRB = GetComponent<Rigidbody2D>();
        myAnim = GetComponent<Animator>();
        // Each sound is found by GameObject name, so an active object with each of these names
        // must exist. MenuMusic is the object kept across scenes from the menu.
        fireSound = GameObject.Find("FireSound").GetComponent<AudioSource>();
        hurtSound = GameObject.Find("HurtSound").GetComponent<AudioSource>();
        dieSound = GameObject.Find("DieSound").GetComponent<AudioSource>();
        gameMusic = GameObject.Find("GameMusic").GetComponent<AudioSource>();
        menuMusic = GameObject.Find("MenuMusic").GetComponent<AudioSource>();
        // The slider range is set to fullHealth, so addDamage can write currentHealth straight
        // into the slider.
        currentHealth = fullHealth;
        healthSlider.maxValue = fullHealth;
        healthSlider.value = fullHealth;
        damaged = false;

        // The menu music object survives scene loads, so it is stopped here so that it does not
        // play over the level music.
        gameMusic.Play();
        if (menuMusic.isPlaying)
            menuMusic.Stop();
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed before the jump check. BtnJump, HandleLayers and the firing code all read this
        // value.
        isGrounded = IsGrounded();
        if(isGrounded &&(Input.GetKeyDown(KeyCode.Space)))
        {
            // Cleared at once so that the firing animation and BtnJump treat the player as
            // airborne for the rest of this frame.
            isGrounded = false; // 跳起  
            jump = true;
            // Vertical velocity is set rather than added to, so a jump reaches the same height
            // whatever the current fall speed.
            myRB.velocity = new Vector2(myRB.velocity.x, jumpForce);
            myAnim.SetTrigger("jump");
        }

        // 碰到危险处理
        if (damaged)
        {
            // damaged is true only in the frame after an addDamage call. The overlay snaps to 70%
            // black and then fades back toward clear. With smoothColour 5 and a 0.02 s frame, the
            // overlay moves 10% of the remaining way each frame.
            damageScreen.color = damagedColour; // 变色
        }
        else
        {
            // 原来RGBA 向target（各项为0）靠近(插值) 
            damageScreen.color = Color.Lerp(damageScreen.color, Color.clear, smoothColour * Time.deltaTime);
        }
        // Reset every frame so that one hit gives one flash. The next hit sets it again.
        damaged = false;

        // 射击
        if (startFire) // 可以射击
        {
            // fireRate is the number of seconds between shots. For example, with fireRate 0.2 and
            // a shot at 3.0 s, the next shot fires on the first frame after 3.2 s.
            if(Time.time > nextFire) // 射击对应时间
            {
                nextFire = Time.time + fireRate;
                if (facingRight)
                {
                    Instantiate(bullet, gunTip.position, Quaternion.Euler(new Vector3(0, 0, 0)));
                    fireSound.Play();
                }
                else if (!facingRight)
                {
                    // When facing left, the bullet is rotated 180 degrees about z. When facing
                    // right, it spawns unrotated.
                    Instantiate(bullet, gunTip.position, Quaternion.Euler(new Vector3(0, 0, 180)));
                    fireSound.Play();
                }
            }
            if (!isGrounded) 
            {
                myAnim.SetBool("jumpfire", true); // 跳起来状态
            }
            // The 0.12 speed threshold chooses the walking-fire animation over the standing-fire
            // trigger.
            if (Mathf.Abs(myRB.velocity.x) > 0.12f)
            {
                myAnim.SetBool("walkfire", true);
            }
            else if (Mathf.Abs(myRB.velocity.x) <= 0.12f)
            {
                myAnim.SetTrigger("fire");
            }
        }

        // The clamp only affects the text below. addDamage has already written the raw value to
        // the slider.
        if (currentHealth < 0)
            currentHealth = 0;

        // 更改UI 生命值显示
        healthAmount.text = "生命值: " + Mathf.Round(currentHealth);
    }

    private void FixedUpdate()
    {
        // Once dead, input is ignored during the one-second delay before the object is destroyed.
        if(!dead)
        {
            float horizontal = Input.GetAxis("Horizontal");
            // While an on-screen button is held, it overrides the keyboard axis.
            if (move)
            { 
                // 平滑移动
                btnHorizontal = Mathf.Lerp(btnHorizontal, direction, (Time.deltaTime * 5f));
                HandleMovement(btnHorizontal);
                // Turning uses the raw direction, so the sprite faces the new way at once while
                // the speed is still ramping up.
                Flip(direction);
            }
            else
            {
                HandleMovement(horizontal);
                Flip(horizontal);
            }
            HandleLayers();
            // Runs after every physics step. Update sets the firing flags again each frame while
            // startFire stays true.
            ResetValues();
        }
    }

    /// 受到伤害
    public void addDamage(float damage)
    {
        // Zero or negative damage is ignored, so this call can never heal.
        if (damage <= 0)
        {
            return;
        }

        currentHealth -= damage;
        healthSlider.value = currentHealth;
        damaged = true;

        // Only non-lethal hits play the hurt sound. The lethal hit plays the die sound through
        // makeDead.
        if (currentHealth > 0)
        {
            hurtSound.Play();
        }
        
        // The dead guard stops makeDead running again when hits arrive during the one-second
        // destroy delay.
        if (currentHealth <= 0 && !dead)
        {
            makeDead();
        }
    }
    
    /// 死亡
    public void makeDead()
    {
        damageScreen.color = damagedColour;

        myAnim.SetTrigger("death"); // 死亡动画
        dieSound.Play();
        // The object is destroyed after one second so that the death animation and sound can play.
        // Setting dead stops FixedUpdate from moving the player meanwhile.
        Destroy(gameObject, 1); // 销毁
        dead = true;
        deathMenu.SetActive(true); // 显示死亡界面菜单
        gameMusic.Stop();
    }

    // 真正的移动
    private void HandleMovement(float horizontal)
    {
        // 从移动（向下移动） 翻转跳跃上一个落地的图片 
        if (myRB.velocity.y < 0)
        {
            myAnim.SetBool("land", true);
        }
        // horizontal runs from -1 to 1 and is scaled by movementSpeed. The y velocity is kept so
        // that gravity and jumps are not affected.
        myRB.velocity = new Vector2(horizontal * movementSpeed, myRB.velocity.y);       
        // Abs任何数为正 ， abl会经过动画状态机处理 判断走路跑步动画
        myAnim.SetFloat("speed", Mathf.Abs(horizontal));
    }

    /// 开始射击
    public void startFiring(int value)
    {
        // Only the value 0 turns firing on. Other values leave startFire unchanged.
        if (value == 0) // 实现一个连发
        {
            startFire = true;
        }
    }
    
    /// 停止射击
    public void stopFiring()
    {
        startFire = false;
    }
  
    /// 转身
    private void Flip(float horizontal)
    {
        // 判断当前方向是否符合 转身
        if((horizontal>0 & !facingRight) || (horizontal<0 & facingRight))
        {
            facingRight = !facingRight; // 改变方向
            Vector3 theScale = transform.localScale;
            // Mirroring the x scale also mirrors child objects such as gunTip onto the facing
            // side.
            theScale.x *= -1; // 镜像翻转
            transform.localScale = theScale; // 向x轴翻转 
        }
    }

    /// 射击后 重启
    private void ResetValues()
    {
        jump = false;
        myAnim.ResetTrigger("fire");
        myAnim.SetBool("jumpfire", false);
        myAnim.SetBool("walkfire", false);
        myAnim.ResetTrigger("jump");
    }

    /// 视角内主角是否接触到地面
    private bool IsGrounded()
    {
        // 视角内主角是否接触到地面
        if (Physics2D.OverlapCircle(groundPoints[1].position, groundRadius, whatIsGround))
        {
            return true;
        }
        else
            return false;
    }
  
    /// 画圆撞击检测
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(groundPoints[1].position, groundRadius);
    }

    /// 控制跳跃不同状态动画
    private void HandleLayers()
    {
        // 不落地 分层 没碰到地面
        if (!isGrounded)
        {
            // Animator layer 1 takes full weight while the player is airborne and none while
            // grounded.
            myAnim.SetLayerWeight(1, 1);
        }
        else
        {
            myAnim.SetLayerWeight(1, 0);
        }
    }

    /// 碰撞检测 解决 角色碰撞移动平台 进行移动
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "MovingPlatform")
        {
            // Parenting the player to the platform makes the player ride along as the platform's
            // transform moves.
            transform.parent = other.transform;
        }
    }

    /// 碰撞检测 解决 角色碰撞移动平台 进行移动
    void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.tag == "MovingPlatform")
        {
            transform.parent = null;
        }
    }

    /// 按键移动手机操作
    public void BtnMove(float direction)
    {
        this.direction = direction;
        move = true;
    }

    public void BtnStopMove()
    {
        // btnHorizontal is cleared so that the next button press ramps up from zero again.
        direction = 0;
        btnHorizontal = 0;
        move = false;
    }

    public void BtnJump()
    {
        // Uses the isGrounded value from the last Update, so it follows the same rules as the
        // Space key jump.
        if (isGrounded)
        {
            isGrounded = false;
            jump = true;
            myRB.velocity = new Vector2(myRB.velocity.x, jumpForce);
            myAnim.SetTrigger("jump");
        }
    }

   
}
