/*
 * Runs the title scene. On entry it starts the intro music unless it is already playing, and fills
 * in a data-set label that stays hidden. Start opens WorldScene once the first level is cleared;
 * otherwise it opens PlayScene with that level. The selector switches the data postfix between A
 * and B, reloads the data and refreshes the label.
 */
using UnityEngine;

public class MainSceneHandler : MonoBehaviour, IHandlerBase, IGameScene
{
    public tk2dTextMesh dataSelector;

    void Awake()
    {
        Director.InspectPublicField(this);
    }
	
    void Update()
    {
		
    }

    public void DoDataExchange()
    {

    }

    public void OnEnterScene(object param)
    {

        // Checking IsPlaying keeps the track from restarting when this scene is entered again.
        if (BMSoundHelper.EnableBGM && !BMSoundHelper.IsPlaying("intro_bgm"))
        {
            BMSoundHelper.PlayBGM("intro_bgm", 0, true, true);
        }

        dataSelector.gameObject.SetActive(false);
        dataSelector.text = string.Format("Data Set : {0}", DataContainer<Data.Root>.GetPostfix());
        dataSelector.Commit();
    }

    public void OnLeaveScene()
    {

    }

    void OnEscape()
    {
        BMSoundHelper.Play("button_click",false,1.0f);
        Scene.ShowPopup("QuitPopup", null, null);
    }

    void OnClickStart(tk2dUIItem item)
    {
        // Only the first level of the first episode in the first theme decides which scene opens.
        if (DataContainer<Data.Root>.Data.themes[0].episodes[0].levels[0].record.Cleared == true)
        {
            Scene.ChangeTo("WorldScene", "NONE");
        }
        else
        {
            Scene.ChangeTo("PlayScene", DataContainer<Data.Root>.Data.themes[0].episodes[0].levels[0]);
        }

        BMSoundHelper.Play("ice_crush_click",false,1.0f);
        return;
    }

    void OnClickDataSelector(tk2dUIItem item)
    {
        // Any postfix other than A or B is left unchanged, but the data is still reloaded.
        if (DataContainer<Data.Root>.GetPostfix() == "A")
        {
            DataContainer<Data.Root>.SetPostfix("B");
        }
        else if (DataContainer<Data.Root>.GetPostfix() == "B")
        {
            DataContainer<Data.Root>.SetPostfix("A");
        }

        // Initialize has to run on the freshly reloaded data, so it comes after Reload.
        DataContainer<Data.Root>.Reload();

        DataContainer<Data.Root>.Data.Initialize();

        dataSelector.text = string.Format("Data Set : {0}", DataContainer<Data.Root>.GetPostfix());
        dataSelector.Commit();
    }
}
