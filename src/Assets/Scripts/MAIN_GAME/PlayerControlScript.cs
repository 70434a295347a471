/*
 * Moves a 2D player through a Rigidbody2D: input callbacks set moveInput and start jumps and
 * dashes, Update refreshes the ground, crouch and fall flags and gravity, and FixedUpdate applies
 * movement force and friction unless a dash is running. Dashes are coroutines that zero gravity,
 * apply one impulse, then restore gravity after a duration from PlayerAnimationManager.Frame and
 * hold a cooldown. The flags isDashing, isSuperDashing, isJumping and isGround gate one another
 * across these paths, and PlayerAnimationManager reads them and disables this component during
 * death. Move, dash, jump and start inputs are also checked against an eleven-step sequence.
 */
using Cinemachine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem.Users;

namespace MainGame
{
    public class PlayerControlScript : MonoBehaviour
    {
        /// <summary>
        /// Found by name in Awake; dashes rotate this object, while Flip mirrors this component's
        /// own transform.
        /// </summary>
        GameObject playerSprite;
        PlayerAnimationManager animationCS;
        PlayerControls controls;
        public Rigidbody2D rb;

        [Header("Movement")]
        public Vector2 moveInput;
        public Vector2 _moveInput;
        public Vector2 _moveInput2;
        /// <summary>
        /// Copied in Update after IsGrounded runs, so IsGrounded sees the previous frame's velocity
        /// when it picks a landing clip.
        /// </summary>
        public Vector2 rbVelocity;
        public bool isRight = true;
        public float speed;
        public float acceleration;
        public float decceleration;
        public float velocityPower;
        public bool canMove = true;
        public bool isFalling;
        /// <summary>
        /// Vertical speed below this value counts as falling in IsFall.
        /// </summary>
        public float fallThreshold;

        [Header("Friction")]
        public float frictionAmount;
        /// <summary>
        /// Captured from frictionAmount in Start so IsCrouch can restore it after lowering friction
        /// to 0.5.
        /// </summary>
        public float frictionStartAmount;

        [Header("GroundCheck")]
        public float groundCheck;
        public bool isGround;
        public LayerMask groundLayerMask;
        public Vector2 boxSize;
        public float castDistance;
        public bool isAir;

        [Header("Jump")]
        float gravityScale = 1;
        public float gravityMultiplier = 1;
        public float jumpForce;
        public int jumpCount = 1;
        public bool canJump = true;
        public float jumpBuffer;
        /// <summary>
        /// Share of upward speed kept when the jump button is released early.
        /// </summary>
        [Range(0, 1)] public float jumpCutMultiplier;
        public float wallJumpForce;
        public float coyoteTime;
        public bool isInCoyoteTime;
        public bool isJumping;
        public bool isOnWall;
        public float jumpTimer;

        [Header("Dash")]
        public float dashTime;
        public float dashForce;
        public float coolDown;
        public bool isDashing;
        public int dashCount = 1;
        public bool isInCoolDown;
        /// <summary>
        /// dashCount as set in the Inspector, captured in Start; landing refills dashCount to it.
        /// </summary>
        int dashStartCount;
        [Range(1, 10)] public float superDashMultiplier = 1;
        public bool isSuperDashing;
        public bool oneSuperDashAtTime;
        public bool _oneSuperDash;
        public bool canDash = true;

        [Header("Crouch")]
        public bool isCrouching = false;

        [Header("Autre")]
        public bool debugAngle;
        public bool boolTest;
        Animator cameraAnimator;
        /// <summary>
        /// Recent inputs in entry order, compared position by position against konamiCode.
        /// </summary>
        public List<Vector2> combinaisons = new List<Vector2>();
        public List<Vector2> konamiCode = new List<Vector2>();

        /// <summary>
        /// Latch so the crouch clip starts once per crouch; cleared as soon as crouching ends.
        /// </summary>
        bool unCrouching;

