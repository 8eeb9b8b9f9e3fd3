/*
 * Sets up and runs one level of a grid-based tank game: it loads a map JSON for the saved stage,
 * spawns brick, water, stone, tree and hidden protective rock blocks onto a centered grid, then
 * opens two door objects before play starts. GameState gates the flow: it stays negative until the
 * door tween finishes, becomes 0 during play, and only a call made while it is 0 can switch it to
 * win (1) or game over (2). Score, sound, joystick and save state are kept in PlayerPrefs and
 * static fields, so they carry across scene reloads. Other scripts reach the running controller
 * through the static Instance set in Awake.
 */
using System;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using SimpleJSON;
using System.Linq;

public class ManagerController : MonoBehaviour
{

    public static bool CanshowAds = true;
    /// <summary>
    /// Static, so the score carries over when the scene is reloaded; read and write it through
    /// Score so the on-screen text stays in step.
    /// </summary>
    private static int _score;
    /// <summary>
    /// These defaults size the Blocks array when the controller is created; CreateMap then
    /// overwrites them with the map's height and width, and because they are static the new values
    /// carry into the next scene load.
    /// </summary>
    public static int NumRow = 56;
    public static int NumCol = 56;

    
    public Text TxtScore;
    public Text TxtHighScore;
    public GamePopup GamePopup;
    public GameObject ButtonJoytickObj, ButtonFireObj, ImgJoystick;

   
    /// <summary>
    /// Size-1 colliders cover a single cell. Size-2 colliders cover a 2x2 cell area, and the
    /// half-cell offset (0.06, -0.06) centers them on the shared corner of the four cells, starting
    /// from the even-indexed cell that spawns them.
    /// </summary>
    private Vector2 BoxSize1 = new Vector2(0.12f, 0.12f);
    private Vector2 BoxMargin1 = Vector2.zero;
    private Vector2 BoxSize2 = new Vector2(0.24f, 0.24f);
    private Vector2 BoxMargin2 = new Vector2(0.06f, -0.06f);

    public Sprite JoystickOn, JoystickOff;


    public Sprite PauseImg, PlayImg;
    public Sprite SoundOn, SoundOff;
    public GameObject PauseText, ButtonPause, ButtonSound;
    public static ManagerController Instance;
    public Block[,] Blocks = new Block[NumRow, NumCol];
    public List<Block> Stones;
    public GameObject BlockPrefab, GiftPrefab, ScorePrefab,
         WaterPrefab, InitTankPrefab, BulletPrefab, BuzzEffect, BuzzEffect2, Background, GameOverAni;
    public GameObject BoardPause;
    public Transform GameMap;
    public float BlockSize;

    public List<Sprite> ImgsBlock;
    public List<Sprite> ImgsGift;
    public Player Player1;
    public Vector2 PlayerPos;
    public int[] Scores = new int[] { 12, 10, 10, 15 };
    public GameBoard GameBoard;
    /// <summary>
    /// Awake sets it to -10, so GameOver and LevelComplete do nothing while the doors are still
    /// opening.
    /// </summary>
    public int GameState;// 0: play , 1:win , 2:gameover     < 0 : wait
    public Text TxtLevel;
    public bool isPause;
    public Text LifeView;
    public Text StateView;
    /// <summary>
    /// The setter also refreshes TxtScore when a controller exists, so assigning the score before a
    /// scene has loaded updates only the stored value.
    /// </summary>
    public static int Score
    {
        get { return _score; }
        set
        {
            _score = value;
            if (Instance != null)
            {
                Instance.TxtScore.text = _score.ToString();
            }
        }
    }

    /// <summary>
    /// Walks the whole Blocks grid and recycles every non-null cell. Protective rocks are stored
    /// only in RocksProtect, not in Blocks, so this loop does not reach them.
    /// </summary>
    public void RecyleAll()
    {
        for (int i = 0; i < NumRow; i++)
        {
            for (int j = 0; j < NumCol; j++)
            {
                if (Blocks[i, j] != null)
                {
                    Blocks[i, j].gameObject.Recycle();
                }
            }
        }
    }

