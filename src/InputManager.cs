using UnityEngine;

/// <summary>
/// 入力管理
/// Keeps the object being dragged: MitamaInteract sets it on press and clears it on release.
/// </summary>
public class InputManager : MonoBehaviour
{
	private GameObject dragObject = null;		// ドラッグ中のオブジェクト

	private static InputManager _instance = null;

	public static InputManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (InputManager)FindObjectOfType(typeof(InputManager));
				if (_instance == null)
				{
					GameObject obj = new GameObject(typeof(InputManager).ToString());
					_instance = obj.AddComponent<InputManager>();

					GameObject goManagers = GameObject.Find("Managers");
					if (goManagers == null)
					{
						goManagers = new GameObject("Managers");
					}
					DontDestroyOnLoad(goManagers);
					_instance.transform.parent = goManagers.transform;
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// 初期化. A new scene starts with nothing held.
	/// </summary>
	public void Init()
	{
		dragObject = null;
	}

	/// <summary>
	/// ドラッグ開始
	/// </summary>
	public void SetDragObject(GameObject obj)
	{
		dragObject = obj;
	}

	/// <summary>
	/// ドラッグ終了
	/// </summary>
	public void ResetDragObject()
	{
		dragObject = null;
	}
}
