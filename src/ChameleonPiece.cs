using UnityEngine;

/// <summary>
/// Normal piece on a Chameleon block. On each move it takes the colour its block keeps as the next
/// one; GameManager counts the destroyed ones toward the chameleon goal.
/// </summary>
public class ChameleonPiece : NormalPiece
{
    private void OnEnable()
    {
        JMFRelay.OnPlayerMove += OnPlayerMove;
    }

    private void OnDisable()
    {
        JMFRelay.OnPlayerMove -= OnPlayerMove;
    }

    private void OnPlayerMove()
    {
        // The move's own runs are matched by now; a run the new colours make is matched in the cascade.
        foreach (Board bd in GM.Boards)
        {
            if (bd.Piece == null || bd.Piece.PD != this)
            {
                continue;
            }

            Chameleon cham = bd.Piece.GO.GetComponent<Chameleon>();
            bd.Piece.ColorIndex = cham.NextIndex;
            cham.ChangeColor(cham.NextIndex);
            cham.NextIndex = GetNextIndex(cham.NextIndex);
        }
    }

    protected override void OnPieceCreate(GamePiece gp)
    {
        // A pooled block shows its default colour until it is given the piece's.
        Chameleon cham = gp.GO.GetComponent<Chameleon>();
        cham.ChangeColor(gp.ColorIndex);
        cham.NextIndex = GetNextIndex(gp.ColorIndex);
    }

    /// <summary>
    /// The level's next colour after colorIndex, round again after the last: with four colours, 3
    /// gives 0. Colours whose spawn weight is 0 are skipped.
    /// </summary>
    private int GetNextIndex(int colorIndex)
    {
        Data.Level level = GM.CurrentLevel;
        int colors = level.numOfColors > 0 ? Mathf.Min(level.numOfColors, 6) : 6;

        for (int i = 1; i <= colors; i++)
        {
            int next = (colorIndex + i) % colors;
            if (level.easyProbability == null || level.easyProbability[next] > 0)
            {
                return next;
            }
        }

        return colorIndex;
    }
}