        private void Awake()
        {
            // controls must exist here because OnEnable, which Unity calls right after Awake,
            // subscribes to it.
            playerSprite = GameObject.Find("PlayerSprite");
            controls = new PlayerControls();
            rb = GetComponent<Rigidbody2D>();
            animationCS = GetComponent<PlayerAnimationManager>();
        }
        private void OnEnable()
        {
            // Canceling Move zeroes moveInput, which ends walking, crouching and every angle check
            // that reads it.
            controls.Player.Move.performed += ctx => moveInput = ctx.ReadValue<Vector2>();
            controls.Player.Move.canceled += ctx => moveInput = Vector2.zero;

            // Kona
            controls.Player.Move.performed += ctx => combinaisons.Add(moveInput);
            // The entry just added is the moveInput set by the first performed handler of the same
            // event; Compare then checks the sequence so far.
            controls.Player.Move.performed += ctx => Compare();

            //Jump
            controls.Player.Jump.performed += ctx => JumpPerformed();
            controls.Player.Jump.canceled += ctx => JumpCut();

            //Dash
            controls.Player.SuperDash.started += ctx => SuperDashPerformed();

            controls.Player.B.performed += ctx => DashPerformed();

            // The start action adds marker (4,0), the last step of the sequence.
            controls.Player.StartEntrer.performed += ctx => combinaisons.Add(new Vector2(4, 0));
            controls.Player.StartEntrer.performed += ctx => Compare();

            controls.Player.R3T.performed += ctx => animationCS.Taunt_Animation();

            controls.Enable();
        }
        private void OnDisable()
        {
            controls.Disable();
        }

        void Start()
        {
            // The sequence is up, up, down, down, left, right, left, right, then the markers that
            // DashPerformed (2,0), JumpPerformed (3,0) and the start action (4,0) add. Stick
            // values must equal these exactly, so an analog reading such as (0.98, 0.1) does not
            // match (1, 0).
            konamiCode.Add(new Vector2(0, 1));
            konamiCode.Add(new Vector2(0, 1));
            konamiCode.Add(new Vector2(0, -1));
            konamiCode.Add(new Vector2(0, -1));
            konamiCode.Add(new Vector2(-1, 0));
            konamiCode.Add(new Vector2(1, 0));
            konamiCode.Add(new Vector2(-1, 0));
            konamiCode.Add(new Vector2(1, 0));
            konamiCode.Add(new Vector2(2, 0));
            konamiCode.Add(new Vector2(3, 0));
            konamiCode.Add(new Vector2(4, 0));
            rb.velocity = Vector2.zero;

            GameObject mainCamera = GameObject.Find("Main Camera");

            cameraAnimator = mainCamera.GetComponent<Animator>();

            dashStartCount = dashCount;

            frictionStartAmount = frictionAmount;
        }
        void Update()
        {
            // While the death sequence runs, flag updates and gravity changes stop.
            if(animationCS.isDying == true)
            {
                return;
            }
            
            // Ground is read first because IsCrouch and IsFall use the fresh isGround; inside
            // IsGrounded, isGround still holds last frame's value, which is how a landing is
            // detected.
            isGround = IsGrounded();
            isAir = IsAir();
            isCrouching = IsCrouch();
            isFalling = IsFall();
            rbVelocity = rb.velocity;
            // Dashes refill only on ground and never mid-dash; a grounded dash with dashCount 1
            // leaves 0 until that dash ends.
            if(dashCount != dashStartCount && isGround && !isDashing)
            {
                dashCount = dashStartCount;
            }
            // Must follow IsCrouch, which sets isCrouching this frame.
            Crouch();

            JumpGravity();

            if (debugAngle)
            {
                Debug.Log(InputAngle());
            }

            if(Input.GetKeyDown(KeyCode.E))
            {
                boolTest = !boolTest;
            }
        }

        private void FixedUpdate()
        {
            // Skipping movement and friction while dashing leaves the dash impulse untouched.
            if (isDashing)
            {
                return;
            }

            MovementNoByMe();
            Friction();
        }