    public void Awake()
    {
      
        // Negative means waiting; see StartGame for where it becomes 0.
        GameState = -10;
        Time.timeScale = 1;

        Instance = this;

        BlockSize = 0.12f;

        // Centers the grid on the origin. With 56x56 cells and a BlockSize of 0.12 this gives
        // (3.36, -3.36) - (0.06, -0.06) = (3.30, -3.30), so cell (0,0) sits at (-3.30, 3.30) and
        // cell (55,55) at (3.30, -3.30). It uses NumRow and NumCol as they are before CreateMap
        // replaces them.
        Margin = new Vector2(NumCol * BlockSize, -NumRow * BlockSize) / 2 - new Vector2(BlockSize, -BlockSize) / 2;

        GamePopup.HidePoupup();

        ChangeSoundImg();
        Instance.TxtScore.text = Score.ToString();
        TxtHighScore.text = GetHighScore().ToString();

    }

    /// <summary>
    /// Runs 1.5 s after Start. Both doors slide apart over 1 s, and play is unlocked only when the
    /// second tween completes.
    /// </summary>
    void StartGame()
    {
        SoundController.Intance.PlayStartSound();
        QuangCao.HideBanner();
        GameObject.Find("Door1").transform.DOMoveY(-6f, 1).SetEase(Ease.Linear);

        // On completion the game enters play state, turns enemy spawning back on, removes the
        // level banner and shows the touch controls.
        GameObject.Find("Door2").transform.DOMoveY(4.7f, 1).SetEase(Ease.Linear).
            OnComplete(() =>
            {
                GameState = 0;
                EnemyManager.Instance.enabled = true;
                Destroy(TxtLevel.transform.parent.gameObject);
                ButtonJoytickObj.SetActive(true);
                ButtonFireObj.SetActive(true);
            });
    }

    /// <summary>
    /// Restores a saved player if the last level was won, builds the map for the saved stage, and
    /// pauses the EnemyManager until StartGame re-enables it.
    /// </summary>
    void Start()
    {
        QuangCao.ShowBanner();

        // The Save flag is cleared immediately, so the saved life, level and gun apply to one load
        // only.
        if (PlayerPrefs.GetInt("Save") == 1)
        {
            PlayerPrefs.SetInt("Save", 0);
            Player1.Life = PlayerPrefs.GetInt("CurrentLift");
            Player1.Level = PlayerPrefs.GetInt("CurrentLevel");
            Player1.HasGun = PlayerPrefs.GetInt("HasGun") == 1;
            Player1.ChangeAnimation();

            // A player at level 3 or higher gets two bullets instead of the prefab's count.
            if (Player1.Level >= 3)
            {
                Player1.MaxNumBullet = 2;
                Player1.NumBullet = 2;
            }
        }

        // A stored stage of 0, which is also the value when the key is absent, is treated as stage
        // 1.
        int level = PlayerPrefs.GetInt("State");
        if (level == 0)
            level = 1;

        TxtLevel.text = level.ToString();
        StateView.text = level.ToString();
        LifeView.text = Player1.Life.ToString();

        CreateMap(level);

        EnemyManager.Instance.enabled = false;



        Invoke("StartGame", 1.5f);
    }

    public List<PosInfor> RockPos = new List<PosInfor>();
    /// <summary>
    /// Loads the text asset Maps/Map{n} from Resources and builds one layer at a time, matching
    /// layers by name; a layer with any other name is ignored. Each layer's data is a flat
    /// row-major array read at index row * width + col.
    /// </summary>
    private void CreateMap(int map)
    {
        string json = Resources.Load<TextAsset>("Maps/Map" + map).text;
        var root = JSON.Parse(json);

        NumRow = root["height"].AsInt;
        NumCol = root["width"].AsInt;
        var layers = root["layers"].AsArray;
        foreach (JSONNode item in layers)
        {
            if (item["name"].Value == "Terrain")
            {
                CreateBrick(item["data"].AsArray);
            }
            else if (item["name"].Value == "Tree")
            {
                CreateTree(item["data"].AsArray);
            }
            else if (item["name"].Value == "RockProtect")
            {
                CreateStone(item["data"].AsArray);
            }
        }

        SetPlayerPos();
    }

