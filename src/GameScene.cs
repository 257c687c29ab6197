/*
 * Runs one round of a column-stacking match game. A claw lifts the top run of same-coloured tiles
 * from a column and drops it into another column. Groups of at least _minTilesToPop pop for coins,
 * and new rows rise from the bottom as depth grows. Input in Update acts only in the Play state; a
 * drop sets Busy and starts a coroutine chain of gravity, CheckMatch, PopMatches, FillLastRows and
 * PushRow that ends in FinishPop, ShowMovesCompleted or GameOver. Grid is indexed [row, column]
 * with row 0 at the top of the screen, and a multi-cell tile is stored in every cell of its
 * footprint. The static State is shared by input, popups and the coroutines, and Init must size
 * the screen, tiles and columns before OnClickPlay starts a run.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;
using Game.Core;
using TMPro;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Events;


public class GameScene : BaseScene, ICheckNeighbor
{
    /// <summary>
    /// Index into _positionsColumns whose centre x is handed to the UI for the moves counter.
    /// </summary>
    [SerializeField]
    private int _moveTextInColumn = 7;
    /// <summary>
    /// Duration in seconds of each gravity move; ApplyGravityAsync waits this plus 0.1 s before its
    /// callback.
    /// </summary>
    [SerializeField]
    private float _gravityTiles = 0.2f;
    /// <summary>
    /// Duration of each row push; FillLastRows waits this plus 0.05 s between pushes.
    /// </summary>
    [SerializeField]
    private float _pushRowsSpeed = 0.2f;
    /// <summary>
    /// World size of one cell, recomputed by SetSizeTile from _defaultTile and the tile scale;
    /// positions, columns and offsets are all built from it.
    /// </summary>
    [SerializeField]
    private Vector2 _sizeSpriteTile = Vector2.zero;
    /// <summary>
    /// Uniform scale given to every tile so that Size.x tiles fill the width left after the side
    /// margin.
    /// </summary>
    [SerializeField]
    private Vector2 _sizeScaleTile = Vector2.zero;
    /// <summary>
    /// x is the fraction of screen width kept as side margin; y is the fraction of screen height
    /// used for the grid's resting vertical offset in Create.
    /// </summary>
    [SerializeField]
    private Vector2 _percentOffset = Vector2.zero;
    /// <summary>
    /// Smallest group that pops when CheckMatch starts from a colour tile or a chest; with 4, a
    /// group of three stays on the board.
    /// </summary>
    [SerializeField]
    private int _minTilesToPop = 4;
    /// <summary>
    /// Bottom rows that cannot be picked from or counted in a match; PullFromColumn scans only up to
    /// Size.y minus this value.
    /// </summary>
    [SerializeField]
    private int _rowsUnavailable = 3;
    /// <summary>
    /// Number of tile heights by which Create lowers the grid parent; HeadStart also clears Size.y
    /// minus this minus one rows per pass.
    /// </summary>
    [SerializeField]
    private int _hideRows = 3;
    /// <summary>
    /// Presses above this fraction of the screen height are ignored by Update;
    /// Input.mousePosition.y counts from the bottom, so 0.8 blocks the top fifth of the screen.
    /// </summary>
    [SerializeField]
    private float _blockInputPrecentOfTop = 0.8f;
    /// <summary>
    /// Moves granted when play continues from the out-of-moves popup.
    /// </summary>
    [SerializeField]
    private int _getMovesToContinue = 10;

    /// <summary>
    /// Columns (x) by rows (y) of the board; Grid is allocated as [Size.y, Size.x].
    /// </summary>
    public static Vector2Int Size = new Vector2Int(8, 23);
    private GameState _lastState;
    /// <summary>
    /// Tiles waiting for their own CheckMatch in the current chain, such as tiles that sat above a
    /// popped group; CheckMatch takes them from index 0 and removes each one it checks.
    /// </summary>
    private List<Tile> _tilesAbovePopped = new List<Tile>();
    /// <summary>
    /// Number of PushRow calls since the run started, reset in GameDone; the tutorial placement in
    /// CheckChanceTiles compares it with its keys.
    /// </summary>
    public int PushedRows;
    Loader _loader = new Loader();

    [SerializeField]
    private TextMeshPro _depthText, _comboText;
    [SerializeField]
    private int _depthTextInColumn;
    [SerializeField]
    private TextController _textController;
    [SerializeField]
    private ClawHolder _claw;
    [SerializeField]
    private Transform _gridParent;
    [SerializeField]
    private Transform _topBoard;
    [SerializeField]
    private GameEffect _gameEffect;
    [SerializeField]
    private IncubatorController _incubatorController;
    [SerializeField]
    private GameUi _gameUi;
    [SerializeField]
    private Transform _groundOpacity;
    /// <summary>
    /// Pools keyed by tile type; GetColorTile, GetCollectTile and GetBoosterTile draw from them.
    /// </summary>
    [OdinSerialize]
    private Dictionary<TileType, ObjectPool> _tilesColors;
    [OdinSerialize]
    private Dictionary<EggType, ObjectPool> _tilesEggs;
    [OdinSerialize]
    private Dictionary<ChestType, ObjectPool> _tilesChests;
    [OdinSerialize]
    private Dictionary<BoosterType, ObjectPool> _tilesBoosters;
    [SerializeField]
    private Sprite _defaultTile;

    /// <summary>
    /// Board contents as [row, column]. A null cell is empty. A multi-cell tile fills every cell it
    /// covers, and its Coordinate holds its top-left cell.
    /// </summary>
    [TableMatrix(HorizontalTitle = "Grid Game", SquareCells = true)]
    public Tile[,] Grid;
    private int _sortingLayer;
    /// <summary>
    /// Local x centre of each column from left to right, built by SetPositionColumns.
    /// </summary>
    private List<float> _positionsColumns;
    /// <summary>
    /// Number of paid continues this run; it picks the continue price in ShowMovesCompleted and
    /// stops growing once it equals the length of the price list.
    /// </summary>
    private int _countContinue;
    /// <summary>
    /// Number of times rows were cleared from the failed popup this run; passed to that popup and
    /// reset in GameDone.
    /// </summary>
    private int _countRemovedLines;
    [SerializeField]
    private Camera _cam;
    /// <summary>
    /// Root of the stack the claw is carrying, or null. Same-colour tiles picked with it are its
    /// children, and IsColumnFull and the drop both count them through GetComponentsInChildren.
    /// </summary>
    Tile _tileHold;
    Vector2 SizeScreen;
    [HideInInspector]
    public delegate void TileEventDelegate(int column);
    /// <summary>
    /// Raised with the column index after a pickup and after a drop.
    /// </summary>
    public event TileEventDelegate PickedUp;
    public event TileEventDelegate Dropped;
    [HideInInspector]
    public delegate void GameStartEventDelegate(bool start);
    /// <summary>
    /// Raised with true when a run begins and with false when GameDone ends it.
    /// </summary>
    public event GameStartEventDelegate Started;

    /// <summary>
    /// _moves holds the moves left; _combo counts pops since the last FinishPop; _tilesPopped sums
    /// the tiles popped over that span; _countMoves counts drops since the last timed row push.
    /// </summary>
    int _moves;
    int _depth;
    int _combo;
    int _tilesPopped;
    int _countMoves;
    /// <summary>
    /// Set when an egg tile is handed out this run; GameDone reads it to decide the CreateEgg flag.
    /// </summary>
    bool _gotEgg;
    /// <summary>
    /// True only while a popup opened during Play is what put the scene into Busy.
    /// </summary>
    bool _busyForPopup;
    GameData _gameData;
    private List<Tile> _tilesNotExist = new List<Tile>();
    /// <summary>
    /// Game phase shared by input, popups and coroutines; Init sets Start, and a scene reload does
    /// not reset this static value until Init runs.
    /// </summary>
    public static GameState State { get; private set; }

    void Start()
    {
        StartCoroutine(Init());
    }


    IEnumerator Init()
    {
        Debug.Log("Init start");
        yield return new WaitForEndOfFrame();
        Debug.Log("Init tutorial done");

        Grid = new Tile[Size.y, Size.x];
        _cam = Camera.main;
        _tileHold = null;

        // Order matters: SetSizeTile divides the screen width set here, and SetPositionColumns
        // steps by the tile width that SetSizeTile computes.
        SetSizeScreen();
        SetSizeTile();
        SetPositionColumns();

        yield return new WaitForEndOfFrame();

        // The UI anchors are taken from the column centres built one frame earlier.
        _gameUi.SetDepthPosition(_positionsColumns[_depthTextInColumn]);
        _gameUi.SetMovesPositions(_positionsColumns[_moveTextInColumn]);

        _countContinue = 0;
        _countRemovedLines = 0;
        if (TutorialManager.Instance == null)
        {
            Debug.Log("Init tutorial is nulls");
        }
        TutorialManager.Instance.Set(_positionsColumns, Grid);

        // OnClickPlay does nothing until State reaches Start here.
        State = GameState.Start;

        _tilesAbovePopped.Clear();

        Debug.Log("Init done");
    }


    /// <summary>
    /// Returns to Play only when the last open popup is closing and a popup made the scene Busy;
    /// a popup closed during a pop chain leaves the chain to end it. The short delay stops the tap
    /// that closed the popup from also reaching the board.
    /// </summary>
    public override void ClosePopup()
    {
        if (State == GameState.Busy && _busyForPopup && currentPopups.Count <= 1)
        {
            Debug.Log("ClosePopup State Play");
            StartCoroutine(UnlockState(GameState.Play, 0.7f));
        }
        if (currentPopups.Count <= 1)
        {
            _busyForPopup = false;
        }
        base.ClosePopup();
    }

    /// <summary>
    /// Only a popup opened during Play marks the scene Busy on the popup's behalf. A popup opened
    /// mid-chain, at Win or at Fail leaves State and _busyForPopup unchanged, so ClosePopup does
    /// not unlock it.
    /// </summary>
    public override void OpenPopup<T>(string popupName, Action<T> onOpened = null, bool darkenBackground = true)
    {
        if (State == GameState.Play)
        {
            State = GameState.Busy;
            _busyForPopup = true;
        }
        Debug.Log("Open popup " + popupName);
        base.OpenPopup<T>(popupName, onOpened, darkenBackground);
    }

    /// <summary>
    /// Sets State after the delay without checking it, so it overwrites whatever state is current
    /// by then.
    /// </summary>
    IEnumerator UnlockState(GameState state, float time)
    {
        yield return new WaitForSeconds(time);
        State = state;
    }

    /// <summary>
    /// Opens the out-of-energy popup and returns false when energy is zero or less; no energy is
    /// spent here.
    /// </summary>
    bool EnergyToPlay()
    {
        if (Config.Instance.energySystem.Energy.Energy <= 0)
        {
            OpenPopup<OutOfEnergyPopup>("Popups/OutOfEnergyPopup", (popup) =>
            {
                popup.Set(this, 1, 0);
                popup.parentScene = this;
            });
            return false;
        }
        return true;
    }

    /// <summary>
    /// Starts a run only from Start. During the tutorial, only the PlayButton step or the absence
    /// of a current step lets it through. One energy is spent before the run begins.
    /// </summary>
    public void OnClickPlay()
    {
        if (State != GameState.Start)
        {
            return;
        }

        if (TutorialManager.Instance && TutorialManager.Instance.IsTutorialOn && TutorialManager.Instance.CurrentStep!= null &&
            TutorialManager.Instance.CurrentStep.Step != StepType.PlayButton)
        {
            return;
        }

        if (!EnergyToPlay())
        {
            return;
        }

        Config.Instance.energySystem.RemoveEnergy(1);
        // GameData must exist before SetDepth, which writes the depth into it.
        _gameData = new GameData();
        // The Depth fetched here is only logged.
        Depth depth = _loader.GetDepth(8);
        Debug.Log("Depth " + depth.StartDepth + " " + depth.EndDepth);
        SetMoves(Config.Instance.levelSystem.Level.Move);
        // _depth is 0 after GameDone, so each run starts at 0 m.
        SetDepth(_depth);
        StartCoroutine(Play());
    }


    /// <summary>
    /// Create runs alongside this coroutine. After 0.1 s the state becomes Play directly, or
    /// HeadStart runs first and sets Play when it is done. State is still Start until then, so
    /// Update ignores input while the starting rows rise.
    /// </summary>
    IEnumerator Play()
    {
        Started?.Invoke(true);
        _claw.ShowClaw();
        StartCoroutine(Create());
        yield return new WaitForSeconds(0.1f);
        if (Config.Instance.levelSystem.Level.HeadStart > 0)
        {
            StartCoroutine(HeadStart(Config.Instance.levelSystem.Level, 0.7f, () => State = GameState.Play));
        }
        else
        {
            State = GameState.Play;
        }
        AnalyticsManager.GameCount++;
        AnalyticsManager.SendGameStart();
        TutorialManager.Instance.Set(_positionsColumns, Grid);
        _gameUi.SetUIMode(UIMode.Game);
        yield return new WaitForSeconds(0.4f);
    }


    void Update()
    {
        if (State != GameState.Play)
        {
            return;
        }

        if (Input.mousePosition.y > Screen.height * _blockInputPrecentOfTop)
        {
            return ;
        }

        InputTapAndDrag();
    }

    /// <summary>
    /// Handles at most one input kind per frame: a press first, then a release drop, then a drag.
    /// Each of the first two returns true only when it started a claw move, and dragging is off
    /// during the tutorial.
    /// </summary>
    void InputTapAndDrag()
    {
        if (HandleMouseDown())
        {
            return;
        }

        if (TryHandleMouseClickDrop())
        {
            return;
        }

        if (TutorialManager.Instance != null && TutorialManager.Instance.IsTutorialOn)
        {
            return; 
        }

        TryHandleMouseDrag();

    }

    /// <summary>
    /// On a press while the claw is idle, moves the claw over the nearest column. When it arrives,
    /// it drops the carried stack there or, with nothing carried, picks from that column. A pickup
    /// lowers the claw to half a tile above the picked tile's centre, parents the tile to the claw
    /// and lifts it back before CheckTilePulled runs. Returns false when the columns are not built
    /// yet, the carried stack does not fit, or the tutorial rejects the column.
    /// </summary>
    bool HandleMouseDown()
    {
        if (Input.GetMouseButtonDown(0) && !_claw.IsMoving)
        {
            _incubatorController.Close();
            // Builds the columns on first use and drops this press.
            if (_positionsColumns is null)
            {
                SetPositionColumns();
                return false;
            }
            int column = GameUtils.GetClosestIndexToValue(_positionsColumns, GetInputPositions());
            if (_tileHold != null && IsColumnFull(column))
            {
                return false;
            }
            if (TutorialManager.Instance.IsTutorialOn)
            {
                if (!TutorialManager.Instance.CheckTileStep(column) || !TutorialManager.Instance.EnableInput)
                {
                    return false;
                }
            }
            _claw.ShowLight(false);
            _claw.ShowLightAt(_positionsColumns[column]);
            _claw.MoveToX(_positionsColumns[column],0.15f,() =>
            {
                if (_tileHold != null) 
                {
                    // If the claw did not end within 0.15 units of the column centre, it is moved
                    // there again before the drop.
                    if (Mathf.Abs(_positionsColumns[column] - _claw.transform.localPosition.x) < 0.15f)
                    { 
                        TryDropTiles(column);
                    }
                    else
                    {
                        _claw.MoveToX(_positionsColumns[column], 0.15f, () =>
                        {
                            TryDropTiles(column);
                        });
                    }
                }
                else
                {
                    TryPickup(column);
                    // Nothing could be picked, so the claw stays at the top.
                    if (_tileHold == null)
                    {
                        return;
                    }
                    
                    _claw.MoveToY(_tileHold.transform.position.y + (_sizeSpriteTile.y / 2f), 0.15f, () =>
                    {
                        _tileHold.transform.parent = _claw.transform;
                        _claw.ReturnToTop(0.1f, () =>
                          {
                              _claw.ShowLight(false);
                              CheckTilePulled();
                          }
                        );
                    });
                }
                if (TutorialManager.Instance.IsTutorialOn)
                {
                    TutorialManager.Instance.NextStep();
                }
            });

            return true;
        }
        return false;
    }

    /// <summary>
    /// Takes the top pickable run of this column into _tileHold and sets its row to 0, so the drop
    /// later counts rows from the top. Returns true only when something was already held; a new
    /// pickup and an empty column both return false, so HandleMouseDown checks _tileHold instead.
    /// </summary>
    internal bool TryPickup(int column)
    {
        if (_tileHold != null)
        {
            return true;
        }

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlaySound("Pick");
        }
        _tileHold = PullFromColumn(column);
        if (_tileHold==null)
        { 
            return false;
        }
        _tileHold.Coordinate.y = 0;
        PickedUp?.Invoke(column);
        return false;
    }

    /// <summary>
    /// Runs once the claw is back at the top. A chest is opened at once instead of being carried:
    /// the scene stays Busy until its popup closes, and the hold is cleared. Eggs and colour stacks
    /// stay held.
    /// </summary>
    void CheckTilePulled()
    {
        if (_tileHold == null)
        {
            return;
        }
        if (_tileHold is  Egg  )
        {
            Debug.Log("CheckTilePulled Egg");
            return;
        }
        if (_tileHold is Chest)
        {
            State = GameState.Busy;
            CollectChest(_tileHold as Chest,() =>
            {
                State = GameState.Play;
            });
            _claw.HideLight();
            _tileHold = null;
        }
    }


    /// <summary>
    /// Ignores the drop when nothing is held, when the stack would not fit, or when the stack or
    /// the claw is still moving.
    /// </summary>
    void TryDropTiles(int column)
    {
        if (_tileHold == null || IsColumnFull(column) || 
            _tileHold.IsMoving || _claw.IsMoving )
        {
            return;
        }
        _incubatorController.Close();

        DropTile(column);
    }

    /// <summary>
    /// Coins are rolled with the integer Random.Range, so CoinsMax itself is never drawn: for 10
    /// and 20 the roll is 10 to 19. The amount added is popup.Coins, read when the popup closes,
    /// and onComplete runs after it.
    /// </summary>
    private void CollectChest(Chest chest, Action onComplete)
    {
        Debug.Log("CheckTilePulled Chest");
        chest.ReturnToParent();
        chest.Explose(this);
        int addCoins = UnityEngine.Random.Range(chest.CoinsMin, chest.CoinsMax);
        OpenPopup<ChestPopup>("Popups/ChestPopup", (popup) =>
        {
            popup.SetPopup(addCoins, chest.ChestType);
            popup.onClose.AddListener(() =>
            {
                AddCoins(popup.Coins);
                onComplete?.Invoke();
            });
        });

    }

    /// <summary>
    /// While the button is held with a stack carried, the claw and its light follow the nearest
    /// column that has room; a full column leaves the claw where it is.
    /// </summary>
    void TryHandleMouseDrag()
    {
        if (_tileHold != null && Input.GetMouseButton(0) && !_claw.IsMoving)
        {
            int column = GameUtils.GetClosestIndexToValue(_positionsColumns, GetInputPositions());
            if (IsColumnFull(column))
            {
                return;
            }
            _claw.ShowLight(false);
            _claw.ShowLightAt(_positionsColumns[column],0.15f);
            _claw.transform.DOLocalMoveX(_positionsColumns[column], 0.15f);
        }
    }

    /// <summary>
    /// Drops only in Play. The state stays Busy until the match chain started here reaches
    /// FinishPop, ShowMovesCompleted or GameOver.
    /// </summary>
    internal void DropTile(int column)
    {
        if (State != GameState.Play)
        {
            return;
        }

        if (_tileHold == null)
        {
            return;
        }

        List<Tile> tilesToGravity = new List<Tile>();
        State = GameState.Busy;

        if (_tileHold.Coordinate.x != column)
        {
            _tileHold.Coordinate.x = column;
            DropTilesHoldersAndCheckMatch(column, tilesToGravity);
        }
        else
        {
            DropTilesHoldersAndCheckMatch(column, tilesToGravity);
        }
    }

    /// <summary>
    /// Spends a move, then lays the carried tiles into the column from row 0 downward, in the order
    /// GetComponentsInChildren returns them, and lets gravity settle them. Sorting by row, highest
    /// index first, makes the lowest tile land first, so each tile above it finds it already in
    /// Grid. Example: the top tile of a column is at row 15 and two tiles are dropped. The row-1
    /// tile falls to row 14, then the row-0 tile stops at row 13.
    /// </summary>
    private void DropTilesHoldersAndCheckMatch(int column, List<Tile> tilesToGravity)
    {
        ReduceMove();
        _countMoves++;
        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlaySound("Drop");
        }
        _claw.HideLight();
        int yCoordinate = 0;
        _tileHold.Coordinate.y = yCoordinate;
        _tileHold.Coordinate.x = column;
        Tile[] tileHolds = _tileHold.GetComponentsInChildren<Tile>();
        foreach (Tile tile in tileHolds)
        {
            tilesToGravity.Add(tile);
            tile.ReturnToParent();
            tile.Coordinate.y = yCoordinate++;
            tile.Coordinate.x = column;
        }

        tilesToGravity = tilesToGravity.OrderByDescending(t => t.Coordinate.y).ToList();
        StartCoroutine(ApplyGravityAsync(tilesToGravity, _gravityTiles, () =>
        {
            // The last list entry is the tile that started at row 0, the highest of the dropped
            // stack, and the match check starts from it.
            _tileHold = null;
            StartCoroutine(CheckMatch(tilesToGravity.Last()));
        }));

        Dropped?.Invoke(column);

    }

    /// <summary>
    /// Counts the carried stack, root included, and tests the row at that count plus one; an
    /// occupied cell there means the stack does not fit. Example: carrying three tiles tests row 4.
    /// Needs _tileHold to be set.
    /// </summary>
    bool IsColumnFull(int column)
    {
        return GetNeighbor(new Vector2Int(column, _tileHold.GetComponentsInChildren<Tile>().Length + 1)) != null;
    }

    /// <summary>
    /// On release with a stack carried and nothing moving, moves the claw to the nearest column and
    /// drops there; returns true when it started that move.
    /// </summary>
    bool TryHandleMouseClickDrop()
    {
        if (_tileHold != null && Input.GetMouseButtonUp(0) && !_tileHold.IsMoving && !_claw.IsMoving)
        {
            int column = GameUtils.GetClosestIndexToValue(_positionsColumns, GetInputPositions());
            if (_tileHold != null && IsColumnFull(column))
            {
                return false;
            }
            if (TutorialManager.Instance.IsTutorialOn)
            {
                if (!TutorialManager.Instance.CheckTileStep(column) || !TutorialManager.Instance.EnableInput)
                {
                    return false;
                }
                _claw.ShowLight(false);
                _claw.ShowLightAt(_positionsColumns[column]);
            }
            _claw.ShowLight(false);
            _claw.ShowLightAt(_positionsColumns[column]);

            _claw.MoveToX(_positionsColumns[column], 0.15f, () =>
            {
                TryDropTiles(column);

                if (TutorialManager.Instance.IsTutorialOn)
                {
                    TutorialManager.Instance.NextStep();
                }
            });
            return true;
        }
        return false;
    }


    /// <summary>
    /// x is the column centre. y puts the bottom row's centre half a tile above -SizeScreen.y and
    /// each row above it one tile higher, so row 0 sits Size.y - 1 tiles above the bottom row.
    /// </summary>
    private Vector2 GetPositionTileByCoordinate(Vector2Int coordinate)
    {
        float height = _sizeSpriteTile.y;
        return new Vector2
           (
                 _positionsColumns[coordinate.x], -SizeScreen.y + height / 2 +
                (Size.y - (coordinate.y + 1)) * _sizeSpriteTile.y
           );
    }

    /// <summary>
    /// Scans the column from row 0 downward, skipping empty cells, and stops before the unavailable
    /// bottom rows. The first colour tile becomes the root; each later tile of the same type is
    /// reparented to it and cleared from Grid, until a different colour or a non-colour tile ends
    /// the run. A chest or booster is taken alone, and only when it is the first tile met; any
    /// other tile met first gives null. Example: red, red, blue from the top gives a stack of two
    /// reds, and blue stays.
    /// </summary>
    Tile PullFromColumn(int column)
    {
        TileColor colorGrab = null;
        bool holder = false;
        for (int i = 0; i < Size.y - _rowsUnavailable; i++)
        {
            if (Grid[i, column] != null)
            {
                if (Grid[i, column] is TileColor)
                {
                    holder = true;
                    TileColor newColor = Grid[i, column] as TileColor;
                    if (colorGrab == null)
                    {
                        colorGrab = newColor;
                        Grid[i, column] = null;
                    }
                    else if (newColor.Type == colorGrab.Type)
                    {
                        newColor.transform.parent = colorGrab.transform;
                        Grid[i, column] = null;
                    }
                    else
                    {
                        return colorGrab;
                    }
                }
                else
                {
                    if (Grid[i, column] is Chest chest && !holder)
                    {
                        RemoveTileFromGrid(chest);
                        return chest;
                    }
                    if (Grid[i, column] is Booster booster && !holder)
                    {
                        RemoveTileFromGrid(booster);
                        return booster;
                    }
                    return colorGrab;
                }
            }
        }
        return colorGrab != null ? colorGrab : null;
    }

    /// <summary>
    /// Pointer x in world units, compared with the column centres to choose a column.
    /// </summary>
    float GetInputPositions()
    {
        if (_cam == null)
        {
            Debug.Log("GetInputPositions _cam null");
        }
        return _cam.ScreenToWorldPoint(Input.mousePosition).x;
    }

    /// <summary>
    /// A combo of 0 or 1 clears the label. Above 1 the label shows the count and pulses to 1.7
    /// scale and back. The top-line effect starts when the combo reaches 2, and FinishPop or
    /// ShowMovesCompleted stops it.
    /// </summary>
    void SetCombo(int combo)
    {
        _combo = combo;
        if (combo <= 1)
        {
            _comboText.text = "";
        }
        else
        {
            _comboText.text = "Combo x" + combo;
            _comboText.transform.DOScale(1.7f, 0.4f).OnComplete(() =>
              {
                  _comboText.transform.DOScale(1f, 0.3f);
              });
        }

        if (combo == 2)
        {
            _gameEffect.GetTopLineEffect().Play();
        }
    }


    /// <summary>
    /// Width is capped at the default width, so a wider screen keeps the default board width;
    /// height is taken as it is.
    /// </summary>
    void SetSizeScreen()
    {
        SizeScreen.x = GameUtils.GetWidthScreen(_cam);
        if (SizeScreen.x > GameUtils.GetDefaultWidthScreen())
        {
            SizeScreen.x = GameUtils.GetDefaultWidthScreen();
        }
        SizeScreen.y = GameUtils.GetHeightScreen(_cam);
    }

    /// <summary>
    /// Also counts the move in GameData; SetMoves clamps the total at zero.
    /// </summary>
    void ReduceMove(int value = -1)
    {
        _moves += value;
        SetMoves(_moves);
        _gameData.MovesPlayed++;

    }
    /// <summary>
    /// A negative total becomes 0. Landing on exactly 1 shows the last-move text, whether moves
    /// were spent or added.
    /// </summary>
    void SetMoves(int moves)
    {
        _moves = moves;
        if (_moves <= 0)
        {
            _moves = 0;
        }
        if (_moves == 1)
        {
            _textController.ShowText(ComboType.LastMove);
        }
        _gameUi.SetMoves(_moves);

    }
    public void AddMoves(int amount)
    {
        SetMoves(_moves + amount);
    }

    /// <summary>
    /// Keeps the best depth in PlayerPrefs under "Depth" and writes the current depth into
    /// GameData, so _gameData must already exist.
    /// </summary>
    void SetDepth(int depth)
    {
        _depth = depth;
        _depthText.text = $"{depth}m";
        int maxDepth = PlayerPrefs.GetInt("Depth");
        if (_depth > maxDepth)
        {
            PlayerPrefs.SetInt("Depth", _depth);
        }
        _gameData.Depth = _depth;
        _gameUi.SetDepth(depth);

    }


    /// <summary>
    /// Starts half a tile in from the left edge of the capped width and steps one tile width per
    /// column. Example: width 10 and tile width 1.125 give -4.4375, -3.3125 and so on up to 3.4375,
    /// leaving one unit of margin on the right. Create shifts the grid parent right by half that
    /// margin, xOffset / 2.
    /// </summary>
    void SetPositionColumns()
    {
        _positionsColumns = new List<float>();
        float pos = SizeScreen.x;
        pos /= -2.0f;
        pos += _sizeSpriteTile.x / 2;
        for (int i = 0; i < Size.x; i++)
        {
            _positionsColumns.Add(pos);
            pos += _sizeSpriteTile.x;
        }
        Debug.Log("SetPositionColumns done");
    }

    /// <summary>
    /// Puts the board's centre half its height above the top edge of row 0, so its lower edge rests
    /// on the grid. The move has zero duration but starts after a 0.3 s delay.
    /// </summary>
    void SetTopLine()
    {
        float height = _topBoard.GetComponent<SpriteRenderer>().bounds.size.y;
        _topBoard.transform.DOLocalMove(new Vector2(0,
            -SizeScreen.y + Size.y * _sizeSpriteTile.y +
            height / 2), 0).SetDelay(0.3f);
    }

    /// <summary>
    /// The sprite height is read at scale one before the tile scale is applied. The centre is
    /// placed half the scaled height above the top edge of row Size.y - 3, so the lower edge of the
    /// sprite lines up with that row edge.
    /// </summary>
    void SetGroundOpacity()
    {
        _groundOpacity.gameObject.SetActive(true);
        _groundOpacity.transform.localScale = Vector3.one;
        float height = _groundOpacity.GetComponent<SpriteRenderer>().bounds.size.y;
        _groundOpacity.transform.localScale = new Vector2(_sizeScaleTile.x, _sizeScaleTile.y);
        float up = GetPositionTileByCoordinate(new Vector2Int(0, Size.y - 3)).y;
        _groundOpacity.transform.localPosition = new Vector2(0, up + height * (_sizeScaleTile.y / 2) + (_sizeSpriteTile.y / 2));
    }

    /// <summary>
    /// Starts the grid parent at local y -5 and moves it over 0.5 s to an offset lowered by
    /// _hideRows tile heights, then pushes the starting rows. The count-down runs StartRows times:
    /// with StartRows 5 the counter takes 4, 3, 2, 1 and 0. Each PushRow is started without waiting
    /// for its move to finish.
    /// </summary>
    IEnumerator Create(float delay = 0, Action onComplete = null)
    {
        float xOffset = SizeScreen.x * _percentOffset.x;
        float yOffset = (SizeScreen.y * _percentOffset.y) - (_hideRows * _sizeSpriteTile.y);
        _gridParent.transform.localPosition = new Vector2(xOffset / 2f, -5);
        _gridParent.transform.DOLocalMoveY(yOffset, 0.5f).
            SetEase(Ease.Linear);
        SetTopLine();
        SetGroundOpacity();
        // The tutorial takes its row count from the tutorial data and then places its scripted
        // eggs and chests.
        if (TutorialManager.Instance.IsTutorialOn)
        {
            int startRows = TutorialManager.Instance.GetTutorial().StartRows - 1;
            while (startRows-- >= 0)
            {
                StartCoroutine(PushRow());
                yield return new WaitForSeconds(delay);
            }
            CheckChanceTiles();
        }
        else
        {
            int startRows = Config.Instance.levelSystem.Level.StartRows - 1;
            while (startRows-- >= 0)
            {
                StartCoroutine(PushRow());
                yield return new WaitForSeconds(delay);
            }
        }
        onComplete?.Invoke();

    }

    /// <summary>
    /// Resets the drop counter, pushes one row at _pushRowsSpeed, waits for it and ends the chain
    /// with FinishPop.
    /// </summary>
    IEnumerator PushRowAfterXMoves()
    {
        _countMoves = 0;
        StartCoroutine(PushRow(_pushRowsSpeed));
        yield return new WaitForSeconds(_pushRowsSpeed);
        FinishPop();
        yield break;
    }

    /// <summary>
    /// Checks one tile of the chain. Its group comes from tile.GetMatchNeighbors, minus any members
    /// in the unavailable bottom rows. If a colour tile or chest has a group smaller than
    /// _minTilesToPop, nothing pops. The chain then checks the next pending tile, ends in the
    /// out-of-moves popup, or refills the bottom rows and goes on. Any other tile type pops
    /// whatever group it has, and a pop is followed by gravity, the refill and the same choice.
    /// </summary>
    IEnumerator CheckMatch(Tile tile)
    {
        // In any state other than Busy or Play the chain stops here.
        if (State != GameState.Busy && State != GameState.Play)
        {
            yield break;
        }

        State = GameState.Busy;
        // The tile leaves the pending list whether or not it pops.
        _tilesAbovePopped.Remove(tile);

        List<Tile> neighbors = new List<Tile>();
        List<Tile> allFoundNeighbors = new List<Tile>();
        
        neighbors.Add(tile);

        tile.GetMatchNeighbors(this, neighbors, allFoundNeighbors);

        neighbors.RemoveAll(n => n.Coordinate.y >= Size.y - _rowsUnavailable);
        // OrderBy followed by Reverse puts the lowest extra tiles first. They are appended to the
        // pending list in that order.
        allFoundNeighbors = allFoundNeighbors.OrderBy(n => n.Coordinate.y).Reverse().ToList();

        if (neighbors.Count < _minTilesToPop)
        {
            if (tile is TileColor || tile is Chest)
            {
                if (_tilesAbovePopped.Count > 0)
                {
                    StartCoroutine(CheckMatch(_tilesAbovePopped[0]));
                }
                else
                {
                    if (_moves <= 0)
                    {
                        SetCombo(0);
                        ShowMovesCompleted();
                    }
                    else
                    {
                        // Bottom rows with gaps are refilled first. Then the chain checks a
                        // pending tile, or does a timed push once _countMoves reaches
                        // PushRowXmoves, or finishes.
                        StartCoroutine(FillLastRows(_pushRowsSpeed, () =>
                        {
                            if (_tilesAbovePopped.Count > 0)
                            {
                                StartCoroutine(CheckMatch(_tilesAbovePopped[0]));
                            }
                            else if(_countMoves >= Config.Instance.levelSystem.Level.PushRowXmoves)
                            {
                                StartCoroutine(PushRowAfterXMoves());
                            }
                            else
                            {
                                // If State is no longer Busy or Play at this point, the chain ends
                                // without FinishPop.
                                if (State != GameState.Busy && State != GameState.Play)
                                {
                                    return;
                                }
                                FinishPop();
                            }
                        }));
                    }
                }
                yield break;
            }
        }
        foreach (Tile n in allFoundNeighbors)
        {
            Debug.Log("Add Other Tiles " + n.gameObject.name + "  " + n.Size);
            _tilesAbovePopped.Add(n);
        }
        // Distinct keeps each pending tile once, at its first position.
        _tilesAbovePopped = _tilesAbovePopped.Distinct().ToList();

        // PopMatches hands back every tile above the unavailable rows, bottom first. Gravity
        // settles them before the bottom rows are refilled.
        StartCoroutine(PopMatches(neighbors, (findTilesMoves) =>
        {
            StartCoroutine(ApplyGravityAsync(findTilesMoves, _gravityTiles, () =>
            {
                StartCoroutine(FillLastRows(_pushRowsSpeed, () =>
                {
                    if (_tilesAbovePopped.Count > 0)
                    {
                        StartCoroutine(CheckMatch(_tilesAbovePopped[0]));
                    }
                    else if (_moves <= 0)
                    {
                        ShowMovesCompleted();
                    }
                    else if (_countMoves >= Config.Instance.levelSystem.Level.PushRowXmoves)
                    {
                        StartCoroutine(PushRowAfterXMoves());
                    }
                    else
                    {
                        if (State != GameState.Busy && State != GameState.Play)
                        {
                            return;
                        }
                        FinishPop();
                    }
                }));
            }));
        }));
        yield break;
    }

    /// <summary>
    /// Ends a chain: Play reopens input, praise is judged on the chain's totals, and the combo and
    /// top-line effect are reset. CheckCountPopped must run before SetCombo(0) because it reads
    /// _combo.
    /// </summary>
    private void FinishPop()
    {
        State = GameState.Play;
        CheckCountPopped();
        SetCombo(0);
        _gameEffect.GetTopLineEffect().Stop();
    }

    /// <summary>
    /// Shows the highest praise whose threshold _tilesPopped reaches; Nice also needs the chain to
    /// have had exactly one pop. With one move or fewer left, nothing is shown and the tally is
    /// kept.
    /// </summary>
    private void CheckCountPopped()
    {
        if (_moves <= 1)
            return;
        if (_tilesPopped >= Config.Instance.gameSettings.TilesPoppedForWonderful)
        {
            _textController.ShowText(ComboType.Wonderful);
        }
        else if (_tilesPopped >= Config.Instance.gameSettings.TilesPoppedForAmazing)
        {
            _textController.ShowText(ComboType.Amazing);
        }
        else if (_tilesPopped >= Config.Instance.gameSettings.TilesPoppedForNice && _combo == 1)
        {
            _textController.ShowText(ComboType.Nice);
        }
        _tilesPopped = 0;
    }

    /// <summary>
    /// Uses Unity's object truth test, so a destroyed tile counts as empty.
    /// </summary>
    bool CheckRowIsEmpty(int row)
    {
        for (int i = 0; i < Size.x; i++)
        {
            if (Grid[row, i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Win is set first, so a second call while the popup is up returns. The continue price is the
    /// list entry at _countContinue, or the last entry once that many continues have been bought.
    /// For prices 100, 200 and 400, the third continue and every later one cost 400. Continuing
    /// with too few coins ends the run instead.
    /// </summary>
    void ShowMovesCompleted()
    {
        if (State == GameState.Win)
        {
            return;
        }
        State = GameState.Win;
        int coinsToContinue = Config.Instance.gameSettings.CoinsToContinue.Last();
        if (_countContinue < Config.Instance.gameSettings.CoinsToContinue.Count)
        {
            coinsToContinue = Config.Instance.gameSettings.CoinsToContinue[_countContinue];
        }
        _gameEffect.GetTopLineEffect().Stop();
        AnalyticsManager.SendOutOfMoves();
        OpenPopup<CompletePopup>("Popups/CompletePopup", (popup) =>
        {
            popup.parentScene = this;
            popup.Set(_depth, coinsToContinue, _countContinue);
            popup.onContinue = () =>
            {
                int coins = PlayerPrefs.GetInt("Coins");
                if (coinsToContinue > coins)
                {
                    GameDone();
                    AnalyticsManager.SendGameEnd("Win", _gameData);
                    return;
                }
                // A continue resets the praise tally and gives fresh moves. Half a second later
                // FinishPop moves State from Win back to Play.
                _tilesPopped = 0;
                Config.Instance.coinsSystem.SpendCoins(coinsToContinue);
                SetMoves(_getMovesToContinue);
                Invoke(nameof(FinishPop), 0.5f);

                if (_countContinue < Config.Instance.gameSettings.CoinsToContinue.Count)
                {
                    _countContinue++;
                }
                _gameData.OutOfMovesBought++;
            };
            popup.onExit = () =>
            {
                GameDone();
            };
        }
        , false);

    }

    /// <summary>
    /// Each pass clears all but the bottom _hideRows + 1 rows and waits for FillLastRows to refill.
    /// Passes stop after level.HeadStart passes, or before a pass once _depth has reached
    /// level.HeadStart. The HeadStart state keeps input off and keeps FillLastRows from placing
    /// chance tiles.
    /// </summary>
    IEnumerator HeadStart(Level level, float delay, Action onComplete)
    {
        yield return new WaitForSeconds(delay);
        _textController.ShowText(ComboType.HeadStart);
        State = GameState.HeadStart;

        int depthStart = 0;
        for (int i = 0; i < level.HeadStart && _depth < level.HeadStart; i++)
        {
            bool wait = true;
            int amountRows = Size.y - _hideRows - 1;
            depthStart += amountRows;

            StartCoroutine(RemoveTilesRows(amountRows, 0, () =>
             {
                 StartCoroutine(FillLastRows(0.04f,()=>
                 {
                     wait = false;
                 }));
             }));
            yield return new WaitUntil(() => wait == false);
        }

        onComplete?.Invoke();
    }

    /// <summary>
    /// Clears the top rows: colour tiles explode, boosters go off at once, and any other tile
    /// returns to its pool; no gravity follows. RemoveTileFromGrid clears the whole footprint, so a
    /// tile spanning several cells is handled only at the first of its cells that the scan meets.
    /// </summary>
    IEnumerator RemoveTilesRows(int rows, float duration, Action onComplete = null)
    {
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < Size.x; j++)
            {

                if (Grid[i, j] != null)
                {
                    if (Grid[i, j] is TileColor)
                    {
                        Grid[i, j].Explose(this);
                    }
                    else if (Grid[i, j] is Booster booster)
                    {
                        booster.ExploseNow();
                    }
                    else
                    {
                        Grid[i, j].ReturnToPool();
                    }
                    RemoveTileFromGrid(Grid[i, j]);
                }
            }

        }

        yield return new WaitForSeconds(duration);
        onComplete?.Invoke();
    }

    /// <summary>
    /// Reads _combo before PopMatches increments it, so the first pop of a chain is priced with
    /// combo 0. The int cast truncates the float result toward zero.
    /// </summary>
    int CoinsPop(int tiles)
    {
        float depthMultiplier = Economy.DepthMultiplier(_depth, Config.Instance.economy.A1);
        float coins = Economy.MatchCoinEarning(tiles, depthMultiplier, Config.Instance.economy.CoinsPerTile, Config.Instance.economy.A3) * Economy.ComboMultiplier(_combo);
        return (int)coins;

    }

    /// <summary>
    /// Pops one group and waits until each chest or egg in it is dealt with. It then reports every
    /// grid tile above the unavailable rows, bottom row first, for gravity. Only a group whose
    /// first member is a colour tile pays coins, plays the effect and raises the combo. Tiles
    /// directly above the group, and the columns above those, are gathered first so chests and eggs
    /// can let them fall while their popups are open.
    /// </summary>
    IEnumerator PopMatches(List<Tile> neighbors, Action<List<Tile>> onComplete)
    {
        if (neighbors.Count > 0 && neighbors[0] is TileColor colorTile)
        {
            if (SoundManager.Instance)
            {
                SoundManager.Instance.PlaySound("Pop");
            }
            if (Config.Instance != null &&
            Config.Instance.gameSettings != null
             && Config.Instance.coinsSystem != null)
            {
                int coins = CoinsPop(neighbors.Count);
                AddCoins(coins);
            }


            ShowCoinsEffect(neighbors[0].transform.position, neighbors.Count);
            SetCombo(++_combo);
            _tilesPopped += neighbors.Count;
            if (TutorialManager.Instance != null && TutorialManager.Instance.IsTutorialOn && !TutorialManager.Instance.FirstPop)
            {
                _textController.ShowText(ComboType.MatchFour);
                TutorialManager.Instance.FirstPop = true;
            }
        }

        List<Tile> findTileAbove = FindTilesAboveExplosed(neighbors);
        List<Tile> findTilesMoves = new List<Tile>();
        findTilesMoves.AddRange(findTileAbove);

        foreach (Tile item in findTileAbove)
        {
            if (item != null)
            {
                for (int i = 0; i < item.Size.x; i++)
                {
                    Vector2Int coordinate = item.Coordinate;
                    coordinate.x += i;
                    List<Tile> tiles = GetAllTilesAboveMe(coordinate);
                    findTilesMoves.AddRange(tiles);
                }
            }
        }
     
        // A tile whose IsExplosed is already set is skipped, so it is exploded only once.
        foreach (Tile tile in neighbors)
        {
            if (tile.IsExplosed)
            {
                continue;
            }
            tile.Explose(this);
            RemoveTileFromGrid(tile);
            if (tile is Booster)
            {
                // The booster's own effect must finish before the loop goes on.
                yield return new WaitUntil(() => tile.IsExplosed);
            }
            if (tile is TileCollect collect)
            {
                if (tile is Chest chest)
                {

                    // The loop waits until the chest popup closes, while the tiles above it fall.
                    bool wait = true;
                    int addCoins = UnityEngine.Random.Range(chest.CoinsMin, chest.CoinsMax);
                    StartCoroutine(ApplyGravityAsync(findTilesMoves, _gravityTiles));
                    OpenPopup<ChestPopup>("Popups/ChestPopup", (popup) =>
                    {
                        popup.SetPopup(addCoins, chest.ChestType);
                        popup.onClose.AddListener(() =>
                       {
                           AddCoins(popup.Coins);
                           wait = false;
                           chest.IsExplosed = true;
                       });
                    });
                    yield return new WaitUntil(() => !wait);
                }
                else if (tile is Egg)
                {
                    // The incubator opens first. With no free slot, the egg is lifted and the
                    // scene enters OpenSlot while the slot popup runs. Drop plays the egg's drop
                    // and leaves incubator null; ClearedPlace fetches the slot that was freed.
                    _incubatorController.Open();
                    yield return new WaitForSeconds(0.5f);
                    bool wait = true;
                    StartCoroutine(ApplyGravityAsync(findTilesMoves, _gravityTiles));
                    ItemIncubator incubator = _incubatorController.GetIncubatorEmpty();
                    if (incubator == null)
                    {
                        tile.transform.DOMoveY(1, 0.6f).OnComplete(() =>
                        {
                            State = GameState.OpenSlot;
                            OpenPopup<SlotPopup>("Popups/SlotPopup", (popup) =>
                            {
                                popup.Set(_incubatorController, (tile as Egg).EggType);
                                popup.Drop = () =>
                                {
                                    (tile as Egg)?.Drop(() =>
                                    {
                                        _incubatorController.Close(0.4f);
                                        wait = false;
                                        tile.IsExplosed = true;
                                        AnalyticsManager.SendEggCollected((tile as Egg).EggType.ToString(), "Drop", _countContinue);
                                    });
                                };
                                popup.ClearedPlace = () =>
                                {
                                    incubator = _incubatorController.GetIncubatorEmpty();
                                    wait = false;
                                };
                            });
                        });
                        yield return new WaitUntil(() => !wait);
                        State = GameState.Busy;
                        // A dropped egg has already fallen; an egg for a cleared slot is waited for
                        // below until it lands.
                        wait = incubator != null;
                    }
                    Egg egg = tile as Egg;
                    // PlayCollect runs in both cases. With a null incubator nothing is added, and
                    // the egg returns to its pool.
                    egg.PlayCollect(this, incubator, () =>
                    {
                        if (incubator != null)
                        {
                            _incubatorController.AddEggToIncubator(egg.EggType, incubator);
                            if (TutorialManager.Instance.IsTutorialOn)
                            {
                                _incubatorController.Close(3);
                            }
                            else
                            {
                                _incubatorController.Close(1.5f);
                            }
                            AnalyticsManager.SendEggCollected(egg.EggType.ToString(), "Holder", _countContinue);
                        }
                        wait = false;
                        tile.ReturnToPool();
                    });
                    yield return new WaitUntil(() => !wait);

                }
            }
        }
        // Tiles that stood on the popped group are checked later in the chain.
        _tilesAbovePopped.AddRange(findTileAbove);
        _tilesAbovePopped = _tilesAbovePopped.Distinct().ToList();

        // The gravity list is rebuilt from the whole grid. OfType skips empty cells and lists a
        // multi-cell tile once per cell it covers. Rows in the unavailable band are left out, and
        // the descending sort settles lower tiles first.
        findTilesMoves.Clear();
        findTilesMoves.AddRange(Grid.OfType<Tile>().ToList());

        findTilesMoves = findTilesMoves.FindAll(t => t.Coordinate.y < Size.y - _rowsUnavailable).ToList();
        findTilesMoves = findTilesMoves.OrderByDescending(t => t.Coordinate.y).ToList();
        onComplete?.Invoke(findTilesMoves);

    }

    /// <summary>
    /// A group right of x = 0 uses the left effect; any other group uses the right one. The burst
    /// repeats once per six tiles plus one: 4 tiles give 1 cycle, 6 give 2 and 13 give 3.
    /// </summary>
    void ShowCoinsEffect(Vector3 position, int count)
    {
        GameObject effectObject;
        if (position.x > 0)
        {
            effectObject = _gameEffect.GetCoinsToLeftEffect().GetObject();
        }
        else
        {
            effectObject = _gameEffect.GetCoinsToRightEffect().GetObject();
        }
        effectObject.transform.position = position;
        ParticleSystem parent = effectObject.GetComponent<ParticleSystem>();

        // Burst is a struct, so the changed copy is written back with SetBurst.
        ParticleSystem.Burst burst = parent.emission.GetBurst(0);

        burst.cycleCount = count / 6 + 1;
        parent.emission.SetBurst(0, burst);
    }

    /// <summary>
    /// Clears each cell of the tile's footprint that still points to this tile and leaves cells
    /// another tile has taken. The range test applies only to the tile's origin.
    /// </summary>
    internal void RemoveTileFromGrid(Tile tile)
    {
        for (int i = 0; i < tile.Size.y; i++)
        {
            for (int j = 0; j < tile.Size.x; j++)
            {
                if (tile.Coordinate.y < Size.y && tile.Coordinate.x < Size.x && Grid[tile.Coordinate.y + i, tile.Coordinate.x + j] == tile)
                {
                    Grid[tile.Coordinate.y + i, tile.Coordinate.x + j] = null;
                }
            }
        }

    }
    /// <summary>
    /// Pushes one new row for each bottom row counted by CountLastRowsNotFull. Each push adds one
    /// metre of depth and depth coins. It stops as soon as a push ends the game.
    /// </summary>
    IEnumerator FillLastRows(float duration = 0f, Action onComplete = null)
    {
        if (State == GameState.Fail)
        {
          yield break;
        }

        // Example: with MinRows 3, a full bottom row, a gap in the next row and a full third row,
        // one row is pushed. Each row with a gap counts, wherever it sits among those rows.
        int lastRowsNotFull = CountLastRowsNotFull(Config.Instance.levelSystem.Level.MinRows);

        if (lastRowsNotFull > 0)
        {
            for (int i = 0; i < lastRowsNotFull; i++)
            {
                // Each pushed row adds one metre of depth and scrolls the depth background by one
                // tile height.
                SetDepth(++_depth);
                _gameUi.SetDepthBackground(_depth,duration,_sizeSpriteTile.y);

                StartCoroutine(PushRow(duration));
                yield return new WaitForSeconds(duration + 0.05f);
                int coins = CoinsDepth();
                AddCoins(coins);

                // When PushRow has set Fail, the loop stops and onComplete is not called, so
                // GameOver's popup takes over.
                if (State == GameState.Fail)
                {
                    yield break;
                }
            }
            if (State != GameState.HeadStart)
            {
                CheckChanceTiles();
            }

        }
        yield return new WaitForEndOfFrame();
        onComplete?.Invoke();
    }
    /// <summary>
    /// Adds the coins to the wallet through BuyCoins and to the run's coin tally.
    /// </summary>
    void AddCoins(int coins)
    {
        Config.Instance.coinsSystem.BuyCoins(coins);
        _gameData.CoinsCollected += coins;
    }
    /// <summary>
    /// Coins for one metre of depth, scaled by the current combo and truncated to an int.
    /// </summary>
    int CoinsDepth()
    {
        float depthMultiplier = Economy.DepthMultiplier(_depth, Config.Instance.economy.A1);
        float coins = Economy.CoinsDepth(depthMultiplier,Config.Instance.economy.A2) * Economy.ComboMultiplier(_combo);
        return (int)coins;
    }
    /// <summary>
    /// Runs after rows are pushed. In the tutorial it only places the scripted eggs and chests
    /// whose key equals PushedRows. Otherwise it rolls once for a chest, then handles an egg, then
    /// rolls once for a booster. Each placement goes to the bottom rows.
    /// </summary>
    void CheckChanceTiles()
    {
        int chance = UnityEngine.Random.Range(0, 100);
        Depth depth = _loader.GetDepth(_depth);
        if (TutorialManager.Instance.IsTutorialOn)
        {
            foreach (KeyValuePair<int, EggTutorial> item in TutorialManager.Instance.GetTutorial().EggsPlace)
            {
                if (PushedRows == item.Key)
                {
                    CreateCollectOrBooster(GetCollectTile(item.Value.Type), 0, item.Value.Column);
                }
            }
            foreach (KeyValuePair<int, ChestTutorial> item in TutorialManager.Instance.GetTutorial().ChestPlace)
            {

                if (PushedRows == item.Key)
                {
                    CreateCollectOrBooster(GetCollectTile(item.Value.Type), 0, item.Value.Column);
                }
            }
            return;
        }

        chance = UnityEngine.Random.Range(1, 101);
        if (chance <= depth.ChestChance)
        {
            CreateChestRandom(depth.Chests);

        }
        // Once GetCollectTile has counted seven basic eggs in a row at depth 100 or more, an egg
        // is placed every time, drawn from index 2 onward of the depth's list. Random.Range
        // excludes its upper bound, which here is Count, so the last index can still be drawn.
        if (PlayerPrefs.GetInt("EggBasic") >= 7)
        {
            CreateCollectOrBooster(GetCollectTile(depth.Eggs[UnityEngine.Random.Range(2, depth.Eggs.Count)].Type));

        }
        else
        {
            chance = UnityEngine.Random.Range(1, 101);
            if (chance <= depth.EggChance)
            {
                CreateEggRandom(depth.Eggs);

            }
            else
            {
                // If the roll gives no egg, the CreateEgg flag that GameDone leaves after an
                // eggless run places one egg, and the flag is cleared.
                if (PlayerPrefs.GetInt("CreateEgg") == 1)
                {
                    PlayerPrefs.SetInt("CreateEgg", 0);
                    CreateEggRandom(depth.Eggs);

                }
            }
        }

        // One roll serves every booster, and the first entry whose chance exceeds it is placed.
        // Example: a roll of 30 against chances 20 and then 50 places the second booster.
        chance = UnityEngine.Random.Range(0, 100);
        foreach (Boosters boosters in depth.Booster)
        {
            if (chance < boosters.ChanceSuccsess)
            {
                CreateCollectOrBooster(GetBoosterTile(boosters.Type));
                break;
            }
        }
    }

    /// <summary>
    /// Rolls 1 to 100 and lets RandomSuccsess map the roll to an egg type from the list.
    /// </summary>
    void CreateEggRandom(List<EggSuccsess> eggs)
    {
        int randomEggChanceSuccess = UnityEngine.Random.Range(1, 101);
        EggType randomType = RandomSuccsess.GetRandomEgg(eggs, randomEggChanceSuccess);
        CreateCollectOrBooster(GetCollectTile(randomType));
    }

    void CreateChestRandom(List<ChestSuccsess> chests)
    {
        int randomChestChanceSuccess = UnityEngine.Random.Range(1, 101);
        ChestType type = RandomSuccsess.GetRandomChest(chests, randomChestChanceSuccess);
        CreateCollectOrBooster(GetCollectTile(type));
    }

    /// <summary>
    /// Grid and coordinates change at once; only the callback waits for the animation.
    /// </summary>
    IEnumerator ApplyGravityAsync(List<Tile> tilesGravity, float duration = 0f, Action gravityCompleted = null)
    {
        ApplyGravity(tilesGravity, duration);
        yield return new WaitForSeconds(duration + 0.1f);
        gravityCompleted?.Invoke();
    }




    /// <summary>
    /// Looks at the bottom `rows` rows and counts each one that has at least one empty cell; a
    /// count of 0 rows returns 0.
    /// </summary>
    int CountLastRowsNotFull(int rows)
    {
        int rowsNotFull = 0;
        for (int i = Size.y - 1; i >= Size.y - rows; i--)
        {
            for (int j = 0; j < Size.x; j++)
            {
                if (Grid[i, j] == null)
                {
                    rowsNotFull++;
                    break;
                }
            }
        }
        return rowsNotFull;
    }
    /// <summary>
    /// Moves each tile straight down to the lowest position GetBottomTile finds, rewrites its
    /// footprint in Grid and animates over duration. List order matters: a tile settles against
    /// what is already in Grid, so lower tiles must come first.
    /// </summary>
    void ApplyGravity(List<Tile> tilesGravity, float duration = 0f)
    {
        foreach (Tile tile in tilesGravity)
        {
            Vector2Int bottom = GetBottomTile(tile);

            if (bottom != tile.Coordinate)
            {
                Vector2Int tileCoordinate = tile.Coordinate;

                for (int i = 0; i < tile.Size.y; i++)
                {
                    for (int j = 0; j < tile.Size.x; j++)
                    {
                        Grid[tileCoordinate.y + i, tileCoordinate.x + j] = null;
                    }
                }

                tile.Coordinate = bottom;

                for (int i = 0; i < tile.Size.y; i++)
                {
                    for (int j = 0; j < tile.Size.x; j++)
                    {
                        Grid[tile.Coordinate.y + i, tile.Coordinate.x + j] = tile;
                    }
                }
                tile.Move(GetPositionTileByCoordinate(tile.Coordinate), duration);
            }
        }
    }

    /// <summary>
    /// Walks down from the row under the tile. A row accepts the tile when the cell under its left
    /// column is empty or already its own, and the other columns of its width are empty. The result
    /// is the last accepted position, with the tile's bottom on that row. Example: a 1x1 tile at
    /// row 2, with rows 3 to 9 empty and row 10 filled, ends at row 9.
    /// </summary>
    public Vector2Int GetBottomTile(Tile tile)
    {
        Vector2Int end = tile.Coordinate;
        for (int i = tile.Coordinate.y + tile.Size.y; i < Size.y; i++)
        {
            bool check = true;
            if (!Grid[i, tile.Coordinate.x] || tile == Grid[i, tile.Coordinate.x])
            {
                for (int j = 1; j < tile.Size.x && tile.Coordinate.x + j < Size.x; j++)
                {
                    if (Grid[i, tile.Coordinate.x + j])
                    {
                        check = false;
                    }
                }
                if (check)
                {
                    end.y = i + 1 - tile.Size.y;
                }
                else
                {
                    return end;
                }
            }
            else
            {
                return end;
            }

        }
        return end;
    }
    /// <summary>
    /// Climbs the column from coordinate and collects each tile directly above the previous one;
    /// for a wider tile it also climbs each of that tile's extra columns.
    /// </summary>
    List<Tile> GetAllTilesAboveMe(Vector2Int coordinate)
    {
        List<Tile> tilesAboveMe = new List<Tile>();
        Tile tileAbove = FindTileAbove(coordinate);
        Vector2Int pos = coordinate;
        while (tileAbove != null)
        {
            tilesAboveMe.Add(tileAbove);

            for (int i = 1; i < tileAbove.Size.x; i++)
            {
                pos = tileAbove.Coordinate;
                pos.x += i;
                tilesAboveMe.AddRange(GetAllTilesAboveMe(pos));

            }
            tileAbove = FindTileAbove(tileAbove.Coordinate);
        }
        return tilesAboveMe;
    }
    /// <summary>
    /// Reads only the cell directly above coordinate. It returns that tile unless the tile's origin
    /// is coordinate itself, which would make it the same tile. Row 0 has nothing above and gives
    /// null.
    /// </summary>
    Tile FindTileAbove(Vector2Int coordinate)
    {
        for (int i = coordinate.y - 1; i >= 0; i--)
        {
            Tile temp = Grid[coordinate.y - 1, coordinate.x];
            if (temp && temp.Coordinate != coordinate)
            {
                return Grid[coordinate.y - 1, coordinate.x];
            }
        }
        return null;
    }
    /// <summary>
    /// For each popped tile, takes the tile in the cell directly above each column of its width, if
    /// that cell holds something not being popped. The cell above is read only when its row is 1 or
    /// more. A tile above two popped tiles is listed twice; the pending list is made distinct
    /// afterwards.
    /// </summary>
    List<Tile> FindTilesAboveExplosed(List<Tile> tilesExplosed)
    {
        List<Tile> tilesAbovePopped = new List<Tile>();
        foreach (Tile tile in tilesExplosed)
        {
            for (int i = 0; i < tile.Size.x; i++)
            {
                if ((tile.Coordinate.y - 1 > 0) && Grid[tile.Coordinate.y - 1, tile.Coordinate.x + i] &&
                    !GameUtils.CheckIfExist(Grid[tile.Coordinate.y - 1, tile.Coordinate.x + i], tilesExplosed))
                {
                    tilesAbovePopped.Add(Grid[tile.Coordinate.y - 1, tile.Coordinate.x + i]);
                }
            }
        }
        return tilesAbovePopped;
    }

    /// <summary>
    /// Places a chest, egg or booster with its bottom on row Size.y - yOffSet - 1, in the given
    /// column or in a random one. Vector2Int.zero marks a refused spot, and the tile then goes back
    /// to its pool. The tile takes over the cells it covers, and any tile already in one of them is
    /// returned to its pool.
    /// </summary>
    private void CreateCollectOrBooster(Tile tile, int yOffSet = 0, int column = -1)
    {
        if (tile == null)
        {
            return;
        }
        Vector2Int position;
        if (column != -1)
        {
            position = new Vector2Int(column, Size.y - yOffSet - (tile.Size.y));
        }
        else
        {
            position = GetRandomGridPosition(tile, Size.y - yOffSet - (tile.Size.y));
        }

        if (position == Vector2Int.zero)
        {
            tile.ReturnToPool();
            return;
        }
        tile.Coordinate = position;
        tile.Move(GetPositionTileByCoordinate(tile.Coordinate), 0);
        for (int i = 0; i < tile.Size.y; i++)
        {
            for (int j = 0; j < tile.Size.x; j++)
            {
                if (Grid[tile.Coordinate.y + i, tile.Coordinate.x + j] != null)
                {
                    Grid[tile.Coordinate.y + i, tile.Coordinate.x + j].ReturnToPool();

                }
                Grid[tile.Coordinate.y + i, tile.Coordinate.x + j] = tile;
            }
        }
    }




    public void OnTileCollected(Tile tile)
    {
    }

    /// <summary>
    /// Takes pos as (column, row) and returns null outside the board, so callers need no bounds
    /// test.
    /// </summary>
    public Tile GetNeighbor(Vector2Int pos)
    {

        if (pos.x < 0
            || pos.x > Size.x - 1
             || pos.y < 0
              || pos.y > Size.y - 1)
        {
            return null;
        }
        return Grid[pos.y, pos.x];

    }


    /// <summary>
    /// Takes (x, y) as separate arguments and returns the nearest tile below that cell in its
    /// column, read as Grid[row, column].
    /// </summary>
    public Tile GetBottomNeighbor(int x, int y)
    {
        // The search starts from the row under y; below the last row there is nothing.
        y++;
        if (y >= Size.y)
        {
            return null;
        }

        for (int i = 0; i < Size.y; i++)
        {
            if (y + i >= Size.y)
            {
                return null;
            }
            if (Grid[i + y, x] != null)
            {
                return Grid[i + y, x];

            }
        }
        return null;

    }



    /// <summary>
    /// Scales the default sprite so that Size.x tiles span the screen width minus its margin.
    /// Example: width 10, margin 0.1 and a 1.5 by 1.5 sprite give 9 / 8 = 1.125 per tile and a
    /// scale of 0.75, so the cell becomes 1.125 by 1.125.
    /// </summary>
    private void SetSizeTile()
    {
        _sizeSpriteTile = new Vector2(_defaultTile.bounds.size.x, _defaultTile.bounds.size.y);

        float widthscreen = SizeScreen.x;
        float sizeTileWidth = (widthscreen - (widthscreen * _percentOffset.x)) / Size.x;
        sizeTileWidth /= _sizeSpriteTile.x;
        _sizeScaleTile = Vector2.one * sizeTileWidth;
        _sizeSpriteTile *= _sizeScaleTile;
    }

    /// <summary>
    /// Fills the bottom row. While the tutorial has scripted rows, the next one is dequeued;
    /// otherwise each cell gets a random colour from the current depth's list. PushAllRows must
    /// have emptied the bottom row first.
    /// </summary>
    public List<Tile> CreateRowTiles(int steps, float duration)
    {
        List<Tile> row = new List<Tile>();
        Depth currentDepth = _loader.GetDepth(_depth);

        if (TutorialManager.Instance.IsTutorialOn && TutorialManager.Instance.GetTutorial().Grid.Count > 0)
        {
            List<TileType> typesToInstantiate = TutorialManager.Instance.GetTutorial().Grid.Dequeue();
            for (int i = 0; i < Size.x; i++)
            {
                PushTileToGrid(typesToInstantiate[i], new Vector2Int(i, Size.y - 1), row);

            }
        }
        else
        {
            for (int i = 0; i < Size.x; i++)
            {
                TileType type = currentDepth.Colors[UnityEngine.Random.Range(0, currentDepth.Colors.Count)];
                PushTileToGrid(type, new Vector2Int(i, Size.y - 1), row);
            }
        }
        return row;
    }

    /// <summary>
    /// Asks the pool again until it hands out a tile not already on the grid. The tile is then set
    /// in the bottom row of the given column, placed there without animation.
    /// </summary>
    private void PushTileToGrid(TileType colorType, Vector2Int coordinate, List<Tile> row)
    {
        Tile tile = GetColorTile(colorType);
        while (tile == null)
        {
            tile = GetColorTile(colorType);
        }
        tile.Coordinate = new Vector2Int(coordinate.x, Size.y - 1);
        tile.Move(GetPositionTileByCoordinate(tile.Coordinate), 0);
        tile.transform.localScale = _sizeScaleTile;

        row.Add(tile);
        Grid[Size.y - 1, coordinate.x] = tile;
    }

    /// <summary>
    /// Raises every tile one row and adds a new bottom row, then checks the top after the move.
    /// Once row 3 holds a tile, a combo of 2 or more clears rows 0 to 3. Otherwise a tile in row 0
    /// sets Fail and calls GameOver. In states other than Busy, Play, Start and HeadStart nothing
    /// is pushed.
    /// </summary>
    public IEnumerator PushRow(float duration = 0)
    {
        if (State != GameState.Busy && State != GameState.Play && State != GameState.Start && State != GameState.HeadStart)
        {
            yield break;
        }
        PushAllRows(1, duration);
        CreateRowTiles(1, duration);
        PushedRows++;
        yield return new WaitForSeconds(duration);
        if (!CheckRowIsEmpty(3))
        {
            if (_combo >= 2)
            {
                StartCoroutine(RemoveTilesRows(4, 0));
            }
            else
            {
                if (!CheckRowIsEmpty(0))
                {
                    State = GameState.Fail;
                    GameOver();
                }
            }
        }
    }



    /// <summary>
    /// Offers ways out of a failed board: clearing the top 3 rows, or clearing 5 rows and adding
    /// one move through the reward option. Both end with FinishPop, which moves State from Fail
    /// back to Play. Exiting records a loss and ends the run.
    /// </summary>
    private void GameOver()
    {
        _tilesPopped = 0;
        if (State == GameState.Win)
        {
            CloseCurrentPopup();
        }
        AnalyticsManager.SendOverLine();
        OpenPopup<FailedPopup>("Popups/FailedPopup", (popup) =>
        {
            popup.Set(this, _countRemovedLines);
            _tilesAbovePopped.Clear();
            popup.parentScene = this;
            popup.RemoveLines = () =>
            {
                _countRemovedLines++;
                StartCoroutine(RemoveTilesRows(3, 1f, FinishPop));
                _gameData.OverLineBought++;
            };
            popup.RewardLines = () =>
            {
                _countRemovedLines++;
                StartCoroutine(RemoveTilesRows(5, 1f, FinishPop));
                AddMoves(1);
                _gameData.OverLineBought++;
            };
            popup.ExitLevel = () =>
            {
                AnalyticsManager.SendGameEnd("Lose", _gameData);
                GameDone();
            };
        });
    }

    /// <summary>
    /// Resets the run's counters and UI and sets the CreateEgg flag when no egg was handed out this
    /// run. It counts finished games in PlayerPrefs, returns State to Start and empties the grid
    /// into the pools. Started(false) is raised last.
    /// </summary>
    private void GameDone()
    {
        _tilesPopped = 0;
        _countContinue = 0;
        _countRemovedLines = 0;
        _countMoves = 0;
        SetCombo(0);
        PushedRows = 0;
        if (!_gotEgg)
        {
            PlayerPrefs.SetInt("CreateEgg", 1);
        }
        _gotEgg = false;
        _groundOpacity.gameObject.SetActive(false);
        PlayerPrefs.SetInt("GameDone", PlayerPrefs.GetInt("GameDone") + 1);
        SetMoves(0);
        SetDepth(0);
        ReturnToLobby();
        State = GameState.Start;
        for (int y = 0; y < Size.y; y++)
        {
            for (int x = 0; x < Size.x; x++)
            {
                if (Grid[y, x] != null)
                {
                    Grid[y, x].ReturnToPool();
                    Grid[y, x] = null;
                }
            }
        }
        Started?.Invoke(false);

    }
    /// <summary>
    /// Also advances the tutorial when it is running.
    /// </summary>
    void ReturnToLobby()
    {
        _claw.HideClaw(0.5f);
        _gameUi.SetUIMode(UIMode.Lobby);
        if (TutorialManager.Instance.IsTutorialOn)
        {
            TutorialManager.Instance.NextStep();
        }
    }

    /// <summary>
    /// Moves each tile up one row, scanning from the top so the row above is already vacated when a
    /// tile moves into it. Only a tile's origin cell triggers the move, so a multi-cell tile moves
    /// once, and the old bottom row across its width is cleared. The bottom row ends empty for
    /// CreateRowTiles.
    /// </summary>
    public void PushAllRows(int steps, float duration = 0)
    {
        for (int y = 0; y < Size.y - 1; y++)
        {
            for (int x = 0; x < Size.x; x++)
            {
                if (Grid[y + 1, x] == null)
                {
                    continue;
                }
                if (Grid[y + 1, x].Coordinate != new Vector2Int(x, y + 1))
                {
                    continue;
                }
                Tile tile = Grid[y + 1, x];
                if (tile.Coordinate == new Vector2Int(x, y + 1))
                {

                    for (int i = 0; i < tile.Size.y; i++)
                    {
                        for (int j = 0; j < tile.Size.x; j++)
                        {
                            Grid[y + i, x + j] = tile;
                            Grid[y + tile.Size.y, x + j] = null;
                        }
                    }
                    Grid[y + tile.Size.y, x] = null;
                    tile.Coordinate = new Vector2Int(x, y);

                    tile.Move(GetPositionTileByCoordinate(tile.Coordinate), duration);
                }
            }
        }
    }


    /// <summary>
    /// The row is drawn from untilRow up to, but not including, Size.y - tile.Size.y;
    /// CreateCollectOrBooster passes equal bounds, and Unity then returns untilRow. The column is
    /// drawn from 1 upward, so (0, 0) never comes back as a real spot and can mean refusal. A
    /// footprint that touches any non-colour tile is refused.
    /// </summary>
    Vector2Int GetRandomGridPosition(Tile tile, int untilRow)
    {
        int row, column;
        row = UnityEngine.Random.Range(untilRow, Size.y - tile.Size.y);
        column = UnityEngine.Random.Range(1, Size.x - tile.Size.x);

        for (int i = 0; i < tile.Size.y; i++)
        {
            for (int j = 0; j < tile.Size.x; j++)
            {
                if (Grid[row + i, column + j] && !(Grid[row + i, column + j] is TileColor))
                {
                    return Vector2Int.zero;
                }
            }
        }
        return new Vector2Int(column, row);
    }



    public bool RowIsEmpty(int y)
    {
        for (int i = 0; i < Size.x; i++)
        {
            if (Grid[y, i] != null)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns null when the pooled object is still marked as on the grid; otherwise it scales the
    /// booster, attaches its effect and marks it placed.
    /// </summary>
    public Tile GetBoosterTile(BoosterType type)
    {
        Booster temp = _tilesBoosters[type].GetObject().GetComponent<Booster>();
        if (temp.IsOnGrid)
        {
            Debug.Log("GetBoosterTile On Gridddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddd ");
            return null;
        }
        temp.transform.localScale = _sizeScaleTile;
        temp.effect = _gameEffect.GetEffect(temp.Type);
        _tilesNotExist.Add(temp);
        temp.IsOnGrid = true;
        return temp;
    }
    /// <summary>
    /// The chest counter in GameData goes up when the chest is handed out for placement.
    /// </summary>
    public Tile GetCollectTile(ChestType type)
    {
        Chest temp = _tilesChests[type].GetObject().GetComponent<Chest>();
        if (temp.IsOnGrid)
        {
            Debug.Log("GetCollectTile ChestType On Gridddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddd ");
            return null;
        }
        _gameData.ChestCollected++;
        temp.IsOnGrid = true;
        temp.Collect = OnTileCollected;
        temp.effect = _gameEffect.GetEffect(temp.ChestType);
        temp.transform.localScale = _sizeScaleTile;
        return temp;
    }
    /// <summary>
    /// Counts basic eggs handed out in a row at depth 100 or more under the EggBasic key. An egg
    /// type at or above Rare, or any egg at a shallower depth, resets the count that
    /// CheckChanceTiles reads.
    /// </summary>
    public Tile GetCollectTile(EggType type)
    {

        Egg temp = _tilesEggs[type].GetObject().GetComponent<Egg>();
        if (temp.IsOnGrid)
        {
            Debug.Log("calvemex GetCollectTile EggType On Gridddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddddd ");
            return null;
        }
        _gotEgg = true;

        if (temp.EggType < EggType.Rare && _depth >= 100)
        {
            int eggsBasic = PlayerPrefs.GetInt("EggBasic");
            PlayerPrefs.SetInt("EggBasic", eggsBasic + 1);
        }
        else
        {
            Debug.Log("GetCollectTile Create Uniqe Egg");
            PlayerPrefs.SetInt("EggBasic", 0);
        }
        temp.IsOnGrid = true;
        temp.Collect = OnTileCollected;
        temp.effect = _gameEffect.GetEffect(temp.EggType);
        temp.transform.localScale = _sizeScaleTile;
        _gameData.AddEgg(temp.EggType);
        return temp;
    }

    /// <summary>
    /// Returns null when the pool gives back a tile still on the grid; PushTileToGrid retries in
    /// that case.
    /// </summary>
    public Tile GetColorTile(TileType type)
    {
        TileColor temp = _tilesColors[type].GetObject().GetComponent<TileColor>();
        if (temp.IsOnGrid)
        {
            Debug.Log("calvemex GetColorTile On Grid");
            return null;
        }
        temp.IsOnGrid = true;
        temp.effect = _gameEffect.GetEffect(temp.Type);
        temp.transform.localScale = _sizeScaleTile;
        return temp;
    }



    public void OnClickOpenDebugMode()
    {
        OpenPopup<DebugModePopup>("Popups/DebugPopup", (popup) =>
        {
            popup.gameScene = this;

        }, false);
    }

    /// <summary>
    /// Settings cannot be opened during the tutorial.
    /// </summary>
    public void OnClickOpenSettings()
    {
        if (TutorialManager.Instance && TutorialManager.Instance.IsTutorialOn)
        {
            return;
        }
        OpenPopup<SettingsPopup>("Popups/SettingsPopup", (popup) =>
        {

        });
    }

    /// <summary>
    /// Reloads the active scene; static fields such as State and Size keep their values across the
    /// reload.
    /// </summary>
    public void ResetScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