        private void MovementNoByMe()
        {
            // Force grows with a power of the gap between target and current horizontal speed:
            // with speed 10, full input, velocity 4, acceleration 2 and velocityPower 0.9, the gap
            // is 6 and the force is 12^0.9, about 9.4, to the right.
            float targetSpeed = moveInput.x * speed;
            float speedDif = targetSpeed - rb.velocity.x;

            // The acceleration rate applies while a target speed exists and decceleration applies
            // when input is near zero.
            float accelerationRate = (Mathf.Abs(targetSpeed) > 0.01f) ? acceleration : decceleration;

            float movement = Mathf.Pow(Mathf.Abs(speedDif) * accelerationRate, velocityPower) * Mathf.Sign(speedDif);

            // canMove is false while crouching, leaving only friction to slow the body.
            if (!canMove)
            {
                movement = 0;
            }

            rb.AddForce(movement * Vector2.right);
        }

        void Friction()
        {
            // Friction is withheld during dashes and while a jump is rising so it does not eat
            // their impulses.
            if (isDashing || isSuperDashing || isJumping)
            {
                return;
            }
            // Applies on ground with no input, or whenever crouching, where IsCrouch has lowered
            // frictionAmount to 0.5.
            if ((isGround && moveInput == Vector2.zero) || isCrouching)
            {
                // The impulse opposes horizontal velocity and is capped at its size: at velocity.x
                // -3 and frictionAmount 0.5 the impulse is +0.5, at velocity.x 0.2 it is -0.2.
                float amount = Mathf.Min(Math.Abs(rb.velocity.x), Mathf.Abs(frictionAmount));
                amount *= Mathf.Sign(rb.velocity.x);
                rb.AddForce(Vector2.right * -amount, ForceMode2D.Impulse);
                Debug.Log("Friction");
            }       
        }
        /// <summary>
        /// Besides returning a direction, this flips the player when input opposes isRight, so
        /// callers change facing just by asking.
        /// </summary>
        public int PlayerXDirection()
        {
            if (moveInput.x > 0 && !isRight)
            {
                Flip();
                return 1;
            }
            if (moveInput.x < 0 && isRight)
            {
                Flip();
                return -1;
            }
            else
            {
                // With no opposing input, the current x scale truncated to int gives the facing;
                // this is 1 or -1 only while the scale magnitude is 1.
                return (int)transform.localScale.x;
            }
        }

        void Flip()
        {
            Vector3 localScale = gameObject.transform.localScale;
            localScale.x *= -1;
            gameObject.transform.localScale = localScale;

            isRight = !isRight;
        }

        public float InputAngle()
        {
            // Arguments are x then y, so 0 is up, 90 right, -90 left and 180 or -180 down; no
            // input yields 0.
            return Mathf.Atan2(moveInput.x, moveInput.y) * Mathf.Rad2Deg;
        }

        void DashPerformed()
        {
            //Konami
            combinaisons.Add(new Vector2(2, 0));
            // The (2,0) marker is recorded before the dash checks, so the sequence advances even
            // when no dash happens.
            Compare();

            if(isDashing || dashCount <= 0 || isInCoolDown || !canDash || isSuperDashing)
            {
                return;
            }

            // Down-diagonal: within 22.5 degrees, half the gap between two of the eight directions, of 135 or -135
            if (Mathf.Abs(Mathf.Abs(InputAngle()) - 135) < 22.5f && isGround)
            {
                Debug.Log("SuperDash");
                // Frame turns dashTime, counted in frames, into seconds.
                StartCoroutine(SuperDashing(animationCS.Frame(dashTime)));
                
                return;
            }

            Debug.Log("Dash classic performed");
            StartCoroutine(Dashing(animationCS.Frame(dashTime)));
        }