    public void SetPlayerPos()
    {
        // Puts the player at the corner shared by cells (51,21) and (52,22). With the default
        // margin: (2.52, -6.12) - (3.30, -3.30) + (0.06, -0.06) = (-0.72, -2.76).
        PlayerPos = new Vector2(21, -51) * BlockSize - Margin + new Vector2(BlockSize / 2, -BlockSize / 2);
        Player1.transform.position = PlayerPos;
    }

    public Vector2 GetGiftPos()
    {

        // Random.Range with ints excludes the upper bound, so the row and column are each 4 to 49,
        // offset by half a cell like the player position.
        return new Vector2(UnityEngine.Random.Range(4, 50), -UnityEngine.Random.Range(4, 50)) * BlockSize - Margin + new Vector2(BlockSize / 2, -BlockSize / 2);
    }

    /// <summary>
    /// The four tile ids that CreateBrick treats as brick.
    /// </summary>
    public List<int> arr = new List<int>() { 23, 24, 9, 10 };

    /// <summary>
    /// Spawns a single brick at (row, coll) with a randomly picked brick id and a one-cell
    /// collider, and stores it in Blocks.
    /// </summary>
    public void GetBlock(int row, int coll)
    {
        _pos.x = coll * BlockSize;
        _pos.y = -row * BlockSize;
        Block block = BlockPrefab.Spawn().GetComponent<Block>();
        Vector3 v = _pos - Margin;
        // Also moves this controller's own transform to the block's position.
        transform.position = v;
        block.transform.position = v;

        block.Init(arr[UnityEngine.Random.Range(0, 4)], row, coll, "Brick");
        block.transform.SetParent(GameMap);
        box = block.GetComponent<BoxCollider2D>();
        box.enabled = true;
        box.size = BoxSize1;
        box.offset = BoxMargin1;

        Blocks[row, coll] = block;

    }

    /// <summary>
    /// Reactivates the protective rocks that CreateStone spawned hidden. The loop bound is
    /// RockPos.Count, while the loop indexes RocksProtect.
    /// </summary>
    public void RepairStone()
    {
        for (int i = 0; i < RockPos.Count; i++)
        {
            RocksProtect[i].gameObject.SetActive(true);
        }
    }

    public Vector2 Margin;

