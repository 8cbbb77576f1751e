/*
 * Checks combat by driving the game with the host's typed commands (touch, untouch, wait, press)
 * and with direct calls on found objects. The tests cover enemy and sword damage, the archer's
 * bolts and their return by the sword, floating text doobers, the health rules, pooled reuse of
 * spawned entities, and independent drop rolls. Every test first calls StartRun, which waits out
 * the title and presses Space. The checks read the objects' fields and the sound and address lines
 * that the scripts print into Output.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs: combat, projectiles, floating text doobers; the rules of damage, pooling and drops
public class CombatTests : GameTest
{
    [Fact]
    public void EnemiesHurtByTouchAndTheSwordKillsThemOneHitASwingForADrop()
    {
        StartRun();
        // The player starts at 5 HP. Holding contact with the enemy for 0.1 s costs one point, and
        // keeping it held for 0.25 s more costs a second, so contact damage repeats while the
        // touch lasts.
        Run("touch Enemy Player", "wait 0.1");
        Assert.Contains("HP: 4/5", Run("look"));
        Run("wait 0.25", "untouch Enemy Player");
        Assert.Contains("HP: 3/5", Run("look"));

        BaseEnemyActor enemy = Find<BaseEnemyActor>("Enemy");
        Run("touch Sword Enemy");
        // One sword hit takes the enemy down to 1 HP and pushes it along +x.
        Assert.Equal(1, enemy._hp);
        Assert.True(enemy._rigidBody.velocity.x > 0);
        // A second touch 0.5 s later, with no new swing, leaves the enemy at 1 HP, so each swing
        // hits an enemy at most once.
        Run("untouch Sword Enemy", "wait 0.5", "touch Sword Enemy");
        Assert.Equal(1, enemy._hp);
        // RightArrow is a sword key (see PlayerTests), so pressing it starts a fresh swing, and
        // that swing's touch is the kill.
        Run("untouch Sword Enemy", "press RightArrow", "touch Sword Enemy", "wait 1");
        Assert.False(enemy._isAlive);
        Assert.Contains("[sound] SFX: EnemyDeathSfx at 1", Output.ToString());
        // Single requires exactly one coin among the entities, and the coin must be parented under
        // the active SceneHelper's transform.
        BaseEntity coin = Object.FindObjectsOfType<BaseEntity>().Single(e => e.name == "Coin(Clone)");
        Assert.Same(SceneHelper._activeSceneHelper.transform, coin.transform.parent);
    }

    [Fact]
    public void BoltsFlyHitAndDieComeBackFromThePoolAndTheSwordSendsThemBack()
    {
        StartRun();
        BaseActor archer = Find<BaseActor>("Archer");
        archer.Attack();
        Run("wait 0.05");
        BaseProjectile bolt = Find<BaseProjectile>("Bolt(Clone)");
        // Shortly after Attack, the archer's bolt is owned by the archer and flies along -x at 10
        // units per second, checked to three decimals.
        Assert.Same(archer, bolt._owner);
        Assert.Equal(-10, bolt._rigidBody.velocity.x, 3);
        Run("touch Bolt(Clone) Enemy");
        // Touching the enemy does not end the bolt: it is still alive afterwards.
        Assert.True(bolt._isAlive);
        Run("touch Bolt(Clone) Player");
        Assert.Equal(4, Player._hp);
        // Hitting the player costs one HP (5 to 4) and deactivates the bolt's object.
        Assert.False(bolt.gameObject.activeSelf);

        Run("wait 0.5");
        archer.Attack();
        Run("wait 0.05", "touch Sword Bolt(Clone)");
        // The archer's second shot comes back as the very same object, so the dead bolt was reused
        // from the pool rather than cloned again.
        Assert.Same(bolt, Find<BaseProjectile>("Bolt(Clone)"));
        // The sword's touch hands the bolt to the player: it takes the player's layer and its
        // velocity flips from -10 to +10 on x.
        Assert.Same(Player, bolt._owner);
        Assert.Equal(Scenes.PLAYER_LAYER, bolt.gameObject.layer);
        Assert.Equal(10, bolt._rigidBody.velocity.x, 3);
        // After 3.5 s with nothing hit, the bolt has died on its own.
        Run("wait 3.5");
        Assert.False(bolt._isAlive);
    }

    [Fact]
    public void DoobersFloatTheirTextUpThenFadeAndAreReused()
    {
        StartRun();
        TextDooberManager.Instance.ThrowDoober("+5", new Vector3(1, 1), new Color(1, 1, 0));
        Run("wait 0.2");
        TextDoober doober = Find<TextDoober>("Doober(Clone)");
        Assert.Equal("+5", Shown("DooberText"));
        // After 0.2 s the doober is still rising at 10 or more.
        Assert.True(doober._rigidBody.velocity.y >= 10);
        Run("wait 1");
        // At 1.2 s in total the doober is dead and its text no longer appears in the look output.
        Assert.False(doober._isAlive);
        Assert.DoesNotContain("DooberText", Run("look"));
        TextDooberManager.Instance.ThrowDoober("+1", Vector3.zero, Color.white);
        // The next throw reuses the dead doober instead of making a new one.
        Assert.Same(doober, Find<TextDoober>("Doober(Clone)"));
    }

    [Fact]
    public void DamageKillsAtZeroHealIsCappedTheDeadTakeNoMoreAndReviveRestores()
    {
        StartRun();
        BaseEnemyActor enemy = Find<BaseEnemyActor>("Enemy");
        // The enemy starts at 3 HP, the cap that Heal(5) reaches below, so 2 damage is survivable
        // and 3 is lethal.
        Assert.False(enemy.WillDie(2));
        Assert.True(enemy.WillDie(3));
        enemy.TakeDamage(2);
        // Straight after a hit, the enemy can't be damaged again.
        Assert.False(enemy.CanTakeDamage());
        enemy.Heal(5);
        // Healing 5 from 1 HP stops at the maximum of 3.
        Assert.Equal(3, enemy._hp);
        enemy.TakeDamage(5, null, false);
        enemy.TakeDamage(1);
        // After these two calls the test expects exactly 0 HP and a dead enemy, with no
        // EnemyDeathSfx printed and its body switched to kinematic.
        Assert.Equal(0, enemy._hp);
        Assert.False(enemy._isAlive);
        Assert.DoesNotContain("EnemyDeathSfx", Output.ToString());
        Assert.Equal(RigidbodyType2D.Kinematic, enemy._rigidBody.bodyType);

        enemy.TriggerRevive();
        Run("wait 0.5");
        // Half a second after TriggerRevive, the enemy is back at full HP with a dynamic body and
        // unit scale.
        Assert.Equal(3, enemy._hp);
        Assert.Equal(RigidbodyType2D.Dynamic, enemy._rigidBody.bodyType);
        Assert.Equal(Vector3.one, enemy.transform.localScale);
    }

    [Fact]
    public void ThePoolReusesOnlyDeadInstances()
    {
        StartRun();
        // The archer's weapon is cast to a launcher to reach the bolt prefab it fires.
        GameObject prefab = ((BaseProjectileLauncher)Find<BaseActor>("Archer")._weapon)._projectilePrefab;
        BaseEntity first = EntityPool.Spawn(prefab), second = EntityPool.Spawn(prefab);
        // While both instances are alive, two spawns give two different objects.
        Assert.NotSame(first, second);
        first.TriggerKill();
        BaseEntity third = EntityPool.Spawn(prefab, new Vector3(3, 4), Quaternion.identity, null);
        // After the first is killed, the next spawn hands it back alive and active, at the
        // position that was passed in.
        Assert.Same(first, third);
        Assert.True(third._isAlive);
        Assert.True(third.gameObject.activeSelf);
        Assert.Equal(new Vector3(3, 4), third.transform.position);

        // Instances that a reload destroyed are not handed out; dead ones are reused after it too
        third.TriggerKill();
        // R starts a full reset, and the 1.5 s wait plus Space then repeat StartRun's way from the
        // title into a new run.
        Run("press R", "wait 1.5", "press Space");
        BaseEntity fourth = EntityPool.Spawn(prefab);
        fourth.TriggerKill();
        Assert.Same(fourth, EntityPool.Spawn(prefab));
    }

    [Fact]
    public void EachDropIsRolledOnItsOwn()
    {
        StartRun();
        DropTable table = ScriptableObject.CreateInstance<DropTable>();
        GameObject always = new GameObject("Always"), never = new GameObject("Never"), half = new GameObject("Half");
        table._drops = new[]
        {
            new DropTable.DropData { _prefab = always, _probability = 1 },
            new DropTable.DropData { _prefab = never, _probability = 0 },
            new DropTable.DropData { _prefab = half, _probability = 0.5f },
        };
        // With 200 rolls, the half-chance drop is expected about 100 times. The standard deviation
        // is sqrt(200 * 0.5 * 0.5), about 7.1, so the band from 60 to 140 allows roughly 5.7
        // deviations either way.
        var rolls = Enumerable.Range(0, 200).Select(i => table.GetDrops()).ToList();
        // A probability of 1 appears in every roll, and a probability of 0 in none.
        Assert.All(rolls, drops => Assert.Contains(always, drops));
        Assert.All(rolls, drops => Assert.DoesNotContain(never, drops));
        Assert.InRange(rolls.Count(drops => drops.Contains(half)), 60, 140);
    }
}