        void SuperDashPerformed()
        {
            // This started-phase action works only from the ground and not during another super
            // dash.
            if(oneSuperDashAtTime || isGround == false)
            {
                return;
            }

            if(Mathf.Abs(Mathf.Abs(InputAngle()) - 135) < 22.5f)
            {
                _oneSuperDash = true;
                // StartCoroutine runs SuperDashing up to its first wait at once, so the horizontal
                // impulse and zero gravity are in place before Jump, which sees grounded and
                // dashing and restores gravity for the jump.
                StartCoroutine(SuperDashing(animationCS.Frame(dashTime)));
                Jump();
                Debug.Log("SuperDash Combo");
                _oneSuperDash = false;
                return;
            }

            Debug.Log("SuperDash'nt");
        }

        IEnumerator SuperDashing(float t)
        {
            // Repeats the caller's check so a second start during the same super dash ends at
            // once.
            if (oneSuperDashAtTime)
            {
                yield break;
            }

            oneSuperDashAtTime = true;
            isDashing = true;
            isSuperDashing = true;
            // Cooldown is imposed when the last charge is spent or the dash starts on ground; an
            // air dash with charges left has none, and IsGrounded also clears the cooldown while
            // dashing in the air.
            if (dashCount == 1 || isGround == true)
            {
                isInCoolDown = true;
            }
            dashCount--;
            // Horizontal only, in the facing direction: with dashForce 20 and superDashMultiplier
            // 3 the impulse is 60 along x.
            DashStart(new Vector2(PlayerXDirection(), 0), superDashMultiplier);
            yield return new WaitForSeconds(t);
            // Unlike Dashing, ending a super dash keeps its velocity and only restores gravity and
            // clears the flags.
            rb.gravityScale = gravityScale;
            isDashing = false;
            isSuperDashing = false;
            oneSuperDashAtTime = false;
            yield return new WaitForSeconds(coolDown);
            isInCoolDown = false;
        }

        IEnumerator Dashing(float t)
        {
            isDashing = true;
            if (dashCount == 1 || isGround == true)
            {
                isInCoolDown = true;
            }
            dashCount--;
            // With no input the dash goes horizontally in the facing direction; otherwise along
            // moveInput, so a partial stick deflection gives a proportionally smaller impulse.
            if (moveInput == Vector2.zero)
            {
                DashStart(new Vector2(PlayerXDirection(), 0));
                RotateSprite();
            }
            else
            {
                DashStart(moveInput);
                RotateSprite();
            }
            yield return new WaitForSeconds(t);
            DashStop();
            yield return new WaitForSeconds(coolDown);
            isInCoolDown = false;
        }

        void DashStart(Vector2 inputDirection, float superDashMultiplier = 1f)
        {
            // Gravity and velocity are zeroed first so the dash path depends only on this impulse.
            rb.gravityScale = 0f;
            rb.velocity = Vector2.zero;
            rb.AddForce((dashForce * superDashMultiplier) * inputDirection, ForceMode2D.Impulse);
            animationCS.Dash_Animation();
        }

        void RotateSprite()
        {
            playerSprite.transform.rotation = Quaternion.Euler(0f, 0f, DashAngleDirection());
        }

        void DashStop()
        {
            isDashing = false;
            playerSprite.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            // Halves horizontal speed and drops vertical speed to zero so the dash ends without
            // its full momentum.
            rb.velocity = new Vector2(rb.velocity.x / 2, 0f);
            rb.gravityScale = gravityScale;
        }

        public float DashAngleDirection()
        {
            // Diagonals are recognized when both axes are at least 0.7 and below 1, so (0.707,
            // -0.707) facing right gives -45; the signs swap when facing left.
            if (Mathf.Abs(moveInput.x) >= 0.7 && Mathf.Abs(moveInput.y) >= 0.7 && Mathf.Abs(moveInput.x) < 1 && Mathf.Abs(moveInput.y) < 1)
            {
                if (moveInput.y < 0 && isRight)
                {
                    return -45;
                }
                if (moveInput.y > 0 && isRight)
                {
                    return 45;
                }
                if (moveInput.y < 0 && !isRight)
                {
                    return 45;
                }
                if (moveInput.y > 0 && !isRight)
                {
                    return -45;
                }
            }

            // Straight up or down needs exactly 1 or -1 on y; anything else, horizontal input
            // included, leaves the sprite unrotated.
            if (moveInput.y == 1 && isRight)
            {
                return 90;
            }
            if (moveInput.y == -1 && isRight)
            {
                return -90;
            }
            if (moveInput.y == 1 && !isRight)
            {
                return -90;
            }
            if (moveInput.y == -1 && !isRight)
            {
                return 90;
            }

            return 0f;
        }

