/*
 * A singleton component that owns five prefab pools: back log, bustup plus cut-in, category
 * buttons, damage numbers and map chips. Each pool's setup hands it this manager, the shared
 * parent transform and ObjectInstantiate. Objects are then lent out by prefab name and handed back
 * through the matching Return method. The component also relays initialisation checks, creation
 * requests and destruction to any handlers that others register on its events.
 */
using UnityEngine;

namespace lorriMex
{
	public class PrefabPoolManager : SingletonMonoBehaviour<PrefabPoolManager>
	{
		/// <summary>
		/// The name this pool's Rental is keyed on.
		/// </summary>
		private static string BACK_LOG_PREFAB_NAME = "Scp_MessageLog";

		[SerializeField]
		private Transform m_ParentObject = null;

		[SerializeField]
		private PrefabPoolController m_BackLog = new PrefabPoolController();
		public void Setup_BackLog()
		{
			m_BackLog.Setup(this, m_ParentObject, ObjectInstantiate);
		}
		public GameObject Rental_BackLog(Transform parent)
		{
			return m_BackLog.Rental(BACK_LOG_PREFAB_NAME, parent);
		}
		public void Return_BackLog(GameObject go)
		{
			m_BackLog.Return(go);
		}

		[SerializeField]
		private PrefabPoolController m_Bustup = new PrefabPoolController();
		public void Setup_Bustup()
		{
			// Covers every label from NONE up to, but not including, Num.
			for (BustupLabel label = BustupLabel.NONE; label < BustupLabel.Num; ++label)
			{
				Bustup dat = ExcelDBController.GetData(label);
				// An empty bustup or cut-in file name means that label has no such prefab, so
				// nothing is loaded. A prefab that fails to load, returning null, is also skipped.
				if (!string.IsNullOrEmpty(dat.BustupFileName))
				{
					string path = SingletonMonoBehaviour<GlobalParam>.I.GetEditorPath_BustupPrefab(label);
					Object target = SingletonMonoBehaviour<GlobalParam>.I.poolRes.Load2Data<Object>(path, "chara_bustup", dat.BustupFileName);
					if (target != null)
					{
						m_Bustup.AddObjectInfo(target, dat.BustupCreateNum);
					}
				}


				if (!string.IsNullOrEmpty(dat.CutInFileName))
				{
					string path = SingletonMonoBehaviour<GlobalParam>.I.GetEditorPath_CutInPrefab(label);
					Object target = SingletonMonoBehaviour<GlobalParam>.I.poolRes.Load2Data<Object>(path, "chara_bustup", dat.CutInFileName);
					if (target != null)
					{
						m_Bustup.AddObjectInfo(target, dat.CutInCreateNum);
					}
				}
			}
			// Setup runs only after every bustup and cut-in prefab has been registered with its
			// create count.
			m_Bustup.Setup(this, m_ParentObject, ObjectInstantiate);
		}
		public GameObject Rental_Bustup(BustupLabel label, Transform parent)
		{
			Bustup dat = ExcelDBController.GetData(label);
			// Bustups and cut-ins share one pool and are told apart only by file name, so
			// Return_Bustup handles both.
			return m_Bustup.Rental(dat.BustupFileName, parent);
		}
		public GameObject Rental_CutIn(BustupLabel label, Transform parent)
		{
			Bustup dat = ExcelDBController.GetData(label);
			return m_Bustup.Rental(dat.CutInFileName, parent);
		}
		public void Return_Bustup(GameObject go)
		{
			m_Bustup.Return(go);
		}

		[SerializeField]
		private PrefabPoolController m_CategoryButton = new PrefabPoolController();
		public void Setup_CategoryButton()
		{
			m_CategoryButton.Setup(this, m_ParentObject, ObjectInstantiate);
		}

		public GameObject Rental_CategoryButton(Transform parent)
		{
			return m_CategoryButton.Rental("UICategory_Button", parent);
		}
		public void Return_CategoryButton(GameObject go)
		{
			m_CategoryButton.Return(go);
		}

		[SerializeField]
		private PrefabPoolController m_DamageNum = new PrefabPoolController();
		public void Setup_DamageNum()
		{
			m_DamageNum.Setup(this, m_ParentObject, ObjectInstantiate);
		}
		public GameObject Rental_DamageNum(Transform parent)
		{
			return m_DamageNum.Rental("UIBattleDamage", parent);
		}
		public void Return_DamageNum(GameObject go)
		{
			m_DamageNum.Return(go);
		}


		[SerializeField]
		private PrefabPoolController m_MapChip = new PrefabPoolController();
		public void Setup_MapChip()
		{
			m_MapChip.Setup(this, m_ParentObject, ObjectInstantiate);
		}
		public GameObject Rental_MapChip(ShapeTypeLabel label, Transform parent)
		{
			ShapeType dat = ExcelDBController.GetData(label);
			// The shape type's data row picks which chip prefab to lend.
			return m_MapChip.Rental(dat.ChipPrefabName, parent);
		}
		public void Return_MapChip(GameObject go)
		{
			m_MapChip.Return(go);
		}

		//************************************************************************
		// 独自イベント
		//************************************************************************
		public delegate bool OnIsInitialize();
		/// <summary>
		/// Handlers that report whether their side has finished initialising, combined in
		/// isInitialized.
		/// </summary>
		private event OnIsInitialize isInitializeHandler;

		public delegate void OnCreate(System.Action<string> callback);
		private event OnCreate createHandler;

		public delegate void OnMyDestroy();
		private event OnMyDestroy destroyHandler;

		public void AddHandler_IsInitialized(OnIsInitialize callback)
		{
			isInitializeHandler += callback;
		}
		public void AddHandler_Create(OnCreate callback)
		{
			createHandler += callback;
		}
		public void AddHandler_Destroy(OnMyDestroy callback)
		{
			destroyHandler += callback;
		}
		public void DelHandler_IsInitialized(OnIsInitialize callback)
		{
			isInitializeHandler -= callback;
		}
		/// <summary>
		/// Removes a callback added through AddHandler_Create.
		/// </summary>
		public void DelHandler_Initialized(OnCreate callback)
		{
			createHandler -= callback;
		}
		public void DelHandler_Destroy(OnMyDestroy callback)
		{
			destroyHandler -= callback;
		}
		/// <summary>
		/// Returns true when no handler is registered. With several handlers, a multicast delegate
		/// yields only the last one's result.
		/// </summary>
		public bool isInitialized()
		{
			if (isInitializeHandler != null)
			{
				if (!isInitializeHandler())
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Passes the optional callback to every create handler. It does nothing when none are
		/// registered.
		/// </summary>
		public void Create(System.Action<string> callback = null)
		{
			if (createHandler != null)
			{
				createHandler(callback);
			}
		}

		/// <summary>
		/// Lets registered handlers react when this manager is destroyed.
		/// </summary>
		protected override void OnDestroy()
		{
			if (destroyHandler != null)
			{
				destroyHandler();
			}
		}

		private GameObject ObjectInstantiate(Object create_object)
		{
			GameObject obj = RLib.Instantiate(create_object, m_ParentObject, false) as GameObject;
			// The instance takes the source object's name, so it carries the prefab's own name.
			obj.name = create_object.name;
			return obj;
		}
	}
}
