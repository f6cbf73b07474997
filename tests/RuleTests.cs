using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests : GameTest
{
    [Fact]
    public void HealthKeepsTheSideRuleAndTheFloor()
    {
        var died = false;
        level.life.OnDeath += () => died = true;
        Assert.False(level.life.Hurt(1, true));
        Assert.Equal(5, level.life.life);
        Assert.True(level.life.Hurt(7, false));
        Assert.Equal(0, level.life.life);
        Assert.True(died);
    }

    [Fact]
    public void StorySkipsGoesOnAndEnds()
    {
        game.Play("6");
        Assert.Equal("\"Water is stolen.\"", Field(game.Play("1 fire"), "story"));
        game.Play("1");
        game.Play("1 space");
        game.Play("1");
        Assert.Equal("\"Catch their shots.\"", Field(game.Play("1 space"), "story"));
        game.Play("1");
        game.Play("1 space");
        game.Play("1");
        game.Play("1 space");
        game.Play("1");
        Assert.Equal("\"\"", Field(game.Play("1 space"), "story"));
        Assert.True(level.story.panelAnimator.GetBool(Animator.StringToHash("IsGone")));
        Assert.False(level.story.nextSign.activeSelf);
    }

    [Fact]
    public void VacuumSearchesCatchesShotsAndReleasesEmpty()
    {
        game.Play("6 up mouse=640,200");
        Assert.Equal("searching", Field(game.Play("10 fire"), "vacuum"));
        var status = game.Play("1");
        Assert.Equal("idel", Field(status, "vacuum"));
        Assert.Equal(new Vector3(0, 0.25f, 4), level.neutralBullet.transform.position);
        Assert.False(level.control.shootParticle.isPlaying);
        game.Play("1 fire mouse=1000,360");
        var shot = Shot(false, level.player.transform.position + new Vector3(6, 0, 0), new Vector3(-4, 0, 0));
        Assert.Equal("captured", Field(game.Play("80 fire"), "vacuum"));
        Assert.True(shot.isPlayer());
        Assert.Equal(5, level.life.life);
    }

    [Fact]
    public void BulletsPassThroughTheirSideAndEachOther()
    {
        var neutral = level.neutralBullet;
        neutral.transform.position = new Vector3(0, 1, 4);
        game.Play("1");
        neutral.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, -10);
        var shot = Shot(true, new Vector3(0, 1, 0), new Vector3(0, 0, 10));
        var enemyShot = Shot(false, new Vector3(3, 1, 12), new Vector3(-10, 0, 0));
        game.Play("60");
        Assert.Equal(5, level.life.life);
        Assert.True(neutral);
        Assert.False(shot);
        Assert.Equal(2, level.towerLife.life);
        Assert.True(enemyShot);
    }

    [Fact]
    public void PauseResumesUnlessThePlayerDied()
    {
        game.Play("1 esc");
        Assert.Equal("off", Field(game.Play("1 resume"), "panel"));
        Assert.Same(level, game.level);
        level.life.Hurt(5, false);
        game.Play("61");
        Assert.Equal("Restart", Field(game.Play("1 esc"), "panel"));
        Assert.Equal(0, Time.timeScale);
        Assert.Same(level, game.level);
    }
}
