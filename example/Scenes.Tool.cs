using UnityEngine;

// The stage editor's part of the scene list (ManagerTool in the GameTool scene).
public static partial class Scenes
{
	static partial void WireTool(string part)
	{
		if (part != "GameTool")
			return;
		// The guides' layer as the scene lays it: the stand-in camera shows the screen's pixels one to one, so the layer
		// sits at the screen's centre with the tool's camera in front of it; each guide (the prefab) carries the box
		// collider, one cell wide, that ManagerTool's ray meets.
		ManagerTool tool = Object.FindObjectOfType<ManagerTool>();
		tool._currentCamera = new GameObject("ToolCamera").AddComponent<Camera>();
		tool._currentCamera.transform.localPosition = Vector3.back * 10f;
		tool._anchorBlock = new GameObject("ToolAnchor");
		tool._anchorBlock.transform.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		tool._objGuide = (GameObject)Resources.Load("BlockGuide");
		tool._objGuide.GetComponent<BoxCollider>().size = new Vector3(Global._blockInterval, Global._blockInterval, 1f);

		// Started on its own (`dotnet run --project example GameTool`), the scene holds what the first scenes leave: the
		// persistent objects and the server addresses the sign-in hands the game.
		if (Global._instanse)
			return;
		Persistent();
		Root<ManagerMenu>();
		string server = ZaldaTraBehavior.ServerAddress();
		Global.gameServerAddress = server + "/pokopoko/";
		Global.cdnAddress = server + "/cdn/";
	}
}
