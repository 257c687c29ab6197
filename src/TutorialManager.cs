using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One tutorial step. Tile waits for a pick or a drop on Column; PlayButton for the round to
/// start; None leaves the board free until the round ends; EggReady waits for the ready egg to be
/// opened.
/// </summary>
public class TutorialStep
{
    public StepType Step;
    public int Column;
}

/// <summary>
/// The scripted first round. Rows enter at the bottom in queue order, so after StartRows pushes
/// the first row is on top; later pushes take the rest before random rows. Eggs and chests are
/// keyed by the pushed-row count at which they are placed in the bottom row.
/// </summary>
public class TutorialData
{
    public int StartRows;
    public Queue<List<TileType>> Grid = new Queue<List<TileType>>();
    public Dictionary<int, EggTutorial> EggsPlace = new Dictionary<int, EggTutorial>();
    public Dictionary<int, ChestTutorial> ChestPlace = new Dictionary<int, ChestTutorial>();
    public List<TutorialStep> Steps = new List<TutorialStep>();
}

/// <summary>
/// Runs the first-play tutorial while the "Tutorial" pref is not 1. Steps gate the board columns,
/// the play button and the ready egg; passing the last step sets the pref and reports the end.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Rows in the board letters, which follow the TileType order. The first move lifts the blue
    /// pair of column 3 onto the blue pair of column 5, a group of four. Then the yellow pair of
    /// column 3 goes onto column 1, and the red of column 6 onto the three reds of column 3, which
    /// sit on the egg: by then the refills after the pops have raised it into play, and the pop
    /// collects it.
    /// </summary>
    private static readonly string[] Rows =
    {
        "gypbobru", "oygbpbgy", "pouygrob", "ugoybpug", "bpgruobr", "gubrogpo", "obprguyb", "pgugbogy",
        "yrbogpuo", "gobupryg", "rugpoybu", "obygrupg",
    };
    private static readonly int[] TileColumns = { 3, 5, 3, 1, 6, 3 };

    public static TutorialManager Instance { get; private set; }

    public bool IsTutorialOn;
    public bool FirstPop;

    private TutorialData _tutorial;

    public TutorialStep CurrentStep => _tutorial.Steps.Count > 0 ? _tutorial.Steps[0] : null;

    /// <summary>
    /// The board takes input only on tile steps and on the free None step.
    /// </summary>
    public bool EnableInput => CurrentStep == null || CurrentStep.Step == StepType.Tile || CurrentStep.Step == StepType.None;

    void Awake()
    {
        Instance = this;
        IsTutorialOn = PlayerPrefs.GetInt("Tutorial") != 1;
        _tutorial = new TutorialData { StartRows = 8 };
        foreach (var row in Rows)
        {
            _tutorial.Grid.Enqueue(new List<char>(row).ConvertAll(c => (TileType)"byrogpu".IndexOf(c)));
        }
        _tutorial.EggsPlace.Add(8, new EggTutorial { Type = EggType.Common, Column = 3 });
        _tutorial.ChestPlace.Add(8, new ChestTutorial { Type = ChestType.Bronze, Column = 0 });
        _tutorial.Steps.Add(new TutorialStep { Step = StepType.PlayButton });
        foreach (var column in TileColumns)
        {
            _tutorial.Steps.Add(new TutorialStep { Step = StepType.Tile, Column = column });
        }
        _tutorial.Steps.Add(new TutorialStep { Step = StepType.None });
        _tutorial.Steps.Add(new TutorialStep { Step = StepType.EggReady });
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public TutorialData GetTutorial()
    {
        return _tutorial;
    }

    /// <summary>
    /// GameScene calls this with an empty grid when it starts and again once a round has pushed
    /// its first rows; the second call passes the play-button step.
    /// </summary>
    public void Set(List<float> columns, Tile[,] grid)
    {
        if (IsTutorialOn && CurrentStep != null && CurrentStep.Step == StepType.PlayButton)
        {
            foreach (var tile in grid)
            {
                if (tile)
                {
                    NextStep();
                    break;
                }
            }
        }
    }

    public bool CheckTileStep(int column)
    {
        return CurrentStep == null || CurrentStep.Step != StepType.Tile || CurrentStep.Column == column;
    }

    /// <summary>
    /// A None step leaves the board free, so the picks and drops of the rest of the round do not
    /// pass it; the return to the lobby, once the round is over, does.
    /// </summary>
    public void NextStep()
    {
        var step = CurrentStep;
        if (step == null || step.Step == StepType.None && (GameScene.State == GameState.Play || GameScene.State == GameState.Busy))
        {
            return;
        }
        _tutorial.Steps.RemoveAt(0);
        if (_tutorial.Steps.Count == 0)
        {
            IsTutorialOn = false;
            PlayerPrefs.SetInt("Tutorial", 1);
            AnalyticsManager.SendTutorialEnd(step.Step.ToString());
        }
    }
}
