/*
 * Drives the level through text commands and checks the resulting state of the player, the camera,
 * the sound, the interface and the logged output. The constructor loads the level and gives it a
 * short settling wait. Each test then feeds command lines through Play and inspects objects found
 * by name in PlayerLoop.objects. Logged text is gathered in one StringWriter per test instance, so
 * the counts from Logged cover only that test's commands. PlayUntil and Texts step the game in
 * 0.02 s waits, either until a condition holds or for a set span of time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MainGame;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test loads the start's level and plays it with the start's commands: the scene is one for the whole process.
public class LevelTests
{
    /// <summary>
    /// Receives everything the commands write, so assertions can count exact log lines.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    readonly Commands commands;

    public LevelTests()
    {
        // The commands must exist before Load, since both the settling wait and every later Play
        // go through this instance.
        commands = new Commands(output);
        Level.Load();
        // Lets the level run for 0.2 s before any test acts, so each test begins from a state that
        // has already run.
        Play("wait 0.2");
    }

    void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            commands.Run(line);
        }
    }

    /// <summary>
    /// Stops after 500 steps of 0.02 s, which is 10 s of play, even if done never holds. The
    /// assertions that follow then catch a condition that was never met.
    /// </summary>
    void PlayUntil(Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++)
        {
            Play("wait 0.02");
        }
    }

    int Logged(string line)
    {
        // Counts only whole lines equal to the argument, so "SuperDash" does not also match
        // "SuperDash Combo".
        return output.ToString().Split(Environment.NewLine).Count(l => l == line);
    }

    List<string> Texts(TMP_Text text, float seconds)
    {
        List<string> seen = new List<string>();
        // The bound is recomputed from Time.deltaTime on each pass. If it is 0.02, a span of 13 s
        // gives 650 samples, one text read after each step.
        for (int i = 0; i < seconds / Time.deltaTime; i++)
        {
            Play("wait 0.02");
            seen.Add(text.text);
        }
        return seen;
    }

    static T Get<T>(string name)
    {
        // Takes the first object with that name. A missing name leaves nothing to call
        // GetComponent on, and the test fails there.
        return PlayerLoop.objects.Find(o => o.name == name).GetComponent<T>();
    }

    /// <summary>
    /// These properties look the object up again on each use, so they always reflect the current
    /// scene rather than a cached reference.
    /// </summary>
    static PlayerControlScript Control => Get<PlayerControlScript>("Player");
    static PlayerAnimationManager Animation => Get<PlayerAnimationManager>("Player");
    static Rigidbody2D Body => Get<Rigidbody2D>("Player");
    static Animator Animator => Get<Animator>("Player");
    static Vector3 Position => Body.transform.position;

    [Fact]
    public void WalkTurnsAndStopsByFriction()
    {
        Play("move 1 0", "wait 0.5");
        // Checks the walking speed of 3 to one decimal place.
        Assert.Equal(3, Body.velocity.x, 1);
        Assert.True(Animator.bools["Walking"]);
        Play("move -1 0", "wait 0.1");
        Assert.Equal(-1, Body.transform.localScale.x);
        Assert.False(Control.isRight);
        Assert.Equal("AN_Player_Walk_Turn", Animator.state);
        Play("move 1 0", "wait 0.1");
        Assert.True(Control.isRight);
        Play("move 0 0", "wait 1");
        Assert.Equal(0, Body.velocity.x, 3);
        Assert.True(Animator.bools["Idling"]);
        // One Friction line for each of the two releases that came before it.
        Assert.Equal(2, Logged("Friction"));
    }

    [Fact]
    public void JumpFallsFasterLandsAndRefusesTheAir()
    {
        Play("press Jump");
        Assert.Equal("AN_Player_JumpStart", Animator.state);
        Assert.Equal(5, Body.velocity.y);
        Play("wait 0.7");
        Assert.Equal(1.5f, Body.gravityScale);
        Assert.Equal("AN_Player_Air", Animator.state);
        float velocity = Body.velocity.y;
        Play("release Jump", "press Jump");
        // A second press while in the air must leave the vertical velocity exactly as it was.
        Assert.Equal(velocity, Body.velocity.y);
        Play("release Jump", "wait 0.5");
        Assert.Equal("AN_Player_Landing", Animator.state);
        Play("press Jump", "wait 0.1", "release Jump");
        Assert.Equal(1, Logged("jump cut"));
        // A 0.1 s press gives one jump cut, which keeps the rise below 2.2.
        Assert.InRange(Body.velocity.y, 0, 2.2f);

        // A wall touched on the ground lets the next Jump in the air push off it.
        GameObject wall = new GameObject("Wall");
        wall.tag = "Wall";
        wall.transform.position = new Vector3(-1, 1);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 2);
        // Set here so the expected horizontal push of -2 below follows from it.
        Control.wallJumpForce = 2;
        Play("wait 1", "move -1 0", "wait 0.5", "move 0 0", "press Jump", "release Jump", "wait 0.2");
        velocity = Body.velocity.y;
        Play("press Jump");
        // The push is away from the wall at x -1, and the jump's 5 is added to the vertical speed
        // held just before.
        Assert.Equal(new Vector2(-2, velocity + 5), Body.velocity);
    }

    [Fact]
    public void DashAlongTheInputThenCooldownAndCountRefuse()
    {
        Play("press B");
        // A dash from rest goes forward at speed 8 with gravity switched off.
        Assert.Equal(new Vector2(8, 0), Body.velocity);
        Assert.Equal(0, Body.gravityScale);
        Assert.Equal("Dash_Player_V1", Animator.state);
        Play("release B", "press B", "wait 0.25");
        Assert.Equal(1, Logged("Dash classic performed"));
        Assert.False(Control.isDashing);
        Assert.Equal(1, Body.gravityScale);
        // The input 0.7071068 on both axes is a unit vector at 45°.
        Play("release B", "wait 0.5", "press Jump", "move 0.7071068 0.7071068", "press B", "wait 0.1");
        Assert.Equal(45, Get<Transform>("PlayerSprite").rotation.eulerAngles.z);
        // Equals 8 × 0.7071 ≈ 5.657, the dash speed split along that diagonal.
        Assert.Equal(5.66f, Body.velocity.x, 2);
        Assert.Equal(Body.velocity.x, Body.velocity.y);
        Play("wait 0.15", "release B", "press B");
        Assert.Equal(2, Logged("Dash classic performed"));
        Assert.Equal(0, Control.dashCount);
        Play("move 0 0", "wait 1.5");
        // The count is back to 1 after 1.5 s on the ground with no input.
        Assert.Equal(1, Control.dashCount);
    }

    [Fact]
    public void SuperDashOnTheGroundOnly()
    {
        // A down-right diagonal with B on the ground gives the SuperDash at x speed 12.
        Play("move 0.7071068 -0.7071068", "press B", "wait 0.02");
        Assert.Equal(1, Logged("SuperDash"));
        Assert.Equal(12, Body.velocity.x);
        Play("release B", "wait 1", "press SuperDash");
        Assert.Equal(1, Logged("SuperDash Combo"));
        Assert.Equal(new Vector2(12, 5), Body.velocity);
        Play("release SuperDash", "move 0 0", "wait 2", "press SuperDash");
        // With no recent SuperDash, the press only logs the refusal.
        Assert.Equal(1, Logged("SuperDash'nt"));
        // (-0.6, -0.8) is another unit vector, pointing down and to the left, so it counts as a
        // second SuperDash.
        Play("release SuperDash", "move -0.6 -0.8", "press B", "release B", "wait 1", "press SuperDash");
        Assert.Equal(2, Logged("SuperDash"));
        Assert.Equal(2, Logged("SuperDash Combo"));
    }

    [Fact]
    public void CrouchStopsTheMovement()
    {
        // A down-left diagonal crouches and drops the horizontal speed to 0.
        Play("move -0.7071068 -0.7071068", "wait 0.5");
        Assert.True(Control.isCrouching);
        Assert.Equal(0, Body.velocity.x);
        Assert.Equal(0.5f, Control.frictionAmount);
        Assert.True(Animator.bools["isCrouching"]);
        Assert.Equal("AN_Player_Crouch", Animator.state);
        Play("move 0 0", "wait 0.1");
        Assert.False(Control.isCrouching);
        Assert.Equal(0.2f, Control.frictionAmount);
        // Input that is almost straight down also crouches and sets isDownFall.
        Play("move 0.1 -0.99", "wait 0.1");
        Assert.True(Control.isCrouching && Animator.bools["isDownFall"]);
    }

    [Fact]
    public void TauntPlaysTheThemeUntilTheMove()
    {
        AudioSource theme = AudioManager.instance.musicSource_Orin_Theme;
        Play("press R3T", "release R3T", "wait 0.5");
        Assert.True(Animation.isTaunting);
        Assert.Equal("AN_Player_Taunt", Animator.state);
        Assert.True(theme.isPlaying);
        Play("move 1 0", "wait 0.1");
        Assert.False(Animation.isTaunting);
        Assert.False(theme.isPlaying);
        Play("move 0 0", "wait 1", "press R3T");
        Assert.True(theme.isPlaying);
    }

    [Fact]
    public void SecretCodeStartsOverAfterAWrongEntry()
    {
        string[] code = { "move 0 1", "move 0 0", "move 0 1", "move 0 0", "move 0 -1", "move 0 0", "move 0 -1", "move 0 0", "move -1 0", "move 0 0", "move 1 0", "move 0 0", "move -1 0", "move 0 0", "move 1 0", "move 0 0", "press B", "press Jump", "press StartEntrer" };
        // A stray up and then down come first, so the code below must still be recognised after
        // that false start.
        Play("move 0 1", "move 0 -1");
        Play(code);
        Assert.Equal(1, Logged("Secret !"));
        // Take(6) keeps up, release, up, release, down, release. Skip(8) drops the second down and
        // its release, which "move -1 0" replaces. The count staying at 1 shows that the wrong
        // entry breaks the code.
        Play(code.Take(6).Append("move -1 0").Concat(code.Skip(8)).ToArray());
        Assert.Equal(1, Logged("Secret !"));
    }

    [Fact]
    public void DeathInThePitRespawnsAtTheLastCheckpoint()
    {
        Play("move -1 0");
        PlayUntil(() => Animation.isDying);
        Assert.Equal(1, Logged("NyaWuah..."));
        Assert.Equal("AN_Player_Die_V2", Animator.state);
        Assert.False(Control.enabled);
        Play("wait 0.8");
        Assert.True(GameObject.Find("BlackScreen").activeSelf);
        // The player is moved back to x -2 while the screen is black.
        Assert.Equal(-2, Position.x);
        Assert.Equal(new[] { "death", "death_meow" }, AudioManager.instance.sfxSource.played.Select(c => c.name));
        Play("wait 0.7");
        Assert.Null(GameObject.Find("BlackScreen"));
        Assert.True(Control.enabled && Control.canMove);
        // Still at -2 once control returns.
        Assert.Equal(-2, Position.x);
    }

    [Fact]
    public void CoinsAddToTheScoreAndASecondGameManagerGoes()
    {
        Play("move 1 0", "wait 0.7");
        Assert.Equal(100, GameManager.Instance.score);
        Assert.Equal("100", Get<TextMeshProUGUI>("ScoreText").text);
        Assert.Null(GameObject.Find("Coin1"));
        GameManager first = GameManager.Instance;
        // The extra component must compare equal to null, while Instance stays the first one.
        Assert.True(new GameObject("GameManager").AddComponent<GameManager>() == null);
        Assert.Same(first, GameManager.Instance);
    }

    [Fact]
    public void GoalShowsVictoryThenRespawns()
    {
        GameObject victory = Get<Transform>("VictoryText").gameObject;
        Assert.False(victory.activeSelf);
        Play("move 1 0");
        PlayUntil(() => Animation.isDying);
        Assert.True(victory.activeSelf);
        Assert.Equal(1, Logged("Victory"));
        Play("wait 1.5");
        // After the victory the player reappears at (0, 0.25, 0).
        Assert.Equal(new Vector3(0, 0.25f, 0), Position);
    }

    [Fact]
    public void NpcTalksGivesTheQuestAndJudgesTheCircles()
    {
        Pnj pnj = Get<Pnj>("Pnj");
        Assert.False(pnj.textUI.activeSelf);
        Play("move 1 0", "wait 1.9", "move 0 0", "wait 0.5");
        Assert.True(pnj.textUI.activeSelf);
        string asked = pnj.allItems[pnj.randomItems].name;
        // Pressing Space twice while the NPC is talking only logs the refusal once.
        Play("key Space", "key Space");
        Assert.Equal(1, Logged("peut pas frere"));
        List<string> texts = Texts(pnj.dialogueText, 13);
        // The texts are sampled every step, so a subset check is enough to show that each dialogue
        // line appeared at some point.
        Assert.Subset(texts.ToHashSet(), new HashSet<string> { "h", "he", "hello", "comment va", "prend cette quête", "donne moi ce cercle " + asked, "2.50€ la recompense" });
        Assert.DoesNotContain("oh nice !", texts);
        Assert.True(pnj.inQuest);

        // R is pressed first only when the asked circle is Rouge, so the first E hands over a
        // circle the test expects to be refused.
        Play(asked == "Rouge" ? "key R" : "wait 0", "key E");
        Assert.Contains("pas bon frère !", Texts(pnj.dialogueText, 3));
        Assert.Equal(1, Logged("Pas bon frère"));
        Play("key E", "wait 0.02");
        Assert.Equal(1, Logged("Bravo c'est le bon cercle"));
        // The fourth dialogue line is rebuilt from the current randomItems choice.
        Assert.Equal("donne moi ce cercle " + pnj.allItems[pnj.randomItems].name, pnj.dialogues[3]);
        texts = Texts(pnj.dialogueText, 10);
        Assert.Subset(texts.ToHashSet(), new HashSet<string> { "oh nice !", "bien joué", "ta donner le bon cercle comme un bon ra####", "j'investie" });
        Assert.False(pnj.inQuest);
    }

    [Fact]
    public void InventoryPicksChoosesAndDrops()
    {
        Play("move 1 0", "wait 1.2", "move 0 0", "wait 0.5");
        GameObject rouge = Get<Transform>("Rouge").gameObject;
        GameObject bleu = Get<Transform>("Bleu").gameObject;
        RawImage[] slots = { Get<RawImage>("Slot0"), Get<RawImage>("Slot1"), Get<RawImage>("Slot2") };
        RectTransform curseur = Get<RectTransform>("Curseur");
        Assert.False(rouge.activeSelf || bleu.activeSelf);
        Assert.Equal(new[] { "Rouge", "Bleu", null }, slots.Select(s => s.texture?.name));
        // The cursor sits at -150 over slot 0. One scroll moves it by 100, to -50 over slot 1.
        Assert.Equal(-150, curseur.anchoredPosition.x);

        Play("key R", "key F", "scroll 1", "key E");
        Assert.Equal(-50, curseur.anchoredPosition.x);
        Assert.True(bleu.activeSelf);
        // The dropped circle appears 1.35 to the right of the player.
        Assert.Equal(Position.x + 1.35f, bleu.transform.position.x);
        Assert.Equal(new[] { "Rouge", null, null }, slots.Select(s => s.texture?.name));

        // Two scrolls down from slot 1 bring the cursor back to -150 and leave it there, and the
        // two E presses empty the remaining slot.
        Play("scroll -1", "scroll -1", "wait 0.02", "key E", "key E");
        Assert.Equal(-150, curseur.anchoredPosition.x);
        Assert.True(rouge.activeSelf);
        Assert.All(slots, s => Assert.Null(s.texture));
    }

    [Fact]
    public void CameraEasesTowardsThePlayer()
    {
        Play("move 1 0", "wait 1");
        Vector3 camera = GameObject.Find("Main Camera").transform.position;
        // After 1 s of walking, the camera trails the player by at least half a unit while still
        // having moved past 0.5.
        Assert.InRange(camera.x, 0.5f, Position.x - 0.5f);
        Assert.InRange(camera.y, 0.01f, 0.25f);
        Assert.Equal(-10, camera.z);
    }

    [Fact]
    public void BlocReferenceMeasuresInBlocks()
    {
        Vector3 distance = Get<Bloc_Reference>("BlocReference").distance;
        Assert.Equal(5, distance.x, 4);
        Assert.Equal(2, distance.y, 4);
    }

    [Fact]
    public void GoombaRayIsGreenOnlyWhereItMeetsGround()
    {
        // The expected line uses Vector3 formatting to two decimals, followed by the Color string.
        // The ray starting at y -0.1 meets ground, so it is green.
        Assert.Equal(1, Logged("DrawRay (-4.50, -0.10, 0.00) (1.00, 0.00, 0.00) " + Color.green));
        Get<Transform>("Goomba").position = new Vector3(-4.5f, 1);
        Play("wait 0.1");
        // Raised to y 1, the same ray finds nothing and turns red.
        Assert.Equal(1, Logged("DrawRay (-4.50, 1.00, 0.00) (1.00, 0.00, 0.00) " + Color.red));
    }

    [Fact]
    public void GizmosDrawTheGroundCheckAndTheRooms()
    {
        Play("gizmos");
        // The ground check is a 0.28 × 0.1 box centred just below the player.
        Assert.Equal(1, Logged("DrawWireCube (0.00, -0.10, 0.00) (0.28, 0.10, 0.00) " + Color.blue));
        Assert.Equal(1, Logged("DrawWireCube (0.00, 0.00, 0.00) (3.20, 1.80, 0.00) " + Color.white));
        // The two rooms are 3.2 × 1.8 boxes, one centred at x 0 and one at x 6.4, twice the room
        // width.
        Assert.Equal(1, Logged("DrawWireCube (6.40, 0.00, 0.00) (3.20, 1.80, 0.00) " + Color.white));
    }
}
