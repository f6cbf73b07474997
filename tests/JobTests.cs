using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a new level that example/ builds.
public abstract class GameTest
{
    protected readonly Game game;
    protected readonly Level level;

    protected GameTest()
    {
        Console.SetError(TextWriter.Null);
        game = new Game();
        level = game.level;
    }

    protected static string Field(string status, string name)
    {
        return Regex.Match(status, name + "=(\"[^\"]*\"|\\S+)").Groups[1].Value;
    }

    protected BulletControl Shot(bool isPlayer, Vector3 from, Vector3 velocity)
    {
        var bullet = UnityEngine.Object.Instantiate(level.bulletPrefab, from, Quaternion.identity).GetComponent<BulletControl>();
        bullet.setPlayer(isPlayer);
        bullet.Launch(from, velocity);
        return bullet;
    }

    protected EnemyControl Enemy(Vector3 at)
    {
        var enemy = UnityEngine.Object.Instantiate(level.enemyPrefab, at, Quaternion.identity).GetComponent<EnemyControl>();
        enemy.playerTransform = level.player.transform;
        return enemy;
    }
}

// One test a job of the game.
public class JobTests : GameTest
{
    [Fact]
    public void MoveAndJump()
    {
        var player = level.player.transform;
        game.Play("10 right mouse=1000,360");
        Assert.True(player.position.x > 2);
        Assert.Equal(1, player.localScale.x);
        game.Play("2 space");
        Assert.True(level.jelly.A > 0.4f);
        Assert.InRange(level.control.rb.velocity.y, 1, 15);
        game.Play("10 left mouse=100,360");
        Assert.True(player.position.y > 2);
        Assert.Equal(-1, player.localScale.x);
        game.Play("30");
        game.Play("1 space");
        Assert.True(level.control.rb.velocity.y < 0);
    }

    [Fact]
    public void CameraFollowsInsideTheBounds()
    {
        game.Play("20 right");
        var focus = level.focus.transform;
        Assert.InRange(focus.position.x, 1, level.player.transform.position.x - 1);
        game.Play("130 right");
        Assert.Equal(50 - 8 * 1280f / 720, focus.position.x, 2);
    }