    /// <summary>
    /// Bricks are spawned for every matching cell. Water and stone are spawned only at cells where
    /// both row and column are even, and each gets a 2x2 collider so one object covers four cells.
    /// Other ids leave the cell empty.
    /// </summary>
    private void CreateBrick(JSONArray brick)
    {

        for (int i = 0; i < NumRow; i++)
        {
            for (int j = 0; j < NumCol; j++)
            {
                // _id, _pos and box are shared scratch fields, reused by every builder method.
                _id = brick[i * NumCol + j].AsInt;
                if (_id == 24 || _id == 23 || _id == 9 || _id == 10)// type is brick
                {
                    _pos.x = j * BlockSize;
                    _pos.y = -i * BlockSize;
                    Blocks[i, j] = BlockPrefab.Spawn().GetComponent<Block>();
                    Blocks[i, j].transform.position = _pos - Margin;
                    Blocks[i, j].Init(_id, i, j, "Brick");
                    Blocks[i, j].transform.SetParent(GameMap);
                    Blocks[i, j].GetComponent<SpriteRenderer>().sortingOrder = 0;

                    box = Blocks[i, j].gameObject.GetComponent<BoxCollider2D>();
                    box.enabled = true;

                    box.size = BoxSize1;
                    box.offset = BoxMargin1;

                }
                else if (_id == 13 || _id == 14 || _id == 27 || _id == 28 || _id == 55 || _id == 56 || _id == 41 || _id == 42)// type is water
                {
                    // The odd-indexed neighbours of a water tile are skipped, because the 2x2
                    // collider below already covers them.
                    if (i % 2 == 0 && j % 2 == 0)
                    {
                        _pos.x = j * BlockSize;
                        _pos.y = -i * BlockSize;
                        Blocks[i, j] = BlockPrefab.Spawn().GetComponent<Block>();
                        Blocks[i, j].transform.position = _pos - Margin;
                        Blocks[i, j].Init(_id, i, j, "Water");


                        Blocks[i, j].transform.SetParent(GameMap);
                        Blocks[i, j].GetComponent<SpriteRenderer>().sortingOrder = 0;

                        box = Blocks[i, j].gameObject.GetComponent<BoxCollider2D>();
                        box.enabled = true;

                        box.size = BoxSize2;
                        box.offset = BoxMargin2;

                    }
                }
                else if (_id == 11 || _id == 12 || _id == 25 || _id == 26)// type is stone
                {
                    if (i % 2 == 0 && j % 2 == 0)
                    {
                        _pos.x = j * BlockSize;
                        _pos.y = -i * BlockSize;
                        Blocks[i, j] = BlockPrefab.Spawn().GetComponent<Block>();
                        Blocks[i, j].transform.position = _pos - Margin;
                        Blocks[i, j].Init(_id, i, j, "Stone");


                        Blocks[i, j].transform.SetParent(GameMap);
                        Blocks[i, j].GetComponent<SpriteRenderer>().sortingOrder = 0;

                        box = Blocks[i, j].gameObject.GetComponent<BoxCollider2D>();
                        box.enabled = true;

                        box.size = BoxSize2;
                        box.offset = BoxMargin2;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Any positive id at an even row and column becomes a tree. Its collider is disabled so it
    /// does not block anything, and its sortingOrder of 2 draws it above the ground tiles, which
    /// use 0.
    /// </summary>
    private void CreateTree(JSONArray tree)
    {
        for (int i = 0; i < NumRow; i++)
        {
            for (int j = 0; j < NumCol; j++)
            {
                _id = tree[i * NumCol + j].AsInt;
                if (_id > 0 && i % 2 == 0 && j % 2 == 0)
                {
                    _pos.x = j * BlockSize;
                    _pos.y = -i * BlockSize;
                    Blocks[i, j] = BlockPrefab.Spawn().GetComponent<Block>();
                    Blocks[i, j].transform.position = _pos - Margin;
                    Blocks[i, j].Init(_id, i, j, "Tree");
                    Blocks[i, j].transform.SetParent(GameMap);

                    Blocks[i, j].GetComponent<SpriteRenderer>().sortingOrder = 2;
                    Blocks[i, j].GetComponent<BoxCollider2D>().enabled = false;
                }
            }
        }
    }

    public List<Block> RocksProtect;
    /// <summary>
    /// Protective rocks are spawned inactive and are kept only in RocksProtect; RockPos records
    /// each one's cell and id. They get no collider setup here.
    /// </summary>
    private void CreateStone(JSONArray stone)
    {
        RocksProtect.Clear();

        for (int i = 0; i < NumRow; i++)
        {
            for (int j = 0; j < NumCol; j++)
            {
                _id = stone[i * NumCol + j].AsInt;
                if (_id > 0 && i % 2 == 0 && j % 2 == 0)
                {
                    _pos.x = j * BlockSize;
                    _pos.y = -i * BlockSize;

                    var item = BlockPrefab.Spawn().GetComponent<Block>();
                    item.transform.position = _pos - Margin;
                    item.Init(_id, i, j, "Stone");
                    item.transform.SetParent(GameMap);
                    item.gameObject.SetActive(false);
                    item.GetComponent<SpriteRenderer>().sortingOrder = 2;
                    RocksProtect.Add(item);
                    RockPos.Add(new PosInfor(i, j, _id));
                }
            }
        }
    }

    private int _id;
    private Vector2 _pos;
    private BoxCollider2D box;
    /// <summary>
    /// Holds the cell and tile id of a protective rock.
    /// </summary>
    public class PosInfor
    {
        public int Row;
        public int Coll;
        public int Id;
        public PosInfor(int row, int coll, int id)
        {
            Row = row;
            Coll = coll;
            Id = id;
        }
    }

    /// <summary>
    /// Returns false when t is already in the list and true otherwise, removing null or destroyed
    /// entries along the way. It iterates over a ToArray copy so that removing items does not break
    /// the loop. If t itself is null, the first null entry also makes it return false.
    /// </summary>
    public static bool CheckExit(List<Collider2D> list, Collider2D t)
    {
        foreach (Collider2D item in list.ToArray())
        {
            if (item == null)
                list.Remove(item);
            if (item == t)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Reloads the game scene. Static fields such as Score and NumRow are kept across the reload.
    /// </summary>
    public void Reset()
    {
        Application.LoadLevel("GameScene");
    }

    void OnApplicationPause(bool pauseStatus)
    {
    }
    public void Quit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Moves the single gift object to a random cell and picks its type by weight out of 700.
    /// </summary>
    public void CreateGift()
    {
        SoundController.Intance.PlayerSoundEffect(SoundController.Intance.SoundHienItem);
        GiftPrefab.SetActive(true);
        GiftPrefab.transform.position = GetGiftPos();
        // v is 0 to 699. The bands give type 0 70/700 (10%), type 1 105 (15%), type 3 49 (7%), and
        // types 2, 4, 5 and 6 119 each (17%). For example, v = 300 falls past 294 and below 343,
        // so it gives type 3.
        int v = UnityEngine.Random.Range(0, 700);
        int type = 0;
        if (v < 70)
        {
            type = 0;
        }
        else if (v < 175)
        {
            type = 1;
        }
        else if (v < 294)
        {
            type = 2;
        }
        else if (v < 343)
        {
            type = 3;
        }
        else if (v < 462)
        {
            type = 4;
        }
        else if (v < 581)
        {
            type = 5;
        }
        else if (v < 700)
        {
            type = 6;
        }
        GiftPrefab.GetComponent<Gift>().SetType(type);
    }

    /// <summary>
    /// Only takes effect during play, so repeated calls or a call after a win are ignored. It stops
    /// player input, plays the game-over animation and shows the popup 3 s later.
    /// </summary>
    public void GameOver()
    {
        if (GameState == 0)
        {
            Player1.enabled = false;
            Player1.CanAttack = false;
            GameState = 2;


            GameOverAni.SetActive(true);
            StartCoroutine(DelayShowGameover());
        }
    }

    /// <summary>
    /// Hides the touch controls at once; the wait uses scaled time, so it stalls while timeScale is
    /// 0.
    /// </summary>
    public IEnumerator DelayShowGameover()
    {
        QuangCao.ShowBanner();
        ButtonJoytickObj.SetActive(false);
        ButtonFireObj.SetActive(false);
        yield return new WaitForSeconds(3);
        GamePopup.ShowGameover();
    }

    /// <summary>
    /// Saves the player's life and level and sets the one-shot Save flag that Start reads on the
    /// next load. HasGun is stored as 1 whatever the player actually had.
    /// </summary>
    public void LevelComplete()
    {
        if (GameState == 0)
        {
            PlayerPrefs.SetInt("Save", 1);
            PlayerPrefs.SetInt("CurrentLift", Player1.Life);
            PlayerPrefs.SetInt("CurrentLevel", Player1.Level);
            PlayerPrefs.SetInt("HasGun", 1);

            Player1.gameObject.SetActive(false);

            GameState = 1;

            StartCoroutine(DelayShowWin());
        }
    }

    /// <summary>
    /// Same 3 s delay and hidden controls as the game-over path, then shows the win popup.
    /// </summary>
    public IEnumerator DelayShowWin()
    {
        QuangCao.ShowBanner();
        ButtonJoytickObj.SetActive(false);
        ButtonFireObj.SetActive(false);
        yield return new WaitForSeconds(3);
        GamePopup.ShowWin();
    }

    /// <summary>
    /// Freezes the game by setting timeScale to 0 while the pause popup is open.
    /// </summary>
    public void ButtonPauseClick(Button button)
    {
        SoundController.Intance.PlayerSoundEffect(SoundController.Intance.ClickSound);
        Time.timeScale = 0;

        GamePopup.ShowPause();

        ChangeSoundImg();
    }

    /// <summary>
    /// An OnSound value of 0, which is also the default when the key is unset, shows the sound-on
    /// sprite and stops the start music if it is playing.
    /// </summary>
    public void ChangeSoundImg()
    {
        if (PlayerPrefs.GetInt("OnSound") == 0)
        {
            ButtonSound.GetComponent<Image>().sprite = SoundOn;

            if (SoundController.Intance != null && SoundController.Intance.AudioStartGame.isPlaying)
            {
                SoundController.Intance.AudioStartGame.Stop();
            }
        }
        else
        {
            ButtonSound.GetComponent<Image>().sprite = SoundOff;
        }
    }

    /// <summary>
    /// Toggles OnSound between 0 and 1 and swaps the icon to match.
    /// </summary>
    public void ButtonSoundClick(Button button)
    {
        if (PlayerPrefs.GetInt("OnSound") == 0)
        {
            ButtonSound.GetComponent<Image>().sprite = SoundOff;
            PlayerPrefs.SetInt("OnSound", 1);

            SoundController.Intance.PlayerSoundEffect(SoundController.Intance.ClickSound);
        }
        else
        {
            ButtonSound.GetComponent<Image>().sprite = SoundOn;
            SoundController.Intance.PlayerSoundEffect(10);

            PlayerPrefs.SetInt("OnSound", 0);
        }
    }

    /// <summary>
    /// Toggles IsJoytick and shows or hides the joystick image to match; an unset key counts as 0.
    /// </summary>
    public void ButtonJoytickClick(Button button)
    {
        SoundController.Intance.PlayerSoundEffect(10);
        if (PlayerPrefs.GetInt("IsJoytick") == 0)
        {
            PlayerPrefs.SetInt("IsJoytick", 1);
            button.GetComponent<Image>().sprite = JoystickOff;
            ImgJoystick.SetActive(false);
        }
        else
        {
            PlayerPrefs.SetInt("IsJoytick", 0);
            button.GetComponent<Image>().sprite = JoystickOn;
            ImgJoystick.SetActive(true);
        }
    }

    /// <summary>
    /// timeScale is reset to 1 first, because it persists across scene loads and a paused game
    /// would otherwise load the menu frozen.
    /// </summary>
    public void ButtonMenuClick(Button button)
    {
        QuangCao.ShowBanner();
        this.RecyleAll();


        SoundController.Intance.PlayerSoundEffect(10);

        Time.timeScale = 1;

        Application.LoadLevel("State");
    }

    public void StartMove()
    {
        ImgJoystick.SetActive(false);
    }

    public void EndMove()
    {
        ImgJoystick.SetActive(true);
    }

    /// <summary>
    /// Writes the stored high score into the score text, not the high-score text.
    /// </summary>
    public void ShowHighScore()
    {
        TxtScore.text = GetHighScore().ToString();

    }

    public void ShowScore()
    {

    }

    public int GetHighScore()
    {
        return PlayerPrefs.GetInt("HighScore", 0);
    }

    public void SetHighScore()
    {
        PlayerPrefs.SetInt("HighScore", Score);
    }


    /// <summary>
    /// Stores the current score as the new high score only if it is strictly greater than the
    /// stored one.
    /// </summary>
    public void CheckHighScore()
    {
        print(string.Format("Score: {0}, HighScore: {1} ", Score, GetHighScore()));
        if (GetHighScore() < Score)
        {
            SetHighScore();
        }
    }
}