        void JumpPerformed()
        {
            //Konami
            combinaisons.Add(new Vector2(3, 0));
            // Marker (3,0) is recorded before the jump checks.
            Compare();

            // A jump needs canJump and ground, or wall contact, which bypasses both.
            if ((!canJump || !isGround) && !isOnWall)
            {
                return;
            }
                
            Jump();

            // The wall push is added on top of the normal vertical jump impulse.
            if (!isGround && isOnWall)
            {
                WallJump();
            }
        }

        void Jump()
        {
            isJumping = true;
            animationCS.animator.SetBool("isJumping", isJumping);
            // canJump stays false until IsGrounded sees the ground again.
            canJump = false;
            animationCS.animator.SetBool("isGrounded", isGround);
            animationCS.JumpStart_Animation();
            rb.AddForce(new Vector2(0f, jumpForce), ForceMode2D.Impulse);
            // Jumping out of a grounded dash, as in the super-dash combo, restores gravity so the
            // jump arcs instead of floating.
            if(isGround == true)
            {
                if(isDashing == true ||isSuperDashing == true|| (isDashing==true && isSuperDashing ==true))
                { 
                    rb.gravityScale = gravityScale;
                }
            }                
        }

        void JumpCut()
        {
            Debug.Log("danbs jump cut mais pas cut");
            // Only a rising jump can be cut; the downward impulse is vy*(1-jumpCutMultiplier), so
            // with mass 1, vy 8 and multiplier 0.25 it removes 6 and leaves 2.
            if (rb.velocity.y > 0 && isJumping)
            {
                Debug.Log("jump cut");
                isJumping = false;
                animationCS.animator.SetBool("isJumping", isJumping);
                rb.AddForce(Vector2.down * rb.velocity.y * (1 - jumpCutMultiplier), ForceMode2D.Impulse);
            }
        }

        void JumpGravity()
        {
            // Dashes own the gravity scale while they run.
            if (isDashing || isSuperDashing)
            {
                return;
            }
            // Falling uses gravityScale*gravityMultiplier, so a multiplier of 2 doubles gravity on
            // the way down; rising or resting uses the base.
            if (rb.velocity.y < 0 )
            {
                rb.gravityScale = gravityScale * gravityMultiplier;
            }          
            else
            {
                rb.gravityScale = gravityScale;
            }
        }

        void WallJump()
        {
            // The push is toward negative x regardless of facing.
            rb.AddForce(new Vector2(-wallJumpForce, 0), ForceMode2D.Impulse);
            isOnWall = false;
        }

        bool IsCrouch()
        {
            
            // Crouching needs ground and input pointing down or down-diagonal; it also blocks
            // movement and lowers friction, and any frame that is not a crouch restores both.
            if(isGround && moveInput != Vector2.zero)
            {
                // Down or down-diagonal: within 22.5 degrees of 180, 135 or -135
                if(Mathf.Abs(InputAngle()) > 112.5f)
                {
                    canMove = false;
                    frictionAmount = 0.5f;
                    return true;
                }
            }
            frictionAmount = frictionStartAmount;
            canMove = true;
            return false;
        }

        void Crouch()
        {
            if (isCrouching == true && unCrouching == false)
            {
                animationCS.animator.SetBool("isCrouching", isCrouching);
                animationCS.Crouch_Animation();
                unCrouching = true;
            }
            else if(isCrouching == false)
            {
                animationCS.animator.SetBool("isCrouching", isCrouching);
                unCrouching = false;
            }
        }

