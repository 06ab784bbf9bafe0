/*
 * Implements the scene callbacks with empty bodies; OnClickStart only writes a line to the Unity
 * console.
 */
using UnityEngine;

public class MenuSceneHandler : MonoBehaviour, IHandlerBase, IGameScene
{

	public void DoDataExchange()
    {
	    
    }

	public void OnEnterScene(object param)
    {
	    
    }

	public void OnLeaveScene()
    {
	    
    }

    public void OnClickStart()
    {
        Debug.Log("Start!!!");
    }
}
