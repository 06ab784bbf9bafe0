/// <summary>
/// A plate under the piece of the cell that turns a quarter on each move: counterclockwise for
/// durability 1, clockwise for 2.
/// </summary>
public class ConveyorPanel : PanelDefinition
{
    public enum IMAGE_TYPE
    {
        PLATE,
        PLATE_CLOCKWISE,
    }

    public class Info
    {
        public IMAGE_TYPE ImageType;
    }

    void OnEnable()
    {
        JMFRelay.OnPlayerMove += OnPlayerMove;
    }

    void OnDisable()
    {
        JMFRelay.OnPlayerMove -= OnPlayerMove;
    }

    void OnPlayerMove()
    {
        foreach (Board bd in GM.Boards)
        {
            Plate plate = bd.PND == this && bd.PanelGO != null ? bd.PanelGO.GetComponent<Plate>() : null;
            if (plate == null)
                continue;

            Info info = new Info();
            info.ImageType = (IMAGE_TYPE)(bd.PanelDurability - 1);
            plate.RotatePanel(info);
        }
    }
}
