/*
 * Drives the player's Animator, facing, taunt music and death-and-respawn sequence from state that
 * PlayerControlScript exposes. Update feeds horizontal input into the walk logic and checks
 * falling every frame, and any movement cancels a taunt and pauses the theme music that
 * Taunt_Animation starts. The single-clip methods are called by the control script at jump,
 * landing, dash and crouch moments and cross-fade straight to a named state. DeathRoutine disables
 * the control script, moves the player to PlayerSpawnManager's current spawn point behind a black
 * screen, then hands control back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace MainGame
{
    public class PlayerAnimationManager : MonoBehaviour
    {
        public Transform playerTransform;
        public PlayerControlScript playerCS;
        public PlayerSpawnManager spawnManager;
        public GameObject blackScreen;
        public BoxCollider2D boxCol;
        public Animator animator;
        public SpriteRenderer sprite;
        int spriteLR;
        /// <summary>
        /// Sorting order at start, restored after the death sequence raises it to 100.
        /// </summary>
        int spriteStartLR;

        /// <summary>
        /// Facing is tracked here apart from the control script's isRight, so a walk-turn clip is
        /// requested only when the input sign changes against it.
        /// </summary>
        [SerializeField]
        bool facingRight = true;
        public bool canTurn = true;

        /// <summary>
        /// Cross-fade time in seconds used only by Idle_Animation.
        /// </summary>
        [Range(0, 120)]
        public float duration;
        public bool isWalking = false;
        /// <summary>
        /// _oneTimeFalling and _oneTimeTurn are latches, so the fall and turn clips start once per
        /// fall or walk stretch instead of restarting every frame.
        /// </summary>
        public bool _oneTimeFalling;
        public bool _oneTimeTurn;

        public bool isDying;
        public bool isTaunting;
        public bool _pause_orin_Theme;

        private void Start()
        {
            spriteStartLR = sprite.sortingOrder;
        }

        private void Update()
        {
            Walk_Animation(playerCS.moveInput.x);
            Fall_Animation();

            // Any nonzero velocity, falling included, ends a taunt: the animator flag is cleared
            // and the theme is paused rather than stopped.
            if(playerCS.rb.velocity != Vector2.zero)
            {
                isTaunting = false;
                _pause_orin_Theme = true;
                animator.SetBool("isTaunting", isTaunting);
                AudioManager.instance.musicSource_Orin_Theme.Pause();
            }

        }

        public void Death_Animation()
        {
            // PlayerSpawnManager calls this on every frame the player is below its death height,
            // so this check keeps a single DeathRoutine running at a time.
            if (isDying)
            {
                return;
            }
            print("NyaWuah...");
            StartCoroutine(DeathRoutine());
        }

        public void Idle_Animation()
        {
            animator.CrossFadeInFixedTime("AN_Playe_Idle", duration);
        }

        public void Walk_Animation(float movementX)
        {
            // Branches on the control script's live input rather than the movementX argument;
            // Update passes that same value, so the two agree there.
            if (playerCS.moveInput.x != 0)
            {
                isWalking = true;
                animator.SetBool("Walking", isWalking);
                animator.SetBool("Idling", false);

                if (movementX < 0)
                {
                    // PlayerXDirection flips the control script's facing when input opposes it and
                    // returns the new sign, so the x scale becomes 1 or -1 and mirrors the player.
                    playerTransform.localScale = new Vector3(playerCS.PlayerXDirection(), 1, 1);
                    // The turn clip is requested only on a change of side; WalkTurnnig_Animation
                    // further limits it to once per walk stretch and skips it while crouching.
                    if(facingRight == true)
                    {
                        WalkTurnnig_Animation();                      
                    }
                    facingRight = false;
                }
                if (movementX > 0)
                {
                    playerTransform.localScale = new Vector3(playerCS.PlayerXDirection(), 1, 1);
                    if (facingRight == false)
                    {
                        WalkTurnnig_Animation();
                    }
                    facingRight = true;
                }
            }
            else
            {
                isWalking = false;
                animator.SetBool("Walking", isWalking);
                animator.SetBool("Idling", true);
                // Releasing the input re-arms the turn clip for the next walk.
                _oneTimeTurn = false;
            }
        }

        public void Run_Animation(Vector2 movementX)
        {
            // Only full deflection counts as running; for example x = 0.6 falls to the else
            // branch.
            if (movementX.x >= 1 || movementX.x <= -1)
            {
                animator.SetBool("Runing", true);

                if (movementX.x < 0 && facingRight == true)
                {
                    animator.SetTrigger("Turning");
                }
            }
            else
            {
                // Each call below the threshold starts its own coroutine, which clears Runing one
                // second later.
                StartCoroutine(StopRunningAfter(1));
            }
        }

        public void Dash_Animation(Vector2 movementX)
        {
            // Needs the dash flag and some horizontal input, so a straight-up dash fires no
            // trigger.
            if (playerCS.isDashing && movementX.x != 0)
            {
                animator.SetTrigger("DashingTrigger");
            }
        }

        public void Taunt_Animation()
        {
            isTaunting = true;
            animator.SetBool("isTaunting", isTaunting);
            animator.CrossFadeInFixedTime("AN_Player_Taunt", 0);
            if (!AudioManager.instance.musicSource_Orin_Theme.isPlaying)
            {
                AudioManager.instance.musicSource_Orin_Theme.Play();
            }
            else
            {
                AudioManager.instance.musicSource_Orin_Theme.UnPause();
            }
        }

        public  void JumpStart_Animation()
        {
            animator.CrossFadeInFixedTime("AN_Player_JumpStart", 0);
        }

        public void Jump_Animation()
        {
            animator.CrossFadeInFixedTime("AN_Player_Jumping", 0);
        }

        public void Landing_Animation()
        {
            animator.CrossFadeInFixedTime("AN_Player_Landing", 0);
        }

        public void Landing_Animation_Alt()
        {
            animator.CrossFadeInFixedTime("AN_Player_Landing_Alt", 0);
        }

        public void Dash_Animation()
        {
            animator.CrossFadeInFixedTime("Dash_Player_V1", 0);
        }

        public void Crouch_Animation()
        {
            animator.CrossFadeInFixedTime("AN_Player_Crouch", 0);
        }

        public void Fall_Animation()
        {
            // Starts the air clip once when falling begins; the latch resets only after isFalling
            // goes false, so the next fall plays it again.
            if(playerCS.isFalling && _oneTimeFalling == false)
            {
                _oneTimeFalling = true;
                animator.CrossFadeInFixedTime("AN_Player_Air", 0);
            }
            else if(!playerCS.isFalling && _oneTimeFalling == true)
            {
                _oneTimeFalling = false;
            }

            // InputAngle is measured from straight up, so above 112.5 means down or down-diagonal:
            // (0,-1) gives 180 and (1,-1) gives 135, both true, while (1,0) gives 90 and no input
            // gives 0, both false.
            if(Mathf.Abs(playerCS.InputAngle()) > 112.5f)
            {
                animator.SetBool("isDownFall", true);
            }
            else
            {
                animator.SetBool("isDownFall", false);
            }
            
        }

        void WalkTurnnig_Animation()
        {
            if (playerCS.isCrouching)
            {
                return;
            }

            if (isWalking && _oneTimeTurn == false)
            {
                _oneTimeTurn = true;
                animator.CrossFadeInFixedTime("AN_Player_Walk_Turn", 0);
            }
        }

        /// <summary>
        /// Converts a frame count at 60 frames per second into seconds; the control script uses it
        /// for dash durations, so 12 frames gives 0.2 seconds.
        /// </summary>
        public float Frame(float nbFrame)
        {
            float scale = 1;

            float _fps = 60;

            nbFrame = (scale / _fps) * nbFrame;

            return nbFrame;
        }

        IEnumerator DeathRoutine()
        {
            // Set first so repeated Death_Animation calls stand down for the whole routine.
            isDying = true;

            animator.SetBool("isDying", isDying);
            playerCS.rb.velocity = Vector2.zero;
            playerCS.canJump = false;
            playerCS.canDash = false;
            playerCS.canMove = false;
            // Disabling the control script stops its Update and FixedUpdate, and its OnDisable
            // turns off input, so nothing moves the body during the sequence.
            playerCS.enabled = false;
            AudioManager.instance.PlayerSFX(AudioManager.instance.death);
            AudioManager.instance.PlayerSFX(AudioManager.instance.death_meow);
            // As a trigger the collider no longer collides during the death clip, and sorting
            // order 100 draws the sprite above the scene.
            boxCol.isTrigger = true;
            sprite.sortingOrder = 100;
            animator.CrossFadeInFixedTime("AN_Player_Die_V2", 0);
            yield return new WaitForSeconds(0.75f);
            // After the 0.75 second clip, the black screen covers the move to the spawn point
            // while the collider and sorting order are restored.
            blackScreen.SetActive(true);
            boxCol.isTrigger = false;
            sprite.sortingOrder = spriteStartLR;
            // Moves this component's own transform to the spawn point PlayerSpawnManager last
            // recorded.
            transform.position = spawnManager.actualSpawnPoint.position;
            yield return new WaitForSeconds(0.5f);
            blackScreen.SetActive(false);
            isDying = false;
            animator.SetBool("isDying", isDying);
            // Control returns 0.15 seconds after the screen clears, 1.4 seconds after the death
            // began.
            yield return new WaitForSeconds(0.15f);
            playerCS.canJump = true;
            playerCS.canDash = true;
            playerCS.canMove = true;
            playerCS.enabled = true;
        }

        IEnumerator StopRunningAfter(float t)
        {
            Debug.Log("waitabit coroutine");
            yield return new WaitForSeconds(t);
            animator.SetBool("Runing", false);
        }
    }
}