    [Fact]
    public void VacuumCatchesAndShoots()
    {
        var status = game.Play("6 up mouse=640,500");
        Assert.Equal("on", Field(status, "pointer"));
        status = game.Play("60 fire");
        Assert.Equal("captured", Field(status, "vacuum"));
        var bullet = level.neutralBullet;
        Assert.True(bullet.transform.position.y > level.player.transform.position.y + 1);
        status = game.Play("1");
        Assert.Equal("idel", Field(status, "vacuum"));
        Assert.True(bullet.GetComponent<Rigidbody>().velocity.z > 0);
        Assert.True(level.control.rb.velocity.z < 0);
        Assert.True(level.control.shootParticle.isPlaying);
        Assert.True(level.player.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void EnemyShotHurtsThePlayer()
    {
        var shot = Shot(false, new Vector3(3, 1, 0), new Vector3(-4, 0, 0));
        game.Play("40");
        Assert.Equal(4, level.life.life);
        Assert.False(shot);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "Fire");
    }

    [Fact]
    public void HeartsShowTheLifeLeft()
    {
        game.Play("2");
        level.life.Hurt(2, false);
        var status = game.Play("1");
        Assert.Equal("3", Field(status, "life"));
        Assert.Equal("3", Field(status, "hearts"));
    }

    [Fact]
    public void DeathRemovesEnemiesAndOffersRestart()
    {
        var enemy = Enemy(new Vector3(-40, 1, 0));
        game.Play("2");
        enemy.GetComponent<HealthController>().Hurt(2, true);
        level.life.Hurt(5, false);
        game.Play("30");
        Assert.True(level.player.transform.localScale.y < 0.1f);
        var status = game.Play("31");
        Assert.False(enemy);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "Poof");
        Assert.Equal("Restart", Field(status, "panel"));
        status = game.Play("1 resume");
        Assert.NotSame(level, game.level);
        Assert.Equal("5", Field(status, "life"));
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        var status = game.Play("1 esc");
        Assert.Equal("Resume", Field(status, "panel"));
        Assert.Equal(Field(status, "t"), Field(game.Play("10"), "t"));
        status = game.Play("1 esc");
        Assert.Equal("off", Field(status, "panel"));
        Assert.Equal(1, Time.timeScale);
        game.Play("1 quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void SpawnerSendsUpCapsThatLetOutEnemies()
    {
        var frames = level.spawner.GetComponentInChildren<MeshRenderer>().material;
        game.Play("20 right");
        Assert.True(frames.GetTextureOffset("_MainTex").x >= 0.5f);
        var status = game.Play("200");
        var cap = UnityEngine.Object.FindObjectsOfType<EnemyCap>().Single();
        Assert.Equal("0", Field(status, "enemies"));
        Assert.True(cap.transform.position.y < 0);
        status = game.Play("40");
        var top = cap.transform.position.y;
        Assert.True(top > 1);
        Assert.Equal("1", Field(status, "enemies"));
        Assert.Same(level.player.transform, UnityEngine.Object.FindObjectsOfType<EnemyControl>().Single().playerTransform);
        game.Play("20");
        Assert.True(cap.transform.position.y < top);
    }

    [Fact]
    public void EnemyChasesFacesAndShoots()
    {
        var enemy = Enemy(new Vector3(10, 1, 0));
        var frames = enemy.GetComponentInChildren<FrameAnimation>();
        game.Play("20");
        Assert.Equal(5, frames.end);
        Assert.Equal(-1, enemy.GetComponentInChildren<EnemyAnimator>().transform.localScale.x);
        var status = game.Play("60");
        Assert.Equal(4, enemy.transform.position.x, 1);
        Assert.Equal(2, frames.end);
        Assert.Equal("2", Field(status, "bullets"));
        var pushed = level.grass.renderTarget.lastRect;
        Assert.Equal((enemy.transform.position.x + 50) / 100 * 512, pushed.x + pushed.width / 2, 1);
    }

    [Fact]
    public void GrassGrowsAndIsPushedUnderThePlayer()
    {
        game.Play("10 right");
        var grass = level.grass;
        var grown = grass.heightTarget.lastRect;
        Assert.Equal((level.player.transform.position.x + 50) / 100 * 512, grown.x + grown.width / 2, 1);
        Assert.Equal(64 * 0.75f / 16, grass.renderTarget.lastRect.width, 3);
        Assert.Equal(10, grass.renderTargetSwap.draws);
        level.life.Hurt(1, false);
        Assert.Equal(64 * 1.8f / 16, grass.heightTarget.lastRect.width, 3);
    }

    [Fact]
    public void TowerFallsAfterThreeHits()
    {
        for (int hits = 1; hits <= 3; hits++)
        {
            Shot(true, new Vector3(0, 1, 8), new Vector3(0, 0, 10));
            var status = game.Play("30");
            Assert.Equal((3 - hits).ToString(), Field(status, "tower"));
            Assert.Equal(0.2f * hits / 3, level.towerGrass.material.GetFloat("_Height"), 4);
        }
        Assert.False(level.tower.GetComponent<Rigidbody>().isKinematic);
        Assert.NotEqual(Vector3.up, level.tower.transform.up);
        Assert.StartsWith("\"感谢", Field(game.Play("1"), "story"));
    }

    [Fact]
    public void StoryTypesUpToEachPart()
    {
        Assert.Equal("\"Wate\"", Field(game.Play("16"), "story"));
        Assert.Equal("\"Water is stolen.\"", Field(game.Play("100"), "story"));
        var sign = level.story.nextSign.transform;
        var y = sign.position.y;
        game.Play("5");
        Assert.True(sign.gameObject.activeSelf);
        Assert.NotEqual(y, sign.position.y);
        Assert.Equal("\"C\"", Field(game.Play("5 space"), "story"));
    }
}
