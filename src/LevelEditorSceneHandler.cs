/*
 * Holds the level editor scene's inspector wiring for board cells, spawn toggles, tool items and
 * level conditions, plus two private routines that rewrite level JSON files on disk. Each routine
 * builds a numbered path, reads the text, deserializes it into a Data.Level with JsonFx, changes
 * some fields, serializes the level again and overwrites the same file, logging each read and
 * write. The LevelIdx property keeps the stored index and conditions.levelIndex in step. The scene
 * entry, leave and data exchange callbacks have empty bodies, so entering or leaving the scene
 * runs no code in this class.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using JsonFx.Json;
using Data;
using UnityEngine.UI;

public class LevelEditorSceneHandler : SingletonMonoBehaviour<LevelEditorSceneHandler>, IHandlerBase, IGameScene
{
    // INSPECTOR
    [SerializeField]
    private Camera cam;
    [SerializeField]
    private GameObject curtain;
    /// <summary>
    /// Both public and marked SerializeField; in Unity, public alone already exposes a field to the
    /// inspector, so the attribute changes nothing here.
    /// </summary>
    [Header("Cell"), SerializeField]
    public Transform cellContainer;
    [SerializeField]
    public LECell cellMold;
    [SerializeField]

    // LAYOUT
    [Header("Layout")]
    public Toggle[] defaultSpawnToggles;
    public Toggle[] treasureSpawnToggles;
    public Toggle[] chameleonSpawnToggles;
    public Toggle[] yetiballSpawnToggles;

    // PIECE
    [Header("Piece")]
    public LEItem[] pieces;

    // PANEL
    [Header("Panel")]
    public LEItem[] panels;

    // SHADE
    [Header("shade")]
    public LEItem shade;

    // Etc
    [Header("etc")]
    public LEItem etc;

    // PORTAL
    [Header("portal")]
    public LEItem[] portal;
    private const float CELL_GAP_DISTANCE = 66.6f;
    /// <summary>
    /// Readonly, so the 9 by 9 board size is fixed when the object is constructed and cannot be
    /// reassigned later.
    /// </summary>
    private readonly Point boardSize = new Point(9, 9);
    [Header("Set Level Condition")]
    public EditLevelConditions conditions;
    public EditWinningConditions winningConditions;

    // Level Info
    [Header("Level Info")]
    public Text levelInfoLabel;
    public Text modifedLabel;


    /// <summary>
    /// Both lists start empty rather than null, so code can add to them or loop over them without a
    /// null check.
    /// </summary>
    private List<LECell> cells = new List<LECell>();
    private List<LEItem> tools = new List<LEItem>();
    private Level level;
    private int levelIdx;
    /// <summary>
    /// Writes through this property update levelIdx, mirror the value into conditions.levelIndex
    /// and log it. Assigning the backing field directly skips both the mirror and the log, which
    /// leaves the two indices out of step.
    /// </summary>
    private int LevelIdx
    {
        get { return this.levelIdx; }
        set 
        {
            this.levelIdx = value;
            this.conditions.levelIndex = this.levelIdx;
            Debug.Log("LevelIdx : " + value);
        }
    }
    private bool needContinuousKey = false;
    private float inputHoldSec;
    private const float KEYBOARD_INPUT_DELAY = 0.4f;
    public void DoDataExchange()
    {
    }

    /// <summary>
    /// The param argument is ignored, and nothing is set up when the scene is entered.
    /// </summary>
    public void OnEnterScene(object param)
    {
    }

    /// <summary>
    /// Rewrites level files 1 through 315 in the B split folder in place. The index i maps to file
    /// i + 1, so i = 0 gives B/split/1.txt and i = 314 gives B/split/315.txt.
    /// </summary>
    private void DataMigration()
    {
        // This is a relative path, resolved against the process working directory; in the Unity
        // editor that directory is the project folder.
        var path = "Assets/Data/text/B/split";
        for (int i = 0; i < 315; i++)
        {
            var filePath = string.Format("{0}/{1}.txt", path, i + 1);
            Debug.Log("LevelEditorSceneHandler.LoadLevel : " + filePath);
            // File.ReadAllText throws if a file is missing. That stops the loop with earlier files
            // already overwritten and later ones left untouched.
            var level = JsonReader.Deserialize<Data.Level>(File.ReadAllText(filePath));
            
            // Both fields are set to fixed values on every level, whatever they held before, so
            // running the routine a second time produces the same files.
            level.isClearChameleonGame = false;
            level.numberOfChameleon = 0;

            var json = JsonWriter.Serialize(level);
            // The source file is overwritten in place with the new JSON, and no copy of the old
            // text is kept.
            File.WriteAllText(filePath, json);
            Debug.Log("LevelEditorSceneHandler.SaveLevelToFile : " + filePath);
        }
    }
    /// <summary>
    /// Assigns one row of the table below to each level's easyProbability, pairing row i with file
    /// i + 1. It first covers the A set for every row, then the B set from row 100 onward.
    /// </summary>
    private void ColorEasySetDataMigration()
    {
        // Row order is significant because the row's position alone picks the file it is written
        // to; each row holds six ints.
        var probabilityDatas = new int[][]
        {
            new int[] {21,21,21,21,0,17},
new int[] {21,21,21,17,0,21},
new int[] {17,17,14,17,17,17},
new int[] {10,10,10,20,40,10},
new int[] {17,17,14,17,17,17},
new int[] {21,21,21,29,0,7},
new int[] {11,21,26,21,0,21},
new int[] {22,15,19,19,0,25},
new int[] {16,20,13,20,16,16},
new int[] {17,17,17,17,14,17},
new int[] {25,20,25,20,0,12},
new int[] {17,17,33,6,0,28},
new int[] {22,22,26,15,0,15},
new int[] {30,4,13,13,26,13},
new int[] {18,18,18,18,0,27},
new int[] {9,23,14,32,5,18},
new int[] {16,25,13,19,12,16},
new int[] {15,19,27,19,10,10},
new int[] {28,21,21,10,0,21},
new int[] {15,27,15,15,14,13},
new int[] {18,13,18,21,13,18},
new int[] {17,11,15,20,20,17},
new int[] {21,21,7,29,0,21},
new int[] {5,25,15,15,35,5},
new int[] {21,14,14,21,14,14},
new int[] {0,25,25,25,0,25},
new int[] {17,16,17,17,16,17},
new int[] {10,11,23,23,11,23},
new int[] {10,10,20,20,20,20},
new int[] {11,22,22,22,0,22},
new int[] {27,27,20,20,0,7},
new int[] {20,15,10,20,20,15},
new int[] {5,20,15,22,20,20},
new int[] {32,15,15,20,5,15},
new int[] {14,29,24,5,14,14},
new int[] {7,20,20,20,0,33},
new int[] {23,23,23,23,0,8},
new int[] {17,17,17,33,0,17},
new int[] {23,15,15,12,23,12},
new int[] {7,23,23,23,0,23},
new int[] {19,19,0,19,19,23},
new int[] {29,14,14,14,0,29},
new int[] {15,15,23,23,0,23},
new int[] {13,13,20,20,13,20},
new int[] {10,10,30,30,0,20},
new int[] {16,16,11,21,16,21},
new int[] {13,19,25,19,6,19},
new int[] {29,21,21,14,0,14},
new int[] {16,16,16,38,0,16},
new int[] {21,19,21,19,0,21},
new int[] {20,27,7,27,0,20},
new int[] {17,17,14,17,17,17},
new int[] {17,17,17,14,17,17},
new int[] {21,21,17,21,0,21},
new int[] {0,26,23,26,0,26},
new int[] {22,22,22,13,0,22},
new int[] {0,26,21,26,0,26},
new int[] {25,27,25,12,0,11},
new int[] {17,17,17,17,17,14},
new int[] {10,13,26,13,26,13},
new int[] {6,24,24,24,0,24},
new int[] {14,14,5,24,19,24},
new int[] {27,27,20,7,0,20},
new int[] {31,19,6,25,0,19},
new int[] {21,16,5,16,32,11},
new int[] {25,6,19,25,0,25},
new int[] {15,10,17,19,17,22},
new int[] {14,17,17,17,17,17},
new int[] {21,21,17,21,0,21},
new int[] {21,17,21,21,0,21},
new int[] {12,23,17,17,12,20},
new int[] {0,26,23,26,0,26},
new int[] {0,23,26,26,0,26},
new int[] {10,20,20,20,20,10},
new int[] {0,27,27,27,0,20},
new int[] {23,23,23,8,0,23},
new int[] {23,23,8,31,0,15},
new int[] {6,18,24,18,18,15},
new int[] {17,22,33,6,0,22},
new int[] {21,21,21,7,7,21},
new int[] {20,20,20,20,0,20},
new int[] {22,13,20,26,18,0},
new int[] {18,18,20,22,0,22},
new int[] {17,15,17,18,15,18},
new int[] {22,22,22,14,0,22},
new int[] {31,17,17,17,0,17},
new int[] {16,16,20,16,16,16},
new int[] {0,26,26,26,0,23},
new int[] {0,26,26,23,0,26},
new int[] {18,18,15,15,18,15},
new int[] {17,21,21,21,0,21},
new int[] {20,20,20,20,0,20},
new int[] {21,17,21,21,0,21},
new int[] {18,18,18,27,0,18},
new int[] {17,21,21,21,0,21},
new int[] {20,20,20,20,0,20},
new int[] {21,21,21,14,24,0},
new int[] {20,20,20,20,0,20},
new int[] {38,13,13,13,13,13},
new int[] {17,17,11,17,0,39},
new int[] {14,17,17,17,17,17},
new int[] {16,23,0,20,20,20},
new int[] {21,21,21,17,0,21},
new int[] {6,28,22,22,0,22},
new int[] {18,18,27,18,0,18},
new int[] {25,13,0,25,13,25},
new int[] {25,13,13,13,13,25},
new int[] {20,20,20,20,0,20},
new int[] {21,21,0,29,7,21},
new int[] {11,16,16,11,31,16},
new int[] {20,20,0,20,20,20},
new int[] {21,21,21,17,0,21},
new int[] {33,8,8,33,8,8},
new int[] {25,25,25,25,0,0},
new int[] {0,26,26,23,0,26},
new int[] {21,7,21,31,0,21},
new int[] {0,29,29,14,0,29},
new int[] {18,18,29,18,0,18},
new int[] {19,31,19,13,0,19},
new int[] {16,16,17,17,17,16},
new int[] {25,0,25,25,0,25},
new int[] {20,20,20,20,0,20},
new int[] {17,21,21,21,0,21},
new int[] {7,40,40,7,0,7},
new int[] {27,0,18,9,27,18},
new int[] {19,9,19,26,9,19},
new int[] {20,27,20,0,7,27},
new int[] {0,21,16,21,21,21},
new int[] {0,26,26,26,0,23},
new int[] {21,21,7,21,19,12},
new int[] {28,28,28,8,0,8},
new int[] {20,20,20,20,0,20},
new int[] {20,20,13,27,0,20},
new int[] {20,13,20,33,0,13},
new int[] {29,7,21,21,0,21},
new int[] {14,23,15,17,0,31},
new int[] {9,18,9,27,18,18},
new int[] {11,33,11,11,0,33},
new int[] {28,17,10,28,0,17},
new int[] {15,31,8,15,0,31},
new int[] {9,9,9,64,0,9},
new int[] {24,9,21,0,24,21},
new int[] {21,31,10,10,0,28},
new int[] {19,13,19,13,19,19},
new int[] {13,16,16,16,27,13},
new int[] {12,29,15,15,15,15},
new int[] {18,24,16,22,0,20},
new int[] {14,17,17,17,17,17},
new int[] {18,36,18,11,0,18},
new int[] {21,15,18,15,15,15},
new int[] {21,15,15,15,15,21},
new int[] {17,17,20,17,13,17},
new int[] {15,10,15,15,20,25},
new int[] {26,13,6,13,39,3},
new int[] {15,25,5,35,15,5},
new int[] {20,15,18,18,13,16},
new int[] {20,16,16,16,16,16},
new int[] {17,14,17,17,17,17},
new int[] {14,17,17,17,17,17},
new int[] {15,13,18,23,24,8},
new int[] {16,24,7,25,19,10},
new int[] {21,21,21,21,0,17},
new int[] {29,21,27,15,0,8},
new int[] {25,19,19,19,0,19},
new int[] {19,16,11,23,0,31},
new int[] {17,17,14,17,17,17},
new int[] {20,13,17,17,17,17},
new int[] {10,32,26,19,0,13},
new int[] {12,27,3,12,33,12},
new int[] {22,4,33,26,4,11},
new int[] {12,21,13,12,21,21},
new int[] {24,21,21,21,0,14},
new int[] {21,17,21,21,0,21},
new int[] {17,17,14,26,8,17},
new int[] {17,17,17,17,14,17},
new int[] {21,21,21,21,0,17},
new int[] {20,20,20,0,20,20},
new int[] {17,17,17,17,14,17},
new int[] {17,17,14,17,17,17},
new int[] {9,36,9,36,0,9},
new int[] {13,23,13,23,5,23},
new int[] {24,3,21,3,12,36},
new int[] {25,17,25,17,0,17},
new int[] {13,13,13,31,0,31},
new int[] {22,22,22,11,0,22},
new int[] {26,23,16,6,11,18},
new int[] {11,28,6,25,21,8},
new int[] {22,18,18,24,12,5},
new int[] {17,31,27,7,0,19},
new int[] {10,5,23,25,21,15},
new int[] {27,14,3,20,25,11},
new int[] {0,26,26,21,0,26},
new int[] {14,17,17,17,17,17},
new int[] {21,17,21,21,0,21},
new int[] {23,18,5,18,23,14},
new int[] {17,17,17,14,17,17},
new int[] {13,23,25,5,15,18},
new int[] {19,0,19,19,26,19},
new int[] {24,7,0,31,27,12},
new int[] {21,21,21,17,0,21},
new int[] {21,21,21,17,0,21},
new int[] {13,33,25,13,0,17},
new int[] {13,13,38,13,13,13},
new int[] {19,13,23,26,0,19},
new int[] {7,23,22,19,16,13},
new int[] {16,11,5,11,30,27},
new int[] {28,22,18,6,0,26},
new int[] {11,26,30,11,0,22},
new int[] {3,28,21,21,0,28},
new int[] {23,23,8,23,0,23},
new int[] {23,23,23,23,0,8},
new int[] {10,30,30,10,10,10},
new int[] {17,23,3,40,0,17},
new int[] {30,23,11,11,0,26},
new int[] {3,23,3,47,0,23},
new int[] {8,23,23,23,0,23},
new int[] {17,17,17,14,17,17},
new int[] {17,14,17,17,17,17},
new int[] {20,20,20,20,0,20},
new int[] {17,20,21,17,9,17},
new int[] {13,20,7,20,15,26},
new int[] {14,14,31,20,0,20},
new int[] {36,24,9,3,0,27},
new int[] {23,23,14,14,0,26},
new int[] {23,21,13,19,0,25},
new int[] {13,29,19,6,0,33},
new int[] {20,10,27,25,0,18},
new int[] {4,26,27,15,18,10},
new int[] {21,26,8,15,0,30},
new int[] {16,24,26,5,19,10},
new int[] {16,12,3,19,24,26},
new int[] {25,25,25,25,0,0},
new int[] {0,26,26,21,0,26},
new int[] {9,18,26,4,18,26},
new int[] {18,18,0,24,22,18}
        };

        {
            // The surrounding braces scope path and the loop variables, so the B block below can
            // declare the same names again.
            var path = "Assets/Data/text/A/split";
            // The loop is bounded by the table's length, so A/split needs a file for every row;
            // otherwise ReadAllText throws partway through the run.
            for (int i = 0; i < probabilityDatas.Length; i++)
            {
                var filePath = string.Format("{0}/{1}.txt", path, i + 1);
                Debug.Log("LevelEditorSceneHandler.LoadLevel : " + filePath);
                var level = JsonReader.Deserialize<Data.Level>(File.ReadAllText(filePath));

                // The row array itself is stored on the level, and JsonWriter then writes its six
                // values into the file.
                level.easyProbability = probabilityDatas[i];

                var json = JsonWriter.Serialize(level);
                File.WriteAllText(filePath, json);
                Debug.Log("LevelEditorSceneHandler.SaveLevelToFile : " + filePath);
            }
        }

        {
            var path = "Assets/Data/text/B/split";
            // Starts at row 100, so B files 1 to 100 keep their existing easyProbability. Row 100
            // goes to B/split/101.txt, the same row that A/split/101.txt received above.
            for (int i = 100; i < probabilityDatas.Length; i++)
            {
                var filePath = string.Format("{0}/{1}.txt", path, i + 1);
                Debug.Log("LevelEditorSceneHandler.LoadLevel : " + filePath);
                var level = JsonReader.Deserialize<Data.Level>(File.ReadAllText(filePath));

                level.easyProbability = probabilityDatas[i];

                var json = JsonWriter.Serialize(level);
                File.WriteAllText(filePath, json);
                Debug.Log("LevelEditorSceneHandler.SaveLevelToFile : " + filePath);
            }
        }
    }

    /// <summary>
    /// Nothing is torn down when leaving the scene.
    /// </summary>
    public void OnLeaveScene()
    {

    }
}
