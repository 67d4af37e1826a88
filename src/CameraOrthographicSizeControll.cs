using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

#if INPUT_SYSTEM_EXIST && INPUT_SYSTEM_CONFIGURED
using UnityEngine.InputSystem;
#endif

#if INPUT_SYSTEM_EXIST && INPUT_SYSTEM_CONFIGURED
using UnityEngine.InputSystem.LowLevel;
#endif

public class CameraOrthographicSizeControll : MonoBehaviour
{
	[SerializeField]
	private Camera target = null;
	[SerializeField]
	private float orthographicSize;

	private void Start()
	{
		if (target == null)
		{
			target = GetComponent<Camera>();
		}
	}

	private void Update()
    {
		if (target != null)
        {
			float size = orthographicSize;
			if (Screen.width * 9 < Screen.height * 16)
			{
				size = orthographicSize * (Screen.height * 16) / (Screen.width * 9);
            }

			if (target.orthographicSize != size)
            {
				target.orthographicSize = size;
            }
		}
    }
}
