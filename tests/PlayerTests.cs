/*
 * Checks the player's controls through held and pressed keys and direct calls on the player actor.
 * It covers running up to the speed cap and facing, ground jumps, double jumps, gliding and
 * dropping through platforms, and sword swings with their cooldown. It also covers MP spending,
 * regeneration and caps, the HUD values after upgrades, and the checkpoint and full reset keys.
 * Each test begins from a fresh run started by StartRun.
 */
using UnityEngine;
using Xunit;

// Jobs: move and face, jumps, sword attacks, abilities and MP, checkpoint and full reset keys
public class PlayerTests : GameTest
{
    [Fact]
    public void HoldingAMoveKeyMovesAndFacesThatWayUpToTheMaxSpeed()
    {
        StartRun();
        Run("hold D", "wait 0.5");
        Assert.True(Player._rigidBody.velocity.x > 0);
        Assert.Equal(1, Player._facingDir);
        // Holding D moves the player along +x and faces right, which leaves the sprite unflipped.
        Assert.False(Player._sprite.flipX);
        Run("wait 2");
        // After 2.5 s of holding D, the speed has settled exactly on _maxMoveSpeed, so
        // acceleration stops at the cap.
        Assert.Equal(Player._maxMoveSpeed, Player._rigidBody.velocity.x, 3);

        Run("release D", "hold A", "wait 2");
        Assert.Equal(-Player._maxMoveSpeed, Player._rigidBody.velocity.x, 3);
        Assert.True(Player._sprite.flipX);
        // Once the key is released, the speed falls to about zero within 0.5 s, yet the facing
        // stays at -1, the last direction moved.
        Run("release A", "wait 0.5");
        Assert.Equal(-1, Player._facingDir);
        Assert.Equal(0, Player._rigidBody.velocity.x, 1);
    }

    [Fact]
    public void JumpsDoubleJumpGlideAndDropThroughOneWayPlatforms()
    {
        StartRun();
        Player.Jump();
        Run("wait 0.1");
        // A jump from the ground gives an upward speed between 8 and 8.5 after 0.1 s.
        Assert.InRange(Player._rigidBody.velocity.y, 8, 8.5f);

        // Off the ground one more jump is left, with the second force
        Player.transform.position = new Vector3(0, 5);
        Player._rigidBody.velocity = Vector2.zero;
        Run("wait 0.1");
        // The 0.1 s wait lets the player leave the ground at (0, 5) before the jump, so this jump
        // counts as the airborne one.
        Assert.False(Player._isGrounded);
        Player.Jump();
        Run("wait 0.1");
        // The air jump uses a smaller force: 6 to 6.5 upward.
        Assert.InRange(Player._rigidBody.velocity.y, 6, 6.5f);
        Player.JumpHold(false);
        Player._rigidBody.velocity = Vector2.zero;
        Player.Jump();
        Run("wait 0.2");
        // With both jumps spent, a third Jump does nothing: the jump count stays at 2 and the
        // player is not lifted.
        Assert.Equal(2, Player._jumpCount);
        Assert.True(Player._rigidBody.velocity.y < 1);

        Player._rigidBody.velocity = new Vector2(0, -5);
        Player.JumpHold(true);
        Run("wait 0.05");
        // Holding jump while falling at 5 slows the fall to no faster than _glideMaxFallVel,
        // allowing 0.5 of slack, while the player still moves down.
        Assert.InRange(Player._rigidBody.velocity.y, -Player._glideMaxFallVel - 0.5f, -0.01f);

        Player.JumpHold(false);
        Player.transform.position = new Vector3(5, 2);
        Run("wait 0.1");
        // At (5, 2) the player stands on a platform within 0.1 s. DropDown then has the player off
        // it within 0.5 s and grounded again 1 s later.
        Assert.True(Player._isGrounded);
        Player.DropDown();
        Run("wait 0.5");
        Assert.False(Player._isGrounded);
        Run("wait 1");
        Assert.True(Player._isGrounded);
    }

