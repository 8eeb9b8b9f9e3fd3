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
    static Vector2 PlayerAt => Player.transform.position;

    static void Play(params string[] steps)
    {
        foreach (var step in steps) Program.Run(step);
    }

    static void StartLevel(int joytickMode = 2)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Joytick", joytickMode);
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
        Host.Errors.Clear();
        Scenes.Register();
        Host.LoadScene("State");
        Play("wait:1");
        Assert.Equal("1", GameObject.Find("Item1").GetComponent<ItemLevel>().TxtLevel.text);
        Play("click:Item1", "wait:2");
        Assert.Equal(("GameScene", 1, "1"), (Host.Scene, PlayerPrefs.GetInt("State"), Game.TxtLevel.text));
        Assert.True(Advertisement.BannerShown);
        Assert.Equal((788, 6, 8, 6), (Count("Brick"), Count("Stone"), Count("Water"), Count("Tree")));
        Assert.Equal("(-0.72, -2.88)", PlayerAt.ToString());
        Assert.Equal(Game.PlayerPos, PlayerAt);
        Play("wait:160");
        Assert.Equal(0, Game.GameState);
        Assert.Equal(4.7f, GameObject.Find("Door2").transform.position.y, 3);
        Assert.True(Active("ButtonFire") && Active("JoytickArea"));
        Assert.False(Active("TxtLevel") || Advertisement.BannerShown);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void KeysAndJoystickMoveTheTankUntilAWallStopsIt()
    {
        StartLevel();
        Play("key:UpArrow:120");
        Assert.Equal("(-0.72, -2.28)", PlayerAt.ToString());
        Play("key:LeftArrow:30");
        Assert.True(PlayerAt.x < -1f);
        Assert.Equal(-2.28f, PlayerAt.y, 3);
        for (int mode = 0; mode < 4; mode++)
        {
            StartLevel(mode);
            Play("drag:Joytick:-60,0:30");
            Assert.True(PlayerAt.x < -1f, "mode " + mode);
        }
    }

    [Fact]
    public void FireDestroysBricksAndGivesTheBulletBack()
    {
        StartLevel();
        Play("click:ButtonFire", "click:ButtonFire");
        Assert.Equal((1, 0), (Count("PlayerBullet"), Player.NumBullet));
        Play("wait:30");
        Assert.False(Game.Blocks[45, 21].gameObject.activeSelf || Game.Blocks[45, 22].gameObject.activeSelf);
        Assert.True(Game.Blocks[45, 20].gameObject.activeSelf && Game.Blocks[44, 21].gameObject.activeSelf);
        Assert.Equal((0, 1), (Count("PlayerBullet"), Player.NumBullet));
    }

    [Fact]
    public void EnemyBulletCostsALifeAndTheLastEndsTheGame()
    {
        StartLevel();
        Player.Level = 3;
        Play("key:LeftArrow:12", "wait:10");
        Shoot(PlayerAt, "EnemyBullet");
        Assert.Equal((2, "2", 1), (Player.Life, Game.LifeView.text, Player.Level));
        Assert.Equal(Game.PlayerPos, PlayerAt);
        Player.Life = 1;
        Shoot(PlayerAt, "EnemyBullet");
        Assert.Equal(2, Game.GameState);
        Play("key:LeftArrow:30", "wait:150");
        Assert.Equal(Game.PlayerPos, PlayerAt);
        Assert.True(Active("Gameover"));
    }

    [Fact]
    public void EnemiesSpawnAtTheTopAtMostFourAtATime()
    {
        StartLevel();
        var tanks = EnemyManager.Instance.Tanks;
        Assert.Equal(new[] { 3, 7, 11, 15, 19 }, Enumerable.Range(0, 20).Where(i => tanks[i].IsSpecial));
        Assert.All(tanks, t => Assert.Matches("^Enemy[1-4]$", t.Tank));
        Assert.Equal("(-3.24, 3.24)", ((Vector2)GameObject.Find("InitTank(Clone)").transform.position).ToString());
        var first = WaitForEnemy();
        Play("wait:1200");
        Assert.Equal((4, 16, 4), (EnemyManager.Instance.Enemys.Count, tanks.Count, Count("Enemy")));
        Assert.NotEqual("(-3.24, 3.24)", ((Vector2)first.transform.position).ToString());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void KillingAnEnemyTakesItsArmourGiftThenScore()
    {
        StartLevel();
        var enemy = WaitForEnemy();
        enemy.InitEnemy(1, true);
        enemy.Level = 2;
        Shoot(enemy.transform.position, "PlayerBullet");
        Assert.Equal(enemy.EnemyName + "-1", enemy.GetComponent<Animator>().State);
        Assert.True(Active("Gift"));
        Shoot(enemy.transform.position, "PlayerBullet");
        Assert.False(enemy.gameObject.activeSelf || EnemyManager.Instance.Enemys.Contains(enemy));
        Assert.Equal(enemy.EScore, ManagerController.Score);
        Assert.Equal(Game.TxtScore.text, GameObject.Find("Score(Clone)").GetComponent<Text>().text);
        Assert.Equal(enemy.EScore.ToString(), Game.TxtScore.text);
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
        Assert.Equal(5, Game.RocksProtect.Count(r => r.gameObject.activeSelf));
        Shoot(PlayerAt, "EnemyBullet");
        Assert.Equal(3, Player.Life);
        var frozen = (Vector2)enemy.transform.position;
        Play("wait:120");
        Assert.Equal(frozen, (Vector2)enemy.transform.position);
        Play("wait:500");
        Assert.DoesNotContain(Game.RocksProtect, r => r.gameObject.activeSelf);
        Assert.True(Game.Blocks[52, 24].gameObject.activeSelf);
        Shoot(PlayerAt, "EnemyBullet");
        Assert.Equal(2, Player.Life);
        Play("wait:60");
        Assert.NotEqual(frozen, (Vector2)enemy.transform.position);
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
        Play("click:ButtonFire", "wait:30", "click:ButtonPause", "click:ButtonSound");
        Assert.Equal((1, 2), (PlayerPrefs.GetInt("OnSound"), effects.Count));
        Assert.Equal(Game.SoundOff, GameObject.Find("ButtonSound").GetComponent<Image>().sprite);
        Play("click:ButtonResume", "click:ButtonFire", "click:ButtonPause", "click:ButtonSound");
        Assert.Equal((0, 2), (PlayerPrefs.GetInt("OnSound"), effects.Count));
        Assert.Equal(Game.SoundOn, GameObject.Find("ButtonSound").GetComponent<Image>().sprite);
        Play("click:ButtonJoytick");
        Assert.False(PlayerPrefs.GetInt("IsJoytick") == 0 || Game.ImgJoystick.activeSelf);
    }

    [Fact]
    public void CastleHitEndsTheGameAndKeepsTheHighScore()
    {
        StartLevel();
        ManagerController.Score = 500;
        Shoot(GameObject.Find("Castle").transform.position, "EnemyBullet");
        Assert.True(Game.GameState == 2 && Active("GameOverAni"));
        Assert.Equal("CastleDie", GameObject.Find("Castle").GetComponent<SpriteRenderer>().sprite.name);
        Play("wait:180");
        Assert.True(Active("Gameover"));
        Play("click:ButtonReplay", "wait:2");
        Assert.Equal("500", Game.TxtHighScore.text);
    }
}
