using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game through the example's scenes and host loop, as a player would.
public class GameTests
{
    static ManagerController Game => ManagerController.Instance;
    static Player Player => Game.Player1;

    static void Play(params string[] steps)
    {
        foreach (var step in steps) Program.Run(step);
    }

    static void StartLevel(int joytickMode = 2)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Joytick", joytickMode);
        Host.Errors.Clear();
        Scenes.Register();
        Host.LoadScene("State");
        Play("click:Item1", "wait:160");
        ManagerController.Score = 0;
    }

    static bool Active(string name) => GameObject.Find(name) != null;
    static int Count(string tag) => Host.Objects.Count(o => o.activeInHierarchy && o.tag == tag);

    // A bullet that has just reached the given place.
    static void Shoot(Vector3 at, string tag)
    {
        var bullet = Game.BulletPrefab.Spawn(at).GetComponent<Bullet>();
        bullet.SetTag(tag);
        bullet.CanDestroyStone = false;
        bullet.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Host.Step(3);
    }

    static void PickGift(int type)
    {
        Game.CreateGift();
        Game.GiftPrefab.GetComponent<Gift>().SetType(type);
        Game.GiftPrefab.transform.position = Player.transform.position;
        Host.Step(2);
        Assert.False(Game.GiftPrefab.activeSelf);
    }

    static Enemy WaitForEnemy()
    {
        Play("wait:70");
        return EnemyManager.Instance.Enemys.First();
    }

    [Fact]
    public void LevelSelectStartsLevelOneWithItsMap()
    {
        PlayerPrefs.DeleteAll();
        Scenes.Register();
        Host.LoadScene("State");
        Play("wait:1");
        Assert.Equal("1", GameObject.Find("Item1").GetComponent<ItemLevel>().TxtLevel.text);
        Play("click:Item1", "wait:2");
        Assert.Equal(1, PlayerPrefs.GetInt("State"));
        Assert.Equal("GameScene", Host.Scene);
        Assert.Equal("1", Game.TxtLevel.text);
        Assert.True(Advertisement.BannerShown);
        Assert.Equal((788, 6, 8, 6), (Count("Brick"), Count("Stone"), Count("Water"), Count("Tree")));
        Assert.Equal(new Vector2(-0.72f, -2.88f).ToString(), ((Vector2)Player.transform.position).ToString());
        Assert.Equal(Game.PlayerPos, (Vector2)Player.transform.position);
        Assert.False(Active("ButtonFire"));

        Play("wait:160");
        Assert.Equal(0, Game.GameState);
        Assert.Equal(4.7f, GameObject.Find("Door2").transform.position.y, 3);
        Assert.True(Active("ButtonFire") && Active("JoytickArea"));
        Assert.False(Active("TxtLevel") || Advertisement.BannerShown);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ArrowKeysMoveTheTankUntilAWallStopsIt()
    {
        StartLevel();
        Play("key:UpArrow:120");
        Assert.Equal(-2.28f, Player.transform.position.y, 3);
        Assert.Equal(-0.72f, Player.transform.position.x, 3);
        Play("key:LeftArrow:30");
        Assert.True(Player.transform.position.x < -1f);
        Assert.Equal(-2.28f, Player.transform.position.y, 3);
    }

    [Fact]
    public void TouchDragMovesTheTankInEveryJoystickMode()
    {
        for (int mode = 0; mode < 4; mode++)
        {
            StartLevel(mode);
            Play("drag:Joytick:-60,0:30");
            Assert.True(Player.transform.position.x < -1f, "mode " + mode);
            Assert.Equal(MoveDirection.Left, Player.CurrentDirection);
        }
    }

    [Fact]
    public void FireDestroysBricksAndGivesTheBulletBack()
    {
        StartLevel();
        Play("click:ButtonFire", "click:ButtonFire");
        Assert.Equal(1, Count("PlayerBullet"));
        Assert.Equal(0, Player.NumBullet);
        Play("wait:30");
        Assert.False(Game.Blocks[45, 21].gameObject.activeSelf || Game.Blocks[45, 22].gameObject.activeSelf);
        Assert.True(Game.Blocks[45, 20].gameObject.activeSelf && Game.Blocks[44, 21].gameObject.activeSelf);
        Assert.Equal(1, Player.NumBullet);
        Assert.Equal(0, Count("PlayerBullet"));
    }

    [Fact]
    public void EnemyBulletCostsALifeAndTheLastEndsTheGame()
    {
        StartLevel();
        Player.Level = 3;
        Play("key:LeftArrow:12", "wait:10");
        Shoot(Player.transform.position, "EnemyBullet");
        Assert.Equal(2, Player.Life);
        Assert.Equal("2", Game.LifeView.text);
        Assert.Equal(1, Player.Level);
        Assert.Equal(Game.PlayerPos, (Vector2)Player.transform.position);

        Player.Life = 1;
        Shoot(Player.transform.position, "EnemyBullet");
        Assert.Equal(2, Game.GameState);
        Play("key:LeftArrow:30");
        Assert.Equal(Game.PlayerPos, (Vector2)Player.transform.position);
        Play("wait:180");
        Assert.True(Active("Gameover"));
    }

    [Fact]
    public void EnemiesSpawnAtTheTopAtMostFourAtATime()
    {
        StartLevel();
        var tanks = EnemyManager.Instance.Tanks;
        Assert.Equal(20, tanks.Count);
        Assert.Equal(new[] { 3, 7, 11, 15, 19 }, Enumerable.Range(0, 20).Where(i => tanks[i].IsSpecial));
        Assert.All(tanks, t => Assert.Matches("^Enemy[1-4]$", t.Tank));
        Assert.Equal(new Vector2(-3.24f, 3.24f), (Vector2)GameObject.Find("InitTank(Clone)").transform.position);
        var first = WaitForEnemy();
        Play("wait:1200");
        Assert.Equal(4, EnemyManager.Instance.Enemys.Count);
        Assert.Equal(16, tanks.Count);
        Assert.Equal(4, Count("Enemy"));
        Assert.NotEqual(new Vector2(-3.24f, 3.24f).ToString(), first.transform.position.ToString());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void KillingAnEnemyTakesItsArmourThenAddsItsScore()
    {
        StartLevel();
        var enemy = WaitForEnemy();
        enemy.Level = 2;
        Shoot(enemy.transform.position, "PlayerBullet");
        Assert.True(enemy.gameObject.activeSelf);
        Assert.Equal(enemy.EnemyName + "-1", enemy.GetComponent<Animator>().State);
        Shoot(enemy.transform.position, "PlayerBullet");
        Assert.False(enemy.gameObject.activeSelf);
        Assert.DoesNotContain(enemy, EnemyManager.Instance.Enemys);
        Assert.Equal(enemy.EScore, ManagerController.Score);
        Assert.Equal(enemy.EScore.ToString(), Game.TxtScore.text);
        Assert.Equal(enemy.EScore.ToString(), GameObject.Find("Score(Clone)").GetComponent<Text>().text);
        Play("wait:70");
        Assert.False(Active("Score(Clone)"));
    }

    [Fact]
    public void LastKillWinsAndReplayRestoresTheTank()
    {
        StartLevel();
        var enemy = WaitForEnemy();
        EnemyManager.Instance.Tanks.Clear();
        Player.Life = 5;
        Player.Level = 3;
        Shoot(enemy.transform.position, "PlayerBullet");
        Assert.Equal(1, Game.GameState);
        Assert.False(Player.gameObject.activeSelf);
        Play("wait:180");
        Assert.True(Active("Win"));
        Play("click:ButtonReplay", "wait:2");
        Assert.Equal((5, 3, 2), (Player.Life, Player.Level, Player.MaxNumBullet));
    }

    [Fact]
    public void InstantGiftsTakeEffectOnPickUp()
    {
        StartLevel();
        PickGift(3);
        PickGift(3);
        Assert.Equal((3, 2), (Player.Level, Player.MaxNumBullet));
        PickGift(5);
        Assert.Equal("4", Game.LifeView.text);
        PickGift(6);
        Assert.Equal("Player3-Gun", Player._ani.State);
        Player.transform.position = new Vector3(-0.12f, -0.6f);
        Play("click:ButtonFire", "wait:30");
        Assert.False(Game.Blocks[24, 26].gameObject.activeSelf);

        var enemy = WaitForEnemy();
        PickGift(4);
        Assert.False(enemy.gameObject.activeSelf);
        Assert.Empty(EnemyManager.Instance.Enemys);
    }

    [Fact]
    public void TimedGiftsLastAWhileThenEnd()
    {
        StartLevel();
        var enemy = WaitForEnemy();
        Shoot(Game.Blocks[52, 24].transform.position, "PlayerBullet");
        Assert.False(Game.Blocks[52, 24].gameObject.activeSelf);
        PickGift(0);
        PickGift(1);
        PickGift(2);
        Assert.True(Game.RocksProtect.All(r => r.gameObject.activeSelf));
        Assert.Equal(5, Game.RocksProtect.Count);
        Shoot(Player.transform.position, "EnemyBullet");
        Assert.Equal(3, Player.Life);
        var frozen = enemy.transform.position.ToString();
        Play("wait:120");
        Assert.Equal(frozen, enemy.transform.position.ToString());

        Play("wait:500");
        Assert.False(EnemyManager.Instance.Look);
        Assert.DoesNotContain(Game.RocksProtect, r => r.gameObject.activeSelf);
        Assert.True(Game.Blocks[52, 24].gameObject.activeSelf);
        Shoot(Player.transform.position, "EnemyBullet");
        Assert.Equal(2, Player.Life);
        Play("wait:60");
        Assert.NotEqual(frozen, enemy.transform.position.ToString());
    }

    [Fact]
    public void PauseStopsTimeUntilResumeAndMenuGoesBack()
    {
        StartLevel();
        Play("click:ButtonPause");
        Assert.True(Active("Pause") && Advertisement.BannerShown);
        var time = Time.time;
        Play("wait:30");
        Assert.Equal(time, Time.time);
        Play("click:ButtonResume", "wait:1");
        Assert.False(Active("Pause") || Advertisement.BannerShown);
        Assert.True(Time.time > time);
        Play("click:ButtonPause", "click:ButtonMenu", "wait:1");
        Assert.Equal("State", Host.Scene);
    }

    [Fact]
    public void SoundAndJoystickButtonsSwitchTheirSettings()
    {
        StartLevel();
        var effects = SoundController.Intance.AudioEffect.Played;
        Assert.True(SoundController.Intance.AudioStartGame.isPlaying);
        var played = effects.Count;
        Play("click:ButtonFire", "wait:30");
        Assert.Equal(played + 1, effects.Count);
        Play("click:ButtonPause", "click:ButtonSound");
        Assert.Equal(1, PlayerPrefs.GetInt("OnSound"));
        Assert.Equal(Game.SoundOff, GameObject.Find("ButtonSound").GetComponent<Image>().sprite);
        Play("click:ButtonResume", "click:ButtonFire");
        Assert.Equal(played + 2, effects.Count);
        Play("click:ButtonPause", "click:ButtonSound");
        Assert.Equal(0, PlayerPrefs.GetInt("OnSound"));
        Assert.Equal(Game.SoundOn, GameObject.Find("ButtonSound").GetComponent<Image>().sprite);
        Play("click:ButtonJoytick");
        Assert.Equal(1, PlayerPrefs.GetInt("IsJoytick"));
        Assert.False(Game.ImgJoystick.activeSelf);
    }

    [Fact]
    public void CastleHitEndsTheGameAndKeepsTheHighScore()
    {
        StartLevel();
        ManagerController.Score = 500;
        Shoot(GameObject.Find("Castle").transform.position, "EnemyBullet");
        Assert.Equal(2, Game.GameState);
        Assert.True(Active("GameOverAni"));
        Assert.Equal("CastleDie", GameObject.Find("Castle").GetComponent<SpriteRenderer>().sprite.name);
        Play("wait:180");
        Assert.True(Active("Gameover"));
        Assert.Equal(500, PlayerPrefs.GetInt("HighScore"));
        Play("click:ButtonReplay", "wait:2");
        Assert.Equal("500", Game.TxtHighScore.text);
    }
}