    [Fact]
    public void SwordKeysTurnAndLungeThatWayAndASwingInTheCooldownWaitsForIt()
    {
        StartRun();
        Run("press LeftArrow");
        Assert.Equal(-1, Player._facingDir);
        Assert.Equal(-1, PlayerController.Instance._sword.transform.right.x, 3);
        // LeftArrow turns the player left, points the sword's right axis along -x and lunges that
        // way.
        Assert.True(Player._rigidBody.velocity.x < 0);

        // RightArrow lunges right. The LeftArrow pressed straight after turns the player at once,
        // but its lunge comes only after the cooldown, which shows as leftward speed 0.3 s later.
        Run("wait 0.3", "press RightArrow", "press LeftArrow");
        Assert.Equal(-1, Player._facingDir);
        Assert.True(Player._rigidBody.velocity.x > 0);
        Run("wait 0.3");
        Assert.True(Player._rigidBody.velocity.x < 0);
    }

    [Fact]
    public void AbilitiesSpendMpWhichRegensAfterADelayAndUpgradesReachTheHud()
    {
        StartRun();
        Player.UseAbility();
        Run("wait 0.5");
        // One ability use costs 25 of the 100 MP and spawns a single projectile, and the HUD shows
        // the new value.
        Assert.Equal(75, Player._mp);
        Assert.Single(Object.FindObjectsOfType<BaseProjectile>());
        Assert.Contains("MP: 75/100", Run("look"));
        Run("wait 2");
        // Within 2 more seconds, MP is back at the full 100.
        Assert.Equal(100, Player._mp);

        Player._mp = 10;
        Player.UseAbility();
        Run("wait 0.1");
        // With 10 MP, less than the 25 the ability costs, no second projectile appears: exactly
        // one is still found.
        Assert.Single(Object.FindObjectsOfType<BaseProjectile>());

        Player.AddMaxHp(2);
        Player.AddMaxMp(50);
        Player.AddBaseAtk(3);
        string screen = Run("wait 0.1", "look");
        // Each upgrade raises the current value along with the maximum: HP goes from 5 to 7/7 and
        // MP from 100 to 150/150.
        Assert.Contains("HP: 7/7", screen);
        Assert.Contains("MP: 150/150", screen);
        Assert.Contains("Attack: 5", screen);
    }

    [Fact]
    public void MpCostsNothingAtZeroNeverGoesBelowZeroAndIsCappedAtTheMax()
    {
        StartRun();
        Player._mp = 0;
        // At 0 MP, a cost of 0 is affordable and a cost of 1 is not.
        Assert.True(Player.HasEnoughMP(0));
        Assert.False(Player.HasEnoughMP(1));
        Player.ConsumeMp(5);
        Run("wait 0.5");
        // Spending 5 at 0 MP leaves 0, not a negative value, and 0.5 s is too short for
        // regeneration to start, since it was still at 75 after the same wait above.
        Assert.Equal(0, Player._mp);
        Player.AddMp(1000);
        // AddMp stops at the maximum however much is added.
        Assert.Equal(Player._maxMp, Player._mp);
    }

    [Fact]
    public void CheckpointKeyReturnsToTheEntryPointAndFullResetRestarts()
    {
        StartRun();
        Player.transform.position = new Vector3(7, 0);
        Player._rigidBody.velocity = new Vector2(3, 0);
        Run("press C");
        Assert.Equal(Vector3.zero, Player.transform.position);
        // C puts the player back at the origin and clears the velocity.
        Assert.Equal(Vector2.zero, Player._rigidBody.velocity);

        Run("press R", "wait 0.1");
        Assert.Equal(Main.GameState.Loading, Main.Instance._state);
        // R sends the game to the Loading state, and the title's StartLabel is shown again.
        Assert.Contains("StartLabel", Run("look"));
    }
}