        public bool IsAir()
        {
            // Vertical speed above 0.2 either way counts as airborne.
            if (Mathf.Abs(rb.velocity.y) > 0.2f)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        bool IsFall()
        {
            if(isDashing || isSuperDashing)
            {
                return false;
            }
            // Dropping below fallThreshold ends the jump state even on ground, but reports a fall
            // only when not grounded.
            if (rb.velocity.y < fallThreshold)
            {
                Debug.Log("is fall true");
                isJumping = false;
                animationCS.animator.SetBool("isJumping", isJumping);
                if(isGround == false)
                {
                    return true;
                }                
            }
            return false;
        }

        /// <summary>
        /// Casts a box of boxSize down by castDistance against groundLayerMask; OnDrawGizmos draws
        /// the box at the end of that cast.
        /// </summary>
        public bool IsGrounded()
        {
            //BoxCast
            if (Physics2D.BoxCast(transform.position, boxSize, 0, -transform.up, castDistance, groundLayerMask))
            {
                // isGround still holds the previous result here, so a landing clip plays only on
                // the first grounded frame: the hard landing when last frame's vertical speed
                // exceeded 2.35, otherwise the alternate one.
                if(isGround == false && MathF.Abs(rbVelocity.y) > 2.35f)
                {
                    animationCS.Landing_Animation();
                }
                else if(isGround == false)
                {
                    animationCS.Landing_Animation_Alt();
                }
                Debug.Log("Grounded true");
                canJump = true;
                // The animator receives the previous frame's ground state; the new value reaches
                // it on the next call.
                animationCS.animator.SetBool("isGrounded", isGround);
                return true;
            }
            else if(isDashing == true)
            {
                // An air dash has its cooldown cleared here, so only the spent dash count holds
                // back another dash until landing.
                isInCoolDown = false;
            }
            animationCS.animator.SetBool("isGrounded", isGround);
            // A fresh coyote timer starts on every frame spent off the ground.
            StartCoroutine(CoyoteTimer(coyoteTime));
            return false;
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            // A Ground-tagged contact sets isGround at once; the next Update overwrites it with
            // the box cast result.
            if (collision.gameObject.CompareTag("Ground"))
            {
                isGround = true;
            }
            // Walls count only when touched while grounded, and isOnWall stays set until a wall
            // jump clears it.
            if (collision.gameObject.CompareTag("Wall") && isGround)
            {
                isOnWall = true;
            }
        }

        private void OnDrawGizmos()
        {
            //BoxCast
            Gizmos.color = Color.blue;
            Gizmos.DrawWireCube(transform.position - transform.up * castDistance, boxSize);
        }

        bool Compare()
        {
            // More than 11 entries cannot match, so the list is cleared.
            if (combinaisons.Count != 0 && combinaisons.Count > 11)
            {
                combinaisons.Clear();
                return false;
            }

            // Each entry must equal the same position in konamiCode; the first mismatch clears
            // everything, so a wrong input equal to the first step does not begin a new attempt.
            // Count is at most 11 here, so the konamiCode index stays in range.
            for (int i = 0; i < combinaisons.Count; i++)
            {
                if (combinaisons[i] != konamiCode[i])
                {
                    combinaisons.Clear();
                    return false;
                }
            }
            // A correct prefix shorter than 11, such as up, up, down, is kept and waits for more
            // input.
            if (combinaisons.Count < 11)
            {
                return false;
            }
            else if (combinaisons[10] == konamiCode[10])
            {
                // All 11 entries matched; the list is cleared so the sequence can be entered
                // again.
                Debug.Log("Secret !");
                combinaisons.Clear();
                return true;
            }
            combinaisons.Clear();
            return false;
        }

        IEnumerator CoyoteTimer(float t)
        {
            // isInCoyoteTime is true from each timer's start until its own wait ends.
            isInCoyoteTime = true;
            yield return new WaitForSeconds(t);
            isInCoyoteTime = false;
        }

    }
}
